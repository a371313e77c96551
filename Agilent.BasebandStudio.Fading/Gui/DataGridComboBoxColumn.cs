/*
 * Edits grid cells through a single combo box that stays hidden until needed and is laid over the
 * cell being edited. Edit positions and shows it with the cell's matching item selected. Each
 * later selection writes straight into the grid and raises ComboBoxSelectionChanged, and Commit or
 * Abort hides it again. Cells are painted as text from the property converter, using the font and
 * colours cached when the column is attached to a grid, which has to happen before editing or
 * painting.
 */
namespace Agilent.BasebandStudio.Fading.Gui {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class DataGridComboBoxColumn : DataGridColumnStyle {
		private DataGridComboBox comboBox = new DataGridComboBox();
		/// <summary>
		/// Set only by selection changes while the box is visible; tells Commit whether there is
		/// anything to write.
		/// </summary>
		private bool hasChange = false;
		private int editRow = -1;
		private Font font;
		private Color backColor;
		private Color foreColor;

		public DataGridComboBoxColumn() : base() {			
			ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
			ComboBox.Visible = false;
		}

		public virtual DataGridComboBox ComboBox {
			get {return comboBox;}
		}
		
		public int EditRow {
			get {return editRow;}
		}

		/// <summary>
		/// Null outside an edit, since editRow is -1 then.
		/// </summary>
		public object ComboBoxSelection {
			get {
				if (editRow != -1) {
					return ComboBox.SelectedItem;
				}
				return null;
			}
		}

		public event EventHandler ComboBoxSelectionChanged;

		protected override void Abort(int rowNum) {
			editRow = -1;
			hasChange = false;
			if (ComboBox.Visible) {
				HideComboBox();
			}
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum) {
			bool result = true;
			if (editRow == rowNum && hasChange) {
				if (ComboBox.SelectedIndex != -1) {
					object value = GetNewColumnValueFromComboBoxSelection();
					SetColumnValueAtRow(dataSource, rowNum, value);
				} else {
					// No item is selected, so nothing is written and the commit is reported as
					// failed; the box is still hidden below.
					result = false;
				}
			}
			editRow = -1;
			hasChange = false;
			if (ComboBox.Visible) {
				HideComboBox();
			}
			return result;
		}

		protected override void Edit(CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
			if (!readOnly) {
				// Read-only or off-screen cells get no combo box.
				if (cellIsVisible) {
					editRow = rowNum;
					object cellValue = GetColumnValueAtRow(source, rowNum);
					// Selecting before Show keeps the handler, which checks Visible, from taking
					// the initial selection as a user change.
					ComboBox.SelectedIndex = FindComboBoxItem(cellValue);
					ComboBox.Bounds = bounds;
					ComboBox.Show();
					ComboBox.BringToFront();
					hasChange = false;
				}
			}
		}

		/// <summary>
		/// Tries an exact item match first, then compares the converter's invariant string against
		/// each item's ToString. A string match counts only if it is unique: with items "A", "B",
		/// "A" and a cell converting to "A" the result is -1. Conversion errors also give -1.
		/// </summary>
		protected virtual int FindComboBoxItem(object cellValue) {
			int result = -1;
			if (cellValue != DBNull.Value) {
				result = ComboBox.Items.IndexOf(cellValue);
				if (result == -1) {
					// see if an item with the string value of 
					// the cellValue object is in the combo box
					// items collection
					try {
						string cvStr = PropertyDescriptor.Converter.ConvertToInvariantString(cellValue);
						bool duplicates = false;
						for (int i = 0; i < ComboBox.Items.Count; i++) {
							if (cvStr == ComboBox.Items[i].ToString()) {
								if (result == -1) {
									result = i;
								} else {
									duplicates = true;
								}
							}
						}
						if (duplicates) {
							result = -1;
						}
					} catch (Exception) {
						result = -1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Hook for subclasses to map the selected item to the value stored in the cell; used by
		/// both Commit and the selection handler.
		/// </summary>
		protected virtual object GetNewColumnValueFromComboBoxSelection() {
			return ComboBox.SelectedItem;
		}

		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if (ComboBox.Visible) {
				hasChange = true;
				// Tells the grid the cell is being edited before the value is pushed into it.
				ColumnStartedEditing(ComboBox);
				object value = GetNewColumnValueFromComboBoxSelection();
				int col = DataGridTableStyle.GridColumnStyles.IndexOf(this);
				DataGridTableStyle.DataGrid[editRow, col] = value;
				if (ComboBoxSelectionChanged != null) {
					ComboBoxSelectionChanged(this, EventArgs.Empty);
				}
			}
		}

		protected void HideComboBox() {
			// Focus moves back to the grid before the box is hidden.
			DataGridTableStyle.DataGrid.Focus();
			ComboBox.Hide();
		}

		protected override void ConcedeFocus() {
			HideComboBox();
		}

		protected override int GetMinimumHeight() {
			return ComboBox.Height;
		}

		protected override int GetPreferredHeight(Graphics g, object value) {
			return ComboBox.Height;
		}

		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value) {
			// Text size in the grid font, each dimension rounded up to whole pixels.
			SizeF stringSize = g.MeasureString(value.ToString(), DataGridTableStyle.DataGrid.Font);
			return new System.Drawing.Size((int)Math.Ceiling(stringSize.Width), (int)Math.Ceiling(stringSize.Height));
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
			Brush backBrush = new SolidBrush(backColor);
			Brush foreBrush = new SolidBrush(foreColor);
			Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
			string s;
			object cellValue = GetColumnValueAtRow(source, rowNum);
			if (cellValue.GetType() == typeof(System.DBNull)) {
				s = NullText;
			} else {
				s = PropertyDescriptor.Converter.ConvertToInvariantString(cellValue);
			}
			
			g.FillRectangle(backBrush, bounds);
			RectangleF layoutRect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// Shifts the text 2 pixels down inside the cell.
			layoutRect.Y += 2;
			layoutRect.Height -= 2;
			StringFormat format = new StringFormat(
				StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox);
			format.Alignment = alignToRight ? 
				StringAlignment.Far : StringAlignment.Near;
			g.DrawString(s, font, foreBrush, layoutRect, format);
		}

		protected override void SetDataGridInColumn(DataGrid dataGrid) {
			// Mono hands the column a null grid while its table style is on no grid yet, and the grid
			// itself once the style is added to one.
			if (dataGrid == null) return;
			ComboBox.SetDataGrid(dataGrid);

			// Cached for Paint, which draws with these instead of the brushes the grid passes to
			// the shorter overloads.
			font       = dataGrid.Font;
			backColor  = dataGrid.BackColor;
			foreColor  = dataGrid.ForeColor;
		}
	}
}
