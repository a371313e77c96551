/*
 * Verifies an N5101A_HwSystem from the base verify wizard's verify tab. A connection-test control
 * on that tab is bound to the hardware system after the designer code runs. Showing the verify tab
 * runs its I/O connection test between StartVerify and FinishVerify.
 */
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	public class N5101A_HwSystem_VerifyWizard : Base_VerifyWizard
	{
		private N5101A_HwSystem_TestIOConnections testIOConnections;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region GUI Code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.testIOConnections = new Agilent.BasebandStudio.HwSystem.N5101A_HwSystem_TestIOConnections();
			this.verifyTabPage.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// verifyTabPage
			// 
			this.verifyTabPage.Controls.Add(this.testIOConnections);
			this.verifyTabPage.Name = "verifyTabPage";
			this.verifyTabPage.Text = "Verify hardware system";
			this.verifyTabPage.Controls.SetChildIndex(this.testIOConnections, 0);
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
			this.testIOConnections.Location = new System.Drawing.Point(8, 20);
			this.testIOConnections.Name = "testIOConnections";
			this.testIOConnections.Size = new System.Drawing.Size(436, 190);
			this.testIOConnections.TabIndex = 155;
			// 
			// N5101A_HwSystem_VerifyWizard
			// 
			this.Name = "N5101A_HwSystem_VerifyWizard";
			this.verifyTabPage.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Wizard Specific Code

		public N5101A_HwSystem_VerifyWizard(N5101A_HwSystem hwSystem) : base(hwSystem)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// InitializeComponent sets HwSystem to null, so the system is bound only after that
			// call.
			testIOConnections.HwSystem = hwSystem;
		}


		public override void DoPageChanged(TabPage page)
		{
			//Make sure we are on the validate tab 
			base.DoPageChanged (page);

			if( page == this.verifyTabPage )
			{
				StartVerify();

				// Runs synchronously inside the page change, bracketed by the base class's verify
				// start and finish steps.
				testIOConnections.TestIOConnections();

				FinishVerify();
			}
		}

		#endregion
	}
}
