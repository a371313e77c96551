/*
 * Shows the results of testing a hardware system's I/O connections and, optionally, of running its
 * self-tests. Setting HwSystem passes the system to the embedded I/O test control. It also takes
 * the system's self-test engine, but only if that engine is an N5101A_HwSystem_SelfTestsEngine.
 * RunSelfTests first tests the I/O connections, then runs the engine and shows PASS or FAIL. It
 * shows View Details when the engine returns detail lines and sets the footer according to
 * Troubleshooting. TestIOConnections does only the first step. HwSystem must be set before
 * RunSelfTests so that an engine is present.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.IOConfig;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_HwSystem_SelfTests.
	/// </summary>
	internal class N5101A_Visa_HwSystem_SelfTests : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Button viewDetailsButton;
        private System.Windows.Forms.Label footerLabel;
        private System.Windows.Forms.Label selfTestsLabel;
        private N5101A_Visa_HwSystem_TestIOConnections testIOConnections;

        /// <summary>
        /// test only
        /// </summary>
        public bool SkipDramVerification
        {
            // Forwards to the embedded I/O test control; the designer sets this value to false.
            get { return this.testIOConnections.SkipDramVerification; }
            set { this.testIOConnections.SkipDramVerification = value; }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private N5101A_Visa_HwSystem m_hwSystem = null;

        private N5101A_HwSystem_SelfTestsEngine m_selfTestsEngine = null;

        /// <summary>
        /// Holds the result of the last RunSelfTests. It stays false until a run passes, so
        /// Troubleshooting can already be true before any run.
        /// </summary>
        private bool m_selfTestsPassed = false;

        #region constructor / cleanup

		internal N5101A_Visa_HwSystem_SelfTests()
		{			
			InitializeComponent();
		}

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

        #endregion constructor / cleanup

        #region UI

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.viewDetailsButton = new System.Windows.Forms.Button();
            this.footerLabel = new System.Windows.Forms.Label();
            this.selfTestsLabel = new System.Windows.Forms.Label();
            this.testIOConnections = new N5101A_Visa_HwSystem_TestIOConnections();
            this.SuspendLayout();
            // 
            // viewDetailsButton
            // 
            this.viewDetailsButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.viewDetailsButton.Location = new System.Drawing.Point(256, 193);
            this.viewDetailsButton.Name = "viewDetailsButton";
            this.viewDetailsButton.Size = new System.Drawing.Size(88, 25);
            this.viewDetailsButton.TabIndex = 114;
            this.viewDetailsButton.Text = "View Details";
            this.viewDetailsButton.Visible = false;
            this.viewDetailsButton.Click += new System.EventHandler(this.viewDetailsButton_Click);
            // 
            // footerLabel
            // 
            this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.footerLabel.Location = new System.Drawing.Point(50, 255);
            this.footerLabel.Name = "footerLabel";
            this.footerLabel.Size = new System.Drawing.Size(352, 32);
            this.footerLabel.TabIndex = 112;
            this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
            // 
            // selfTestsLabel
            // 
            this.selfTestsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.selfTestsLabel.Location = new System.Drawing.Point(50, 198);
            this.selfTestsLabel.Name = "selfTestsLabel";
            this.selfTestsLabel.Size = new System.Drawing.Size(182, 16);
            this.selfTestsLabel.TabIndex = 111;
            this.selfTestsLabel.Text = "Running self-tests ...";
            // 
            // testIOConnections
            // 
            this.testIOConnections.HwSystem = null;
            this.testIOConnections.Location = new System.Drawing.Point(0, 5);
            this.testIOConnections.Name = "testIOConnections";
            this.testIOConnections.Size = new System.Drawing.Size(436, 180);
            this.testIOConnections.SkipDramVerification = false;
            this.testIOConnections.TabIndex = 115;
            // 
            // N5101A_Visa_HwSystem_SelfTests
            // 
            this.Controls.Add(this.testIOConnections);
            this.Controls.Add(this.viewDetailsButton);
            this.Controls.Add(this.footerLabel);
            this.Controls.Add(this.selfTestsLabel);
            this.Name = "N5101A_Visa_HwSystem_SelfTests";
            this.Size = new System.Drawing.Size(436, 296);
            this.ResumeLayout(false);

        }

        #endregion UI

        #region public control methods

        public N5101A_Visa_HwSystem HwSystem
        {
            get { return m_hwSystem; }
            set
            {
                m_hwSystem = value;
                if (m_hwSystem != null)
                {// use self tests engine if any
                    // The as cast leaves the engine null when the system returns none or an engine
                    // of another type; Troubleshooting and viewDetailsButton_Click both check for
                    // that.
                    m_selfTestsEngine = m_hwSystem.GetSelfTestsEngine() as
                                        N5101A_HwSystem_SelfTestsEngine;
                    this.testIOConnections.HwSystem = m_hwSystem;
                }
                else
                {// no self tests engine
                    m_selfTestsEngine = null;
                    this.testIOConnections.HwSystem = null;
                }
            }
        }

        /// <summary>
        /// HwSystem with a self tests engine supporting
        /// troubleshooting after failing self tests.
        /// </summary>
        public bool Troubleshooting
        {
            get
            {
                // True only when a system and an engine are set, the last self-test run did not
                // pass and the system offers a troubleshooting wizard.
                return (this.m_hwSystem != null &&
                        this.m_selfTestsEngine != null &&
                        this.m_selfTestsPassed == false &&
                        this.m_hwSystem.TroubleshootingWizard != null) ?
                        true : false;
            }
        }

        public void RunSelfTests()
        {
            // Clears earlier results first so that a repeated run does not show stale text.
            this.selfTestsLabel.Text = "";
            this.footerLabel.Text = "";
            this.viewDetailsButton.Visible = false;
            this.testIOConnections.TestIOConnections();
            this.selfTestsLabel.Text = "Running self-tests ... ";
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Lets the cleared labels, the new label text and the wait cursor paint before the
            // engine call, which blocks the UI thread until it returns.
            System.Windows.Forms.Application.DoEvents();
            m_selfTestsPassed = m_selfTestsEngine.RunSelfTests();
            // Appends to the text set above; for example, "Running self-tests ... " becomes
            // "Running self-tests ...  PASS".
            this.selfTestsLabel.Text += " " + (m_selfTestsPassed ? "PASS" : "FAIL");
            string[] selfTestDetails = m_selfTestsEngine.GetSelfTestDetails();
            // The button is shown only for a non-null, non-empty detail list; null or zero entries
            // keep it hidden.
            this.viewDetailsButton.Visible = (selfTestDetails != null) &&
                                             (selfTestDetails.Length > 0) ?
                                             true : false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Troubleshooting reads m_selfTestsPassed, which was set just above, so the footer
            // matches this run.
            this.footerLabel.Text = this.Troubleshooting ?
                                    "Click the Next button to run the troubleshooting tests." :
                                    "Click the Finish button to continue using the hardware system.";
        }

        public void TestIOConnections()
        {
            this.selfTestsLabel.Text = "";
            this.footerLabel.Text = "";
            this.testIOConnections.TestIOConnections();
            this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
        }

        #endregion public control methods

        #region event handlers

        private void viewDetailsButton_Click(object sender, System.EventArgs e)
        {
            // This check keeps the button from opening a results form when no engine was taken
            // from the system.
            if (m_selfTestsEngine != null)
            {
                SelfTestResultsForm selfTestResultsForm = new SelfTestResultsForm();
                selfTestResultsForm.SelfTestsEngine = this.m_selfTestsEngine;
                selfTestResultsForm.ShowDialog();
            }
        }

        #endregion event handlers
    }
}
