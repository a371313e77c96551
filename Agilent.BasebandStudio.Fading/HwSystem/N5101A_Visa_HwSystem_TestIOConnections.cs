using System;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_Visa_HwSystem_TestIOConnections.
	/// </summary>
	partial class N5101A_Visa_HwSystem_TestIOConnections : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label testN5101AConnectionLabel;
		private System.Windows.Forms.Label testN5101AForDramLabel;
		private System.Windows.Forms.Label testVisaConnectionLabel;

		/// <summary>
		/// Create a new N5101A_Visa_HwSystem_TestIOConnections object
		/// </summary>
		public N5101A_Visa_HwSystem_TestIOConnections()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        N5101A_Visa_HwSystem m_hwSystem;
		/// <summary>
		/// HwSystem property. The <see cref="N5101A_Visa_HwSystem"/> to test
		/// </summary>
        public N5101A_Visa_HwSystem HwSystem
		{
            get { return m_hwSystem; }
            set { m_hwSystem = value; }
		}

        bool skipDramVerification = false;
		/// <summary>
        /// Whether the DRAM check is skipped and its label hidden.
		/// </summary>
		public bool SkipDramVerification
		{
			get
			{
                return skipDramVerification;
			}
			set
			{
                skipDramVerification = value;
                // Hiding the DRAM label moves the VISA label up into its slot so no gap is left;
                // the two Y positions must match the designer layout.
                if (skipDramVerification)
                {
                    this.testN5101AForDramLabel.Visible = false;
                    this.testVisaConnectionLabel.Location = new System.Drawing.Point(48, 92);
                }
                else
                {
                    this.testN5101AForDramLabel.Visible = true;
                    this.testVisaConnectionLabel.Location = new System.Drawing.Point(48, 125);
                }
            }
		}

		/// <summary>
		/// Call within verify page as DoPageChanged method executes.
		/// Utilizes labels defined in UserControl for reporting success or failure
		/// of I/O connection.
		/// </summary>
		/// <returns> True if verify completes successfully </returns>
		public bool TestIOConnections()
		{
			bool n5101ATestOkay = false;
			bool visaResourceTestOkay = false;

			// Clearing all three labels first keeps results from a previous run from showing
			// beside the new ones.
			this.testN5101AConnectionLabel.Text = "";
			this.testN5101AForDramLabel.Text = "";
			this.testVisaConnectionLabel.Text = "";

			// With no hardware system assigned, only the first label reports the problem and the
			// other two stay empty.
			if (m_hwSystem == null)
			{
				this.testN5101AConnectionLabel.Text = "HwSystem is null.";
				return false;
			}

            this.testN5101AConnectionLabel.Text = "Testing I/O connection for N5101A PCI card " + m_hwSystem.N5101AName + " ... ";
			// DoEvents repaints the label before the blocking connection test runs, so the user
			// sees which step is in progress.
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            n5101ATestOkay = m_hwSystem.TestN5101AConnection();

			// On the verify panel, have it say PASS or FAIL.
			this.testN5101AConnectionLabel.Text += (n5101ATestOkay? " PASS" : " FAIL");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            this.testN5101AForDramLabel.Text = "Checking for DRAM modules on the N5101A PCI card " + m_hwSystem.N5101AName + " ... ";
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The DRAM probe result is not read here; the label shows the DRAM value held by the
            // hardware system, so when the probe is skipped it reports whatever that value already
            // is.
            if (!skipDramVerification)
            {
                m_hwSystem.TestForDram();
            }
            this.testN5101AForDramLabel.Text += " " + N5101A_HwSystem.ConvertDramSizeToString(m_hwSystem.DRAM) + " detected.";
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			this.testVisaConnectionLabel.Text = String.Format("Testing I/O connection for {0} at {1} ...", 
                m_hwSystem.VisaResourceDescription,
				m_hwSystem.VisaResourceName);
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            visaResourceTestOkay = m_hwSystem.TestVisaResourceConnection();

			// On the verify panel, have it say PASS or FAIL.
			this.testVisaConnectionLabel.Text += (visaResourceTestOkay? " PASS" : " FAIL");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			// Both I/O tests must pass; the DRAM check never affects the result.
			if (n5101ATestOkay) 
			{
				return visaResourceTestOkay;
			}

			return false;
		}
	}
}
