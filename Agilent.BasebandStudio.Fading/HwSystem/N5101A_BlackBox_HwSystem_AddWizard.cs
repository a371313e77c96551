/*
 * Wizard for adding a card-plus-black-box system, with pages to select a card, check its memory
 * and edit the system properties. The base wizard's pages are moved to the end. Settings are
 * edited on a private template system through a property grid. GetNewHwSystem then builds the real
 * system from the chosen card, copies the template's settings and applies the detected DRAM size.
 * When the memory check reports that a U1 upgrade is needed, pressing Next shows a flash update
 * dialog and cancels the wizard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public class N5101A_BlackBox_HwSystem_AddWizard : Base_AddWizard
	{
		private N5101AResourceSelection n5101AResourceSelection;
		private System.Windows.Forms.TabPage n5101ASelectionTabPage;
		private N5101AMemoryDetection n5101AMemoryDetection;
		private System.Windows.Forms.TabPage n5101AMemoryTabPage;
		private System.Windows.Forms.TabPage propertiesTabPage;
		private System.Windows.Forms.PropertyGrid propertyGrid;

		/// <summary>
		/// Template only: it is never returned, and it exists just to hold the settings the user
		/// edits in the grid.
		/// </summary>
		private readonly N5101A_BlackBox_HwSystem hwSystem = new N5101A_BlackBox_HwSystem();

		private System.ComponentModel.IContainer components = null;
		
		public N5101A_BlackBox_HwSystem_AddWizard()
		{
			InitializeComponent();

			// The false flag gives the system-details view of the template.
			N5101A_BlackBox_HwSystemPropertyBag hwSystemPropertyBag = new N5101A_BlackBox_HwSystemPropertyBag(hwSystem, false);
			hwSystemPropertyBag.PrepareForAddWizard();
			propertyGrid.SelectedObject = hwSystemPropertyBag;

			MoveBaseTabPagesToLast();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			n5101ASelectionTabPage = new System.Windows.Forms.TabPage();
			n5101AResourceSelection = new N5101AResourceSelection();
			n5101AMemoryTabPage = new System.Windows.Forms.TabPage();
			n5101AMemoryDetection = new N5101AMemoryDetection();
			propertiesTabPage = new System.Windows.Forms.TabPage();
			propertyGrid = new System.Windows.Forms.PropertyGrid();
			tabControl.SuspendLayout();
			n5101ASelectionTabPage.SuspendLayout();
			n5101AMemoryTabPage.SuspendLayout();
			propertiesTabPage.SuspendLayout();
			SuspendLayout();
			// 
			// systemNameTabPage
			// 
			systemNameTabPage.Name = "systemNameTabPage";
			// 
			// tabControl
			// 
			tabControl.Controls.Add(n5101ASelectionTabPage);
			tabControl.Controls.Add(n5101AMemoryTabPage);
			tabControl.Controls.Add(propertiesTabPage);
			tabControl.Name = "tabControl";
			tabControl.Controls.SetChildIndex(propertiesTabPage, 0);
			tabControl.Controls.SetChildIndex(n5101AMemoryTabPage, 0);
			tabControl.Controls.SetChildIndex(n5101ASelectionTabPage, 0);
			tabControl.Controls.SetChildIndex(systemNameTabPage, 0);
			// 
			// n5101ASelectionTabPage
			// 
			n5101ASelectionTabPage.Controls.Add(n5101AResourceSelection);
			n5101ASelectionTabPage.Location = new System.Drawing.Point(4, 22);
			n5101ASelectionTabPage.Name = "n5101ASelectionTabPage";
			n5101ASelectionTabPage.Size = new System.Drawing.Size(454, 302);
			n5101ASelectionTabPage.TabIndex = 1;
			n5101ASelectionTabPage.Text = "Select an N5101A PCI card";
			// 
			// n5101AResourceSelection
			// 
			n5101AResourceSelection.Location = new System.Drawing.Point(14, 8);
			n5101AResourceSelection.Name = "n5101AResourceSelection";
			n5101AResourceSelection.Size = new System.Drawing.Size(436, 296);
			n5101AResourceSelection.TabIndex = 0;
			// 
			// n5101AMemoryTabPage
			// 
			n5101AMemoryTabPage.Controls.Add(n5101AMemoryDetection);
			n5101AMemoryTabPage.Location = new System.Drawing.Point(4, 22);
			n5101AMemoryTabPage.Name = "n5101AMemoryTabPage";
			n5101AMemoryTabPage.Size = new System.Drawing.Size(454, 302);
			n5101AMemoryTabPage.TabIndex = 4;
			n5101AMemoryTabPage.Text = "Checking memory configuration on N5101A PCI card";
			// 
			// n5101AMemoryDetection
			// 
			n5101AMemoryDetection.Location = new System.Drawing.Point(14, 8);
			n5101AMemoryDetection.Name = "n5101AMemoryDetection";
			n5101AMemoryDetection.Size = new System.Drawing.Size(436, 296);
			n5101AMemoryDetection.TabIndex = 0;
			// 
			// propertiesTabPage
			// 
			propertiesTabPage.Controls.Add(propertyGrid);
			propertiesTabPage.Location = new System.Drawing.Point(4, 22);
			propertiesTabPage.Name = "propertiesTabPage";
			propertiesTabPage.Size = new System.Drawing.Size(454, 302);
			propertiesTabPage.TabIndex = 5;
			propertiesTabPage.Text = "Specify the system properties.";
			// 
			// propertyGrid
			// 
			propertyGrid.CommandsVisibleIfAvailable = true;
			propertyGrid.LargeButtons = false;
			propertyGrid.LineColor = SystemColors.ScrollBar;
			propertyGrid.Location = new System.Drawing.Point(8, 8);
			propertyGrid.Name = "propertyGrid";
			propertyGrid.PropertySort = PropertySort.NoSort;
			propertyGrid.Size = new System.Drawing.Size(440, 288);
			propertyGrid.TabIndex = 1;
			propertyGrid.Text = "propertyGrid1";
			propertyGrid.ToolbarVisible = false;
			propertyGrid.ViewBackColor = SystemColors.Window;
			propertyGrid.ViewForeColor = SystemColors.WindowText;
			// 
			// N5101A_BlackBox_HwSystem_AddWizard
			// 
			Name = "N5101A_BlackBox_HwSystem_AddWizard";
			tabControl.ResumeLayout(false);
			n5101ASelectionTabPage.ResumeLayout(false);
			n5101AMemoryTabPage.ResumeLayout(false);
			propertiesTabPage.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Reads the card selection and the memory detection result at call time, so the result
		/// reflects what those pages last produced.
		/// </summary>
		public override Base_HwSystem GetNewHwSystem()
		{
			string systemName = GetSystemName();

			N5101A_BlackBox_HwSystem newHwSystem = null;

			N5101AResource n5101AResource = n5101AResourceSelection.GetN5101AResource();
			newHwSystem = new N5101A_BlackBox_HwSystem(systemName, n5101AResource);

			// Copies raw fields from the template, so the values the grid accepted carry over
			// without being checked again.
			newHwSystem.CopySettings(hwSystem);

			newHwSystem.DRAM = n5101AMemoryDetection.GetDramSize();

			return newHwSystem;
		}

		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged(page);

			// (the HwSystem and properties panels are always valid
			if (page == n5101ASelectionTabPage)
			{
				// Next is enabled only while a card is selected.
				OnNextButtonEnable(n5101AResourceSelection.IsN5101ASelected());
				OnNextButtonSelect();
			}
			else if (page == n5101AMemoryTabPage)
			{
				// Memory detection runs each time the memory page is entered, against the
				// currently selected card.
				n5101AMemoryDetection.TestForMemory(n5101AResourceSelection.GetN5101AResource());
			}
		}

		public override bool DoPageChangingNextButtonPressed(TabPage page)
		{
			bool allowPageChange = true;

			// When an upgrade is needed, the page change is blocked and the wizard result is set
			// to Cancel. This happens whether the flash update succeeds or throws; exceptions are
			// shown in a message box.
			if (page == n5101AMemoryTabPage && n5101AMemoryDetection.GetU1UpgradeNeeded())
			{
				try
				{
					N5101A_HwSystem_UpdateFlashForm updateFlashForm =
						new N5101A_HwSystem_UpdateFlashForm(n5101AResourceSelection.GetN5101AResource());

					updateFlashForm.ShowDialog();
				}
				catch (Exception exception)
				{
					MessageBox.Show(exception.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				OnSetDialogResult(DialogResult.Cancel);
				allowPageChange = false;
			}
			else
				allowPageChange = base.DoPageChangingNextButtonPressed(page);

			return allowPageChange;
		}		
	}
}
