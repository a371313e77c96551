/*
 * Adds a results list to the base wizard's verify page. Each time that page is shown, the wizard
 * clears the list, lists the system's connection details, tests the I/O connections and appends a
 * PASS or FAIL line, bracketing the work with StartVerify and FinishVerify.
 */
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Verify wizard that tests the I/O connection of each instrument of a source/Arb/SA system.
	/// </summary>
	public class Source_Arb_SA_HwSystem_VerifyWizard : Base_VerifyWizard
	{
		private System.Windows.Forms.ListBox resultsListBox;
		private Source_Arb_SA_HwSystem m_hwSystem;

		public Source_Arb_SA_HwSystem_VerifyWizard(Source_Arb_SA_HwSystem hwSystem) : base(hwSystem)
		{
			InitializeComponent();
			m_hwSystem = hwSystem;
		}

		private void InitializeComponent()
		{
			this.resultsListBox = new System.Windows.Forms.ListBox();
			this.verifyTabPage.SuspendLayout();
			this.SuspendLayout();
			// resultsListBox
			this.resultsListBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.resultsListBox.HorizontalScrollbar = true;
			this.resultsListBox.Location = new System.Drawing.Point(22, 20);
			this.resultsListBox.Name = "resultsListBox";
			this.resultsListBox.Size = new System.Drawing.Size(410, 225);
			this.resultsListBox.TabIndex = 155;
			// verifyTabPage
			this.verifyTabPage.Controls.Add(this.resultsListBox);
			this.Name = "Source_Arb_SA_HwSystem_VerifyWizard";
			this.verifyTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged(page);
			if (page == verifyTabPage)
			{
				StartVerify();
				resultsListBox.Items.Clear();
				resultsListBox.Items.Add("Testing I/O connections of " + m_hwSystem.Name + " ...");
				resultsListBox.Items.AddRange(m_hwSystem.ConnectionDetails);
				// Paints the listed details before the blocking connection test starts.
				Application.DoEvents();
				resultsListBox.Items.Add(m_hwSystem.TestIOConnections() ? "All instruments connected -- PASS" :
					"Not all instruments connected -- FAIL");
				FinishVerify();
			}
		}
	}
}
