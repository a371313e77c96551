/*
 * Shows each row's correlation coefficient as text, reading the row's
 * DualChannelCorrelationTableItem straight from the grid's ArrayList data source instead of from
 * the CurrencyManager. Rows whose item marks the coefficient read-only get no editor and are
 * painted as a gray "N/A". Other rows edit through the base text box and show the coefficient with
 * two decimals, or "#####" when it is wider than the cell.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridDualChannelCorrelationCoeColumn.
	/// </summary>
	internal class DataGridDualChannelCorrelationCoeColumn : DataGridTextBoxColumn
	{
		public DataGridDualChannelCorrelationCoeColumn()
		{
		}


		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly,string instantText, bool cellIsVisible)
		{
			// should not allow edit when coefficient is readonly
			if(!IsReadOnly(rowNum))
			{
				// Only reached when the row is editable, so the read-only flag passed on is false
				// here.
				base.Edit(source, rowNum, bounds, IsReadOnly(rowNum), instantText, cellIsVisible);			
			}
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowIndex, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			string text = GetText(rowIndex);
			if(IsReadOnly(rowIndex))
			{
				// Read-only rows swap the caller's brush for gray, so "N/A" reads as disabled.
				foreBrush = new SolidBrush(Color.Gray);
			}
			RectangleF rectangle = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// NoWrap keeps the value on one line, so width alone decides whether it fits.
			StringFormat  sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox);
			//set align
			sf.Alignment = alignToRight ? StringAlignment.Far : StringAlignment.Near;

			// Draw background.
			g.FillRectangle(backBrush, rectangle);

			//check if the number too long
			if(g.MeasureString(text,this.TextBox.Font).Width > rectangle.Width)
			{
				// Measured with the text box font; when wider than the cell, this placeholder
				// replaces the number so that no cut-off digits are drawn.
				text = "#####";
			}

			//write text
			g.DrawString(text, this.TextBox.Font, foreBrush, rectangle, sf);

		}


		private bool IsReadOnly(int rowNum)
		{
			DualChannelCorrelationTableItem item = GetCurrentItem(rowNum);
			return item.IsCoefficientReadOnly;
		}

		private string GetText(int rowNum)
		{
			DualChannelCorrelationTableItem item = GetCurrentItem(rowNum);
			string text;
			if(item.IsCoefficientReadOnly)
			{
				text = "N/A";
			}
			else
			{
				// "f2" rounds to two decimals, e.g. 0.456 becomes "0.46".
				text = GetCurrentItem(rowNum).Coefficient.ToString("f2");
			}

			return text;
		}

		private DualChannelCorrelationTableItem GetCurrentItem (int rowNum) 
		{
			// Any data source that is not an ArrayList yields null.
			if(this.DataGridTableStyle.DataGrid.DataSource as ArrayList == null)
			{
				return null;
			}
			// The row number is used directly as the index into the ArrayList, so grid rows must
			// match list order.
			DualChannelCorrelationTableItem item = (this.DataGridTableStyle.DataGrid.DataSource as ArrayList)[rowNum] as DualChannelCorrelationTableItem;
			return item;
		}//end of GetCurrentItem
	}
}
