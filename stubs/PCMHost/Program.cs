// The host program: stands in for the tool that loads the plug-in. It loads the object type from a
// connectivity package folder, creates one IED of it under a communication object, and runs one
// host action per command line read from stdin. Not the host itself.
//
//   PCMHost.exe [--product ID] [--structure NAME] [--protocol P] [--ip IP] [--culture C]
//               [--data DIR] [--device FILE] PACKAGEFOLDER
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Host;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;

namespace PCMHost
{
    public class Program
    {
        private PCMKernel kernel;
        private IPCMObjectType objectType;
        private DataStructureObject ied;

        [STAThread]
        public static int Main(string[] args)
        {
            string product = "PCM600";
            string structure = "FIProtection";
            string protocol = "Spa";
            string ip = "127.0.0.1";
            string culture = "en-US";
            string data = Path.Combine(Path.GetTempPath(), "PCMHost");
            int i = 0;
            for (; i < args.Length - 1 && args[i].StartsWith("--"); i += 2)
            {
                switch (args[i])
                {
                    case "--product": product = args[i + 1]; break;
                    case "--structure": structure = args[i + 1]; break;
                    case "--protocol": protocol = args[i + 1]; break;
                    case "--ip": ip = args[i + 1]; break;
                    case "--culture": culture = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    case "--device": DRAVEVIO.PCM.Communication.PCMCommunicationWrapper.DeviceFile = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (i != args.Length - 1)
            {
                Console.Error.WriteLine("usage: PCMHost.exe [--product ID] [--structure NAME] [--protocol P] [--ip IP] [--culture C] [--data DIR] [--device FILE] PACKAGEFOLDER");
                return 2;
            }

            Program host = new Program();
            host.Start(args[i], product, (DataStructureType)Enum.Parse(typeof(DataStructureType), structure, true), protocol, ip, new CultureInfo(culture), data);
            host.Run(Console.In);
            return 0;
        }

        /// <summary>
        /// Loads the object type from the package folder and creates the communication object and the IED.
        /// </summary>
        private void Start(string package, string product, DataStructureType structure, string protocol, string ip, CultureInfo culture, string data)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            Directory.CreateDirectory(data);
            kernel = new PCMKernel(product, data);
            ((PCMNavigator)kernel.Navigator).SetActiveStructure(structure);
            kernel.RegisterTool("SCLImport", new DRAVEVIO.PCM.SCLHandlerCommon.SCLImport());
            kernel.RegisterTool("SCLHandler", new DRAVEVIO.PCM.SCLHandlerCommon.SCLHandler());
            kernel.RegisterTool("UMS", new PCMUserManagement(culture));

            Assembly plugin = Assembly.LoadFrom(Path.Combine(Path.GetFullPath(package), "DRAVEVIO.PCM.ObjectTypes.FI.dll"));
            foreach (Type t in plugin.GetExportedTypes())
                if (!t.IsAbstract && typeof(IPCMObjectType).IsAssignableFrom(t))
                    objectType = (IPCMObjectType)Activator.CreateInstance(t);
            kernel.RegisterObjectType(objectType);

            PCMNavigatorStructureObject parent = kernel.CreateObject(null, DataStructureObjectType.SerialSupportCard, null, protocol + " Subnetwork");
            parent.Dso.CreatePropertySpec(new PropertySpec("ProtocolName", typeof(string)), DataStructureObject.GeneralTable, protocol);
            // --ip "" leaves the parent without an IP.
            if (ip != "")
                parent.Dso.CreatePropertySpec(new PropertySpec("IP", typeof(string)), DataStructureObject.GeneralTable, ip);
            ied = (DataStructureObject)kernel.CreateObject(parent, objectType.Type, objectType, objectType.Name).Dso;
            Console.WriteLine("{0}: {1} under {2} ({3}, {4}), active structure {5}", product, objectType.Name, parent.Caption, protocol, ip, structure);
        }

        private IPCMNavigatorStructureObject Ied
        {
            get { return kernel.Navigator.ActiveStructure.GetObject(ied); }
        }

        private void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                string[] words = line.Split(new char[] { ' ' }, 2);
                string rest = words.Length > 1 ? words[1].Trim() : "";
                if (words[0] == "quit")
                    break;
                try
                {
                    Do(words[0], rest);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.GetType().Name + ": " + ex.Message);
                }
            }
        }

        private void Do(string command, string rest)
        {
            switch (command)
            {
                case "type": ShowType(); break;
                case "props": ShowProperties(); break;
                case "set": SetProperty(rest); break;
                case "verbs": ShowVerbs(); break;
                case "do": PerformVerb(rest); break;
                case "children": ShowChildren(); break;
                case "params": ShowParameters(FindChild(rest)); break;
                case "docs": ShowDocuments(); break;
                case "descriptions": ShowDescriptions(rest.Split(' ')); break;
                case "cultures": ShowCultures(); break;
                case "delete":
                case "rename":
                case "move":
                case "copy": ChangeChild(command, FindChild(rest)); break;
                case "grid": ShowGrid(); break;
                case "dispatchers": ShowDispatchers(); break;
                case "structure":
                    ((PCMNavigator)kernel.Navigator).SetActiveStructure((DataStructureType)Enum.Parse(typeof(DataStructureType), rest, true));
                    Console.WriteLine("active structure: " + kernel.Navigator.ActiveStructure.StructureType);
                    break;
                case "product":
                    kernel.ProductID = rest;
                    Console.WriteLine("product: " + kernel.ProductID);
                    break;
                default: Console.WriteLine("unknown command " + command); break;
            }
        }

        private void ShowType()
        {
            Console.WriteLine("Name: " + objectType.Name);
            Console.WriteLine("Caption: " + objectType.Caption);
            Console.WriteLine("Description: " + objectType.Description);
            Console.WriteLine("Group: " + objectType.Group);
            try
            {
                Image icon = objectType.Icon;
                Console.WriteLine("Icon: loaded, " + icon.Width + "x" + icon.Height);
                icon.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Icon: error: " + ex.GetType().Name + ": " + ex.Message);
            }
            Console.WriteLine("Type: " + objectType.Type);
            foreach (DataStructureType st in Enum.GetValues(typeof(DataStructureType)))
                Console.WriteLine("AcceptedParentsByType " + st + ": " + Join(objectType.GetAcceptedParentsByType(st)));
            foreach (DataStructureType st in Enum.GetValues(typeof(DataStructureType)))
                Console.WriteLine("AcceptedParentsByName " + st + ": " + Join(objectType.GetAcceptedParentsByName(st)));
            Console.WriteLine("ObjectTools (" + kernel.Navigator.ActiveStructure.StructureType + "): " + Join(objectType.ObjectTools));
            IPCMCommunicationMode mode = objectType as IPCMCommunicationMode;
            if (mode != null)
            {
                List<string> names = new List<string>();
                foreach (PCMProtocolDefinition pd in mode.SupportedProtocols)
                    names.Add(pd.Name);
                Console.WriteLine("SupportedProtocols: " + Join(names));
            }
            Console.WriteLine("MemberObjectType: " + objectType.GetMemberObjectType(Ied));
        }

        private void ShowProperties()
        {
            PropertyTable table = kernel.GetDisplayedPropertyTable(Ied);
            Console.WriteLine("{0,-31} {1,-31} {2,-14} {3,-18} {4}", "Name", "DisplayName", "Category", "Value", "Browsable");
            foreach (PropertyDescriptor pd in table.GetProperties())
                Console.WriteLine("{0,-31} {1,-31} {2,-14} {3,-18} {4}", pd.Name, pd.DisplayName, pd.Category, pd.GetValue(table), pd.IsBrowsable);
        }

        /// <summary>
        /// An enum-typed property gets the enum value when the text is one of its names, else the text itself.
        /// </summary>
        private void SetProperty(string rest)
        {
            string[] words = rest.Split(new char[] { ' ' }, 2);
            string value = words.Length > 1 ? words[1] : "";
            PropertySpec spec = ied.GetPropertySpec(words[0]);
            object newValue = value;
            if (spec != null && spec.PropertyType.IsEnum && Array.IndexOf(Enum.GetNames(spec.PropertyType), value) >= 0)
                newValue = Enum.Parse(spec.PropertyType, value);
            ied.SetPropertyValue(words[0], newValue);
            Console.WriteLine(words[0] + " = " + ied.GetPropertyValue(words[0]) + ", OrderNumber = " + ied.GetPropertyValue("OrderNumber"));
        }

        private void ShowVerbs()
        {
            foreach (PCMVerb verb in objectType.GetVerbs(Ied))
                Console.WriteLine(verb.Text + (verb.Visible ? "" : " (hidden)"));
        }

        private void PerformVerb(string text)
        {
            foreach (PCMVerb verb in objectType.GetVerbs(Ied))
            {
                if (verb.Text == text)
                {
                    verb.PerformClick(Ied);
                    Console.WriteLine("done: " + text);
                    return;
                }
            }
            Console.WriteLine("no verb " + text);
        }

        /// <summary>
        /// The objects under the IED, each under its own parent, indented.
        /// </summary>
        private void ShowChildren()
        {
            List<PCMNavigatorStructureObject> children = Descendants((PCMNavigatorStructureObject)Ied);
            foreach (PCMNavigatorStructureObject child in children)
            {
                string indent = child.GetParent() == Ied ? "" : "  ";
                Console.WriteLine("{0}{1} ({2}) FunctionID={3} FunctionRevision={4}", indent, child.Caption, child.Dso.DataStructureObjectType,
                    Value(child.Dso, "FunctionID"), Value(child.Dso, "FunctionRevision"));
            }
            Console.WriteLine(children.Count + " children");
        }

        /// <summary>
        /// Asks the object type of the child's IED, as the host's parameter tool does.
        /// </summary>
        private void ShowParameters(PCMNavigatorStructureObject child)
        {
            string directory;
            if (child.Dso.DataStructureObjectType == DataStructureObjectType.LogicalNode)
            {
                Console.WriteLine("GetParametersForLNs: " + Names(((IPCMParameterForCommunicationBroker)objectType).GetParametersForLNs(child, out directory)) + " from " + directory);
                Console.WriteLine("GetMenusForLNs: " + Caption(((IPCMMenuForCommunicationBroker)objectType).GetMenusForLNs(child, out directory)) + " from " + directory);
                IPCMGetLanguageMappedParameterDataBroker mapped = (IPCMGetLanguageMappedParameterDataBroker)objectType;
                Console.WriteLine("GetLanguageMappedParametersForLNs: " + Names(mapped.GetLanguageMappedParametersForLNs(child, out directory)) + " from " + directory);
                Console.WriteLine("GetLanguageMappedMenusForLNs: " + Caption(mapped.GetLanguageMappedMenusForLNs(child, out directory)) + " from " + directory);
            }
            else
            {
                IPCMParameterTypeDataBroker broker = (IPCMParameterTypeDataBroker)objectType;
                Console.WriteLine("GetParameters: " + Names(broker.GetParameters(child)));
                Console.WriteLine("GetMenu: " + Caption(broker.GetMenu(child)));
            }
        }

        private void ShowDocuments()
        {
            PCMDocumentVerbCollection verbs = ((IPCMDocumentViewer)objectType).GetDocumentVerbs(Ied);
            foreach (PCMDocumentVerb verb in verbs)
                Console.WriteLine(verb.Text + ": " + verb.FileName);
            Console.WriteLine(verbs.Count + " documents");
        }

        private void ShowDescriptions(string[] words)
        {
            IPCMLanguageMappingBroker broker = (IPCMLanguageMappingBroker)objectType;
            CultureInfo culture = new CultureInfo(words[1]);
            Hashtable descriptions = words[0] == "events" ? broker.GetCommunicationEventDescriptions(culture, words[2]) : broker.GetParameterDescriptions(culture, words[2]);
            if (descriptions == null)
            {
                Console.WriteLine("null");
                return;
            }
            SortedList sorted = new SortedList(StringComparer.Ordinal);
            foreach (DictionaryEntry entry in descriptions)
                sorted[entry.Key.ToString()] = entry.Value;
            Console.WriteLine(descriptions.Count + " descriptions");
            for (int i = 0; i < sorted.Count && i < 5; i++)
                Console.WriteLine("  " + sorted.GetKey(i) + " = " + sorted.GetByIndex(i));
        }

        private void ShowCultures()
        {
            List<string> names = new List<string>();
            foreach (CultureInfo culture in ((IPCMLanguageMappingBroker)objectType).GetSupportedCultures())
                names.Add(culture.Name);
            Console.WriteLine("cultures: " + Join(names));
        }

        /// <summary>
        /// Asks the hooks of the child's parent type, then deletes, renames (to caption + "_new"),
        /// moves (under the IED's parent) or copies (under the IED) the child.
        /// </summary>
        private void ChangeChild(string command, PCMNavigatorStructureObject child)
        {
            bool done;
            if (command == "delete")
                done = kernel.DeleteObject(child);
            else if (command == "rename")
                done = kernel.RenameObject(child, child.Caption + "_new");
            else if (command == "move")
                done = kernel.MoveObject(child, (PCMNavigatorStructureObject)Ied.GetParent());
            else
                done = kernel.CopyObject(child, (PCMNavigatorStructureObject)Ied) != null;
            Console.WriteLine((done ? "done: " : "refused: ") + command + " " + child.Caption);
        }

        private void ShowDispatchers()
        {
            Console.WriteLine("ParameterDispatcher: " + ((IPCMParameterDispatcherBroker)objectType).GetParameterDispatcher().GetType().FullName);
            Console.WriteLine("DRDispatcher: " + ((IPCMDRDispatcherBroker)objectType).GetDRDispatcher().GetType().FullName);
            Console.WriteLine("SignalMonitoringDispatcher: " + ((IPCMSignalMonitoringDispatcherBroker)objectType).GetSignalMonitoringDispatcher().GetType().FullName);
            Console.WriteLine("InterfaceVersion: " + ((IPCMParameterTypeDataInterfaceVersionBroker)objectType).GetSelectedInterfaceVersion(Ied));
        }

        /// <summary>
        /// The host's property pane on the IED's General table, in a modal window that Close (or
        /// Escape) ends. A changed value is printed, and the pane is shown again as the host shows it.
        /// </summary>
        private void ShowGrid()
        {
            Form form = new Form();
            form.Text = Ied.Caption + " - " + DataStructureObject.GeneralTable;
            form.Size = new Size(520, 640);
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.PropertySort = PropertySort.Categorized;
            grid.SelectedObject = kernel.GetDisplayedPropertyTable(Ied);
            grid.PropertyValueChanged += delegate(object sender, PropertyValueChangedEventArgs e)
            {
                Console.WriteLine("grid: " + e.ChangedItem.PropertyDescriptor.Name + " = " + e.ChangedItem.Value + ", OrderNumber = " + ied.GetPropertyValue("OrderNumber"));
                form.BeginInvoke((MethodInvoker)delegate
                {
                    grid.SelectedObject = null;
                    grid.SelectedObject = kernel.GetDisplayedPropertyTable(Ied);
                });
            };
            Button close = new Button();
            close.Text = "Close";
            close.Dock = DockStyle.Bottom;
            close.DialogResult = DialogResult.Cancel;
            form.CancelButton = close;
            form.Controls.Add(grid);
            form.Controls.Add(close);
            form.ShowDialog();
            Console.WriteLine("grid closed");
        }

        /// <summary>
        /// A child of the IED by caption, or one further down by its path of captions ("LD/LN").
        /// </summary>
        private PCMNavigatorStructureObject FindChild(string path)
        {
            PCMNavigatorStructureObject found = (PCMNavigatorStructureObject)Ied;
            string[] captions = path.Split('/');
            for (int i = 0; i < captions.Length && found != null; i++)
            {
                List<PCMNavigatorStructureObject> candidates = captions.Length == 1 ? Descendants(found) : found.GetChildren();
                found = candidates.Find(delegate(PCMNavigatorStructureObject nso) { return nso.Caption == captions[i]; });
            }
            if (found == null)
                throw new ArgumentException("no child " + path + " under " + Ied.Caption);
            return found;
        }

        private static List<PCMNavigatorStructureObject> Descendants(PCMNavigatorStructureObject nso)
        {
            List<PCMNavigatorStructureObject> found = new List<PCMNavigatorStructureObject>();
            foreach (PCMNavigatorStructureObject child in nso.GetChildren())
            {
                found.Add(child);
                found.AddRange(Descendants(child));
            }
            return found;
        }

        /// <summary>
        /// The property's value from the first table that has it.
        /// </summary>
        private static object Value(IDataStructureObject dso, string name)
        {
            foreach (string table in dso.GetPropertyTableNames())
                if (dso.HasProperty(name, table))
                    return dso.GetPropertyValue(name, table);
            return "-";
        }

        private static string Names(IParameterTypeData[] parameters)
        {
            if (parameters == null)
                return "null";
            List<string> names = new List<string>();
            foreach (IParameterTypeData p in parameters)
                names.Add(p.Name);
            return parameters.Length + " parameters: " + Join(names);
        }

        private static string Caption(IParameterMenu menu)
        {
            return menu == null ? "null" : "menu \"" + menu.Caption + "\"";
        }

        private static string Join(IEnumerable items)
        {
            if (items == null)
                return "none";
            List<string> texts = new List<string>();
            foreach (object item in items)
                texts.Add(item.ToString());
            return string.Join(", ", texts.ToArray());
        }
    }
}
