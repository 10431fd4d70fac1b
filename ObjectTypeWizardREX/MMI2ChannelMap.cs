/*
 * Maps channel numbers to arrays of block names. ProcessChannelMapFile fills the shared table from
 * a parsed channel map file, and the lookup methods only read that table, so a lookup made before
 * loading finds nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ObjectTypeWizardREX
{
	/// <summary>
	/// Summary description for MMI2ChannelMap.
	/// </summary>
	public class MMI2ChannelMap
	{
		private Hashtable channelBlocks;

		public MMI2ChannelMap()
		{
			channelBlocks = new Hashtable();
		}

		public void ProcessChannelMapFile(string filePath, string sIED, string sVersion)
		{
			ChannelXMLParser cxmlParser = new ChannelXMLParser();
			cxmlParser.ProcessXML(filePath);
			cxmlParser.ReadChannelMappings(sIED, sVersion, ref channelBlocks);
		}

		public void GetChannelBlockMapping(ushort channel, out string[] channelList)
		{
			// The cast hands back the stored array itself, or null when the channel has no entry.
			channelList = (string[])channelBlocks[channel];
		}
		
		public void GetChannelBlockMappings(ushort[] channel, out string[] channelList)
		{
			ArrayList arrlist = new ArrayList();
			foreach(ushort chnum in channel)
			{
				// A channel missing from the table gives null here and adds no blocks.
				string[] chlist = (string[])channelBlocks[chnum];
				if (chlist == null)
					continue;
				for (int ii = 0; ii < chlist.Length; ii ++)
				{
					if (!arrlist.Contains(chlist[ii]))
						arrlist.Add(chlist[ii]);
				}
			}
			// Block names keep first-seen order with duplicates dropped: channels 1→{A,B} and
			// 2→{B,C} give {A,B,C}. No matches give an empty array.
			channelList = (string[])arrlist.ToArray(typeof(string));
		}
	}
}
