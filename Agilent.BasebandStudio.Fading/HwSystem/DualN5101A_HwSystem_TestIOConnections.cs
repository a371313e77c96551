/*
 * Runs the connection checks for a two-card N5101A system and writes a line-by-line report into a
 * read-only text box. It tests each card's connection, then the AUX I/O cable between the cards,
 * then optionally detects and reports the DRAM size on both cards. VISA-based systems and systems
 * that drive an N5102A module each get one more check. The result is true only if every connection
 * check that ran passed; DRAM detection is reported but never affects it.
 */
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem {

	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// User control for dual N5101A page.
	/// </summary>

	internal class DualN5101A_HwSystem_TestIOConnections : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Variables.
		/// </summary>

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox textBox;
		/// <summary>
		/// Set by the owning page or wizard. While it is null, TestIOConnections writes an error
		/// line and returns false.
		/// </summary>
		private DualN5101A_HwSystem hwSystem;
		/// <summary>
		/// When true, the whole DRAM detection pass is skipped.
		/// </summary>
		private bool skipDramVerification;

		/// <summary>
		/// Hardware system.
		/// </summary>

		public DualN5101A_HwSystem HwSystem
		{
			set {this.hwSystem = value;}
			get {return this.hwSystem;}
		}

		public bool SkipDramVerification
		{
			set {this.skipDramVerification = value;}
			get {return this.skipDramVerification;}
		}

		/// <summary>
		/// Constructor.
		/// </summary>

		public DualN5101A_HwSystem_TestIOConnections()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Dispose.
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

			base.Dispose( disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Location = new System.Drawing.Point(8, 8);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.Size = new System.Drawing.Size(424, 208);
			this.textBox.TabIndex = 137;
			this.textBox.Text = "";
			// 
			// DualN5101A_HwSystem_TestIOConnections
			// 
			this.Controls.Add(this.textBox);
			this.Name = "DualN5101A_HwSystem_TestIOConnections";
			this.Size = new System.Drawing.Size(436, 224);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Test I/O connections.
		/// </summary>
		/// <returns>True if tests pass. Otherwise false.</returns>

		public bool TestIOConnections()
		{
			// Clearing first means each call shows only the report for that run.
			this.textBox.Clear();

			if (this.hwSystem == null)
			{
				this.textBox.AppendText("HwSystem is null.");
				return false;
			}

			bool N5101ATestsPass = false;
			bool secondN5101ATestsPass = false;
			bool auxIOConnectionPass = false;

			//	First pass - check if cables are connected ...

			this.textBox.AppendText("Testing I/O connections for N5101A PCI cards ...\r\n");

			this.textBox.AppendText(String.Format("    1. {0} ... ", this.hwSystem.N5101AName));
				
			// Each DoEvents lets the newly appended text repaint before the next blocking hardware
			// call. The wait cursor is shown only around that call.
			Application.DoEvents();

			Cursor.Current = Cursors.WaitCursor;

			N5101ATestsPass = this.hwSystem.TestN5101AConnection();

			this.textBox.AppendText(String.Format("{0}\r\n", (N5101ATestsPass == true) ? "PASS" : "FAIL"));
			
			Cursor.Current = Cursors.Default;

			this.textBox.AppendText(String.Format("    2. {0} ... ", this.hwSystem.SecondN5101AName));

			Application.DoEvents();

			Cursor.Current = Cursors.WaitCursor;

			secondN5101ATestsPass = this.hwSystem.TestSecondN5101AConnection();

			this.textBox.AppendText(String.Format("{0}\r\n", (secondN5101ATestsPass == true) ? "PASS" : "FAIL"));
			
			Cursor.Current = Cursors.Default;

			this.textBox.AppendText("\r\nTesting AUX I/O connection between N5101A PCI cards ...");

			// The AUX I/O test runs even if a card check failed. All three results are kept and
			// combined afterwards.
			auxIOConnectionPass = N5101ATests.TestAuxIOCable(this.hwSystem.N5101A, this.hwSystem.SecondN5101A);

			this.textBox.AppendText(String.Format("{0}\r\n", (auxIOConnectionPass == true) ? "PASS" : "FAIL"));

			//	Second pass - check which memory modules are installed ...

			if (this.skipDramVerification == false)
			{
				this.textBox.AppendText("\r\nChecking for DRAM modules ...\r\n");

				//	For N5101A:

				this.textBox.AppendText(String.Format("    1. {0} ... ", this.hwSystem.N5101AName));
				
				Application.DoEvents();

				Cursor.Current = Cursors.WaitCursor;

				// Detection runs before the size property is read and formatted by
				// ConvertDramSizeToString for the report.
				this.hwSystem.TestForDram();

				this.textBox.AppendText(String.Format("{0} detected.\r\n",
						  N5101A_HwSystem.ConvertDramSizeToString(this.hwSystem.DRAM)));
			
				Cursor.Current = Cursors.Default;

				//	For Second N5101A:

				this.textBox.AppendText(String.Format("    2. {0} ... ", this.hwSystem.SecondN5101AName));
				
				Application.DoEvents();

				Cursor.Current = Cursors.WaitCursor;

				this.hwSystem.TestForDramOnSecondN5101A();

				this.textBox.AppendText(String.Format("{0} detected.\r\n",
						  N5101A_HwSystem.ConvertDramSizeToString(this.hwSystem.SecondN5101ADramSize)));
			
				Cursor.Current = Cursors.Default;
			}

			// Example: first card PASS, second card FAIL and AUX PASS give false. The later checks
			// can only keep or clear this value through &=.
			bool testIOConnectionsPass = (N5101ATestsPass == true) && (secondN5101ATestsPass == true) && (auxIOConnectionPass == true);

			//	Try testing VISA resource.

			if (this.hwSystem is DualN5101A_Visa_HwSystem)
			{
				DualN5101A_Visa_HwSystem visaHwSystem = (DualN5101A_Visa_HwSystem) this.hwSystem;

				string visaResourceDescription = visaHwSystem.VisaResourceDescription;

				this.textBox.AppendText(String.Format(
					"\r\nTesting VISA I/O connection for {0} (connected to first N5101A PCI card) at VISA address {1} ... ",
					visaResourceDescription, visaHwSystem.VisaResourceName));
				
				Application.DoEvents();

				Cursor.Current = Cursors.WaitCursor;

				bool visaTestPass = visaHwSystem.TestVisaResourceConnection();

				this.textBox.AppendText(String.Format("{0}\r\n", (visaTestPass == true) ? "PASS" : "FAIL"));

				Cursor.Current = Cursors.Default;

				testIOConnectionsPass &= visaTestPass;
			}

			//	Try testing connection to N5102A digital interface module

			if (this.hwSystem is DualN5101A_SigGen_N5102A_HwSystem)
			{
				// The N5102A module is reached through the second card, so only SecondN5101A is
				// passed to the test.
				DualN5101A_SigGen_N5102A_HwSystem dualN5101ASigGen5102A_HwSystem =
					(DualN5101A_SigGen_N5102A_HwSystem) this.hwSystem;

				this.textBox.AppendText("\r\nTesting I/O connection N5102A Digital Interface Module (connected to second N5101A PCI card) ... ");
				
				Application.DoEvents();

				Cursor.Current = Cursors.WaitCursor;

				bool n5102aTestsPass = N5101A_N5102A_HwSystem_SelfTestsEngine.TestN5102AConnection(
					dualN5101ASigGen5102A_HwSystem.SecondN5101A);

				this.textBox.AppendText(String.Format("{0}\r\n", (n5102aTestsPass == true) ? "PASS" : "FAIL"));

				Cursor.Current = Cursors.Default;

				testIOConnectionsPass &= n5102aTestsPass;
			}

			return testIOConnectionsPass;
		}
	}
}
