/*
 * Draws a bool column as a check box that never accepts null. It paints the box itself, colours
 * the current cell with the grid's selection colour and centres the box vertically.
 * SetDataGridInColumn stores the grid, and painting reads that grid's enabled state, current cell
 * and selection colour, so the column must be on a grid before it is painted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridEnabledColumn.
	/// </summary>
	internal class DataGridEnabledColumn : DataGridBoolColumn
	{
		private DataGrid dataGrid;

		public DataGridEnabledColumn()
		{
			// With nulls disallowed, the box toggles only between true and false.
			base.AllowNull = false;
		}


		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			this.Paint(g, bounds, source, rowNum, false);		
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			// The shorter overloads use the default control colours, not the grid's own colours.
			Brush backBrush = new SolidBrush(System.Windows.Forms.Control.DefaultBackColor);
			Brush foreBrush = new SolidBrush(System.Windows.Forms.Control.DefaultForeColor);
			this.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) 
		{		
			Object val = this.GetColumnValueAtRow( source, rowNum );
			// A DBNull value keeps this Inactive state and is drawn neither checked nor unchecked.
			ButtonState state = ButtonState.Inactive;

			// Convert the value.
			if (val != System.DBNull.Value)
			{
				state = (bool) val == true ? ButtonState.Checked : ButtonState.Normal;
				if (!this.dataGrid.Enabled)
				{
					// A disabled grid adds the Inactive flag to Checked or Normal, so the box is
					// drawn greyed.
					state |= ButtonState.Inactive;
				}
			}

			// Highlight as necessary.
			Color selectionBackColor = dataGrid.SelectionBackColor;
			DataGridCell currentCell = dataGrid.CurrentCell;
			// The column's position in the table style is what the current cell's column number is
			// compared against.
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
				// Example: a cell 20 high moves the box down by (20 - 13) / 2 = 3 and gives it a
				// height of 14.
				bounds.Location = new Point(bounds.Left, bounds.Top + (bounds.Height - 13) / 2);
				bounds.Height = 14;
			}

			// Actually paint the bool button.		
			System.Windows.Forms.ControlPaint.DrawCheckBox( g, bounds, state );					
		}


		protected override void SetDataGridInColumn(DataGrid dataGrid) 
		{
			// Stored before the base call so that painting triggered from there can already read
			// the grid.
			this.dataGrid = dataGrid;			
			base.SetDataGridInColumn(dataGrid);
		}

	}
}
