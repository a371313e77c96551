using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;

namespace Agilent.BasebandStudio.Fading.Gui
{
    /// <summary>
    /// Summary description for SigGenDiagnostics.
    /// </summary>
    internal class SigGenDiagnostics : System.Windows.Forms.UserControl
    {
        private Hardware.SignalGenerator sigGen;
        private System.Windows.Forms.Label qLabel;
        private System.Windows.Forms.Label iLabel;
        private System.Windows.Forms.NumericUpDown qNumericUpDown;
        private System.Windows.Forms.NumericUpDown iNumericUpDown;
        private System.Windows.Forms.Button fliegenCalButton;
        private System.Windows.Forms.CheckBox fixedIQCheckBox;

        public Hardware.SignalGenerator SigGen
        {
            get
            {
                return sigGen;
            }
            set
            {
                if (value != sigGen)
                {
                    sigGen = value;
                    UpdateFromSigGen();
                }
            }
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SigGenDiagnostics()
        {
            InitializeComponent();
        }

        private void UpdateFromSigGen()
        {
            foreach (Control control in Controls)
            {
                control.Enabled = (SigGen != null);
            }
            iNumericUpDown.Value = iNumericUpDown.Maximum;
            qNumericUpDown.Value = 0;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.qLabel = new System.Windows.Forms.Label();
            this.iLabel = new System.Windows.Forms.Label();
            this.qNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.iNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fliegenCalButton = new System.Windows.Forms.Button();
            this.fixedIQCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.qNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // qLabel
            // 
            this.qLabel.Location = new System.Drawing.Point(240, 8);
            this.qLabel.Name = "qLabel";
            this.qLabel.Size = new System.Drawing.Size(16, 23);
            this.qLabel.TabIndex = 9;
            this.qLabel.Text = "Q";
            // 
            // iLabel
            // 
            this.iLabel.Location = new System.Drawing.Point(160, 8);
            this.iLabel.Name = "iLabel";
            this.iLabel.Size = new System.Drawing.Size(16, 23);
            this.iLabel.TabIndex = 8;
            this.iLabel.Text = "I";
            // 
            // qNumericUpDown
            // 
            this.qNumericUpDown.Location = new System.Drawing.Point(256, 8);
            this.qNumericUpDown.Maximum = new System.Decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.qNumericUpDown.Minimum = new System.Decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.qNumericUpDown.Name = "qNumericUpDown";
            this.qNumericUpDown.Size = new System.Drawing.Size(56, 20);
            this.qNumericUpDown.TabIndex = 7;
            // 
            // iNumericUpDown
            // 
            this.iNumericUpDown.Location = new System.Drawing.Point(176, 8);
            this.iNumericUpDown.Maximum = new System.Decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.iNumericUpDown.Minimum = new System.Decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.iNumericUpDown.Name = "iNumericUpDown";
            this.iNumericUpDown.Size = new System.Drawing.Size(56, 20);
            this.iNumericUpDown.TabIndex = 6;
            this.iNumericUpDown.Value = new System.Decimal(new int[] {
            32767,
            0,
            0,
            0});
            // 
            // fliegenCalButton
            // 
            this.fliegenCalButton.Location = new System.Drawing.Point(8, 8);
            this.fliegenCalButton.Name = "fliegenCalButton";
            this.fliegenCalButton.TabIndex = 10;
            this.fliegenCalButton.Text = "Fliegen Cal";
            this.fliegenCalButton.Click += new System.EventHandler(this.fliegenCalButton_Click);
            // 
            // fixedIQCheckBox
            // 
            this.fixedIQCheckBox.Checked = true;
            this.fixedIQCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.fixedIQCheckBox.Location = new System.Drawing.Point(88, 8);
            this.fixedIQCheckBox.Name = "fixedIQCheckBox";
            this.fixedIQCheckBox.Size = new System.Drawing.Size(72, 24);
            this.fixedIQCheckBox.TabIndex = 11;
            this.fixedIQCheckBox.Text = "Fixed IQ";
            // 
            // SigGenDiagnostics
            // 
            this.Controls.Add(this.fixedIQCheckBox);
            this.Controls.Add(this.fliegenCalButton);
            this.Controls.Add(this.qLabel);
            this.Controls.Add(this.iLabel);
            this.Controls.Add(this.qNumericUpDown);
            this.Controls.Add(this.iNumericUpDown);
            this.Name = "SigGenDiagnostics";
            this.Size = new System.Drawing.Size(350, 219);
            ((System.ComponentModel.ISupportInitialize)(this.qNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void fliegenCalButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!SigGen.IsConnected) SigGen.Connect();

                // The designer limits both boxes to -32768 through 32767, the range of short, so
                // these casts do not overflow.
                short i = (short) iNumericUpDown.Value;
                short q = (short) qNumericUpDown.Value;
                SigGen.SetFixedDigitalIQ(fixedIQCheckBox.Checked, i, q);
            }
            catch (Exception exception)
            {
                // Only an exception whose exact type is IOException drops the connection; derived
                // types are shown but leave it connected. After a drop, the next click reconnects
                // at the top of the try.
                if (exception.GetType().Equals(typeof(IOException)))
                {
                    SigGen.Disconnect();
                }
                MessageBox.Show(this, exception.ToString(), "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
