/*
 * Drives the REX521 object type through a HostFixture kernel: each test builds a fresh fixture,
 * sets or reads IED properties through its indexer and checks what the type derives or reports.
 * The order code and the separate type, revision, hardware and language properties are kept in
 * step both ways, so setting either side rewrites the other. Invalid input leaves a line in the
 * output pane, and tests search only the lines after a count taken just before the set. Other
 * tests cover per-structure descriptions, verbs, dispatchers, the grid's IEDType editor, and the
 * kernel refusing changes to a logical device under the IED.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
using REX521Type = DRAVEVIO.PCM.ObjectTypes.FI.REX521;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// The REX521 object type in the host stand-in, as PCMHost drives it.
	/// </summary>
	public class HostTests
	{
		/// <summary>
		/// Property names read back in order; index 0 is IEDType, which one test skips because it
		/// reads IEDType and its revision property separately ahead of the rest.
		/// </summary>
		private static readonly string[] Derived = { "IEDType", "PowerSupply", "OpticalConnector", "RearCommunication", "ConfigurationRevision", "DisplayLanguage" };

		/// <summary>
		/// Each case pairs a structure with the parent types and tool names expected there;
		/// FIProtection expects empty strings.
		/// </summary>
		[Theory]
		[InlineData(DataStructureType.LogicalStructure, "AuxiliaryStructure SubstationAutomationSystem IED", "LNWizard")]
		[InlineData(DataStructureType.PhysicalCommunicationStructure, "SerialSupportCard", "PST DRHToolPCM600 Signal Monitoring")]
		[InlineData(DataStructureType.FIProtection, "", "")]
		public void The_type_describes_itself_per_structure(DataStructureType structure, string parents, string tools)
		{
			HostFixture host = new HostFixture(structure: structure);
			REX521Type type = host.ObjectType;
			Assert.Equal("REX521 REX 521 IED IED", string.Join(" ", type.Name, type.Caption, type.Type, type.GetMemberObjectType(host.Ied)));
			Assert.False(string.IsNullOrEmpty(type.Description) || string.IsNullOrEmpty(type.Group));
			// GetAcceptedParentsByType may return null, and the empty-array fallback turns that
			// into an empty string, so it compares equal to the empty expectation.
			Assert.Equal(parents, string.Join(" ", type.GetAcceptedParentsByType(structure) ?? new DataStructureObjectType[0]));
			// Parents by name are checked by containment only, so the SPA subnetwork has to be
			// accepted in all three structures, including the one with no parents by type.
			Assert.Contains("SPA Subnetwork", type.GetAcceptedParentsByName(structure));
			Assert.Equal(tools, string.Join(" ", type.ObjectTools ?? new string[0]));
			// Protocol order matters here because the names are joined, not compared as a set.
			Assert.Equal("SPA LON IEC103", string.Join(" ", type.SupportedProtocols.Select(p => p.Name)));
		}

		/// <summary>
		/// PCM600 shows the current type's revision by InitializePropertyAttributes when it shows the
		/// table, COM_610 by PropertyChange; a host doing neither keeps the declared one.
		/// </summary>
		[Theory]
		[InlineData("PCM600", "RevisionREX521_High_H05")]
		[InlineData("COM_610", "RevisionREX521_High_H05")]
		[InlineData("OtherTool", "RevisionREX521_Basic_B01")]
		public void Only_the_current_types_revision_is_browsable(string product, string revision)
		{
			HostFixture host = new HostFixture(product);
			host["IEDType"] = REX521Type.REXType.REX521_High_H05;
			// Only properties carrying BrowsableAttribute.Yes are kept, which is how the revision
			// properties of the other types drop out of the list.
			PropertyDescriptorCollection shown = host.Kernel.GetDisplayedPropertyTable(host.Ied).GetProperties(new Attribute[] { BrowsableAttribute.Yes });
			// Exactly one revision property sits between IEDType and PowerSupply, and OrderNumber
			// is listed among the browsable ones.
			Assert.Equal("IEDType " + revision + " PowerSupply OpticalConnector RearCommunication OrderNumber ConfigurationRevision DisplayLanguage",
				string.Join(" ", shown.Cast<PropertyDescriptor>().Select(pd => pd.Name)));
			// DisplayName and Category come from the descriptor, so the grid shows a readable name
			// and groups PowerSupply under Hardware.
			Assert.Equal("Power supply", shown["PowerSupply"].DisplayName);
			Assert.Equal("Hardware", shown["PowerSupply"].Category);
		}

		/// <summary>
		/// Each case changes a new IED's code, REX521GBHPSB01EFI, in one place: letter 6 is the
		/// revision, 7 the hardware, 8 power supply, 9 optical connector, 10 rear communication,
		/// 11-13 the configuration name, 14 configuration revision, 15-16 display language.
		/// Example: High_H05 turns B at 7 into H and B01 into H05, giving REX521GHHPSH05EFI.
		/// </summary>
		[Theory]
		[InlineData("IEDType", REX521Type.REXType.REX521_High_H05, "REX521GHHPSH05EFI")]
		[InlineData("IEDType", REX521Type.REXType.REX521_High_Sensor_H03, "REX521GSHPSH03EFI")]
		[InlineData("IEDType", REX521Type.REXType.REX521_Medium_M02, "REX521GMHPSM02EFI")]
		[InlineData("RevisionREX521_Basic_B01", REX521Type.REX521_Basic_B01Revision.E, "REX521EBHPSB01EFI")]
		[InlineData("PowerSupply", REX521Type.PowerSupplyEnum.L, "REX521GBLPSB01EFI")]
		[InlineData("OpticalConnector", REX521Type.OpticalConnectorEnum.G, "REX521GBHGSB01EFI")]
		[InlineData("RearCommunication", REX521Type.RearCommunicationEnum.L, "REX521GBHPLB01EFI")]
		[InlineData("ConfigurationRevision", REX521Type.ConfigurationRevisionEnum.F, "REX521GBHPSB01FFI")]
		[InlineData("DisplayLanguage", REX521Type.DisplayLanguageEnum.DE, "REX521GBHPSB01EDE")]
		public void The_order_code_follows_a_property(string name, object value, string orderNumber)
		{
			HostFixture host = new HostFixture();
			host[name] = value;
			Assert.Equal(orderNumber, host["OrderNumber"]);
		}

		[Fact]
		public void An_IEDType_text_that_is_no_type_name_resets_IEDType_with_a_message()
		{
			HostFixture host = new HostFixture();
			host["IEDType"] = REX521Type.REXType.REX521_High_H05;
			// The count is taken after the valid set, so only lines written by the invalid set are
			// searched.
			int from = PCMOutputWindow.Current.Lines.Count;
			// A string naming no REXType member is not kept: IEDType falls back to Basic_B01 and
			// the order code is recomputed for that type rather than left at the High_H05 code.
			host["IEDType"] = "NoSuchType";
			Assert.Equal(REX521Type.REXType.REX521_Basic_B01, host["IEDType"]);
			Assert.Equal("REX521GBHPSB01EFI", host["OrderNumber"]);
			Assert.Contains("NoSuchType is not a valid value", HostFixture.Lines(from));
		}

		/// <summary>
		/// Position 7 with 11-13 numbers the type (S: sensor types); a revision letter the type lacks
		/// falls back to the stored one and is written back.
		/// </summary>
		[Theory]
		[InlineData("REX521EMLGLM02GDE", "REX521EMLGLM02GDE", "REX521_Medium_M02 E L G L G DE")]
		[InlineData("REX521CSHPSH01DSE", "REX521CSHPSH01DSE", "REX521_High_Sensor_H01 C H P S D SE")]
		[InlineData("REC997IHVWZB13JQZ", "REC997IHVWZB13JQZ", "REX521_High_H50 F L G L G PL")]
		[InlineData("REH970GSDJPT23ITH", "REH970GSDJPT23ITH", "REX521_High_H09 E H P S E FI")]
		[InlineData("REX521CHHPSH50EFI", "REB554SPJGHU55NSL", "REX521_High_H50 G H P S E FI")]
		public void The_properties_follow_the_order_code(string code, string stored, string expected)
		{
			HostFixture host = new HostFixture();
			host["OrderNumber"] = code;
			// The revision property's name is built from the type just derived, so the letter is
			// read from whichever type the code selected.
			string revision = host["Revision" + host["IEDType"]].ToString();
			// Skip(1) drops IEDType, already first in the list. Example: REX521CHHPSH50EFI selects
			// High_H50, whose revisions lack C, so the stored letter G comes back at position 6
			// and the stored code becomes REX521GHHPSH50EFI.
			Assert.Equal(expected, string.Join(" ", new[] { host["IEDType"], revision }.Concat(Derived.Skip(1).Select(n => host[n]))));
			Assert.Equal(stored, host["OrderNumber"]);
		}

		/// <summary>
		/// An invalid code is kept but derives nothing; a property set afterwards leaves the
		/// positions the short code lacks as X.
		/// </summary>
		[Theory]
		[InlineData("ABC521GBHPSB01EFI", "ABE787KLUCEN24VKQ")]
		[InlineData("REX521GHHPSH01EFI", "REC237CEJGSP42PWZ")]
		[InlineData("REX521GSHPSH08EFI", "REJ035HMWNSR22LDN")]
		[InlineData("REX521GBHPSM01EFI", "REI215STYPYQ11PVU")]
		[InlineData("REX521", "REX521XXLXXXXXXXX")]
		public void An_invalid_order_code_says_so_and_derives_nothing(string code, string afterPowerSupply)
		{
			HostFixture host = new HostFixture();
			int from = PCMOutputWindow.Current.Lines.Count;
			host["OrderNumber"] = code;
			Assert.Contains("The order code is invalid.", HostFixture.Lines(from));
			// A new IED's defaults remain; nothing in the rejected code is taken over, not even
			// letters that look valid on their own.
			Assert.Equal("REX521_Basic_B01 H P S E FI", string.Join(" ", Derived.Select(n => host[n])));
			host["PowerSupply"] = REX521Type.PowerSupplyEnum.L;
			// Setting PowerSupply rewrites only position 8 of the kept code. Example: REX521 is
			// filled out with X to 17 characters before L goes in at position 8, giving
			// REX521XXLXXXXXXXX.
			Assert.Equal(afterPowerSupply, host["OrderNumber"]);
		}

		/// <summary>
		/// Hidden verbs carry (hidden) in the expectation; in these cases Generate configuration
		/// appears for PCM600 only in FIProtection, and the wizard verbs appear for every product
		/// except COM_610.
		/// </summary>
		[Theory]
		[InlineData("PCM600", DataStructureType.FIProtection, "Generate configuration(hidden), Export configuration, Configuration wizard, WizardImportVerb(hidden)")]
		[InlineData("PCM600", DataStructureType.LogicalStructure, "Export configuration, Configuration wizard, WizardImportVerb(hidden)")]
		[InlineData("PCMFRAME", DataStructureType.LogicalStructure, "Export configuration, Configuration wizard, WizardImportVerb(hidden)")]
		[InlineData("COM_610", DataStructureType.LogicalStructure, "Generate configuration, Export configuration")]
		public void Verbs_per_product_and_structure(string product, DataStructureType structure, string verbs)
		{
			HostFixture host = new HostFixture(product, structure);
			Assert.Equal(verbs, string.Join(", ", host.ObjectType.GetVerbs(host.Ied).Cast<PCMVerb>().Select(v => v.Text + (v.Visible ? "" : "(hidden)"))));
		}

		[Fact]
		public void The_dispatchers_handed_to_the_host()
		{
			HostFixture host = new HostFixture();
			// Each getter is checked by concrete type only, and the interface version by its
			// ToString text.
			Assert.IsType<ParameterDispatcher.ParameterDispatcher>(host.ObjectType.GetParameterDispatcher());
			Assert.IsType<DRCON.DRCommDispatcherMedrec16>(host.ObjectType.GetDRDispatcher());
			Assert.IsType<DRAVEVIO.FI.SignalMonitoringDispatcher.SignalMonitoringDispatcher>(host.ObjectType.GetSignalMonitoringDispatcher());
			Assert.Equal("DRAVEVIOParameterDataV1", host.ObjectType.GetSelectedInterfaceVersion(host.Ied).ToString());
		}

		[Theory]
		[InlineData("delete")]
		[InlineData("rename")]
		[InlineData("move")]
		[InlineData("copy")]
		public void The_host_refuses_to_change_a_child(string action)
		{
			HostFixture host = new HostFixture();
			// AddChild gives the logical device the FunctionID and FunctionRevision properties an
			// SCL import sets, with caption NOC3LOW_D.
			PCMNavigatorStructureObject child = host.AddChild("NOC3LOW", "D");
			// Each kernel call returns a bool except CopyObject, whose result counts as done when
			// it is non-null.
			bool done = action == "delete" ? host.Kernel.DeleteObject(child)
				: action == "rename" ? host.Kernel.RenameObject(child, "other")
				: action == "move" ? host.Kernel.MoveObject(child, host.Parent)
				: host.Kernel.CopyObject(child, host.Ied) != null;
			Assert.False(done);
			// The IED must still hold the one original caption, so a refused rename or copy leaves
			// no trace in its children.
			Assert.Equal("NOC3LOW_D", string.Join(" ", ((PCMNavigatorStructureObject)host.Ied).GetChildren().Select(c => c.Caption)));
		}

		[Fact]
		public void IEDTypes_editor_in_the_grid_picks_one_type_name_and_the_order_code_follows()
		{
			HostFixture host = new HostFixture();
			object table = host.Kernel.GetDisplayedPropertyTable(host.Ied);
			// The descriptor is taken through TypeDescriptor on the displayed table, the way a
			// property grid reads it, so the editor declared for IEDType is the one found.
			PropertyDescriptor iedType = TypeDescriptor.GetProperties(table)["IEDType"];
			UITypeEditor editor = (UITypeEditor)iedType.GetEditor(typeof(UITypeEditor));
			Assert.IsType<DRAVEVIO.PCM.ObjectTypes.FI.REX.SingleChoiceEditor>(editor);
			Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(null));
			EditorService service = new EditorService("REX521_High_H05");
			// EditValue drops the list into the service, which picks High_H05; SetValue then
			// stores that name, and the order code follows.
			iedType.SetValue(table, editor.EditValue(null, service, iedType.GetValue(table)));
			// The drop-down offers 21 type names.
			Assert.Equal(21, service.Offered.Count);
			Assert.Equal("REX521GHHPSH05EFI", host["OrderNumber"]);
		}

		/// <summary>
		/// The grid's drop-down service: it shows the list and chooses the given item.
		/// </summary>
		private class EditorService : IWindowsFormsEditorService, IServiceProvider
		{
			private readonly string choice;
			public List<string> Offered = new List<string>();

			public EditorService(string choice) { this.choice = choice; }
			/// <summary>
			/// Returns itself only for the editor-service request, which is how EditValue reaches
			/// DropDownControl.
			/// </summary>
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }

			public void DropDownControl(Control control)
			{
				ListBox list = (ListBox)control;
				// Items are copied before the choice is set, so Offered records the whole list as
				// shown.
				Offered.AddRange(list.Items.Cast<string>());
				list.SelectedItem = choice;
			}
		}
	}
}
