using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.Forms;

namespace Agilent.BasebandStudio.Fading.Gui 
{
	internal class PowerOffsetDialog : System.Windows.Forms.Form 
	{
        #region Controls
        private Agilent.BasebandStudio.Forms.NumericEntryControl powerOffsetNumericControl;
        private System.Windows.Forms.Label label1;


        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        #endregion

        private readonly Channel channel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private PowerOffsetDialog(Channel channel) 
		{
			if (channel == null) 
			{
				throw new ArgumentNullException("channel");
			}

			this.InitializeComponent();

			this.channel = channel;

			this.powerOffsetNumericControl.Value = (Decimal) this.channel.PowerOffset;

			this.Text = "Power Offset";
			if (this.channel.FadingSimulation != null) 
			{
				int channelIndex = this.channel.FadingSimulation.Channels.IndexOf(channel) + 1;

				this.Text += " - Channel " + channelIndex.ToString();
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
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            this.powerOffsetNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
            this.label1 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // powerOffsetNumericControl
            // 
            this.powerOffsetNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.powerOffsetNumericControl.DecimalPlaces = 2;
            this.powerOffsetNumericControl.Location = new System.Drawing.Point(128, 40);
            this.powerOffsetNumericControl.Maximum = new System.Decimal(new int[] {
                                                                                      200,
                                                                                      0,
                                                                                      0,
                                                                                      0});
            this.powerOffsetNumericControl.Minimum = new System.Decimal(new int[] {
                                                                                      200,
                                                                                      0,
                                                                                      0,
                                                                                      -2147483648});
            this.powerOffsetNumericControl.Name = "powerOffsetNumericControl";
            this.powerOffsetNumericControl.ReadOnly = false;
            this.powerOffsetNumericControl.ShowTrailingZeros = true;
            this.powerOffsetNumericControl.Size = new System.Drawing.Size(88, 20);
            this.powerOffsetNumericControl.TabIndex = 78;
            this.powerOffsetNumericControl.Unit = "dB";
            this.powerOffsetNumericControl.Value = new System.Decimal(new int[] {
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0});
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 40);
            this.label1.Name = "label1";
            this.label1.TabIndex = 79;
            this.label1.Text = "Power Offset";
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(110, 102);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(72, 24);
            this.okButton.TabIndex = 80;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(190, 102);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 24);
            this.cancelButton.TabIndex = 81;
            this.cancelButton.Text = "Cancel";
            // 
            // PowerOffsetDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(274, 136);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.powerOffsetNumericControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PowerOffsetDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Power Offset - Channel (null)";
            this.ResumeLayout(false);

        }
		#endregion Component Designer generated code

		internal static DialogResult ShowDialog(IWin32Window owner, Channel channel) 
		{
			try 
			{
				return new PowerOffsetDialog(channel).ShowDialog(owner);
			}
			catch (Exception ex) 
			{
				MessageBox.Show(owner, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				return DialogResult.Cancel;
			}
		}

        private void okButton_Click(object sender, System.EventArgs e)
        {
            try 
			{
				// Give the OK button the focus. This will cause the Leave event
				// of the power offset control to run if that control has the focus.
				this.okButton.Focus();
				
				// Give the power offset numeric control a chance to process the Leave event.
				Application.DoEvents();

				this.channel.SetPowerOffset((double) this.powerOffsetNumericControl.Value);

				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex) 
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }
	}
}
