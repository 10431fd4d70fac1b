/*
 * Runs the REX521 configuration wizard end to end through WizardRun, each test on a fresh
 * HostFixture, and checks page order, field validation, the order-code boxes and what Generate or
 * Finish writes back to the IED. Online tests point PCMCommunicationWrapper at a temporary file
 * written by Connect, whose key=value lines are what the relay answers; without the file
 * communication fails. Messages raised while the wizard is up are collected by WizardRun and
 * compared after it closes, joined by newlines.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.PCM.Communication;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// The configuration wizard opened by the wizard verb in the host's wizard dialog.
	/// </summary>
	[Collection("Wizard")]
	public class WizardTests
	{
		/// <summary>
		/// A full relay answer, used where a scan must succeed; it ends in the order code
		/// REX521EMLGLM02GDE.
		/// </summary>
		public const string Relay = "F=REX521\nRevision=E\nConfigurationName=M02\nConfigurationRevision=G\nDisplayLanguage=DE\nPowerSupply=110-240 V L\nOrderNumber=REB175TVKVOR61GPH\n";

		/// <summary>
		/// The simulated relay the wrapper reads; null: no relay file.
		/// </summary>
		internal static void Connect(string relay)
		{
			// A new file name on each call keeps one test's relay from being read by another; with
			// null the name is set but no file exists.
			PCMCommunicationWrapper.DeviceFile = Path.Combine(Path.GetTempPath(), "rex521-relay-" + System.Guid.NewGuid().ToString("N"));
			if (relay != null)
				File.WriteAllText(PCMCommunicationWrapper.DeviceFile, relay);
		}

		[Fact]
		public void The_wizard_opens_on_the_mode_page_with_title_picture_and_the_communication_page()
		{
			HostFixture host = new HostFixture();
			WizardRun.Open(host.Ied, run =>
			{
				Assert.Equal("OnlineOffline", run.Page);
				Assert.Equal("REX521 wizard", run.Dialog.Text);
				Assert.Equal("Object type wizard", run.Dialog.Title);
				// The picture is checked by the colour of one pixel.
				Assert.Equal(Color.FromArgb(208, 208, 208).ToArgb(), ((Bitmap)run.Dialog.Picture).GetPixel(32, 32).ToArgb());
				Assert.Equal("OnlineOffline Communication OrderNumberSelection ImportARFile SetupComplete", string.Join(" ", run.PageNames));
				Assert.False(run.Button("< Back").Enabled);
			});
		}

		[Theory]
		[InlineData("PowerSupplyTextBox", "PowerSupplyCombo", "L", true)]
		[InlineData("PowerSupplyTextBox", "PowerSupplyCombo", "X", false)]
		[InlineData("DisplayLanguageTextBox", "DisplayLanguageCombo", "PL", true)]
		[InlineData("DisplayLanguageTextBox", "DisplayLanguageCombo", "EN", false)]
		[InlineData("Revision_TextBox", "RevisionCombo", "D", false)]
		public void A_typed_value_outside_its_list_is_yellow_invalid_and_stops_Next(string box, string combo, string text, bool valid)
		{
			HostFixture host = new HostFixture();
			WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(false);
				// The boxes start from a new IED's code before any text is typed.
				Assert.Equal("REX521GBHPSB01EFI", run.OrderCode);
				// Valid text is copied into the combo; invalid text turns the box yellow, shows
				// invalid in the combo and disables Next, as for D in the revision box.
				run.Find<TextBox>(box).Text = text;
				Assert.Equal(valid ? SystemColors.Window : Color.Yellow, run.Find<TextBox>(box).BackColor);
				Assert.Equal(valid ? text : "invalid", run.Find<ComboBox>(combo).Text);
				Assert.Equal(valid, run.Button("Next >").Enabled);
			});
		}

		/// <summary>
		/// Picking a configuration name or hardware letter reselects the IED type, e.g. hardware M
		/// gives Medium_M01 and S gives High_Sensor_H01, and every box follows that type.
		/// </summary>
		[Theory]
		[InlineData("ConfigurationNameCombo", "H05", "REX521_High_H05", "REX521GHHPSH05EFI")]
		[InlineData("ConfigurationNameCombo", "M02", "REX521_Medium_M02", "REX521GMHPSM02EFI")]
		[InlineData("TypeOfHardwareCombo", "M", "REX521_Medium_M01", "REX521GMHPSM01EFI")]
		[InlineData("TypeOfHardwareCombo", "S", "REX521_High_Sensor_H01", "REX521GSHPSH01EFI")]
		public void Configuration_name_or_hardware_from_the_list_reselects_the_IED_type(string combo, string item, string iedType, string orderCode)
		{
			HostFixture host = new HostFixture();
			WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(false);
				run.Find<ComboBox>(combo).SelectedItem = item;
				Assert.Equal(iedType, run.Find<ComboBox>("FiederTerminalTypeCombo").SelectedItem);
				Assert.Equal(orderCode, run.OrderCode);
			});
		}

		/// <summary>
		/// A paste into any box spreads the code over all of them: text past 17 characters is cut,
		/// and a shorter code leaves REX521 with the rest empty and a message.
		/// </summary>
		[Theory]
		[InlineData("Revision_TextBox", "REB175TVKVOR61GPH", "REB175TVKVOR61GPH", "")]
		[InlineData("DisplayLanguageTextBox", "REX521GSLGSH05EFI and more", "REX521GSLGSH05EFI", "")]
		[InlineData("PowerSupplyTextBox", "REX521E", "REX521", "The order code is invalid: it must be at least 17 characters.")]
		public void A_pasted_order_code_fills_every_field(string box, string pasted, string orderCode, string message)
		{
			HostFixture host = new HostFixture();
			WizardRun wizard = WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(false);
				run.Paste(box, pasted);
				Assert.Equal(orderCode, run.OrderCode);
			});
			// Messages are compared only after the wizard has closed, because WizardRun collects
			// them while it answers dialogs.
			Assert.Equal(message, string.Join("\n", wizard.Messages));
		}

		/// <summary>
		/// Cases: a full answer fills every box; an English display language and PowerSupply H
		/// still end in the relay's code; an unknown type stops at the type check; a partial answer
		/// leaves REX521; no file yields nothing.
		/// </summary>
		[Theory]
		[InlineData(Relay, "REB175TVKVOR61GPH", "")]
		[InlineData("F=REX521\nRevision=G\nConfigurationName=H05\nConfigurationRevision=F\nDisplayLanguage=English\nPowerSupply=H\nOrderNumber=REX521GHHPSH05FFI", "REX521GHHPSH05FFI", "")]
		[InlineData("F=REF543\n", "", "The relay type is not supported: REF543")]
		[InlineData("F=REX521\nRevision=E\n", "REX521", "Communication with the relay failed.")]
		[InlineData(null, "", "Communication with the relay failed.")]
		public void Scan_reads_the_device_type_and_the_identification_parameters(string relay, string orderCode, string message)
		{
			HostFixture host = new HostFixture();
			Connect(relay);
			WizardRun wizard = WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(true);
				Assert.Equal(orderCode, run.OrderCode);
				// Next is enabled exactly when no message came up.
				Assert.Equal(message == "", run.Button("Next >").Enabled);
			});
			Assert.Equal(message, string.Join("\n", wizard.Messages));
		}

		/// <summary>
		/// A Scan that gets no answer says so once and starts no identification read on the ended
		/// session, though an earlier Scan left the identification parameters listed.
		/// </summary>
		[Fact]
		public void A_Scan_without_an_answer_reads_no_more()
		{
			HostFixture host = new HostFixture();
			Connect("F=REX521\n");
			WizardRun wizard = WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(true);
				// Deleting the relay file between scans leaves the second Scan unanswered.
				File.Delete(PCMCommunicationWrapper.DeviceFile);
				run.Find<Button>("ScanOrderNumberButton").PerformClick();
			});
			// One message per Scan: the first because the relay gives only its type, the second
			// because the file is gone, with nothing more from a read on the ended session.
			Assert.Equal("Communication with the relay failed.\nCommunication with the relay failed.", string.Join("\n", wizard.Messages));
		}

		[Fact]
		public void Generate_on_the_import_page_imports_the_configuration_of_the_order_code()
		{
			HostFixture host = new HostFixture();
			WizardRun wizard = WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(false);
				run.Paste("Revision_TextBox", "REB175TVKVOR61GPH");
				while (run.Page != "ImportARFile")
					run.Click("Next >");
				// The label takes configuration M02 and revision E from positions 11-13 and 6 of
				// the pasted code.
				Assert.Equal("Generate M02 Revision E for PCM", run.Find<Label>("ImportPreConfigInfoLabel").Text);
				run.Find<Button>("ImportConfigurationButton").PerformClick();
			});
			Assert.Empty(wizard.Messages);
			Assert.Equal("REX521_Medium_M02", host["IEDType"].ToString());
			// Generating sets IEDType from the code and adds logical devices under the IED,
			// NOC3LOW_D among them.
			Assert.Contains(host.Ied.GetChildren(), child => child.Caption == "NOC3LOW_D");
		}

		[Theory]
		[InlineData("REB175TVKVOR61GPH", "REX521_Medium_M02", "L G L G DE")]
		[InlineData("REX521GSLGSH05EFI", "REX521_High_Sensor_H05", "L G S E FI")]
		public void Finish_writes_the_order_code_and_the_object_derives_its_properties(string orderCode, string iedType, string derived)
		{
			HostFixture host = new HostFixture();
			WizardRun.Open(host.Ied, run =>
			{
				run.ToOrderNumberPage(false);
				run.Paste("Revision_TextBox", orderCode);
				while (run.Page != "SetupComplete")
					run.Click("Next >");
				// On the last page Next is hidden and Finish takes its place.
				Assert.False(run.Button("Next >").Visible);
				// The IED's code is changed behind the wizard's back, so the checks below show
				// that Finish writes the wizard's code over it.
				host["OrderNumber"] = "REX521GBHPSB01EFI";
				run.Click("Finish");
			});
			Assert.Equal(orderCode, host["OrderNumber"].ToString());
			Assert.Equal(iedType, host["IEDType"].ToString());
			// Example: REX521GSLGSH05EFI gives L, G, S, E and FI, read from letters 8, 9, 10, 14
			// and 15-16.
			Assert.Equal(derived, string.Join(" ", new[] { "PowerSupply", "OpticalConnector", "RearCommunication", "ConfigurationRevision", "DisplayLanguage" }.Select(n => host[n])));
		}

		/// <summary>
		/// The Communication page appears only when the IED sits under a communication object;
		/// online it comes before the order page, offline after it.
		/// </summary>
		[Theory]
		[InlineData(true, true, "OnlineOffline Communication OrderNumberSelection ImportARFile SetupComplete")]
		[InlineData(false, true, "OnlineOffline OrderNumberSelection Communication ImportARFile SetupComplete")]
		[InlineData(true, false, "OnlineOffline OrderNumberSelection ImportARFile SetupComplete")]
		[InlineData(false, false, "OnlineOffline OrderNumberSelection ImportARFile SetupComplete")]
		public void Next_and_Back_follow_the_offsets_with_and_without_communication_pages(bool online, bool communicationParent, string order)
		{
			HostFixture host = new HostFixture();
			// Without the fixture's parent the IED is created under a station object that carries
			// no protocol or IP.
			PCMNavigatorStructureObject ied = communicationParent ? host.Ied
				: host.Kernel.CreateObject(host.Kernel.CreateObject(null, DataStructureObjectType.SubstationAutomationSystem, null, "Station"), DataStructureObjectType.IED, host.ObjectType, "REX521");
			Connect(Relay);
			WizardRun.Open(ied, run =>
			{
				string forth = run.Page;
				run.Find<RadioButton>(online ? "OnlineConfigurationRadio" : "OfflineConfigurationRadio").Checked = true;
				while (run.Page != "SetupComplete")
				{
					// Online, the order page is filled by a scan of Relay before moving on.
					if (run.Page == "OrderNumberSelection" && online)
						run.Find<Button>("ScanOrderNumberButton").PerformClick();
					run.Click("Next >");
					forth += " " + run.Page;
				}
				string back = run.Page;
				while (run.Page != "OnlineOffline")
				{
					run.Click("< Back");
					back = run.Page + " " + back;
				}
				Assert.Equal(order, forth);
				// Back must retrace Next's page order exactly, so both recorded strings equal the
				// same expectation.
				Assert.Equal(order, back);
			});
		}
	}
}
