/*
 * Holds the description of one property row: name, value type, category, description, default
 * value and optional editor and converter types are fixed by the constructors. The constructors
 * chain, and each shorter one fills the values it lacks with null. Only the extra attributes can
 * change afterwards, through their setter.
 */
using System;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Describes one row of a <see cref="PropertyBag" />.
	/// </summary>
	public class PropertySpec
	{
		private string m_name;
		private Type m_type;
		private string m_category;
		private string m_description;
		private object m_defaultValue;
		private Type m_editor;
		private Type m_typeConverter;
		/// <summary>
		/// Stays null until set, so code reading Attributes must allow for a row with no extra
		/// attributes.
		/// </summary>
		private Attribute[] m_attributes = null;

		public PropertySpec(string name, Type type, string category)
			: this(name, type, category, null, null)
		{
		}

		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
			: this(name, type, category, description, defaultValue, null, null)
		{
		}

		/// <summary>
		/// Every other constructor ends here. Any argument may be null, since the shorter forms
		/// pass null for description, default value, editor and converter.
		/// </summary>
		public PropertySpec(string name, Type type, string category, string description, object defaultValue,
			Type editor, Type typeConverter)
		{
			m_name = name;
			m_type = type;
			m_category = category;
			m_description = description;
			m_defaultValue = defaultValue;
			m_editor = editor;
			m_typeConverter = typeConverter;
		}

		public string Name
		{
			get { return m_name; }
		}

		public Type Type
		{
			get { return m_type; }
		}

		public string Category
		{
			get { return m_category; }
		}

		public string Description
		{
			get { return m_description; }
		}

		public object DefaultValue
		{
			get { return m_defaultValue; }
		}

		public Type EditorType
		{
			get { return m_editor; }
		}

		public Type ConverterType
		{
			get { return m_typeConverter; }
		}

		/// <summary>
		/// Extra attributes of the row, such as ReadOnlyAttribute.Yes.
		/// </summary>
		public Attribute[] Attributes
		{
			get { return m_attributes; }
			set { m_attributes = value; }
		}
	}
}
