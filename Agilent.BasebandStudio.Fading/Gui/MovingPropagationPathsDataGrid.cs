/*
 * Shows the paths of a MovingPropagationChannel in an editable DataGrid with one row per path.
 * Assigning Channel rebinds the grid to the channel's Paths and puts the channel's 1-based
 * position in the caption. The constructor builds the grid in InitializeComponent and then adds a
 * table style whose column styles map to path properties. The event handlers commit pending edits
 * when focus leaves or Enter is pressed, flip a path's enabled flag on a left click, and grey the
 * grid out while the control is disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class MovingPropagationPathsDataGrid : System.Windows.Forms.UserControl
	{
		private MovingPropagationChannel channel = null;
		public MovingPropagationChannel Channel
		{
			set
			{
				channel = value;
				// The caption is rebuilt from scratch on each assignment. A channel at index 0
				// shows "Ch 1", and a channel with no FadingSimulation shows "####".
				dataGrid.CaptionText = "Moving Propagation Paths - Ch ";
				if (channel != null) 
				{
					if (channel.FadingSimulation != null)
					{
						int channelNumber = channel.FadingSimulation.Channels.IndexOf(channel) + 1;
						dataGrid.CaptionText += channelNumber;
					}
					else
					{
				        dataGrid.CaptionText += "####";
					}
					dataGrid.SetDataBinding(channel, "Paths");
				}
				else
				{
					// A null channel binds to the Paths of a fresh MovingPropagationChannel rather
					// than to nothing.
					dataGrid.SetDataBinding(new MovingPropagationChannel(), "Paths");
					dataGrid.CaptionText += "";
				}
			}
			get
			{
				return channel;
			}
		}

		private System.Windows.Forms.DataGridTableStyle tableStyle = null;
		private System.Windows.Forms.DataGridColumnStyle pathNumberColumn = null;
		private System.Windows.Forms.DataGridColumnStyle enabledColumn = null;
		private System.Windows.Forms.DataGridColumnStyle lossColumn = null;
		private DataGridDoubleColumn offsetColumn = null;
		private DataGridDoubleColumn variationColumn = null;
		private DataGridDoubleColumn periodColumn = null;

		private System.Windows.Forms.DataGrid dataGrid;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MovingPropagationPathsDataGrid()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must follow InitializeComponent, because it uses the dataGrid that call creates.
			InitializeTableStyle();
		}

		private void InitializeTableStyle()
		{
			dataGrid.TableStyles.Clear();

			tableStyle = new System.Windows.Forms.DataGridTableStyle();
			tableStyle.AllowSorting = false;
			// The DataGrid applies a table style only when its MappingName matches the bound list.
			// The Leave handler also looks the style up by this name.
			tableStyle.MappingName = "MovingPropagationPathCollection";

			pathNumberColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			pathNumberColumn.HeaderText = "Path";
			pathNumberColumn.MappingName = "Number";
			// Read-only because the path number is only displayed. The enabled column is also
			// read-only; its value is changed by the mouse handler instead.
			pathNumberColumn.ReadOnly = true;
			tableStyle.GridColumnStyles.Add(pathNumberColumn);

			enabledColumn = new DataGridEnabledColumn();
			enabledColumn.HeaderText = "Enabled";
			enabledColumn.ReadOnly = true;
			tableStyle.GridColumnStyles.Add(enabledColumn);

			lossColumn = new DataGridLossColumn(false);
			tableStyle.GridColumnStyles.Add(lossColumn);

			offsetColumn = new DataGridDoubleColumn(false);
			offsetColumn.CommitFormat = "F2";
			offsetColumn.Minimum = 0.0;
			// Stored in seconds and shown with the micro prefix, so the allowed range displays as
			// 0 to 10 μs.
			offsetColumn.Maximum = 10.0E-6;
			offsetColumn.HeaderText = "Offset (μs)";
			offsetColumn.MappingName = "Offset";
			offsetColumn.SIPrefix = SIPrefix.Micro;
			tableStyle.GridColumnStyles.Add(offsetColumn);

			variationColumn = new DataGridVariationColumn();
			variationColumn.CommitFormat = "F2";
			variationColumn.Minimum = 0.0;
			variationColumn.Maximum = 10.0E-6;
			variationColumn.HeaderText = "Variation (μs)";
			variationColumn.MappingName = "Variation";
			variationColumn.SIPrefix = SIPrefix.Micro;
			tableStyle.GridColumnStyles.Add(variationColumn);

			periodColumn = new DataGridPeriodColumn();
			periodColumn.CommitFormat = "F2";
			periodColumn.Minimum = 1.0;
			periodColumn.Maximum = 1000.0;
			periodColumn.Format = "F2";
			periodColumn.HeaderText = "Period (s)";
			periodColumn.MappingName = "Period";
			periodColumn.SIPrefix = SIPrefix.Zero;
			tableStyle.GridColumnStyles.Add(periodColumn);

			// size columns according to header text
			Graphics graphics = Graphics.FromHwnd(this.Handle);
			Font font = DefaultFont;
			foreach (DataGridColumnStyle column in tableStyle.GridColumnStyles)
			{
				SizeF size = graphics.MeasureString(column.HeaderText, font);
				// Each column is 5 pixels wider than its header text measured in the default font.
				column.Width = 5 + (int)size.Width;
			}

			dataGrid.TableStyles.Add(tableStyle);
		}

		#region overrides

		protected override void OnEnabledChanged(EventArgs e)
		{
			if (Enabled)
			{
				tableStyle.ResetAlternatingBackColor();
				tableStyle.ResetBackColor();
				tableStyle.ResetGridLineColor();
			}
			else
			{
				// While disabled, the rows and alternating rows take the control background
				// colour. Invalidate and Update then repaint at once.
				tableStyle.AlternatingBackColor = SystemColors.Control;
				tableStyle.BackColor = SystemColors.Control;
				tableStyle.GridLineColor = SystemColors.ControlLightLight;
			}
			dataGrid.Invalidate();
			dataGrid.Update();

			base.OnEnabledChanged (e);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.CaptionText = "Moving Propagation Paths - Ch 1";
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ParentRowsVisible = false;
			this.dataGrid.Size = new System.Drawing.Size(480, 300);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
			this.dataGrid.VisibleChanged += new System.EventHandler(this.dataGrid_VisibleChanged);
			// 
			// MovingPropagationPathsDataGrid
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dataGrid});
			this.Name = "MovingPropagationPathsDataGrid";
			this.Size = new System.Drawing.Size(480, 300);
			this.Leave += new System.EventHandler(this.MovingPropagationPathsDataGrid_Leave);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void MovingPropagationPathsDataGrid_Leave(object sender, System.EventArgs e)
		{
			// Commits whatever edit is open in the current cell when focus leaves (EndEdit with
			// abort false), then repaints.
			int row = dataGrid.CurrentCell.RowNumber;
			int column = dataGrid.CurrentCell.ColumnNumber;
			System.Windows.Forms.DataGridTableStyle tableStyle = dataGrid.TableStyles["MovingPropagationPathCollection"];
			System.Windows.Forms.DataGridColumnStyle columnStyle = tableStyle.GridColumnStyles[column];
			dataGrid.EndEdit(columnStyle, row, false);
			dataGrid.Invalidate();
			dataGrid.Update();
		}

		private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Cursor = Cursors.Default;
			System.Windows.Forms.DataGrid.HitTestInfo hitTestInfo = dataGrid.HitTest(e.X, e.Y);
			// Only clicks on data cells count; header and caption clicks are ignored.
			if (hitTestInfo.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
			{
				DataGridColumnStyle columnStyle = tableStyle.GridColumnStyles[hitTestInfo.Column];
				if (columnStyle == enabledColumn && e.Button == MouseButtons.Left)
				{
					// enable/disable path
					dataGrid[hitTestInfo.Row, hitTestInfo.Column] = !(bool)dataGrid[hitTestInfo.Row, hitTestInfo.Column];
				}
			}
		}

		private void dataGrid_VisibleChanged(object sender, System.EventArgs e)
		{
			if (dataGrid.Visible)
			{
				// Raises and restores the row header width. The width ends up unchanged, but the
				// grid goes through a width change each time it becomes visible.
				dataGrid.RowHeaderWidth += 1;
				dataGrid.RowHeaderWidth -= 1;
			}
		}

		protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message m)
		{
			// Keeps only the key-code bits of WParam, so modifier keys do not stop Enter from
			// being recognised.
			System.Windows.Forms.Keys keyData = (System.Windows.Forms.Keys)m.WParam.ToInt32() & System.Windows.Forms.Keys.KeyCode;
			switch (keyData)
			{
			case System.Windows.Forms.Keys.Enter:
				EndAnyPendingEditProcedure();
				break;
			}
			// Returns false in every case, so keys, Enter included, still go through normal
			// processing after the edit is committed.
			return false;
		}

		private void EndAnyPendingEditProcedure()
		{
			DataGridCell currentCell = dataGrid.CurrentCell;
			int row = currentCell.RowNumber;
			int column = currentCell.ColumnNumber;
			DataGridColumnStyle columnStyle = tableStyle.GridColumnStyles[column];
			// Same commit as the Leave handler, without the repaint, for the current cell's column
			// style.
			dataGrid.EndEdit(columnStyle, row, false);
		}

	}
}
