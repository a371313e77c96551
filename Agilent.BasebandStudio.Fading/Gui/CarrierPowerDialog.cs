/*
 * A modal dialog that sets a Channel's carrier power while holding one AWGN quantity constant: N,
 * C/N or C+N, chosen by radio buttons. Assigning Channel fills the title, the power value, the
 * constraint saved earlier in the channel's ExtendedProperties, and the visibility of the offset
 * label. Both OK and Apply run Apply. It checks that a constraint is selected and calls
 * SetCarrierPower, retrying with the suggested value when the power is out of range. It then shows
 * the power the channel now holds, saves the constraint and raises SettingsApplied. OK closes the
 * dialog only when Apply succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class CarrierPowerDialog : System.Windows.Forms.Form
	{
        #region Control Members
        private System.Windows.Forms.Label carrierPowerLabel;
        private Agilent.BasebandStudio.Forms.NumericEntryControl carrierPowerNumericControl;
        private System.Windows.Forms.Label powerOffsetLabel;
        private System.Windows.Forms.GroupBox awgnConstraintGroupBox;
        private System.Windows.Forms.RadioButton noisePowerRadioButton;
        private System.Windows.Forms.RadioButton carrierToNoiseRatioRadioButton;
        private System.Windows.Forms.RadioButton carrierPowerPlusNoisePowerRadioButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button applyButton;
        #endregion

        #region Other Members

        /// <summary>
        /// Apply dereferences this, so it must be set before OK or Apply is clicked.
        /// </summary>
        private Channel channel;

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        // ExtendedProperties key name for AWGN constraint
        private readonly string ConstraintKey;
        
        #endregion

        #region Ctor/Dtor
        public CarrierPowerDialog()
        {
            this.InitializeComponent();

            // These replace the designer's bounds with the limits defined by Channel.
            carrierPowerNumericControl.Minimum = (decimal)Channel.MinCarrierPower;
            carrierPowerNumericControl.Maximum = (decimal)Channel.MaxCarrierPower;

            // The key is built from the dialog's full type name, so the chosen constraint stays
            // with each channel across separate dialog instances.
            this.ConstraintKey = this.GetType().FullName + ".Constraint";
            
            // map radio buttons to constraint type
            this.noisePowerRadioButton.Tag = AwgnConstraint.NoisePower;
            this.carrierToNoiseRatioRadioButton.Tag = AwgnConstraint.CarrierToNoiseRatio;
            this.carrierPowerPlusNoisePowerRadioButton.Tag = AwgnConstraint.CarrierPowerPlusNoisePower;
        }
        #endregion

        #region Properties
        public Channel Channel
        {
            get
            {
                return this.channel;
            }

            set
            {
                this.channel = value;
                this.InitializeDialogFromChannel();
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Getter: returns the tag of the checked button, or the sentinel -1 when none is checked.
        /// Setter: unchecks every button, then checks the one whose tag matches; a value with no
        /// matching tag leaves none checked.
        /// </summary>
        private AwgnConstraint Constraint
        {
            get
            {
                AwgnConstraint constraint = (AwgnConstraint)(-1); // will be one of the radiobutton tag values

                foreach (Control ctl in this.awgnConstraintGroupBox.Controls)
                {
                    if (ctl is RadioButton)
                    {
                        RadioButton radioButton = (RadioButton)ctl;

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
                foreach (Control ctl in this.awgnConstraintGroupBox.Controls)
                {
                    if (ctl is RadioButton)
                    {
                        RadioButton radioButton = (RadioButton)ctl;
                        radioButton.Checked = false;

                        if (value == (AwgnConstraint)radioButton.Tag)
                        {
                            radioButton.Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts between the control's decimal value and the double used by Channel.
        /// </summary>
        private double CarrierPower
        {
            get
            {
                return (double)this.carrierPowerNumericControl.Value;
            }

            set
            {
                this.carrierPowerNumericControl.Value = (decimal)value;
            }
        }
        #endregion

        #region Win Form Methods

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
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Cancel closes through its DialogResult and the form's CancelButton, while OK and Apply
        /// are wired to Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.awgnConstraintGroupBox = new System.Windows.Forms.GroupBox();
            this.carrierPowerPlusNoisePowerRadioButton = new System.Windows.Forms.RadioButton();
            this.noisePowerRadioButton = new System.Windows.Forms.RadioButton();
            this.carrierToNoiseRatioRadioButton = new System.Windows.Forms.RadioButton();
            this.carrierPowerLabel = new System.Windows.Forms.Label();
            this.carrierPowerNumericControl = new NumericEntryControl();
            this.applyButton = new System.Windows.Forms.Button();
            this.powerOffsetLabel = new System.Windows.Forms.Label();
            this.awgnConstraintGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(208, 144);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(128, 144);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(72, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // awgnConstraintGroupBox
            // 
            this.awgnConstraintGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.awgnConstraintGroupBox.Controls.Add(this.carrierPowerPlusNoisePowerRadioButton);
            this.awgnConstraintGroupBox.Controls.Add(this.noisePowerRadioButton);
            this.awgnConstraintGroupBox.Controls.Add(this.carrierToNoiseRatioRadioButton);
            this.awgnConstraintGroupBox.Location = new System.Drawing.Point(16, 56);
            this.awgnConstraintGroupBox.Name = "awgnConstraintGroupBox";
            this.awgnConstraintGroupBox.Size = new System.Drawing.Size(336, 72);
            this.awgnConstraintGroupBox.TabIndex = 1;
            this.awgnConstraintGroupBox.TabStop = false;
            this.awgnConstraintGroupBox.Text = "When setting Carrier Power from this dialog, hold the following selection constant" +
                ":";
            // 
            // carrierPowerPlusNoisePowerRadioButton
            // 
            this.carrierPowerPlusNoisePowerRadioButton.Location = new System.Drawing.Point(232, 40);
            this.carrierPowerPlusNoisePowerRadioButton.Name = "carrierPowerPlusNoisePowerRadioButton";
            this.carrierPowerPlusNoisePowerRadioButton.Size = new System.Drawing.Size(64, 24);
            this.carrierPowerPlusNoisePowerRadioButton.TabIndex = 2;
            this.carrierPowerPlusNoisePowerRadioButton.Text = "C+N";
            // 
            // noisePowerRadioButton
            // 
            this.noisePowerRadioButton.Checked = true;
            this.noisePowerRadioButton.Location = new System.Drawing.Point(48, 40);
            this.noisePowerRadioButton.Name = "noisePowerRadioButton";
            this.noisePowerRadioButton.Size = new System.Drawing.Size(64, 24);
            this.noisePowerRadioButton.TabIndex = 0;
            this.noisePowerRadioButton.TabStop = true;
            this.noisePowerRadioButton.Text = "N";
            // 
            // carrierToNoiseRatioRadioButton
            // 
            this.carrierToNoiseRatioRadioButton.Location = new System.Drawing.Point(136, 40);
            this.carrierToNoiseRatioRadioButton.Name = "carrierToNoiseRatioRadioButton";
            this.carrierToNoiseRatioRadioButton.Size = new System.Drawing.Size(64, 24);
            this.carrierToNoiseRatioRadioButton.TabIndex = 1;
            this.carrierToNoiseRatioRadioButton.Text = "C/N";
            // 
            // carrierPowerLabel
            // 
            this.carrierPowerLabel.Location = new System.Drawing.Point(16, 24);
            this.carrierPowerLabel.Name = "carrierPowerLabel";
            this.carrierPowerLabel.Size = new System.Drawing.Size(104, 20);
            this.carrierPowerLabel.TabIndex = 5;
            this.carrierPowerLabel.Text = "Carrier Power (C)";
            // 
            // carrierPowerNumericControl
            // 
            this.carrierPowerNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.carrierPowerNumericControl.DecimalPlaces = 2;
            this.carrierPowerNumericControl.Location = new System.Drawing.Point(120, 24);
            this.carrierPowerNumericControl.Maximum = new System.Decimal(new int[] {
																					-1,
																					-1,
																					-1,
																					0});
            this.carrierPowerNumericControl.Minimum = new System.Decimal(new int[] {
																					-1,
																					-1,
																					-1,
																					-2147483648});
            this.carrierPowerNumericControl.Name = "carrierPowerNumericControl";
            this.carrierPowerNumericControl.ReadOnly = false;
            this.carrierPowerNumericControl.ShowTrailingZeros = true;
            this.carrierPowerNumericControl.Size = new System.Drawing.Size(100, 20);
            this.carrierPowerNumericControl.TabIndex = 0;
            this.carrierPowerNumericControl.Unit = "dBm";
            this.carrierPowerNumericControl.Value = new System.Decimal(new int[] {
																					 0,
																					 0,
																					 0,
																					 0});
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.Location = new System.Drawing.Point(288, 144);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(72, 23);
            this.applyButton.TabIndex = 4;
            this.applyButton.Text = "Apply";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // powerOffsetLabel
            // 
            this.powerOffsetLabel.ForeColor = System.Drawing.Color.Red;
            this.powerOffsetLabel.Location = new System.Drawing.Point(224, 24);
            this.powerOffsetLabel.Name = "powerOffsetLabel";
            this.powerOffsetLabel.Size = new System.Drawing.Size(40, 20);
            this.powerOffsetLabel.TabIndex = 93;
            this.powerOffsetLabel.Text = "OFFS";
            // 
            // CarrierPowerDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(370, 175);
            this.Controls.Add(this.powerOffsetLabel);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.carrierPowerNumericControl);
            this.Controls.Add(this.carrierPowerLabel);
            this.Controls.Add(this.awgnConstraintGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CarrierPowerDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Set Carrier Power - Ch (null)";
            this.awgnConstraintGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Assigning DialogResult closes the modal form, so a failed Apply keeps the dialog open.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (this.Apply())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            this.Apply();
        }

        /// <summary>
        /// Applies the settings on this page. Returns whether the 
        /// settings were successfully applied.
        /// </summary>
        private bool Apply()
        {
            // The -1 sentinel from Constraint means no radio button is checked.
            if (this.Constraint == (AwgnConstraint)(-1))
            {
                MessageBox.Show(this, "AWGN constraint is not selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // apply carrier power, trap exception to show "value clipped" message
            bool clipped = false;
            
            // When the range exception carries a suggested value, that value is applied and the
            // clipped message is queued. Without a suggestion the exception is swallowed, and the
            // re-display below shows whatever power the channel then holds.
            try
            {
                this.Channel.SetCarrierPower(this.CarrierPower, this.Constraint);
            }
            catch (ParameterOutOfRangeException rangeException)
            {
                if (rangeException.HasSuggestedValue)
                {
                    this.Channel.SetCarrierPower((double)rangeException.SuggestedValue, this.Constraint);
                    clipped = true;
                }
            }

            // re-display actual value
            this.CarrierPower = this.Channel.CarrierPower;
            
            // save constraint
            this.Channel.ExtendedProperties[this.ConstraintKey] = (int)this.Constraint;

            // send applied settings event
            if (this.SettingsApplied != null)
            {
                // Raised only after the channel is updated and the constraint saved, so listeners
                // see the new state.
                this.SettingsApplied(this, EventArgs.Empty);
            }

            // show clipped message
            if (clipped)
            {
                // Uses the control's text after the re-display, so the message shows the clipped
                // value as formatted there.
                string message = string.Format("Value clipped to {0}.",
                                               this.carrierPowerNumericControl.Text);
                MessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            
            return true;
        }
        #endregion

        #region Public Fields and Events
        /// <summary>
        /// A public delegate field rather than an event; listeners attach with +=.
        /// </summary>
        public System.EventHandler SettingsApplied;
        #endregion

        #region Private Methods

        /// <summary>
        /// With no channel, only the title is set; the power, constraint and offset label keep
        /// their previous state.
        /// </summary>
        private void InitializeDialogFromChannel()
        {
            // title
            if (this.Channel == null)
            {
                this.Text = string.Format("Set Carrier Power - Ch {0}", "(null)");
                return;
            }
            else
            {
                if (this.Channel.FadingSimulation != null)
                {
                    // Channel numbers shown to the user are one-based.
                    int channelNumber = 1 + this.Channel.FadingSimulation.Channels.IndexOf(this.Channel);
                    this.Text = string.Format("Set Carrier Power - Ch {0}", channelNumber);
                }
                else
                {
                    this.Text = string.Format("Set Carrier Power - Ch {0}", "?");
                }
            }

            // carrier value
            this.CarrierPower = this.Channel.CarrierPower;
            
            // saved constraint
            object constraint = this.Channel.ExtendedProperties[this.ConstraintKey];

            // The constraint is stored as an int, so IsDefined checks that integer against the
            // enum. A missing or unknown value leaves the radio selection unchanged, which is N on
            // a new dialog.
            if (constraint != null && 
                Enum.IsDefined(typeof(AwgnConstraint), constraint))
            {
                this.Constraint = (AwgnConstraint)constraint;
            }

            // set carrier power "OFFS" label
            this.powerOffsetLabel.Visible = this.Channel.HasNonZeroPowerOffset;
        }
        #endregion
    }
}
