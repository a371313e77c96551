/*
 * Changes DataGrid key handling: Enter commits the edit in the current cell without moving the
 * selection, and the keypad minus key is turned into a typed '-' character.
 */
namespace Agilent.SignalStudio.PropertySupport
{
    using Agilent.SignalStudio.Hardware;
    using System.Windows.Forms;

    public class MyDataGrid : DataGrid
    {
        public MyDataGrid()
        {
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                try
                {
                    DataGridCell tmpCell = this.CurrentCell;

                    // Only the first table style is consulted. Any exception here, such as a
                    // missing style or a column out of range, is swallowed, and Enter still counts
                    // as handled.
                    DataGridColumnStyle tmpStyle = this.TableStyles[0].GridColumnStyles[tmpCell.ColumnNumber];

                    if (!tmpStyle.ReadOnly)
                    {
                        int dataGridCellTemp = tmpCell.ColumnNumber - 1;

                        if (dataGridCellTemp < 0)
                        {
                            dataGridCellTemp = tmpCell.ColumnNumber + 1;
                        }

                        // Moving to the cell on the left (or column 1) and back makes the grid end
                        // the edit and commit the value, while the selection stays put.
                        this.CurrentCell = new DataGridCell(tmpCell.RowNumber, dataGridCellTemp);
                        this.CurrentCell = tmpCell;
                    }
                }
                catch
                {
                }

                // Returning true stops the grid's default Enter handling, so Enter never moves to
                // the next row.
                return true;
            }
            else if (keyData == Keys.Subtract)
            {
                // Raises KeyPress with '-' and also queues a '-' keystroke through SendKeys, then
                // marks Subtract as handled.
                this.OnKeyPress(new KeyPressEventArgs('-'));
                SendKeys.Send("-");
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
