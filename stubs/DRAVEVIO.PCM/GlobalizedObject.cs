// Stand-in for the host tool's GlobalizedObject: a component whose properties get their display
// names from the resources handed to it. Not the host itself.
using System;
using System.ComponentModel;
using System.Resources;

namespace DRAVEVIO.PCM.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        private string name;
        private string table = "";

        public GlobalizedPropertyAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public string Table
        {
            get { return table; }
            set { table = value; }
        }
    }

    public class GlobalizedObject
    {
        private ResourceManager resources;

        public GlobalizedObject(ResourceManager resources)
        {
            this.resources = resources;
        }

        /// <summary>
        /// The object's properties, each named for display by its GlobalizedProperty key.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection own = TypeDescriptor.GetProperties(this, true);
            PropertyDescriptorCollection globalized = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in own)
                globalized.Add(new GlobalizedPropertyDescriptor(pd, resources));
            return globalized;
        }

        private class GlobalizedPropertyDescriptor : PropertyDescriptor
        {
            private PropertyDescriptor inner;
            private ResourceManager resources;

            public GlobalizedPropertyDescriptor(PropertyDescriptor inner, ResourceManager resources)
                : base(inner)
            {
                this.inner = inner;
                this.resources = resources;
            }

            public override string DisplayName
            {
                get
                {
                    GlobalizedPropertyAttribute attr = (GlobalizedPropertyAttribute)inner.Attributes[typeof(GlobalizedPropertyAttribute)];
                    string text = attr == null ? null : resources.GetString(attr.Name);
                    return text == null ? inner.DisplayName : text;
                }
            }

            public override Type ComponentType { get { return inner.ComponentType; } }
            public override bool IsReadOnly { get { return inner.IsReadOnly; } }
            public override Type PropertyType { get { return inner.PropertyType; } }
            public override bool CanResetValue(object component) { return inner.CanResetValue(component); }
            public override object GetValue(object component) { return inner.GetValue(component); }
            public override void ResetValue(object component) { inner.ResetValue(component); }
            public override void SetValue(object component, object value) { inner.SetValue(component, value); }
            public override bool ShouldSerializeValue(object component) { return inner.ShouldSerializeValue(component); }
        }
    }
}
