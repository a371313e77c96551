// Compiled into Agilent.BasebandStudio.SigGen too (symbol SIGGEN), as the public PropertyBag family of its namespace, whose
// delegate SigGen already holds.
#if SIGGEN
namespace Agilent.BasebandStudio.SigGen.GUI.Component
#else
namespace Agilent.BasebandStudio.N5102
#endif
{
	using System;
	using System.Collections;
	using System.ComponentModel;

#if !SIGGEN
	internal delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
#endif

	/// <summary>
	/// Event data for PropertyBag.GetValue and SetValue: the row and its value.
	/// </summary>
#if SIGGEN
	public
#else
	internal
#endif
	class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec property;
		private object val;

		public PropertySpecEventArgs(PropertySpec property, object val)
		{
			this.property = property;
			this.val = val;
		}

		public PropertySpec Property
		{
			get { return property; }
		}

		public object Value
		{
			get { return val; }
			set { val = value; }
		}
	}

	/// <summary>
	/// One row of a PropertyBag: name, type, category, description, default value, and the
	/// editor and converter the grid uses for it.
	/// </summary>
#if SIGGEN
	public
#else
	internal
#endif
	class PropertySpec
	{
		private string name;
		private string typeName;
		private string category;
		private string description;
		private object defaultValue;
		private string editorTypeName;
		private string converterTypeName;
		private Attribute[] attributes;

		public PropertySpec(string name, Type type, string category, string description)
			: this(name, type, category, description, null)
		{
		}

		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
			: this(name, type, category, description, defaultValue, null, null)
		{
		}

		public PropertySpec(string name, Type type, string category, string description, object defaultValue,
			Type editor, Type typeConverter)
		{
			this.name = name;
			this.typeName = type.AssemblyQualifiedName;
			this.category = category;
			this.description = description;
			this.defaultValue = defaultValue;
			if (editor != null)
				this.editorTypeName = editor.AssemblyQualifiedName;
			if (typeConverter != null)
				this.converterTypeName = typeConverter.AssemblyQualifiedName;
		}

		public string Name { get { return name; } set { name = value; } }
		public string TypeName { get { return typeName; } set { typeName = value; } }
		public string Category { get { return category; } set { category = value; } }
		public string Description { get { return description; } set { description = value; } }
		public object DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
		public string EditorTypeName { get { return editorTypeName; } set { editorTypeName = value; } }
		public string ConverterTypeName { get { return converterTypeName; } set { converterTypeName = value; } }

		/// <summary>
		/// Extra attributes for the row, e.g. ReadOnlyAttribute; read by the grid on each refresh.
		/// </summary>
		public Attribute[] Attributes { get { return attributes; } set { attributes = value; } }
	}

	/// <summary>
	/// Ordered list of the rows of a PropertyBag; rows are found by name with IndexOf.
	/// </summary>
#if SIGGEN
	public
#else
	internal
#endif
	class PropertySpecCollection : CollectionBase
	{
		public PropertySpec this[int index]
		{
			get { return (PropertySpec)List[index]; }
			set { List[index] = value; }
		}

		public int Add(PropertySpec value)
		{
			return List.Add(value);
		}

		public void Insert(int index, PropertySpec value)
		{
			List.Insert(index, value);
		}

		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Name == name)
					return i;
			}
			return -1;
		}
	}

	/// <summary>
	/// Shows a list of PropertySpec rows in a PropertyGrid. The values are not stored here: every
	/// read raises GetValue and every edit raises SetValue. Internal in N5102, so that it does not
	/// clash with the HwSystem property bag where both namespaces are imported.
	/// </summary>
#if SIGGEN
	public
#else
	internal
#endif
	class PropertyBag : ICustomTypeDescriptor
	{
		private PropertySpecCollection properties = new PropertySpecCollection();

		public event PropertySpecEventHandler GetValue;
		public event PropertySpecEventHandler SetValue;

		public PropertySpecCollection Properties
		{
			get { return properties; }
		}

		protected virtual void OnGetValue(PropertySpecEventArgs e)
		{
			if (GetValue != null)
				GetValue(this, e);
		}

		protected virtual void OnSetValue(PropertySpecEventArgs e)
		{
			if (SetValue != null)
				SetValue(this, e);
		}

		/// <summary>
		/// Descriptor of one row; it hands reads and writes back to the bag's events.
		/// </summary>
		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyBag bag;
			private PropertySpec item;

			public PropertySpecDescriptor(PropertySpec item, PropertyBag bag, string name, Attribute[] attrs)
				: base(name, attrs)
			{
				this.bag = bag;
				this.item = item;
			}

			public override Type ComponentType { get { return item.GetType(); } }

			public override bool IsReadOnly
			{
				get { return (Attributes.Matches(ReadOnlyAttribute.Yes)); }
			}

			public override Type PropertyType { get { return Type.GetType(item.TypeName); } }

			public override bool CanResetValue(object component)
			{
				if (item.DefaultValue == null)
					return false;
				return !this.GetValue(component).Equals(item.DefaultValue);
			}

			public override object GetValue(object component)
			{
				PropertySpecEventArgs e = new PropertySpecEventArgs(item, null);
				bag.OnGetValue(e);
				return e.Value;
			}

			public override void ResetValue(object component)
			{
				SetValue(component, item.DefaultValue);
			}

			public override void SetValue(object component, object value)
			{
				PropertySpecEventArgs e = new PropertySpecEventArgs(item, value);
				bag.OnSetValue(e);
			}

			public override bool ShouldSerializeValue(object component)
			{
				object val = this.GetValue(component);
				if (item.DefaultValue == null && val == null)
					return false;
				return val == null || !val.Equals(item.DefaultValue);
			}
		}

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
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		/// <summary>
		/// Builds one descriptor per row, with the row's category, description, default value,
		/// editor, converter and extra attributes.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList props = new ArrayList();

			foreach (PropertySpec property in properties)
			{
				ArrayList attrs = new ArrayList();

				if (property.Category != null)
					attrs.Add(new CategoryAttribute(property.Category));
				if (property.Description != null)
					attrs.Add(new DescriptionAttribute(property.Description));
				if (property.EditorTypeName != null)
					attrs.Add(new EditorAttribute(property.EditorTypeName, typeof(System.Drawing.Design.UITypeEditor)));
				if (property.ConverterTypeName != null)
					attrs.Add(new TypeConverterAttribute(property.ConverterTypeName));
				if (property.Attributes != null)
					attrs.AddRange(property.Attributes);

				Attribute[] attrArray = (Attribute[])attrs.ToArray(typeof(Attribute));
				props.Add(new PropertySpecDescriptor(property, this, property.Name, attrArray));
			}

			PropertyDescriptor[] propArray = (PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor));
			return new PropertyDescriptorCollection(propArray);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
	}
}
