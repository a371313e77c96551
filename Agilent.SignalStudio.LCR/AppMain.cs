using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Security;

namespace Agilent.SignalStudio.LCR
{
	/// <summary>
	/// Main application. This class creates the N7612A plug-in
	/// object and runs the user interface. 
	/// </summary>
	public class AppMain
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for COM-based parts
		/// such as clipboard and common dialogs.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Since the N7612A is not a ClickOnce application we have to set the culture ourselves
			// so that the plugin picks up the right resource
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // CurrentUICulture picks the resource set; CurrentCulture only governs number and date
            // formatting.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			try
			{
				Application.Run(new N7612(N7612.ApplicationMode.Standalone).GetMainWindow());
			}
			catch (SecurityException ex)
			{
				string message = ex.Message;
				// Only SecurityException is caught; any other exception ends the program
				// unhandled.
				message += "\n\nRefer to the Signal Studio Installation Guide for further details.";
                MessageBox.Show(message, "Security Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
