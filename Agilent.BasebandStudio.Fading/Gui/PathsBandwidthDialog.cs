/*
 * Lists one row for each path count the fader bandwidth table offers, each with the widest
 * bandwidth that gives that count, and returns the chosen row through SelectedRow. The list is
 * filled only when FaderBandwidthTable is set after construction. The other properties pass values
 * in and out of controls or fields. The OK button and a double-click on a row share one handler;
 * it warns when the row is narrower than the occupied bandwidth and lets the user back out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Lets the user choose how many paths the channel has against the widest fader bandwidth the
	/// hardware can give them. The caller sizes the channel's paths to <see cref="SelectedRow"/>.
	/// </summary>
	internal class PathsBandwidthDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label basebandFormatLabel;
		private System.Windows.Forms.TextBox basebandFormatTextBox;
		private System.Windows.Forms.Label occupiedBandwidthLabel;
		private Forms.FrequencyNumericEntryControl occupiedBandwidthNumericControl;
		private System.Windows.Forms.ListView rowsListView;
		private System.Windows.Forms.ColumnHeader pathsColumnHeader;
		private System.Windows.Forms.ColumnHeader bandwidthColumnHeader;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		private FadingSimulationProject project;
		private FaderBandwidthTable faderBandwidthTable;
		private FaderBandwidthTable.FaderBandwidthRow selectedRow;

		public PathsBandwidthDialog()
		{
			InitializeComponent();
		}

		public FadingSimulationProject Project
		{
			get { return project; }
			set { project = value; }
		}

		public string BasebandFormat
		{
			get { return basebandFormatTextBox.Text; }
			set { basebandFormatTextBox.Text = value; }
		}

		public double OccupiedBandwidth
		{
			get { return (double)occupiedBandwidthNumericControl.Value; }
			set { occupiedBandwidthNumericControl.Value = (decimal)value; }
		}

		public bool OccupiedBandwidthReadOnly
		{
			get { return occupiedBandwidthNumericControl.ReadOnly; }
			set { occupiedBandwidthNumericControl.ReadOnly = value; }
		}

		/// <summary>
		/// Sets the table whose paths-bandwidth configurations are listed; the one the channel's
		/// paths are in (its widest bandwidth) is selected.
		/// </summary>
		public FaderBandwidthTable FaderBandwidthTable
		{
			get { return faderBandwidthTable; }
			set
			{
				faderBandwidthTable = value;
				rowsListView.Items.Clear();
				// A null table leaves the list empty, and OK then does nothing.
				if (faderBandwidthTable == null) return;

				foreach (FaderBandwidthTable.FaderBandwidthRow row in faderBandwidthTable.GetMaxPathsMaxBandwidthRows())
				{
					ListViewItem item = new ListViewItem(row.MaxPathsPerChannel.ToString());
					// Bandwidth is kept in Hz and shown in MHz with up to three decimals; for
					// example, 80000000 Hz shows as '80 MHz' and 26666666.67 Hz as '26.667 MHz'.
					item.SubItems.Add(string.Format("{0:0.###} MHz", row.FaderBandwidth / 1e6));
					item.Tag = row;
					// Selects the row whose bandwidth equals the widest among rows that fit the
					// channel's current paths. For example, without dual mode, a channel with 20
					// paths first fits at decimation 2 (24 paths), so the 24-path row is selected.
					// If no row fits, MaxFaderBandwidth is 0 and nothing is selected. The exact
					// comparison holds because both values come from the same row computation.
					item.Selected = row.FaderBandwidth == faderBandwidthTable.MaxFaderBandwidth;
					rowsListView.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Gets the configuration chosen when the dialog closed with OK.
		/// </summary>
		public FaderBandwidthTable.FaderBandwidthRow SelectedRow
		{
			get { return selectedRow; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.basebandFormatLabel = new System.Windows.Forms.Label();
			this.basebandFormatTextBox = new System.Windows.Forms.TextBox();
			this.occupiedBandwidthLabel = new System.Windows.Forms.Label();
			this.occupiedBandwidthNumericControl = new Forms.FrequencyNumericEntryControl();
			this.rowsListView = new System.Windows.Forms.ListView();
			this.pathsColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.bandwidthColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// basebandFormatLabel
			// 
			this.basebandFormatLabel.Location = new System.Drawing.Point(8, 8);
			this.basebandFormatLabel.Name = "basebandFormatLabel";
			this.basebandFormatLabel.Size = new System.Drawing.Size(152, 20);
			this.basebandFormatLabel.Text = "Baseband Format";
			this.basebandFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// basebandFormatTextBox
			// 
			this.basebandFormatTextBox.Location = new System.Drawing.Point(160, 8);
			this.basebandFormatTextBox.Name = "basebandFormatTextBox";
			this.basebandFormatTextBox.ReadOnly = true;
			this.basebandFormatTextBox.Size = new System.Drawing.Size(100, 20);
			this.basebandFormatTextBox.TabIndex = 0;
			// 
			// occupiedBandwidthLabel
			// 
			this.occupiedBandwidthLabel.Location = new System.Drawing.Point(8, 32);
			this.occupiedBandwidthLabel.Name = "occupiedBandwidthLabel";
			this.occupiedBandwidthLabel.Size = new System.Drawing.Size(152, 20);
			this.occupiedBandwidthLabel.Text = "Occupied Bandwidth";
			this.occupiedBandwidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// occupiedBandwidthNumericControl
			// 
			this.occupiedBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.occupiedBandwidthNumericControl.DecimalPlaces = 6;
			this.occupiedBandwidthNumericControl.Location = new System.Drawing.Point(160, 32);
			this.occupiedBandwidthNumericControl.Maximum = new decimal(100000000);
			this.occupiedBandwidthNumericControl.Minimum = new decimal(0);
			this.occupiedBandwidthNumericControl.Name = "occupiedBandwidthNumericControl";
			this.occupiedBandwidthNumericControl.ShowTrailingZeros = false;
			this.occupiedBandwidthNumericControl.Size = new System.Drawing.Size(100, 20);
			this.occupiedBandwidthNumericControl.TabIndex = 1;
			// 
			// rowsListView
			// 
			this.rowsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.pathsColumnHeader,
				this.bandwidthColumnHeader});
			this.rowsListView.FullRowSelect = true;
			this.rowsListView.HideSelection = false;
			this.rowsListView.Location = new System.Drawing.Point(8, 64);
			this.rowsListView.MultiSelect = false;
			this.rowsListView.Name = "rowsListView";
			this.rowsListView.Size = new System.Drawing.Size(328, 120);
			this.rowsListView.TabIndex = 2;
			this.rowsListView.View = System.Windows.Forms.View.Details;
			this.rowsListView.DoubleClick += new System.EventHandler(this.okButton_Click);
			// 
			// pathsColumnHeader
			// 
			this.pathsColumnHeader.Text = "Max Paths";
			this.pathsColumnHeader.Width = 120;
			// 
			// bandwidthColumnHeader
			// 
			this.bandwidthColumnHeader.Text = "Max Fader Bandwidth";
			this.bandwidthColumnHeader.Width = 180;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(176, 192);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(260, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// PathsBandwidthDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(344, 225);
			this.Controls.Add(this.basebandFormatLabel);
			this.Controls.Add(this.basebandFormatTextBox);
			this.Controls.Add(this.occupiedBandwidthLabel);
			this.Controls.Add(this.occupiedBandwidthNumericControl);
			this.Controls.Add(this.rowsListView);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PathsBandwidthDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Paths - Bandwidth Config";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// A configuration narrower than the occupied bandwidth is only a warning, as in the fader
		/// bandwidth dialog.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// With MultiSelect off, exactly one row must be selected; with none, OK and
			// double-click leave the dialog open.
			if (rowsListView.SelectedItems.Count != 1) return;
			FaderBandwidthTable.FaderBandwidthRow row = (FaderBandwidthTable.FaderBandwidthRow)rowsListView.SelectedItems[0].Tag;

			// A narrower row only triggers a warning; choosing OK in the message box goes on to
			// accept it.
			if (row.FaderBandwidth < this.OccupiedBandwidth)
			{
				string msg = "Max Fader Bandwidth is less than the Occupied Bandwidth.\r\nSome of the signal energy may be lost.\r\n\r\nClick OK to continue.";
				DialogResult r = MessageBox.Show(this, msg, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (r == DialogResult.Cancel)
					return;
			}

			// selectedRow is set only when a row is accepted, so after Cancel it keeps its
			// previous value.
			this.selectedRow = row;
			this.DialogResult = DialogResult.OK;
		}
	}
}
