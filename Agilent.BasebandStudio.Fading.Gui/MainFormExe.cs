using System;


namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Startup object for the Fader Windows application. The MainFormExe class simply passes control to the MainForm class.
	/// </summary>
	public class MainFormExe
	{
		/// <summary>
		/// Private constructor prevents instances; the class only serves as the static entry point.
		/// </summary>
		private MainFormExe() {}

		// The main entry point for the application.
		[STAThread]
		public static void Main() 
		{
			// Delegates startup to MainForm.Main.
			MainForm.Main();
		}
	}
}
