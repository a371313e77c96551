/*
 * Fills a summary list with one row per worksheet result. Result i is paired with the workbook's
 * worksheet i + 1, and with channel i + 1 when the simulation has that many channels. The error
 * counts of all worksheets are summed to choose the dialog's mode. With any error, Apply is
 * disabled and Show Errors becomes the default button; otherwise Show Errors is disabled and Apply
 * stays the default.
 */
using System;
using System.Windows.Forms;

using Excel      = Microsoft.Office.Interop.Excel;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Shows what was read from each worksheet of a workbook. It closes with OK to apply the
	/// tables to the channels, Retry to show the cells in error, or Cancel. Tables are applied only
	/// when no cell is in error.
	/// </summary>
	internal class DynamicFadingImportDialog : Form
	{
		private Label messageLabel;
		private ListView worksheetListView;
		private ColumnHeader worksheetColumnHeader;
		private ColumnHeader channelColumnHeader;
		private ColumnHeader rowsColumnHeader;
		private ColumnHeader errorsColumnHeader;
		private ColumnHeader statusColumnHeader;
		private Button applyButton;
		private Button showErrorsButton;
		private Button cancelButton;

		public DynamicFadingImportDialog(DynamicFadingExcelAdapter.WorkbookImportResult result,
			Excel.Workbook workbook, FadingSimulation simulation)
		{
			if (result == null) { throw new ArgumentNullException("result"); }
			if (workbook == null) { throw new ArgumentNullException("workbook"); }
			if (simulation == null) { throw new ArgumentNullException("simulation"); }

			InitializeComponent();

			int errorCount = 0;

			for (int i = 0; i < result.WorksheetResults.Count; i++)
			{
				DynamicFadingExcelAdapter.WorksheetImportResult worksheetResult = result.WorksheetResults[i];
				// Excel counts worksheets from 1, so result i belongs to worksheet i + 1; the
				// results must be in the workbook's worksheet order.
				Excel.Worksheet worksheet = (Excel.Worksheet) workbook.Worksheets[i + 1];
				// A null table means the sheet could not be read at all, so its fatal message is
				// shown as the status; otherwise the status is Errors or OK.
				string status = worksheetResult.Table == null ? worksheetResult.FatalErrorMessage
					: worksheetResult.Errors.Count > 0 ? "Errors" : "OK";

				ListViewItem item = new ListViewItem(worksheet.Name);
				// Worksheets beyond the number of channels show '-' in the Channel column.
				item.SubItems.Add(i < simulation.Channels.Count ? "Channel " + (i + 1) : "-");
				item.SubItems.Add(worksheetResult.Table == null ? "-" : worksheetResult.Table.RowCount.ToString());
				item.SubItems.Add(worksheetResult.Errors.Count.ToString());
				item.SubItems.Add(status);
				worksheetListView.Items.Add(item);

				// Only cell errors are summed, so a worksheet with a fatal message and an empty
				// Errors list does not by itself disable Apply.
				errorCount += worksheetResult.Errors.Count;
			}

			if (errorCount > 0)
			{
				messageLabel.Text = string.Format("The workbook '{0}' has {1} cell error(s). Click Show Errors to correct them in Excel, then transfer the workbook again.", workbook.Name, errorCount);
				applyButton.Enabled = false;
				// Enter then presses Show Errors, which closes the dialog with Retry instead of
				// OK.
				AcceptButton = showErrorsButton;
			}
			else
			{
				messageLabel.Text = string.Format("Apply the Dynamic Fading Setup of the workbook '{0}' to the channels?", workbook.Name);
				showErrorsButton.Enabled = false;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.worksheetListView = new System.Windows.Forms.ListView();
			this.worksheetColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.channelColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.rowsColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.errorsColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.statusColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.applyButton = new System.Windows.Forms.Button();
			this.showErrorsButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(12, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(496, 32);
			this.messageLabel.TabIndex = 0;
			// 
			// worksheetListView
			// 
			this.worksheetListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.worksheetColumnHeader,
				this.channelColumnHeader,
				this.rowsColumnHeader,
				this.errorsColumnHeader,
				this.statusColumnHeader});
			this.worksheetListView.FullRowSelect = true;
			this.worksheetListView.Location = new System.Drawing.Point(12, 48);
			this.worksheetListView.Name = "worksheetListView";
			this.worksheetListView.Size = new System.Drawing.Size(496, 150);
			this.worksheetListView.TabIndex = 1;
			this.worksheetListView.View = System.Windows.Forms.View.Details;
			this.worksheetColumnHeader.Text = "Worksheet";
			this.worksheetColumnHeader.Width = 100;
			this.channelColumnHeader.Text = "Channel";
			this.channelColumnHeader.Width = 70;
			this.rowsColumnHeader.Text = "Rows";
			this.rowsColumnHeader.Width = 50;
			this.errorsColumnHeader.Text = "Errors";
			this.errorsColumnHeader.Width = 50;
			this.statusColumnHeader.Text = "Status";
			this.statusColumnHeader.Width = 220;
			// 
			// applyButton
			// 
			this.applyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.applyButton.Location = new System.Drawing.Point(271, 210);
			this.applyButton.Name = "applyButton";
			this.applyButton.TabIndex = 2;
			this.applyButton.Text = "Apply";
			// 
			// showErrorsButton
			// 
			this.showErrorsButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.showErrorsButton.Location = new System.Drawing.Point(352, 210);
			this.showErrorsButton.Name = "showErrorsButton";
			this.showErrorsButton.TabIndex = 3;
			this.showErrorsButton.Text = "Show Errors";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(433, 210);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// DynamicFadingImportDialog
			// 
			this.AcceptButton = this.applyButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(520, 245);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.showErrorsButton);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.worksheetListView);
			this.Controls.Add(this.messageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DynamicFadingImportDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Load Dynamic Fading Setup";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
