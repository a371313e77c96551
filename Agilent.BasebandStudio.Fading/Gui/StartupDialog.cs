/*
 * Shows a modal startup form where the user picks the last used hardware configuration, a
 * simulated one from a drop-down, or a new one. The constructor fills the drop-down from
 * SystemConfigurationManager and sets the initial radio choice. After the OK or Cancel button
 * closes the form, the caller reads the choice through the read-only properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Asks at start which hardware configuration to work with: the most recent one, one of the
	/// simulated configurations, or a new one.
	/// </summary>
	internal class StartupDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label instructionsLabel;
		private System.Windows.Forms.RadioButton mostRecentRadioButton;
		private System.Windows.Forms.Label mostRecentLabel;
		private System.Windows.Forms.RadioButton simulatedRadioButton;
		private System.Windows.Forms.ComboBox simulatedComboBox;
		private System.Windows.Forms.RadioButton newRadioButton;
		private System.Windows.Forms.CheckBox dontShowCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// The most recent configuration is offered only when there is one; otherwise the
		/// simulated configurations are preselected.
		/// </summary>
		public StartupDialog()
		{
			InitializeComponent();

			foreach (SimulatedHwSystemInfo info in SystemConfigurationManager.GetSimulatedHwSystems())
			{
				simulatedComboBox.Items.Add(info);
			}
			// Set after the items are added; each entry then shows its DisplayName property
			// instead of its ToString text.
			simulatedComboBox.DisplayMember = "DisplayName";
			// With no simulated systems nothing is selected, and SelectedSimulatedHWConfig returns
			// null.
			if (simulatedComboBox.Items.Count > 0) simulatedComboBox.SelectedIndex = 0;

			Base_HwSystem current = SystemConfigurationManager.CurrentUserHwSystem;
			if (current != null)
			{
				// A simulated system shows a fixed text instead of its name.
				mostRecentLabel.Text = current.IsSimulation ? "Simulated hardware" : current.Name;
				mostRecentRadioButton.Checked = true;
			}
			else
			{
				mostRecentLabel.Text = "(none)";
				// With no current system this option cannot be chosen, so MostRecentHWConfig stays
				// false.
				mostRecentRadioButton.Enabled = false;
				simulatedRadioButton.Checked = true;
			}
		}

		public bool DontShow
		{
			get { return dontShowCheckBox.Checked; }
		}

		public bool MostRecentHWConfig
		{
			get { return mostRecentRadioButton.Checked; }
		}

		public bool SimulatedHWConfig
		{
			get { return simulatedRadioButton.Checked; }
		}

		public bool NewHWConfig
		{
			get { return newRadioButton.Checked; }
		}

		public SimulatedHwSystemInfo SelectedSimulatedHWConfig
		{
			// The cast holds because only SimulatedHwSystemInfo items are added in the
			// constructor; null when nothing is selected.
			get { return (SimulatedHwSystemInfo)simulatedComboBox.SelectedItem; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.instructionsLabel = new System.Windows.Forms.Label();
			this.mostRecentRadioButton = new System.Windows.Forms.RadioButton();
			this.mostRecentLabel = new System.Windows.Forms.Label();
			this.simulatedRadioButton = new System.Windows.Forms.RadioButton();
			this.simulatedComboBox = new System.Windows.Forms.ComboBox();
			this.newRadioButton = new System.Windows.Forms.RadioButton();
			this.dontShowCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// instructionsLabel
			// 
			this.instructionsLabel.Location = new System.Drawing.Point(8, 8);
			this.instructionsLabel.Name = "instructionsLabel";
			this.instructionsLabel.Size = new System.Drawing.Size(376, 20);
			this.instructionsLabel.Text = "Select the hardware configuration to start with:";
			// 
			// mostRecentRadioButton
			// 
			this.mostRecentRadioButton.Location = new System.Drawing.Point(16, 36);
			this.mostRecentRadioButton.Name = "mostRecentRadioButton";
			this.mostRecentRadioButton.Size = new System.Drawing.Size(360, 20);
			this.mostRecentRadioButton.TabIndex = 0;
			this.mostRecentRadioButton.Text = "Most recent hardware configuration";
			// 
			// mostRecentLabel
			// 
			this.mostRecentLabel.Location = new System.Drawing.Point(36, 58);
			this.mostRecentLabel.Name = "mostRecentLabel";
			this.mostRecentLabel.Size = new System.Drawing.Size(340, 20);
			// 
			// simulatedRadioButton
			// 
			this.simulatedRadioButton.Location = new System.Drawing.Point(16, 84);
			this.simulatedRadioButton.Name = "simulatedRadioButton";
			this.simulatedRadioButton.Size = new System.Drawing.Size(360, 20);
			this.simulatedRadioButton.TabIndex = 1;
			this.simulatedRadioButton.Text = "Simulated hardware configuration";
			// 
			// simulatedComboBox
			// 
			this.simulatedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.simulatedComboBox.Location = new System.Drawing.Point(36, 106);
			this.simulatedComboBox.Name = "simulatedComboBox";
			this.simulatedComboBox.Size = new System.Drawing.Size(340, 21);
			this.simulatedComboBox.TabIndex = 2;
			// 
			// newRadioButton
			// 
			this.newRadioButton.Location = new System.Drawing.Point(16, 136);
			this.newRadioButton.Name = "newRadioButton";
			this.newRadioButton.Size = new System.Drawing.Size(360, 20);
			this.newRadioButton.TabIndex = 3;
			this.newRadioButton.Text = "New hardware configuration";
			// 
			// dontShowCheckBox
			// 
			this.dontShowCheckBox.Location = new System.Drawing.Point(8, 172);
			this.dontShowCheckBox.Name = "dontShowCheckBox";
			this.dontShowCheckBox.Size = new System.Drawing.Size(200, 20);
			this.dontShowCheckBox.TabIndex = 4;
			this.dontShowCheckBox.Text = "Don't show this dialog again";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(224, 172);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 5;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(308, 172);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			// 
			// StartupDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(392, 205);
			this.Controls.Add(this.instructionsLabel);
			this.Controls.Add(this.mostRecentRadioButton);
			this.Controls.Add(this.mostRecentLabel);
			this.Controls.Add(this.simulatedRadioButton);
			this.Controls.Add(this.simulatedComboBox);
			this.Controls.Add(this.newRadioButton);
			this.Controls.Add(this.dontShowCheckBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StartupDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Agilent Baseband Studio for Fading";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
