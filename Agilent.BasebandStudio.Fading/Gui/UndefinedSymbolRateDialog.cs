/*
 * A modal dialog that shows the current baseband format read-only and lets the user enter a symbol
 * rate times carrier count and an occupied bandwidth. The caller fills the three properties,
 * optionally sets FaderBandwidth, and shows the form. The OK handler checks the pair and, when it
 * accepts them, sets DialogResult to OK, which closes the modal form. The caller then reads
 * SymbolRate and OccupiedBandwidth back from the numeric controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class UndefinedSymbolRateDialog : Form
	{
		public string BasebandFormat
		{
			get
			{
				return basebandFormatTextBox.Text;
			}
			set
			{
				basebandFormatTextBox.Text = value;
			}
		}

		/// <summary>
		/// Holds -1 until a caller assigns it; the OK handler treats -1 as unknown and skips its
		/// fader-bandwidth warning.
		/// </summary>
		public double FaderBandwidth
		{
			get
			{
				return faderBandwidth;
			}
			set
			{
				faderBandwidth = value;
			}
		}

		public double SymbolRate
		{
			get
			{
				return (double) symbolRateNumericControl.Value;
			}
			set
			{
				// Values below zero or above 50e6 are rejected before the cast to decimal reaches
				// the control.
				if (value < 0 || value > 50E6)
				{
					string message = "Symbol rate X number of carriers must be between 0" +
						" and 50 MHz.";
					throw new ArgumentOutOfRangeException("SymbolRate",
						value, message);
				}
				symbolRateNumericControl.Value = (decimal) value;
			}
		}

		public double OccupiedBandwidth
		{
			get
			{
				return (double) occupiedBandwidthNumericControl.Value;
			}
			set
			{
				if (value < 0 || value > 100E6)
				{
					string message = "Occupied bandwidth must be between 0 and 100 " +
						"MHz.";
					throw new ArgumentOutOfRangeException("OccupiedBandwidth",
						value, message);
				}
				occupiedBandwidthNumericControl.Value = (decimal) value;
			}
		}

		private Label instructionsLabel;
		private Label basebandFormatLabel;
		private TextBox basebandFormatTextBox;
		private Label occupiedBandwidthLabel;
		private Label symbolRateLabel;
		private FrequencyNumericEntryControl symbolRateNumericControl;
		private FrequencyNumericEntryControl occupiedBandwidthNumericControl;
		private Button okButton;
		private Label instructions1Label;
		private ToolTip toolTip;

		private double faderBandwidth = -1;
		private IContainer components;

		public UndefinedSymbolRateDialog()
		{
			InitializeComponent();

			// The limits from Channel replace the minimum of 1 and maximum of 100000000 set in
			// InitializeComponent.
			symbolRateNumericControl.Minimum = (decimal) Channel.MinSymbolRate;
			symbolRateNumericControl.Maximum = (decimal) Channel.MaxSymbolRate;

			occupiedBandwidthNumericControl.Minimum =
				(decimal) Channel.MinOccupiedBandwidth;
			occupiedBandwidthNumericControl.Maximum =
				(decimal) Channel.MaxOccupiedBandwidth;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.basebandFormatTextBox = new System.Windows.Forms.TextBox();
			this.basebandFormatLabel = new System.Windows.Forms.Label();
			this.instructionsLabel = new System.Windows.Forms.Label();
			this.occupiedBandwidthLabel = new System.Windows.Forms.Label();
			this.symbolRateLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.symbolRateNumericControl = new Agilent.BasebandStudio.Forms.FrequencyNumericEntryControl();
			this.occupiedBandwidthNumericControl = new Agilent.BasebandStudio.Forms.FrequencyNumericEntryControl();
			this.instructions1Label = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// basebandFormatTextBox
			// 
			this.basebandFormatTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.basebandFormatTextBox.Location = new System.Drawing.Point(144, 88);
			this.basebandFormatTextBox.Multiline = true;
			this.basebandFormatTextBox.Name = "basebandFormatTextBox";
			this.basebandFormatTextBox.ReadOnly = true;
			this.basebandFormatTextBox.Size = new System.Drawing.Size(224, 56);
			this.basebandFormatTextBox.TabIndex = 5;
			this.basebandFormatTextBox.TabStop = false;
			this.basebandFormatTextBox.Text = "<baseband format>";
			this.basebandFormatTextBox.WordWrap = false;
			// 
			// basebandFormatLabel
			// 
			this.basebandFormatLabel.Location = new System.Drawing.Point(32, 88);
			this.basebandFormatLabel.Name = "basebandFormatLabel";
			this.basebandFormatLabel.Size = new System.Drawing.Size(112, 23);
			this.basebandFormatLabel.TabIndex = 4;
			this.basebandFormatLabel.Text = "Baseband Format";
			// 
			// instructionsLabel
			// 
			this.instructionsLabel.Location = new System.Drawing.Point(16, 16);
			this.instructionsLabel.Name = "instructionsLabel";
			this.instructionsLabel.Size = new System.Drawing.Size(350, 32);
			this.instructionsLabel.TabIndex = 3;
			this.instructionsLabel.Text = @"The Symbol Rate X # of Carriers and/or Occupied Bandwidth is undefined for the current Baseband Format.";
			// 
			// occupiedBandwidthLabel
			// 
			this.occupiedBandwidthLabel.Location = new System.Drawing.Point(32, 168);
			this.occupiedBandwidthLabel.Name = "occupiedBandwidthLabel";
			this.occupiedBandwidthLabel.Size = new System.Drawing.Size(112, 23);
			this.occupiedBandwidthLabel.TabIndex = 7;
			this.occupiedBandwidthLabel.Text = "Occupied Bandwidth";
			this.toolTip.SetToolTip(this.occupiedBandwidthLabel, "The total bandwidth required to carry the energy of the filtered modulated symbols" +
				" in the unfaded signal.");
			// 
			// symbolRateLabel
			// 
			this.symbolRateLabel.Location = new System.Drawing.Point(32, 144);
			this.symbolRateLabel.Name = "symbolRateLabel";
			this.symbolRateLabel.Size = new System.Drawing.Size(136, 23);
			this.symbolRateLabel.TabIndex = 6;
			this.symbolRateLabel.Text = "Symbol rate x # of carriers";
			this.toolTip.SetToolTip(this.symbolRateLabel, "Defines the bandwidth over which the noise power spectral density is considered f" +
				"or C/N.");
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(298, 218);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// symbolRateNumericControl
			// 
			this.symbolRateNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.symbolRateNumericControl.DecimalPlaces = 6;
			this.symbolRateNumericControl.Location = new System.Drawing.Point(168, 144);
			this.symbolRateNumericControl.Maximum = new System.Decimal(new int[] {
																						 100000000,
																						 0,
																						 0,
																						 0});
			this.symbolRateNumericControl.Minimum = new System.Decimal(new int[] {
																					 1,
																					 0,
																					 0,
																					 0});
			this.symbolRateNumericControl.Name = "symbolRateNumericControl";
			this.symbolRateNumericControl.ReadOnly = false;
			this.symbolRateNumericControl.ShowTrailingZeros = false;
			this.symbolRateNumericControl.Size = new System.Drawing.Size(100, 20);
			this.symbolRateNumericControl.TabIndex = 0;
			this.symbolRateNumericControl.Value = new System.Decimal(new int[] {
																				   20000000,
																				   0,
																				   0,
																				   0});
			// 
			// occupiedBandwidthNumericControl
			// 
			this.occupiedBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.occupiedBandwidthNumericControl.DecimalPlaces = 6;
			this.occupiedBandwidthNumericControl.Location = new System.Drawing.Point(168, 168);
			this.occupiedBandwidthNumericControl.Maximum = new System.Decimal(new int[] {
																							100000000,
																							0,
																							0,
																							0});
			this.occupiedBandwidthNumericControl.Minimum = new System.Decimal(new int[] {
																							1,
																							0,
																							0,
																							0});
			this.occupiedBandwidthNumericControl.Name = "occupiedBandwidthNumericControl";
			this.occupiedBandwidthNumericControl.ReadOnly = false;
			this.occupiedBandwidthNumericControl.ShowTrailingZeros = false;
			this.occupiedBandwidthNumericControl.Size = new System.Drawing.Size(100, 20);
			this.occupiedBandwidthNumericControl.TabIndex = 1;
			this.occupiedBandwidthNumericControl.Value = new System.Decimal(new int[] {
																						  30000000,
																						  0,
																						  0,
																						  0});
			// 
			// instructions1Label
			// 
			this.instructions1Label.Location = new System.Drawing.Point(16, 64);
			this.instructions1Label.Name = "instructions1Label";
			this.instructions1Label.Size = new System.Drawing.Size(352, 23);
			this.instructions1Label.TabIndex = 8;
			this.instructions1Label.Text = "Please enter or correct the values below and click OK.";
			// 
			// UndefinedSymbolRateDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(378, 247);
			this.ControlBox = false;
			this.Controls.Add(this.instructions1Label);
			this.Controls.Add(this.occupiedBandwidthNumericControl);
			this.Controls.Add(this.symbolRateNumericControl);
			this.Controls.Add(this.basebandFormatTextBox);
			this.Controls.Add(this.basebandFormatLabel);
			this.Controls.Add(this.instructionsLabel);
			this.Controls.Add(this.occupiedBandwidthLabel);
			this.Controls.Add(this.symbolRateLabel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UndefinedSymbolRateDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Undefined Symbol Rate X # of Carriers";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void okButton_Click(object sender, EventArgs e)
		{
			// Check that the occupied bandwidth >= symbol rate.
			if (OccupiedBandwidth < SymbolRate)
			{
				string msg = "The Occupied Bandwidth must be greater than or equal" +
					" to the Symbol Rate.";
				MessageBox.Show(this, msg, "Error", MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			// Warn the user if the occupied bandwidth is greater than the fader
			// bandwidth.
			if (FaderBandwidth != -1 && OccupiedBandwidth > FaderBandwidth)
			{
				string msg = "The Occupied Bandwidth you entered is greater than" +
					" the current Fader Bandwidth.\r\nDistortion and aliasing may" +
					" occur.\r\n\r\n" +
					"Click OK to continue and then select Fader Bandwidth or" +
					" Paths-Bandwidth to increase the Fader Bandwidth.";

				DialogResult result = MessageBox.Show(this, msg, "Warning",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (DialogResult.Cancel == result)
				{
					return;
				}
			}

			DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
