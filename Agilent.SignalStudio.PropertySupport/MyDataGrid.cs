using System.Windows.Forms;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// BugBug Fix: Hint does not appears for first time selecting.
    /// </summary>
    public class MyDataGrid : System.Windows.Forms.DataGrid
    {
        public MyDataGrid()
            : base()
        {
        }

        /// <summary>
        /// Enter is always consumed and never reaches the base grid.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                try
                {
                    DataGridCell cell = this.CurrentCell;
                    DataGridColumnStyle col = this.TableStyles[0].GridColumnStyles[cell.ColumnNumber];
                    if (!col.ReadOnly)
                    {
                        // Moving to the neighbouring column and back on an editable cell re-raises
                        // the current cell change; column 0 goes to column 1, e.g. (2,0) to (2,1)
                        // and back.
                        int columnNumber = cell.ColumnNumber - 1;
                        if (columnNumber < 0)
                        {
                            columnNumber = cell.ColumnNumber + 1;
                        }
                        this.CurrentCell = new DataGridCell(cell.RowNumber, columnNumber);
                        this.CurrentCell = cell;
                    }
                }
                catch
                {
                }
                // Any failure is ignored, such as no table style or no current cell.
                return true;
            }
            else if (keyData == Keys.Subtract)
            {
                this.OnKeyPress(new KeyPressEventArgs('-'));
                SendKeys.Send("-");
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }



    }
}
