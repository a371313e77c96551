using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;  


namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class RuntimeOutputModeForm : System.Windows.Forms.Form
	{  
		private System.Windows.Forms.RadioButton normalRadioButton;

		private System.Windows.Forms.RadioButton noiseOnlyRadioButton;
		private System.Windows.Forms.RadioButton zeroRadioButton;
        private System.Windows.Forms.Button returnButton;
        private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.RadioButton carrierOnlyRadioButton;	
        
		private readonly FadingSimulationProject project;
		private readonly int channelIndex;

        #region Runtime Output Mote Property and Event
        public OutputMode runtimeOutputMode = OutputMode.Normal;
        public OutputMode RuntimeOutputMode
        {
            get
            {
                return this.runtimeOutputMode;
            }
        }

        public event System.EventHandler RuntimeOutputModeChanged;
        #endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        #region Constructor

        public RuntimeOutputModeForm(FadingSimulationProject project, int channelIndex)
        {
            if (project == null) 
			{
				throw new ArgumentNullException("project");
			}

			if (project.Simulation == null) 
			{
				string message = "Cannot use RuntimeOutputModeForm when Simulation is null.";

				throw new InvalidOperationException(message);
			}

			if (channelIndex < 0 || channelIndex >= project.Simulation.Channels.Count) 
			{
				throw new ArgumentOutOfRangeException("channelIndex");
			}

			this.project = project;
			this.channelIndex = channelIndex;

			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			
			this.normalRadioButton.Tag = OutputMode.Normal;
			this.carrierOnlyRadioButton.Tag = OutputMode.CarrierOnly;
			this.noiseOnlyRadioButton.Tag = OutputMode.NoiseOnly;
			this.zeroRadioButton.Tag = OutputMode.Zero;
	
		}

        #endregion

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.returnButton = new System.Windows.Forms.Button();
            this.normalRadioButton = new System.Windows.Forms.RadioButton();
            this.carrierOnlyRadioButton = new System.Windows.Forms.RadioButton();
            this.noiseOnlyRadioButton = new System.Windows.Forms.RadioButton();
            this.zeroRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // returnButton
            // 
            this.returnButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right));
            this.returnButton.Location = new System.Drawing.Point(16, 134);
            this.returnButton.Name = "returnButton";
            this.returnButton.Size = new System.Drawing.Size(286, 23);
            this.returnButton.TabIndex = 1;
            this.returnButton.Text = "Return to Main Window";
            this.returnButton.Click += new System.EventHandler(this.returnButton_Click);
            // 
            // normalRadioButton
            // 
            this.normalRadioButton.Checked = true;
            this.normalRadioButton.Location = new System.Drawing.Point(80, 16);
            this.normalRadioButton.Name = "normalRadioButton";
            this.normalRadioButton.Size = new System.Drawing.Size(136, 24);
            this.normalRadioButton.TabIndex = 0;
            this.normalRadioButton.TabStop = true;
            this.normalRadioButton.Text = "N&ormal";
            this.normalRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // carrierOnlyRadioButton
            // 
            this.carrierOnlyRadioButton.Location = new System.Drawing.Point(80, 40);
            this.carrierOnlyRadioButton.Name = "carrierOnlyRadioButton";
            this.carrierOnlyRadioButton.Size = new System.Drawing.Size(136, 24);
            this.carrierOnlyRadioButton.TabIndex = 1;
            this.carrierOnlyRadioButton.Text = "&Carrier Only";
            this.carrierOnlyRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // noiseOnlyRadioButton
            // 
            this.noiseOnlyRadioButton.Location = new System.Drawing.Point(80, 64);
            this.noiseOnlyRadioButton.Name = "noiseOnlyRadioButton";
            this.noiseOnlyRadioButton.Size = new System.Drawing.Size(136, 24);
            this.noiseOnlyRadioButton.TabIndex = 2;
            this.noiseOnlyRadioButton.Text = "&Noise Only";
            this.noiseOnlyRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // zeroRadioButton
            // 
            this.zeroRadioButton.Location = new System.Drawing.Point(80, 88);
            this.zeroRadioButton.Name = "zeroRadioButton";
            this.zeroRadioButton.Size = new System.Drawing.Size(136, 24);
            this.zeroRadioButton.TabIndex = 3;
            this.zeroRadioButton.Text = "&Zero";
            this.zeroRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.normalRadioButton);
            this.groupBox.Controls.Add(this.carrierOnlyRadioButton);
            this.groupBox.Controls.Add(this.noiseOnlyRadioButton);
            this.groupBox.Controls.Add(this.zeroRadioButton);
            this.groupBox.Location = new System.Drawing.Point(16, 8);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(288, 120);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            // 
            // RuntimeOutputModeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(314, 168);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.returnButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuntimeOutputModeForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Runtime Output Mode";
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Controller and Event Methods

        private void SetRuntimeOutputMode(OutputMode outputMode)
		{
			Cursor cursor = this.Cursor;

            try 
			{
                this.Cursor = Cursors.WaitCursor;

				this.project.SetRuntimeOutputMode(this.channelIndex, outputMode);
				this.runtimeOutputMode = outputMode;
			
				this.CheckRadioButton();

				this.RuntimeOutputModeChanged(this, EventArgs.Empty);
			}
			catch (Exception ex) 
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				if (this.runtimeOutputMode != OutputMode.Normal) 
				{
					this.runtimeOutputMode = OutputMode.Normal;
			
					this.CheckRadioButton();

					this.RuntimeOutputModeChanged(this, EventArgs.Empty);
				}
                System.Threading.Thread.Sleep(500 /* wait to show error window */);
                this.DialogResult = DialogResult.Abort;
            }
			finally 
			{
				this.Cursor = cursor;
			}
		}

        private bool handleCheckedChanged = true;
        
		private void CheckRadioButton()
		{
			try 
			{
                this.handleCheckedChanged = false;
                
                switch (this.runtimeOutputMode)
				{
					case OutputMode.Normal:
						this.normalRadioButton.Checked = true;
						break;
					case OutputMode.CarrierOnly:
						this.carrierOnlyRadioButton.Checked = true;
						break;
					case OutputMode.NoiseOnly:
						this.noiseOnlyRadioButton.Checked = true;
						break;
					case OutputMode.Zero:
						this.zeroRadioButton.Checked = true;
						break;
					default:
						throw new InvalidOperationException();
				}
			}
			catch (Exception ex) 
			{
				MessageBox.Show(this, ex.Message, "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally 
			{
                this.handleCheckedChanged = true;	
			}
		}
		#endregion (Controller and Event Methods)

        
		#region Event Handlers
        private void radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
			
			if (this.handleCheckedChanged && radioButton.Checked)
			{
				this.SetRuntimeOutputMode((OutputMode) radioButton.Tag);
			}
        }

        private void returnButton_Click(object sender, System.EventArgs e)
        {
            try
			{
				this.Cursor = Cursors.WaitCursor;
			
				this.SetRuntimeOutputMode(OutputMode.Normal);
				System.Threading.Thread.Sleep(500);
			}
			catch(Exception ex ) 
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				
				if (this.runtimeOutputMode != OutputMode.Normal) 
				{
					this.runtimeOutputMode = OutputMode.Normal;
			
					this.CheckRadioButton();

					this.RuntimeOutputModeChanged(this, EventArgs.Empty);
				}
				System.Threading.Thread.Sleep(500 /* wait to show error window */);
				this.DialogResult = DialogResult.Abort;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
