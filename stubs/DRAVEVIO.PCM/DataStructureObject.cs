// Stand-in for the host tool's data structure object: named property tables, a parent, and a
// hook that the host's kernel turns into the object type's PropertyChange call. Not the host itself.
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.PCM.Data.EnumTypes;

namespace DRAVEVIO.PCM.Data
{
    public delegate void DataStructureObjectPropertyChangeHandler(string tableName, string propertyName, object oldValue, object newValue);

    public class DataStructureObject : IDataStructureObject
    {
        public const string GeneralTable = "General";

        private DataStructureObjectType objectType;
        private DataStructureObject parent;
        private ArrayList dataStructureTypeCollection = new ArrayList();
        private List<string> tableNames = new List<string>();
        private Dictionary<string, PropertyBag> tables = new Dictionary<string, PropertyBag>();

        public event DataStructureObjectPropertyChangeHandler PropertyChanged;

        public DataStructureObject(DataStructureObjectType objectType, DataStructureObject parent)
        {
            this.objectType = objectType;
            this.parent = parent;
            CreatePropertyTable(GeneralTable);
        }

        public DataStructureObjectType DataStructureObjectType
        {
            get { return objectType; }
        }

        public ArrayList DataStructureTypeCollection
        {
            get { return dataStructureTypeCollection; }
        }

        public DataStructureObject Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }

        public bool HasProperty(string name)
        {
            return HasProperty(name, GeneralTable);
        }

        public bool HasProperty(string name, string table)
        {
            return FindSpec(name, table) != null;
        }

        public object GetPropertyValue(string name)
        {
            return GetPropertyValue(name, GeneralTable);
        }

        public object GetPropertyValue(string name, string table)
        {
            if (FindSpec(name, table) == null)
                throw new ArgumentException("No property " + name + " in table " + table);
            return tables[table].Values[name];
        }

        public void SetPropertyValue(string name, object value)
        {
            SetPropertyValue(name, GeneralTable, value);
        }

        public void SetPropertyValue(string name, string table, object value)
        {
            if (FindSpec(name, table) == null)
                throw new ArgumentException("No property " + name + " in table " + table);
            object old = tables[table].Values[name];
            tables[table].Values[name] = value;
            if (PropertyChanged != null)
                PropertyChanged(table, name, old, value);
        }

        public PropertyTable GetPropertyTable()
        {
            return GetPropertyTable(GeneralTable);
        }

        public PropertyTable GetPropertyTable(string table)
        {
            return tables.ContainsKey(table) ? tables[table] : null;
        }

        public string[] GetPropertyTableNames()
        {
            return tableNames.ToArray();
        }

        public void CreatePropertyTable(string table)
        {
            if (tables.ContainsKey(table))
                return;
            tables[table] = new PropertyBag();
            tableNames.Add(table);
            // A value set through the table (the property grid) is set on the object.
            tables[table].SetValue += delegate(object sender, PropertySpecEventArgs e)
            {
                SetPropertyValue(e.Property.Name, table, e.Value);
            };
        }

        public void CreatePropertySpec(PropertySpec spec, string table, object value)
        {
            CreatePropertyTable(table);
            tables[table].Properties.Add(spec);
            tables[table].Values[spec.Name] = value;
        }

        public PropertySpec GetPropertySpec(string name)
        {
            return FindSpec(name, GeneralTable);
        }

        /// <summary>
        /// The nearest ancestor that belongs to the given structure.
        /// </summary>
        public IDataStructureObject GetParent(DataStructureType structure)
        {
            for (DataStructureObject p = parent; p != null; p = p.parent)
                if (p.dataStructureTypeCollection.Contains(structure))
                    return p;
            return null;
        }

        private PropertySpec FindSpec(string name, string table)
        {
            if (!tables.ContainsKey(table))
                return null;
            foreach (PropertySpec ps in tables[table].Properties)
                if (ps.Name == name)
                    return ps;
            return null;
        }
    }
}
