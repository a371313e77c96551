/*
 * Shows I/O connection results followed by a pass or fail self-test result for an N5101A system.
 * The HwSystem setter must come first: it supplies the self-test engine that RunSelfTests calls
 * and hands the system to the embedded I/O test control. After a run, the footer asks the user to
 * continue with troubleshooting only when Troubleshooting is true. The View Details button opens
 * the engine's detailed results in a dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class N5101A_HwSystem_SelfTests : System.Windows.Forms.UserControl
    {
        private Button viewDetailsButton;
        private N5101A_HwSystem_TestIOConnections testIOConnections;
        private Label footerLabel;
        private Label selfTestsLabel;

        private System.ComponentModel.Container components = null;

        #region Member fields

        private N5101A_HwSystem m_hwSystem = null;
        private N5101A_HwSystem_SelfTestsEngine m_selfTestsEngine = null;
        /// <summary>
        /// Holds the result of the latest RunSelfTests; it stays false before any run.
        /// </summary>
        private bool m_selfTestsPassed = false;
        #endregion Member fields

        public N5101A_HwSystem_SelfTests()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.viewDetailsButton = new System.Windows.Forms.Button();
            this.testIOConnections = new Agilent.BasebandStudio.HwSystem.N5101A_HwSystem_TestIOConnections();
            this.footerLabel = new System.Windows.Forms.Label();
            this.selfTestsLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // viewDetailsButton
            // 
            this.viewDetailsButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.viewDetailsButton.Location = new System.Drawing.Point(256, 193);
            this.viewDetailsButton.Name = "viewDetailsButton";
            this.viewDetailsButton.Size = new System.Drawing.Size(88, 25);
            this.viewDetailsButton.TabIndex = 114;
            this.viewDetailsButton.Text = "View Details";
            this.viewDetailsButton.Visible = false;
            this.viewDetailsButton.Click += new System.EventHandler(this.viewDetailsButton_Click);
            // 
            // testIOConnections
            // 
            this.testIOConnections.HwSystem = null;
            this.testIOConnections.Location = new System.Drawing.Point(0, 5);
            this.testIOConnections.Name = "testIOConnections";
            this.testIOConnections.Size = new System.Drawing.Size(436, 180);
            this.testIOConnections.TabIndex = 113;
            // 
            // footerLabel
            // 
            this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.footerLabel.Location = new System.Drawing.Point(50, 255);
            this.footerLabel.Name = "footerLabel";
            this.footerLabel.Size = new System.Drawing.Size(352, 32);
            this.footerLabel.TabIndex = 112;
            this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
            // 
            // selfTestsLabel
            // 
            this.selfTestsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selfTestsLabel.Location = new System.Drawing.Point(50, 198);
            this.selfTestsLabel.Name = "selfTestsLabel";
            this.selfTestsLabel.Size = new System.Drawing.Size(182, 16);
            this.selfTestsLabel.TabIndex = 111;
            this.selfTestsLabel.Text = "Running self-tests ...";
            // 
            // N5101A_HwSystem_SelfTests
            // 
            this.Controls.Add(this.viewDetailsButton);
            this.Controls.Add(this.testIOConnections);
            this.Controls.Add(this.footerLabel);
            this.Controls.Add(this.selfTestsLabel);
            this.Name = "N5101A_HwSystem_SelfTests";
            this.Size = new System.Drawing.Size(436, 296);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        ///  Sets the hardware system whose self-tests are run
        /// </summary>
        public N5101A_HwSystem HwSystem
        {
            set
            {
                m_hwSystem = value;
                if (m_hwSystem != null)
                {
                    // The as-cast yields null for any other engine type, which makes
                    // Troubleshooting false.
                    m_selfTestsEngine = m_hwSystem.GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine;
                    testIOConnections.HwSystem = m_hwSystem;
                }
            }
        }

        /// <summary>
        /// Determines whether troubleshooting tests should be run
        /// </summary>
        public bool Troubleshooting
        {
            get
            {
                // Troubleshooting is offered only when self-tests have not passed and the system
                // provides a troubleshooting wizard.
                return (m_hwSystem != null)
                    && (m_selfTestsEngine != null)
                    && !m_selfTestsPassed
                    && (m_hwSystem.TroubleshootingWizard != null);
            }
        }


        public void RunSelfTests()
        {
            selfTestsLabel.Text = "";
            footerLabel.Text = "";
            viewDetailsButton.Visible = false;

            // Run the I/O connections tests
            testIOConnections.TestIOConnections();

            // Run the self-tests
            selfTestsLabel.Text = "Running self-tests ... ";
            Cursor.Current = Cursors.WaitCursor;
            // Pumps pending messages so the label and wait cursor repaint before the engine call
            // blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();

            m_selfTestsPassed = m_selfTestsEngine.RunSelfTests();
            // The label already ends in a space, so the result reads "Running self-tests ...
            // PASS" with two spaces.
            selfTestsLabel.Text += " " + (m_selfTestsPassed ? "PASS" : "FAIL");

            string[] selfTestDetails = m_selfTestsEngine.GetSelfTestDetails();
            // The button shows only when there is at least one detail line.
            viewDetailsButton.Visible = (selfTestDetails != null) && (selfTestDetails.Length > 0);

            Cursor.Current = Cursors.Default;

            footerLabel.Text = this.Troubleshooting ?
                "Click the Next button to run the troubleshooting tests." :
                "Click the Finish button to continue using the hardware system.";
        }

        /// <summary>
        /// Runs only the I/O tests and leaves the View Details button unchanged.
        /// </summary>
        public void TestIOConnections()
        {
            selfTestsLabel.Text = "";
            footerLabel.Text = "";

            testIOConnections.TestIOConnections();

            footerLabel.Text = "Click the Finish button to continue using the hardware system.";
        }

        private void viewDetailsButton_Click(object sender, EventArgs e)
        {
            if (m_selfTestsEngine != null)
            {
                SelfTestResultsForm f = new SelfTestResultsForm();
                f.SelfTestsEngine = m_selfTestsEngine;

                f.ShowDialog();
            }
        }
    }
}
