using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Excel      = Microsoft.Office.Interop.Excel;
using Office     = Microsoft.Office.Core;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// This class provides methods that invoke Microsoft Excel in order to
	/// allow the user to set up Dynamic Fading tables.
	/// </summary>
	internal sealed partial class DynamicFadingExcelManager
	{
		#region Static Fields

		private static readonly OpenFileDialog openFileDialog;
		private static readonly SaveFileDialog saveFileDialog;

		private static bool initialized = false;

		private static MainForm mainForm = null;

		// Excel Objects:

		private static Excel.Application excelApp = null;
		private static IWin32Window excelWindow = null;
		private static Office.CommandBar commandBar = null;
		private static Office.CommandBarButton transferToFaderButton = null;

		// This window object is displayed when the Import operation encounters
		// errors while reading the Excel workbook. It remains visible after the
		// import operation has completed.
		private static DynamicFadingWorkbookErrorWindow workbookErrorWindow = null;

		// This flag is set to true when the user clicks the "Transfer to Fader" button.
		// It is needed to disable the Transfer to Fader button while it is already
		// being processed:
		private static bool handlingTransferToFaderButtonClick = false;

		/// <summary>
		/// The fading project.
		/// </summary>
		private static FadingSimulationProject Project
		{
			get { return mainForm.Project; }
		}

		#endregion

		#region Static Constructor

		/// <summary>
		/// Initializes static fields.
		/// </summary>
		static DynamicFadingExcelManager()
		{
			openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = "xls";
			openFileDialog.Filter     = "Excel Files (*.xls)|*.xls";
			openFileDialog.Title      = "Open Dynamic Fading Setup";

			saveFileDialog = new SaveFileDialog();
			saveFileDialog.DefaultExt = "xls";
			saveFileDialog.Filter     = "Excel Files (*.xls)|*.xls";
			saveFileDialog.Title      = "Save Dynamic Fading Setup As";
		}

		#endregion

		#region Static Methods: Client Interface

		/// <summary>
		/// Initializes this class.
		/// </summary>
		internal static void Initialize(MainForm owner)
		{
			// Initialize may be called only once, because it subscribes to the main form's Closed
			// event.
			if (initialized)
			{
				throw new InvalidOperationException(
					"The DynamicFadingExcelManager class has already been initialized.");
			}

			if (owner == null) { throw new ArgumentNullException("owner"); }

			mainForm = owner;
			mainForm.Closed += new EventHandler(mainForm_Closed);

			initialized = true;
		}

		private static void mainForm_Closed(object sender, EventArgs e)
		{
			// Unsubscribes and clears mainForm before releasing Excel; the Project property and
			// the message boxes cannot be used after this.
			mainForm.Closed -= new EventHandler(mainForm_Closed);
			mainForm = null;

			ReleaseExcelApp();
		}

		/// <summary>
		/// Creates a new worksheet in Excel, sets its layout and formats it.
		/// </summary>
		internal static void CreateTemplate()
		{
			try
			{
				EnsureReadyForExcelOperation();
			}
			catch (Exception ex)
			{
				MessageBox.Show(mainForm, ex.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			int numChannels = Project.Simulation.Channels.Count;

			DynamicFadingExcelAdapter.CreateTemplate(excelApp, numChannels);

			UpdateTransferToFaderButtonStatus();

			DisplayExcelApp();
		}

		/// <summary>
		/// Launches Excel and opens an Excel workbook chosen by the user.
		/// </summary>
		internal static void OpenFile()
		{
			try
			{
				EnsureReadyForExcelOperation();
			}
			catch (Exception ex)
			{
				MessageBox.Show(mainForm, ex.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			if (OpenWorkbook())
			{
				DisplayExcelApp();
			}
		}

		private static bool OpenWorkbook()
		{
			bool success = false;

			DialogResult result = openFileDialog.ShowDialog(mainForm);

			if (result == DialogResult.OK)
			{
				success = OpenWorkbook(openFileDialog.FileName);
			}

			return success;
		}

		private static bool OpenWorkbook(string fileName)
		{
			// Check if fileName was already open in Excel and bring it to the front:

			Excel.Workbook workbook = FindOpenWorkbook(fileName);

			if (workbook == null)
			{
				try
				{
					workbook = excelApp.Workbooks.Open(fileName,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value
					);
				}
				catch (Exception exception)
				{
					string message = string.Format(
						"Error opening file '{0}'.\r\n\r\nAdditional information: {1}",
						fileName,
						exception.Message);

					MessageBox.Show(mainForm, message, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);

					return false;
				}
			}
			else if (!workbook.Saved)
			{
				string message = string.Format(
					"{0} is already open. Reopening will cause any changes you made to be discarded. Do you want to reopen {1}?",
					workbook.Name,
					workbook.Name);

				DialogResult result = MessageBox.Show(mainForm, message, openFileDialog.Title,
					MessageBoxButtons.YesNo, MessageBoxIcon.Information);

				if (result == DialogResult.Yes)
				{
					// Closed without saving, because the user agreed to drop the changes before
					// the file is read again from disk.
					workbook.Close(false, Missing.Value, Missing.Value);

					workbook = excelApp.Workbooks.Open(fileName,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value,
						Missing.Value
					);
				}
			}

			if (workbook != null) { workbook.Activate(); }

			// False only when the first open fails; declining to reopen still returns true, with
			// the already open workbook.
			return (workbook != null); // Return true if a workbook is open.
		}

		private static Excel.Workbook FindOpenWorkbook(string fileName)
		{
			// A workbook that was never saved has no file on disk, so a name with no existing file
			// cannot match any open workbook.
			if (!File.Exists(fileName)) { return null; }

			fileName = System.IO.Path.GetFullPath(fileName);

			foreach (Excel.Workbook workbook in excelApp.Workbooks)
			{
				// Workbooks with an empty Path were never saved; skipping them keeps their
				// FullName, which is only a name, from being resolved against the current
				// directory.
				if ((workbook.Path != "") && fileName.Equals(System.IO.Path.GetFullPath(workbook.FullName)))
				{
					return workbook;
				}
			}

			return null;
		}

		/// <summary>
		/// Displays the Excel window and brings it to the front.
		/// </summary>
		private static void DisplayExcelApp()
		{
			excelApp.Visible = true;
			excelApp.ScreenUpdating = true;

			// A minimized Excel window must be restored; SetForegroundWindow alone would not
			// unminimize it.
			if (Win32.IsIconic(excelWindow.Handle))
			{
				Win32.OpenIcon(excelWindow.Handle);
			}
			else
			{
				Win32.SetForegroundWindow(excelWindow.Handle);
			}
		}

		/// <summary>
		/// Launches Excel and opens an Excel workbook chosen by the user, then
		/// imports Dynamic Fading Setup data from it.
		/// </summary>
		internal static void LoadFile()
		{
			try
			{
				EnsureReadyForExcelOperation();
			}
			catch (Exception ex)
			{
				MessageBox.Show(mainForm, ex.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			if (OpenWorkbook())
			{
				ImportFromExcel();
			}
		}

		/// <summary>
		/// Launches Excel and creates a new workbook containing the Dynamic Fading
		/// Setup data in the project.
		/// </summary>
		internal static void Export()
		{
			try
			{
				EnsureReadyForExcelOperation();
			}
			catch (Exception ex)
			{
				MessageBox.Show(mainForm, ex.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			ExportToExcel();
		}

		#endregion

		#region Nested ImportDelegate Type

		private delegate DynamicFadingExcelAdapter.WorkbookImportResult ImportDelegate(
			DynamicFadingExcelAdapter.IProgressListener progressListener);

		#endregion

		#region Static Methods: ImportFromExcel

		/// <summary>
		/// Performs the import operation on Excel, using the specified progress
		/// listener to provide a progress indicator.
		/// </summary>
		private static DynamicFadingExcelAdapter.WorkbookImportResult ImportCallback(
			DynamicFadingExcelAdapter.IProgressListener progressListener)
		{
			return DynamicFadingExcelAdapter.Import(
				excelApp.ActiveWorkbook, progressListener);
		}

		/// <summary>
		/// Reads Dynamic Fading Setup from all supported worksheets in the
		/// active Excel workbook and applies it to the simulation.
		/// </summary>
		private static void ImportFromExcel()
		{
			// If the Excel workbook window contained error messages from previous Import
			// tasks, close it:

			if (workbookErrorWindow != null)
			{
				workbookErrorWindow.Close();
				workbookErrorWindow = null;
			}

			// Pause briefly in order for workbook error window to close before we
			// continue:
			Thread.Sleep(1);

			mainForm.Activate();

			// Don't let excelApp.ActiveWorkbook get out of synch with the
			// Excel file that the user just opened. We have seen this problem
			// in some cases.
			Excel.Workbook workbook = excelApp.ActiveWorkbook;
			if( null == workbook )
			{
				string message = "No workbook currently open in Excel.";

				MessageBox.Show(mainForm, message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}
			// Names are read now, before the background import runs, so the messages below can
			// still name the workbook and its worksheets.
			string workbookName = workbook.Name;
			string workbookFullName = workbook.FullName;

			StringCollection worksheetNames = new StringCollection();

			// Collected on this thread before the background import starts, so the loop below
			// reads names from this list rather than from Excel.
			foreach (Excel.Worksheet worksheet in workbook.Worksheets)
			{
				worksheetNames.Add(worksheet.Name);
			}

			// Start an import operation in the background and use a progress dialog
			// to display progress:

			ImportDelegate importDelegate = new ImportDelegate(ImportCallback);

			// The progress dialog is the progress listener passed to the callback, so it must be
			// created before it can be placed in args; args is filled in after construction for
			// that reason.
			object[] args = new object[1];
			DynamicFadingProgressDialog dialog = new DynamicFadingProgressDialog(importDelegate, args);
			args[0] = dialog;

			mainForm.Activate(); // bring the main form to the front before the progress
													 // dialog is displayed.

			DialogResult result = dialog.ShowDialog(mainForm);

			// Any result other than OK, not only Cancel, ends the import here with nothing applied
			// to the simulation.
			if (result != DialogResult.OK) { return; } // Import operation cancelled.

			// Import operation executed successfully:

			DynamicFadingExcelAdapter.WorkbookImportResult data =
				dialog.ReturnValue as DynamicFadingExcelAdapter.WorkbookImportResult;

			FadingSimulation simulation = Project.Simulation;

			// Activate a modal import dialog to handle user interaction:

			DynamicFadingImportDialog importDialog = new DynamicFadingImportDialog(
				data, workbook, simulation);

			result = importDialog.ShowDialog(mainForm);

			if (result == DialogResult.Cancel) { return; }

			// Retry is how the import dialog reports a failed import; the workbook is brought
			// forward so the user can correct the cells named in the error window.
			if (result == DialogResult.Retry) // Import failed.
			{
				try
				{
					workbook.Activate();
				}
				catch
				{
					string message = "Could not activate workbook. Workbook may have been closed.";

					MessageBox.Show(mainForm, message, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);

					return;
				}

				// The error window is kept in a static field so the next import can close it
				// first; it stays open after this method returns.
				workbookErrorWindow = new DynamicFadingWorkbookErrorWindow();
				workbookErrorWindow.Initialize(data, workbook, excelWindow);

				DisplayExcelApp();

				// Show the nonmodal dialog that displays the workbook error message:
				workbookErrorWindow.Show();

				return;
			}

			// Import was successful, apply it to the chosen channels:

			for (int i = 0; i < data.WorksheetResults.Count; i++)
			{
				string channelNumberString = (i + 1).ToString();

				string caption = string.Format(
					"Dynamic Fading Setup - Channel {0}",
					channelNumberString);

				string worksheetName = worksheetNames[i];

				DynamicFadingExcelAdapter.WorksheetImportResult worksheetData =
					data.WorksheetResults[i];

				if (i >= simulation.Channels.Count)
				{
					string message = string.Format(
						"The current simulation does not contain Channel {0}. Dynamic Fading "
						+ "Setup from Worksheet{1} '{2}' in Excel Workbook '{3}' will not be "
						+ "imported.",
						channelNumberString,
						channelNumberString,
						worksheetName,
						workbookName);

					MessageBox.Show(mainForm, message, caption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);

					// This returns rather than continues: once one worksheet has no matching
					// channel, every later worksheet would have none either, so one warning covers
					// them all.
					return; // stop executing the remaining import operations
				}

				MultipathFadingChannel channel = simulation.Channels[i] as MultipathFadingChannel;

				if (channel == null)
				{
					string message = string.Format(
						"Channel {0} is not of type MultipathFadingChannel. Dynamic Fading "
						+ "Setup from Worksheet{1} '{2}' in Excel Workbook '{3}' will not be "
						+ "imported.",
						channelNumberString,
						channelNumberString,
						worksheetName,
						workbookName);

					MessageBox.Show(mainForm, message, caption,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if (worksheetData.Table == null)
				{
					string message = string.Format(
						"A fatal error occurred while reading Dynamic Fading Setup from "
						+ "Worksheet{0} '{1}' in Excel Workbook '{2}'. The worksheet data will "
						+ "not be imported.\r\n\r\nAdditionalInformation: {3}",
						channelNumberString,
						worksheetName,
						workbookName,
						worksheetData.FatalErrorMessage);

					MessageBox.Show(mainForm, message, caption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// The imported table replaces the channel's existing dynamic fading setup;
					// channels without a table in the workbook keep their current setup.
					channel.DynamicFading = worksheetData.Table;
				}
			}
		}

		#endregion

		#region Static Methods: ExportToExcel

		#region Nested ExportDelegate Type

		private delegate void ExportDelegate(
			DynamicFadingExcelAdapter.IProgressListener progressListener);

		#endregion

		/// <summary>
		/// Performs the export operation on Excel, using the specified progress
		/// listener to provide a progress indicator.
		/// </summary>
		private static void ExportCallback(
			DynamicFadingExcelAdapter.IProgressListener progressListener)
		{
			int numChannels = Project.Simulation.Channels.Count;

			// Entries stay null for channels that are not MultipathFadingChannel, so the array
			// index always matches the channel position.
			DynamicFadingTable[] tables = new DynamicFadingTable[numChannels];

			for (int i = 0; i < numChannels; i++)
			{
				Channel channel = Project.Simulation.Channels[i];

				if (channel is MultipathFadingChannel)
				{
					tables[i] = ((MultipathFadingChannel)channel).DynamicFading;
				}
			}

			DynamicFadingExcelAdapter.Export(tables, excelApp.ActiveWorkbook,
				progressListener);
		}

		/// <summary>
		/// Creates a new Excel workbook containing Dynamic Fading Setup data for
		/// all applicable channels in the simulation.
		/// </summary>
		private static void ExportToExcel()
		{
			// Invoke excelApp.Workbooks.Add() to ensure that a new blank
			// workbook has been created:
			Excel.Workbook workbook = excelApp.Workbooks.Add(Missing.Value);

			// Now that the workbook is created, we can create a new background thread to
			// perform the export process and wait until it completes:

			ExportDelegate exportDelegate = new ExportDelegate(ExportCallback);

			object[] args = new object[1];
			DynamicFadingProgressDialog dialog =
				new DynamicFadingProgressDialog(exportDelegate, args);
			args[0] = dialog;

			mainForm.Activate(); // bring the main form to the front before the progress
			// dialog is displayed.

			DialogResult result = dialog.ShowDialog(mainForm);

			// Only Cancel is treated as a cancelled export; every other result goes on to show
			// Excel.
			if (result == DialogResult.Cancel) // Export operation cancelled.
			{
				// Delete the new Excel workbook to undo any workbook/worksheet additions
				// the operation may have done:

				workbook.Close(false, Missing.Value, Missing.Value);

				// Keep Excel visible only if there are other workbooks open:

				if (excelApp.Workbooks.Count == 0) { excelApp.Visible = false; }

				return;
			}

			// Export operation executed successfully:

			DisplayExcelApp();
			UpdateTransferToFaderButtonStatus();
		}

		/// <summary>
		/// Saves the specified Excel workbook with the specified file name.
		/// </summary>
		/// <param name="workbook">The workbook to save.</param>
		/// <param name="fileName">The file name to save it as.</param>
		private static void SaveWorkbookAs(Excel.Workbook workbook, string fileName)
		{
			if (workbook == null) { throw new ArgumentNullException("workbook"); }
			if (fileName == null) { throw new ArgumentNullException("fileName"); }

			// Check for existing file by that name:

			if (File.Exists(fileName))
			{
				Excel.Workbook workbookToReplace = FindOpenWorkbook(fileName);

				if (workbookToReplace != null)
				{
					// Close the existing workbook, saving its changes:
					workbookToReplace.Close(true, Missing.Value, Missing.Value);
					workbookToReplace = null;
				}

				// Deleted beforehand so SaveAs writes a new file and does not raise Excel's own
				// overwrite prompt.
				File.Delete(fileName);
			}

			workbook.SaveAs(fileName,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Excel.XlSaveAsAccessMode.xlExclusive,
				Missing.Value,
				Missing.Value,
				Missing.Value,
				Missing.Value
			);
		}

		#endregion

		#region Event Handlers

		private static void transferToFaderButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// Move the actual work to the GUI thread:
			mainForm.BeginInvoke( new ThreadStart(HandleTransferToFaderButtonClick));
		}

		/// <summary>
		/// Handler for the 'Transfer to Fader' button click event.
		/// </summary>
		private static void HandleTransferToFaderButtonClick()
		{
			try
			{
				// This flag is reset in the finally block below; disable the
				// button immediately.
				handlingTransferToFaderButtonClick = true;
				transferToFaderButton.Enabled = false;
				if(null == excelApp.ActiveWorkbook)
				{
					return;
				}
				// An empty Path means the workbook has never been saved to a file, so a file name
				// must be chosen before it can be saved.
				if (excelApp.ActiveWorkbook.Path == "")
				{
					// Excel workbook has not yet been saved - prompt the user for its file:

					saveFileDialog.FileName = excelApp.ActiveWorkbook.Name;

					DialogResult result = saveFileDialog.ShowDialog(excelWindow);

					// Get the new file name BEFORE we possibly lose control in
					// the control to the Excel's internal dialog box
					// (see the Save As operation below)
					string fileName = saveFileDialog.FileName;

					if (result == DialogResult.Cancel) { return; }

					try
					{
						SaveWorkbookAs(excelApp.ActiveWorkbook, fileName);
					}
					catch (Exception exception)
					{
						string message = string.Format(
							"Error saving file '{0}'." + "\r\n\r\n" +
							"Additional Information:  {1}",
							fileName,
							exception.Message);

						MessageBox.Show(excelWindow, message, "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);

						return;
					}
				}
				else
				{
					// Save work so far:

					excelApp.ActiveWorkbook.Save();
				}

				// Workbook saved, now import it:

				ImportFromExcel();
			}
			catch( Exception exception )
			{
				MessageBox.Show( mainForm, exception.ToString(), "Unexpected Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			finally
			{
				// Cleared first, so the status update below can enable the button again when the
				// active workbook has a dynamic fading worksheet.
				handlingTransferToFaderButtonClick = false;
				UpdateTransferToFaderButtonStatus();
			}
		}

		/// <summary>
		/// Handler for the 'Workbook Activate' event in Excel.
		/// </summary>
		private static void excelApp_WorkbookActivate(Excel.Workbook workbook)
		{
			UpdateTransferToFaderButtonStatus();
		}

		/// <summary>
		/// Handler for the 'Workbook Deactivate' event in Excel.
		/// </summary>
		private static void excelApp_WorkbookDeactivate(Excel.Workbook Wb)
		{
			transferToFaderButton.Enabled = false;
		}

		#endregion

		#region Misc Methods

		/// <summary>
		/// Updates the state of the 'Transfer To Fader' button in Excel.
		/// </summary>
		private static void UpdateTransferToFaderButtonStatus()
		{
			Excel.Workbook workbook = excelApp.ActiveWorkbook;

			// Disabled first, then enabled only when a worksheet passes the check; an empty
			// workbook, no active workbook, or a click still being handled leaves it disabled.
			transferToFaderButton.Enabled = false;
			if (handlingTransferToFaderButtonClick)
			{
				return;  // leave Transfer to Fader button disabled
			}
			if (workbook != null)
			{
				foreach (Excel.Worksheet worksheet in workbook.Worksheets)
				{
					if (DynamicFadingExcelAdapter.IsDynamicFadingWorksheet(worksheet))
					{
						transferToFaderButton.Enabled = true;
						break;
					}
				}
			}
		}

		#endregion
	}
}
