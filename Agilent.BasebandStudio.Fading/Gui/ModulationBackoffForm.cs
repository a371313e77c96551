/*
 * Runs a modal dialog that measures baseband power through the SecondN5101A of a non-simulated
 * DigitalInput_SigGen_HwSystem and reports the modulation backoff in dB. The static ShowDialog
 * creates the form and calls RunDialog. RunDialog checks the project, enables the fader, opens the
 * session, shows the form, and after it closes stops the timer, closes the session, disables the
 * fader and closes the project. Inside the dialog, Start builds a BasebandPowerMeasurement from
 * the averaging and blanking choices, and a 200 ms timer polls progress and power through
 * ReadPower. OK takes a final reading into mboDecibels, which ShowDialog returns.
 */
namespace Agilent.BasebandStudio.Fading.Gui
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Agilent.BasebandStudio.Fading;

	internal class ModulationBackoffForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button startButton;
		/// <summary>
		/// Opened in RunDialog before the form is shown and closed after it returns. Every
		/// measurement created by StartMeasurement is built on this session.
		/// </summary>
		private Agilent.BasebandStudio.N5101A.N5101ASession n5101ASession = null;
		/// <summary>
		/// Replaced on each Start and null until the first one, so ReadPower and timer_Tick do
		/// nothing before a measurement has been started.
		/// </summary>
		private BasebandPowerMeasurement measurement = null;
		/// <summary>
		/// Started at the end of StartMeasurement and stopped by ClearMeasurement,
		/// MeasurementComplete and RunDialog. It is owned by components, so Dispose releases it.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label rmsLabel;
		private System.Windows.Forms.TextBox rmsTextBox;
		private System.Windows.Forms.TextBox mboTextBox;
		private System.Windows.Forms.Label mboLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.RadioButton exponentialRadioButton;
		private System.Windows.Forms.RadioButton meanRadioButton;
		private System.Windows.Forms.GroupBox averagingModeGroupBox;
		private System.Windows.Forms.GroupBox blankingGroupBox;
		private System.Windows.Forms.RadioButton noneRadioButton;
		private System.Windows.Forms.RadioButton thresholdRadioButton;
		private System.Windows.Forms.NumericUpDown thresholdNumericUpDown;
		private System.Windows.Forms.Label thresholdLabel;
		private System.Windows.Forms.NumericUpDown samplesExponentNumericUpDown;
		private System.Windows.Forms.Label samplesExponentLabel;
		private System.Windows.Forms.RichTextBox samplesRichTextBox;
		private System.Windows.Forms.RichTextBox alphaRichTextBox;
		private System.Windows.Forms.Label alphaExponentLabel;
		private System.Windows.Forms.NumericUpDown alphaExponentNumericUpDown;
		/// <summary>
		/// Backoff in dB rounded to two decimals by ReadPower. It stays NaN until the first reading
		/// and is read by ShowDialog only when the result is OK.
		/// </summary>
		private double mboDecibels = double.NaN;
		private System.Windows.Forms.RichTextBox alphaRichTextBox2;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button stopButton;

		public ModulationBackoffForm()
		{
			InitializeComponent();

			// superscript = 2^N
			int indexOfSuperscript = this.samplesRichTextBox.Text.IndexOf("2^N");
			// Removing the caret puts N right after the 2. In "Number of Samples = 2^N" the 2 is
			// at index 20, so N ends up at 21, which is indexOfSuperscript+1.
			this.samplesRichTextBox.Text = this.samplesRichTextBox.Text.Replace("2^N", "2N");
			this.samplesRichTextBox.Select(indexOfSuperscript+1, 1);
			// A positive SelectionCharOffset raises the selected character by one font size, so N
			// is drawn as an exponent.
			this.samplesRichTextBox.SelectionCharOffset = (int)this.samplesRichTextBox.Font.Size;

			// superscript = 2N
			this.alphaRichTextBox.Text = "α = 1/2N";
			indexOfSuperscript = this.alphaRichTextBox.Text.IndexOf("2N");
			this.alphaRichTextBox.Select(indexOfSuperscript+1, 1);
			this.alphaRichTextBox.SelectionCharOffset = (int)this.alphaRichTextBox.Font.Size;

			// subscript = in, out
			this.alphaRichTextBox2.Text = "Pout[i] = α * Pin[i] + (1 – α) * Pout[i-1]";
			// Each SelectionCharOffset applies only to the current selection, so every subscript
			// needs its own Select call.
			indexOfSuperscript = this.alphaRichTextBox2.Text.IndexOf("in");
			this.alphaRichTextBox2.Select(indexOfSuperscript, 2);
			// A negative offset of half the font size lowers "in" as a subscript.
			this.alphaRichTextBox2.SelectionCharOffset = -(int)(this.alphaRichTextBox2.Font.Size/2);
			// This first match is the "out" inside the leading Pout[i].
			indexOfSuperscript = this.alphaRichTextBox2.Text.IndexOf("out");
			this.alphaRichTextBox2.Select(indexOfSuperscript, 3);
			this.alphaRichTextBox2.SelectionCharOffset = -(int)(this.alphaRichTextBox2.Font.Size/2);
			// The search starts after the first "out" to find the second "Pout".
			indexOfSuperscript = this.alphaRichTextBox2.Text.IndexOf("out", indexOfSuperscript+1);
			this.alphaRichTextBox2.Select(indexOfSuperscript, 3);
			this.alphaRichTextBox2.SelectionCharOffset = -(int)(this.alphaRichTextBox2.Font.Size/2);
		}

		/// <summary>
		/// Returns NaN unless the dialog closes with OK, including when RunDialog aborts on a
		/// precondition or throws.
		/// </summary>
		internal static double ShowDialog(IWin32Window owner, FadingSimulationProject project)
		{
			ModulationBackoffForm form = null;

			form = new ModulationBackoffForm();
			DialogResult result = DialogResult.None;
			double mbo = double.NaN;

			try
			{
				result = form.RunDialog(owner, project);
			}
			catch (Exception ex)
			{
				MessageBox.Show(owner, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (result == DialogResult.OK)
				mbo = form.mboDecibels;

			return mbo;
		}

		/// <summary>
		/// Aborts without showing the form unless there is exactly one channel resource, it is real
		/// hardware, and its hardware system is a DigitalInput_SigGen_HwSystem.
		/// </summary>
		private DialogResult RunDialog(IWin32Window owner, FadingSimulationProject project)
		{
			if (project == null)
				return DialogResult.Abort;
			if (project.Resources.Count != 1)
				return DialogResult.Abort;
			ChannelResource fadingResource = project.Resources[0];
			if (fadingResource.IsSimulatedHardware)
				return DialogResult.Abort;

			HwSystem.DigitalInput_SigGen_HwSystem _HwSystem = fadingResource.HwSystem as HwSystem.DigitalInput_SigGen_HwSystem;
			if (_HwSystem == null)
				return DialogResult.Abort;

			project.EnableFader();

			// The session opened here must exist before ShowDialog, because every measurement
			// started from the dialog is built on it.
			this.n5101ASession = _HwSystem.SecondN5101A.CreateSession();
			this.n5101ASession.Open();

			// The fader stays enabled for the whole modal run; it is disabled and the project
			// closed only after the dialog returns.
			DialogResult result = base.ShowDialog(owner);

			// The timer is stopped before the session is closed, so no later tick reads power
			// through a session that has already closed.
			this.timer.Stop();
			this.n5101ASession.Close();

			project.DisableFader();
			project.Close();

			return result;
		}

		protected override void Dispose( bool disposing )
		{
			// Only components, which owns the timer, is disposed here; the session is closed in
			// RunDialog.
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
			this.components = new System.ComponentModel.Container();
			this.exponentialRadioButton = new System.Windows.Forms.RadioButton();
			this.meanRadioButton = new System.Windows.Forms.RadioButton();
			this.averagingModeGroupBox = new System.Windows.Forms.GroupBox();
			this.alphaRichTextBox = new System.Windows.Forms.RichTextBox();
			this.alphaRichTextBox2 = new System.Windows.Forms.RichTextBox();
			this.alphaExponentLabel = new System.Windows.Forms.Label();
			this.alphaExponentNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.samplesRichTextBox = new System.Windows.Forms.RichTextBox();
			this.samplesExponentLabel = new System.Windows.Forms.Label();
			this.samplesExponentNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.blankingGroupBox = new System.Windows.Forms.GroupBox();
			this.thresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.noneRadioButton = new System.Windows.Forms.RadioButton();
			this.thresholdRadioButton = new System.Windows.Forms.RadioButton();
			this.thresholdLabel = new System.Windows.Forms.Label();
			this.startButton = new System.Windows.Forms.Button();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.rmsLabel = new System.Windows.Forms.Label();
			this.rmsTextBox = new System.Windows.Forms.TextBox();
			this.mboTextBox = new System.Windows.Forms.TextBox();
			this.mboLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.averagingModeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.alphaExponentNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.samplesExponentNumericUpDown)).BeginInit();
			this.blankingGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.thresholdNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// exponentialRadioButton
			// 
			this.exponentialRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.exponentialRadioButton.Location = new System.Drawing.Point(16, 72);
			this.exponentialRadioButton.Name = "exponentialRadioButton";
			this.exponentialRadioButton.Size = new System.Drawing.Size(152, 24);
			this.exponentialRadioButton.TabIndex = 4;
			this.exponentialRadioButton.Text = "Exponential";
			this.exponentialRadioButton.CheckedChanged += new System.EventHandler(this.exponentialRadioButton_CheckedChanged);
			// 
			// meanRadioButton
			// 
			this.meanRadioButton.Checked = true;
			this.meanRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.meanRadioButton.Location = new System.Drawing.Point(16, 16);
			this.meanRadioButton.Name = "meanRadioButton";
			this.meanRadioButton.Size = new System.Drawing.Size(152, 24);
			this.meanRadioButton.TabIndex = 0;
			this.meanRadioButton.TabStop = true;
			this.meanRadioButton.Text = "Arithmetic Mean";
			this.meanRadioButton.CheckedChanged += new System.EventHandler(this.meanRadioButton_CheckedChanged);
			// 
			// averagingModeGroupBox
			// 
			this.averagingModeGroupBox.Controls.Add(this.alphaRichTextBox);
			this.averagingModeGroupBox.Controls.Add(this.exponentialRadioButton);
			this.averagingModeGroupBox.Controls.Add(this.alphaRichTextBox2);
			this.averagingModeGroupBox.Controls.Add(this.alphaExponentLabel);
			this.averagingModeGroupBox.Controls.Add(this.alphaExponentNumericUpDown);
			this.averagingModeGroupBox.Controls.Add(this.samplesRichTextBox);
			this.averagingModeGroupBox.Controls.Add(this.samplesExponentLabel);
			this.averagingModeGroupBox.Controls.Add(this.samplesExponentNumericUpDown);
			this.averagingModeGroupBox.Controls.Add(this.meanRadioButton);
			this.averagingModeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.averagingModeGroupBox.Location = new System.Drawing.Point(16, 8);
			this.averagingModeGroupBox.Name = "averagingModeGroupBox";
			this.averagingModeGroupBox.Size = new System.Drawing.Size(256, 144);
			this.averagingModeGroupBox.TabIndex = 0;
			this.averagingModeGroupBox.TabStop = false;
			this.averagingModeGroupBox.Text = "Averaging Mode";
			// 
			// alphaRichTextBox
			// 
			this.alphaRichTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.alphaRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.alphaRichTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.alphaRichTextBox.Enabled = false;
			this.alphaRichTextBox.Location = new System.Drawing.Point(88, 90);
			this.alphaRichTextBox.Name = "alphaRichTextBox";
			this.alphaRichTextBox.ReadOnly = true;
			this.alphaRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.alphaRichTextBox.Size = new System.Drawing.Size(160, 24);
			this.alphaRichTextBox.TabIndex = 7;
			this.alphaRichTextBox.TabStop = false;
			this.alphaRichTextBox.Text = "a = 1/2^N";
			this.alphaRichTextBox.WordWrap = false;
			// 
			// alphaRichTextBox2
			// 
			this.alphaRichTextBox2.BackColor = System.Drawing.SystemColors.Control;
			this.alphaRichTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.alphaRichTextBox2.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.alphaRichTextBox2.Enabled = false;
			this.alphaRichTextBox2.Location = new System.Drawing.Point(40, 116);
			this.alphaRichTextBox2.Name = "alphaRichTextBox2";
			this.alphaRichTextBox2.ReadOnly = true;
			this.alphaRichTextBox2.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.alphaRichTextBox2.Size = new System.Drawing.Size(208, 24);
			this.alphaRichTextBox2.TabIndex = 8;
			this.alphaRichTextBox2.TabStop = false;
			this.alphaRichTextBox2.Text = "Pout[i] = a * Pin[i] + (1 – a) * Pout[i-1]";
			this.alphaRichTextBox2.WordWrap = false;
			// 
			// alphaExponentLabel
			// 
			this.alphaExponentLabel.Enabled = false;
			this.alphaExponentLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.alphaExponentLabel.Location = new System.Drawing.Point(16, 96);
			this.alphaExponentLabel.Name = "alphaExponentLabel";
			this.alphaExponentLabel.Size = new System.Drawing.Size(24, 23);
			this.alphaExponentLabel.TabIndex = 5;
			this.alphaExponentLabel.Text = "N";
			this.alphaExponentLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// alphaExponentNumericUpDown
			// 
			this.alphaExponentNumericUpDown.Enabled = false;
			this.alphaExponentNumericUpDown.Location = new System.Drawing.Point(40, 96);
			this.alphaExponentNumericUpDown.Maximum = new System.Decimal(new int[] {
																						30,
																						0,
																						0,
																						0});
			this.alphaExponentNumericUpDown.Name = "alphaExponentNumericUpDown";
			this.alphaExponentNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this.alphaExponentNumericUpDown.TabIndex = 6;
			this.alphaExponentNumericUpDown.Value = new System.Decimal(new int[] {
																					 29,
																					 0,
																					 0,
																					 0});
			// 
			// samplesRichTextBox
			// 
			this.samplesRichTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.samplesRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.samplesRichTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.samplesRichTextBox.Location = new System.Drawing.Point(88, 40);
			this.samplesRichTextBox.Multiline = false;
			this.samplesRichTextBox.Name = "samplesRichTextBox";
			this.samplesRichTextBox.ReadOnly = true;
			this.samplesRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.samplesRichTextBox.Size = new System.Drawing.Size(160, 32);
			this.samplesRichTextBox.TabIndex = 3;
			this.samplesRichTextBox.TabStop = false;
			this.samplesRichTextBox.Text = "Number of Samples = 2^N";
			this.samplesRichTextBox.WordWrap = false;
			// 
			// samplesExponentLabel
			// 
			this.samplesExponentLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.samplesExponentLabel.Location = new System.Drawing.Point(16, 40);
			this.samplesExponentLabel.Name = "samplesExponentLabel";
			this.samplesExponentLabel.Size = new System.Drawing.Size(24, 23);
			this.samplesExponentLabel.TabIndex = 1;
			this.samplesExponentLabel.Text = "N";
			this.samplesExponentLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// samplesExponentNumericUpDown
			// 
			this.samplesExponentNumericUpDown.Location = new System.Drawing.Point(40, 40);
			this.samplesExponentNumericUpDown.Maximum = new System.Decimal(new int[] {
																						 30,
																						 0,
																						 0,
																						 0});
			this.samplesExponentNumericUpDown.Name = "samplesExponentNumericUpDown";
			this.samplesExponentNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this.samplesExponentNumericUpDown.TabIndex = 2;
			this.samplesExponentNumericUpDown.Value = new System.Decimal(new int[] {
																					   29,
																					   0,
																					   0,
																					   0});
			// 
			// blankingGroupBox
			// 
			this.blankingGroupBox.Controls.Add(this.thresholdNumericUpDown);
			this.blankingGroupBox.Controls.Add(this.noneRadioButton);
			this.blankingGroupBox.Controls.Add(this.thresholdRadioButton);
			this.blankingGroupBox.Controls.Add(this.thresholdLabel);
			this.blankingGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.blankingGroupBox.Location = new System.Drawing.Point(280, 8);
			this.blankingGroupBox.Name = "blankingGroupBox";
			this.blankingGroupBox.Size = new System.Drawing.Size(240, 144);
			this.blankingGroupBox.TabIndex = 1;
			this.blankingGroupBox.TabStop = false;
			this.blankingGroupBox.Text = "Blanking";
			// 
			// thresholdNumericUpDown
			// 
			this.thresholdNumericUpDown.Increment = new System.Decimal(new int[] {
																					 16777216,
																					 0,
																					 0,
																					 0});
			this.thresholdNumericUpDown.Location = new System.Drawing.Point(32, 40);
			this.thresholdNumericUpDown.Maximum = new System.Decimal(new int[] {
																				   -2147483648,
																				   0,
																				   0,
																				   0});
			this.thresholdNumericUpDown.Name = "thresholdNumericUpDown";
			this.thresholdNumericUpDown.Size = new System.Drawing.Size(96, 20);
			this.thresholdNumericUpDown.TabIndex = 1;
			// 
			// noneRadioButton
			// 
			this.noneRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.noneRadioButton.Location = new System.Drawing.Point(16, 72);
			this.noneRadioButton.Name = "noneRadioButton";
			this.noneRadioButton.Size = new System.Drawing.Size(152, 24);
			this.noneRadioButton.TabIndex = 3;
			this.noneRadioButton.Text = "None";
			// 
			// thresholdRadioButton
			// 
			this.thresholdRadioButton.Checked = true;
			this.thresholdRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.thresholdRadioButton.Location = new System.Drawing.Point(16, 16);
			this.thresholdRadioButton.Name = "thresholdRadioButton";
			this.thresholdRadioButton.Size = new System.Drawing.Size(152, 24);
			this.thresholdRadioButton.TabIndex = 0;
			this.thresholdRadioButton.TabStop = true;
			this.thresholdRadioButton.Text = "Level";
			this.thresholdRadioButton.CheckedChanged += new System.EventHandler(this.thresholdRadioButton_CheckedChanged);
			// 
			// thresholdLabel
			// 
			this.thresholdLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.thresholdLabel.Location = new System.Drawing.Point(128, 40);
			this.thresholdLabel.Name = "thresholdLabel";
			this.thresholdLabel.TabIndex = 2;
			this.thresholdLabel.Text = "(I² + Q²)";
			// 
			// startButton
			// 
			this.startButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startButton.Location = new System.Drawing.Point(16, 160);
			this.startButton.Name = "startButton";
			this.startButton.TabIndex = 2;
			this.startButton.Text = "Start";
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// timer
			// 
			this.timer.Interval = 200;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 196);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(328, 16);
			this.progressBar.TabIndex = 3;
			// 
			// rmsLabel
			// 
			this.rmsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rmsLabel.Location = new System.Drawing.Point(184, 160);
			this.rmsLabel.Name = "rmsLabel";
			this.rmsLabel.Size = new System.Drawing.Size(56, 23);
			this.rmsLabel.TabIndex = 5;
			this.rmsLabel.Text = "RMS";
			this.rmsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rmsTextBox
			// 
			this.rmsTextBox.Location = new System.Drawing.Point(248, 160);
			this.rmsTextBox.Name = "rmsTextBox";
			this.rmsTextBox.ReadOnly = true;
			this.rmsTextBox.TabIndex = 6;
			this.rmsTextBox.Text = "";
			// 
			// mboTextBox
			// 
			this.mboTextBox.Location = new System.Drawing.Point(416, 160);
			this.mboTextBox.Name = "mboTextBox";
			this.mboTextBox.ReadOnly = true;
			this.mboTextBox.TabIndex = 8;
			this.mboTextBox.Text = "";
			// 
			// mboLabel
			// 
			this.mboLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mboLabel.Location = new System.Drawing.Point(352, 160);
			this.mboLabel.Name = "mboLabel";
			this.mboLabel.Size = new System.Drawing.Size(56, 23);
			this.mboLabel.TabIndex = 7;
			this.mboLabel.Text = "MBO";
			this.mboLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// okButton
			// 
			this.okButton.Enabled = false;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(360, 192);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 9;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(440, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Enabled = false;
			this.stopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.stopButton.Location = new System.Drawing.Point(96, 160);
			this.stopButton.Name = "stopButton";
			this.stopButton.TabIndex = 4;
			this.stopButton.Text = "Stop";
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// ModulationBackoffForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(530, 224);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.mboTextBox);
			this.Controls.Add(this.rmsTextBox);
			this.Controls.Add(this.mboLabel);
			this.Controls.Add(this.rmsLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.blankingGroupBox);
			this.Controls.Add(this.averagingModeGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModulationBackoffForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Modulation Backoff (MBO) Measurement";
			this.averagingModeGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.alphaExponentNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.samplesExponentNumericUpDown)).EndInit();
			this.blankingGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.thresholdNumericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void thresholdRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires when this button is cleared by choosing None, so the
			// threshold entry follows the Level choice both ways.
			this.thresholdNumericUpDown.Enabled = this.thresholdRadioButton.Checked;
			this.thresholdLabel.Enabled = this.thresholdRadioButton.Checked;
		}

		private void meanRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// At start the designer leaves Mean checked and the Exponential controls disabled,
			// which matches what these handlers would set.
			this.samplesExponentLabel.Enabled = this.meanRadioButton.Checked;
			this.samplesExponentNumericUpDown.Enabled = this.meanRadioButton.Checked;
			this.samplesRichTextBox.Enabled = this.meanRadioButton.Checked;
		}

		private void exponentialRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Mirrors meanRadioButton_CheckedChanged, so only the exponent box of the chosen
			// averaging mode can be edited.
			this.alphaExponentLabel.Enabled = this.exponentialRadioButton.Checked;
			this.alphaExponentNumericUpDown.Enabled = this.exponentialRadioButton.Checked;
			this.alphaRichTextBox.Enabled = this.exponentialRadioButton.Checked;
			this.alphaRichTextBox2.Enabled = this.exponentialRadioButton.Checked;
		}

		private void startButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// If StartMeasurement throws, the catch shows the message and ClearMeasurement
				// restores the default cursor and re-enables Start and OK.
				this.Cursor = Cursors.WaitCursor;
				StartMeasurement();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ClearMeasurement();
			}
		}

		private void ClearMeasurement()
		{
			// Resets the display and buttons to idle. OK is enabled here too, and pressing it then
			// reads power from the current measurement object, if there is one, or leaves
			// mboDecibels unchanged if there is none.
			this.timer.Stop();
			this.progressBar.Value = 0;
			this.rmsTextBox.Clear();
			this.mboTextBox.Clear();
			this.Cursor = Cursors.Default;
			this.startButton.Enabled = true;
			this.stopButton.Enabled = false;
			this.okButton.Enabled = true;
		}

		/// <summary>
		/// ClearMeasurement runs first so the timer is stopped and old readings are cleared before
		/// a new measurement begins.
		/// </summary>
		private void StartMeasurement()
		{
			ClearMeasurement();

			// Re-applied because ClearMeasurement has just restored the default cursor and button
			// states.
			this.Cursor = Cursors.WaitCursor;
			this.startButton.Enabled = false;
			this.stopButton.Enabled = true;
			this.okButton.Enabled = false;

			if (this.n5101ASession == null)
				MessageBox.Show(this, "No N5101A PCI card selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			// Built on the session opened in RunDialog; each Start replaces the previous
			// measurement object.
			measurement = new BasebandPowerMeasurement(this.n5101ASession);
			// N comes from the spin box that matches the mode: 2^N samples for Mean, or α = 1/2^N
			// for Exponential. The designer default is N = 29 for both, with 30 as the maximum.
			if (this.meanRadioButton.Checked)
			{
				measurement.AveragingMode = BasebandPowerAveragingMode.Mean;
				measurement.N = (int)this.samplesExponentNumericUpDown.Value;
			}
			else if (this.exponentialRadioButton.Checked)
			{
				measurement.AveragingMode = BasebandPowerAveragingMode.Exponential;
				measurement.N = (int)this.alphaExponentNumericUpDown.Value;
			}
			// The threshold value is passed on in both blanking modes.
			if (this.noneRadioButton.Checked)
			{
				measurement.BlankingMode = BasebandPowerBlankingMode.None;
				measurement.BlankingThreshold = (uint)this.thresholdNumericUpDown.Value;
			}
			else if (this.thresholdRadioButton.Checked)
			{
				measurement.BlankingMode = BasebandPowerBlankingMode.Threshold;
				measurement.BlankingThreshold = (uint)this.thresholdNumericUpDown.Value;
			}

			measurement.StartMeasurement();
			// The timer starts only after the hardware measurement has started, so the first tick
			// already polls a running measurement.
			this.timer.Start();
		}

		private void MeasurementComplete()
		{
			// Stopping the timer first means no further tick runs after this final ReadPower.
			// Stop, OK and the end of an Exponential run all use this method to return the
			// controls to idle.
			this.timer.Stop();
			ReadPower();
			this.progressBar.Value = 0;
			this.Cursor = Cursors.Default;
			this.startButton.Enabled = true;
			this.stopButton.Enabled = false;
			this.okButton.Enabled = true;
		}

		private void ReadPower()
		{
			if (this.measurement != null)
			{
				double rms = Math.Sqrt(this.measurement.ReadAveragePower());
				// Average power is in squared sample units, so its square root is an RMS
				// amplitude; dividing by 327.68 gives percent of 32768. Example: rms 8192 gives
				// 25.00 %.
				double rmsPercent = rms / 327.68;	// full scale = 32768 units
				// Ratio of full scale (Int16.MaxValue + 1 = 32768) to RMS, so a larger value means
				// more headroom. Example: rms 8192 gives a ratio of 4.
				double fullScaleToRmsRatio = ((double)Int16.MaxValue + 1) / rms;
				// Amplitude ratio to dB uses 20·log10, so a ratio of 4 gives about 12.04 dB.
				double peakDecibels = 20 * Math.Log10(fullScaleToRmsRatio);
				// The returned backoff is rounded to the same two decimals shown in the text box,
				// so the caller gets exactly the displayed value.
				this.mboDecibels = double.Parse(peakDecibels.ToString("F2"));
				this.rmsTextBox.Text = rmsPercent.ToString("F2") + " %";
				this.mboTextBox.Text = peakDecibels.ToString("F2") + " dB";
			}
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			if (this.measurement != null)
			{
				// Power is read on every tick, so both text boxes show a running value while the
				// average builds up.
				ReadPower();
				// In Mean mode the bar shows progress modulo 100, so a value of 100 or more wraps
				// to zero instead of exceeding the ProgressBar maximum.
				int progress = Math.Abs(this.measurement.GetProgressPercentage());
				// Mean mode keeps the timer running after 100 % and keeps reading power; only
				// Exponential mode stops by itself.
				if (this.measurement.AveragingMode == BasebandPowerAveragingMode.Mean)
				{
					this.progressBar.Value = progress % 100;
					// Reaching 100 % re-enables Start and OK but leaves Stop enabled, because this
					// branch does not call MeasurementComplete.
					if (progress >= 100)
					{
						this.Cursor = Cursors.Default;
						this.startButton.Enabled = true;
						this.okButton.Enabled = true;
					}
				}
				else
				{
					// This assignment is not wrapped, so a progress value above 100 would exceed
					// the ProgressBar's default maximum.
					this.progressBar.Value = progress;
					if (progress >= 100)
					{
						// Blocks the UI thread for half a second before the final read in
						// MeasurementComplete.
						System.Threading.Thread.Sleep(500);
						MeasurementComplete();
					}
				}
			}
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Resets the display and stops polling before closing. Setting DialogResult ends the
			// modal loop, and RunDialog then closes the session and the project.
			ClearMeasurement();
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Takes a final reading through MeasurementComplete so that mboDecibels matches the
		/// display when the caller reads it.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			MeasurementComplete();
			// With OK as the result, ShowDialog returns the mboDecibels value from the reading
			// just taken.
			this.DialogResult = DialogResult.OK;
		}

		private void stopButton_Click(object sender, System.EventArgs e)
		{
			// Ends polling and takes one last reading, leaving mboDecibels set and the dialog open
			// so the user can still press OK or Start again.
			MeasurementComplete();
		}
	}
}
