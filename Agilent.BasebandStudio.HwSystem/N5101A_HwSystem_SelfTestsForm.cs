/*
 * A dialog that hosts a self-tests control and runs either the self-tests or an I/O connection
 * test, then may open a troubleshooting wizard. The two-argument constructor records the hardware
 * system and the mode and sets the captions. The Activated handler runs the chosen test once and
 * sets the button caption. The click handler reads that caption to decide whether to open the
 * troubleshooting wizard, so the caption is the state the two handlers share.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_HwSystem_SelfTestsForm.
	/// </summary>
	public class N5101A_HwSystem_SelfTestsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox footerGroupBox;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private System.Windows.Forms.Label pageTitleLabel;
		private System.Windows.Forms.GroupBox headerBox;
		private N5101A_HwSystem_SelfTests n5101A_HwSystem_SelfTests;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Activated fires each time the form regains focus, for example after the troubleshooting
		/// dialog closes, so this flag keeps the test from running again.
		/// </summary>
		private bool m_firstActivated = true;
		private bool m_runSelfTests = false;
		private N5101A_HwSystem m_hwSystem = null;

		public N5101A_HwSystem_SelfTestsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Every entry-assembly resource whose name ends in "App.ico" sets the icon, so the
			// last match wins. With no match the default icon stays.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				if (resourceName.EndsWith("App.ico"))
				{
					System.IO.Stream resourceIconStream = assembly.GetManifestResourceStream(resourceName);
					if (resourceIconStream != null)
					{
						this.Icon = new System.Drawing.Icon(resourceIconStream);
					}
				}
			}
		}

		public N5101A_HwSystem_SelfTestsForm(N5101A_HwSystem hwSystem, bool runSelfTests)
			: this()
		{
			m_runSelfTests = runSelfTests;
			m_hwSystem = hwSystem;
			n5101A_HwSystem_SelfTests.HwSystem = hwSystem;
			// With a null system the captions keep their designer defaults. Example: runSelfTests
			// false gives the title "Step 1 of Test I/O Connections Wizard".
			if (hwSystem != null)
			{
				this.Text = (runSelfTests ? "Self-Tests" : "Test I/O Connections")
							+ " Wizard";
				pageTitleLabel.Text = "Step 1 of " + this.Text;
				pageDescriptionLabel.Text = (runSelfTests ? "Run Self-Tests" : "Test I/O connections")
											+ " for " + hwSystem.SystemDescription;
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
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
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.footerGroupBox = new System.Windows.Forms.GroupBox();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.pageDescriptionLabel = new System.Windows.Forms.Label();
			this.pageTitleLabel = new System.Windows.Forms.Label();
			this.headerBox = new System.Windows.Forms.GroupBox();
			this.n5101A_HwSystem_SelfTests = new N5101A_HwSystem_SelfTests();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// nextButton
			// 
			this.nextButton.DialogResult = DialogResult.OK;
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
			this.cancelButton.DialogResult = DialogResult.Cancel;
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
			// n5101A_HwSystem_SelfTests
			// 
			this.n5101A_HwSystem_SelfTests.Location = new System.Drawing.Point(8, 85);
			this.n5101A_HwSystem_SelfTests.Name = "n5101A_HwSystem_SelfTests";
			this.n5101A_HwSystem_SelfTests.Size = new System.Drawing.Size(436, 296);
			this.n5101A_HwSystem_SelfTests.TabIndex = 106;
			// 
			// N5101A_HwSystem_SelfTestsForm
			// 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 433);
			this.Controls.Add(this.n5101A_HwSystem_SelfTests);
			this.Controls.Add(this.headerBox);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.footerGroupBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.nextButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "N5101A_HwSystem_SelfTestsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Self-Tests Wizard";
			this.Activated += new System.EventHandler(this.N5101A_HwSystem_SelfTestsForm_Activated);
			this.headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void N5101A_HwSystem_SelfTestsForm_Activated(object sender, System.EventArgs e)
		{
			if (m_firstActivated)
			{
				m_firstActivated = false;
				if (m_runSelfTests)
				{
					n5101A_HwSystem_SelfTests.RunSelfTests();
					// "Next >" is shown only when the run leaves the control in troubleshooting
					// state.
					nextButton.Text = n5101A_HwSystem_SelfTests.Troubleshooting ? "Next >" : "Finish";
				}
				else
				{
					n5101A_HwSystem_SelfTests.TestIOConnections();
					nextButton.Text = "Finish";	// N.B.: No point testing again at this stage...
				}
			}
		}

		private void nextButton_Click(System.Object sender, System.EventArgs e)
		{
			// The check is an exact match on "Next >", the text set by the designer and by the
			// Activated handler. Because the button's DialogResult is OK, a modal form closes
			// after this handler returns, once the troubleshooting dialog has been dismissed.
			if (nextButton.Text == "Next >")
			{
				System.Windows.Forms.Form troubleshootingForm = new WizardMainForm(m_hwSystem.TroubleshootingWizard);
				troubleshootingForm.ShowDialog();
			}
		}

	}
}
