/*
 * Startup dialog that offers simulated hardware chosen from a list, the most recently used
 * configuration, or a new configuration, plus a don't-show-again box. The caller fills the list
 * with AddItems, shows the form, then reads the public radio buttons, the check box and
 * SelectedItem. OK stays disabled until one of the choices is picked.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Summary description for WelcomeForm.	
	/// </summary>
	public class WelcomeForm	: System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Panel panel2;
		protected System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Button okButton;
		protected System.Windows.Forms.Button cancelButton;
		public System.Windows.Forms.RadioButton simulatedHwRadioButton;
		public System.Windows.Forms.RadioButton newHwRadioButton;
		public System.Windows.Forms.RadioButton mruHwRadioButton;
		public System.Windows.Forms.ListBox simulatedHwListBox;
		public System.Windows.Forms.CheckBox dontShowCheckBox;
		public Label welcomeLabel;
		protected System.ComponentModel.Container components = null;

		public WelcomeForm()
		{
			InitializeComponent();

			// Runs after InitializeComponent, so an App.ico resource found in the entry assembly
			// replaces the designer icon; if several resource names match, the last one wins.
			Assembly assembly = Assembly.GetEntryAssembly();

			string[] resources = assembly.GetManifestResourceNames();
			foreach (string resource in resources)
			{
				if (resource.EndsWith("App.ico")) //choose the app.ico among resources
				{
					Stream iconStream = assembly.GetManifestResourceStream(resource);
					if (null != iconStream)
					{
						this.Icon = new System.Drawing.Icon(iconStream);
					}
				}
			}
		}

		public virtual void AddItems(ArrayList items)
		{
			simulatedHwListBox.Items.AddRange(items.ToArray());
		}

		public virtual string SelectedItem()
		{
			// For a single-selection ListBox, Text is the selected item's text; when nothing is
			// selected it falls back to the control's own Text.
			return simulatedHwListBox.Text;
		}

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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.welcomeLabel = new Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.simulatedHwRadioButton = new System.Windows.Forms.RadioButton();
            this.newHwRadioButton = new System.Windows.Forms.RadioButton();
            this.dontShowCheckBox = new System.Windows.Forms.CheckBox();
            this.simulatedHwListBox = new System.Windows.Forms.ListBox();
            this.mruHwRadioButton = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.welcomeLabel);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(496, 68);
            this.panel2.TabIndex = 37;

            // 
            // welcomeLabel
            // 
            this.welcomeLabel.BackColor = SystemColors.Window;
            this.welcomeLabel.Font = new Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeLabel.Location = new System.Drawing.Point(32, 18);
            this.welcomeLabel.Name = "welcomeLabel";
            this.welcomeLabel.Size = new System.Drawing.Size(380, 32);
            this.welcomeLabel.TabIndex = 0;
            this.welcomeLabel.Text = "Welcome to ";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(-8, 68);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(510, 3);
            this.groupBox2.TabIndex = 36;
            this.groupBox2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(-8, 322);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(510, 3);
            this.groupBox1.TabIndex = 35;
            this.groupBox1.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.Location = new System.Drawing.Point(304, 356);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(72, 25);
            this.okButton.TabIndex = 88;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(376, 356);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 25);
            this.cancelButton.TabIndex = 89;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // simulatedHwRadioButton
            // 
            this.simulatedHwRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simulatedHwRadioButton.Location = new System.Drawing.Point(64, 124);
            this.simulatedHwRadioButton.Name = "simulatedHwRadioButton";
            this.simulatedHwRadioButton.Size = new System.Drawing.Size(272, 24);
            this.simulatedHwRadioButton.TabIndex = 92;
            this.simulatedHwRadioButton.Text = "Simulated hardware";
            this.simulatedHwRadioButton.CheckedChanged += new System.EventHandler(this.simulatedHwRadioButton_CheckedChanged);
            // 
            // newHwRadioButton
            // 
            this.newHwRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newHwRadioButton.Location = new System.Drawing.Point(64, 276);
            this.newHwRadioButton.Name = "newHwRadioButton";
            this.newHwRadioButton.Size = new System.Drawing.Size(312, 32);
            this.newHwRadioButton.TabIndex = 93;
            this.newHwRadioButton.Text = "New hardware configuration";
            this.newHwRadioButton.CheckedChanged += new System.EventHandler(this.otherRadioButton_CheckedChanged);
            // 
            // dontShowCheckBox
            // 
            this.dontShowCheckBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dontShowCheckBox.Location = new System.Drawing.Point(16, 332);
            this.dontShowCheckBox.Name = "dontShowCheckBox";
            this.dontShowCheckBox.Size = new System.Drawing.Size(216, 24);
            this.dontShowCheckBox.TabIndex = 94;
            this.dontShowCheckBox.Text = "Don\'t show this dialog box again";
            // 
            // simulatedHwListBox
            // 
            this.simulatedHwListBox.Enabled = false;
            this.simulatedHwListBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simulatedHwListBox.HorizontalScrollbar = true;
            this.simulatedHwListBox.Location = new System.Drawing.Point(80, 148);
            this.simulatedHwListBox.Name = "simulatedHwListBox";
            this.simulatedHwListBox.Size = new System.Drawing.Size(312, 82);
            this.simulatedHwListBox.TabIndex = 95;
            // 
            // mruHwRadioButton
            // 
            this.mruHwRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mruHwRadioButton.Location = new System.Drawing.Point(64, 242);
            this.mruHwRadioButton.Name = "mruHwRadioButton";
            this.mruHwRadioButton.Size = new System.Drawing.Size(312, 32);
            this.mruHwRadioButton.TabIndex = 96;
            this.mruHwRadioButton.Text = "Most recently used hardware configuration";
            this.mruHwRadioButton.CheckedChanged += new System.EventHandler(this.otherRadioButton_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(32, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(304, 23);
            this.label2.TabIndex = 97;
            this.label2.Text = "Would you like to run the application using";
            // 
            // WelcomeForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(458, 387);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mruHwRadioButton);
            this.Controls.Add(this.simulatedHwListBox);
            this.Controls.Add(this.dontShowCheckBox);
            this.Controls.Add(this.newHwRadioButton);
            this.Controls.Add(this.simulatedHwRadioButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WelcomeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		protected void okButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		protected void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		protected virtual void simulatedHwRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			simulatedHwListBox.Enabled = true;

			// Selects the first entry when none is selected; on an empty list this assignment
			// throws, so AddItems must run before the user can pick this option.
			if (simulatedHwListBox.SelectedIndex == -1)
			{
				simulatedHwListBox.SelectedIndex = 0;
			}
			
			okButton.Enabled = true;
		}

		protected virtual void otherRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			simulatedHwListBox.Enabled = false;
			okButton.Enabled = true;
		}
	}
}
