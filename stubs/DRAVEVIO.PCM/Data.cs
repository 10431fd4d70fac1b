// Stand-in for the host tool's DRAVEVIO.PCM.Data API: data structure objects with named
// property tables. Not the host itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DRAVEVIO.PCM.Data.EnumTypes;

namespace DRAVEVIO.PCM.Data.EnumTypes
{
    public enum DataStructureType
    {
        LogicalStructure, PhysicalCommunicationStructure, FIProtection, FIParameter, AS, IED
    }

    public enum DataStructureObjectType
    {
        IED, IEDRedundantGw, AuxiliaryStructure, SubstationAutomationSystem, SerialSupportCard,
        BusbarStructure, LogicalDevice, LogicalNode, FIApplication, SCL, Communication
    }
}

namespace DRAVEVIO.PCM.Data
{
    public interface IDataStructureObject
    {
        DataStructureObjectType DataStructureObjectType { get; }
        bool HasProperty(string name);
        bool HasProperty(string name, string table);
        object GetPropertyValue(string name);
        object GetPropertyValue(string name, string table);
        void SetPropertyValue(string name, object value);
        void SetPropertyValue(string name, string table, object value);
        PropertyTable GetPropertyTable();
        PropertyTable GetPropertyTable(string table);
        string[] GetPropertyTableNames();
        void CreatePropertyTable(string table);
        void CreatePropertySpec(PropertySpec spec, string table, object value);
        PropertySpec GetPropertySpec(string name);
        IDataStructureObject GetParent(DataStructureType structure);
    }

    /// <summary>
    /// One property: name, type, default value and attributes the object type may change.
    /// </summary>
    public class PropertySpec
    {
        private string name;
        private Type type;
        private object defaultValue;
        private Attribute[] attributes = new Attribute[0];
        private string displayName;
        private string category = "";

        public PropertySpec(string name, Type type)
        {
            this.name = name;
            this.type = type;
        }

        public PropertySpec(string name, Type type, object defaultValue, Attribute[] attributes)
            : this(name, type)
        {
            this.defaultValue = defaultValue;
            this.attributes = attributes;
        }

        public string Name
        {
            get { return name; }
        }

        public Type PropertyType
        {
            get { return type; }
        }

        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public string DisplayName
        {
            get { return displayName == null ? name : displayName; }
            set { displayName = value; }
        }

        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        public Attribute[] Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }
    }

    public class PropertySpecCollection : List<PropertySpec>
    {
    }

    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

    public class PropertySpecEventArgs : EventArgs
    {
        private PropertySpec property;
        private object value;

        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            this.property = property;
            this.value = value;
        }

        public PropertySpec Property
        {
            get { return property; }
        }

        public object Value
        {
            get { return value; }
        }
    }

    /// <summary>
    /// A property table: its specs and their values. A property grid sees the specs as properties
    /// (display name, category, attributes and editor from the spec); a value set there goes to
    /// SetValue, where the owning object takes it, else straight into Values.
    /// </summary>
    public class PropertyTable : ICustomTypeDescriptor
    {
        private PropertySpecCollection properties = new PropertySpecCollection();
        private Hashtable values = new Hashtable();

        public event PropertySpecEventHandler SetValue;

        public PropertySpecCollection Properties
        {
            get { return properties; }
        }

        public Hashtable Values
        {
            get { return values; }
        }

        protected internal virtual void OnSetValue(PropertySpecEventArgs e)
        {
            if (SetValue != null)
                SetValue(this, e);
            else
                values[e.Property.Name] = e.Value;
        }

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return null; }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// One descriptor per spec that has every attribute asked for (a grid asks for Browsable(true)).
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection found = new PropertyDescriptorCollection(null);
            foreach (PropertySpec spec in properties)
            {
                PropertySpecDescriptor pd = new PropertySpecDescriptor(spec, this);
                bool match = true;
                if (attributes != null)
                    foreach (Attribute a in attributes)
                        if (!pd.Attributes.Contains(a))
                            match = false;
                if (match)
                    found.Add(pd);
            }
            return found;
        }

        #endregion
    }

    /// <summary>
    /// A spec seen as a property of its table. Its editor is the first EditorAttribute, on the spec
    /// or on its type, naming a subclass of the editor base type asked for, whatever base type the
    /// attribute names (REXType names its own ListboxEditor).
    /// </summary>
    public class PropertySpecDescriptor : PropertyDescriptor
    {
        private PropertySpec spec;
        private PropertyTable table;

        public PropertySpecDescriptor(PropertySpec spec, PropertyTable table)
            : base(spec.Name, spec.Attributes)
        {
            this.spec = spec;
            this.table = table;
        }

        public override string DisplayName { get { return spec.DisplayName; } }
        public override string Category { get { return spec.Category == "" ? base.Category : spec.Category; } }
        public override Type ComponentType { get { return typeof(PropertyTable); } }
        public override bool IsReadOnly { get { return ReadOnlyAttribute.Yes.Equals(Attributes[typeof(ReadOnlyAttribute)]); } }
        public override Type PropertyType { get { return spec.PropertyType; } }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override object GetValue(object component) { return table.Values[spec.Name]; }
        public override bool ShouldSerializeValue(object component) { return !Equals(table.Values[spec.Name], spec.DefaultValue); }

        public override void SetValue(object component, object value)
        {
            table.OnSetValue(new PropertySpecEventArgs(spec, value));
            OnValueChanged(component, EventArgs.Empty);
        }

        public override object GetEditor(Type editorBaseType)
        {
            ArrayList attributes = new ArrayList(Attributes);
            attributes.AddRange(TypeDescriptor.GetAttributes(spec.PropertyType));
            foreach (Attribute a in attributes)
            {
                EditorAttribute ea = a as EditorAttribute;
                if (ea == null)
                    continue;
                Type editor = Type.GetType(ea.EditorTypeName);
                if (editor == null)
                    editor = spec.PropertyType.Assembly.GetType(ea.EditorTypeName.Split(',')[0].Trim());
                if (editor != null && editorBaseType.IsAssignableFrom(editor))
                    return Activator.CreateInstance(editor);
            }
            return base.GetEditor(editorBaseType);
        }
    }

    public class PropertyBag : PropertyTable
    {
    }
}
