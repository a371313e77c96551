/*
 * Base for numeric grid columns whose cells are editable only on some rows. A row is editable when
 * the fading type read from the linked fading type column is in FadingTypes, or when LogNormal is
 * on and the row's linked bool column is checked; every other row paints NullText and opens
 * read-only. Commit clamps the typed number to Minimum and Maximum before the text box base
 * commits it. A selection change in the fading type combo repaints this column's cell in that row,
 * and the brushes follow the grid's colours.
 */
namespace Agilent.BasebandStudio.Fading.Gui {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class DataGridFadingTypePropertyColumn : DataGridTextBoxColumn {
		private FadingType[] fadingTypes = new FadingType[0];
		private DataGridFadingTypeColumn fadingTypeColumn;
		private DataGridBoolColumn logNormalColumn;
		private bool logNormal = false;

		public DataGridFadingTypeColumn FadingTypeColumn {
			get {return fadingTypeColumn;}
			set {
				// Moves the handler from the old column to the new one; assigning the same column
				// again does nothing, so the handler is never attached twice.
				if (value != fadingTypeColumn) {
					if (fadingTypeColumn != null) {
						fadingTypeColumn.ComboBoxSelectionChanged -= 
							new EventHandler(FadingTypeComboBoxSelectionChanged);
					}
					fadingTypeColumn = value;
					if (fadingTypeColumn != null) {
						fadingTypeColumn.ComboBoxSelectionChanged += 
							new EventHandler(FadingTypeComboBoxSelectionChanged);			
					}
				}
			}
		}

		public DataGridBoolColumn LogNormalColumn {
			get {return logNormalColumn;}
			set {logNormalColumn = value;}
		}

		public bool LogNormal {
			get {return logNormal;}
			set {logNormal = value;}
		}

		private double maximum = double.MaxValue;
		public double Maximum {
			get {return maximum;}
			set {maximum = value;}
		}

		private double minimum = double.MinValue;
		public double Minimum {
			get {return minimum;}
			set {minimum = value;}
		}

		public DataGridFadingTypePropertyColumn() : base() {}
		
		public FadingType[] FadingTypes {
			get {return fadingTypes;}
			set {
				// Null becomes an empty array, so no row is editable by fading type.
				if (value == null) {
					fadingTypes = new FadingType[0];
				} else {
					fadingTypes = value;
				}
			}
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum) {
			try {
				// Parsed with the current culture. With Minimum 0 and Maximum 10, "12.5" becomes
				// 10 and is reformatted with Format before base.Commit reads the box.
				double value = double.Parse(TextBox.Text);
				value = Math.Max(value, Minimum);
				value = Math.Min(value, Maximum);
				TextBox.Text = value.ToString(Format);
			} catch {
				// Unparsable text is replaced by the cell's current value, so the base commit
				// writes back what was already there.
				TextBox.Text = GetColumnValueAtRow(dataSource, rowNum).ToString();
			}

			return base.Commit(dataSource, rowNum);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
			// The grid's read-only flag is replaced by this column's per-row rule.
			readOnly = IsReadOnly(rowNum);
			
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
		}
	
		private void FadingTypeComboBoxSelectionChanged(object sender, EventArgs e) {			
			int colNumber = DataGridTableStyle.GridColumnStyles.IndexOf(this);
			// Invalidates only this column's cell in the row whose fading type is being edited, so
			// it repaints with its new editability.
			Rectangle cellRect = dataGrid.GetCellBounds(fadingTypeColumn.EditRow, colNumber);
			
			dataGrid.Invalidate(cellRect);
		}

		private FadingType GetFadingType(int rowNum) {
			FadingType result;
			
			try {
				result = fadingTypeColumn.GetFadingType(rowNum);
			} catch {
				// Any failure, such as no linked column, gives -1 instead of an exception.
				result = (FadingType)(-1);
			}

			return result;
		}

		private bool GetLogNormal(int rowNum) {
			bool result = false;

			// IndexOf yields -1 when no log-normal column is set or it is not in this table, and
			// the result stays false.
			int colNumber = DataGridTableStyle.GridColumnStyles.IndexOf(LogNormalColumn);
			if (colNumber >= 0) {
				object cellValue = DataGridTableStyle.DataGrid[rowNum, colNumber];
				// Read through the grid indexer; DBNull or any non-bool value counts as unchecked.
				if (cellValue is bool) {
					result = (bool)cellValue;
				}
			}
			return result;
		}
 
		protected bool IsReadOnly(int rowNum) {			
			bool result = true;
			FadingType currentFadingType = GetFadingType(rowNum);
			foreach (FadingType fadingType in FadingTypes) {
				if (currentFadingType == fadingType) {
					result = false;
					break;
				}
			}

			if (LogNormal && GetLogNormal(rowNum)) {
				result = false;
			}

			return result;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
			// The shorter overloads paint with the brushes built from the grid's colours.
			Paint(g, bounds, source, rowNum, backBrush, foreBrush, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
			Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
			object cellValue = GetColumnValueAtRow(source, rowNum);

			string s = NullText;
			if (cellValue != DBNull.Value && !IsReadOnly(rowNum)) {
				s = ((double) cellValue).ToString(Format);
			} 
			
			PaintText(g, bounds, s, backBrush, foreBrush, alignToRight);
		}

		private DataGrid dataGrid;
		/// <summary>
		/// Null until the column is attached to a grid; subclasses pass these to Paint as well.
		/// </summary>
		protected Brush backBrush;
		protected Brush foreBrush;
		protected override void SetDataGridInColumn(DataGrid dataGrid) {
			// Mono hands the column a null grid while its table style is on no grid yet, and the grid
			// itself once the style is added to one.
			if (dataGrid == null) return;
			base.SetDataGridInColumn(dataGrid);

			// Colour handlers move only when the grid changes, but the brushes below are rebuilt
			// on every call.
			if (this.dataGrid != dataGrid) {
				if (this.dataGrid != null) {
					this.dataGrid.BackColorChanged		-= new EventHandler(dataGrid_BackColorChanged);
					this.dataGrid.ForeColorChanged		-= new EventHandler(dataGrid_ForeColorChanged);
				}
				this.dataGrid = dataGrid;
				if (this.dataGrid != null) {
					this.dataGrid.BackColorChanged		+= new EventHandler(dataGrid_BackColorChanged);
					this.dataGrid.ForeColorChanged		+= new EventHandler(dataGrid_ForeColorChanged);			
				}
			}
		
			backBrush = new SolidBrush(dataGrid.BackColor);
			foreBrush = new SolidBrush(dataGrid.ForeColor);
		}

		private void dataGrid_BackColorChanged(object sender, EventArgs e) {
			backBrush = new SolidBrush(dataGrid.BackColor);
		}

		private void dataGrid_ForeColorChanged(object sender, EventArgs e) {
			foreBrush = new SolidBrush(dataGrid.ForeColor);
		}
	}
}
