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

    /// <summary>
    /// A property table: its specs and their values.
    /// </summary>
    public class PropertyTable
    {
        private PropertySpecCollection properties = new PropertySpecCollection();
        private Hashtable values = new Hashtable();

        public PropertySpecCollection Properties
        {
            get { return properties; }
        }

        public Hashtable Values
        {
            get { return values; }
        }
    }

    public class PropertyBag : PropertyTable
    {
    }
}
