using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// A wizard that builds a new hardware system. Its own page asks for the name of the new
	/// system; a subclass adds its pages and moves this one to the end with
	/// <see cref="MoveBaseTabPagesToLast" />.
	/// </summary>
	public class Base_AddWizard : Base_Wizard
	{
		protected TabPage systemNameTabPage;
		private Label systemNameLabel;
		private TextBox systemNameTextBox;

		public Base_AddWizard()
		{
			systemNameTabPage = new TabPage();
			systemNameLabel = new Label();
			systemNameTextBox = new TextBox();
			tabControl.SuspendLayout();
			systemNameTabPage.SuspendLayout();
			systemNameLabel.Location = new System.Drawing.Point(22, 16);
			systemNameLabel.Name = "systemNameLabel";
			systemNameLabel.Size = new System.Drawing.Size(400, 32);
			systemNameLabel.Text = "Enter a name for the new hardware system:";
			systemNameTextBox.Location = new System.Drawing.Point(22, 56);
			systemNameTextBox.Name = "systemNameTextBox";
			systemNameTextBox.Size = new System.Drawing.Size(300, 20);
			systemNameTextBox.TabIndex = 0;
			systemNameTabPage.Controls.Add(systemNameLabel);
			systemNameTabPage.Controls.Add(systemNameTextBox);
			systemNameTabPage.Location = new System.Drawing.Point(4, 22);
			systemNameTabPage.Name = "systemNameTabPage";
			systemNameTabPage.Size = new System.Drawing.Size(454, 302);
			systemNameTabPage.Text = "Name the new hardware system";
			tabControl.Controls.Add(systemNameTabPage);
			systemNameTabPage.ResumeLayout(false);
			tabControl.ResumeLayout(false);
		}

		/// <summary>
		/// The system built from the choices made on the pages.
		/// </summary>
		public virtual Base_HwSystem GetNewHwSystem()
		{
			return null;
		}

		protected string GetSystemName()
		{
			return systemNameTextBox.Text.Trim();
		}

		protected void MoveBaseTabPagesToLast()
		{
			tabControl.TabPages.Remove(systemNameTabPage);
			tabControl.TabPages.Add(systemNameTabPage);
		}

		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged(page);
			if (page == systemNameTabPage)
			{
				systemNameTextBox.Select();
			}
		}

		/// <summary>
		/// The name page is left only with a name that no saved system has.
		/// </summary>
		public override bool DoPageChangingNextButtonPressed(TabPage page)
		{
			if (page == systemNameTabPage && !HwSystemManager.SystemNameValid(GetSystemName()))
			{
				MessageBox.Show("Enter a name that no saved hardware system has.", "Hardware System Name",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
	}
}
