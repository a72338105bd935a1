using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace Graphing
{
	/// <summary>
	/// One property shown in a property grid through a PropertyBag: its name, type, category,
	/// description, default value and optional editor/converter type names.
	/// </summary>
	public class PropertySpec
	{
		public string Name;
		public string TypeName;
		public string Category;
		public string Description;
		public object DefaultValue;
		public string EditorTypeName;
		public string ConverterTypeName;
		public Attribute[] Attributes;

		public PropertySpec(string name, Type type) : this(name, type, null, null, null) { }
		public PropertySpec(string name, Type type, string category, string description) : this(name, type, category, description, null) { }
		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
		{
			// The type is kept by assembly-qualified name so that PropertyType can resolve it with
			// Type.GetType. A null type throws here.
			Name = name; TypeName = type.AssemblyQualifiedName; Category = category; Description = description; DefaultValue = defaultValue;
		}
		public PropertySpec(string name, Type type, string category, string description, object defaultValue, string editorTypeName)
			: this(name, type, category, description, defaultValue) { EditorTypeName = editorTypeName; }
		public PropertySpec(string name, Type type, string category, string description, object defaultValue, string editorTypeName, string converterTypeName)
			: this(name, type, category, description, defaultValue, editorTypeName) { ConverterTypeName = converterTypeName; }
	}

	public class PropertySpecEventArgs : EventArgs
	{
		public PropertySpecEventArgs(PropertySpec property, object value) { Property = property; Value = value; }
		public PropertySpec Property { get; private set; }
		public object Value { get; set; }
	}


	/// <summary>
	/// The specs of a bag, kept in order; looked up by index or name.
	/// </summary>
	public class PropertySpecCollection : CollectionBase
	{
		public PropertySpec this[int index] { get { return (PropertySpec)List[index]; } set { List[index] = value; } }
		/// <summary>
		/// An unknown name gives null. With duplicate names the first one wins.
		/// </summary>
		public PropertySpec this[string name] { get { int i = IndexOf(name); return i < 0 ? null : this[i]; } }
		public int Add(PropertySpec value) { return List.Add(value); }
		public bool Contains(string name) { return IndexOf(name) >= 0; }
		public int IndexOf(string name)
		{
			// Names are compared case-sensitively.
			for (int i = 0; i < Count; i++) if (this[i].Name == name) return i;
			return -1;
		}
		public void Remove(string name) { int i = IndexOf(name); if (i >= 0) RemoveAt(i); }
	}

	/// <summary>
	/// A type descriptor whose properties are the specs it holds; a property grid reads and writes
	/// their values through the GetValue and SetValue events.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		private PropertySpecCollection _properties = new PropertySpecCollection();
		public PropertySpecCollection Properties { get { return _properties; } }
		public string DefaultProperty { get; set; }

		public event PropertySpecEventHandler GetValue;
		public event PropertySpecEventHandler SetValue;

		protected virtual void OnGetValue(PropertySpecEventArgs e) { if (GetValue != null) GetValue(this, e); }
		protected virtual void OnSetValue(PropertySpecEventArgs e) { if (SetValue != null) SetValue(this, e); }

		/// <summary>The value the owner gives for the property (its default when the owner gives none).</summary>
		public object GetPropertyValue(PropertySpec property)
		{
			// Value starts as the default, so a handler that leaves it alone, or no handler at
			// all, yields the default. With several handlers the last one to write wins.
			PropertySpecEventArgs e = new PropertySpecEventArgs(property, property.DefaultValue);
			OnGetValue(e);
			return e.Value;
		}
		public void SetPropertyValue(PropertySpec property, object value)
		{
			// A null spec is ignored.
			if (property != null) OnSetValue(new PropertySpecEventArgs(property, value));
		}

		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyBag _bag;
			private PropertySpec _item;
			public PropertySpecDescriptor(PropertySpec item, PropertyBag bag, string name, Attribute[] attrs) : base(name, attrs) { _bag = bag; _item = item; }
			/// <summary>
			/// The component type reported is the spec's own type.
			/// </summary>
			public override Type ComponentType { get { return _item.GetType(); } }
			/// <summary>
			/// Read-only only when the spec's Attributes include ReadOnly(true).
			/// </summary>
			public override bool IsReadOnly { get { return Attributes.Matches(ReadOnlyAttribute.Yes); } }
			/// <summary>
			/// This is null when the type name no longer resolves.
			/// </summary>
			public override Type PropertyType { get { return Type.GetType(_item.TypeName); } }
			/// <summary>
			/// Reset is offered only when the spec has a default and the current value differs from
			/// it.
			/// </summary>
			public override bool CanResetValue(object component) { return _item.DefaultValue != null && !GetValue(component).Equals(_item.DefaultValue); }
			public override object GetValue(object component) { return _bag.GetPropertyValue(_item); }
			public override void ResetValue(object component) { SetValue(component, _item.DefaultValue); }
			/// <summary>
			/// Goes through the protected OnSetValue, so a subclass override sees grid edits too.
			/// </summary>
			public override void SetValue(object component, object value) { _bag.OnSetValue(new PropertySpecEventArgs(_item, value)); }
			/// <summary>
			/// Without a default, or with a null value, the value is reported as not worth
			/// serializing.
			/// </summary>
			public override bool ShouldSerializeValue(object component) { object v = GetValue(component); return _item.DefaultValue != null && v != null && !v.Equals(_item.DefaultValue); }
		}

		/// <summary>
		/// The true argument makes TypeDescriptor skip this custom descriptor, so these calls don't
		/// loop back into the bag.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
		string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
		string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
		TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			// An unset or unknown DefaultProperty gives no default property.
			int i = DefaultProperty == null ? -1 : _properties.IndexOf(DefaultProperty);
			return i < 0 ? null : ((ICustomTypeDescriptor)this).GetProperties()[DefaultProperty];
		}
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]); }
		/// <summary>
		/// Every spec is listed whatever attributes are passed. Descriptors are built fresh on each
		/// call, in collection order.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList props = new ArrayList();
			foreach (PropertySpec property in _properties)
			{
				ArrayList attrs = new ArrayList();
				if (property.Category != null) attrs.Add(new CategoryAttribute(property.Category));
				if (property.Description != null) attrs.Add(new DescriptionAttribute(property.Description));
				// Editor and converter are named by type, so the grid resolves them only when it
				// needs them.
				if (property.EditorTypeName != null) attrs.Add(new EditorAttribute(property.EditorTypeName, typeof(UITypeEditor)));
				if (property.ConverterTypeName != null) attrs.Add(new TypeConverterAttribute(property.ConverterTypeName));
				// The spec's own attributes come after the generated ones.
				if (property.Attributes != null) attrs.AddRange(property.Attributes);
				props.Add(new PropertySpecDescriptor(property, this, property.Name, (Attribute[])attrs.ToArray(typeof(Attribute))));
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor)));
		}
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }
	}
}
