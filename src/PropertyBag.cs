using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace XtracerConsole
{
    /// <summary>
    /// One property shown by a PropertyBag: name, type, category, description, attributes.
    /// </summary>
    public class PropertySpec
    {
        #region Data Members
        private string _name;
        private string _typeName;
        private string _category;
        private string _description;
        private object _defaultValue;
        private string _originalType;
        private Attribute[] _attributes;
        private string[] _choices;
        #endregion

        #region Constructors
        /// <summary>
        /// TypeName is kept as given, e.g. "string" or "List".
        /// </summary>
        public PropertySpec(string name, string typeName)
        {
            _name = name;
            _typeName = typeName;
        }
        public PropertySpec(string name, Type type, string category, string description)
            : this(name, type, category, description, null)
        {
        }
        /// <summary>
        /// TypeName is the type's assembly-qualified name (null for a null type).
        /// </summary>
        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            _name = name;
            _typeName = type == null ? null : type.AssemblyQualifiedName;
            _category = category;
            _description = description;
            _defaultValue = defaultValue;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
        }
        public string TypeName
        {
            get { return _typeName; }
        }
        /// <summary>
        /// The type as written in the class definitions file.
        /// </summary>
        public string OriginalType
        {
            get { return _originalType; }
            set { _originalType = value; }
        }
        public string Category
        {
            get { return _category; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// Attributes given to the property's descriptor (read-only, editor, converter...).
        /// </summary>
        public Attribute[] Attributes
        {
            get { return _attributes; }
            set { _attributes = value; }
        }
        /// <summary>
        /// The values of a "List" property.
        /// </summary>
        public string[] Choices
        {
            get { return _choices; }
            set { _choices = value; }
        }
        internal object DefaultValue
        {
            get { return _defaultValue; }
        }
        #endregion
    }

    /// <summary>
    /// The property whose value is read or written, and the value.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        #region Data Members
        private PropertySpec _property;
        private object _value;
        #endregion

        #region Constructors
        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            _property = property;
            _value = value;
        }
        #endregion

        #region Properties
        public PropertySpec Property
        {
            get { return _property; }
        }
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion
    }

    /// <summary>
    /// An object whose properties are the specs in Properties, as a PropertyGrid sees them.
    /// Values are read and written through OnGetValue and OnSetValue.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        #region Data Members
        private List<PropertySpec> _properties = new List<PropertySpec>();
        #endregion

        #region Properties
        public List<PropertySpec> Properties
        {
            get { return _properties; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when a property value is read; set e.Value.
        /// </summary>
        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
        }

        /// <summary>
        /// Called when a property value is written; e.Value holds the new value.
        /// </summary>
        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
        }
        #endregion

        #region ICustomTypeDescriptor
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }
        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return null;
        }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }
        /// <summary>
        /// One descriptor per spec, in list order.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in _properties)
            {
                list.Add(new PropertySpecDescriptor(spec, this));
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        #endregion

        /// <summary>
        /// Describes one spec; its value goes through the bag's OnGetValue / OnSetValue.
        /// </summary>
        private class PropertySpecDescriptor : PropertyDescriptor
        {
            #region Data Members
            private PropertySpec _spec;
            private PropertyBag _bag;
            #endregion

            #region Constructors
            public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag)
                : base(spec.Name, _attributesOf(spec))
            {
                _spec = spec;
                _bag = bag;
            }
            #endregion

            #region Properties
            public override Type ComponentType
            {
                get { return _bag.GetType(); }
            }
            public override bool IsReadOnly
            {
                get { return Attributes.Matches(ReadOnlyAttribute.Yes); }
            }
            /// <summary>
            /// The spec's type, or string when TypeName names no type.
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    Type type = _spec.TypeName == null ? null : Type.GetType(_spec.TypeName);
                    return type == null ? typeof(string) : type;
                }
            }
            #endregion

            #region Methods
            public override object GetValue(object component)
            {
                PropertySpecEventArgs e = new PropertySpecEventArgs(_spec, null);
                _bag.OnGetValue(e);
                return e.Value;
            }
            public override void SetValue(object component, object value)
            {
                _bag.OnSetValue(new PropertySpecEventArgs(_spec, value));
                OnValueChanged(component, EventArgs.Empty);
            }
            /// <summary>
            /// A spec with a default value can be reset to it while its value differs.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return _spec.DefaultValue != null && !_spec.DefaultValue.Equals(GetValue(component));
            }
            public override void ResetValue(object component)
            {
                SetValue(component, _spec.DefaultValue);
            }
            public override bool ShouldSerializeValue(object component)
            {
                return CanResetValue(component);
            }

            private static Attribute[] _attributesOf(PropertySpec spec)
            {
                List<Attribute> list = new List<Attribute>();
                if (spec.Category != null)
                {
                    list.Add(new CategoryAttribute(spec.Category));
                }
                if (spec.Description != null)
                {
                    list.Add(new DescriptionAttribute(spec.Description));
                }
                if (spec.Attributes != null)
                {
                    list.AddRange(spec.Attributes);
                }
                return list.ToArray();
            }
            #endregion
        }
    }
}
