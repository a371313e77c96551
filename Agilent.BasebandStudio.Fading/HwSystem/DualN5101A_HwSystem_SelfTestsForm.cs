/*
 * Wraps the self-test page in a fixed-size wizard dialog with a header, a Next/Finish button and a
 * Cancel button. The constructor passes the system and the DRAM flag to the embedded page and
 * builds the headers from runSelfTests. OnLoad then shows the form and runs either the full
 * self-tests or only the I/O connection checks. When the self-tests leave troubleshooting
 * available, the button reads Next, and clicking it opens the system's troubleshooting wizard.
 */
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Main wizard form for dual N5101A self-tests.
	/// </summary>

	internal class DualN5101A_HwSystem_SelfTestsForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Variables.
		/// </summary>

		private System.ComponentModel.Container components = null;
		private readonly DualN5101A_HwSystem hwSystem = null;
		private readonly bool runSelfTests = false;
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox footerGroupBox;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private System.Windows.Forms.Label pageTitleLabel;
		private System.Windows.Forms.GroupBox headerBox;
		private DualN5101A_HwSystem_SelfTests dualN5101A_HwSystem_SelfTests;

		public DualN5101A_HwSystem_SelfTestsForm(DualN5101A_HwSystem hwSystem, bool runSelfTests, bool skipDramVerification)
		{
			// The system is required because the header text reads its SystemDescription and the
			// Next button reads its TroubleshootingWizard.
			if (hwSystem == null)
			{
				throw new System.ArgumentNullException("hwSystem");
			}

			this.hwSystem = hwSystem;

			this.runSelfTests = runSelfTests;

			InitializeComponent();

			// Must follow InitializeComponent, which creates the embedded page and sets its
			// HwSystem to null.
			this.dualN5101A_HwSystem_SelfTests.HwSystem = hwSystem;

			this.dualN5101A_HwSystem_SelfTests.SkipDramVerification = skipDramVerification;

			//	Set headers ...

			this.Text = (this.runSelfTests == true) ? "Self-Tests" : "Test I/O Connections";

			this.Text += " Wizard";
			// Example: with runSelfTests false the caption becomes "Test I/O Connections Wizard"
			// and the title becomes "Step 1 of Test I/O Connections Wizard".
			this.pageTitleLabel.Text = "Step 1 of " + this.Text;

			this.pageDescriptionLabel.Text = 
				((this.runSelfTests == true) ? "Run Self-Tests" : "Test I/O connections") +
				" for " + hwSystem.SystemDescription;
		}

		/// <summary>
		/// On load, perform self-tests.
		/// </summary>

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Makes the form visible before the blocking tests start, so their progress text can
			// be seen while they run.
			this.SetVisibleCore(true);

			if (this.runSelfTests == true)
			{
				this.dualN5101A_HwSystem_SelfTests.RunSelfTests();

				this.nextButton.Text = (this.dualN5101A_HwSystem_SelfTests.Troubleshooting == true) ?
										"Next >" : "Finish";
			}
			else
			{
				this.dualN5101A_HwSystem_SelfTests.TestIOConnections();

				this.nextButton.Text = "Finish";
			}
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
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.footerGroupBox = new System.Windows.Forms.GroupBox();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.pageDescriptionLabel = new System.Windows.Forms.Label();
			this.pageTitleLabel = new System.Windows.Forms.Label();
			this.headerBox = new System.Windows.Forms.GroupBox();
			this.dualN5101A_HwSystem_SelfTests = new Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_HwSystem_SelfTests();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// nextButton
			// 
			this.nextButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.nextButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nextButton.Location = new System.Drawing.Point(270, 402);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(72, 25);
			this.nextButton.TabIndex = 85;
			this.nextButton.Text = "Next >";
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cancelButton.Location = new System.Drawing.Point(368, 402);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 25);
			this.cancelButton.TabIndex = 86;
			this.cancelButton.Text = "Cancel";
			// 
			// footerGroupBox
			// 
			this.footerGroupBox.Location = new System.Drawing.Point(-8, 386);
			this.footerGroupBox.Name = "footerGroupBox";
			this.footerGroupBox.Size = new System.Drawing.Size(496, 8);
			this.footerGroupBox.TabIndex = 88;
			this.footerGroupBox.TabStop = false;
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerPanel.Controls.Add(this.pageDescriptionLabel);
			this.headerPanel.Controls.Add(this.pageTitleLabel);
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(496, 82);
			this.headerPanel.TabIndex = 104;
			// 
			// pageDescriptionLabel
			// 
			this.pageDescriptionLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageDescriptionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pageDescriptionLabel.Location = new System.Drawing.Point(56, 40);
			this.pageDescriptionLabel.Name = "pageDescriptionLabel";
			this.pageDescriptionLabel.Size = new System.Drawing.Size(360, 32);
			this.pageDescriptionLabel.TabIndex = 1;
			this.pageDescriptionLabel.Text = "Run Self-Tests";
			// 
			// pageTitleLabel
			// 
			this.pageTitleLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageTitleLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pageTitleLabel.Location = new System.Drawing.Point(16, 16);
			this.pageTitleLabel.Name = "pageTitleLabel";
			this.pageTitleLabel.Size = new System.Drawing.Size(400, 16);
			this.pageTitleLabel.TabIndex = 0;
			this.pageTitleLabel.Text = "Step 1 of Self-Tests Wizard:";
			// 
			// headerBox
			// 
			this.headerBox.Location = new System.Drawing.Point(-8, 82);
			this.headerBox.Name = "headerBox";
			this.headerBox.Size = new System.Drawing.Size(510, 3);
			this.headerBox.TabIndex = 105;
			this.headerBox.TabStop = false;
			// 
			// dualN5101A_HwSystem_SelfTests
			// 
			this.dualN5101A_HwSystem_SelfTests.HwSystem = null;
			this.dualN5101A_HwSystem_SelfTests.Location = new System.Drawing.Point(8, 88);
			this.dualN5101A_HwSystem_SelfTests.Name = "dualN5101A_HwSystem_SelfTests";
			this.dualN5101A_HwSystem_SelfTests.SkipDramVerification = false;
			this.dualN5101A_HwSystem_SelfTests.Size = new System.Drawing.Size(448, 296);
			this.dualN5101A_HwSystem_SelfTests.TabIndex = 106;
			// 
			// DualN5101A_HwSystem_SelfTestsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 433);
			this.Controls.Add(this.dualN5101A_HwSystem_SelfTests);
			this.Controls.Add(this.headerBox);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.footerGroupBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.nextButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DualN5101A_HwSystem_SelfTestsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Self-Tests Wizard";
			this.headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Next button pressed.
		/// </summary>

		private void nextButton_Click(object sender, System.EventArgs e)
		{
			// The button text set in OnLoad decides the action. "Finish" does nothing here, and
			// the button's DialogResult.OK then closes a form shown with ShowDialog.
			if (this.nextButton.Text == "Next >")
			{
				Form form = new WizardMainForm(this.hwSystem.TroubleshootingWizard);

				form.ShowDialog();
			}
		}
	}
}
