/*
 * Tests the REX521 object type's verbs (generating, exporting, and importing a chosen .cid) and
 * its lookup of parameters, language texts and manuals in the package folder. Private rules of
 * Import are reached by reflection. Dialogs that a verb shows modally are answered by Answering,
 * which polls the open forms with a WinForms timer while the verb runs; Pick, Answer and Open
 * build the answer for each dialog in the order it appears. Tests that alter shared package files
 * under Root restore or delete them in finally blocks, so later tests see the shipped data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
using DRAVEVIO.PCM.ObjectTypes.FI.REX;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using REX521Type = DRAVEVIO.PCM.ObjectTypes.FI.REX521;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// Runs alone: libgdiplus, under the dialogs, does not bear two test threads at once.
	/// </summary>
	[CollectionDefinition("Dialogs", DisableParallelization = true)]
	public class DialogsCollection
	{
	}

	/// <summary>
	/// Generating, importing and exporting configurations; parameters, language texts
	/// and manuals from the package data; and the rules they rest on.
	/// </summary>
	[Collection("Dialogs")]
	public class GenerateTests
	{
		/// <summary>
		/// Root is the folder of the object type's assembly; the Communication, Parameters,
		/// Documents and Single Line Diagrams data are read from below it.
		/// </summary>
		private static readonly string Root = Path.GetDirectoryName(typeof(REX521Type).Assembly.Location);
		/// <summary>
		/// Non-public instance members, for reaching private methods and fields by reflection.
		/// </summary>
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// Namespace of the x and y attributes that the decoder writes on conducting equipment.
		/// </summary>
		private const string Coordinates = "http://www.iec.ch/61850/2003/SCLcoordinates";

		#region Verbs and package data

		/// <summary>
		/// The dialog's choice, not the object's type, is generated: its blocks and system function
		/// list are imported as children from the saved .cid.
		/// </summary>
		[Fact]
		public void Generate_imports_the_chosen_preconfiguration()
		{
			HostFixture host = new HostFixture();
			// The single text recorded is the title of the import dialog that Pick answered; no
			// message box follows.
			Assert.Equal(new[] { "Import" }, Answering(() => Do(host, "Generate configuration"), Pick("High_H05", "G")));
			// The revision is stored in a property named after the type, here
			// RevisionREX521_High_H05.
			Assert.Equal("REX521_High_H05 G REX521_High_H05", string.Join(" ", host["IEDType"], host["RevisionREX521_High_H05"], host["SCLIedType"]));
			string cid = File.ReadAllText(Path.Combine(host.Kernel.PCMDataLocation, "FIConPackImportedCID", "REX521_Spa.cid"));
			Assert.Contains("<ConductingEquipment name=\"Q0\"", cid);
			Assert.Contains("<LDevice inst=\"TOL3DEV_E\">", cid);
			string children = string.Join(" ", host.Ied.GetChildren().Select(c => c.Caption));
			Assert.StartsWith("NOC3LOW_D NOC3HIGH_C", children);
			Assert.EndsWith("MMIALAR8_C TOL3DEV_E SYSTEM_A MECU1A_D MEVO1A_F MEVO3A_E", children);
			Assert.Equal("NOC3LOW D", string.Join(" ", Child(host, "GGIO1").Dso.GetPropertyValue("FunctionID"), Child(host, "GGIO1").Dso.GetPropertyValue("FunctionRevision")));
		}

		/// <summary>
		/// A mapping without the type's diagram, and no binary diagram for it: the configuration is
		/// generated without a single line diagram, not canceled.
		/// </summary>
		[Fact]
		public void Without_a_diagram_for_the_type_generates_without_one()
		{
			string mapping = Path.Combine(Root, "Single Line Diagrams", "REX521SLD.xml");
			string shipped = File.ReadAllText(mapping);
			// The shipped mapping is replaced by an empty one and written back in finally, even
			// when an assertion fails.
			File.WriteAllText(mapping, "<SLDMapping/>");
			try
			{
				HostFixture host = new HostFixture();
				// A second dialog follows the import dialog here and is answered OK.
				Assert.Equal(new[] { "Import" }, Answering(() => Do(host, "Generate configuration"), Pick("High_H05", "G"), Answer(DialogResult.OK)));
				string cid = File.ReadAllText(Path.Combine(host.Kernel.PCMDataLocation, "FIConPackImportedCID", "REX521_Spa.cid"));
				Assert.DoesNotContain("<ConductingEquipment", cid);
				Assert.Contains("<LDevice inst=\"TOL3DEV_E\">", cid);
			}
			finally
			{
				File.WriteAllText(mapping, shipped);
			}
		}

		/// <summary>
		/// No protocol, or one without descriptions, asks and falls back to Spa; the .cid is still
		/// named after the protocol.
		/// </summary>
		[Theory]
		[InlineData("LON", DialogResult.Yes, "There are no communication descriptions", "REX521_LON.cid")]
		[InlineData("", DialogResult.Yes, "The object is linked to no communication object", "REX521_.cid")]
		[InlineData("LON", DialogResult.No, "There are no communication descriptions", null)]
		public void A_protocol_without_descriptions_asks_and_falls_back_to_Spa(string protocol, DialogResult answer, string question, string cid)
		{
			HostFixture host = new HostFixture(protocol: protocol);
			// The question comes first and is answered by answer; the import dialog comes second.
			// When the answer is No, Pick is never used.
			List<string> texts = Answering(() => Do(host, "Generate configuration"), Answer(answer), Pick("Basic_B02", "C"));
			Assert.StartsWith(question, texts[0]);
			// A completed generation of Basic_B02 C gives 30 children, and a refusal gives none.
			Assert.Equal(cid == null ? 0 : 30, host.Ied.GetChildren().Count);
			if (cid != null)
				Assert.True(File.Exists(Path.Combine(host.Kernel.PCMDataLocation, "FIConPackImportedCID", cid)));
		}

		/// <summary>
		/// A block without its description is faulty when another revision of it is there, else
		/// unknown; faulty ones are told first, and no block at all ends the import.
		/// </summary>
		[Theory]
		[InlineData("", "No function blocks were found.", 0)]
		[InlineData("NOC3LOW_D", "These function blocks are unknown:\n\nNOC3HIGH_C, NOC3INST_C, NEF1LOW_E,", 29)]
		[InlineData("NOC3LOW_D NEF1LOW_C", "These function blocks have no communication description for this revision:\n\nNEF1LOW_E", 29)]
		public void Missing_blocks_are_faulty_or_unknown(string present, string message, int children)
		{
			// A unique protocol name gives each run its own empty Communication folder, so no
			// other test's files are seen.
			string protocol = "Test" + Guid.NewGuid().ToString("N");
			string folder = Path.Combine(Root, "Communication", protocol);
			Directory.CreateDirectory(folder);
			try
			{
				foreach (string block in present.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					File.Copy(Path.Combine(Root, "Communication", "Spa", "NOC3LOW_D.xml"), Path.Combine(folder, block + ".xml"));
				HostFixture host = new HostFixture(protocol: protocol);
				List<string> texts = Answering(() => Do(host, "Generate configuration"), Pick("Basic_B01", "G"), Answer(DialogResult.OK));
				// texts[0] is the import dialog, so the report on missing blocks is the second
				// text.
				Assert.StartsWith(message, texts[1]);
				Assert.Equal(children, host.Ied.GetChildren().Count);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// An IEC 61850 protocol imports a chosen .cid for the IED it names.
		/// </summary>
		[Theory]
		[InlineData(".cid", "", "NOC3LOW_D PTOC1 REX521_High_H09")]
		[InlineData(".txt", "The selected file is not a valid IED configuration file.", " -")]
		public void An_IEC61850_protocol_imports_a_chosen_cid(string extension, string message, string imported)
		{
			HostFixture host = new HostFixture(protocol: "IEC61850");
			// A minimal SCL with one IED of type REX521_High_H09 and one logical device holding
			// PTOC1; with .txt, the same content must be refused by its extension.
			string file = Path.Combine(host.Kernel.PCMDataLocation, "gateway" + extension);
			Directory.CreateDirectory(host.Kernel.PCMDataLocation);
			File.WriteAllText(file, "<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\"><IED name=\"GW\" type=\"REX521_High_H09\"><AccessPoint name=\"AP1\"><Server><LDevice inst=\"NOC3LOW_D\"><LN lnClass=\"PTOC\" inst=\"1\"/></LDevice></Server></AccessPoint></IED></SCL>");
			List<string> texts = Answering(() => Do(host, "Generate configuration"), Open(host, file), Answer(DialogResult.OK));
			Assert.Equal(message, texts.Count > 1 ? texts[1].Split('\n')[0] : "");
			// " -" means no descendants and no SCLIedType property, which is the outcome when
			// nothing was imported.
			Assert.Equal(imported, string.Join(" ", Descendants(host.Ied).Select(c => c.Caption)) + " " + (host.Ied.Dso.HasProperty("SCLIedType") ? host["SCLIedType"] : "-"));
		}

		[Theory]
		[InlineData(true, "")]
		[InlineData(false, "The SCL handler tool was not found.")]
		public void Export_writes_the_IED_and_its_children(bool handler, string message)
		{
			HostFixture host = new HostFixture();
			host.AddChild("NOC3LOW", "D");
			if (!handler)
				host.Kernel.RegisterTool("SCLHandler", null);
			List<string> texts = Answering(() => Do(host, "Export configuration"), Answer(DialogResult.OK));
			// The last line of each message is compared, so the export's notice must end with the
			// expected sentence.
			Assert.Equal(message, string.Join("", texts.Select(t => t.Split('\n').Last())));
			string cid = Path.Combine(host.Kernel.PCMDataLocation, "REX521.cid");
			Assert.Equal(handler, File.Exists(cid) && File.ReadAllText(cid).Contains("<LDevice inst=\"NOC3LOW_D\">"));
		}

		/// <summary>
		/// Parameters of a generated child: a logical device's by GetParameters and GetMenu, its
		/// node's by the four ForLNs variants.
		/// </summary>
		[Fact]
		public void Parameters_of_a_generated_child()
		{
			HostFixture host = new HostFixture();
			// The type is set directly and the import verb is run, so no dialog is involved.
			host["IEDType"] = REX521Type.REXType.REX521_Medium_M01;
			Do(host, "WizardImportVerb");
			// DEF2LOW_E is a logical device with exactly one node, which Single asserts.
			PCMNavigatorStructureObject device = Child(host, "DEF2LOW_E"), node = device.GetChildren().Single();
			string directory, mapped;
			Assert.Equal("Operation, Event mask", Names(host.ObjectType.GetParameters(device)));
			Assert.Equal("DEF2LOW_E", host.ObjectType.GetMenu(device).Caption);
			Assert.Equal("Operation, Event mask", Names(host.ObjectType.GetParametersForLNs(node, out directory)));
			Assert.Equal("Operation, Event mask", Names(host.ObjectType.GetLanguageMappedParametersForLNs(node, out mapped)));
			Assert.Equal("GGIO1 GGIO1", host.ObjectType.GetMenusForLNs(node, out mapped).Caption + " " + host.ObjectType.GetLanguageMappedMenusForLNs(node, out mapped).Caption);
			// The out directory names the en/IEC language folder, where the texts are found.
			Assert.Equal(Path.Combine(Root, "Parameters", "Language Support", "en", "IEC"), directory);
		}

		/// <summary>
		/// A culture without texts falls back to EN with a message; a block without files has none.
		/// </summary>
		[Theory]
		[InlineData("de-DE", "NOC3LOW", "Operation, Event mask", "The language is not supported: de.")]
		[InlineData("en-US", "MEVO3AREXH", "null", "Invalid path to the parameter description files.")]
		public void Parameters_fall_back_to_EN_or_say_invalidPath(string culture, string function, string parameters, string message)
		{
			HostFixture host = new HostFixture();
			// The UMS tool is replaced so that the lookup sees the given culture.
			host.Kernel.RegisterTool("UMS", new PCMUserManagement(new CultureInfo(culture)));
			PCMNavigatorStructureObject child = host.AddChild(function, function == "NOC3LOW" ? "D" : "E");
			// The output window's line count is taken first, so only lines written by this lookup
			// are searched.
			int from = PCMOutputWindow.Current.Lines.Count;
			Assert.Equal(parameters, Names(host.ObjectType.GetParameters(child)));
			Assert.Contains(message, HostFixture.Lines(from));
		}

		[Theory]
		[InlineData("en-US", "IEC", "", "Trip", "Operation")]
		[InlineData("de-DE", "ANSI", "The language (de-DE) or standard (ANSI) is not supported.", "Trip", "Operation")]
		public void Language_mappings_fall_back_to_en_IEC(string culture, string standard, string message, string event1E3, string parameter)
		{
			HostFixture host = new HostFixture();
			int from = PCMOutputWindow.Current.Lines.Count;
			Hashtable events = host.ObjectType.GetCommunicationEventDescriptions(new CultureInfo(culture), standard);
			Hashtable parameters = host.ObjectType.GetParameterDescriptions(new CultureInfo(culture), standard);
			// Both lookups must yield the en IEC texts, with 210 parameter descriptions, whatever
			// culture or standard was asked.
			Assert.Equal(event1E3 + " " + parameter + " 210", events["1E3"] + " " + parameters["NOC3LOW_D.Operation"] + " " + parameters.Count);
			// This holds when a line naming the culture appears exactly when a message is
			// expected, and none appears otherwise.
			Assert.Equal(message, HostFixture.Lines(from).Split('\n').FirstOrDefault(l => l.Contains("(" + culture + ")")) == null ? "" : message);
			Assert.Equal("en-US", string.Join(" ", host.ObjectType.GetSupportedCultures().Cast<CultureInfo>().Select(c => c.Name)));
		}

		/// <summary>
		/// A manual comes from the user's language folder, else from the shipped Documents/EN/IEC.
		/// </summary>
		[Fact]
		public void Manuals_from_the_language_folder_or_EN_IEC()
		{
			string german = Path.Combine(Root, "Documents", "de");
			// A German folder with only an empty technical reference manual is created and deleted
			// in finally.
			Directory.CreateDirectory(Path.Combine(german, "IEC"));
			try
			{
				File.WriteAllText(Path.Combine(german, "IEC", "REX521techENg.pdf"), "");
				HostFixture host = new HostFixture();
				host.Kernel.RegisterTool("UMS", new PCMUserManagement(new CultureInfo("de-DE")));
				Assert.Equal("User's guide EN, Configuration guide EN, Installation manual EN, Operator's manual EN, Technical reference manual de",
					string.Join(", ", host.ObjectType.GetDocumentVerbs(host.Ied).Cast<PCMDocumentVerb>().Select(v => v.Text + " " + Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(v.FileName))))));
			}
			finally
			{
				Directory.Delete(german, true);
			}
		}

		#endregion

		#region Rules

		/// <summary>
		/// Every preconfiguration at every revision its type has names only blocks the package
		/// describes, the communication files under their measurement names.
		/// </summary>
		[Fact]
		public void Configurations_name_only_described_blocks_for_every_type_and_revision()
		{
			// Every REXType name is paired with each value of its nested <type>Revision enum.
			foreach (string type in Enum.GetNames(typeof(REX521Type.REXType)))
				foreach (string revision in Enum.GetNames(typeof(REX521Type).GetNestedType(type + "Revision")))
				{
					Configurations configurations = new Configurations(Path.Combine(Root, "Communication", "Spa"), Path.Combine(Root, "Parameters"));
					// Substring(7) drops the "REX521_" prefix, since GetConfiguration takes names
					// such as High_H05.
					ArrayList files = configurations.GetConfiguration(type.Substring(7), revision);
					// The parameter files are read after GetConfiguration on the same instance;
					// the next test's rows show they depend on that configuration.
					files.AddRange(configurations.GetParameterDescriptions());
					Assert.True(files.Count > 40, type + " " + revision);
					Assert.All(files.Cast<string>(), file => Assert.True(File.Exists(file), type + " " + revision + ": " + file));
				}
		}

		/// <summary>
		/// The measurement blocks' communication files go by the type's names, their parameter
		/// files keep the table's; H05 gets TOL3DEV_E from revision E.
		/// </summary>
		[Theory]
		[InlineData("High_H05", "G", "MEVO3AREXH_E TOL3DEV_E", "MEVO3A_E TOL3DEV_E")]
		[InlineData("High_Sensor_H05", "E", "MEVO3AREXHS_E TOL3DEV_E", "MEVO3A_E TOL3DEV_E")]
		[InlineData("High_H05", "C", "MEVO3AREXH_E", "MEVO3A_E")]
		[InlineData("High_H08", "E", "TOL3DEV_E MEVO3AREXH_E MEVO3BREX_C", "TOL3DEV_E MEVO3A_E MEVO3B_C")]
		[InlineData("High_Sensor_H01", "A", "MEVO3AREXHS_D", "MEVO3A_D")]
		[InlineData("REX521_High_H05", "G", "", "")]
		public void Configurations_rename_measurements_and_add_TOL3DEV_E_on_H05_from_E(string type, string revision, string blocks, string parameters)
		{
			Configurations configurations = new Configurations(Path.Combine(Root, "Communication", "Spa"), Path.Combine(Root, "Parameters"));
			// Only the file names starting with MEVO3 or TOL3DEV are kept, which are the ones that
			// get renamed or added.
			Func<ArrayList, string> names = list => string.Join(" ", list.Cast<string>().Select(Path.GetFileNameWithoutExtension).Where(n => n.StartsWith("MEVO3") || n.StartsWith("TOL3DEV")));
			Assert.Equal(blocks, names(configurations.GetConfiguration(type, revision)));
			Assert.Equal(parameters, names(configurations.GetParameterDescriptions()));
		}

		[Theory]
		[InlineData("MECU1A_C MECU1A_D MECU3A_C", "MECU3A_C")]
		[InlineData("MECU3A_C MECU1A_C", "MECU3A_C")]
		[InlineData("MEVO1A_D NOC3LOW_D MEVO1A_E", "MEVO1A_D NOC3LOW_D")]
		[InlineData("MEVO1A_E MEVO3AREXH_E MECU1B_A MEVO3B_C", "MEVO3AREXH_E MECU1B_A MEVO3B_C")]
		[InlineData("MEVO1B_A MEVO3B_C MECU3B_A MECU1B_B", "MEVO3B_C MECU3B_A")]
		public void RemoveDuplicateSignals_keeps_one_1_entry_unless_a_3_entry_comes(string functions, string kept)
		{
			// The paths need not exist; the private method edits the list it is given, which is
			// read back from arguments[0].
			object[] arguments = { new ArrayList(functions.Split(' ').Select(f => Path.Combine(Root, f + ".xml")).ToList()) };
			typeof(Import).GetMethod("RemoveDuplicateSignals", Private).Invoke(new Import(), arguments);
			Assert.Equal(kept, string.Join(" ", ((ArrayList)arguments[0]).Cast<string>().Select(Path.GetFileNameWithoutExtension)));
		}

		/// <summary>
		/// The entries after [FUNCLIST] up to the first that is no NAME-R; an OBJTYPE of another
		/// type asks, and a no stops the reading.
		/// </summary>
		[Theory]
		[InlineData("OBJTYPE = REX521\n[FUNCLIST]\nNOC3LOW-D\nSYSTEM-A\n[END]\nCOCB1-C", false, DialogResult.None, "NOC3LOW_D SYSTEM_A")]
		[InlineData("NOC3LOW-D\nx [funclist] x\nAB-CD\nNOC3LOW-D", false, DialogResult.None, "")]
		[InlineData("OBJTYPE = SPA\n[FUNCLIST]\nNOC3LOW-D", false, DialogResult.Yes, "The IED types are incompatible.: SPA, REX NOC3LOW_D")]
		[InlineData("OBJTYPE = SPA\n[FUNCLIST]\nNOC3LOW-D", false, DialogResult.No, "The IED types are incompatible.: SPA, REX thrown")]
		[InlineData("OBJTYPE = SPA\n[FUNCLIST]\nNOC3LOW-D", true, DialogResult.None, "NOC3LOW_D")]
		public void The_function_list_reader(string text, bool ignoreInvalidType, DialogResult answer, string expected)
		{
			string file = Path.GetTempFileName() + ".txt";
			File.WriteAllText(file, text);
			ArrayList blocks = new ArrayList();
			// The arguments are the list to fill, the file, a path, the object type and whether
			// another OBJTYPE is ignored.
			object[] arguments = { blocks, file, "/p", "REX521", ignoreInvalidType };
			string result = "";
			List<string> texts = Answering(() =>
			{
				try
				{
					// An exception inside the reflected method arrives wrapped in
					// TargetInvocationException, and is recorded as "thrown".
					typeof(Import).GetMethod("GetDescriptionFiles", Private).Invoke(new Import(), arguments);
					result = string.Join(" ", ((ArrayList)arguments[0]).Cast<string>().Select(Path.GetFileNameWithoutExtension));
				}
				catch (TargetInvocationException)
				{
					result = "thrown";
				}
			}, Answer(answer));
			// The first line of each dialog text comes first, then the blocks read, or "thrown".
			Assert.Equal(expected, string.Join(" ", texts.Select(t => t.Split('\n')[0]).Concat(new[] { result })));
			File.Delete(file);
		}

		/// <summary>
		/// The mapping's objects (coordinates carried to the next), busbars, triangles and grounds
		/// fill the decoder; an element out of range, or no entry for the type, reads false.
		/// </summary>
		[Theory]
		[InlineData("<SLD name='Feeder'><Objects><O id='1' type='1' name='Q0'><ConnectivityNodes><N name='N1'/><N name='N2'/></ConnectivityNodes><Coordinates><PlaceX>5</PlaceX><PlaceY>6</PlaceY></Coordinates></O><O id='2' type='3'/></Objects>"
			+ "<BusBars><B name='W1'><ConnectivityNodes><N name='N1'/></ConnectivityNodes></B></BusBars><Triangles><T direction='down'><ConnectivityNodes><N name='N2'/></ConnectivityNodes></T></Triangles><Grounds><G><ConnectivityNodes><N name='N3'/></ConnectivityNodes></G></Grounds></SLD>",
			"True Q0 MIMIC1 5 6, E2 MIMIC3 5 6; W1; MIMIC-Triangle N2 DOWN, MIMIC-Ground N3 UP")]
		[InlineData("<SLD name='Feeder'><Objects><O id='70000' type='1'/><O id='3' type='1'><Coordinates><PlaceX>-1</PlaceX></Coordinates></O></Objects></SLD>", "False E3 MIMIC1 0 0; ; ")]
		[InlineData("", "False ; ; ")]
		public void The_SLD_mapping_fills_the_decoder(string diagram, string expected)
		{
			string file = Path.GetTempFileName();
			// Each row's diagram is wrapped in a mapping entry for REX521_H05. The empty row then
			// asks for REX521_H06, which has no entry; the others ask for REX521_h05, which the
			// first row shows is matched regardless of case.
			File.WriteAllText(file, "<SLDMapping><IED type='REX521_H05'>" + diagram + "</IED></SLDMapping>");
			MIMIC.MIMICDecoder decoder = new MIMIC.MIMICDecoder();
			IPCMNavigatorStructureObject nso = new HostFixture().Ied;
			object[] arguments = { nso, decoder, file, diagram == "" ? "REX521_H06" : "REX521_h05" };
			// The returned bool says whether the mapping was read; the decoder is filled through
			// the argument.
			object read = typeof(Import).GetMethod("InitializeDecoder", Private).Invoke(new Import(), arguments);
			System.Xml.XmlElement substation = decoder.CreateSubstation(new System.Xml.XmlDocument(), "S");
			Func<string, Func<System.Xml.XmlElement, string>, string> list = (name, text) => string.Join(", ", substation.GetElementsByTagName(name).Cast<System.Xml.XmlElement>().Select(text));
			// The first Bay is skipped, so only the busbars' bays are compared, followed by the
			// triangle and ground Private elements with their default direction.
			Assert.Equal(expected, read + " " + list("ConductingEquipment", e => string.Join(" ", e.GetAttribute("name"), e.GetAttribute("type"), e.GetAttribute("x", Coordinates), e.GetAttribute("y", Coordinates)))
				+ "; " + string.Join(", ", substation.GetElementsByTagName("Bay").Cast<System.Xml.XmlElement>().Skip(1).Select(e => e.GetAttribute("name")))
				+ "; " + list("Private", e => string.Join(" ", e.GetAttribute("type"), e.GetAttribute("cNodeName"), e.GetAttribute("direction"))));
			File.Delete(file);
		}

		/// <summary>
		/// Several diagrams for the type: the protection structure asks which, listing their names
		/// from the package's texts; other structures take the first.
		/// </summary>
		[Theory]
		[InlineData(DataStructureType.FIProtection, 1, "Feeder,  W2")]
		[InlineData(DataStructureType.FIParameter, 1, " W1")]
		public void Several_diagrams_ask_in_the_protection_structure(DataStructureType structure, int chosen, string expected)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<SLDMapping><IED type='REX521_H05'><SLD name='Feeder'><BusBars><B name='W1'/></BusBars></SLD><SLD name='Other'><BusBars><B name='W2'/></BusBars></SLD></IED></SLDMapping>");
			MIMIC.MIMICDecoder decoder = new MIMIC.MIMICDecoder();
			object[] arguments = { new HostFixture(structure: structure).Ied, decoder, file, "REX521_H05" };
			List<string> offered = new List<string>();
			// In the protection structure a list form appears; its names are collected and the
			// chosen row is confirmed. In other structures no form appears and the answer goes
			// unused.
			Answering(() => typeof(Import).GetMethod("InitializeDecoder", Private).Invoke(new Import(), arguments), form =>
			{
				ListBox names = (ListBox)form.Controls["SLDList"];
				offered.AddRange(names.Items.Cast<string>());
				names.SelectedIndex = chosen;
				((Button)form.Controls["OkButton"]).PerformClick();
			});
			// The last Bay carries the busbar of the diagram that was used: W2 when the second is
			// chosen, and W1 when the first is taken.
			Assert.Equal(expected, string.Join(", ", offered) + " " + decoder.CreateSubstation(new System.Xml.XmlDocument(), "S").GetElementsByTagName("Bay").Cast<System.Xml.XmlElement>().Last().GetAttribute("name"));
			File.Delete(file);
		}

		/// <summary>
		/// The import dialog offers every type, and for the chosen one its revisions, the last
		/// chosen unless the object's revision is among them.
		/// </summary>
		[Theory]
		[InlineData("REX521_Basic_B01", "E", "Basic_B01", "C E G E")]
		[InlineData("REX521_High_H09", "E", "High_H09", "E G E")]
		[InlineData("REX521_High_H05", "G", "High_H50", "F G G")]
		public void The_import_dialog_offers_each_types_revisions(string type, string revision, string choice, string expected)
		{
			ImportWiz wizard = new ImportWiz("Spa", type, revision, true, new ResourceManager("REX521.Dyn_FIObjectTypeCommon", typeof(REX521Type).Assembly));
			ComboBox types = (ComboBox)wizard.Controls["PreconfigurationCombo"], revisions = (ComboBox)wizard.Controls["RevisionCombo"];
			types.SelectedItem = choice;
			// The preconfiguration list always holds all 21 types, whatever type the dialog was
			// opened with.
			Assert.Equal(21, types.Items.Count);
			// The revisions of the chosen type are listed, followed by the selected one.
			Assert.Equal(expected, string.Join(" ", revisions.Items.Cast<string>()) + " " + revisions.SelectedItem);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Runs action while answering the dialogs it shows modally on this thread: each new one
		/// goes to the next answer. Returns their texts (a message box's message).
		/// </summary>
		private static List<string> Answering(Action action, params Action<Form>[] answers)
		{
			List<string> texts = new List<string>();
			Form answered = null;
			// A WinForms timer ticks on this thread's message loop, which runs only while a modal
			// dialog is shown, so the answers run inside the dialog's own loop.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// The last visible form owned by this thread is the topmost dialog; a form already
				// answered is skipped until it closes, and once every answer is used nothing more
				// is touched.
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => !f.InvokeRequired && f.Visible);
				if (form == null || form == answered || texts.Count == answers.Length)
					return;
				answered = form;
				// A form with a private msgbox_text field gives that message, and any other gives
				// its title.
				FieldInfo message = form.GetType().GetField("msgbox_text", Private);
				texts.Add(message == null ? form.Text : (string)message.GetValue(form));
				// texts.Count - 1 pairs the nth dialog with the nth answer.
				answers[texts.Count - 1](form);
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				// Disposing the timer keeps it from answering dialogs of later tests.
				timer.Dispose();
			}
			return texts;
		}

		private static Action<Form> Answer(DialogResult result)
		{
			// Setting DialogResult on a modal form closes it with that result.
			return form => form.DialogResult = result;
		}

		/// <summary>
		/// The import dialog's choice of preconfiguration and revision.
		/// </summary>
		private static Action<Form> Pick(string type, string revision)
		{
			return form =>
			{
				((ComboBox)form.Controls["PreconfigurationCombo"]).SelectedItem = type;
				((ComboBox)form.Controls["RevisionCombo"]).SelectedItem = revision;
				((Button)form.Controls["OkButton"]).PerformClick();
			};
		}

		/// <summary>
		/// The import's file dialog, given a file name.
		/// </summary>
		private static Action<Form> Open(HostFixture host, string file)
		{
			// The object type's private import holds the open dialog; its file name box and Open
			// button are reached through private members of FileDialog.
			object import = typeof(REX521Type).GetField("import", Private).GetValue(host.ObjectType);
			FileDialog dialog = (FileDialog)import.GetType().GetField("openDlg", Private).GetValue(import);
			return form =>
			{
				((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = file;
				((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(dialog)).PerformClick();
			};
		}

		private static void Do(HostFixture host, string verb)
		{
			// Single throws unless exactly one verb has that text.
			host.ObjectType.GetVerbs(host.Ied).Cast<PCMVerb>().Single(v => v.Text == verb).PerformClick(host.Ied);
		}

		private static List<PCMNavigatorStructureObject> Descendants(PCMNavigatorStructureObject nso)
		{
			// Depth first: each child is followed by all of its descendants before its next
			// sibling.
			return nso.GetChildren().SelectMany(c => new[] { c }.Concat(Descendants(c))).ToList();
		}

		private static PCMNavigatorStructureObject Child(HostFixture host, string caption)
		{
			// The first match in depth-first order; First throws when no descendant has that
			// caption.
			return Descendants(host.Ied).First(c => c.Caption == caption);
		}

		private static string Names(IParameterTypeData[] parameters)
		{
			// A null array reads as "null", so tests can expect that no parameters were returned.
			return parameters == null ? "null" : string.Join(", ", parameters.Select(p => p.Name));
		}

		#endregion
	}
}
