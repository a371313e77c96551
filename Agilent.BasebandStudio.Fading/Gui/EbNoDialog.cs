/*
 * Shows and sets a fading channel's Eb/No, or Ec/No, measured against a reference channel chosen
 * from a list. UpdateEbNoDialog must run first: it binds the channel, builds the list from a local
 * entry seeded with saved custom values plus any channels the connected instrument reports, and
 * restores the saved selection and constraint from the channel's ExtendedProperties. Changing the
 * selection, or the editable power and rate fields, recomputes the displayed value through
 * Channel.GetEbNo. Apply, reached from OK or Apply, sets the value under the checked hold-constant
 * constraint, reads it back, saves the settings under type-qualified keys and raises
 * SettingsApplied.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Agilent.BasebandStudio.Fading.Gui
{
    internal class EbNoDialog : Form
    {
        /// <summary>
        /// Stays null until UpdateEbNoDialog assigns it; UpdateEbNoValueFromChannel checks for that
        /// null, while Apply and the restore code use it directly.
        /// </summary>
        private Channel channel;

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Label referenceChannelPowerLabel;
        private System.Windows.Forms.GroupBox awgnConstraintGroupBox;
        private System.Windows.Forms.Label ebNoLabel;
        private System.Windows.Forms.Label bitRateLabel;
        private System.Windows.Forms.Label referenceChannelLabel;
        private System.Windows.Forms.ComboBox referenceChannelComboBox;
        private System.Windows.Forms.RadioButton carrierPowerPlusNoisePowerRadioButton;
        private System.Windows.Forms.RadioButton noisePowerRadioButton;
        private System.Windows.Forms.RadioButton carrierPowerRadioButton;

        private Agilent.BasebandStudio.Forms.NumericEntryControl ebNoNumericControl;
        private Agilent.BasebandStudio.Forms.NumericEntryControl referenceChannelPowerNumericControl;
        private Agilent.BasebandStudio.Forms.NumericEntryControl bitRateNumericControl;

        /// <summary>
        /// Keys into the channel's ExtendedProperties, built once in the constructor from the
        /// runtime type name, so ConstraintKey becomes
        /// "Agilent.BasebandStudio.Fading.Gui.EbNoDialog.Constraint"; a subclass would get its own
        /// prefix and would not see values saved under this one.
        /// </summary>
        private readonly string ConstraintKey;
        private readonly string ReferenceChannelKey;
        private readonly string CustomPowerKey;
        private readonly string CustomBitRateKey;

        /// <summary>
        /// Translates between the enum and the three radio buttons through each button's Tag, so
        /// the buttons themselves are the only storage for the constraint.
        /// </summary>
        private AwgnConstraint Constraint
        {
            get
            {
                // -1 is the sentinel for "no radio button checked", which Apply tests for. If
                // several buttons were checked, the last one in the Controls order would win.
                AwgnConstraint constraint = (AwgnConstraint)(-1);
                foreach (Control control in awgnConstraintGroupBox.Controls)
                {
                    if (control is RadioButton)
                    {
                        RadioButton radioButton = (RadioButton)control;
                        if (radioButton.Checked)
                        {
                            // The cast unboxes the Tag set in the constructor, so any radio button
                            // added to the group box needs an AwgnConstraint Tag.
                            constraint = (AwgnConstraint)radioButton.Tag;
                        }
                    }
                }
                return constraint;
            }

            set
            {
                // Every button is cleared before the match is checked, so a value that matches no
                // Tag leaves none checked and Apply will refuse it.
                foreach (Control control in awgnConstraintGroupBox.Controls)
                {
                    if (control is RadioButton)
                    {
                        RadioButton radioButton = (RadioButton)control;
                        radioButton.Checked = false;
                        if (value == (AwgnConstraint)radioButton.Tag)
                        {
                            radioButton.Checked = true;
                        }
                    }
                }
            }
        }

        public Channel Channel
        {
            get
            {
                return this.channel;
            }
        }

        /// <summary>
        /// Bridges the decimal-valued entry control and the double used by Channel; converting a
        /// NaN or infinite double to decimal throws OverflowException.
        /// </summary>
        private double EbNoValue
        {
            get
            {
                return (double)ebNoNumericControl.Value;
            }

            set
            {
                ebNoNumericControl.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Raised by Apply after the channel and its ExtendedProperties are updated, for both the
        /// OK and Apply buttons, with the dialog as sender.
        /// </summary>
        public event EventHandler SettingsApplied;

        /// <summary>
        /// Returns the selected list item itself, so handlers that assign to its properties change
        /// the entry held in the list; null when nothing is selected.
        /// </summary>
        private EbNoChannelInfo ReferenceChannel
        {
            get
            {
                EbNoChannelInfo referenceChannel = null;
                if (referenceChannelComboBox.SelectedIndex != -1)
                {
                    referenceChannel = (EbNoChannelInfo)referenceChannelComboBox.SelectedItem;
                }
                return referenceChannel;
            }
        }

        private System.ComponentModel.Container components = null;

        public EbNoDialog()
        {
            // The radio buttons are created here, so this call must come before the Tag
            // assignments below.
            InitializeComponent();

            // The keys are prefixed with the full type name so that they do not collide with other
            // entries in the channel's ExtendedProperties.
            this.ConstraintKey = this.GetType().FullName + ".Constraint";
            this.ReferenceChannelKey = this.GetType().FullName + ".ReferenceChannel";
            this.CustomPowerKey = this.GetType().FullName + ".CustomPower";
            this.CustomBitRateKey = this.GetType().FullName + ".CustomBitRate";

            // The Tags carry the enum value that the Constraint property reads and writes.
            this.carrierPowerRadioButton.Tag = AwgnConstraint.CarrierPower;
            this.noisePowerRadioButton.Tag = AwgnConstraint.NoisePower;
            this.carrierPowerPlusNoisePowerRadioButton.Tag = AwgnConstraint.CarrierPowerPlusNoisePower;
        }

        #region Public Methods
        /// <summary>
        /// Binds the dialog to a channel and rebuilds the reference list. A null project skips the
        /// instrument query, and errors from connecting or querying are shown in a message box
        /// instead of being thrown.
        /// </summary>
        public void UpdateEbNoDialog(FadingSimulationProject project, Channel channel)
        {
            // Assigned before the list is filled, because selecting an entry raises
            // SelectedIndexChanged, which calls UpdateEbNoValueFromChannel and needs the channel.
            this.channel = channel;
            // The first list entry is built here and seeded from the values saved with the
            // channel. Setter failures are swallowed, so a saved value that the entry rejects
            // leaves its own default in place.
            EbNoChannelInfo standard = new EbNoChannelInfo();
            // A missing or non-double value fails the is-double test, so the entry keeps its
            // defaults.
            object customPower = this.Channel.ExtendedProperties[this.CustomPowerKey];
            if (customPower is double)
            {
                try
                {
                    standard.RelativePower = (double)customPower;
                }
                catch
                { }
            }
            object customBitRate = this.Channel.ExtendedProperties[this.CustomBitRateKey];
            if (customBitRate is double)
            {
                try
                {
                    standard.BitRate = (double)customBitRate;
                }
                catch
                { }
            }

            this.referenceChannelComboBox.Items.Clear();
            this.referenceChannelComboBox.Items.Add(standard);
            // Moving from no selection to index 0 raises SelectedIndexChanged, which fills the
            // power, rate and Eb/No fields from this entry.
            this.referenceChannelComboBox.SelectedIndex = 0;

            ChannelResource resource = null;
            if (project != null)
            {
                // With a null project, resource stays null and the early return below is taken.
                resource = project.GetResource(this.Channel);
            }

            // With no project resource, simulated hardware or this hardware system type, the
            // method returns before the try block. The list then holds only the local entry, and
            // the saved reference channel and constraint are not restored.
            if (resource == null || resource.IsSimulatedHardware || typeof(Agilent.BasebandStudio.Fading.HwSystem.N5101A_BlackBox_HwSystem).Equals(resource.HwSystem.GetType()))
            {
                return;
            }

            // Connects on demand and appends the instrument's channels after the local entry.
            try
            {
                // Connect is called only when the source reports no connection, so an open
                // connection is reused.
                if (!resource.Source.IsConnected)
                {
                    resource.Source.Connect();
                }
                EbNoChannelInfo[] nonStandard = resource.Source.GetEbNoChannels();
                // AddRange appends after the local entry, so that entry stays at index 0.
                this.referenceChannelComboBox.Items.AddRange(nonStandard);
                // When the instrument reports any channel, the first of them is preselected over
                // the local entry. The saved selection below may still override it.
                if (this.referenceChannelComboBox.Items.Count >= 2)
                {
                    // With three reported channels the list holds four items; selecting index 1
                    // raises SelectedIndexChanged again and refills the fields.
                    this.referenceChannelComboBox.SelectedIndex = 1;
                }
            }
            catch(Exception e)
            {
                // Only an exact IOException disconnects the source; derived exception types leave
                // the connection as it is.
                if (e.GetType().Equals(typeof(IOException)))
                {
                    resource.Source.Disconnect();
                }

                // Exception and inner messages are joined with blank lines: "Timeout" and "No
                // reply" give "Timeout", a blank line, "No reply", a blank line, then the
                // connection hint.
                string message = e.Message;
                if (e.InnerException != null && e.InnerException.Message != null && e.InnerException.Message.Length > 0)
                {
                    message += "\r\n\r\n" + e.InnerException.Message;
                }
                message += "\r\n\r\nCheck to ensure that the device is connected and turned on.";
                // After the box closes, the finally block still restores the saved selection and
                // constraint.
                MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This runs even when the instrument query failed. Index 0 was selected above, so
                // ReferenceChannel is not null here. If the saved identifier matches no list
                // entry, the current selection stays.
                EbNoChannel referenceChannelSelection = this.ReferenceChannel.Identifier;
                // Apply stores this as an int; IsDefined rejects values the enum does not name,
                // and the current selection's identifier is the fallback.
                object referenceChannelObj = this.Channel.ExtendedProperties[this.ReferenceChannelKey];
                if (referenceChannelObj != null && Enum.IsDefined(typeof(EbNoChannel), referenceChannelObj))
                {
                    referenceChannelSelection = (EbNoChannel)referenceChannelObj;
                }
                // The first item whose identifier matches is selected; later items with the same
                // identifier are skipped because of the break.
                foreach (EbNoChannelInfo reference in this.referenceChannelComboBox.Items)
                {
                    if (reference.Identifier == referenceChannelSelection)
                    {
                        // If this changes the selection, SelectedIndexChanged refills the fields
                        // and recomputes Eb/No for the restored entry.
                        this.referenceChannelComboBox.SelectedItem = reference;
                        break;
                    }
                }

                // Apply stores these values as int, and Enum.IsDefined accepts a boxed int of the
                // enum's underlying type. Values outside the enum are ignored, and the designer
                // default (N) stays checked.
                object constraint = this.Channel.ExtendedProperties[this.ConstraintKey];
                if (constraint != null && Enum.IsDefined(typeof(AwgnConstraint), constraint))
                {
                    this.Constraint = (AwgnConstraint)constraint;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This does nothing until both a channel and a reference entry exist. It is therefore safe
        /// during the first combo selection, before the channel is known.
        /// </summary>
        private void UpdateEbNoValueFromChannel()
        {
            if (this.Channel != null && this.ReferenceChannel != null)
            {
                // The computed value overwrites whatever the user typed in the Eb/No field.
                double ebNo = this.Channel.GetEbNo(this.ReferenceChannel);
                this.ebNoNumericControl.Value = (decimal)ebNo;
            }
        }
        #endregion

        #region Dispose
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
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EbNoDialog));
            this.referenceChannelPowerLabel = new System.Windows.Forms.Label();
            this.awgnConstraintGroupBox = new System.Windows.Forms.GroupBox();
            this.carrierPowerPlusNoisePowerRadioButton = new System.Windows.Forms.RadioButton();
            this.noisePowerRadioButton = new System.Windows.Forms.RadioButton();
            this.carrierPowerRadioButton = new System.Windows.Forms.RadioButton();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.ebNoLabel = new System.Windows.Forms.Label();
            this.bitRateLabel = new System.Windows.Forms.Label();
            this.referenceChannelLabel = new System.Windows.Forms.Label();
            this.referenceChannelComboBox = new System.Windows.Forms.ComboBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.bitRateNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
            this.ebNoNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
            this.referenceChannelPowerNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
            this.awgnConstraintGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // referenceChannelPowerLabel
            // 
            this.referenceChannelPowerLabel.Location = new System.Drawing.Point(8, 40);
            this.referenceChannelPowerLabel.Name = "referenceChannelPowerLabel";
            this.referenceChannelPowerLabel.Size = new System.Drawing.Size(144, 23);
            this.referenceChannelPowerLabel.TabIndex = 9;
            this.referenceChannelPowerLabel.Text = "Reference Channel Power";
            // 
            // awgnConstraintGroupBox
            // 
            this.awgnConstraintGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.awgnConstraintGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                  this.carrierPowerPlusNoisePowerRadioButton,
                                                                                                  this.noisePowerRadioButton,
                                                                                                  this.carrierPowerRadioButton});
            this.awgnConstraintGroupBox.Location = new System.Drawing.Point(8, 136);
            this.awgnConstraintGroupBox.Name = "awgnConstraintGroupBox";
            this.awgnConstraintGroupBox.Size = new System.Drawing.Size(320, 48);
            this.awgnConstraintGroupBox.TabIndex = 4;
            this.awgnConstraintGroupBox.TabStop = false;
            this.awgnConstraintGroupBox.Text = "When setting Eb/No, hold the following selection constant:";
            // 
            // carrierPowerPlusNoisePowerRadioButton
            // 
            this.carrierPowerPlusNoisePowerRadioButton.Location = new System.Drawing.Point(224, 16);
            this.carrierPowerPlusNoisePowerRadioButton.Name = "carrierPowerPlusNoisePowerRadioButton";
            this.carrierPowerPlusNoisePowerRadioButton.Size = new System.Drawing.Size(64, 24);
            this.carrierPowerPlusNoisePowerRadioButton.TabIndex = 2;
            this.carrierPowerPlusNoisePowerRadioButton.Text = "C+N";
            // 
            // noisePowerRadioButton
            // 
            this.noisePowerRadioButton.Checked = true;
            this.noisePowerRadioButton.Location = new System.Drawing.Point(128, 16);
            this.noisePowerRadioButton.Name = "noisePowerRadioButton";
            this.noisePowerRadioButton.Size = new System.Drawing.Size(64, 24);
            this.noisePowerRadioButton.TabIndex = 1;
            this.noisePowerRadioButton.TabStop = true;
            this.noisePowerRadioButton.Text = "N";
            // 
            // carrierPowerRadioButton
            // 
            this.carrierPowerRadioButton.Location = new System.Drawing.Point(32, 16);
            this.carrierPowerRadioButton.Name = "carrierPowerRadioButton";
            this.carrierPowerRadioButton.Size = new System.Drawing.Size(64, 24);
            this.carrierPowerRadioButton.TabIndex = 0;
            this.carrierPowerRadioButton.Text = "C";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(176, 192);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(96, 192);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // ebNoLabel
            // 
            this.ebNoLabel.Location = new System.Drawing.Point(8, 88);
            this.ebNoLabel.Name = "ebNoLabel";
            this.ebNoLabel.TabIndex = 11;
            this.ebNoLabel.Text = "Eb/No";
            // 
            // bitRateLabel
            // 
            this.bitRateLabel.Location = new System.Drawing.Point(8, 64);
            this.bitRateLabel.Name = "bitRateLabel";
            this.bitRateLabel.TabIndex = 10;
            this.bitRateLabel.Text = "Bit Rate";
            // 
            // referenceChannelLabel
            // 
            this.referenceChannelLabel.Location = new System.Drawing.Point(8, 8);
            this.referenceChannelLabel.Name = "referenceChannelLabel";
            this.referenceChannelLabel.Size = new System.Drawing.Size(128, 23);
            this.referenceChannelLabel.TabIndex = 8;
            this.referenceChannelLabel.Text = "Reference Channel";
            // 
            // referenceChannelComboBox
            // 
            this.referenceChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.referenceChannelComboBox.Location = new System.Drawing.Point(152, 8);
            this.referenceChannelComboBox.Name = "referenceChannelComboBox";
            this.referenceChannelComboBox.Size = new System.Drawing.Size(128, 21);
            this.referenceChannelComboBox.TabIndex = 0;
            this.referenceChannelComboBox.SelectedIndexChanged += new System.EventHandler(this.referenceChannelComboBox_SelectedIndexChanged);
            // 
            // applyButton
            // 
            this.applyButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.applyButton.Location = new System.Drawing.Point(256, 192);
            this.applyButton.Name = "applyButton";
            this.applyButton.TabIndex = 7;
            this.applyButton.Text = "Apply";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // bitRateNumericControl
            // 
            this.bitRateNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bitRateNumericControl.DecimalPlaces = 0;
            this.bitRateNumericControl.Location = new System.Drawing.Point(152, 64);
            this.bitRateNumericControl.Maximum = new decimal(new int[] {
                                                                     100000000,
                                                                     0,
                                                                     0,
                                                                     0});
            this.bitRateNumericControl.Minimum = new decimal(new int[] {
                                                                     1,
                                                                     0,
                                                                     0,
                                                                     0});
            this.bitRateNumericControl.Name = "bitRateNumericControl";
            this.bitRateNumericControl.ReadOnly = true;
            this.bitRateNumericControl.ShowTrailingZeros = true;
            this.bitRateNumericControl.Size = new System.Drawing.Size(100, 20);
            this.bitRateNumericControl.TabIndex = 2;
            this.bitRateNumericControl.Unit = "bps";
            this.bitRateNumericControl.Value = new decimal(new int[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  0});
            this.bitRateNumericControl.ValueChanged += new System.EventHandler(this.bitRateNumericControl_ValueChanged);
            // 
            // ebNoNumericControl
            // 
            this.ebNoNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ebNoNumericControl.DecimalPlaces = 2;
            this.ebNoNumericControl.Location = new System.Drawing.Point(152, 88);
            this.ebNoNumericControl.Maximum = new decimal(new int[] {
                                                                      -1,
                                                                      -1,
                                                                      -1,
                                                                      0});
            this.ebNoNumericControl.Minimum = new decimal(new int[] {
                                                                      -1,
                                                                      -1,
                                                                      -1,
                                                                      -2147483648});
            this.ebNoNumericControl.Name = "ebNoNumericControl";
            this.ebNoNumericControl.ReadOnly = false;
            this.ebNoNumericControl.ShowTrailingZeros = true;
            this.ebNoNumericControl.Size = new System.Drawing.Size(100, 20);
            this.ebNoNumericControl.TabIndex = 12;
            this.ebNoNumericControl.Unit = "dB";
            this.ebNoNumericControl.Value = new decimal(new int[] {
                                                                 0,
                                                                 0,
                                                                 0,
                                                                 0});
            // 
            // referenceChannelPowerNumericControl
            // 
            this.referenceChannelPowerNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.referenceChannelPowerNumericControl.DecimalPlaces = 2;
            this.referenceChannelPowerNumericControl.Location = new System.Drawing.Point(152, 40);
            this.referenceChannelPowerNumericControl.Maximum = new decimal(new int[] {
                                                                                       0,
                                                                                       0,
                                                                                       0,
                                                                                       0});
            this.referenceChannelPowerNumericControl.Minimum = new decimal(new int[] {
                                                                                       30,
                                                                                       0,
                                                                                       0,
                                                                                       -2147483648});
            this.referenceChannelPowerNumericControl.Name = "referenceChannelPowerNumericControl";
            this.referenceChannelPowerNumericControl.ReadOnly = true;
            this.referenceChannelPowerNumericControl.ShowTrailingZeros = true;
            this.referenceChannelPowerNumericControl.Size = new System.Drawing.Size(100, 20);
            this.referenceChannelPowerNumericControl.TabIndex = 13;
            this.referenceChannelPowerNumericControl.Unit = "dB";
            this.referenceChannelPowerNumericControl.Value = new decimal(new int[] {
                                                                                 0,
                                                                                 0,
                                                                                 0,
                                                                                 0});
            this.referenceChannelPowerNumericControl.ValueChanged += new System.EventHandler(this.referenceChannelPowerNumericControl_ValueChanged);
            // 
            // EbNoDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(338, 223);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                   this.referenceChannelPowerNumericControl,
                                                                   this.ebNoNumericControl,
                                                                   this.bitRateNumericControl,
                                                                   this.applyButton,
                                                                   this.referenceChannelComboBox,
                                                                   this.referenceChannelLabel,
                                                                   this.referenceChannelPowerLabel,
                                                                   this.awgnConstraintGroupBox,
                                                                   this.cancelButton,
                                                                   this.okButton,
                                                                   this.ebNoLabel,
                                                                   this.bitRateLabel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EbNoDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Eb/No Settings";
            this.awgnConstraintGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Loads the selected entry into the fields, relabels the dialog for Eb/No or Ec/No and
        /// sets which fields are editable. It also runs inside UpdateEbNoDialog whenever the
        /// selection changes there.
        /// </summary>
        private void referenceChannelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.referenceChannelComboBox.SelectedIndex != -1)
            {
                EbNoChannelInfo referenceChannel = (EbNoChannelInfo)this.referenceChannelComboBox.SelectedItem;
                        
                // Setting these values raises the ValueChanged handlers. For the Custom entry,
                // those handlers write the same values back into the entry and recompute Eb/No.
                this.referenceChannelPowerNumericControl.Value = (decimal)referenceChannel.RelativePower;
                // Each value assignment can trigger a recompute through its ValueChanged handler,
                // and the explicit call below recomputes once more, so Eb/No may be refreshed up
                // to three times per selection.
                this.bitRateNumericControl.Value = (decimal)referenceChannel.BitRate;
                this.UpdateEbNoValueFromChannel();
                // IsEcNo switches the captions, the rate unit and the window title to chip-rate
                // wording; the else branch restores the bit-rate wording so switching back leaves
                // no Ec/No text behind.
                if (referenceChannel.IsEcNo)
                {
                    this.bitRateLabel.Text = "Chip Rate";
                    this.bitRateNumericControl.Unit = "cps";
                    this.ebNoLabel.Text = "Ec/No";
                    this.awgnConstraintGroupBox.Text = "When setting Ec/No, hold the following selection constant:";
                    this.Text = "Ec/No Settings";
                }

                else
                {
                    this.bitRateLabel.Text = "Bit Rate";
                    this.bitRateNumericControl.Unit = "bps";
                    this.ebNoLabel.Text = "Eb/No";
                    this.awgnConstraintGroupBox.Text = "When setting Eb/No, hold the following selection constant:";
                    this.Text = "Eb/No Settings";
                }
                        
                // Only the Custom entry lets the user edit rate and power; instrument channels are
                // read-only.
                this.bitRateNumericControl.ReadOnly = !(referenceChannel.Identifier == EbNoChannel.Custom);
                this.referenceChannelPowerNumericControl.ReadOnly = !(referenceChannel.Identifier == EbNoChannel.Custom);
            }
            else
            {
                // With no selection, the fields are blanked through Text and their Value
                // properties are left untouched.
                this.bitRateNumericControl.Text = "";
                this.referenceChannelPowerNumericControl.Text = "";
                this.ebNoNumericControl.Text = "";
            }       
        }

        /// <summary>
        /// Runs whenever the power value changes, including when the selection handler loads a new
        /// entry.
        /// </summary>
        private void referenceChannelPowerNumericControl_ValueChanged(object sender, EventArgs e)
        {
            // Edits are written into the list item itself, so Apply can find and save them by
            // scanning the items.
            if (this.ReferenceChannel != null && this.ReferenceChannel.Identifier == EbNoChannel.Custom)
            {
                this.ReferenceChannel.RelativePower = (double)this.referenceChannelPowerNumericControl.Value;
            }
            // Recomputes for every entry; for entries other than Custom the list item is
            // unchanged, so the result depends only on the stored entry.
            this.UpdateEbNoValueFromChannel();
        }

        /// <summary>
        /// Mirrors the power handler for the rate field: only the Custom entry absorbs the edit,
        /// and Eb/No is recomputed afterwards.
        /// </summary>
        private void bitRateNumericControl_ValueChanged(object sender, EventArgs e)
        {
            if (this.ReferenceChannel != null && this.ReferenceChannel.Identifier == EbNoChannel.Custom)
            {
                this.ReferenceChannel.BitRate = (double)this.bitRateNumericControl.Value;
            }
            this.UpdateEbNoValueFromChannel();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The OK result is assigned here only when Apply returns true.
            if (this.Apply())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is saved here; unsaved edits to the Custom entry live only in the list,
            // which UpdateEbNoDialog rebuilds from ExtendedProperties next time.
            this.DialogResult = DialogResult.Cancel;
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // The result is ignored and the dialog stays open, so the user can keep adjusting
            // after applying.
            this.Apply();
        }

        
        /// <summary>
        /// Returns false only when no constraint is checked; a rejected value without a suggestion
        /// still returns true. Exceptions of other types from SetEbNo reach the caller.
        /// </summary>
        private bool Apply()
        {
            // Nothing is changed or saved while no constraint is selected, and false keeps the
            // dialog open when OK is clicked.
            if (this.Constraint == (AwgnConstraint)(-1))
            {
                MessageBox.Show(this, "AWGN constraint is not selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            bool clipped = false;
            try
            {
                // An out-of-range value is retried with the suggested value and flagged as
                // clipped. If there is no suggestion, the exception is swallowed and the channel
                // keeps its previous Eb/No.
                this.Channel.SetEbNo(this.EbNoValue, this.ReferenceChannel, this.Constraint);
            }
            catch (ParameterOutOfRangeException e)
            {
                if (e.HasSuggestedValue)
                {
                    // A throw from this second call is not caught here and leaves Apply before
                    // anything is saved.
                    this.Channel.SetEbNo((double)e.SuggestedValue, this.ReferenceChannel, this.Constraint);
                    clipped = true;
                }
            }
            
            // The value is read back so the field shows what the channel actually holds after
            // clipping or rejection.
            this.EbNoValue = this.Channel.GetEbNo(this.ReferenceChannel);

            // The enums are stored as int, which the restore code in UpdateEbNoDialog checks with
            // Enum.IsDefined.
            this.Channel.ExtendedProperties[this.ReferenceChannelKey] = (int)this.ReferenceChannel.Identifier;
            this.Channel.ExtendedProperties[this.ConstraintKey] = (int)this.Constraint;

            // Every Custom item found is written; if the list held several, the last one scanned
            // would be the one saved.
            foreach (EbNoChannelInfo channelInfo in this.referenceChannelComboBox.Items)
            {
                if (channelInfo.Identifier == EbNoChannel.Custom)
                {
                    // These are stored as double, which matches the "is double" checks used when
                    // restoring them.
                    this.Channel.ExtendedProperties[this.CustomPowerKey] = channelInfo.RelativePower;
                    this.Channel.ExtendedProperties[this.CustomBitRateKey] = channelInfo.BitRate;
                }
            }

            // Listeners are told before the clip notice is shown, so they see the settings while
            // the message box is still open.
            if (this.SettingsApplied != null)
            {
                this.SettingsApplied(this, EventArgs.Empty);
            }

            if (clipped)
            {
                // The control text reflects the read-back value, so the message shows the clipped
                // number with the control's formatting.
                string message = string.Format("Value clipped to {0}.", this.ebNoNumericControl.Text);
                // The empty caption and information icon mark this as a notice rather than an
                // error, and Apply still returns true.
                MessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return true;

        }
    }
}
