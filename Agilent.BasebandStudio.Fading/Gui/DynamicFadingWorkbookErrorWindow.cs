/*
 * Lists the cells in error in a window that stays on top, and lets the user jump to each one.
 * Initialize must be called before use. It stores the workbook and Excel's window, then fills one
 * row per error, tagging the row with the 1-based worksheet index and the error. Activating a row
 * reads that tag to select the cell and bring Excel forward. Calling Initialize again replaces the
 * list.
 */
using System;
using System.Windows.Forms;

using Excel      = Microsoft.Office.Interop.Excel;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// A non-modal list of the cells in error after an import. Double-clicking an error selects
	/// its cell in Excel and brings Excel to the front.
	/// </summary>
	internal class DynamicFadingWorkbookErrorWindow : Form
	{
		private Excel.Workbook workbook = null;
		private IWin32Window excelWindow = null;

		private Label instructionsLabel;
		private ListView errorListView;
		private ColumnHeader worksheetColumnHeader;
		private ColumnHeader cellColumnHeader;
		private ColumnHeader messageColumnHeader;

		public DynamicFadingWorkbookErrorWindow()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.instructionsLabel = new System.Windows.Forms.Label();
			this.errorListView = new System.Windows.Forms.ListView();
			this.worksheetColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.cellColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.messageColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// instructionsLabel
			// 
			this.instructionsLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.instructionsLabel.Name = "instructionsLabel";
			this.instructionsLabel.Size = new System.Drawing.Size(560, 36);
			this.instructionsLabel.TabIndex = 0;
			this.instructionsLabel.Text = "Double-click an error to go to its cell. Correct the cells in Excel, then click Transfer to Fader.";
			// 
			// errorListView
			// 
			this.errorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.worksheetColumnHeader,
				this.cellColumnHeader,
				this.messageColumnHeader});
			this.errorListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.errorListView.FullRowSelect = true;
			this.errorListView.Name = "errorListView";
			this.errorListView.TabIndex = 1;
			this.errorListView.View = System.Windows.Forms.View.Details;
			this.errorListView.ItemActivate += new System.EventHandler(this.errorListView_ItemActivate);
			this.worksheetColumnHeader.Text = "Worksheet";
			this.worksheetColumnHeader.Width = 90;
			this.cellColumnHeader.Text = "Cell";
			this.cellColumnHeader.Width = 50;
			this.messageColumnHeader.Text = "Error";
			this.messageColumnHeader.Width = 400;
			// 
			// DynamicFadingWorkbookErrorWindow
			// 
			this.ClientSize = new System.Drawing.Size(560, 220);
			this.Controls.Add(this.errorListView);
			this.Controls.Add(this.instructionsLabel);
			this.Name = "DynamicFadingWorkbookErrorWindow";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Text = "Dynamic Fading Workbook Errors";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the errors of every worksheet of the import result.
		/// </summary>
		public void Initialize(DynamicFadingExcelAdapter.WorkbookImportResult result,
			Excel.Workbook workbook, IWin32Window excelWindow)
		{
			if (result == null) { throw new ArgumentNullException("result"); }
			if (workbook == null) { throw new ArgumentNullException("workbook"); }

			this.workbook = workbook;
			this.excelWindow = excelWindow;
			Text = "Dynamic Fading Workbook Errors - " + workbook.Name;

			errorListView.Items.Clear();

			for (int i = 0; i < result.WorksheetResults.Count; i++)
			{
				// Result i belongs to worksheet i + 1, because Excel counts worksheets from 1.
				string worksheetName = ((Excel.Worksheet) workbook.Worksheets[i + 1]).Name;

				foreach (DynamicFadingExcelAdapter.ImportError error in result.WorksheetResults[i].Errors)
				{
					ListViewItem item = new ListViewItem(new string[] { worksheetName, error.CellReference, error.Message });
					// The tag keeps the worksheet index rather than the worksheet, so the sheet is
					// looked up again when the row is activated.
					item.Tag = new object[] { i + 1, error };
					errorListView.Items.Add(item);
				}
			}
		}

		private void errorListView_ItemActivate(object sender, EventArgs e)
		{
			// Without a selected row there is nothing to go to.
			if (errorListView.SelectedItems.Count == 0) { return; }

			object[] tag = (object[]) errorListView.SelectedItems[0].Tag;
			DynamicFadingExcelAdapter.ImportError error = (DynamicFadingExcelAdapter.ImportError) tag[1];

			try
			{
				Excel.Worksheet worksheet = (Excel.Worksheet) workbook.Worksheets[tag[0]];
				worksheet.Activate();
				((Excel.Range) worksheet.Cells[error.Row, error.Column]).Select();
				// Excel is made visible before its window is brought to the front.
				workbook.Application.Visible = true;
				Win32.SetForegroundWindow(excelWindow.Handle);
			}
			catch
			{
				MessageBox.Show(this, "Could not activate workbook. Workbook may have been closed.", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
