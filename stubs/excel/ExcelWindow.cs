// Window of the spreadsheet host stand-in (see Excel.cs): shown when the application is made visible.
// It lists the open workbooks and their sheets, shows and edits the cells of the active sheet
// (locked cells of a protected sheet cannot be edited), saves and closes workbooks, and shows the
// command bars that an automation client adds, raising their buttons' Click events.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Core = Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	internal sealed class ExcelWindow : Form
	{
		private readonly Application app;
		private readonly ToolStrip toolStrip = new ToolStrip();
		private readonly ToolStrip commandBarStrip = new ToolStrip();
		private readonly ToolStripComboBox workbookBox = new ToolStripComboBox();
		private readonly ToolStripComboBox sheetBox = new ToolStripComboBox();
		private readonly DataGridView grid = new DataGridView();
		private readonly System.Drawing.Font boldFont;
		private Worksheet worksheet;
		private bool refreshing;

		internal ExcelWindow(Application app)
		{
			this.app = app;
			Size = new Size(900, 600);
			boldFont = new System.Drawing.Font(grid.Font, FontStyle.Bold);
			workbookBox.DropDownStyle = ComboBoxStyle.DropDownList;
			workbookBox.SelectedIndexChanged += delegate
			{
				if (!refreshing && workbookBox.SelectedIndex >= 0) { app.books[workbookBox.SelectedIndex].Activate(); }
			};
			sheetBox.DropDownStyle = ComboBoxStyle.DropDownList;
			sheetBox.SelectedIndexChanged += delegate
			{
				if (!refreshing && sheetBox.SelectedIndex >= 0) { ((Worksheet) app.active.Worksheets[sheetBox.SelectedIndex + 1]).Activate(); }
			};
			toolStrip.Items.Add(workbookBox);
			toolStrip.Items.Add(sheetBox);
			toolStrip.Items.Add("Save", null, delegate { SaveWorkbook(app.active); });
			toolStrip.Items.Add("Close Workbook", null, delegate { CloseWorkbook(app.active); });

			grid.Dock = DockStyle.Fill;
			grid.VirtualMode = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersWidth = 56;
			grid.CellValueNeeded += grid_CellValueNeeded;
			grid.CellValuePushed += grid_CellValuePushed;
			grid.CellBeginEdit += grid_CellBeginEdit;
			grid.CellFormatting += grid_CellFormatting;
			grid.RowPostPaint += delegate(object sender, DataGridViewRowPostPaintEventArgs e)
			{
				TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), grid.Font,
					new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height), grid.ForeColor);
			};
			Controls.Add(grid);
			Controls.Add(commandBarStrip);
			Controls.Add(toolStrip);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing the window hides the application; the workbooks stay open for the client.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		internal void RefreshView()
		{
			if (IsDisposed) { return; }
			commandBarStrip.Items.Clear();
			foreach (Core.CommandBar bar in app.CommandBars)
			{
				if (!bar.Visible) { continue; }
				foreach (Core.CommandBarControl control in bar.Controls)
				{
					Core.CommandBarButton button = control as Core.CommandBarButton;
					ToolStripItem item = commandBarStrip.Items.Add(control.Caption, null, delegate { if (button != null) { button.PerformClick(); } });
					item.Enabled = control.Enabled;
				}
			}
			commandBarStrip.Visible = commandBarStrip.Items.Count > 0;

			refreshing = true;
			try
			{
				Workbook book = app.active;
				Text = app.Caption + (book == null ? "" : " - " + book.Name);
				workbookBox.Items.Clear();
				foreach (Workbook b in app.books) { workbookBox.Items.Add(b.Name); }
				workbookBox.SelectedIndex = app.books.IndexOf(book);
				sheetBox.Items.Clear();
				worksheet = null;
				int rows = 0, columns = 0;
				if (book != null)
				{
					foreach (Worksheet ws in book.Worksheets) { sheetBox.Items.Add(ws.Name); }
					sheetBox.SelectedIndex = book.npoi.ActiveSheetIndex;
					worksheet = (Worksheet) book.Worksheets[book.npoi.ActiveSheetIndex + 1];
					rows = worksheet.sheet.LastRowNum + 1;
					for (int r = 0; r < rows; r++)
					{
						IRow row = worksheet.sheet.GetRow(r);
						if (row != null) { columns = Math.Max(columns, row.LastCellNum); }
					}
				}
				grid.Rows.Clear();
				// Unlike Excel, which shows every column of the sheet, the grid has only two
				// columns past the widest used row, and at least 26.
				grid.ColumnCount = worksheet == null ? 0 : Math.Max(columns + 2, 26);
				foreach (DataGridViewColumn column in grid.Columns)
				{
					column.HeaderText = NPOI.SS.Util.CellReference.ConvertNumToColString(column.Index);
					column.SortMode = DataGridViewColumnSortMode.NotSortable;
				}
				// Likewise only 20 rows past the last used row are shown, and at least 100, unlike
				// Excel, which lets the user scroll over the whole sheet.
				grid.RowCount = worksheet == null ? 0 : Math.Max(rows + 20, 100);
				if (worksheet != null && worksheet.sheet.ActiveCell != null)
				{
					int r = worksheet.sheet.ActiveCell.Row, c = worksheet.sheet.ActiveCell.Column;
					if (r < grid.RowCount && c < grid.ColumnCount) { grid.CurrentCell = grid[c, r]; }
				}
				grid.Invalidate();
			}
			catch (Exception)
			{
				// The client may be changing the workbook on its own thread; it shows at the next refresh.
			}
			finally
			{
				refreshing = false;
			}
		}

		private Range Cell(int rowIndex, int columnIndex)
		{
			return new Range(worksheet, rowIndex + 1, columnIndex + 1, rowIndex + 1, columnIndex + 1);
		}

		private void grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (worksheet == null) { return; }
			try
			{
				object value = Cell(e.RowIndex, e.ColumnIndex).Value2;
				// The raw Value2 is shown, so a cell's number format is ignored here, unlike
				// Excel, which shows the formatted text.
				e.Value = value is double ? ((double) value).ToString("G", CultureInfo.CurrentCulture) : value;
			}
			catch (Exception)
			{
				// The client may be changing the sheet on its own thread; the cell shows at the next refresh.
			}
		}

		private void grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			// Typed text becomes a number where it reads as one, as in the spreadsheet program.
			string text = Convert.ToString(e.Value, CultureInfo.CurrentCulture);
			double number;
			// Text beginning with "=" is stored as text, unlike Excel, which makes it a formula;
			// dates and percentages typed in stay text as well.
			object value = text == "" ? null : double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number) ? (object) number : text;
			Cell(e.RowIndex, e.ColumnIndex).Value2 = value;
		}

		private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			if (worksheet != null && worksheet.sheet.Protect && (bool) Cell(e.RowIndex, e.ColumnIndex).Locked)
			{
				e.Cancel = true;
				MessageBox.Show(this, "The cell that you are trying to change is protected and therefore read-only.", app.Caption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (worksheet == null) { return; }
			try
			{
				Range cell = Cell(e.RowIndex, e.ColumnIndex);
				ICellStyle style = cell.Style(cell.r1, cell.c1);
				// Only bold and a solid fill are drawn; Excel renders the cell's other font and
				// border formatting too.
				if (style.GetFont(worksheet.book.npoi).IsBold) { e.CellStyle.Font = boldFont; }
				if (style.FillPattern == FillPattern.SolidForeground)
				{
					byte[] rgb = worksheet.book.npoi.GetCustomPalette().GetColor(style.FillForegroundColor).RGB;
					e.CellStyle.BackColor = Color.FromArgb(rgb[0], rgb[1], rgb[2]);
				}
			}
			catch (Exception)
			{
			}
		}

		private bool SaveWorkbook(Workbook book)
		{
			if (book == null) { return false; }
			try
			{
				if (book.Path != "")
				{
					book.Save();
					return true;
				}
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					// The dialog offers only the .xls format, unlike Excel's, which lists many
					// formats.
					dialog.Filter = "Excel Files (*.xls)|*.xls";
					dialog.FileName = book.Name + ".xls";
					if (dialog.ShowDialog(this) != DialogResult.OK) { return false; }
					book.SaveAs(dialog.FileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
						XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
					return true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, app.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		private void CloseWorkbook(Workbook book)
		{
			if (book == null) { return; }
			if (!book.Saved)
			{
				DialogResult result = MessageBox.Show(this, string.Format("Do you want to save the changes you made to '{0}'?", book.Name),
					app.Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				if (result == DialogResult.Cancel || (result == DialogResult.Yes && !SaveWorkbook(book))) { return; }
			}
			book.Close(false, Type.Missing, Type.Missing);
		}
	}
}
