/*
 * A modal dialog for editing one Channel's fader bandwidth, working through a
 * Channel.FaderBandwidthCalculation made from that channel. Assigning Channel loads the
 * calculation's values into the entry controls. Each edit writes its value back into the
 * calculation and refreshes the read-only resulting fader bandwidth. OK checks the values and
 * calls Apply before closing. Cancel closes without Apply, so the channel keeps its earlier
 * settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class FaderBandwidthDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox targetValuesGroupBox;
		private System.Windows.Forms.RadioButton autoRadioButton;
		private Forms.FrequencyNumericEntryControl autoFaderBandwidthNumericControl;
		private System.Windows.Forms.RadioButton manualRadioButton;
		private Forms.FrequencyNumericEntryControl manualFaderBandwidthNumericControl;
		private System.Windows.Forms.Label symbolRateLabel;
		private Forms.FrequencyNumericEntryControl symbolRateNumericControl;
		private System.Windows.Forms.Label occupiedBandwidthLabel;
		private Forms.FrequencyNumericEntryControl occupiedBandwidthNumericControl;
		private System.Windows.Forms.Label faderBandwidthLabel;
		private Forms.FrequencyNumericEntryControl faderBandwidthNumericControl;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		private Channel channel;
		/// <summary>
		/// Working copy of the channel's settings. It is null while Channel is null, and each
		/// handler below uses it without a null check.
		/// </summary>
		private Channel.FaderBandwidthCalculation faderBWCalculation;

		public Channel Channel
		{
			get { return channel; }
			set 
			{ 
				// Reassigning the same channel does nothing, so edits in the current calculation
				// are kept. A new channel replaces the calculation and drops those edits.
				if (value != channel)
				{
					channel = value;
					UpdateFromChannel();
				}
			}
		}
		
		/// <summary>
		/// The designer makes this entry read-only. Set this to false to let the user type a symbol
		/// rate.
		/// </summary>
		public bool SymbolRateReadOnly 
		{
			get { return symbolRateNumericControl.ReadOnly; }
			set { symbolRateNumericControl.ReadOnly = value; }
		}

		public bool OccupiedBandwidthReadOnly
		{
			get { return occupiedBandwidthNumericControl.ReadOnly; }
			set { occupiedBandwidthNumericControl.ReadOnly = value; }
		}

		public FaderBandwidthDialog()
		{
			InitializeComponent();
			// Channel is still null here, so this disables every control until a channel is
			// assigned.
			UpdateFromChannel();
		}

		private void UpdateFromChannel()
		{
			if (this.Channel == null)
			{
				// Only the form's direct children are disabled. The group box's radio buttons and
				// entries are disabled through the group box itself.
				foreach (Control c in this.Controls)
					c.Enabled = false;

				this.faderBWCalculation = null;
			}
			else
			{
				foreach (Control c in this.Controls)
					c.Enabled = true;

				// The calculation is created before any control is set because setting Checked
				// raises CheckedChanged, and those handlers write into faderBWCalculation.
				this.faderBWCalculation = new Channel.FaderBandwidthCalculation(this.Channel);

				this.autoRadioButton.Checked = this.faderBWCalculation.AutoCalculate;
				this.autoFaderBandwidthNumericControl.Value = (decimal)
					this.faderBWCalculation.AutoFaderBandwidth;

				this.manualRadioButton.Checked = !this.faderBWCalculation.AutoCalculate;
				this.manualFaderBandwidthNumericControl.Value = (decimal)
				    this.faderBWCalculation.ManualFaderBandwidth;

				this.symbolRateNumericControl.Value = (decimal)
					this.faderBWCalculation.SymbolRate;

				this.occupiedBandwidthNumericControl.Value = (decimal)
					this.faderBWCalculation.OccupiedBandwidth;

				this.faderBandwidthNumericControl.Value = (decimal)
					this.faderBWCalculation.FaderBandwidth;

				if (!this.faderBWCalculation.AutoCalculate)
				{
					// In manual mode, focus goes to the manual entry so the user can type at once.
					this.manualFaderBandwidthNumericControl.Select();
				}

				this.Text = "Fader Bandwidth";
				int chanNum = -1;
				if (this.Channel.FadingSimulation != null)
					chanNum = this.Channel.FadingSimulation.Channels.IndexOf(this.Channel)+1;

				// IndexOf returns -1 for a channel not in the list, which gives 0 here and leaves
				// the title without a suffix. A channel at index 0 gives "Fader Bandwidth -
				// Channel 1".
				if (chanNum > 0)
				{
					this.Text += " - Channel " + chanNum.ToString();
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.faderBandwidthNumericControl = new Forms.FrequencyNumericEntryControl();
			this.faderBandwidthLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.targetValuesGroupBox = new System.Windows.Forms.GroupBox();
			this.manualFaderBandwidthNumericControl = new Forms.FrequencyNumericEntryControl();
			this.autoFaderBandwidthNumericControl = new Forms.FrequencyNumericEntryControl();
			this.manualRadioButton = new System.Windows.Forms.RadioButton();
			this.autoRadioButton = new System.Windows.Forms.RadioButton();
			this.occupiedBandwidthLabel = new System.Windows.Forms.Label();
			this.occupiedBandwidthNumericControl = new Forms.FrequencyNumericEntryControl();
			this.symbolRateLabel = new System.Windows.Forms.Label();
			this.symbolRateNumericControl = new Forms.FrequencyNumericEntryControl();
			this.targetValuesGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// faderBandwidthNumericControl
			// 
			this.faderBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.faderBandwidthNumericControl.DecimalPlaces = 6;
			this.faderBandwidthNumericControl.Location = new System.Drawing.Point(160, 160);
			this.faderBandwidthNumericControl.Maximum = new System.Decimal(new int[] {
																						 100000000,
																						 0,
																						 0,
																						 0});
			this.faderBandwidthNumericControl.Minimum = new System.Decimal(new int[] {
																						 0,
																						 0,
																						 0,
																						 0});
			this.faderBandwidthNumericControl.Name = "faderBandwidthNumericControl";
			this.faderBandwidthNumericControl.ReadOnly = true;
			this.faderBandwidthNumericControl.ShowTrailingZeros = false;
			this.faderBandwidthNumericControl.Size = new System.Drawing.Size(100, 20);
			this.faderBandwidthNumericControl.TabIndex = 6;
			this.faderBandwidthNumericControl.Value = new System.Decimal(new int[] {
																					   0,
																					   0,
																					   0,
																					   0});
			// 
			// faderBandwidthLabel
			// 
			this.faderBandwidthLabel.Location = new System.Drawing.Point(0, 160);
			this.faderBandwidthLabel.Name = "faderBandwidthLabel";
			this.faderBandwidthLabel.Size = new System.Drawing.Size(160, 23);
			this.faderBandwidthLabel.TabIndex = 5;
			this.faderBandwidthLabel.Text = "Resulting Fader Bandwidth";
			this.faderBandwidthLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cancelButton.Location = new System.Drawing.Point(260, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.okButton.Location = new System.Drawing.Point(172, 192);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// targetValuesGroupBox
			// 
			this.targetValuesGroupBox.Controls.Add(this.manualFaderBandwidthNumericControl);
			this.targetValuesGroupBox.Controls.Add(this.autoFaderBandwidthNumericControl);
			this.targetValuesGroupBox.Controls.Add(this.manualRadioButton);
			this.targetValuesGroupBox.Controls.Add(this.autoRadioButton);
			this.targetValuesGroupBox.Location = new System.Drawing.Point(8, 8);
			this.targetValuesGroupBox.Name = "targetValuesGroupBox";
			this.targetValuesGroupBox.Size = new System.Drawing.Size(320, 80);
			this.targetValuesGroupBox.TabIndex = 0;
			this.targetValuesGroupBox.TabStop = false;
			this.targetValuesGroupBox.Text = "Target Values";
			// 
			// manualFaderBandwidthNumericControl
			// 
			this.manualFaderBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.manualFaderBandwidthNumericControl.DecimalPlaces = 6;
			this.manualFaderBandwidthNumericControl.Location = new System.Drawing.Point(152, 48);
			this.manualFaderBandwidthNumericControl.Maximum = new System.Decimal(new int[] {
																							   -1,
																							   -1,
																							   -1,
																							   0});
			this.manualFaderBandwidthNumericControl.Minimum = new System.Decimal(new int[] {
																							   0,
																							   0,
																							   0,
																							   0});
			this.manualFaderBandwidthNumericControl.Name = "manualFaderBandwidthNumericControl";
			this.manualFaderBandwidthNumericControl.ReadOnly = true;
			this.manualFaderBandwidthNumericControl.ShowTrailingZeros = false;
			this.manualFaderBandwidthNumericControl.Size = new System.Drawing.Size(100, 20);
			this.manualFaderBandwidthNumericControl.TabIndex = 3;
			this.manualFaderBandwidthNumericControl.Value = new System.Decimal(new int[] {
																							 0,
																							 0,
																							 0,
																							 0});
			this.manualFaderBandwidthNumericControl.ValueChanged += new System.EventHandler(this.manualFaderBandwidthNumericControl_ValueChanged);
			// 
			// autoFaderBandwidthNumericControl
			// 
			this.autoFaderBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.autoFaderBandwidthNumericControl.DecimalPlaces = 6;
			this.autoFaderBandwidthNumericControl.Location = new System.Drawing.Point(152, 24);
			this.autoFaderBandwidthNumericControl.Maximum = new System.Decimal(new int[] {
																							 -1,
																							 -1,
																							 -1,
																							 0});
			this.autoFaderBandwidthNumericControl.Minimum = new System.Decimal(new int[] {
																							 0,
																							 0,
																							 0,
																							 0});
			this.autoFaderBandwidthNumericControl.Name = "autoFaderBandwidthNumericControl";
			this.autoFaderBandwidthNumericControl.ReadOnly = true;
			this.autoFaderBandwidthNumericControl.ShowTrailingZeros = false;
			this.autoFaderBandwidthNumericControl.Size = new System.Drawing.Size(100, 20);
			this.autoFaderBandwidthNumericControl.TabIndex = 1;
			this.autoFaderBandwidthNumericControl.Value = new System.Decimal(new int[] {
																						   0,
																						   0,
																						   0,
																						   0});
			// 
			// manualRadioButton
			// 
			this.manualRadioButton.Location = new System.Drawing.Point(80, 48);
			this.manualRadioButton.Name = "manualRadioButton";
			this.manualRadioButton.Size = new System.Drawing.Size(72, 24);
			this.manualRadioButton.TabIndex = 2;
			this.manualRadioButton.Text = "Manual";
			this.manualRadioButton.CheckedChanged += new System.EventHandler(this.manualRadioButton_CheckedChanged);
			// 
			// autoRadioButton
			// 
			this.autoRadioButton.Checked = true;
			this.autoRadioButton.Location = new System.Drawing.Point(80, 24);
			this.autoRadioButton.Name = "autoRadioButton";
			this.autoRadioButton.Size = new System.Drawing.Size(72, 24);
			this.autoRadioButton.TabIndex = 0;
			this.autoRadioButton.TabStop = true;
			this.autoRadioButton.Text = "Auto";
			this.autoRadioButton.CheckedChanged += new System.EventHandler(this.autoRadioButton_CheckedChanged);
			// 
			// occupiedBandwidthLabel
			// 
			this.occupiedBandwidthLabel.Location = new System.Drawing.Point(0, 120);
			this.occupiedBandwidthLabel.Name = "occupiedBandwidthLabel";
			this.occupiedBandwidthLabel.Size = new System.Drawing.Size(160, 23);
			this.occupiedBandwidthLabel.TabIndex = 3;
			this.occupiedBandwidthLabel.Text = "Occupied Bandwidth";
			this.occupiedBandwidthLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// occupiedBandwidthNumericControl
			// 
			this.occupiedBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.occupiedBandwidthNumericControl.DecimalPlaces = 6;
			this.occupiedBandwidthNumericControl.Location = new System.Drawing.Point(160, 120);
			this.occupiedBandwidthNumericControl.Maximum = new System.Decimal(new int[] {
																							100000000,
																							0,
																							0,
																							0});
			this.occupiedBandwidthNumericControl.Minimum = new System.Decimal(new int[] {
																							0,
																							0,
																							0,
																							0});
			this.occupiedBandwidthNumericControl.Name = "occupiedBandwidthNumericControl";
			this.occupiedBandwidthNumericControl.ReadOnly = true;
			this.occupiedBandwidthNumericControl.ShowTrailingZeros = false;
			this.occupiedBandwidthNumericControl.Size = new System.Drawing.Size(100, 20);
			this.occupiedBandwidthNumericControl.TabIndex = 4;
			this.occupiedBandwidthNumericControl.Value = new System.Decimal(new int[] {
																						  0,
																						  0,
																						  0,
																						  0});
			this.occupiedBandwidthNumericControl.ValueChanged += new System.EventHandler(this.occupiedBandwidthNumericControl_ValueChanged);
			// 
			// symbolRateLabel
			// 
			this.symbolRateLabel.Location = new System.Drawing.Point(0, 96);
			this.symbolRateLabel.Name = "symbolRateLabel";
			this.symbolRateLabel.Size = new System.Drawing.Size(160, 23);
			this.symbolRateLabel.TabIndex = 1;
			this.symbolRateLabel.Text = "Symbol Rate x # carriers";
			this.symbolRateLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// symbolRateNumericControl
			// 
			this.symbolRateNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.symbolRateNumericControl.DecimalPlaces = 6;
			this.symbolRateNumericControl.Location = new System.Drawing.Point(160, 96);
			this.symbolRateNumericControl.Maximum = new System.Decimal(new int[] {
																					 100000000,
																					 0,
																					 0,
																					 0});
			this.symbolRateNumericControl.Minimum = new System.Decimal(new int[] {
																					 0,
																					 0,
																					 0,
																					 0});
			this.symbolRateNumericControl.Name = "symbolRateNumericControl";
			this.symbolRateNumericControl.ReadOnly = true;
			this.symbolRateNumericControl.ShowTrailingZeros = false;
			this.symbolRateNumericControl.Size = new System.Drawing.Size(100, 20);
			this.symbolRateNumericControl.TabIndex = 2;
			this.symbolRateNumericControl.Value = new System.Decimal(new int[] {
																				   0,
																				   0,
																				   0,
																				   0});
			this.symbolRateNumericControl.ValueChanged += new System.EventHandler(this.symbolRateNumericControl_ValueChanged);
			// 
			// FaderBandwidthDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 225);
			this.Controls.Add(this.symbolRateLabel);
			this.Controls.Add(this.symbolRateNumericControl);
			this.Controls.Add(this.occupiedBandwidthLabel);
			this.Controls.Add(this.occupiedBandwidthNumericControl);
			this.Controls.Add(this.targetValuesGroupBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.faderBandwidthLabel);
			this.Controls.Add(this.faderBandwidthNumericControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FaderBandwidthDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Fader Bandwidth - Channel 1";
			this.targetValuesGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void autoRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.faderBWCalculation.AutoCalculate = this.autoRadioButton.Checked;
			this.faderBandwidthNumericControl.Value = (decimal)
				this.faderBWCalculation.FaderBandwidth;
		}

		/// <summary>
		/// Switching mode raises this event and the auto button's event, and both set the same
		/// AutoCalculate value. Only this handler unlocks the manual entry.
		/// </summary>
		private void manualRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.faderBWCalculation.AutoCalculate = !this.manualRadioButton.Checked;
			this.manualFaderBandwidthNumericControl.ReadOnly = !this.manualRadioButton.Checked;
			this.faderBandwidthNumericControl.Value = (decimal)
				this.faderBWCalculation.FaderBandwidth;
		}

		private void manualFaderBandwidthNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			this.faderBWCalculation.ManualFaderBandwidth = (double)
				this.manualFaderBandwidthNumericControl.Value;
			this.faderBandwidthNumericControl.Value = (decimal)
				this.faderBWCalculation.FaderBandwidth;
		}

		private void symbolRateNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			this.faderBWCalculation.SymbolRate = (double)this.symbolRateNumericControl.Value;
			this.faderBandwidthNumericControl.Value = (decimal)
				this.faderBWCalculation.FaderBandwidth;
		}
		
		private void occupiedBandwidthNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			this.faderBWCalculation.OccupiedBandwidth = (double)
				this.occupiedBandwidthNumericControl.Value;
			this.faderBandwidthNumericControl.Value = (decimal)
				this.faderBWCalculation.FaderBandwidth;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			double symbolRate = this.faderBWCalculation.SymbolRate;
			double occupiedBW = this.faderBWCalculation.OccupiedBandwidth;
			double faderBW = this.faderBWCalculation.FaderBandwidth;

			// This is a hard error and the dialog stays open. For example, a symbol rate of 1e6
			// with an occupied bandwidth of 0.9e6 is rejected.
			if (occupiedBW < symbolRate)
			{
				string msg = "The Occupied Bandwidth must be greater than or equal to the Symbol Rate.";
				MessageBox.Show(this,msg,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			// This is only a warning. With an occupied bandwidth of 1.2e6 and a fader bandwidth of
			// 1e6, OK goes on to Apply and Cancel keeps the dialog open.
			if (faderBW < occupiedBW)
			{
				string msg = "Fader Bandwidth is less than the Occupied Bandwidth.\r\nSome of the signal energy may be lost.\r\n\r\nClick OK to continue.";
				DialogResult r = MessageBox.Show(this,msg,"Warning",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
				if (r == DialogResult.Cancel)
					return;
			}

			this.faderBWCalculation.Apply();

			// Setting DialogResult on a modal form closes it. The Apply call above is the only
			// place the channel is changed.
			this.DialogResult = DialogResult.OK;
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
