/*
 * Lets the user choose a hardware system for a project and applies it only on OK. The constructor
 * backs up the system configuration, stops flushing of the current user system, and keeps the
 * pending choice in hwSystem. The wizard button, the simulated button and a double-click on a
 * simulated system replace that field and refresh the display through UpdateCurrentSystem. OK
 * makes the choice the current user system, loads it into the project's SystemConfiguration and
 * fits the simulation's channel count to the resources. The Closed handler restores the backup
 * unless the result is OK, and it always turns flushing back on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Shows the current hardware system and lets the user choose another one: a new or changed
	/// system through the hardware system wizards, or a simulated one. The choice becomes the
	/// current system of the user and of the project only on OK; Cancel restores the system
	/// catalogs as they were when the dialog opened.
	/// </summary>
	internal class SystemConfigurationDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage currentSystemTabPage;
		private System.Windows.Forms.TabPage simulatedTabPage;
		private System.Windows.Forms.Label currentSystemLabel;
		private System.Windows.Forms.Button newChangeButton;
		private System.Windows.Forms.Button useSimulatedButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private HwSystemUserControl hwSystemUserControl;
		private SimulatedHardwareUserControl simulatedHardwareUserControl;

		private readonly FadingSimulationProject project;
		/// <summary>
		/// The pending choice. It starts as the current user system and may be null.
		/// </summary>
		private Base_HwSystem hwSystem;

		public SystemConfigurationDialog(FadingSimulationProject project)
		{
			if (project == null) throw new ArgumentNullException("project");
			this.project = project;

			// Must come before any change, because Closed restores this backup on every result
			// other than OK.
			SystemConfigurationManager.CreateBackup();
			// Stays off while the dialog is open; OK and the Closed handler turn it back on.
			SystemConfigurationManager.DisableFlushCurrentUserHwSystem();

			hwSystem = SystemConfigurationManager.CurrentUserHwSystem;
			InitializeComponent();
			// Runs after InitializeComponent because it writes to the controls.
			UpdateCurrentSystem();
		}

		private void UpdateCurrentSystem()
		{
			hwSystemUserControl.HwSystem = hwSystem;
			if (hwSystem == null)
				currentSystemLabel.Text = "No hardware configuration. Choose New / Change... or a simulated configuration.";
			else if (hwSystem.IsSimulation)
				currentSystemLabel.Text = "Simulated: " + hwSystem.SystemDescription;
			else
				currentSystemLabel.Text = hwSystem.Name + ": " + hwSystem.SystemDescription;
			// OK is the only path that commits, so a null system can never be applied.
			okButton.Enabled = hwSystem != null;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.currentSystemTabPage = new System.Windows.Forms.TabPage();
			this.simulatedTabPage = new System.Windows.Forms.TabPage();
			this.currentSystemLabel = new System.Windows.Forms.Label();
			this.newChangeButton = new System.Windows.Forms.Button();
			this.useSimulatedButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.hwSystemUserControl = new HwSystemUserControl(null);
			this.simulatedHardwareUserControl = new SimulatedHardwareUserControl();
			this.tabControl.SuspendLayout();
			this.currentSystemTabPage.SuspendLayout();
			this.simulatedTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.currentSystemTabPage);
			this.tabControl.Controls.Add(this.simulatedTabPage);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(576, 440);
			this.tabControl.TabIndex = 0;
			// 
			// currentSystemTabPage
			// 
			this.currentSystemTabPage.Controls.Add(this.hwSystemUserControl);
			this.currentSystemTabPage.Controls.Add(this.currentSystemLabel);
			this.currentSystemTabPage.Name = "currentSystemTabPage";
			this.currentSystemTabPage.Text = "Current System";
			// 
			// currentSystemLabel
			// 
			this.currentSystemLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.currentSystemLabel.Name = "currentSystemLabel";
			this.currentSystemLabel.Size = new System.Drawing.Size(568, 24);
			this.currentSystemLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hwSystemUserControl
			// 
			this.hwSystemUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hwSystemUserControl.Name = "hwSystemUserControl";
			// 
			// simulatedTabPage
			// 
			this.simulatedTabPage.Controls.Add(this.simulatedHardwareUserControl);
			this.simulatedTabPage.Name = "simulatedTabPage";
			this.simulatedTabPage.Text = "Simulated Hardware";
			// 
			// simulatedHardwareUserControl
			// 
			this.simulatedHardwareUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.simulatedHardwareUserControl.Name = "simulatedHardwareUserControl";
			this.simulatedHardwareUserControl.SimulatedHwSystemDoubleClicked += new System.EventHandler(this.useSimulatedButton_Click);
			// 
			// newChangeButton
			// 
			this.newChangeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.newChangeButton.Location = new System.Drawing.Point(8, 456);
			this.newChangeButton.Name = "newChangeButton";
			this.newChangeButton.Size = new System.Drawing.Size(112, 23);
			this.newChangeButton.TabIndex = 1;
			this.newChangeButton.Text = "New / Change...";
			this.newChangeButton.Click += new System.EventHandler(this.newChangeButton_Click);
			// 
			// useSimulatedButton
			// 
			this.useSimulatedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.useSimulatedButton.Location = new System.Drawing.Point(128, 456);
			this.useSimulatedButton.Name = "useSimulatedButton";
			this.useSimulatedButton.Size = new System.Drawing.Size(112, 23);
			this.useSimulatedButton.TabIndex = 2;
			this.useSimulatedButton.Text = "Use Simulated";
			this.useSimulatedButton.Click += new System.EventHandler(this.useSimulatedButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(424, 456);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(508, 456);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// SystemConfigurationDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(592, 488);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.newChangeButton);
			this.Controls.Add(this.useSimulatedButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.MinimizeBox = false;
			this.Name = "SystemConfigurationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "System Configuration";
			this.Closed += new System.EventHandler(this.SystemConfigurationDialog_Closed);
			this.tabControl.ResumeLayout(false);
			this.currentSystemTabPage.ResumeLayout(false);
			this.simulatedTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void newChangeButton_Click(object sender, System.EventArgs e)
		{
			string selectedFunction;
			Base_HwSystem selectedHwSystem;
			DialogResult result = HwSystemManager.RunSystemConfigurationWizard(out selectedFunction, out selectedHwSystem);
			// If the wizard is cancelled or returns no system, the previous choice stands;
			// selectedFunction is not used.
			if (result == DialogResult.OK && selectedHwSystem != null)
			{
				hwSystem = selectedHwSystem;
				UpdateCurrentSystem();
			}
		}

		private void useSimulatedButton_Click(object sender, System.EventArgs e)
		{
			// A null result leaves the choice unchanged.
			Base_HwSystem simulatedHwSystem = simulatedHardwareUserControl.CreateNewSimulatedHwSystem();
			if (simulatedHwSystem != null)
			{
				hwSystem = simulatedHwSystem;
				UpdateCurrentSystem();
				// Brings the user back to the tab that shows the new choice.
				tabControl.SelectedTab = currentSystemTabPage;
			}
		}

		/// <summary>
		/// Makes the chosen system current and loads it into the project. The simulation gets one
		/// channel for each channel resource of the system, as File New gives it.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Flushing goes on before the assignment so the new current system can be stored.
				// On failure it is turned off again, and DialogResult stays unset, so the dialog
				// remains open.
				SystemConfigurationManager.EnableFlushCurrentUserHwSystem();
				SystemConfigurationManager.CurrentUserHwSystem = hwSystem;
				SystemConfigurationManager.LoadSystemConfiguration(project.SystemConfiguration, hwSystem);
			}
			catch (Exception ex)
			{
				SystemConfigurationManager.DisableFlushCurrentUserHwSystem();
				MessageBox.Show(this, "Error occurred while changing the system configuration.\r\n" + ex.Message,
					Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FadingSimulation simulation = project.Simulation;
			if (simulation != null)
			{
				// The target is the number of resources, at least one. With 3 resources and 5
				// channels, the last two channels are removed; with 3 resources and 1 channel, two
				// default channels are added for resources 1 and 2.
				int count = Math.Max(1, project.Resources.Count);
				while (simulation.Channels.Count > count)
				{
					simulation.Channels.RemoveAt(simulation.Channels.Count - 1);
				}
				while (simulation.Channels.Count < count)
				{
					Channel channel = StandardChannels.Default;
					// Before the Add, the current count is the index of the resource the new
					// channel will use.
					if (project.Resources[simulation.Channels.Count].Source is Agilent.BasebandStudio.Fading.Hardware.E5515C)
					{
						channel.EnableFrequencyChannels();
					}
					simulation.Channels.Add(channel);
				}
			}
			// The OK button has no DialogResult of its own, so setting it here is the only way the
			// form closes with OK.
			this.DialogResult = DialogResult.OK;
		}

		private void SystemConfigurationDialog_Closed(object sender, System.EventArgs e)
		{
			// Cancel, Escape and the title bar close all end here without OK and roll the catalogs
			// back.
			if (this.DialogResult != DialogResult.OK)
			{
				SystemConfigurationManager.RestoreBackup();
			}
			SystemConfigurationManager.EnableFlushCurrentUserHwSystem();
		}
	}
}
