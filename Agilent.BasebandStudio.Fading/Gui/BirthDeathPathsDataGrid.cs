/*
 * Shows the paths of one birth-death channel in an editable WinForms DataGrid docked inside a user
 * control. The constructor builds the grid and then a fixed table style whose columns map onto
 * path properties, with numeric bounds and widths sized to the header text. Assigning Channel
 * rebuilds the caption and rebinds the grid to that channel's "Paths" member. Pending cell edits
 * are committed when Enter is pressed and when focus leaves the control. Left clicks on the
 * read-only Enabled column flip the value directly, and the grid colours follow the control's
 * Enabled state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class BirthDeathPathsDataGrid : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// The only child control, docked to fill; binding, styling, editing and repainting all act
        /// on it.
        /// </summary>
        private System.Windows.Forms.DataGrid dataGrid;

		// Required designer variable.
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Channel currently shown; null once the property has been cleared.
        /// </summary>
        private BirthDeathChannel channel;
        /// <summary>
        /// Single table style for the grid; the DataGrid applies it only to a bound list whose name
        /// matches its MappingName.
        /// </summary>
        private System.Windows.Forms.DataGridTableStyle tableStyle;
        private System.Windows.Forms.DataGridColumnStyle pathNumberColumn;
        private System.Windows.Forms.DataGridColumnStyle enabledColumn;
        private System.Windows.Forms.DataGridColumnStyle lossColumn;
        private DataGridDoubleColumn minDelayColumn;
        private DataGridDoubleColumn maxDelayColumn;
        private DataGridDoubleColumn quantizationColumn;
        private DataGridDoubleColumn dwellTimeColumn;

		public BirthDeathPathsDataGrid()
		{
            // InitializeComponent must run first because InitializeTableStyle adds the style to
            // dataGrid and measures text through this control's window handle.
            this.InitializeComponent();
            this.InitializeTableStyle();
		}

        public BirthDeathChannel Channel
        {
            get
            {
                return this.channel;
            }

            set
            {
                this.channel = value;

                // The caption is rebuilt from its prefix on every assignment, so channel numbers
                // are never appended twice.
                this.dataGrid.CaptionText = "Birth-Death Paths - Ch ";

                if (this.Channel != null)
                {
                    if (this.channel.FadingSimulation != null)
                    {
                        // IndexOf is zero-based, so the third entry in Channels appears as "Ch 3".
                        int channelNumber = 1 + this.channel.FadingSimulation.Channels.IndexOf(this.channel);
                        this.dataGrid.CaptionText += channelNumber;
                    }
                    else
                    {
                        // A channel that is not attached to a simulation has no number to show.
                        this.dataGrid.CaptionText += "####";
                    }

                    // Binds to the channel's "Paths" member, so the grid's edits are written back
                    // to that channel's paths.
                    this.dataGrid.SetDataBinding(this.channel, "Paths");
                }
                else
                {
                    // break binding to exisiting object
                    this.dataGrid.SetDataBinding(new BirthDeathChannel(), "Paths");
                    this.dataGrid.CaptionText += "";
                }
            }
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            // WParam carries the virtual key; masking with Keys.KeyCode drops the modifier bits,
            // so Shift+Enter still counts as Enter.
            int param = unchecked((int)m.WParam.ToInt64());
            Keys key = (Keys)(param & (int)Keys.KeyCode);

            if (key == Keys.Enter || key == Keys.Enter)
            {
                this.EndAnyPendingEditProcedure();
            }

            // The commit is only a side effect; returning false lets the key continue through
            // normal processing.
            return false; // don't preprocess key
        }

        private void InitializeTableStyle()
        {
            this.dataGrid.TableStyles.Clear();
            this.tableStyle = new DataGridTableStyle();
            this.tableStyle.AllowSorting = false;
            this.tableStyle.MappingName = "BirthDeathPathCollection";

            this.pathNumberColumn = new DataGridTextBoxColumn();
            this.pathNumberColumn.HeaderText = "Path";
            this.pathNumberColumn.MappingName = "Number";
            // Path numbers are shown but cannot be edited.
            this.pathNumberColumn.ReadOnly = true;
            this.tableStyle.GridColumnStyles.Add(this.pathNumberColumn);

            this.enabledColumn = new DataGridEnabledColumn();
            this.enabledColumn.HeaderText = "Enabled";
            // Read-only, so the grid never opens an editor here; the value is flipped in
            // dataGrid_MouseDown instead.
            this.enabledColumn.ReadOnly = true;
            this.tableStyle.GridColumnStyles.Add(this.enabledColumn);

            // The loss column is added with no header text or mapping name set here.
            this.lossColumn = new DataGridLossColumn(); ;
            this.tableStyle.GridColumnStyles.Add(this.lossColumn);

            this.minDelayColumn = new DataGridDoubleColumn();
            this.minDelayColumn.CommitFormat = "F2";
            // Bounds are written in base units, so -25E-6 to -0.1E-6 is the -25 to -0.1 range
            // shown in the μs header; minimum delays must be negative.
            this.minDelayColumn.Minimum = -25E-6;
            this.minDelayColumn.Maximum = -0.1E-6;
            this.minDelayColumn.HeaderText = "Min Delay (μs)";
            this.minDelayColumn.MappingName = "MinimumDelay";
            this.minDelayColumn.SIPrefix = SIPrefix.Micro;
            this.tableStyle.GridColumnStyles.Add(this.minDelayColumn);

            this.maxDelayColumn = new DataGridDoubleColumn();
            this.maxDelayColumn.CommitFormat = "F2";
            // Maximum delays take the positive range from 0.1 to 25 in the displayed μs.
            this.maxDelayColumn.Minimum = 0.1E-6;
            this.maxDelayColumn.Maximum = 25E-6;
            this.maxDelayColumn.HeaderText = "Max Delay (μs)";
            this.maxDelayColumn.MappingName = "MaximumDelay";
            this.maxDelayColumn.SIPrefix = SIPrefix.Micro;
            this.tableStyle.GridColumnStyles.Add(this.maxDelayColumn);

            this.quantizationColumn = new DataGridDoubleColumn();
            this.quantizationColumn.CommitFormat = "F2";
            this.quantizationColumn.Minimum = 0.1E-6;
            this.quantizationColumn.Maximum = 5E-6;
            this.quantizationColumn.HeaderText = "Quantization (μs)";
            this.quantizationColumn.MappingName = "DelayQuantization";
            this.quantizationColumn.SIPrefix = SIPrefix.Micro;
            this.tableStyle.GridColumnStyles.Add(this.quantizationColumn);

            this.dwellTimeColumn = new DataGridDoubleColumn();
            this.dwellTimeColumn.CommitFormat = "F2";
            this.dwellTimeColumn.Minimum = 0.1;
            this.dwellTimeColumn.Maximum = 1;
            this.dwellTimeColumn.HeaderText = "Dwell Time (ms)";
            this.dwellTimeColumn.MappingName = "DwellTime";
            this.dwellTimeColumn.SIPrefix = SIPrefix.Milli;
            this.tableStyle.GridColumnStyles.Add(this.dwellTimeColumn);
            
            // adjust column widths to fit text

            Graphics g = Graphics.FromHwnd(this.Handle);
            Font f = Control.DefaultFont;

            foreach (DataGridColumnStyle colStyle in this.tableStyle.GridColumnStyles)
            {
                SizeF size = g.MeasureString(colStyle.HeaderText, f);
                colStyle.Width = 5 + (int)size.Width;
            }

            // The style is added only after every column and width is set.
            this.dataGrid.TableStyles.Add(this.tableStyle);
        }

        /// <summary>
        /// While disabled, the rows and grid lines take control colours; when enabled again, the
        /// Reset calls restore the style's defaults. Invalidate plus Update repaints straight away
        /// rather than on the next paint cycle.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                this.tableStyle.ResetAlternatingBackColor();
                this.tableStyle.ResetBackColor();
                this.tableStyle.ResetGridLineColor();
            }
            else
            {
                this.tableStyle.AlternatingBackColor = SystemColors.Control;
                this.tableStyle.BackColor = SystemColors.Control;
                this.tableStyle.GridLineColor = SystemColors.ControlLightLight;
            }
            
            this.dataGrid.Invalidate();
            this.dataGrid.Update();
            
            base.OnEnabledChanged(e);
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
		/// <summary>
		/// Besides layout, this wires the MouseDown, VisibleChanged and Leave handlers that the
		/// rest of the class depends on.
		/// </summary>
		private void InitializeComponent()
		{
            this.dataGrid = new DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.CaptionText = "Birth-Death Paths - Ch 1";
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(480, 300);
			this.dataGrid.TabIndex = 0;
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.VisibleChanged += new System.EventHandler(this.dataGrid_VisibleChanged);
			// 
			// BirthDeathPathsDataGrid
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	   this.dataGrid});
			this.Name = "BirthDeathPathsDataGrid";
			this.Size = new System.Drawing.Size(480, 300);
			this.Leave += new System.EventHandler(this.BirthDeathPathsDataGrid_Leave);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);
		}
        #endregion

        #region Private Methods
        /// <summary>
        /// Called from ProcessKeyPreview. It looks up the column style of the current cell and ends
        /// the edit with shouldAbort false, so the typed text is kept rather than discarded.
        /// </summary>
        private void EndAnyPendingEditProcedure()
        {
            // This functions checks for an active edit box on the grid.
            // The edits are ended by setting the value in the datagrid cell.

            DataGridCell currentCell = this.dataGrid.CurrentCell;
            int rowNumber = currentCell.RowNumber;
            int columnNumber = currentCell.ColumnNumber;
            DataGridColumnStyle colStyle = this.tableStyle.GridColumnStyles[columnNumber];
            dataGrid.EndEdit(colStyle, rowNumber, false);
        }

        /// <summary>
        /// Does the same commit as EndAnyPendingEditProcedure, but finds the style by its mapping
        /// name, then repaints so the committed value is displayed.
        /// </summary>
        private void BirthDeathPathsDataGrid_Leave(object sender, System.EventArgs e)
        {
            int rowNumber = this.dataGrid.CurrentCell.RowNumber;
            int columnNumber = this.dataGrid.CurrentCell.ColumnNumber;
            DataGridTableStyle tableStyle = this.dataGrid.TableStyles["BirthDeathPathCollection"];
            DataGridColumnStyle colStyle = tableStyle.GridColumnStyles[columnNumber];
            dataGrid.EndEdit(colStyle, rowNumber, false); // this forces any unlost edit to be committed

            // force a redraw of the grid
            this.dataGrid.Invalidate();
            this.dataGrid.Update();
        }
        
        private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // it appears that this property is never reset, causing the wait timer when entering text to be wrong, so reset it
            this.Cursor = System.Windows.Forms.Cursors.Default;

            // Only hits on data cells are handled; headers and empty space are ignored.
            DataGrid.HitTestInfo hitTestInfo = this.dataGrid.HitTest(e.X, e.Y);

            if (hitTestInfo.Type == DataGrid.HitTestType.Cell)
            {
                // check if left click on toggle column
                DataGridColumnStyle colStyle = this.tableStyle.GridColumnStyles[hitTestInfo.Column];

                // Left clicks only. The bool cell value is read and its inverse written through
                // the grid indexer, which updates the bound path.
                if (colStyle == this.enabledColumn && e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // invert
                    bool oldValue = (bool)this.dataGrid[hitTestInfo.Row, hitTestInfo.Column];
                    this.dataGrid[hitTestInfo.Row, hitTestInfo.Column] = !oldValue;
                }
            }
        }

        private void dataGrid_VisibleChanged(object sender, System.EventArgs e)
        {
            // This code forces corner redraw so it doesn't have black box artifact when page in or out.
            if (this.dataGrid.Visible)
            {
                // this adds 1 then subtracts 1 to trigger repaint. Without this,
                // when you first display the datagrid, the upper right corner of the datagrid
                // beneath the scrollbar would be black.
                this.dataGrid.RowHeaderWidth += 1;
                this.dataGrid.RowHeaderWidth -= 1;
            }
        }
        #endregion
    }
}
