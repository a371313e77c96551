/*
 * Loads the recent-files count, capped at RecentFiles.MaxCount, and the startup-dialog flag from
 * Options into the controls when constructed. The values are written back only when OK is clicked,
 * so Cancel leaves Options untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Edits the <see cref="Options"/>: how many recent files the File menu shows and whether the
	/// startup dialog appears. The options are written only on OK.
	/// </summary>
	internal class OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label recentFilesLabel;
		private System.Windows.Forms.NumericUpDown recentFilesNumericUpDown;
		private System.Windows.Forms.CheckBox showStartupDialogCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public OptionsDialog()
		{
			InitializeComponent();

			// Maximum must be set before Value, because NumericUpDown throws on a value outside
			// its range.
			recentFilesNumericUpDown.Maximum = RecentFiles.MaxCount;
			recentFilesNumericUpDown.Value = Options.RecentFilesDisplayCount;
			// The check box shows the negation of the stored DontShowStartupDialog flag, and OK
			// negates it back.
			showStartupDialogCheckBox.Checked = !Options.DontShowStartupDialog;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.recentFilesLabel = new System.Windows.Forms.Label();
			this.recentFilesNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.showStartupDialogCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.recentFilesNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// recentFilesLabel
			// 
			this.recentFilesLabel.Location = new System.Drawing.Point(8, 12);
			this.recentFilesLabel.Name = "recentFilesLabel";
			this.recentFilesLabel.Size = new System.Drawing.Size(216, 20);
			this.recentFilesLabel.Text = "Number of recent files on the File menu";
			this.recentFilesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// recentFilesNumericUpDown
			// 
			this.recentFilesNumericUpDown.Location = new System.Drawing.Point(232, 12);
			this.recentFilesNumericUpDown.Name = "recentFilesNumericUpDown";
			this.recentFilesNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this.recentFilesNumericUpDown.TabIndex = 0;
			// 
			// showStartupDialogCheckBox
			// 
			this.showStartupDialogCheckBox.Location = new System.Drawing.Point(8, 44);
			this.showStartupDialogCheckBox.Name = "showStartupDialogCheckBox";
			this.showStartupDialogCheckBox.Size = new System.Drawing.Size(272, 20);
			this.showStartupDialogCheckBox.TabIndex = 1;
			this.showStartupDialogCheckBox.Text = "Show the startup dialog";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(124, 80);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(208, 80);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// OptionsDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(292, 113);
			this.Controls.Add(this.recentFilesLabel);
			this.Controls.Add(this.recentFilesNumericUpDown);
			this.Controls.Add(this.showStartupDialogCheckBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			((System.ComponentModel.ISupportInitialize)(this.recentFilesNumericUpDown)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void okButton_Click(object sender, System.EventArgs e)
		{
			Options.RecentFilesDisplayCount = (int)recentFilesNumericUpDown.Value;
			Options.DontShowStartupDialog = !showStartupDialogCheckBox.Checked;
			// The OK button has no DialogResult of its own, so it is set here once Options has
			// been written.
			this.DialogResult = DialogResult.OK;
		}
	}
}
