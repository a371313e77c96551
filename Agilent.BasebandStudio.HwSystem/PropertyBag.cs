/*
 * Presents a list of PropertySpec rows to a PropertyGrid as if they were the properties of an
 * object, by implementing ICustomTypeDescriptor. GetProperties builds one descriptor per row and
 * turns the row's category, description, editor, converter and extra attributes into descriptor
 * attributes. The grid reads and writes through those descriptors, which raise the bag's GetValue
 * and SetValue events, so the bag's owner supplies and stores every value. The remaining interface
 * members defer to TypeDescriptor for the bag's own type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// An object whose properties are the <see cref="PropertySpec" /> rows in <see cref="Properties" />,
	/// as a PropertyGrid sees them. Values are not stored: reading a row raises <see cref="GetValue" />,
	/// writing one raises <see cref="SetValue" />.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		/// <summary>
		/// The rows of a <see cref="PropertyBag" />.
		/// </summary>
		public class PropertySpecCollection : CollectionBase
		{
			public int Add(PropertySpec value)
			{
				return List.Add(value);
			}

			public PropertySpec this[int index]
			{
				get { return (PropertySpec)List[index]; }
			}
		}

		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyBag m_bag;
			private PropertySpec m_spec;

			// Rows of different categories may share a name ("Name" of the system and of each
			// device); the descriptor's name includes the category so that a grid looking rows up
			// by name finds each one, and the grid shows the row's own name.
			public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag, Attribute[] attributes)
				: base(spec.Category + "." + spec.Name, attributes)
			{
				m_bag = bag;
				m_spec = spec;
			}

			public override string DisplayName
			{
				get { return m_spec.Name; }
			}

			public override Type ComponentType
			{
				get { return m_bag.GetType(); }
			}

			public override bool IsReadOnly
			{
				// A row is read-only only when its attributes include ReadOnlyAttribute.Yes;
				// ReadOnlyAttribute.No, or no such attribute, leaves it editable.
				get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
			}

			public override Type PropertyType
			{
				get { return m_spec.Type; }
			}

			public override bool CanResetValue(object component)
			{
				// Reset is offered only when the row has a default and the current value differs
				// from it; a row without a default can never be reset.
				return m_spec.DefaultValue != null && !m_spec.DefaultValue.Equals(GetValue(component));
			}

			public override object GetValue(object component)
			{
				// The event args start out holding the row's default. With no GetValue handler, or
				// one that leaves Value alone, the grid shows the default.
				PropertySpecEventArgs e = new PropertySpecEventArgs(m_spec, m_spec.DefaultValue);
				m_bag.OnGetValue(e);
				return e.Value;
			}

			public override void ResetValue(object component)
			{
				// Resetting writes the default through the same SetValue event as an edit does.
				SetValue(component, m_spec.DefaultValue);
			}

			public override void SetValue(object component, object value)
			{
				m_bag.OnSetValue(new PropertySpecEventArgs(m_spec, value));
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Returning false means the grid never shows a value in bold as changed from its
				// default.
				return false;
			}
		}

		private PropertySpecCollection m_properties = new PropertySpecCollection();

		public PropertySpecCollection Properties
		{
			get { return m_properties; }
		}

		public event PropertySpecEventHandler GetValue;
		public event PropertySpecEventHandler SetValue;

		protected virtual void OnGetValue(PropertySpecEventArgs e)
		{
			if (GetValue != null)
			{
				GetValue(this, e);
			}
		}

		protected virtual void OnSetValue(PropertySpecEventArgs e)
		{
			// With no SetValue handler an edit is dropped, and the next read returns whatever
			// GetValue gives.
			if (SetValue != null)
			{
				SetValue(this, e);
			}
		}

		#region ICustomTypeDescriptor
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList descriptors = new ArrayList();
			foreach (PropertySpec spec in m_properties)
			{
				ArrayList attrs = new ArrayList();
				// Each optional part of the row becomes an attribute only when it is set; the
				// row's own Attributes are appended last.
				if (spec.Category != null)
					attrs.Add(new CategoryAttribute(spec.Category));
				if (spec.Description != null)
					attrs.Add(new DescriptionAttribute(spec.Description));
				if (spec.EditorType != null)
					attrs.Add(new EditorAttribute(spec.EditorType, typeof(UITypeEditor)));
				if (spec.ConverterType != null)
					attrs.Add(new TypeConverterAttribute(spec.ConverterType));
				if (spec.Attributes != null)
					attrs.AddRange(spec.Attributes);
				descriptors.Add(new PropertySpecDescriptor(spec, this, (Attribute[])attrs.ToArray(typeof(Attribute))));
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// The attributes filter is ignored when building descriptors, so both overloads return
			// every row.
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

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

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// The bag owns every descriptor, so the grid passes the bag as the component to
			// GetValue and SetValue.
			return this;
		}
		#endregion
	}
}
