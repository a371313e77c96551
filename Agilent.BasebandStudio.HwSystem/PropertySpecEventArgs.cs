using System;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// The row and value of a <see cref="PropertyBag" /> read or write.
	/// </summary>
	public class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec m_property;
		private object m_value;

		public PropertySpecEventArgs(PropertySpec property, object value)
		{
			m_property = property;
			m_value = value;
		}

		public PropertySpec Property
		{
			get { return m_property; }
		}

		public object Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}
}
