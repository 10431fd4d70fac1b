// Stand-in for the host tool's kernel, navigator, structures and navigator objects, plain: one
// tree of data structure objects seen through each structure the objects belong to. Not the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.Host
{
    /// <summary>
    /// The output pane: every text goes to the console, and to Lines for whoever reads it back.
    /// </summary>
    public class PCMOutputWindow : IPCMOutputWindow, IPCMOutputPane
    {
        private static PCMOutputWindow current = new PCMOutputWindow();
        private List<string> lines = new List<string>();

        public static PCMOutputWindow Current
        {
            get { return current; }
        }

        public List<string> Lines
        {
            get { return lines; }
        }

        public IPCMOutputPane AddPane()
        {
            return this;
        }

        public void OutputText(string text)
        {
            OutputText(text, OutputIcon.None);
        }

        public void OutputText(string text, OutputIcon icon)
        {
            string line = icon == OutputIcon.None ? text : icon + ": " + text;
            lines.Add(line);
            Console.WriteLine("[output] " + line);
        }
    }

    public class PCMUserManagement : IPCMUserManagement
    {
        private CultureInfo culture;

        public PCMUserManagement(CultureInfo culture)
        {
            this.culture = culture;
        }

        public CultureInfo GetCurrentCulture()
        {
            return culture;
        }
    }

    public class PCMKernel : IPCMKernel
    {
        private string productID;
        private string dataLocation;
        private bool debugModeEnabled;
        private PCMNavigator navigator;
        private Hashtable tools = new Hashtable();
        private Hashtable objectTypes = new Hashtable();

        public PCMKernel(string productID, string dataLocation)
        {
            this.productID = productID;
            this.dataLocation = dataLocation;
            navigator = new PCMNavigator();
        }

        public string ProductID
        {
            get { return productID; }
            set { productID = value; }
        }

        public string PCMDataLocation
        {
            get { return dataLocation; }
        }

        public bool DebugModeEnabled
        {
            get { return debugModeEnabled; }
            set { debugModeEnabled = value; }
        }

        public IPCMNavigator Navigator
        {
            get { return navigator; }
        }

        public void RegisterTool(string name, object tool)
        {
            tools[name] = tool;
        }

        public object GetToolDescriptorInstance(string name)
        {
            return tools[name];
        }

        /// <summary>
        /// Loads an object type: the host calls its Initialize once.
        /// </summary>
        public void RegisterObjectType(IPCMObjectType objectType)
        {
            objectTypes[objectType.Name] = objectType;
            objectType.Initialize(this);
        }

        public object GetObjectTypeDescriptorInstance(string name)
        {
            return objectTypes[name];
        }

        /// <summary>
        /// Creates an object of the given type under parent in every structure the parent is in.
        /// An object type gets its ObjectCreate hooks around the creation, its General table from
        /// GetProperties (less the members that describe the type), and, under PCM600 and PCMFRAME, InitializePropertyAttributes.
        /// </summary>
        public PCMNavigatorStructureObject CreateObject(PCMNavigatorStructureObject parent, DataStructureObjectType type, IPCMObjectType objectType, string caption)
        {
            DataStructureObject parentDso = parent == null ? null : (DataStructureObject)parent.Dso;
            DataStructureObject dso = new DataStructureObject(type, parentDso);
            IEnumerable structures = parentDso == null ? (IEnumerable)Enum.GetValues(typeof(DataStructureType)) : parentDso.DataStructureTypeCollection;
            foreach (DataStructureType st in structures)
                dso.DataStructureTypeCollection.Add(st);

            Guid guid = Guid.NewGuid();
            PCMNavigatorStructureObject created = null;
            foreach (DataStructureType st in dso.DataStructureTypeCollection)
            {
                PCMNavigatorStructure structure = navigator.GetStructure(st) as PCMNavigatorStructure;
                PCMNavigatorStructureObject nso = new PCMNavigatorStructureObject(this, structure, dso, objectType, caption, guid, parentDso == null ? null : structure.Find(parentDso));
                structure.Add(nso);
                if (st == navigator.ActiveStructure.StructureType)
                    created = nso;
            }

            if (objectType != null)
            {
                objectType.ObjectCreate(parent, created, HookPhase.Before);
                foreach (PropertyDescriptor pd in objectType.GetProperties(created))
                {
                    // What describes the type itself is no property of its objects.
                    if (typeof(IPCMObjectType).GetProperty(pd.Name) != null)
                        continue;
                    Attribute[] attributes = new Attribute[pd.Attributes.Count];
                    pd.Attributes.CopyTo(attributes, 0);
                    object value = pd.GetValue(objectType);
                    PropertySpec spec = new PropertySpec(pd.Name, pd.PropertyType, value, attributes);
                    spec.DisplayName = pd.DisplayName;
                    spec.Category = pd.Category;
                    dso.CreatePropertySpec(spec, DataStructureObject.GeneralTable, value);
                }
                dso.PropertyChanged += delegate(string table, string name, object oldValue, object newValue)
                {
                    objectType.PropertyChange(table, name, oldValue, newValue, navigator.ActiveStructure.GetObject(dso));
                };
                objectType.ObjectCreate(parent, created, HookPhase.After);
                if (productID == "PCM600" || productID == "PCMFRAME")
                    objectType.InitializePropertyAttributes(dso, objectType);
            }
            return created;
        }
    }

    public class PCMNavigator : IPCMNavigator
    {
        private List<PCMNavigatorStructure> structures = new List<PCMNavigatorStructure>();
        private PCMNavigatorStructure activeStructure;

        public PCMNavigator()
        {
            foreach (DataStructureType st in Enum.GetValues(typeof(DataStructureType)))
                structures.Add(new PCMNavigatorStructure(st));
            activeStructure = structures[0];
        }

        public IPCMNavigatorStructure ActiveStructure
        {
            get { return activeStructure; }
        }

        public void SetActiveStructure(DataStructureType type)
        {
            activeStructure = (PCMNavigatorStructure)GetStructure(type);
        }

        public IPCMNavigatorStructure[] GetStructures()
        {
            return structures.ToArray();
        }

        public IPCMNavigatorStructure GetStructure(DataStructureType type)
        {
            foreach (PCMNavigatorStructure s in structures)
                if (s.StructureType == type)
                    return s;
            return null;
        }

        public IPCMOutputWindow OutputWindow
        {
            get { return PCMOutputWindow.Current; }
        }
    }

    /// <summary>
    /// One structure's view of the objects. It equals its own DataStructureType too, as the
    /// object type compares the active structure with one.
    /// </summary>
    public class PCMNavigatorStructure : IPCMNavigatorStructure
    {
        private DataStructureType type;
        private List<PCMNavigatorStructureObject> objects = new List<PCMNavigatorStructureObject>();

        public PCMNavigatorStructure(DataStructureType type)
        {
            this.type = type;
        }

        public DataStructureType StructureType
        {
            get { return type; }
        }

        public List<PCMNavigatorStructureObject> Objects
        {
            get { return objects; }
        }

        public void Add(PCMNavigatorStructureObject nso)
        {
            objects.Add(nso);
        }

        public void Remove(PCMNavigatorStructureObject nso)
        {
            objects.Remove(nso);
        }

        public PCMNavigatorStructureObject Find(IDataStructureObject dso)
        {
            foreach (PCMNavigatorStructureObject nso in objects)
                if (nso.Dso == dso)
                    return nso;
            return null;
        }

        public IPCMNavigatorStructureObject GetObject(IDataStructureObject dso)
        {
            return Find(dso);
        }

        public IPCMNavigatorStructureObject GetObject(Guid guid)
        {
            foreach (PCMNavigatorStructureObject nso in objects)
                if (nso.GuidValue == guid)
                    return nso;
            return null;
        }

        public override bool Equals(object obj)
        {
            if (obj is DataStructureType)
                return (DataStructureType)obj == type;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return type.GetHashCode();
        }
    }

    public class PCMNavigatorStructureObject : IPCMNavigatorStructureObject
    {
        private PCMKernel kernel;
        private PCMNavigatorStructure structure;
        private DataStructureObject dso;
        private IPCMObjectType objectType;
        private string caption;
        private Guid guid;
        private PCMNavigatorStructureObject parent;

        public PCMNavigatorStructureObject(PCMKernel kernel, PCMNavigatorStructure structure, DataStructureObject dso, IPCMObjectType objectType, string caption, Guid guid, PCMNavigatorStructureObject parent)
        {
            this.kernel = kernel;
            this.structure = structure;
            this.dso = dso;
            this.objectType = objectType;
            this.caption = caption;
            this.guid = guid;
            this.parent = parent;
        }

        public IDataStructureObject Dso { get { return dso; } }
        public IPCMKernel Kernel { get { return kernel; } }
        public string Caption { get { return caption; } set { caption = value; } }
        public IPCMObjectType PCMObjectType { get { return objectType; } }
        public DataStructureType StructureType { get { return structure.StructureType; } }
        public Guid GuidValue { get { return guid; } }

        public IPCMNavigatorStructureObject GetParent()
        {
            return parent;
        }

        /// <summary>
        /// The objects directly under this one in the same structure.
        /// </summary>
        public List<PCMNavigatorStructureObject> GetChildren()
        {
            List<PCMNavigatorStructureObject> children = new List<PCMNavigatorStructureObject>();
            foreach (PCMNavigatorStructureObject nso in structure.Objects)
                if (nso.parent == this)
                    children.Add(nso);
            return children;
        }
    }
}
