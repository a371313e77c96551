/*
 * Lets the user pick one of the simulated hardware configurations and get a fresh hardware system
 * of that kind. The constructor fills the list from SystemConfigurationManager and stores each
 * SimulatedHwSystemInfo in its item's Tag. Selecting an item shows that stored system's connection
 * details in the property grid. Double-clicking raises SimulatedHwSystemDoubleClicked, so the host
 * can call CreateNewSimulatedHwSystem, which builds a new instance of the selected type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	internal class SimulatedHardwareUserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label instructionsLabel;
		private System.Windows.Forms.ListView listView; 
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.ColumnHeader simulatedHardwareConfigurationsColumnHeader;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Raised only when exactly one item is selected at the moment of the double-click. It
		/// carries no data, so subscribers read the choice back through CreateNewSimulatedHwSystem.
		/// </summary>
		public event EventHandler SimulatedHwSystemDoubleClicked;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SimulatedHardwareUserControl()
		{
			InitializeComponent();
			
			// add the names of the available simulated hardware configurations to the listview
			SimulatedHwSystemInfo[] simulatedHwSystems = SystemConfigurationManager.GetSimulatedHwSystems();
			foreach (SimulatedHwSystemInfo simulatedHwSystem in simulatedHwSystems)
			{
				ListViewItem simulatedHardwareConfigurationsListViewItem = new ListViewItem(simulatedHwSystem.DisplayName);
				// Later handlers cast the Tag back to SimulatedHwSystemInfo, so it must hold that
				// type.
				simulatedHardwareConfigurationsListViewItem.Tag = simulatedHwSystem;
				listView.Items.Add(simulatedHardwareConfigurationsListViewItem);
			}
			// Needs at least one configuration, because Items[0] throws on an empty list.
			// Selecting here also fires listView_SelectedIndexChanged, so the property grid starts
			// out filled.
			listView.Items[0].Selected = true;  // select the first item by default
		}

		/// <summary>
		/// Creates a new hardware system based on the selected simulated hardware configuration.
		/// </summary>
		public Base_HwSystem CreateNewSimulatedHwSystem()
		{
			Base_HwSystem simulatedHwSystem = null;

			// MultiSelect is off, so the count is 0 or 1. With nothing selected the method returns
			// null.
			if (listView.SelectedItems.Count == 1)
			{
				ListViewItem simulatedHardwareConfigurationsListViewItem = listView.SelectedItems[0];
				SimulatedHwSystemInfo simulatedHwSystemInfo = (SimulatedHwSystemInfo)simulatedHardwareConfigurationsListViewItem.Tag;
				simulatedHwSystem = simulatedHwSystemInfo.CreateNewSimulatedHardwareSystem();
			}
			return simulatedHwSystem;
		}

		#region Overriden methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		override protected void Dispose( bool disposing )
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
		
		#endregion
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.instructionsLabel = new System.Windows.Forms.Label();
			this.listView = new System.Windows.Forms.ListView();
			this.simulatedHardwareConfigurationsColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitter = new System.Windows.Forms.Splitter();
			this.SuspendLayout();
			// 
			// instructionsLabel
			// 
			this.instructionsLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.instructionsLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.instructionsLabel.Location = new System.Drawing.Point(0, 0);
			this.instructionsLabel.Name = "instructionsLabel";
			this.instructionsLabel.Size = new System.Drawing.Size(528, 24);
			this.instructionsLabel.TabIndex = 0;
			this.instructionsLabel.Text = "Double-click an item to create and use one of the simulated hardware configuratio" +
				"ns.";
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.simulatedHardwareConfigurationsColumnHeader});
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(0, 24);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(528, 243);
			this.listView.TabIndex = 1;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// simulatedHardwareConfigurationsColumnHeader
			// 
			this.simulatedHardwareConfigurationsColumnHeader.Text = "Simulated Hardware Configurations";
			this.simulatedHardwareConfigurationsColumnHeader.Width = 350;
			// 
			// propertyGrid
			// 
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.propertyGrid.HelpVisible = false;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Location = new System.Drawing.Point(0, 270);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.propertyGrid.Size = new System.Drawing.Size(528, 130);
			this.propertyGrid.TabIndex = 2;
			this.propertyGrid.Text = "propertyGrid1";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// splitter
			// 
			this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter.Location = new System.Drawing.Point(0, 267);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(528, 3);
			this.splitter.TabIndex = 3;
			this.splitter.TabStop = false;
			// 
			// SimulatedHardwareUserControl
			// 
			this.Controls.Add(this.listView);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.instructionsLabel);
			this.Name = "SimulatedHardwareUserControl";
			this.Size = new System.Drawing.Size(528, 400);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void listView_DoubleClick(object sender, System.EventArgs e)
		{
			if (listView.SelectedItems.Count == 1 && this.SimulatedHwSystemDoubleClicked != null)
			{
				this.SimulatedHwSystemDoubleClicked(this, EventArgs.Empty);
			}
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listView.SelectedItems.Count == 1)
			{
				ListViewItem simulatedHardwareConfigurationsListViewItem = listView.SelectedItems[0];
				SimulatedHwSystemInfo simulatedHwSystemInfo = (SimulatedHwSystemInfo)simulatedHardwareConfigurationsListViewItem.Tag;
				// This is the instance stored in the item, not one made by
				// CreateNewSimulatedHardwareSystem.
				Base_HwSystem simulatedHwSystem = simulatedHwSystemInfo.HwSystem;

				// connection configuration objects act as property bags, so it'll be editable on the property grid
				this.propertyGrid.SelectedObject = simulatedHwSystem.ConnectionDetailsAsPropertyBag;
			}
			else
			{
				// Empties the grid whenever no single item is selected.
				this.propertyGrid.SelectedObject = null;
			}
		}

		#endregion
	}
}
