using System;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Contains information about the quick setup that has been selected in the UI,
	/// and any booleans that indictae the type of link in the gui.
	/// </summary>
	public class QuickSetupSelectedEventArgs: EventArgs
	{
		private string m_name;
		/// <summary>
		/// The only constructor always overwrites this initial true, so the caller's argument is
		/// what IsSimulation returns.
		/// </summary>
		private bool m_isSimulation = true;

		public QuickSetupSelectedEventArgs(string name, bool isSimulation)
		{
			m_name = name;
			m_isSimulation = isSimulation;
		}
		public string Name
		{
			get { return m_name; }
		}

		public bool IsSimulation
		{
			get { return m_isSimulation; }
		}
	}
}
