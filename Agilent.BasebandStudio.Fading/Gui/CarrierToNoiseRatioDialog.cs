/*
 * A modal dialog that edits a channel's carrier-to-noise ratio together with the AWGN quantity to
 * hold constant while it changes. Assigning Channel fills the title, ratio and remembered
 * constraint from that channel. OK and Apply both run Apply, which writes the ratio with the
 * checked constraint, retries with a suggested value when the channel rejects it, reads back what
 * the channel holds, saves the constraint and raises SettingsApplied. OK closes the dialog only
 * when Apply succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.Fading;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class CarrierToNoiseRatioDialog : Form
	{
		#region Controls

		private Label carrierToNoiseRatioLabel;
		private Agilent.BasebandStudio.Forms.NumericEntryControl carrierToNoiseRatioNumericControl;
		private GroupBox awgnConstraintGroupBox;
		private RadioButton carrierPowerRadioButton;
		private RadioButton noisePowerRadioButton;
		private RadioButton carrierPowerPlusNoisePowerRadioButton;
		private Button okButton;
		private Button cancelButton;
		private Button applyButton;

		#endregion Controls

		#region Fields

		private Channel channel;
		/// <summary>
		/// Key under which the chosen constraint is kept in each channel's ExtendedProperties,
		/// built from the dialog's full type name.
		/// </summary>
		private readonly string ConstraintKey;

		#endregion Fields

		#region Properties

		public Channel Channel
		{
			get { return channel;  }
			set
			{
				channel = value;
				// Reloading depends on the radio button tags, which the constructor sets before
				// any Channel can be assigned.
				InitializeDialogFromChannel();
			}
		}

		private AwgnConstraint Constraint
		{
			get
			{
				// -1 is a sentinel for "no button checked", which Apply rejects; if several were
				// checked, the last one in the group's Controls order wins.
				AwgnConstraint constraint = (AwgnConstraint)(-1);
				foreach (Control control in awgnConstraintGroupBox.Controls)
				{
					if (control is RadioButton)
					{
						RadioButton radioButton = (RadioButton)control;
						if (radioButton.Checked)
						{
							constraint = (AwgnConstraint)radioButton.Tag;
						}
					}

				}

				return constraint;

			}
			set
			{
				foreach (Control control in awgnConstraintGroupBox.Controls)
				{
					if (control is RadioButton)
					{
						RadioButton radioButton = (RadioButton)control;
						// Every button is cleared first, so a value matching no tag leaves all
						// unchecked and the getter then returns -1.
						radioButton.Checked = false;
						if (value == (AwgnConstraint)radioButton.Tag)
						{
							radioButton.Checked = true;
						}
					}

				}
			}
		}

		private double CarrierToNoiseRatio
		{
			get { return (double)carrierToNoiseRatioNumericControl.Value; }
			set { carrierToNoiseRatioNumericControl.Value = (decimal)value; }
		}

		#endregion Properties

		#region Events

		/// <summary>
		/// Occurs after new settings are applied
		/// </summary>
		public EventHandler SettingsApplied;

		#endregion

		#region Construction and Destruction

		public CarrierToNoiseRatioDialog()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Set the range of numeric controls
			carrierToNoiseRatioNumericControl.Minimum = (decimal)Channel.MinCarrierToNoiseRatio;
			// Replaces the designer's placeholder range with the channel's static limits.
			carrierToNoiseRatioNumericControl.Maximum = (decimal)Channel.MaxCarrierToNoiseRatio;

			// Set properties
			ConstraintKey = this.GetType().FullName + ".Constraint";

			// Set tags on controls
			carrierPowerRadioButton.Tag = AwgnConstraint.CarrierPower;
			noisePowerRadioButton.Tag = AwgnConstraint.NoisePower;
			carrierPowerPlusNoisePowerRadioButton.Tag = AwgnConstraint.CarrierPowerPlusNoisePower;

		}

		#endregion Construction and Destruction

		#region Container Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.Container components = null;

		#endregion Container Disposal

		private void InitializeDialogFromChannel()
		{
            // Set the dialog's title
            if (this.Channel != null)
            {
                int channelIndex;
                if (this.Channel.FadingSimulation != null)
                {
                    // Converts the zero-based position to a one-based label, so the first channel
                    // shows "Ch 1".
                    channelIndex = this.Channel.FadingSimulation.Channels.IndexOf(this.Channel) + 1;
                    this.Text = String.Format("Set Carrier to Noise Ratio - Ch {0}", channelIndex);
                }
                else
                {
                    this.Text = String.Format("Set Carrier to Noise Ratio - Ch {0}", "?");
                }
            }
            else
            {
                this.Text = String.Format("Set Carrier to Noise Ratio - Ch {0}", "(null)");
                // Without a channel the controls keep their designer defaults: 0 dB and C+N.
                return;
            } // if

			// Set the value from the channel
			this.CarrierToNoiseRatio = Channel.GetCarrierToNoiseRatio();

			// Load the constraint from extended properties
			object constraint = Channel.ExtendedProperties[ConstraintKey];
			// Skips stale or unknown stored values, leaving the current radio selection unchanged.
			if ((constraint != null) && Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				this.Constraint = (AwgnConstraint)constraint;
			}
		}

		#region Event Handlers

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Commit the value
			if (Apply())
			{
				// When Apply fails, no DialogResult is set, so the dialog stays open.
				DialogResult = DialogResult.OK;
			}
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void applyButton_Click(object sender, System.EventArgs e)
		{
			// Commit the value
			Apply();
		}

		#endregion Event Handlers

		private bool Apply()
		{
			// Validate the selection
			if (this.Constraint == (AwgnConstraint)(-1))
			{
				MessageBox.Show(this, "AWGN constraint is not selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Clip the value, if necessary
			bool wasClipped = false;
			try
			{
				Channel.SetCarrierToNoiseRatio(this.CarrierToNoiseRatio, this.Constraint);
			}
			catch (ParameterOutOfRangeException ex)
			{
				// An out-of-range error without a suggestion is swallowed, nothing is set, and the
				// read-back below shows the channel's unchanged value.
				if (ex.HasSuggestedValue)
				{
					Channel.SetCarrierToNoiseRatio((double)ex.SuggestedValue, this.Constraint);
					wasClipped = true;
				}
			} // try / catch

			// Display the value set by the instrument
			this.CarrierToNoiseRatio = Channel.GetCarrierToNoiseRatio();

			// Save the constraint in extended properties
			Channel.ExtendedProperties[ConstraintKey] = (int)Constraint;

			// Raise the event
			if (SettingsApplied != null)
			{
				// Listeners are told before the clip message box blocks.
				SettingsApplied( this, EventArgs.Empty );
			}

			// Display a message box if we clipped the value
			if (wasClipped)
			{
				// The control's Text carries two decimal places and the dB unit, for example
				// "Value clipped to 40.00 dB".
				string message = String.Format("Value clipped to {0}.", this.carrierToNoiseRatioNumericControl.Text);
				MessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			} // if

			return true;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The Minimum and Maximum set here are overwritten in the constructor; C+N starts checked,
		/// and Cancel is the form's CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.awgnConstraintGroupBox = new System.Windows.Forms.GroupBox();
			this.carrierPowerRadioButton = new System.Windows.Forms.RadioButton();
			this.noisePowerRadioButton = new System.Windows.Forms.RadioButton();
			this.carrierPowerPlusNoisePowerRadioButton = new System.Windows.Forms.RadioButton();
			this.carrierToNoiseRatioLabel = new System.Windows.Forms.Label();
			this.applyButton = new System.Windows.Forms.Button();
			this.carrierToNoiseRatioNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.awgnConstraintGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(208, 144);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.okButton.Location = new System.Drawing.Point(128, 144);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// awgnConstraintGroupBox
			// 
			this.awgnConstraintGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.carrierPowerRadioButton,
																								 this.noisePowerRadioButton,
																								 this.carrierPowerPlusNoisePowerRadioButton});
			this.awgnConstraintGroupBox.Location = new System.Drawing.Point(16, 56);
			this.awgnConstraintGroupBox.Name = "awgnConstraintGroupBox";
			this.awgnConstraintGroupBox.Size = new System.Drawing.Size(336, 72);
			this.awgnConstraintGroupBox.TabIndex = 1;
			this.awgnConstraintGroupBox.TabStop = false;
			this.awgnConstraintGroupBox.Text = "When setting C/N from this dialog, hold the following selection constant:";
			// 
			// carrierPowerRadioButton
			// 
			this.carrierPowerRadioButton.Location = new System.Drawing.Point(48, 40);
			this.carrierPowerRadioButton.Name = "carrierPowerRadioButton";
			this.carrierPowerRadioButton.Size = new System.Drawing.Size(64, 24);
			this.carrierPowerRadioButton.TabIndex = 0;
			this.carrierPowerRadioButton.Text = "C";
			// 
			// noisePowerRadioButton
			// 
			this.noisePowerRadioButton.Location = new System.Drawing.Point(136, 40);
			this.noisePowerRadioButton.Name = "noisePowerRadioButton";
			this.noisePowerRadioButton.Size = new System.Drawing.Size(64, 24);
			this.noisePowerRadioButton.TabIndex = 1;
			this.noisePowerRadioButton.Text = "N";
			// 
			// carrierPowerPlusNoisePowerRadioButton
			// 
			this.carrierPowerPlusNoisePowerRadioButton.Checked = true;
			this.carrierPowerPlusNoisePowerRadioButton.Location = new System.Drawing.Point(232, 40);
			this.carrierPowerPlusNoisePowerRadioButton.Name = "carrierPowerPlusNoisePowerRadioButton";
			this.carrierPowerPlusNoisePowerRadioButton.Size = new System.Drawing.Size(64, 24);
			this.carrierPowerPlusNoisePowerRadioButton.TabIndex = 2;
			this.carrierPowerPlusNoisePowerRadioButton.TabStop = true;
			this.carrierPowerPlusNoisePowerRadioButton.Text = "C+N";
			// 
			// carrierToNoiseRatioLabel
			// 
			this.carrierToNoiseRatioLabel.Location = new System.Drawing.Point(16, 24);
			this.carrierToNoiseRatioLabel.Name = "carrierToNoiseRatioLabel";
			this.carrierToNoiseRatioLabel.Size = new System.Drawing.Size(144, 20);
			this.carrierToNoiseRatioLabel.TabIndex = 6;
			this.carrierToNoiseRatioLabel.Text = "Carrier to Noise Ratio (C/N)";
			this.carrierToNoiseRatioLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// applyButton
			// 
			this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.applyButton.Location = new System.Drawing.Point(288, 144);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(72, 23);
			this.applyButton.TabIndex = 5;
			this.applyButton.Text = "Apply";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// carrierToNoiseRatioNumericControl
			// 
			this.carrierToNoiseRatioNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.carrierToNoiseRatioNumericControl.DecimalPlaces = 2;
			this.carrierToNoiseRatioNumericControl.Location = new System.Drawing.Point(160, 24);
			this.carrierToNoiseRatioNumericControl.Maximum = new System.Decimal(new int[] {
																							  -1,
																							  -1,
																							  -1,
																							  0});
			this.carrierToNoiseRatioNumericControl.Minimum = new System.Decimal(new int[] {
																							  -1,
																							  -1,
																							  -1,
																							  -2147483648});
			this.carrierToNoiseRatioNumericControl.Name = "carrierToNoiseRatioNumericControl";
			this.carrierToNoiseRatioNumericControl.ReadOnly = false;
			this.carrierToNoiseRatioNumericControl.ShowTrailingZeros = true;
			this.carrierToNoiseRatioNumericControl.Size = new System.Drawing.Size(100, 20);
			this.carrierToNoiseRatioNumericControl.TabIndex = 7;
			this.carrierToNoiseRatioNumericControl.Unit = "dB";
			this.carrierToNoiseRatioNumericControl.Value = new System.Decimal(new int[] {
																							0,
																							0,
																							0,
																							0});
			// 
			// CarrierToNoiseRatioDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(370, 175);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.carrierToNoiseRatioNumericControl,
																		  this.applyButton,
																		  this.carrierToNoiseRatioLabel,
																		  this.awgnConstraintGroupBox,
																		  this.okButton,
																		  this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CarrierToNoiseRatioDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Carrier to Noise Ratio - Ch (null)";
			this.awgnConstraintGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
