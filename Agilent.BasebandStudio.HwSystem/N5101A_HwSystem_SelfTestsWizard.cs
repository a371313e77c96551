using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_HwSystem_SelfTestsWizard.
	/// </summary>
	public class N5101A_HwSystem_SelfTestsWizard : Base_Wizard
	{
		private System.Windows.Forms.TabPage selfTestsTabPage;
		private N5101A_HwSystem_SelfTests n5101A_HwSystem_SelfTests;
		private System.Windows.Forms.TabPage selfTestsInstructionsTabPage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private N5101A_HwSystem m_hwSystem = null;

		/// <summary>
		/// With a null hwSystem, the tab texts stay at their designer defaults and the instructions
		/// page stays empty.
		/// </summary>
		public N5101A_HwSystem_SelfTestsWizard(N5101A_HwSystem hwSystem)
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			m_hwSystem = hwSystem;
			if (hwSystem != null)
			{
				n5101A_HwSystem_SelfTests.HwSystem = hwSystem;
				selfTestsTabPage.Text = "Run Self-Tests for " + hwSystem.SystemDescription;
                // The instructions page is filled once, from the engine's setup text and diagram
                // image.
                N5101A_HwSystem_SelfTestsEngine selfTestsEngine = m_hwSystem.GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine;
                N5101A_HwSystem_TestInstructions instructionsForm = new N5101A_HwSystem_TestInstructions(selfTestsEngine.GetSelfTestsSetupInstructions(),
																										 selfTestsEngine.GetSelfTestsSetupDiagramImage());
				instructionsForm.Location = new Point(8,8);
				selfTestsInstructionsTabPage.Controls.Add(instructionsForm);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.selfTestsTabPage = new System.Windows.Forms.TabPage();
			this.n5101A_HwSystem_SelfTests = new N5101A_HwSystem_SelfTests();
			this.selfTestsInstructionsTabPage = new System.Windows.Forms.TabPage();
			// 
			// Base_Wizard -- tabControl, etc.
			// 
			this.tabControl.SuspendLayout();
			this.selfTestsTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// Base_Wizard -- this.tabControl
			// 
			this.tabControl.Controls.Add(this.selfTestsInstructionsTabPage);
			this.tabControl.Controls.Add(this.selfTestsTabPage);
			this.tabControl.Name = "tabControl";
			// 
			// selfTestsTabPage
			// 
			this.selfTestsTabPage.Controls.Add(this.n5101A_HwSystem_SelfTests);
			this.selfTestsTabPage.Location = new System.Drawing.Point(4, 22);
			this.selfTestsTabPage.Name = "selfTestsTabPage";
			this.selfTestsTabPage.Size = new System.Drawing.Size(454, 302);
			this.selfTestsTabPage.TabIndex = 0;
			this.selfTestsTabPage.Text = "Run Self-Tests";
			// 
			// n5101A_HwSystem_SelfTests
			// 
			this.n5101A_HwSystem_SelfTests.Location = new System.Drawing.Point(14, 1);
			this.n5101A_HwSystem_SelfTests.Name = "n5101A_HwSystem_SelfTests";
			this.n5101A_HwSystem_SelfTests.Size = new System.Drawing.Size(436, 296);
			this.n5101A_HwSystem_SelfTests.TabIndex = 0;
			// 
			// selfTestsInstructionsTabPage
			// 
			this.selfTestsInstructionsTabPage.Location = new System.Drawing.Point(4, 22);
			this.selfTestsInstructionsTabPage.Name = "selfTestsInstructionsTabPage";
			this.selfTestsInstructionsTabPage.Size = new System.Drawing.Size(454, 302);
			this.selfTestsInstructionsTabPage.TabIndex = 1;
			this.selfTestsInstructionsTabPage.Text = "Self-Tests Setup Instructions";
			// 
			// N5101A_HwSystem_SelfTestsWizard
			// 
			this.Name = "N5101A_HwSystem_SelfTestsWizard";
			this.tabControl.ResumeLayout(false);
			this.selfTestsTabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//
		// Base_Wizard overrides...
		//

		public override String Description
		{
			get
			{
				return "Self-Tests Wizard";
			}
		}

		/// <summary>
		/// The self-tests run again each time the self-tests page is entered, including on return
		/// through Back.
		/// </summary>
		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged(page);
			if (page == selfTestsTabPage)	// N.B.: Assumes we only call DoPageChanged from Base_Wizard
			{
				n5101A_HwSystem_SelfTests.RunSelfTests();
				// N.B.: Finish (and not Next) button only when NO problems...
				OnFinishButtonVisible(n5101A_HwSystem_SelfTests.Troubleshooting ? false : true);
			}
		}

		// N.B.: Allow generic wizard to do the work by default;
		// we just need to do some special steps for further troubleshooting if required...
		public override bool DoPageChangingNextButtonPressed(TabPage page)
		{
			// This always returns true, so the base wizard still advances. The troubleshooting
			// dialog's result becomes this wizard's result.
			bool enableNext = true;
			if (page == selfTestsTabPage && n5101A_HwSystem_SelfTests.Troubleshooting)
			{
				System.Windows.Forms.Form troubleshootingForm = new WizardMainForm(m_hwSystem.TroubleshootingWizard);
				DialogResult troubleshootingResult = troubleshootingForm.ShowDialog();
				OnSetDialogResult(troubleshootingResult);
			}
			return enableNext;
		}
	}
}
