/*
 * A modal dialog that edits one channel's noise power while holding a chosen AWGN quantity
 * constant. Assigning Channel loads the power, a 1-based channel number for the title, and the
 * last constraint saved in the channel's ExtendedProperties. Each radio button's Tag carries its
 * AwgnConstraint, which the Constraint property reads and writes. Apply and OK push the value
 * through Channel.SetNoisePower and retry once with a suggested value if it is out of range. They
 * then save the constraint back and raise SettingsApplied.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// AWGN constraints (for computing noise power).
	/// </summary>
	internal class NoisePowerDialog : System.Windows.Forms.Form
	{
		#region Private fields
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label noisePowerLabel;
		private Agilent.BasebandStudio.Forms.NumericEntryControl noisePowerNumericControl;
		private System.Windows.Forms.Label powerOffsetLabel;
		private System.Windows.Forms.GroupBox awgnConstraintGroupBox;
		private System.Windows.Forms.RadioButton carrierPowerRadioButton;
		private System.Windows.Forms.RadioButton carrierToNoiseRatioRadioButton;
		private System.Windows.Forms.RadioButton carrierPowerPlusNoisePowerRadioButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button applyButton;

		private Channel channel;
		/// <summary>
		/// Key for the constraint in a channel's ExtendedProperties, built from this type's full
		/// name so the entry belongs to this dialog.
		/// </summary>
		private readonly string ConstraintKey;
		#endregion

		#region Construction

		/// <summary>
		/// Builds the GUI component.
		/// </summary>
		public NoisePowerDialog()
		{
			InitializeComponent();

			// These limits from Channel replace the wide range set in InitializeComponent, so they
			// must come after that call.
			noisePowerNumericControl.Minimum = (decimal)Channel.MinNoisePower;
			noisePowerNumericControl.Maximum = (decimal)Channel.MaxNoisePower;

			ConstraintKey = this.GetType().FullName + ".Constraint";

			// The Tags must be set before Channel is assigned, because loading a saved constraint
			// matches it against them.
			carrierPowerRadioButton.Tag = AwgnConstraint.CarrierPower;
			carrierToNoiseRatioRadioButton.Tag = AwgnConstraint.CarrierToNoiseRatio;
			carrierPowerPlusNoisePowerRadioButton.Tag = AwgnConstraint.CarrierPowerPlusNoisePower;
		}

		private void InitializeDialogFromChannel()
		{
			// A null channel only changes the title; the power and constraint controls keep their
			// current values.
			if (Channel == null)
			{
				Text = string.Format("Set Noise Power - Ch {0}", "(null)");
			}
			else
			{
				int chIndex;
				if (Channel.FadingSimulation != null)
				{
					// IndexOf is zero-based, so the first channel shows as "Ch 1".
					chIndex = Channel.FadingSimulation.Channels.IndexOf(Channel) + 1;
					Text = string.Format("Set Noise Power - Ch {0}", chIndex);
				}
				else
				{
					Text = string.Format("Set Noise Power - Ch {0}", "?");
				}
			
				NoisePower = Channel.NoisePower;

				// If the extended props don't have a key of constraint of if
				// it's not a valid AwgnConstraint, just use the default
				// (carrier power).

				object obj = Channel.ExtendedProperties[ConstraintKey];
				// Apply saves the constraint as an int, so this check runs on that boxed int. With
				// no valid entry the buttons stay as they are, which is C on a new dialog.
				if (obj != null && Enum.IsDefined(typeof(AwgnConstraint), obj))
				{
					Constraint = (AwgnConstraint)obj;
				}

				powerOffsetLabel.Visible = Channel.HasNonZeroPowerOffset;
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the current Fading Simulation channel.
		/// </summary>
		/// <value>The current Fading Simulation channel.</value>
		public Channel Channel
		{
			get { return channel; }
			set
			{
				channel = value;
				InitializeDialogFromChannel();
			}
		}
		#endregion

		#region Private properties

		private AwgnConstraint Constraint
		{
			get
			{
				// -1 marks that no button is checked, and Apply rejects it. If several were
				// checked, the one met last in the group's Controls would win.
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
						// Every button is cleared first, so a value that matches no Tag leaves
						// none checked.
						radioButton.Checked = false;

						if (value == (AwgnConstraint)radioButton.Tag)
						{
							radioButton.Checked = true;
						}
					}
				}
			}
		}

		private double NoisePower
		{
			get
			{
				// The control holds a decimal, and the conversion to and from double happens here.
				return (double)noisePowerNumericControl.Value;
			}
			set
			{
				noisePowerNumericControl.Value = (decimal)value;
			}
		}
		#endregion

		#region Private methods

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

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.awgnConstraintGroupBox = new System.Windows.Forms.GroupBox();
			this.carrierPowerPlusNoisePowerRadioButton = new System.Windows.Forms.RadioButton();
			this.carrierPowerRadioButton = new System.Windows.Forms.RadioButton();
			this.carrierToNoiseRatioRadioButton = new System.Windows.Forms.RadioButton();
			this.noisePowerLabel = new System.Windows.Forms.Label();
			this.applyButton = new System.Windows.Forms.Button();
			this.noisePowerNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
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
			this.awgnConstraintGroupBox.Controls.Add(this.carrierPowerPlusNoisePowerRadioButton);
			this.awgnConstraintGroupBox.Controls.Add(this.carrierPowerRadioButton);
			this.awgnConstraintGroupBox.Controls.Add(this.carrierToNoiseRatioRadioButton);
			this.awgnConstraintGroupBox.Location = new System.Drawing.Point(16, 56);
			this.awgnConstraintGroupBox.Name = "awgnConstraintGroupBox";
			this.awgnConstraintGroupBox.Size = new System.Drawing.Size(336, 72);
			this.awgnConstraintGroupBox.TabIndex = 1;
			this.awgnConstraintGroupBox.TabStop = false;
			this.awgnConstraintGroupBox.Text = "When setting Noise Power from this dialog, hold the following selection constant" +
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
			// carrierPowerRadioButton
			// 
			this.carrierPowerRadioButton.Checked = true;
			this.carrierPowerRadioButton.Location = new System.Drawing.Point(48, 40);
			this.carrierPowerRadioButton.Name = "carrierPowerRadioButton";
			this.carrierPowerRadioButton.Size = new System.Drawing.Size(64, 24);
			this.carrierPowerRadioButton.TabIndex = 0;
			this.carrierPowerRadioButton.TabStop = true;
			this.carrierPowerRadioButton.Text = "C";
			// 
			// carrierToNoiseRatioRadioButton
			// 
			this.carrierToNoiseRatioRadioButton.Location = new System.Drawing.Point(136, 40);
			this.carrierToNoiseRatioRadioButton.Name = "carrierToNoiseRatioRadioButton";
			this.carrierToNoiseRatioRadioButton.Size = new System.Drawing.Size(64, 24);
			this.carrierToNoiseRatioRadioButton.TabIndex = 1;
			this.carrierToNoiseRatioRadioButton.Text = "C/N";
			// 
			// noisePowerLabel
			// 
			this.noisePowerLabel.Location = new System.Drawing.Point(16, 24);
			this.noisePowerLabel.Name = "noisePowerLabel";
			this.noisePowerLabel.Size = new System.Drawing.Size(104, 20);
			this.noisePowerLabel.TabIndex = 5;
			this.noisePowerLabel.Text = "Noise Power (N)";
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
			// noisePowerNumericControl
			// 
			this.noisePowerNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.noisePowerNumericControl.DecimalPlaces = 2;
			this.noisePowerNumericControl.Location = new System.Drawing.Point(120, 24);
			this.noisePowerNumericControl.Maximum = new decimal(new int[] {
																			  -1,
																			  -1,
																			  -1,
																			  0});
			this.noisePowerNumericControl.Minimum = new decimal(new int[] {
																			  -1,
																			  -1,
																			  -1,
																			  -2147483648});
			this.noisePowerNumericControl.Name = "noisePowerNumericControl";
			this.noisePowerNumericControl.ReadOnly = false;
			this.noisePowerNumericControl.ShowTrailingZeros = true;
			this.noisePowerNumericControl.Size = new System.Drawing.Size(100, 20);
			this.noisePowerNumericControl.TabIndex = 0;
			this.noisePowerNumericControl.Unit = "dBm";
			this.noisePowerNumericControl.Value = new decimal(new int[] {
																			0,
																			0,
																			0,
																			0});
			// 
			// powerOffsetLabel
			// 
			this.powerOffsetLabel.ForeColor = System.Drawing.Color.Red;
			this.powerOffsetLabel.Location = new System.Drawing.Point(224, 24);
			this.powerOffsetLabel.Name = "powerOffsetLabel";
			this.powerOffsetLabel.Size = new System.Drawing.Size(40, 20);
			this.powerOffsetLabel.TabIndex = 94;
			this.powerOffsetLabel.Text = "OFFS";
			// 
			// NoisePowerDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(370, 175);
			this.Controls.Add(this.powerOffsetLabel);
			this.Controls.Add(this.noisePowerNumericControl);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.noisePowerLabel);
			this.Controls.Add(this.awgnConstraintGroupBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoisePowerDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Noise Power - Ch (null)";
			this.awgnConstraintGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region UI events
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (Apply())
			{
				// The dialog closes with OK only when Apply accepted the input; with no constraint
				// chosen it stays open.
				DialogResult = DialogResult.OK;
			}
		}

		private void applyButton_Click(object sender, System.EventArgs e)
		{
			Apply();
		}

		private bool Apply()
		{
			if (Constraint == (AwgnConstraint)(-1))
			{
				MessageBox.Show(this, "AWGN constraint is not selected.",
					"Error", MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}

			bool clipped = false;

			try
			{
				// If the value is out of range and the exception carries no suggestion, the
				// channel keeps its old power and Apply still returns true.
				Channel.SetNoisePower(NoisePower, Constraint);
			}
			catch (ParameterOutOfRangeException ex)
			{
				if (ex.HasSuggestedValue)
				{
					Channel.SetNoisePower((double)ex.SuggestedValue, Constraint);
					
					clipped = true;
				}
			}

			// Show (possibly adjusted) value back to user,
			// regardless of what happened above.

			NoisePower = Channel.NoisePower;
			// Saved as an int, the form InitializeDialogFromChannel checks when the dialog is next
			// given this channel.
			Channel.ExtendedProperties[ConstraintKey] = (int)Constraint;

			// Indicate to listeners that we're done.

			if (SettingsApplied != null)
			{
				SettingsApplied(this, EventArgs.Empty);
			}

			// The notice comes after the control was refreshed from the channel, so its text shows
			// the clipped value.
			if (clipped)
			{
				string msg = string.Format("Value clipped to {0}.",
					noisePowerNumericControl.Text);
				MessageBox.Show(this, msg, "", MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}

			return true;
		}
		#endregion

		#endregion

		#region Public events
		/// <summary>
		/// Occurs when settings have been applied.
		/// </summary>
		public EventHandler SettingsApplied;
		#endregion
	}
}
