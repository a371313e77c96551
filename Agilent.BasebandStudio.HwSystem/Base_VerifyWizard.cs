using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// A wizard that verifies a saved hardware system on its verify page. A subclass puts its test
	/// on <see cref="verifyTabPage" /> and runs it between <see cref="StartVerify" /> and
	/// <see cref="FinishVerify" />.
	/// </summary>
	public class Base_VerifyWizard : Base_Wizard
	{
		protected TabPage verifyTabPage;
		protected Label footerLabel;
		private Base_HwSystem m_hwSystem;

		public Base_VerifyWizard(Base_HwSystem hwSystem)
		{
			m_hwSystem = hwSystem;
			verifyTabPage = new TabPage();
			footerLabel = new Label();
			tabControl.SuspendLayout();
			verifyTabPage.SuspendLayout();
			footerLabel.Location = new System.Drawing.Point(50, 255);
			footerLabel.Name = "footerLabel";
			footerLabel.Size = new System.Drawing.Size(352, 32);
			footerLabel.Text = "Click the Finish button to use the hardware system.";
			verifyTabPage.Controls.Add(footerLabel);
			verifyTabPage.Location = new System.Drawing.Point(4, 22);
			verifyTabPage.Name = "verifyTabPage";
			verifyTabPage.Size = new System.Drawing.Size(454, 302);
			verifyTabPage.Text = "Verify hardware system";
			tabControl.Controls.Add(verifyTabPage);
			verifyTabPage.ResumeLayout(false);
			tabControl.ResumeLayout(false);
		}

		public Base_HwSystem GetHwSystem()
		{
			return m_hwSystem;
		}

		/// <summary>
		/// Hides the footer and shows the wait cursor while the test runs.
		/// </summary>
		protected void StartVerify()
		{
			footerLabel.Visible = false;
			OnNextButtonEnable(false);
			Cursor.Current = Cursors.WaitCursor;
			Application.DoEvents();
		}

		protected void FinishVerify()
		{
			Cursor.Current = Cursors.Default;
			OnNextButtonEnable(true);
			footerLabel.Visible = true;
		}
	}
}
