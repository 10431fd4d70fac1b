// Stand-in for the host tool's kernel, navigator, structures and navigator objects, plain: one
// tree of data structure objects seen through each structure the objects belong to. Not the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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
        /// Creates an object under parent in every structure the parent is in (a root object: in all).
        /// An object type (objectType not null) gets its ObjectCreate hooks around the creation, its
        /// General table from GetProperties (less the members of the host interfaces it implements,
        /// which describe the type), and, under PCM600 and PCMFRAME, InitializePropertyAttributes.
        /// Without one the object gets the host's own descriptor of its DataStructureObjectType.
        /// </summary>
        public PCMNavigatorStructureObject CreateObject(PCMNavigatorStructureObject parent, DataStructureObjectType type, IPCMObjectType objectType, string caption)
        {
            DataStructureObject parentDso = parent == null ? null : (DataStructureObject)parent.Dso;
            DataStructureObject dso = new DataStructureObject(type, parentDso);
            IEnumerable structures = parentDso == null ? (IEnumerable)Enum.GetValues(typeof(DataStructureType)) : parentDso.DataStructureTypeCollection;
            foreach (DataStructureType st in structures)
                dso.DataStructureTypeCollection.Add(st);

            IPCMObjectType descriptor = objectType == null ? new PCMHostObjectType(type) : objectType;
            PCMNavigatorStructureObject created = Insert(dso, descriptor, caption, Guid.NewGuid());

            if (objectType != null)
            {
                objectType.ObjectCreate(parent, created, HookPhase.Before);
                foreach (PropertyDescriptor pd in objectType.GetProperties(created))
                {
                    if (DescribesType(objectType, pd.Name))
                        continue;
                    Attribute[] attributes = new Attribute[pd.Attributes.Count];
                    pd.Attributes.CopyTo(attributes, 0);
                    object value = pd.GetValue(objectType);
                    PropertySpec spec = new PropertySpec(pd.Name, pd.PropertyType, value, attributes);
                    spec.DisplayName = pd.DisplayName;
                    spec.Category = pd.Category;
                    dso.CreatePropertySpec(spec, DataStructureObject.GeneralTable, value);
                }
                Watch(dso, objectType);
                objectType.ObjectCreate(parent, created, HookPhase.After);
                if (productID == "PCM600" || productID == "PCMFRAME")
                    objectType.InitializePropertyAttributes(dso, objectType);
            }
            return created;
        }

        /// <summary>
        /// The table the host's property pane shows for an object: PCM600 and PCMFRAME let the
        /// object's type set the attributes first, as after creating it.
        /// </summary>
        public PropertyTable GetDisplayedPropertyTable(IPCMNavigatorStructureObject nso)
        {
            if (productID == "PCM600" || productID == "PCMFRAME")
                nso.PCMObjectType.InitializePropertyAttributes(nso.Dso, nso.PCMObjectType);
            return nso.Dso.GetPropertyTable();
        }

        /// <summary>
        /// Deletes the object (with what is under it) from every structure, if its parent's type accepts it.
        /// </summary>
        public bool DeleteObject(PCMNavigatorStructureObject nso)
        {
            IPCMStructureHooks hooks = ParentHooks(nso);
            if (hooks != null && !hooks.AcceptChildDelete(nso))
                return false;
            nso.PCMObjectType.ObjectDelete(nso.GetParent(), nso, HookPhase.Before);
            foreach (PCMNavigatorStructure structure in navigator.GetStructures())
                Remove(structure, structure.Find(nso.Dso));
            nso.PCMObjectType.ObjectDelete(nso.GetParent(), nso, HookPhase.After);
            return true;
        }

        /// <summary>
        /// Gives the object a new caption in every structure, if its parent's type accepts it.
        /// </summary>
        public bool RenameObject(PCMNavigatorStructureObject nso, string caption)
        {
            IPCMStructureHooks hooks = ParentHooks(nso);
            if (hooks != null && !hooks.AcceptChildCaptionChange(nso))
                return false;
            nso.PCMObjectType.ObjectCaptionChange(nso, nso.Caption, caption);
            foreach (PCMNavigatorStructure structure in navigator.GetStructures())
                if (structure.Find(nso.Dso) != null)
                    structure.Find(nso.Dso).Caption = caption;
            return true;
        }

        /// <summary>
        /// Moves the object under target in every structure both are in, if its parent's type accepts it.
        /// </summary>
        public bool MoveObject(PCMNavigatorStructureObject nso, PCMNavigatorStructureObject target)
        {
            IPCMStructureHooks hooks = ParentHooks(nso);
            if (hooks != null && !hooks.AcceptChildMove(nso))
                return false;
            IPCMNavigatorStructureObject source = nso.GetParent();
            nso.PCMObjectType.ObjectMove(nso, source, target, HookPhase.Before);
            ((DataStructureObject)nso.Dso).Parent = (DataStructureObject)target.Dso;
            foreach (PCMNavigatorStructure structure in navigator.GetStructures())
                if (structure.Find(nso.Dso) != null)
                    structure.Find(nso.Dso).Parent = structure.Find(target.Dso);
            nso.PCMObjectType.ObjectMove(nso, source, target, HookPhase.After);
            return true;
        }

        /// <summary>
        /// Copies the object (its type, caption and property tables) under target, if its parent's type accepts it.
        /// </summary>
        public PCMNavigatorStructureObject CopyObject(PCMNavigatorStructureObject nso, PCMNavigatorStructureObject target)
        {
            IPCMStructureHooks hooks = ParentHooks(nso);
            if (hooks != null && !hooks.AcceptChildCopy(nso))
                return null;
            DataStructureObject source = (DataStructureObject)nso.Dso;
            DataStructureObject dso = new DataStructureObject(source.DataStructureObjectType, (DataStructureObject)target.Dso);
            foreach (DataStructureType st in ((DataStructureObject)target.Dso).DataStructureTypeCollection)
                if (source.DataStructureTypeCollection.Contains(st))
                    dso.DataStructureTypeCollection.Add(st);
            foreach (string table in source.GetPropertyTableNames())
                foreach (PropertySpec spec in source.GetPropertyTable(table).Properties)
                    dso.CreatePropertySpec(spec, table, source.GetPropertyValue(spec.Name, table));
            nso.PCMObjectType.ObjectCopy(nso, target, null, HookPhase.Before);
            PCMNavigatorStructureObject copy = Insert(dso, nso.PCMObjectType, nso.Caption, Guid.NewGuid());
            Watch(dso, nso.PCMObjectType);
            nso.PCMObjectType.ObjectCopy(nso, target, copy, HookPhase.After);
            return copy;
        }

        /// <summary>
        /// Puts one navigator object for dso into each structure it belongs to, under its parent
        /// there; returns the one in the active structure.
        /// </summary>
        private PCMNavigatorStructureObject Insert(DataStructureObject dso, IPCMObjectType descriptor, string caption, Guid guid)
        {
            PCMNavigatorStructureObject active = null;
            foreach (DataStructureType st in dso.DataStructureTypeCollection)
            {
                PCMNavigatorStructure structure = (PCMNavigatorStructure)navigator.GetStructure(st);
                PCMNavigatorStructureObject nso = new PCMNavigatorStructureObject(this, structure, dso, descriptor, caption, guid, dso.Parent == null ? null : structure.Find(dso.Parent));
                structure.Add(nso);
                if (st == navigator.ActiveStructure.StructureType)
                    active = nso;
            }
            return active;
        }

        /// <summary>
        /// A value set on the object is handed to its type's PropertyChange, with the object as the
        /// active structure holds it. Changes the type makes there come back here in turn.
        /// </summary>
        private void Watch(DataStructureObject dso, IPCMObjectType objectType)
        {
            dso.PropertyChanged += delegate(string table, string name, object oldValue, object newValue)
            {
                objectType.PropertyChange(table, name, oldValue, newValue, navigator.ActiveStructure.GetObject(dso));
            };
        }

        private void Remove(PCMNavigatorStructure structure, PCMNavigatorStructureObject nso)
        {
            if (nso == null)
                return;
            foreach (PCMNavigatorStructureObject child in nso.GetChildren())
                Remove(structure, child);
            structure.Remove(nso);
        }

        private static IPCMStructureHooks ParentHooks(PCMNavigatorStructureObject nso)
        {
            return nso.GetParent() == null ? null : nso.GetParent().PCMObjectType as IPCMStructureHooks;
        }

        /// <summary>
        /// What one of the host interfaces the type implements declares describes the type itself
        /// (Name, Caption, SupportedProtocols, ...): no property of its objects.
        /// </summary>
        private static bool DescribesType(IPCMObjectType objectType, string name)
        {
            foreach (Type i in objectType.GetType().GetInterfaces())
                if (i.Namespace != null && i.Namespace.StartsWith("DRAVEVIO.PCM") && i.GetProperty(name) != null)
                    return true;
            return false;
        }
    }

    /// <summary>
    /// The host's own descriptor of an object that no plug-in type describes (a logical device or
    /// node made by the SCL import, the communication parent): its name and DataStructureObjectType,
    /// no properties, verbs or parents of its own, and hooks that do nothing.
    /// </summary>
    public class PCMHostObjectType : IPCMObjectType
    {
        private DataStructureObjectType type;

        public PCMHostObjectType(DataStructureObjectType type)
        {
            this.type = type;
        }

        public void Initialize(IPCMKernel kernel) { }
        public string Name { get { return type.ToString(); } }
        public string Caption { get { return type.ToString(); } }
        public string Description { get { return ""; } }
        public string Group { get { return ""; } }
        public Image Icon { get { return null; } }
        public bool Visible { get { return true; } }
        public string[] DataServers { get { return null; } }
        public string[] ObjectTools { get { return null; } }
        public DataStructureObjectType Type { get { return type; } }
        public bool ParentControlByTypeEnabled { get { return false; } }
        public bool ParentControlByNameEnabled { get { return false; } }
        public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso) { return new PropertyDescriptorCollection(null); }
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso) { return new PCMVerbCollection(); }
        public string GetMemberObjectType(IPCMNavigatorStructureObject nso) { return type.ToString(); }
        public DataStructureObjectType[] GetAcceptedParentsByType(DataStructureType dst) { return null; }
        public string[] GetAcceptedParentsByName(DataStructureType dst) { return null; }
        public void ObjectCaptionChange(IPCMNavigatorStructureObject selectedNso, string currentCaption, string newCaption) { }
        public void PropertyChange(string tableName, string propertyName, object oldPropertyValue, object newPropertyValue, IPCMNavigatorStructureObject selectedNso) { }
        public void ObjectDelete(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject sentencedToDeathNso, HookPhase phase) { }
        public void ObjectCreate(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject newNso, HookPhase phase) { }
        public void ObjectCopy(IPCMNavigatorStructureObject sourceNso, IPCMNavigatorStructureObject newParentNso, IPCMNavigatorStructureObject newNso, HookPhase phase) { }
        public void ObjectMove(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase) { }
        public void ObjectInsert(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase) { }
        public void InitializePropertyAttributes(IDataStructureObject dso, IPCMObjectType objectType) { }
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

        internal PCMNavigatorStructureObject Parent
        {
            set { parent = value; }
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
