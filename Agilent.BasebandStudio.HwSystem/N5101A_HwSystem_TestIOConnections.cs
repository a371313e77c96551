/*
 * Runs the connection checks of an N5101A_HwSystem in turn and writes each step's progress and
 * result on its own label. HwSystem must be set before TestIOConnections is called. The card check
 * always runs, then the DRAM check, which only records the size it found on the system and never
 * fails the run. A VISA system adds a third check whose result is ANDed into the overall pass.
 */
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that tests the I/O connections of an N5101A hardware system: the N5101A PCI
	/// card, its DRAM and, for a VISA system, the instrument.
	/// </summary>
	public class N5101A_HwSystem_TestIOConnections : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label testN5101AConnectionLabel;
		private System.Windows.Forms.Label testN5101AForDramLabel;
		private System.Windows.Forms.Label testVisaConnectionLabel;

		private N5101A_HwSystem m_hwSystem = null;

		public N5101A_HwSystem_TestIOConnections()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.testN5101AConnectionLabel = new System.Windows.Forms.Label();
			this.testN5101AForDramLabel = new System.Windows.Forms.Label();
			this.testVisaConnectionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// testN5101AConnectionLabel
			this.testN5101AConnectionLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.testN5101AConnectionLabel.Location = new System.Drawing.Point(48, 59);
			this.testN5101AConnectionLabel.Name = "testN5101AConnectionLabel";
			this.testN5101AConnectionLabel.Size = new System.Drawing.Size(352, 32);
			this.testN5101AConnectionLabel.TabIndex = 0;
			// testN5101AForDramLabel
			this.testN5101AForDramLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.testN5101AForDramLabel.Location = new System.Drawing.Point(48, 92);
			this.testN5101AForDramLabel.Name = "testN5101AForDramLabel";
			this.testN5101AForDramLabel.Size = new System.Drawing.Size(352, 32);
			this.testN5101AForDramLabel.TabIndex = 1;
			// testVisaConnectionLabel
			this.testVisaConnectionLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.testVisaConnectionLabel.Location = new System.Drawing.Point(48, 125);
			this.testVisaConnectionLabel.Name = "testVisaConnectionLabel";
			this.testVisaConnectionLabel.Size = new System.Drawing.Size(352, 32);
			this.testVisaConnectionLabel.TabIndex = 2;
			// N5101A_HwSystem_TestIOConnections
			this.Controls.Add(this.testVisaConnectionLabel);
			this.Controls.Add(this.testN5101AForDramLabel);
			this.Controls.Add(this.testN5101AConnectionLabel);
			this.Name = "N5101A_HwSystem_TestIOConnections";
			this.Size = new System.Drawing.Size(436, 180);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The system whose connections are tested.
		/// </summary>
		public N5101A_HwSystem HwSystem
		{
			get { return m_hwSystem; }
			set { m_hwSystem = value; }
		}

		/// <summary>
		/// Tests the card, then its DRAM, then the VISA instrument, each result shown on its line.
		/// Passes when the card and the instrument answer; the DRAM found is stored in the system.
		/// </summary>
		public bool TestIOConnections()
		{
			testN5101AConnectionLabel.Text = "";
			testN5101AForDramLabel.Text = "";
			testVisaConnectionLabel.Text = "";
			if (m_hwSystem == null)
			{
				// Without a system, only the first label shows a message and the call fails.
				testN5101AConnectionLabel.Text = "HwSystem is null.";
				return false;
			}

			testN5101AConnectionLabel.Text = "Testing I/O connection for N5101A PCI card " + m_hwSystem.N5101AName + " ... ";
			// DoEvents repaints the label before the blocking test starts.
			Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			bool passed = m_hwSystem.TestN5101AConnection();
			testN5101AConnectionLabel.Text += passed ? " PASS" : " FAIL";

			testN5101AForDramLabel.Text = "Checking for DRAM modules on the N5101A PCI card " + m_hwSystem.N5101AName + " ... ";
			Application.DoEvents();
			m_hwSystem.TestForDram();
			// The detected size is stored on the system by TestForDram and is read back through
			// its DRAM property for the label.
			testN5101AForDramLabel.Text += " " + N5101A_HwSystem.ConvertDramSizeToString(m_hwSystem.DRAM) + " detected.";

			N5101A_Visa_HwSystem visaSystem = m_hwSystem as N5101A_Visa_HwSystem;
			if (visaSystem != null)
			{
				testVisaConnectionLabel.Text = "Testing I/O connection for " + visaSystem.VisaResourceDescription + " at " + visaSystem.VisaResourceName + " ...";
				Application.DoEvents();
				bool visaPassed = visaSystem.TestVisaResourceConnection();
				testVisaConnectionLabel.Text += visaPassed ? " PASS" : " FAIL";
				// For example, card PASS and instrument FAIL gives false; a non-VISA system
				// returns the card result alone.
				passed = passed && visaPassed;
			}
			Cursor.Current = Cursors.Default;
			return passed;
		}
	}
}
