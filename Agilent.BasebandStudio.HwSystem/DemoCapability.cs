namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// A demo quick setup: a name and the capability (function and simulated system type) it opens.
	/// </summary>
	public class DemoCapability
	{
		private string m_name;
		private Capability m_capability;
		private bool m_hidden = false;

		public DemoCapability(string name, Capability capability)
		{
			m_name = name;
			m_capability = capability;
		}

		public string Name
		{
			get { return m_name; }
		}

		public Capability Capability
		{
			get { return m_capability; }
		}

		public bool Hidden
		{
			get { return m_hidden; }
			set { m_hidden = value; }
		}
	}
}
