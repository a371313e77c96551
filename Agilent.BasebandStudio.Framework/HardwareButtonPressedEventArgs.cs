using System;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Event args for the HardwareButtonPressed event.  This tells the client
	/// of the ButtonsPanel which button was pressed.
	/// </summary>
	public class HardwareButtonPressedEventArgs : EventArgs
	{
		/// <summary>
		/// Set only by the constructor and never changed, so every handler of one click sees the
		/// same button.
		/// </summary>
		private HardwareButtonType m_hardwareButtonType;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="hardwareButtonType">Identifies which button was pressed.</param>
		public HardwareButtonPressedEventArgs(HardwareButtonType hardwareButtonType)
		{
			m_hardwareButtonType = hardwareButtonType;
		}

		/// <summary>
		/// Returns the HardwareButtonType for the button that was pressed.
		/// </summary>
		public HardwareButtonType HardwareButtonPressed
		{
			get {return(m_hardwareButtonType);}
		}
	}
}
