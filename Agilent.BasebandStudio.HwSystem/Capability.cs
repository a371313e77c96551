using System;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// A function of the application together with the hardware system type that performs it.
	/// Two capabilities with the same function and type are equal, so one can be looked up with a
	/// new instance.
	/// </summary>
	public class Capability
	{
		private string m_function;
		private Type m_systemType;

		public Capability(string function, Type systemType)
		{
			m_function = function;
			m_systemType = systemType;
		}

		public string Function
		{
			get { return m_function; }
		}

		public Type SystemType
		{
			get { return m_systemType; }
		}

		public override bool Equals(object obj)
		{
			Capability other = obj as Capability;
			return other != null && other.m_function == m_function && other.m_systemType == m_systemType;
		}

		public override int GetHashCode()
		{
			return (m_function == null ? 0 : m_function.GetHashCode()) ^ (m_systemType == null ? 0 : m_systemType.GetHashCode());
		}
	}
}
