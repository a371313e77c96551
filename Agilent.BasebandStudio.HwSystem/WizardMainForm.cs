/*
 * Dialog shell that hosts one Base_Wizard control in its middle panel and links that wizard to the
 * Back, Next/Finish and Cancel buttons. The wizard drives the form through the events subscribed
 * in the constructor, which change the header text, the button state and the dialog result. Button
 * clicks are passed back to the wizard's DoNextButtonPressed and DoBackButtonPressed. The wizard
 * control itself is added to the panel only when the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for WizardMainForm.
	/// </summary>
	public class WizardMainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button backButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private System.Windows.Forms.Label pageTitleLabel;
		private System.Windows.Forms.GroupBox footerGroupBox;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.GroupBox headerBox;
		private System.ComponentModel.Container components = null;
		private Base_Wizard m_wizard = null;

		public WizardMainForm(Base_Wizard wizard)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Replaces the designer icon with any entry-assembly resource whose name ends in
            // "App.ico"; if several match, the last one wins.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            string[] resNames = assembly.GetManifestResourceNames();
            foreach (string s in resNames)
            {
                if (s.EndsWith("App.ico"))
                {
                    System.IO.Stream ico = assembly.GetManifestResourceStream(s);
                    if (ico != null)
                    {
                        this.Icon = new Icon(ico);
                    }
                }
            }

            m_wizard = wizard;

			m_wizard.SetDialogResult += new Base_Wizard.SetDialogResultEventHandler(OnSetDialogResult);
			m_wizard.BackButtonVisible += new Base_Wizard.BackButtonVisibleEventHandler(OnBackButtonVisible);
			m_wizard.FinishButtonVisible += new Base_Wizard.FinishButtonVisibleEventHandler(OnFinishButtonVisible);
			m_wizard.NextButtonEnable += new Base_Wizard.NextButtonEnableEventHandler(OnNextButtonEnable);
			m_wizard.NextButtonSelect += new Base_Wizard.NextButtonSelectEventHandler(OnNextButtonSelect);
			m_wizard.PageTitleDescriptionChange += new Base_Wizard.PageTitleDescriptionChangeEventHandler(OnPageTitleDescriptionChange);
		}

		/// <summary>
		/// Clean up any resources being used.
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardMainForm));
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.footerGroupBox = new System.Windows.Forms.GroupBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.pageDescriptionLabel = new System.Windows.Forms.Label();
            this.pageTitleLabel = new System.Windows.Forms.Label();
            this.headerBox = new System.Windows.Forms.GroupBox();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // nextButton
            // 
            this.nextButton.Font = new System.Drawing.Font("Verdana", 8F);
            this.nextButton.Location = new System.Drawing.Point(270, 402);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(72, 25);
            this.nextButton.TabIndex = 84;
            this.nextButton.Text = "Next >";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // backButton
            // 
            this.backButton.Font = new System.Drawing.Font("Verdana", 8F);
            this.backButton.Location = new System.Drawing.Point(198, 402);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(72, 25);
            this.backButton.TabIndex = 83;
            this.backButton.Text = "< Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // footerGroupBox
            // 
            this.footerGroupBox.Location = new System.Drawing.Point(-8, 386);
            this.footerGroupBox.Name = "footerGroupBox";
            this.footerGroupBox.Size = new System.Drawing.Size(496, 8);
            this.footerGroupBox.TabIndex = 87;
            this.footerGroupBox.TabStop = false;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Verdana", 8F);
            this.cancelButton.Location = new System.Drawing.Point(368, 402);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 25);
            this.cancelButton.TabIndex = 85;
            this.cancelButton.Text = "Cancel";
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.SystemColors.Window;
            this.headerPanel.Controls.Add(this.pageDescriptionLabel);
            this.headerPanel.Controls.Add(this.pageTitleLabel);
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(496, 82);
            this.headerPanel.TabIndex = 103;
            // 
            // pageDescriptionLabel
            // 
            this.pageDescriptionLabel.BackColor = System.Drawing.SystemColors.Window;
            this.pageDescriptionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.pageDescriptionLabel.Location = new System.Drawing.Point(56, 40);
            this.pageDescriptionLabel.Name = "pageDescriptionLabel";
            this.pageDescriptionLabel.Size = new System.Drawing.Size(360, 32);
            this.pageDescriptionLabel.TabIndex = 1;
            this.pageDescriptionLabel.Text = "Instructions for each wizard page go here. ";
            // 
            // pageTitleLabel
            // 
            this.pageTitleLabel.BackColor = System.Drawing.SystemColors.Window;
            this.pageTitleLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.pageTitleLabel.Location = new System.Drawing.Point(16, 16);
            this.pageTitleLabel.Name = "pageTitleLabel";
            this.pageTitleLabel.Size = new System.Drawing.Size(400, 16);
            this.pageTitleLabel.TabIndex = 0;
            this.pageTitleLabel.Text = "Step X of Wizard:";
            // 
            // headerBox
            // 
            this.headerBox.Location = new System.Drawing.Point(-8, 82);
            this.headerBox.Name = "headerBox";
            this.headerBox.Size = new System.Drawing.Size(510, 3);
            this.headerBox.TabIndex = 102;
            this.headerBox.TabStop = false;
            // 
            // mainPanel
            // 
            this.mainPanel.Location = new System.Drawing.Point(-2, 64);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(462, 328);
            this.mainPanel.TabIndex = 104;
            // 
            // WizardMainForm
            // 
            this.AcceptButton = this.nextButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(458, 433);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.headerBox);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.footerGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.mainPanel);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WizardMainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "System Configuration Wizard";
            this.Load += new System.EventHandler(this.WizardMainForm_Load);
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void WizardMainForm_Load(object sender, System.EventArgs e)
		{
			if(m_wizard != null)
			{
				this.Text = m_wizard.Description;
			}

			m_wizard.Dock = DockStyle.Fill;
			mainPanel.Controls.Add(m_wizard);
		}

		#region Delegate event handlers
		private void OnSetDialogResult(DialogResult result)
		{
			// Setting DialogResult on a form shown modally closes it with that result.
			DialogResult = result;
		}

		private void OnPageTitleDescriptionChange(string title, string description)
		{
			pageTitleLabel.Text = title;
			pageDescriptionLabel.Text = description;
		}

		private void OnBackButtonVisible(bool isVisible)
		{
			backButton.Visible = isVisible;
		}

		private void OnFinishButtonVisible(bool isVisible)
		{
			// The button text also serves as the Next/Finish state that nextButton_Click reads.
			nextButton.Text = isVisible ? "Finish" : "Next >";
		}

		private void OnNextButtonEnable(bool isEnable)
		{
			nextButton.Enabled = isEnable;
		}

		private void OnNextButtonSelect()
		{
			nextButton.Select();
		}

		private void nextButton_Click(object sender, System.EventArgs e)
		{
			// Passes false when the button shows "Finish" and true otherwise.
			m_wizard.DoNextButtonPressed(nextButton.Text != "Finish");
		}

		private void backButton_Click(object sender, System.EventArgs e)
		{
			m_wizard.DoBackButtonPressed();
		}

		private void helpButton_Click(object sender, System.EventArgs e)
		{
            
		}
		#endregion
	}
}
