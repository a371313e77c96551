/*
 * Adds an I/O connection test panel to the base verify wizard for dual N5101A systems, along with
 * a button that opens the system's connection diagram. When the wizard switches to its verify tab,
 * the checks run between the base class's StartVerify and FinishVerify calls.
 */
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Verify wizard for dual N5101A hardware systems.
	/// </summary>

	internal class DualN5101A_HwSystem_VerifyWizard : Base_VerifyWizard
	{

		/// <summary>
		/// Variables.
		/// </summary>

		private System.ComponentModel.Container components = null;

		private DualN5101A_HwSystem_TestIOConnections testIOConnections;
		private System.Windows.Forms.Button connectionDiagramButton;

		internal DualN5101A_HwSystem_VerifyWizard(DualN5101A_HwSystem hwSystem, bool skipDramVerification) 
			: base(hwSystem)
		{
			InitializeComponent();

			// Set after InitializeComponent, which creates the panel and sets SkipDramVerification
			// to true, so the caller's value wins.
			this.testIOConnections.SkipDramVerification = skipDramVerification;

			this.testIOConnections.HwSystem = hwSystem;
		}

		/// <summary>
		/// Dispose.
		/// </summary>

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (null != components)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.testIOConnections = new DualN5101A_HwSystem_TestIOConnections();
			this.connectionDiagramButton = new System.Windows.Forms.Button();
			this.verifyTabPage.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// verifyTabPage
			// 
			this.verifyTabPage.Controls.Add(this.connectionDiagramButton);
			this.verifyTabPage.Controls.Add(this.testIOConnections);
			this.verifyTabPage.Name = "verifyTabPage";
			this.verifyTabPage.Controls.SetChildIndex(this.testIOConnections, 0);
			this.verifyTabPage.Controls.SetChildIndex(this.connectionDiagramButton, 0);
			this.verifyTabPage.Controls.SetChildIndex(this.footerLabel, 0);
			// 
			// footerLabel
			// 
			this.footerLabel.Name = "footerLabel";
			// 
			// tabControl
			// 
			this.tabControl.Name = "tabControl";
			// 
			// testIOConnections
			// 
			this.testIOConnections.HwSystem = null;
			this.testIOConnections.Location = new System.Drawing.Point(8, 8);
			this.testIOConnections.Name = "testIOConnections";
			this.testIOConnections.SkipDramVerification = true;
			this.testIOConnections.Size = new System.Drawing.Size(436, 224);
			this.testIOConnections.TabIndex = 156;
			// 
			// connectionDiagramButton
			// 
			this.connectionDiagramButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.connectionDiagramButton.Location = new System.Drawing.Point(16, 264);
			this.connectionDiagramButton.Name = "connectionDiagramButton";
			this.connectionDiagramButton.Size = new System.Drawing.Size(168, 23);
			this.connectionDiagramButton.TabIndex = 157;
			this.connectionDiagramButton.Text = "Connection Diagram ...";
			this.connectionDiagramButton.Click += new System.EventHandler(this.connectionDiagramButton_Click);
			// 
			// DualN5101A_HwSystem_VerifyWizard
			// 
			this.Name = "DualN5101A_HwSystem_VerifyWizard";
			this.verifyTabPage.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged (page);

			if (page == this.verifyTabPage)
			{
				this.StartVerify();

				// The panel clears and rewrites its report each time the verify tab is entered.
				this.testIOConnections.TestIOConnections();

				this.FinishVerify();
			}
		}

		private void connectionDiagramButton_Click(object sender, System.EventArgs e)
		{
			// Uses the system that the constructor stored on the panel.
			this.testIOConnections.HwSystem.ShowConnectionDiagramForm();
		}
	}
}
