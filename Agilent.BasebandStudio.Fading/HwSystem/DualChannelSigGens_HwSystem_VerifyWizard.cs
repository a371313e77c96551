/*
 * Verification wizard for a dual-channel system that swaps the base wizard's pages for one verify
 * page per channel. Each page hosts a connection tester bound to that channel's sub-system.
 * Changing to a channel page runs that channel's IO test, with the footer hint hidden while it
 * runs. A loading flag stops page changes reported during the base OnLoad from starting any tests.
 */
using System;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Internal class used for the hardware IO wizard for the dual channel signal generators hardware system.
	/// </summary>
	internal class DualChannelSigGens_HwSystem_VerifyWizard : Base_VerifyWizard
	{
		#region Members
		
		private N5101A_Visa_HwSystem_TestIOConnections testIOConnections;
		private TabPage verifyCh1TabPage;
		private TabPage verifyCh2TabPage;
		private N5101A_Visa_HwSystem_TestIOConnections ch1TestIOConnections;
		private N5101A_Visa_HwSystem_TestIOConnections ch2TestIOConnections;
		private Label footerLabel1;
		private Label footerLabel2;

		private readonly DualChannelSigGens_HwSystem hwSystem;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors/Destructor
		
		public DualChannelSigGens_HwSystem_VerifyWizard(DualChannelSigGens_HwSystem hwSystem, bool skipDramVerification)
			: base(hwSystem)
		{
			if (hwSystem == null)
			{
				throw new ArgumentNullException("hwSystem");
			}
			
			InitializeComponent();
			
			this.hwSystem = hwSystem;
		
			// InitializeComponent leaves every tester's HwSystem null, so the channel sub-systems
			// must be assigned after it runs.
			ch1TestIOConnections.HwSystem = hwSystem.Channel1HwSystem;
			ch2TestIOConnections.HwSystem = hwSystem.Channel2HwSystem;
			ch1TestIOConnections.SkipDramVerification = skipDramVerification;
			ch2TestIOConnections.SkipDramVerification = skipDramVerification;
		
			// Clearing removes every page that InitializeComponent added, then adds back only the
			// two channel pages, in channel order.
			tabControl.TabPages.Clear();
			tabControl.TabPages.Add(verifyCh1TabPage);
			tabControl.TabPages.Add(verifyCh2TabPage);
		}
	
		#endregion
	
		#region Implementation
		
		#region Form Events
		
		/// <summary>
		/// True only while the base OnLoad runs; DoPageChanged reads it to skip testing.
		/// </summary>
		private bool loading = false;
		
		protected override void OnLoad(System.EventArgs e) 
		{
			try
			{
				loading = true;
				base.OnLoad(e);
			}
			finally
			{
				// Reset in finally, so the flag clears even if the base load throws, and later
				// page changes still run tests.
				loading = false;
			}
		}
		
		public override void DoPageChanged(TabPage page)
		{
			// The base page handling runs first, even during loading; only the IO tests are
			// skipped.
			base.DoPageChanged(page);
			
			if (loading)
			{
				return;
			}

			if (page == verifyCh1TabPage)
			{
				// The footer, which tells the user the next step, appears only after the test call
				// returns.
				footerLabel1.Visible = false;
				ch1TestIOConnections.TestIOConnections();
				footerLabel1.Visible = true;
			}
			else if (page == verifyCh2TabPage)
			{
				footerLabel2.Visible = false;
				ch2TestIOConnections.TestIOConnections();
				footerLabel2.Visible = true;
			}
		}
		#endregion

		#region IDisposable Members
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
		#endregion

		#region Misc Private Methods

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.testIOConnections = new Agilent.BasebandStudio.Fading.HwSystem.N5101A_Visa_HwSystem_TestIOConnections();
			this.verifyCh1TabPage = new System.Windows.Forms.TabPage();
			this.footerLabel1 = new System.Windows.Forms.Label();
			this.ch1TestIOConnections = new Agilent.BasebandStudio.Fading.HwSystem.N5101A_Visa_HwSystem_TestIOConnections();
			this.verifyCh2TabPage = new System.Windows.Forms.TabPage();
			this.footerLabel2 = new System.Windows.Forms.Label();
			this.ch2TestIOConnections = new Agilent.BasebandStudio.Fading.HwSystem.N5101A_Visa_HwSystem_TestIOConnections();
			this.verifyTabPage.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.verifyCh1TabPage.SuspendLayout();
			this.verifyCh2TabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// verifyTabPage
			// 
			this.verifyTabPage.Controls.Add(this.testIOConnections);
			this.verifyTabPage.Name = "verifyTabPage";
			this.verifyTabPage.Controls.SetChildIndex(this.footerLabel, 0);
			this.verifyTabPage.Controls.SetChildIndex(this.testIOConnections, 0);
			// 
			// DualChannelSigGens_HwSystem_VerifyWizard
			// 
			this.Name = "DualChannelSigGens_HwSystem_VerifyWizard";
			//
			// footerLabel
			// 
			this.footerLabel.Name = "footerLabel";
			//
			// tabControl
			// 
			this.tabControl.Controls.Add(this.verifyCh1TabPage);
			this.tabControl.Controls.Add(this.verifyCh2TabPage);
			this.tabControl.Name = "tabControl";
			this.tabControl.Controls.SetChildIndex(this.verifyCh2TabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.verifyCh1TabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.verifyTabPage, 0);
			// 
			// testIOConnections
			// 
			this.testIOConnections.HwSystem = null;
			this.testIOConnections.Location = new System.Drawing.Point(8, 20);
			this.testIOConnections.Name = "testIOConnections";
			this.testIOConnections.Size = new System.Drawing.Size(436, 190);
			this.testIOConnections.TabIndex = 156;
			// 
			// verifyCh1TabPage
			// 
			this.verifyCh1TabPage.Controls.Add(this.footerLabel1);
			this.verifyCh1TabPage.Controls.Add(this.ch1TestIOConnections);
			this.verifyCh1TabPage.Location = new System.Drawing.Point(4, 22);
			this.verifyCh1TabPage.Name = "verifyCh1TabPage";
			this.verifyCh1TabPage.Size = new System.Drawing.Size(454, 302);
			this.verifyCh1TabPage.TabIndex = 1;
			this.verifyCh1TabPage.Text = "Channel 1:  Verify hardware system configuration.";
			// 
			// footerLabel1
			// 
			this.footerLabel1.Location = new System.Drawing.Point(56, 240);
			this.footerLabel1.Name = "footerLabel1";
			this.footerLabel1.Size = new System.Drawing.Size(352, 24);
			this.footerLabel1.TabIndex = 158;
			this.footerLabel1.Text = "Press the Next button to verify Channel 2";
			// 
			// ch1TestIOConnections
			// 
			this.ch1TestIOConnections.HwSystem = null;
			this.ch1TestIOConnections.Location = new System.Drawing.Point(8, 20);
			this.ch1TestIOConnections.Name = "ch1TestIOConnections";
			this.ch1TestIOConnections.Size = new System.Drawing.Size(436, 190);
			this.ch1TestIOConnections.TabIndex = 157;
			// 
			// verifyCh2TabPage
			// 
			this.verifyCh2TabPage.Controls.Add(this.footerLabel2);
			this.verifyCh2TabPage.Controls.Add(this.ch2TestIOConnections);
			this.verifyCh2TabPage.Location = new System.Drawing.Point(4, 22);
			this.verifyCh2TabPage.Name = "verifyCh2TabPage";
			this.verifyCh2TabPage.Size = new System.Drawing.Size(454, 302);
			this.verifyCh2TabPage.TabIndex = 2;
			this.verifyCh2TabPage.Text = "Channel 2:  Verify hardware system configuration.";
			// 
			// footerLabel2
			// 
			this.footerLabel2.Location = new System.Drawing.Point(56, 240);
			this.footerLabel2.Name = "footerLabel2";
			this.footerLabel2.Size = new System.Drawing.Size(352, 24);
			this.footerLabel2.TabIndex = 159;
			this.footerLabel2.Text = "Press the Finish button to start using the hardware system.";
			// 
			// ch2TestIOConnections
			// 
			this.ch2TestIOConnections.HwSystem = null;
			this.ch2TestIOConnections.Location = new System.Drawing.Point(8, 20);
			this.ch2TestIOConnections.Name = "ch2TestIOConnections";
			this.ch2TestIOConnections.Size = new System.Drawing.Size(436, 190);
			this.ch2TestIOConnections.TabIndex = 158;
			this.verifyTabPage.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.verifyCh1TabPage.ResumeLayout(false);
			this.verifyCh2TabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
		
		#endregion
	}
}
