/*
 * Checks that MMIParser.ReadParameters pulls channel numbers out of an MMI file's text and that
 * MMI2ChannelMap, loaded for one IED ID and version from an XML map, names the function blocks
 * behind those channels. Each instance writes its files into its own temporary folder, created by
 * the constructor and deleted with its contents by Dispose.
 */
using System;
using System.IO;
using ObjectTypeWizardREX;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// The function blocks behind an MMI file's channels.
	/// </summary>
	public class MMIChannelMapTests : IDisposable
	{
		// 50 header characters, one skipped character, then the channel pieces split on 'F'.
		private static readonly string header = new string('h', 50) + "x";
		private readonly string folder = Path.Combine(Path.GetTempPath(), "rex521-mmi-" + Guid.NewGuid().ToString("N"));

		public MMIChannelMapTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void Channels_of_an_MMI_file_map_to_their_blocks()
		{
			string mmiFile = Path.Combine(folder, "relay.mmi");
			string mapFile = Path.Combine(folder, "channels.xml");
			// 12 is a status channel (<= 28) and 29 a repeat: both dropped; the map lacks 45.
			File.WriteAllText(mmiFile, header + "029=1F012=0F031=5F029=2F045=1\r\n");
			File.WriteAllText(mapFile, "<Channels>"
				+ "<IED ID=\"REX521\" Version=\"E\"><Channel Number=\"29\"><Block>TOL3DEV</Block></Channel></IED>"
				+ "<IED ID=\"REX521\" Version=\"G\"><Channel Number=\"29\"><Block>NOC3LOW</Block><Block>NOC3HIGH</Block></Channel>"
				+ "<Channel Number=\"31\"><Block>NOC3LOW</Block><Block>NEF1LOW</Block></Channel></IED></Channels>");

			ushort[] channels;
			MMIParser.ReadParameters(File.ReadAllText(mmiFile), out channels);
			MMI2ChannelMap channelMap = new MMI2ChannelMap();
			// Only the version G entry is loaded, so channel 29 maps to NOC3LOW and NOC3HIGH, not
			// the version E block.
			channelMap.ProcessChannelMapFile(mapFile, "REX521", "G");

			// Channels come back in file order with status channels and repeats removed: 029, 012,
			// 031, 029, 045 become 29, 31, 45.
			Assert.Equal(new ushort[] { 29, 31, 45 }, channels);
			string[] blocks;
			channelMap.GetChannelBlockMapping(29, out blocks);
			Assert.Equal(new[] { "NOC3LOW", "NOC3HIGH" }, blocks);
			channelMap.GetChannelBlockMapping(45, out blocks);
			Assert.Null(blocks);
			channelMap.GetChannelBlockMappings(channels, out blocks);
			// The combined list names each block once in channel order: NOC3LOW from channel 31 is
			// not repeated, and 45 adds nothing.
			Assert.Equal(new[] { "NOC3LOW", "NOC3HIGH", "NEF1LOW" }, blocks);
		}

		/// <summary>
		/// A text shorter than the 51-character header, or a piece under three digits, ends in
		/// ArgumentOutOfRangeException; a non-numeric piece in FormatException.
		/// </summary>
		[Theory]
		[InlineData(false, "029F030", typeof(ArgumentOutOfRangeException))] // no header
		[InlineData(true, "029FxyzF030", typeof(FormatException))]
		[InlineData(true, "029F30", typeof(ArgumentOutOfRangeException))] // a piece shorter than three digits
		public void ReadParameters_rejects_a_malformed_file(bool withHeader, string body, Type error)
		{
			ushort[] channels;
			string text = withHeader ? header + body : body;
			Assert.Throws(error, () => MMIParser.ReadParameters(text, out channels));
		}
	}
}
