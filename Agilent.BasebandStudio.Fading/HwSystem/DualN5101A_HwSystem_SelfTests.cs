/*
 * Hosts the self-test page of the dual N5101A wizard: an embedded I/O-connection panel on top, a
 * status line, a footer prompt and a details button. Setting HwSystem passes the same system to
 * the inner panel and fetches its self-tests engine. RunSelfTests then runs the connection checks,
 * runs the engine, reports PASS or FAIL and records the outcome in selfTestsPassed. The hosting
 * form reads Troubleshooting afterwards to choose between its Next and Finish buttons.
 */
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// User control for dual N5101A self-tests page.
	/// </summary>

	internal class DualN5101A_HwSystem_SelfTests : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Variables.
		/// </summary>

		private System.ComponentModel.Container components = null;
		private DualN5101A_HwSystem hwSystem = null;
		/// <summary>
		/// Null whenever the system's engine is not an N5101A_HwSystem_SelfTestsEngine, because the
		/// setter casts it with as.
		/// </summary>
		private N5101A_HwSystem_SelfTestsEngine selfTestsEngine = null;
		private DualN5101A_HwSystem_TestIOConnections testIOConnections;
		/// <summary>
		/// Outcome of the last RunSelfTests. It stays false until a run passes, so Troubleshooting
		/// can already be true before any run.
		/// </summary>
		private bool selfTestsPassed = false;
		private System.Windows.Forms.Button viewDetailsButton;
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Label selfTestsLabel;

		public bool SkipDramVerification 
		{
			get {return testIOConnections.SkipDramVerification;}
			set {testIOConnections.SkipDramVerification = value;}
		}

		public DualN5101A_HwSystem HwSystem
		{
			set
			{
				this.hwSystem = value;

				if (this.hwSystem != null)
				{
					this.selfTestsEngine = 
						this.hwSystem.GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine;

					this.testIOConnections.HwSystem = value;
				}
				else
				{
					this.selfTestsEngine = null;

					this.testIOConnections.HwSystem = null;
				}
			}
			get {return this.hwSystem;}
		}

		public bool Troubleshooting
		{
			// True only when a system and an engine are set, the last run did not pass, and the
			// system offers a troubleshooting wizard. The form uses this to label its button Next
			// instead of Finish.
			get {return ((this.hwSystem != null) &&
						 (this.selfTestsEngine != null) &&
						 (this.selfTestsPassed == false) &&
						 (this.hwSystem.TroubleshootingWizard != null));}
		}

		/// <summary>
		/// Constructor.
		/// </summary>

		public DualN5101A_HwSystem_SelfTests()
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
			this.testIOConnections = new Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_HwSystem_TestIOConnections();
			this.viewDetailsButton = new System.Windows.Forms.Button();
			this.footerLabel = new System.Windows.Forms.Label();
			this.selfTestsLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// testIOConnections
			// 
			this.testIOConnections.HwSystem = null;
			this.testIOConnections.Location = new System.Drawing.Point(0, 0);
			this.testIOConnections.Name = "testIOConnections";
			this.testIOConnections.SkipDramVerification = false;
			this.testIOConnections.Size = new System.Drawing.Size(436, 224);
			this.testIOConnections.TabIndex = 0;
			// 
			// viewDetailsButton
			// 
			this.viewDetailsButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.viewDetailsButton.Location = new System.Drawing.Point(344, 224);
			this.viewDetailsButton.Name = "viewDetailsButton";
			this.viewDetailsButton.Size = new System.Drawing.Size(88, 25);
			this.viewDetailsButton.TabIndex = 117;
			this.viewDetailsButton.Text = "View Details";
			this.viewDetailsButton.Visible = false;
			this.viewDetailsButton.Click += new System.EventHandler(this.viewDetailsButton_Click);
			// 
			// footerLabel
			// 
			this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.footerLabel.Location = new System.Drawing.Point(8, 272);
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size(432, 24);
			this.footerLabel.TabIndex = 116;
			this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
			// 
			// selfTestsLabel
			// 
			this.selfTestsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.selfTestsLabel.Location = new System.Drawing.Point(8, 224);
			this.selfTestsLabel.Name = "selfTestsLabel";
			this.selfTestsLabel.Size = new System.Drawing.Size(336, 40);
			this.selfTestsLabel.TabIndex = 115;
			this.selfTestsLabel.Text = "Testing Digital Bus between first N5101A PCI card and ESG/PSG ...";
			// 
			// DualN5101A_HwSystem_SelfTests
			// 
			this.Controls.Add(this.viewDetailsButton);
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.selfTestsLabel);
			this.Controls.Add(this.testIOConnections);
			this.Name = "DualN5101A_HwSystem_SelfTests";
			this.Size = new System.Drawing.Size(448, 296);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Run self-tests.
		/// </summary>

		public void RunSelfTests()
		{
			this.selfTestsLabel.Text = "";
			this.footerLabel.Text = "";

			this.viewDetailsButton.Visible = false;

			this.testIOConnections.TestIOConnections();

			this.selfTestsLabel.Text = "Testing Digital Bus between first N5101A PCI card and ";

			// Example: for a VISA system the label reads "Testing Digital Bus between first N5101A
			// PCI card and <resource description> ...". Otherwise it ends with "instrument ...".
			if (this.hwSystem is DualN5101A_Visa_HwSystem)
			{
				DualN5101A_Visa_HwSystem visaHwSystem = (DualN5101A_Visa_HwSystem) this.hwSystem;

				this.selfTestsLabel.Text += visaHwSystem.VisaResourceDescription + " ...";
			}
			else
			{
				this.selfTestsLabel.Text += "instrument ...";
			}

			Cursor.Current = Cursors.WaitCursor;
			// Lets the updated label and wait cursor paint before the engine call blocks the UI
			// thread.
			Application.DoEvents();

			this.selfTestsPassed = this.selfTestsEngine.RunSelfTests();

			this.selfTestsLabel.Text += " " + ((this.selfTestsPassed == true) ? "PASS" : "FAIL");

			string [] details = this.selfTestsEngine.GetSelfTestDetails();

			// The details button appears only when the engine returned at least one detail line; a
			// null or empty array keeps it hidden.
			this.viewDetailsButton.Visible = ((details != null) && (details.Length > 0));

			Cursor.Current = Cursors.Default;

			this.footerLabel.Text = (this.Troubleshooting == true) ?
										"Click the Next button to run the troubleshooting tests." :
										"Click the Finish button to continue using the hardware system.";

		}

		/// <summary>
		/// Test I/O connections.
		/// </summary>

		public void TestIOConnections()
		{
			this.selfTestsLabel.Text = "";
			this.footerLabel.Text = "";

			this.testIOConnections.TestIOConnections();

			this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
		}

		/// <summary>
		///	View self-tests details.
		/// </summary>

		private void viewDetailsButton_Click(object sender, System.EventArgs e)
		{
			if(this.selfTestsEngine != null)
			{
				SelfTestResultsForm resultsForm = new SelfTestResultsForm();

				resultsForm.SelfTestsEngine = this.selfTestsEngine;

				resultsForm.ShowDialog();
			}
		}
	}
}
