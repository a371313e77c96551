/*
 * Text box column for the path entries of the dual channel correlation table; painting goes
 * unchanged to the base column, and the channel index given at construction is held in the range 0
 * to 1.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridDualChannelCorrelationPathColumn.
	/// </summary>
	internal class DataGridDualChannelCorrelationPathColumn : DataGridTextBoxColumn
	{
		//the fading channel which does't have the same table item as other channel 
		private int _channelIndex;

		public DataGridDualChannelCorrelationPathColumn(int channelIndex)
		{
			// Out-of-range indexes are clamped, e.g. -3 becomes 0 and 5 becomes 1.
			if(channelIndex < 0)
			{
				_channelIndex = 0;
			}
			else if(channelIndex > 1)
			{
				_channelIndex = 1;
			}
			else
			{
				_channelIndex = channelIndex;
			}
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowIndex, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			base.Paint(g, bounds, source, rowIndex, backBrush, foreBrush, alignToRight);
		}

		/// <summary>
		/// Same lookup as in the coefficient column: the row number indexes the grid's ArrayList
		/// data source directly.
		/// </summary>
		private DualChannelCorrelationTableItem GetCurrentItem (int rowNum) 
		{
			if(this.DataGridTableStyle.DataGrid.DataSource as ArrayList == null)
			{
				return null;
			}
			DualChannelCorrelationTableItem item = (this.DataGridTableStyle.DataGrid.DataSource as ArrayList)[rowNum] as DualChannelCorrelationTableItem;
			return item;
		}//end of GetCurrentItem
	}
}
