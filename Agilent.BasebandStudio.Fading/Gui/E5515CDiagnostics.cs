using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui {
	
	/// <summary>
	/// User control that holds the instrument reference, the mode selection UI and the routines
	/// that turn UI values into ARB command sequences.
	/// </summary>
	internal class E5515CDiagnostics : UserControl {

		/// <summary>
		/// Backing field for E5515C; the click handlers use it without a null check.
		/// </summary>
		private Agilent.BasebandStudio.Fading.Hardware.E5515C e5515C;

		public Agilent.BasebandStudio.Fading.Hardware.E5515C E5515C {
			get { return e5515C; }
			set {
				// Reassigning the same instance does nothing, so the I/Q values the user entered
				// are kept.
				if (value != e5515C) {
					e5515C = value;
					UpdateFromE5515C();
				}
			}
		}

		private NumericUpDown iNumericUpDown;
		private NumericUpDown qNumericUpDown;
		private Label iLabel;
		private Label qLabel;
		private Button disableArbButton;
		private Button enableArbButton;
		private RadioButton fixedIQWaveformRadioButton;
		private RadioButton pulseWaveformRadioButton;
		private GroupBox pulseWaveformGroupBox;
		private Label label1;
		private Label label2;
		private NumericUpDown samplesOnNumericUpDown;
		private NumericUpDown samplesOffNumericUpDown;
		private Label samplesOnLabel;
		private Label samplesOffLabel;
		private GroupBox fixedIQWaveformGroupBox;
		private RadioButton sineWaveRadioButton;
		private GroupBox sineWaveGroupBox;
		private TrackBar iScaleTrackBar;
		private TrackBar qScaleTrackBar;
		private Label qScaleLabel;
		private Label iScaleLabel;
		private Label qOffsetLabel;
		private NumericUpDown qOffsetNumericUpDown;
		private Label qOffsetDegreesLabel;
		private GroupBox calibrationFilesGroupBox;
		private TextBox miscTextBox;
		private TextBox filter1TextBox;
		private TextBox filter2TextBox;
		private TextBox waveformTextBox;
		private RadioButton calibrationFilesRadioButton;
		private Label filter2Label;
		private Label filter1Label;
		private Label waveformLabel;
		private Label miscLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public E5515CDiagnostics() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Runs only from the E5515C setter.
		/// </summary>
		private void UpdateFromE5515C() {
			// The group boxes are among these controls, so they get enabled here too.
			// UpdateGroupBoxState must run after this loop to disable the boxes whose radio button
			// is not checked.
			foreach( Control control in this.Controls ) {
				// With no instrument, every top-level control is disabled, including both buttons,
				// so neither click handler can be reached.
				control.Enabled = E5515C != null;
			}

			// Each new instrument resets the fixed level to full-scale I (8191, the designer
			// maximum) and zero Q.
			iNumericUpDown.Value = iNumericUpDown.Maximum;
			qNumericUpDown.Value = 0;

			UpdateGroupBoxState();
		}
		
		/// <summary>
		/// Reads all four radio buttons on every call, so the result does not depend on which
		/// button raised the event.
		/// </summary>
		private void UpdateGroupBoxState() {
			fixedIQWaveformGroupBox.Enabled = fixedIQWaveformRadioButton.Checked;
			pulseWaveformGroupBox.Enabled = pulseWaveformRadioButton.Checked;
			sineWaveGroupBox.Enabled = sineWaveRadioButton.Checked;
			calibrationFilesGroupBox.Enabled = calibrationFilesRadioButton.Checked;
		}
		
		private void SetupFixedIQ() {
			// Uses a fixed length of 1000 samples, which is within the constructor's limit of
			// 2048.
			E5515CArbWaveform waveform = new E5515CArbWaveform(1000);
			// The designer limits both boxes to -8191..8191, the same range the sample indexer
			// enforces, so these casts never trip its check.
			int i = (int)iNumericUpDown.Value;
			int q = (int)qNumericUpDown.Value;

			for (int index=0; index<waveform.Length; index++) {
				waveform.I[index] = i;
				waveform.Q[index] = q;
			}
			
			waveform.DownloadAndPlay(E5515C);
		}
		
		private void SetupPulseWaveform() {
			int onCount = (int)samplesOnNumericUpDown.Value;
			int offCount = (int)samplesOffNumericUpDown.Value;
			// The designer limits are 48 samples on and 2000 off, so the largest length is 2048.
			// That equals MaxLength, and the constructor accepts it.
			int length = onCount + offCount;
			E5515CArbWaveform waveform = new E5515CArbWaveform(length);

			// For example, 10 on and 2000 off gives 2010 samples: indexes 0 to 9 hold I = 8191,
			// and 10 to 2009 hold zero.
			for (int x=0; x<onCount; x++) {
				waveform.I[x] = E5515CArbWaveform.MaxValue;
				waveform.Q[x] = 0;
			}

			for (int x=onCount; x<length; x++) {
				waveform.I[x] = 0;
				waveform.Q[x] = 0;
			}

			waveform.DownloadAndPlay(E5515C);
		}
		
		private void SetupSineWaveform() {
			// At one degree per sample, 720 samples make exactly two full cycles, so the waveform
			// repeats without a break.
			int length = 720;
			E5515CArbWaveform waveform = new E5515CArbWaveform(length);
			// The track bars run from 0 to 100 percent, so the multiplier stays within 0 to 8191.
			// The int cast truncates toward zero, so every sample stays inside the limits the
			// indexer enforces.
			double iMultiplier = (double)E5515CArbWaveform.MaxValue * iScaleTrackBar.Value / 100.0;
			double qMultiplier = (double)E5515CArbWaveform.MaxValue * qScaleTrackBar.Value / 100.0;
			// The Q offset is a phase shift in degrees from 0 to 360. With the default of 90, Q
			// becomes the cosine of I.
			double radians = (double)qOffsetNumericUpDown.Value * Math.PI / 180.0;
			
			for (int x=0; x<waveform.Length; x++) {
				// x runs from 0 to 719, so the angle sweeps from 0 up to just under 4π.
				double xRadians = (double)x * Math.PI / 180.0;
				// For example, with I Scale at 50 the multiplier is 4095.5, and at x = 90 the
				// sample is (int)4095.5 = 4095.
				waveform.I[x] = (int)(iMultiplier * Math.Sin(xRadians));
				// With Q Scale at 100 and a 90 degree offset, sample 0 gives Q = 8191 while I = 0.
				waveform.Q[x] = (int)(qMultiplier * Math.Sin(xRadians + radians));
			}
		
			waveform.DownloadAndPlay(E5515C);
		}
		
		private void LoadCalibrationFiles() {
			string miscFileName = miscTextBox.Text;
			string filter1FileName = filter1TextBox.Text;
			string filter2FileName = filter2TextBox.Text;
			string waveformFileName = waveformTextBox.Text;
			// The list order sets the check order, so only the first missing path is reported.
			ArrayList fileNames = new ArrayList();
			
			fileNames.Add(miscFileName);
			fileNames.Add(filter1FileName);
			fileNames.Add(filter2FileName);
			fileNames.Add(waveformFileName);
			// Every path is checked before anything is sent, so a missing file leaves the
			// instrument untouched.
			foreach( string file in fileNames) {
				if (!File.Exists(file)) {
					string message = string.Format("File not found, \"{0}\".", file);
					MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			
			double value = 0;
			int y = 0;
			
			E5515C.Send("CALL:OPER:MODE CW");
			E5515C.Query("PL13:LINK:HWI:FUNC? 152,0,0,0,0,0");
			E5515C.Send("PL13:STAT:RFS1:LEV:ALCM:COUP:OVER ON");
			E5515C.Send("CALL:POW:ALC OPEN");
			E5515C.Send("PL13:CAL:END");
			// The state commands before CAL:BEG match those in DownloadAndPlay, so both paths
			// leave the generator set up the same way.
			E5515C.Send("PL13:CAL:BEG");
		
			using( StreamReader miscStream = new StreamReader(miscFileName) ) {
				using( StreamReader filter1Stream = new StreamReader(filter1FileName) ) {
					using( StreamReader filter2Stream = new StreamReader(filter2FileName) ) {
						using( StreamReader waveformStream = new StreamReader(waveformFileName) ) {
							// Each file starts with a header that ends at a line reading exactly
							// "eoh". Only the lines after that marker are read as numbers.
							SkipHeader(miscStream, miscFileName);
		
							// Populate "arb_misc_cal" array
							for (y=0; y<=5; y++) {
								value = Convert.ToDouble(miscStream.ReadLine());
								E5515C.Send("PL13:CAL:DATA 'arb_misc_cal',0," + y + "," + value);
							}

							SkipHeader(filter1Stream, filter1FileName);
		
							SkipHeader(filter2Stream, filter2FileName);
		
							// Populate "arb_filter1_cal" and "arb_filter2_cal" arrays
							for (y=0; y<=69; y++) {
								value = Convert.ToDouble(filter1Stream.ReadLine());
								E5515C.Send("PL13:CAL:DATA 'arb_filter1_cal',0," + y + "," + value);
								value = Convert.ToDouble(filter2Stream.ReadLine());
								E5515C.Send("PL13:CAL:DATA 'arb_filter2_cal',0," + y + "," + value);
							}

							SkipHeader(waveformStream, waveformFileName);
		
							for (int x=0; x<=2047; x++) {
								for (int i=0; i<=1; i++) {
									value = Convert.ToDouble(waveformStream.ReadLine());
									E5515C.Send("PL13:CAL:DATA 'arb_iq_coefficients'," + x + "," + i + "," + value);
								}
							}
							// Closes the calibration session and then runs the same download,
							// function 151 and timing commands that end DownloadAndPlay.
							E5515C.Send("PL13:CAL:END");
							E5515C.Send("PL13:STAT:LSS:CAL:ARB:DOWN");
							E5515C.Query("PL13:LINK:HWI:FUNC? 151,0,0,0,0,0");
							E5515C.Send("PL13:LATC:TIMEREF:CROSSPOINT_S 29");
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads past a calibration file's header, up to its line reading exactly "eoh".
		/// </summary>
		private static void SkipHeader(StreamReader stream, string fileName) {
			string fileLine;
			do {
				fileLine = stream.ReadLine();
				// EndOfStreamException derives from IOException but is not exactly that type, so
				// the click handler shows it and keeps the connection open.
				if (fileLine == null) throw new EndOfStreamException("\"eoh\" not found, \"" + fileName + "\".");
			}
			while( fileLine != "eoh" );
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The container is disposed only on an explicit Dispose, not from a finalizer.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
				
		/// <summary>
		/// Holds one ARB waveform as two parallel sample arrays of equal length and knows the
		/// command sequence that loads and plays it.
		/// </summary>
		internal class E5515CArbWaveform {
			/// <summary>
			/// The sample count limit, and also the number of rows the calibration loader writes.
			/// </summary>
			public const int MaxLength = 2048;
			public const int MaxValue = 8191;
			public const int MinValue = -8191;
			
			/// <summary>
			/// The length and both arrays are fixed at construction, so I, Q and Length stay
			/// consistent.
			/// </summary>
			private readonly int length;
			private readonly ArbWaveformValues i;
			private readonly ArbWaveformValues q;

			public ArbWaveformValues I {
				get { return i; }
			}
			public ArbWaveformValues Q {
				get { return q; }
			}
			public int Length {
				get { return length; }
			}
			
			public E5515CArbWaveform(int length) {
				// A length of zero is accepted, which gives an empty waveform.
				if (length < 0 || length > MaxLength) {
					string message = string.Format("ARB Waveform length must be between 0 and {0} samples.", MaxLength);
					throw new ArgumentOutOfRangeException("length", length, message);
				}
				// Both arrays start with all samples at zero, so builders only need to write the
				// nonzero samples.
				i = new ArbWaveformValues(length);
				q = new ArbWaveformValues(length);
				this.length = length;
			}

			/// <summary>
			/// Sends the samples as I/Q coefficients between CAL:BEG and CAL:END. After that, the
			/// download command and hardware function 151 start playback.
			/// </summary>
			public void DownloadAndPlay(Hardware.E5515C instrument) {
				instrument.Send("CALL:OPER:MODE CW");
				instrument.Query("PL13:LINK:HWI:FUNC? 152,0,0,0,0,0");
				instrument.Send("PL13:STAT:RFS1:LEV:ALCM:COUP:OVER ON");
				instrument.Send("CALL:POW:ALC OPEN");
				instrument.Send("PL13:CAL:BEG");
				for (int index=0; index<Length; index++) {
					instrument.Send(@"PL13:CAL:DATA 'arb_iq_coefficients', {0}, 0, {1}", index, i[index] );
					instrument.Send(@"PL13:CAL:DATA 'arb_iq_coefficients', {0}, 1, {1}", index, q[index] );
				}
				// Misc cal index 0 receives the sample count, so the generator plays only the
				// samples that were sent.
				instrument.Send(@"PL13:CAL:DATA 'arb_misc_cal', 0, 0, {0}", Length );
				instrument.Send(@"PL13:CAL:DATA 'arb_misc_cal', 0, 4, 3");
				instrument.Send("PL13:CAL:END");
				instrument.Send("PL13:STAT:LSS:CAL:ARB:DOWN");
				instrument.Query("PL13:LINK:HWI:FUNC? 151,0,0,0,0,0");
				instrument.Send("PL13:LATC:TIMEREF:CROSSPOINT_S 29");
			}
			
			public class ArbWaveformValues {
				public const int MaxValue = 8191;
				public const int MinValue = -8191;
				
				private readonly int[] values;
				
				/// <summary>
				/// The array itself throws IndexOutOfRangeException for an index outside
				/// 0..length-1.
				/// </summary>
				public int this[int index] {
					get { return values[index]; }
					set {
						// The check runs on every write, so an out-of-range sample throws before
						// it can reach the instrument.
						if (value < MinValue || value > MaxValue) {
							string message = string.Format("Value must be between {0} and {1}.", MinValue, MaxValue );
							throw new ArgumentOutOfRangeException("value", value, message );
						}
						values[index] = value;
					}
				}
				
				/// <summary>
				/// Being internal, this constructor lets only code in this assembly create the
				/// arrays, so each one belongs to an E5515CArbWaveform.
				/// </summary>
				internal ArbWaveformValues(int length) {
					values = new int[length];
				}
			}
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.enableArbButton = new System.Windows.Forms.Button();
			this.iNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.qNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.iLabel = new System.Windows.Forms.Label();
			this.qLabel = new System.Windows.Forms.Label();
			this.disableArbButton = new System.Windows.Forms.Button();
			this.fixedIQWaveformRadioButton = new System.Windows.Forms.RadioButton();
			this.fixedIQWaveformGroupBox = new System.Windows.Forms.GroupBox();
			this.pulseWaveformRadioButton = new System.Windows.Forms.RadioButton();
			this.pulseWaveformGroupBox = new System.Windows.Forms.GroupBox();
			this.samplesOffLabel = new System.Windows.Forms.Label();
			this.samplesOnLabel = new System.Windows.Forms.Label();
			this.samplesOffNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.samplesOnNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.sineWaveRadioButton = new System.Windows.Forms.RadioButton();
			this.sineWaveGroupBox = new System.Windows.Forms.GroupBox();
			this.qOffsetDegreesLabel = new System.Windows.Forms.Label();
			this.qOffsetNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.qOffsetLabel = new System.Windows.Forms.Label();
			this.qScaleLabel = new System.Windows.Forms.Label();
			this.iScaleLabel = new System.Windows.Forms.Label();
			this.qScaleTrackBar = new System.Windows.Forms.TrackBar();
			this.iScaleTrackBar = new System.Windows.Forms.TrackBar();
			this.calibrationFilesGroupBox = new System.Windows.Forms.GroupBox();
			this.filter2Label = new System.Windows.Forms.Label();
			this.filter1Label = new System.Windows.Forms.Label();
			this.waveformLabel = new System.Windows.Forms.Label();
			this.miscLabel = new System.Windows.Forms.Label();
			this.waveformTextBox = new System.Windows.Forms.TextBox();
			this.filter2TextBox = new System.Windows.Forms.TextBox();
			this.filter1TextBox = new System.Windows.Forms.TextBox();
			this.miscTextBox = new System.Windows.Forms.TextBox();
			this.calibrationFilesRadioButton = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.iNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.qNumericUpDown)).BeginInit();
			this.fixedIQWaveformGroupBox.SuspendLayout();
			this.pulseWaveformGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.samplesOffNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.samplesOnNumericUpDown)).BeginInit();
			this.sineWaveGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.qOffsetNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.qScaleTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.iScaleTrackBar)).BeginInit();
			this.calibrationFilesGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// enableArbButton
			// 
			this.enableArbButton.Location = new System.Drawing.Point(32, 400);
			this.enableArbButton.Name = "enableArbButton";
			this.enableArbButton.Size = new System.Drawing.Size(104, 23);
			this.enableArbButton.TabIndex = 1;
			this.enableArbButton.Text = "Enable ARB";
			this.enableArbButton.Click += new System.EventHandler(this.enableArbButton_Click);
			// 
			// iNumericUpDown
			// 
			this.iNumericUpDown.Location = new System.Drawing.Point(48, 24);
			this.iNumericUpDown.Maximum = new System.Decimal(new int[] {
																		   8191,
																		   0,
																		   0,
																		   0});
			this.iNumericUpDown.Minimum = new System.Decimal(new int[] {
																		   8191,
																		   0,
																		   0,
																		   -2147483648});
			this.iNumericUpDown.Name = "iNumericUpDown";
			this.iNumericUpDown.Size = new System.Drawing.Size(56, 20);
			this.iNumericUpDown.TabIndex = 2;
			// 
			// qNumericUpDown
			// 
			this.qNumericUpDown.Location = new System.Drawing.Point(128, 24);
			this.qNumericUpDown.Maximum = new System.Decimal(new int[] {
																		   8191,
																		   0,
																		   0,
																		   0});
			this.qNumericUpDown.Minimum = new System.Decimal(new int[] {
																		   8191,
																		   0,
																		   0,
																		   -2147483648});
			this.qNumericUpDown.Name = "qNumericUpDown";
			this.qNumericUpDown.Size = new System.Drawing.Size(56, 20);
			this.qNumericUpDown.TabIndex = 3;
			// 
			// iLabel
			// 
			this.iLabel.Location = new System.Drawing.Point(32, 24);
			this.iLabel.Name = "iLabel";
			this.iLabel.Size = new System.Drawing.Size(16, 23);
			this.iLabel.TabIndex = 4;
			this.iLabel.Text = "I";
			// 
			// qLabel
			// 
			this.qLabel.Location = new System.Drawing.Point(112, 24);
			this.qLabel.Name = "qLabel";
			this.qLabel.Size = new System.Drawing.Size(16, 23);
			this.qLabel.TabIndex = 5;
			this.qLabel.Text = "Q";
			// 
			// disableArbButton
			// 
			this.disableArbButton.Location = new System.Drawing.Point(144, 400);
			this.disableArbButton.Name = "disableArbButton";
			this.disableArbButton.Size = new System.Drawing.Size(104, 23);
			this.disableArbButton.TabIndex = 6;
			this.disableArbButton.Text = "Disable ARB";
			this.disableArbButton.Click += new System.EventHandler(this.disableArbButton_Click);
			// 
			// fixedIQWaveformRadioButton
			// 
			this.fixedIQWaveformRadioButton.Checked = true;
			this.fixedIQWaveformRadioButton.Location = new System.Drawing.Point(32, 4);
			this.fixedIQWaveformRadioButton.Name = "fixedIQWaveformRadioButton";
			this.fixedIQWaveformRadioButton.Size = new System.Drawing.Size(128, 24);
			this.fixedIQWaveformRadioButton.TabIndex = 7;
			this.fixedIQWaveformRadioButton.TabStop = true;
			this.fixedIQWaveformRadioButton.Text = "Fixed I/Q Waveform";
			this.fixedIQWaveformRadioButton.CheckedChanged += new System.EventHandler(this.fixedIQWaveformRadioButton_CheckedChanged);
			// 
			// fixedIQWaveformGroupBox
			// 
			this.fixedIQWaveformGroupBox.Controls.Add(this.iNumericUpDown);
			this.fixedIQWaveformGroupBox.Controls.Add(this.qNumericUpDown);
			this.fixedIQWaveformGroupBox.Controls.Add(this.iLabel);
			this.fixedIQWaveformGroupBox.Controls.Add(this.qLabel);
			this.fixedIQWaveformGroupBox.Location = new System.Drawing.Point(16, 8);
			this.fixedIQWaveformGroupBox.Name = "fixedIQWaveformGroupBox";
			this.fixedIQWaveformGroupBox.Size = new System.Drawing.Size(248, 56);
			this.fixedIQWaveformGroupBox.TabIndex = 8;
			this.fixedIQWaveformGroupBox.TabStop = false;
			// 
			// pulseWaveformRadioButton
			// 
			this.pulseWaveformRadioButton.Location = new System.Drawing.Point(32, 68);
			this.pulseWaveformRadioButton.Name = "pulseWaveformRadioButton";
			this.pulseWaveformRadioButton.Size = new System.Drawing.Size(128, 24);
			this.pulseWaveformRadioButton.TabIndex = 9;
			this.pulseWaveformRadioButton.Text = "Pulse Waveform";
			this.pulseWaveformRadioButton.CheckedChanged += new System.EventHandler(this.pulseWaveformRadioButton_CheckedChanged);
			// 
			// pulseWaveformGroupBox
			// 
			this.pulseWaveformGroupBox.Controls.Add(this.samplesOffLabel);
			this.pulseWaveformGroupBox.Controls.Add(this.samplesOnLabel);
			this.pulseWaveformGroupBox.Controls.Add(this.samplesOffNumericUpDown);
			this.pulseWaveformGroupBox.Controls.Add(this.samplesOnNumericUpDown);
			this.pulseWaveformGroupBox.Enabled = false;
			this.pulseWaveformGroupBox.Location = new System.Drawing.Point(16, 72);
			this.pulseWaveformGroupBox.Name = "pulseWaveformGroupBox";
			this.pulseWaveformGroupBox.Size = new System.Drawing.Size(248, 80);
			this.pulseWaveformGroupBox.TabIndex = 9;
			this.pulseWaveformGroupBox.TabStop = false;
			// 
			// samplesOffLabel
			// 
			this.samplesOffLabel.Location = new System.Drawing.Point(16, 48);
			this.samplesOffLabel.Name = "samplesOffLabel";
			this.samplesOffLabel.Size = new System.Drawing.Size(80, 23);
			this.samplesOffLabel.TabIndex = 3;
			this.samplesOffLabel.Text = "Samples Off";
			// 
			// samplesOnLabel
			// 
			this.samplesOnLabel.Location = new System.Drawing.Point(16, 24);
			this.samplesOnLabel.Name = "samplesOnLabel";
			this.samplesOnLabel.Size = new System.Drawing.Size(80, 23);
			this.samplesOnLabel.TabIndex = 2;
			this.samplesOnLabel.Text = "Samples On";
			// 
			// samplesOffNumericUpDown
			// 
			this.samplesOffNumericUpDown.Location = new System.Drawing.Point(96, 48);
			this.samplesOffNumericUpDown.Maximum = new System.Decimal(new int[] {
																					2000,
																					0,
																					0,
																					0});
			this.samplesOffNumericUpDown.Name = "samplesOffNumericUpDown";
			this.samplesOffNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.samplesOffNumericUpDown.TabIndex = 1;
			this.samplesOffNumericUpDown.Value = new System.Decimal(new int[] {
																				  2000,
																				  0,
																				  0,
																				  0});
			// 
			// samplesOnNumericUpDown
			// 
			this.samplesOnNumericUpDown.Location = new System.Drawing.Point(96, 24);
			this.samplesOnNumericUpDown.Maximum = new System.Decimal(new int[] {
																				   48,
																				   0,
																				   0,
																				   0});
			this.samplesOnNumericUpDown.Name = "samplesOnNumericUpDown";
			this.samplesOnNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.samplesOnNumericUpDown.TabIndex = 0;
			this.samplesOnNumericUpDown.Value = new System.Decimal(new int[] {
																				 10,
																				 0,
																				 0,
																				 0});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(32, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(140, 23);
			this.label1.TabIndex = 10;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(32, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(140, 23);
			this.label2.TabIndex = 11;
			// 
			// sineWaveRadioButton
			// 
			this.sineWaveRadioButton.Location = new System.Drawing.Point(32, 156);
			this.sineWaveRadioButton.Name = "sineWaveRadioButton";
			this.sineWaveRadioButton.TabIndex = 12;
			this.sineWaveRadioButton.Text = "Sine Wave";
			this.sineWaveRadioButton.CheckedChanged += new System.EventHandler(this.sineWaveRadioButton_CheckedChanged);
			// 
			// sineWaveGroupBox
			// 
			this.sineWaveGroupBox.Controls.Add(this.qOffsetDegreesLabel);
			this.sineWaveGroupBox.Controls.Add(this.qOffsetNumericUpDown);
			this.sineWaveGroupBox.Controls.Add(this.qOffsetLabel);
			this.sineWaveGroupBox.Controls.Add(this.qScaleLabel);
			this.sineWaveGroupBox.Controls.Add(this.iScaleLabel);
			this.sineWaveGroupBox.Controls.Add(this.qScaleTrackBar);
			this.sineWaveGroupBox.Controls.Add(this.iScaleTrackBar);
			this.sineWaveGroupBox.Location = new System.Drawing.Point(16, 160);
			this.sineWaveGroupBox.Name = "sineWaveGroupBox";
			this.sineWaveGroupBox.Size = new System.Drawing.Size(248, 96);
			this.sineWaveGroupBox.TabIndex = 13;
			this.sineWaveGroupBox.TabStop = false;
			// 
			// qOffsetDegreesLabel
			// 
			this.qOffsetDegreesLabel.Location = new System.Drawing.Point(184, 64);
			this.qOffsetDegreesLabel.Name = "qOffsetDegreesLabel";
			this.qOffsetDegreesLabel.Size = new System.Drawing.Size(50, 23);
			this.qOffsetDegreesLabel.TabIndex = 6;
			this.qOffsetDegreesLabel.Text = "Degrees";
			// 
			// qOffsetNumericUpDown
			// 
			this.qOffsetNumericUpDown.Location = new System.Drawing.Point(96, 64);
			this.qOffsetNumericUpDown.Maximum = new System.Decimal(new int[] {
																				 360,
																				 0,
																				 0,
																				 0});
			this.qOffsetNumericUpDown.Name = "qOffsetNumericUpDown";
			this.qOffsetNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.qOffsetNumericUpDown.TabIndex = 5;
			this.qOffsetNumericUpDown.Value = new System.Decimal(new int[] {
																			   90,
																			   0,
																			   0,
																			   0});
			// 
			// qOffsetLabel
			// 
			this.qOffsetLabel.Location = new System.Drawing.Point(8, 64);
			this.qOffsetLabel.Name = "qOffsetLabel";
			this.qOffsetLabel.Size = new System.Drawing.Size(56, 23);
			this.qOffsetLabel.TabIndex = 4;
			this.qOffsetLabel.Text = "Q Offset";
			// 
			// qScaleLabel
			// 
			this.qScaleLabel.Location = new System.Drawing.Point(8, 40);
			this.qScaleLabel.Name = "qScaleLabel";
			this.qScaleLabel.Size = new System.Drawing.Size(56, 23);
			this.qScaleLabel.TabIndex = 3;
			this.qScaleLabel.Text = "Q Scale";
			// 
			// iScaleLabel
			// 
			this.iScaleLabel.Location = new System.Drawing.Point(8, 16);
			this.iScaleLabel.Name = "iScaleLabel";
			this.iScaleLabel.Size = new System.Drawing.Size(56, 23);
			this.iScaleLabel.TabIndex = 2;
			this.iScaleLabel.Text = "I Scale";
			// 
			// qScaleTrackBar
			// 
			this.qScaleTrackBar.AutoSize = false;
			this.qScaleTrackBar.LargeChange = 20;
			this.qScaleTrackBar.Location = new System.Drawing.Point(64, 40);
			this.qScaleTrackBar.Maximum = 100;
			this.qScaleTrackBar.Name = "qScaleTrackBar";
			this.qScaleTrackBar.Size = new System.Drawing.Size(176, 24);
			this.qScaleTrackBar.SmallChange = 5;
			this.qScaleTrackBar.TabIndex = 1;
			this.qScaleTrackBar.TickFrequency = 5;
			this.qScaleTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.qScaleTrackBar.Value = 100;
			// 
			// iScaleTrackBar
			// 
			this.iScaleTrackBar.AutoSize = false;
			this.iScaleTrackBar.LargeChange = 20;
			this.iScaleTrackBar.Location = new System.Drawing.Point(64, 16);
			this.iScaleTrackBar.Maximum = 100;
			this.iScaleTrackBar.Name = "iScaleTrackBar";
			this.iScaleTrackBar.Size = new System.Drawing.Size(176, 24);
			this.iScaleTrackBar.SmallChange = 5;
			this.iScaleTrackBar.TabIndex = 0;
			this.iScaleTrackBar.TickFrequency = 5;
			this.iScaleTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.iScaleTrackBar.Value = 100;
			// 
			// calibrationFilesGroupBox
			// 
			this.calibrationFilesGroupBox.Controls.Add(this.filter2Label);
			this.calibrationFilesGroupBox.Controls.Add(this.filter1Label);
			this.calibrationFilesGroupBox.Controls.Add(this.waveformLabel);
			this.calibrationFilesGroupBox.Controls.Add(this.miscLabel);
			this.calibrationFilesGroupBox.Controls.Add(this.waveformTextBox);
			this.calibrationFilesGroupBox.Controls.Add(this.filter2TextBox);
			this.calibrationFilesGroupBox.Controls.Add(this.filter1TextBox);
			this.calibrationFilesGroupBox.Controls.Add(this.miscTextBox);
			this.calibrationFilesGroupBox.Location = new System.Drawing.Point(16, 264);
			this.calibrationFilesGroupBox.Name = "calibrationFilesGroupBox";
			this.calibrationFilesGroupBox.Size = new System.Drawing.Size(320, 128);
			this.calibrationFilesGroupBox.TabIndex = 14;
			this.calibrationFilesGroupBox.TabStop = false;
			// 
			// filter2Label
			// 
			this.filter2Label.Location = new System.Drawing.Point(8, 72);
			this.filter2Label.Name = "filter2Label";
			this.filter2Label.Size = new System.Drawing.Size(56, 20);
			this.filter2Label.TabIndex = 7;
			this.filter2Label.Text = "Filter2";
			// 
			// filter1Label
			// 
			this.filter1Label.Location = new System.Drawing.Point(8, 48);
			this.filter1Label.Name = "filter1Label";
			this.filter1Label.Size = new System.Drawing.Size(56, 20);
			this.filter1Label.TabIndex = 6;
			this.filter1Label.Text = "Filter1";
			// 
			// waveformLabel
			// 
			this.waveformLabel.Location = new System.Drawing.Point(8, 96);
			this.waveformLabel.Name = "waveformLabel";
			this.waveformLabel.Size = new System.Drawing.Size(56, 20);
			this.waveformLabel.TabIndex = 5;
			this.waveformLabel.Text = "Waveform";
			// 
			// miscLabel
			// 
			this.miscLabel.Location = new System.Drawing.Point(8, 24);
			this.miscLabel.Name = "miscLabel";
			this.miscLabel.Size = new System.Drawing.Size(56, 20);
			this.miscLabel.TabIndex = 4;
			this.miscLabel.Text = "MISC";
			// 
			// waveformTextBox
			// 
			this.waveformTextBox.Location = new System.Drawing.Point(64, 96);
			this.waveformTextBox.Name = "waveformTextBox";
			this.waveformTextBox.Size = new System.Drawing.Size(240, 20);
			this.waveformTextBox.TabIndex = 3;
			this.waveformTextBox.Text = @"C:\Slimer\arb_iq_coefficients_step";
			// 
			// filter2TextBox
			// 
			this.filter2TextBox.Location = new System.Drawing.Point(64, 72);
			this.filter2TextBox.Name = "filter2TextBox";
			this.filter2TextBox.Size = new System.Drawing.Size(240, 20);
			this.filter2TextBox.TabIndex = 2;
			this.filter2TextBox.Text = @"C:\Slimer\my_filter2";
			// 
			// filter1TextBox
			// 
			this.filter1TextBox.Location = new System.Drawing.Point(64, 48);
			this.filter1TextBox.Name = "filter1TextBox";
			this.filter1TextBox.Size = new System.Drawing.Size(240, 20);
			this.filter1TextBox.TabIndex = 1;
			this.filter1TextBox.Text = @"C:\Slimer\arb_filter1_cal_step";
			// 
			// miscTextBox
			// 
			this.miscTextBox.Location = new System.Drawing.Point(64, 24);
			this.miscTextBox.Name = "miscTextBox";
			this.miscTextBox.Size = new System.Drawing.Size(240, 20);
			this.miscTextBox.TabIndex = 0;
			this.miscTextBox.Text = @"C:\Slimer\arb_misc_cal_step";
			// 
			// calibrationFilesRadioButton
			// 
			this.calibrationFilesRadioButton.Location = new System.Drawing.Point(32, 260);
			this.calibrationFilesRadioButton.Name = "calibrationFilesRadioButton";
			this.calibrationFilesRadioButton.Size = new System.Drawing.Size(144, 24);
			this.calibrationFilesRadioButton.TabIndex = 8;
			this.calibrationFilesRadioButton.Text = "Calibration Files";
			this.calibrationFilesRadioButton.CheckedChanged += new System.EventHandler(this.calibrationFilesRadioButton_CheckedChanged);
			// 
			// E5515CDiagnostics
			// 
			this.Controls.Add(this.calibrationFilesRadioButton);
			this.Controls.Add(this.calibrationFilesGroupBox);
			this.Controls.Add(this.sineWaveRadioButton);
			this.Controls.Add(this.pulseWaveformRadioButton);
			this.Controls.Add(this.fixedIQWaveformRadioButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.fixedIQWaveformGroupBox);
			this.Controls.Add(this.disableArbButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pulseWaveformGroupBox);
			this.Controls.Add(this.enableArbButton);
			this.Controls.Add(this.sineWaveGroupBox);
			this.Name = "E5515CDiagnostics";
			this.Size = new System.Drawing.Size(350, 496);
			((System.ComponentModel.ISupportInitialize)(this.iNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.qNumericUpDown)).EndInit();
			this.fixedIQWaveformGroupBox.ResumeLayout(false);
			this.pulseWaveformGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.samplesOffNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.samplesOnNumericUpDown)).EndInit();
			this.sineWaveGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.qOffsetNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.qScaleTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.iScaleTrackBar)).EndInit();
			this.calibrationFilesGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Connects on demand and builds the waveform for whichever radio button is checked. Any
		/// exception is shown to the user instead of being propagated.
		/// </summary>
		private void enableArbButton_Click(object sender, System.EventArgs e) {
			// The cursor is saved so the finally block restores it even when a step throws.
			Cursor oldCursor = Cursor;

			try {
				Cursor = Cursors.WaitCursor;
				// Connects only when not already connected, so repeated clicks reuse one
				// connection.
				if (!E5515C.IsConnected) {
					E5515C.Connect();
				}
	
				// The modes are tested in this order, and the first checked radio button decides
				// which routine runs.
				if (fixedIQWaveformRadioButton.Checked) {
					SetupFixedIQ();
				}
				else if (pulseWaveformRadioButton.Checked) {
					SetupPulseWaveform();
				}
				else if (sineWaveRadioButton.Checked) {
					SetupSineWaveform();
				}
				else if (calibrationFilesRadioButton.Checked) {
					LoadCalibrationFiles();
				}
			}
			catch( Exception ex ) {
				// Only an exception whose type is exactly IOException drops the connection.
				// Subclasses of IOException only show the message.
				if (ex.GetType().Equals(typeof(IOException))) {
					E5515C.Disconnect();
				}
				MessageBox.Show(this, ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			finally {
				Cursor = oldCursor;
			}
		}

		private void disableArbButton_Click(object sender, System.EventArgs e) {
			Cursor oldCursor = Cursor;

			try {
				Cursor = Cursors.WaitCursor;
				if (!E5515C.IsConnected) {
					E5515C.Connect();
				}
				
				// This queries hardware function 152, the same one every enable path queries
				// first, and then returns the set to call mode.
				E5515C.Query("PL13:LINK:HWI:FUNC? 152,0,0,0,0,0");
				E5515C.Send("CALL:OPER:MODE CALL");
			}
			catch( Exception ex ) {
				// Same rule as Enable ARB: only an exception whose type is exactly IOException
				// drops the connection.
				if (ex.GetType().Equals(typeof(IOException))) {
					E5515C.Disconnect();
				}
				MessageBox.Show(this, ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			finally {
				Cursor = oldCursor;
			}
		}

		/// <summary>
		/// CheckedChanged fires for both the button being cleared and the one being checked, so the
		/// state is refreshed twice on each switch, with the same result.
		/// </summary>
		private void fixedIQWaveformRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			UpdateGroupBoxState();	
		}

		private void pulseWaveformRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			UpdateGroupBoxState();	
		}

		private void sineWaveRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			UpdateGroupBoxState();	
		}

		private void calibrationFilesRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			UpdateGroupBoxState();	
		}
	}
}
