using System;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridLogNormalColumn.
	/// </summary>
	internal class DataGridLogNormalColumn : DataGridBoolColumn
	{
		private System.Windows.Forms.DataGrid dataGrid;
		private DataGridFadingTypeColumn fadingTypeColumn;

		// Encapsulates the fading type column in this table, which is needed in order
		// to find out whether "Suzuki" is currently selected in the combo box.
		public DataGridFadingTypeColumn FadingTypeColumn
		{
			get
			{
				return this.fadingTypeColumn;
			}
			set
			{
				if (value != this.fadingTypeColumn)
				{
					if (this.fadingTypeColumn != null)
					{
						this.fadingTypeColumn.ComboBoxSelectionChanged -= 
							new EventHandler(this.FadingTypeComboBoxSelectionChanged);
					}
					this.fadingTypeColumn = value;
					if(this.fadingTypeColumn != null)
					{
						this.fadingTypeColumn.ComboBoxSelectionChanged +=
							new EventHandler(this.FadingTypeComboBoxSelectionChanged);
					}
				}
			}
		}

		/// <summary>
		/// fading type column notiice me
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FadingTypeComboBoxSelectionChanged(object sender, System.EventArgs e)
		{
			// The index of this column, so only this cell in the row being edited is repainted.
			int fadingTypeColumnNumber = this.DataGridTableStyle.GridColumnStyles.IndexOf( this );
			Rectangle editRowBounds = dataGrid.GetCellBounds(this.fadingTypeColumn.EditRow, fadingTypeColumnNumber);
			this.dataGrid.Invalidate(editRowBounds);
		}

		// Returns the FadingType of the row, including a change still pending in the fading type
		// column's combo box, or -1 if it cannot be determined.  We could have just done an explicit commit, but that
		// might look strange when the edit box disappears after the type has been changed from suzuki.
		// Instead we ask the combo box.
		private FadingType GetFadingType(int rowNum)
		{
			// Any failure, such as a missing fading type column, gives -1, which is never Suzuki,
			// so the box is drawn from its own value.
			try
			{
				return this.fadingTypeColumn.GetFadingType(rowNum);
			}
			catch
			{
			}

			return (FadingType) (-1);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			this.Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Brush backBrush = new SolidBrush(System.Windows.Forms.Control.DefaultBackColor);
			Brush foreBrush = new SolidBrush(System.Windows.Forms.Control.DefaultForeColor);
			this.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}


		// Paint the check box with the correct style.  The box is drawn checked when the cell's
		// value is true or Suzuki fading is selected; when only Suzuki fading checks it,
		// it is drawn grey and inactive.
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) 
		{		
			// Cells must hold a bool; a DBNull value makes this cast throw.
			bool value = (bool) this.GetColumnValueAtRow( source, rowNum );
			bool suzuki = this.GetFadingType(rowNum) == FadingType.Suzuki;

			// Convert the appropriate state to a ButtonState bitmask.
			ButtonState state = ButtonState.Normal;
			if ( value || suzuki )
			{
				state |= ButtonState.Checked;
			}
			// Shown as checked but inactive when only Suzuki fading turns it on, so it can be told
			// apart from a real true value.
			if ( suzuki && !value )
			{
				state |= ButtonState.Inactive;
			}

			// Highlight as necessary.
			DataGridCell currentCell = dataGrid.CurrentCell;
			int colNo = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
			if (currentCell.RowNumber == rowNum 
				&& currentCell.ColumnNumber == colNo)
			{
				backBrush = new SolidBrush(this.dataGrid.SelectionBackColor);
			}

			// Clear the background.
			g.FillRectangle( backBrush, bounds);

			// Move the check box down, if possible.
			if (bounds.Height > 14)
			{
				bounds.Location = new Point(bounds.Left, bounds.Top + (bounds.Height - 13) / 2);
				bounds.Height = 14;
			}

			// Actually paint the bool button.		
			System.Windows.Forms.ControlPaint.DrawCheckBox( g, bounds, state );
		}


		protected override void SetDataGridInColumn(DataGrid dataGrid) 
		{
			this.dataGrid = dataGrid;
			base.SetDataGridInColumn(dataGrid);
		}
	}
}
