/*
 * Keeps one shared Excel instance for the manager in static fields. EnsureReadyForExcelOperation
 * creates it on first call, finds its main window, adds a top command bar with a disabled
 * 'Transfer to Fader' button and hooks the workbook activation events. ReleaseExcelApp undoes
 * these steps in reverse and clears the four fields, so a later Ensure call starts over.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Excel      = Microsoft.Office.Interop.Excel;
using Office     = Microsoft.Office.Core;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal sealed partial class DynamicFadingExcelManager
	{
		#region Static Methods: Excel Application

		/// <summary>
		/// Starts Excel on first use and adds the 'Transfer to Fader' command bar to it.
		/// </summary>
		private static void EnsureReadyForExcelOperation()
		{
			// A non-null excelApp marks Excel as already set up, so repeated calls do nothing.
			if (excelApp != null) { return; }

			try
			{
				excelApp = new Excel.ApplicationClass();
			}
			catch (Exception e)
			{
				string message = "Error creating instance of Excel. Check to ensure that Excel 2000 (or later) is installed and working properly.";
				// The failure is rethrown as an ApplicationException that carries the original
				// exception, and excelApp stays null, so the next call tries again.
				throw new ApplicationException(message, e);
			}

			// Looks up the window of class XLMAIN whose title matches Excel's caption, and keeps
			// it in excelWindow.
			excelWindow = Win32.FindWin32Window("XLMAIN", excelApp.Caption);

			commandBar = excelApp.CommandBars.Add("Baseband Studio for Fading",
				Office.MsoBarPosition.msoBarTop, Missing.Value, true);

			transferToFaderButton = (Office.CommandBarButton) commandBar.Controls.Add(
				Office.MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
			transferToFaderButton.Caption = "Transfer to Fader";
			transferToFaderButton.Enabled = false;
			transferToFaderButton.Click +=
				new Office._CommandBarButtonEvents_ClickEventHandler(transferToFaderButton_Click);
			commandBar.Visible = true;

			// The workbook activation and deactivation events are hooked last, after the command
			// bar and its button exist.
			excelApp.WorkbookActivate +=
				new Excel.AppEvents_WorkbookActivateEventHandler(excelApp_WorkbookActivate);
			excelApp.WorkbookDeactivate +=
				new Excel.AppEvents_WorkbookDeactivateEventHandler(excelApp_WorkbookDeactivate);
		}

		/// <summary>
		/// Removes the command bar and lets Excel go; Excel quits only if the user has no
		/// workbooks open in it.
		/// </summary>
		private static void ReleaseExcelApp()
		{
			if (excelApp == null) { return; }

			// Each handler is removed with a new delegate to the same static method; it compares
			// equal to the one that was added, so the same subscription is dropped.
			excelApp.WorkbookActivate -=
				new Excel.AppEvents_WorkbookActivateEventHandler(excelApp_WorkbookActivate);
			excelApp.WorkbookDeactivate -=
				new Excel.AppEvents_WorkbookDeactivateEventHandler(excelApp_WorkbookDeactivate);
			transferToFaderButton.Click -=
				new Office._CommandBarButtonEvents_ClickEventHandler(transferToFaderButton_Click);
			commandBar.Delete();

			// Excel quits only when it has no open workbooks, so workbooks the user still has open
			// stay open; the command bar is deleted either way.
			if (excelApp.Workbooks.Count == 0) { excelApp.Quit(); }

			if (Marshal.IsComObject(excelApp)) { Marshal.ReleaseComObject(excelApp); }

			transferToFaderButton = null;
			commandBar = null;
			excelWindow = null;
			// Clearing excelApp makes the next EnsureReadyForExcelOperation create a new instance.
			excelApp = null;
			GC.Collect();
		}

		#endregion
	}
}
