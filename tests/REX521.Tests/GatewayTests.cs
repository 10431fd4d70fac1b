using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// The wizard reads the gateway's configuration by FTP from 127.0.0.1:21, the gateway stand-in
	/// (stubs/gateway/gateway.py) or a scripted one for the reply handling.
	/// </summary>
	[Collection("Wizard")]
	public class GatewayTests
	{
		private static readonly string Gateway = Path.Combine(Repository(), "stubs", "gateway");

		private static string Repository()
		{
			// Walks up from the test binaries until a folder holds "stubs"; if none does,
			// GetDirectoryName eventually yields null and Path.Combine throws.
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(folder, "stubs")))
				folder = Path.GetDirectoryName(folder);
			return folder;
		}

		/// <summary>
		/// Online to the import page of an IEC 61850 object and its Scan button; the texts of the message boxes.
		/// </summary>
		private static string ReadConfiguration(PCMNavigatorStructureObject ied, params string[][] logins)
		{
			WizardTests.Connect(WizardTests.Relay);
			WizardRun wizard = WizardRun.Open(ied, run =>
			{
				// The logins are queued in the order given, so a test can offer a failing login
				// before a working one.
				foreach (string[] login in logins)
					run.Logins.Enqueue(login);
				run.ToOrderNumberPage(true);
				while (run.Page != "ImportARFile")
					run.Click("Next >");
				Assert.Equal("Scan the gateway", run.Find<Label>("ImportPreConfigInfoLabel").Text);
				run.Find<Button>("ImportConfigurationButton").PerformClick();
			});
			// Only the first line of each message is kept, joined by "|"; two refused logins give
			// "Login to the gateway failed.|Login to the gateway failed.".
			return string.Join("|", wizard.Messages.Select(m => m.Split('\n')[0]));
		}

		private static string Downloaded(HostFixture host)
		{
			string file = Path.Combine(host.Kernel.PCMDataLocation, "FIConPackImportedCID", "spazc40x.cid");
			// An absent file reads as "", which is what tests expect when nothing was downloaded.
			return File.Exists(file) ? File.ReadAllText(file) : "";
		}

		[Theory]
		[InlineData(true, "Login to the gateway failed.")]
		[InlineData(false, "The IP address of the gateway is unknown.")]
		public void The_gateway_configuration_is_downloaded_after_a_second_login_and_imported(bool ip, string messages)
		{
			HostFixture host = new HostFixture(structure: DataStructureType.AS, protocol: "IEC61850");
			PCMNavigatorStructureObject ied = host.Ied;
			// Without an IP, a fresh IED is built under a new subnetwork object whose ProtocolName
			// is IEC61850; the expected message shows the wizard then finds no gateway address.
			if (!ip)
			{
				PCMNavigatorStructureObject parent = host.Kernel.CreateObject(null, DataStructureObjectType.SerialSupportCard, null, "IEC61850 Subnetwork");
				parent.Dso.CreatePropertySpec(new PropertySpec("ProtocolName", typeof(string)), DataStructureObject.GeneralTable, "IEC61850");
				ied = host.Kernel.CreateObject(parent, DataStructureObjectType.IED, host.ObjectType, "REX521");
			}
			using (Process gateway = Process.Start(new ProcessStartInfo("/usr/bin/python3", "gateway.py") { WorkingDirectory = Gateway, UseShellExecute = false, RedirectStandardError = true }))
			{
				try
				{
					// Polls at most 50 times, 100 ms apart (about 5 s), for the stub to listen; if
					// it never does, the assertion below fails instead of hanging.
					for (int i = 0; i < 50 && !Listening(); i++)
						Thread.Sleep(100);
					Assert.Equal(messages, ReadConfiguration(ied, new[] { "gateway", "wrong" }, new[] { "gateway", "gateway" }));
				}
				finally
				{
					// Killing and awaiting the stub frees port 21 for the next test even when the
					// assertion failed.
					gateway.Kill();
					gateway.WaitForExit();
				}
			}
			Assert.Equal(ip ? File.ReadAllText(Path.Combine(Gateway, "spazc40x.cid")) : "", Downloaded(host));
			// This reads host.Ied, not ied, so when no IP was found the original object must keep
			// its type and have no children.
			Assert.Equal(ip ? "REX521_High_H05 3" : "REX521_Basic_B01 0", host["IEDType"] + " " + host.Ied.GetChildren().Count);
		}

		private static bool Listening()
		{
			try
			{
				// A refused connection raises SocketException; a successful one is closed at once.
				using (new TcpClient("127.0.0.1", 21))
					return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>
		/// Rows: a multi-line greeting and login reply; a PASV reply with spaces after the commas,
		/// which must fail; USER refused; the transfer replies arriving in one write.
		/// </summary>
		[Theory]
		[InlineData("220-Gateway\n220-of the relay\n220 ready", "331 password", "230-Welcome\n230 logged in", "227 Entering Passive Mode (127,0,0,1,{0},{1}).", "")]
		[InlineData("220 ready", "331 password", "230 logged in", "227 Entering Passive Mode (127, 0, 0, 1, {0}, {1}).", "Reading the configuration from the gateway failed.")]
		[InlineData("220 ready", "530 Not logged in", "230 logged in", "", "Login to the gateway failed.|Login to the gateway failed.")]
		[InlineData("220 ready", "331 password", "230 logged in", "227 Entering Passive Mode (127,0,0,1,{0},{1}).", "", true)]
		public void FTP_replies_multi_line_PASV_refused_login_and_transfer_replies_in_one_read(string greeting, string user, string pass, string pasv, string messages, bool transferRepliesInOneWrite = false)
		{
			HostFixture host = new HostFixture(protocol: "IEC61850");
			// The PASV reply is a format string whose {0} and {1} receive the high and low bytes
			// of the data port.
			ScriptedGateway gateway = new ScriptedGateway(greeting, new Dictionary<string, string> { { "USER", user }, { "PASS", pass }, { "PASV", pasv } }, transferRepliesInOneWrite);
			try
			{
				Assert.Equal(messages, ReadConfiguration(host.Ied, new[] { "gateway", "other" }));
			}
			finally
			{
				gateway.Stop();
			}
			// The download must equal Content exactly when no message was shown.
			Assert.Equal(messages == "" ? ScriptedGateway.Content : "", Downloaded(host));
		}

		/// <summary>
		/// One FTP session on 127.0.0.1:21: the greeting, then each command's reply from the script (the
		/// lines of a reply sent one by one, "200 ok" for others); PASV opens a data port that RETR sends Content on,
		/// its start and end replies in one write after the data when transferRepliesInOneWrite, as a client reading late gets them.
		/// </summary>
		private class ScriptedGateway : TcpListener
		{
			public const string Content = "<SCL/>";
			private const string TransferReplies = "125 open\r\n226 sent\r\n";

			public ScriptedGateway(string greeting, Dictionary<string, string> replies, bool transferRepliesInOneWrite) : base(IPAddress.Loopback, 21)
			{
				// ReuseAddress is set before Start binds, so port 21 can be taken again right
				// after a previous listener closed it.
				Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				Start();
				// A background thread keeps an unfinished session from holding the test process
				// open.
				new Thread(() => Serve(greeting, replies, transferRepliesInOneWrite)) { IsBackground = true }.Start();
			}

			private void Serve(string greeting, Dictionary<string, string> replies, bool transferRepliesInOneWrite)
			{
				// An IOException, as when the client drops the control connection, ends the
				// session without an error.
				try
				{
					// Exactly one client session is served; the listener is then left for Stop.
					using (TcpClient client = AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream, Encoding.ASCII);
						// Port 0 lets the system choose a free data port; it is bound only when
						// PASV arrives.
						TcpListener data = new TcpListener(IPAddress.Loopback, 0);
						Send(stream, greeting);
						// Commands are read until the client closes the connection and ReadLine
						// returns null.
						for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
						{
							string command = line.Split(' ')[0];
							if (command == "PASV")
							{
								data.Start();
								int port = ((IPEndPoint)data.LocalEndpoint).Port;
								// A data port of 50000 is sent as 195 and 80, since 195 * 256 + 80
								// = 50000.
								Send(stream, string.Format(replies[command], port >> 8, port & 255));
							}
							else if (command == "RETR")
							{
								if (!transferRepliesInOneWrite)
									Send(stream, "150 sending");
								// One data connection is accepted; closing it after Content marks
								// the end of the file.
								using (TcpClient connection = data.AcceptTcpClient())
									connection.GetStream().Write(Encoding.ASCII.GetBytes(Content), 0, Content.Length);
								// In that mode the start and end replies follow the data in a
								// single write, so the client receives both in one read.
								if (transferRepliesInOneWrite)
									stream.Write(Encoding.ASCII.GetBytes(TransferReplies), 0, TransferReplies.Length);
								else
									Send(stream, "226 sent");
							}
							else
								Send(stream, replies.ContainsKey(command) ? replies[command] : "200 ok");
						}
						data.Stop();
					}
				}
				catch (IOException)
				{
				}
			}

			private static void Send(NetworkStream stream, string reply)
			{
				// Each line of a reply goes out with CRLF and a 20 ms pause, so a three-line
				// greeting reaches the client as three separate writes.
				foreach (string line in reply.Split('\n'))
				{
					byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
					stream.Write(bytes, 0, bytes.Length);
					Thread.Sleep(20);
				}
			}
		}
	}
}
