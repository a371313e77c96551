using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_Visa_HwSystem_VerifyWizard1.
	/// </summary>
	class N5101A_Visa_HwSystem_VerifyWizard : Agilent.BasebandStudio.HwSystem.Base_VerifyWizard
	{
		private N5101A_Visa_HwSystem_TestIOConnections testIOConnections;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Create a new N5101A_Visa_HwSystem_VerifyWizard object
		/// </summary>
		/// <param name="hwSystem"></param>
		internal N5101A_Visa_HwSystem_VerifyWizard(N5101A_Visa_HwSystem hwSystem, bool skipDramVerification) : 
			base (hwSystem)
		{
			InitializeComponent();

			// SkipDramVerification is set before HwSystem, overriding the false value the designer
			// assigns in InitializeComponent.
			this.testIOConnections.SkipDramVerification = skipDramVerification;
			this.testIOConnections.HwSystem = hwSystem;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.testIOConnections = new N5101A_Visa_HwSystem_TestIOConnections();
            this.verifyTabPage.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            //
            // verifyTabPage
            // 
            this.verifyTabPage.Controls.Add(this.testIOConnections);
            this.verifyTabPage.Name = "verifyTabPage";
            this.verifyTabPage.Controls.SetChildIndex(this.testIOConnections, 0);
            this.verifyTabPage.Controls.SetChildIndex(this.footerLabel, 0);
            this.footerLabel.Name = "footerLabel";

            this.tabControl.Name = "tabControl";
            // 
            // testIOConnections
            // 
            this.testIOConnections.HwSystem = null;
            this.testIOConnections.Location = new System.Drawing.Point(8, 20);
            this.testIOConnections.Name = "testIOConnections";
            this.testIOConnections.Size = new System.Drawing.Size(436, 190);
            this.testIOConnections.SkipDramVerification = false;
            this.testIOConnections.TabIndex = 156;
            // 
            // N5101A_Visa_HwSystem_VerifyWizard1
            // 
            this.Name = "N5101A_Visa_HwSystem_VerifyWizard1";
            this.verifyTabPage.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Called by <see cref="Agilent.BasebandStudio.HwSystem.Base_VerifyWizard.DoPageChanged"/> when user
		/// moves between pages in the verify panel.
		/// </summary>
		/// <param name="page">The current tab page in the verify panel.</param>
		public override void DoPageChanged(System.Windows.Forms.TabPage page)
		{
			base.DoPageChanged (page);

			// Tests run only when the verify page is shown, and run again each time the user comes
			// back to it.
			if (page == this.verifyTabPage)
			{
				// StartVerify and FinishVerify bracket the test, and the result of
				// TestIOConnections is not used here.
				this.StartVerify();

				testIOConnections.TestIOConnections();

				this.FinishVerify();
			}
		}
	}
}
