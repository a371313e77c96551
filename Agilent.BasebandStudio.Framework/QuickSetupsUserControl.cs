/*
 * Shows a WinForms list of quick setups taken from a FrameworkModel. Demo entries come first: each
 * one not marked Hidden is tagged with a new instance of its system type and flagged "(Sim HW)".
 * Saved setups read through ReadQuickSetup follow. The list is rebuilt on Load and whenever the
 * model raises QuickSetupChanged. Button-panel presses and context-menu clicks all go through
 * OnQuickSetupButtonPressed, which opens, saves, deletes, renames, hides or unhides entries
 * through the model. After every rebuild and selection change, RefreshOnQuickSetupSelect sets
 * which commands are enabled and which system the details pane shows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;
using System.Reflection;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Summary description for QuickSetupsUserControl.
	/// </summary>
	public class QuickSetupsUserControl : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.ContextMenu contextMenu;
		protected QuickSetupsButtonPanelUserControl quickSetupsButtonPanelUserControl;
		protected System.Windows.Forms.ListView quickSetupsListView;
		protected System.Windows.Forms.ColumnHeader columnHeader1;
		protected System.Windows.Forms.ColumnHeader columnHeader2;
		protected System.Windows.Forms.MenuItem renameMenuItem;
		protected System.Windows.Forms.MenuItem deleteMenuItem;
		protected System.Windows.Forms.MenuItem selectMenuItem;
		protected System.Windows.Forms.MenuItem menuItem3;
		protected System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.Splitter splitter1;
		protected Agilent.BasebandStudio.HwSystem.HwSystemDetails hwSystemDetails;
		protected System.Windows.Forms.MenuItem menuItem1;
		protected System.Windows.Forms.MenuItem hideDemoMenuItem;
		protected System.Windows.Forms.MenuItem showAllDemoMenuItem;
		protected System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		protected System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Null when the parameterless constructor is used; RefreshList then only clears the list.
		/// </summary>
		protected FrameworkModel m_model = null;
		
		public QuickSetupsUserControl(FrameworkModel frameworkModel)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Change, make this control listen for quick setup update via the model
			m_model = frameworkModel;
			// Without a model, no QuickSetupChanged subscription is made, so the list is never
			// rebuilt after Load.
			if (m_model != null)
			{
				m_model.QuickSetupChanged +=new QuickSetupChangedHandler(OnQuickSetupChanged);
			}
			hwSystemDetails.ShowConnectionOnly = true;
			// Routes the button panel into the same handler the context menu uses; the
			// parameterless constructor makes no such hookup.
			quickSetupsButtonPanelUserControl.QuickSetupButtonPressed += new QuickSetupButtonPressedEventHandler(OnQuickSetupButtonPressed);
		}

		public QuickSetupsUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected void InitializeComponent()
		{
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.selectMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.renameMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.hideDemoMenuItem = new System.Windows.Forms.MenuItem();
			this.showAllDemoMenuItem = new System.Windows.Forms.MenuItem();
			this.quickSetupsButtonPanelUserControl = new Agilent.BasebandStudio.Framework.QuickSetupsButtonPanelUserControl();
			this.quickSetupsListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.panel1 = new System.Windows.Forms.Panel();
			this.hwSystemDetails = new Agilent.BasebandStudio.HwSystem.HwSystemDetails();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.selectMenuItem,
																						 this.menuItem3,
																						 this.renameMenuItem,
																						 this.deleteMenuItem,
																						 this.menuItem1,
																						 this.hideDemoMenuItem,
																						 this.showAllDemoMenuItem});
			// 
			// selectMenuItem
			// 
			this.selectMenuItem.Index = 0;
			this.selectMenuItem.Text = "Open";
			this.selectMenuItem.Click += new System.EventHandler(this.selectMenuItem_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// renameMenuItem
			// 
			this.renameMenuItem.Index = 2;
			this.renameMenuItem.Text = "Rename";
			this.renameMenuItem.Click += new System.EventHandler(this.renameMenuItem_Click);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Index = 3;
			this.deleteMenuItem.Text = "Delete";
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			// 
			// hideDemoMenuItem
			// 
			this.hideDemoMenuItem.Index = 5;
			this.hideDemoMenuItem.Text = "Hide";
			this.hideDemoMenuItem.Click += new System.EventHandler(this.hideDemoMenuItem_Click);
			this.hideDemoMenuItem.Visible = false;
			// 
			// showAllDemoMenuItem
			// 
			this.showAllDemoMenuItem.Index = 6;
			this.showAllDemoMenuItem.Text = "Show All";
			this.showAllDemoMenuItem.Click += new System.EventHandler(this.showAllDemoMenuItem_Click);
			this.showAllDemoMenuItem.Visible = false;
			// 
			// quickSetupsButtonPanelUserControl
			// 
			this.quickSetupsButtonPanelUserControl.AdditionalImageList = null;
			this.quickSetupsButtonPanelUserControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.quickSetupsButtonPanelUserControl.Location = new System.Drawing.Point(0, 0);
			this.quickSetupsButtonPanelUserControl.Name = "quickSetupsButtonPanelUserControl";
			this.quickSetupsButtonPanelUserControl.Size = new System.Drawing.Size(614, 32);
			this.quickSetupsButtonPanelUserControl.TabIndex = 15;
			// 
			// quickSetupsListView
			// 
			this.quickSetupsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								  this.columnHeader1,
																								  this.columnHeader2});
			this.quickSetupsListView.ContextMenu = this.contextMenu;
			this.quickSetupsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.quickSetupsListView.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.quickSetupsListView.HideSelection = false;
			this.quickSetupsListView.Location = new System.Drawing.Point(0, 0);
			this.quickSetupsListView.MultiSelect = false;
			this.quickSetupsListView.Name = "quickSetupsListView";
			this.quickSetupsListView.Size = new System.Drawing.Size(614, 181);
			this.quickSetupsListView.TabIndex = 16;
			this.quickSetupsListView.View = System.Windows.Forms.View.Details;
			this.quickSetupsListView.VisibleChanged += new System.EventHandler(this.quickSetupsListView_VisibleChanged);
			this.quickSetupsListView.DoubleClick += new System.EventHandler(this.quickSetupsListView_DoubleClick);
			this.quickSetupsListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.quickSetupsListView_AfterLabelEdit);
			this.quickSetupsListView.SelectedIndexChanged += new System.EventHandler(this.quickSetupsListView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Quick Setup Name";
			this.columnHeader1.Width = 242;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Function";
			this.columnHeader2.Width = 62;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.hwSystemDetails);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 216);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(614, 96);
			this.panel1.TabIndex = 17;
			// 
			// hwSystemDetails
			// 
			this.hwSystemDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hwSystemDetails.Location = new System.Drawing.Point(0, 0);
			this.hwSystemDetails.Name = "hwSystemDetails";
			this.hwSystemDetails.Size = new System.Drawing.Size(610, 92);
			this.hwSystemDetails.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 213);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(614, 3);
			this.splitter1.TabIndex = 18;
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.AutoScroll = true;
			this.panel2.Controls.Add(this.quickSetupsListView);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 32);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(614, 181);
			this.panel2.TabIndex = 19;
			// 
			// QuickSetupsUserControl
			// 
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.quickSetupsButtonPanelUserControl);
			this.Name = "QuickSetupsUserControl";
			this.Size = new System.Drawing.Size(614, 312);
			this.Load += new System.EventHandler(this.QuickSetupsUserControl_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected void QuickSetupsUserControl_Load(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		protected virtual void RefreshList()
		{
			quickSetupsListView.Items.Clear();
			if (m_model != null)
			{
				// Here we are making the demo quick setup non-user-editable and non-deletable. 
				// So they are not loaded from file (user-maintained) but from code (framework-maintained).
				DemoCapability[] demoQuickSetups = m_model.GetDemoQuickSetups();
				// Entries with Hidden set are skipped; HideSimHW and ShowAllSimHW change that flag
				// and rebuild the list.
				for (int i=0; i < demoQuickSetups.Length; i++)
				{
					DemoCapability dc = demoQuickSetups[i];
					if (dc.Hidden == false)
					{
						ListViewItem li = quickSetupsListView.Items.Add(dc.Name);
						// Demo will be denoted by a parenthetical one-liner.
						li.SubItems.Add(dc.Capability.Function + " (Sim HW)");
						Type systemType = dc.Capability.SystemType;
						// CreateInstance with a full name uses the type's default constructor,
						// giving the details pane a system object to display.
						li.Tag = systemType.Assembly.CreateInstance(systemType.FullName);
					}
				}
				// Load all non-demo quick setups.
				string [] quickStartupNames = m_model.GetQuickSetups();
				foreach (string name in quickStartupNames)
				{
					string function = "";
					Base_HwSystem hw = null;
					// Fills both out values; a null or empty function is shown as "N/A".
					m_model.ReadQuickSetup(name, out function, out hw);
					ListViewItem li = quickSetupsListView.Items.Add(name);
					li.Tag = hw;
					li.SubItems.Add(function == null || function == "" ? "N/A" : function);
				}
				// A width of -1 makes the ListView size the Function column to its longest item
				// text.
				quickSetupsListView.Columns[1].Width = -1;
			}
			// Runs even without a model, so commands and the details pane match the now-empty
			// selection.
			RefreshOnQuickSetupSelect();
		}

		/// <summary>
		/// Private backing field so OnQuickSetupSelected and the HideSimHW branch can test for
		/// subscribers directly.
		/// </summary>
		private event QuickSetupSelectedEventHandler m_quickSetupSelected;
		public event QuickSetupSelectedEventHandler QuickSetupSelected
		{
			add { m_quickSetupSelected += value; }
			remove { m_quickSetupSelected -= value; }
		}
		protected void OnQuickSetupSelected()
		{
			// No event is raised when nothing is selected or nobody listens.
			ListViewItem item = quickSetupsListView.SelectedItems.Count > 0 ? quickSetupsListView.SelectedItems[0] : null;
			if (m_quickSetupSelected != null && item != null)
			{
                m_quickSetupSelected(this, new QuickSetupSelectedEventArgs(item.Text, IsQuickSetupWithSimHw(item)));
			}
		}

		protected void OnQuickSetupChanged(object sender, QuickSetupChangedEventArgs e)
		{
			RefreshList();
		}

		protected void quickSetupsListView_DoubleClick(object sender, System.EventArgs e)
		{
			OnQuickSetupSelected();
		}

		protected bool IsQuickSetupWithSimHw(ListViewItem item)
		{
			bool retVal = false;
			// Demo will be denoted by a, "(Sim HW)" at the end of the function listing.
			if (item != null && item.SubItems.Count >= 2)
			{
				// The test is "> 0", so text starting with "Sim HW" does not count; "Function (Sim
				// HW)" gives true, "N/A" gives -1 and false.
				retVal = item.SubItems[1].Text.IndexOf("Sim HW") > 0; 
			}
			return retVal;

		}

		protected void OnQuickSetupButtonPressed(object sender, QuickSetupButtonPressedEventArgs e)
		{
			// Captured once; Delete, Rename and HideSimHW do nothing without it, while Open, Save
			// and ShowAllSimHW ignore it.
			ListViewItem currentSelection = quickSetupsListView.SelectedItems.Count > 0 ? quickSetupsListView.SelectedItems[0] : null;
			
			if (e.QuickSetupButtonPressed == QuickSetupButtonType.Open)
			{
				OnQuickSetupSelected();
			}
			else if (e.QuickSetupButtonPressed == QuickSetupButtonType.Save)
			{
				SaveQuickSetupDialog saveQSDialog = new SaveQuickSetupDialog();
				saveQSDialog.Model = m_model;
				saveQSDialog.ShowDialog();
			}
			else if (e.QuickSetupButtonPressed == QuickSetupButtonType.Delete && currentSelection != null)
			{
				if (MessageBox.Show("Are you sure you want to delete " + currentSelection.Text + "?", 
					"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
					== DialogResult.Yes )
				{
					try 
					{
						// Failures only raise a message box; this handler does not rebuild the
						// list, only RefreshList does.
						m_model.DeleteQuickSetup(currentSelection.Text);
					} 
					catch 
					{
						MessageBox.Show("Error deleting quick setup " + currentSelection.Text + ".");
					}
				}
			}
			else if (e.QuickSetupButtonPressed == QuickSetupButtonType.Rename && currentSelection != null)
			{
				// Label editing is switched on just for this edit; AfterLabelEdit switches it off
				// again.
				quickSetupsListView.LabelEdit = true;
				currentSelection.BeginEdit();
			}
			else if (e.QuickSetupButtonPressed == QuickSetupButtonType.HideSimHW && currentSelection != null)
			{
				// Hiding needs a QuickSetupSelected subscriber; it flags the first demo whose name
				// matches, writes every flag back, then rebuilds so the row disappears.
				if (m_quickSetupSelected != null && currentSelection != null)
				{
					DemoCapability[] caps = m_model.GetDemoQuickSetups();
					foreach (DemoCapability cap in caps)
					{
						if (cap.Name == currentSelection.Text)
						{
							cap.Hidden = true;
							break;
						}
					}
					m_model.WriteDemoCapabilityHiddenFile(caps);
					RefreshList();
				}
			}
			else if (e.QuickSetupButtonPressed == QuickSetupButtonType.ShowAllSimHW)
			{
				// Clears every Hidden flag, stores them and rebuilds, so all demo rows reappear.
				DemoCapability[] caps = m_model.GetDemoQuickSetups();
				foreach (DemoCapability cap in caps)
				{
					cap.Hidden = false;
				}
				m_model.WriteDemoCapabilityHiddenFile(caps);
				RefreshList();
			}
		}

		protected void quickSetupsListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			quickSetupsListView.LabelEdit = false;
			// Read before anything else; this assumes a row is still selected when the edit ends.
			string oldName = quickSetupsListView.SelectedItems[0].Text;
			string newName = e.Label;
			
			// Cancel the automatic changing of the label;
			e.CancelEdit = true; 

			// The edit was cancelled above, so the visible label keeps the old name; a null label
			// means the user cancelled, and empty names are ignored.
			if (newName != null && newName != "")
			{
				try 
				{
					m_model.RenameQuickSetup(oldName, newName);
				} 
				catch 
				{
					MessageBox.Show("Error renaming quick setup " + oldName + ".");
				}
			}
		}

		/// <summary>
		/// Enable/disable buttons, menu item, details panel in accordance with the hw system selected.
		/// </summary>
		protected void RefreshOnQuickSetupSelect()
		{
			// With nothing selected the details pane is cleared, Open, Rename and Delete are
			// disabled and Hide stays enabled.
			bool isActiveSetupSelected = false;
			Base_HwSystem hwSystem = null;
			bool enableOpen = false;

			if (quickSetupsListView.SelectedItems.Count > 0 && quickSetupsListView.SelectedItems[0] != null)
			{
				ListViewItem item = quickSetupsListView.SelectedItems[0];
				// True only for saved setups; demo rows cannot be renamed or deleted.
				isActiveSetupSelected = !IsQuickSetupWithSimHw(item);
				
				hwSystem = item.Tag as Base_HwSystem;

				//Disable Copy, Open or Save Setup for multple sel
				if (quickSetupsListView.SelectedItems.Count == 1)
				{
					enableOpen = true;
				}
			}

			hwSystemDetails.HwSystem = hwSystem;
			// Enabled for demo rows and also when nothing is selected.
			hideDemoMenuItem.Enabled = !isActiveSetupSelected;
			renameMenuItem.Enabled = isActiveSetupSelected;
			deleteMenuItem.Enabled = isActiveSetupSelected;
			quickSetupsButtonPanelUserControl.EnableDeleteButton = isActiveSetupSelected;
			quickSetupsButtonPanelUserControl.EnableRenameButton = isActiveSetupSelected;
			quickSetupsButtonPanelUserControl.EnableOpenButton = enableOpen;

		}

		protected void quickSetupsListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshOnQuickSetupSelect();
		}

		protected void quickSetupsListView_VisibleChanged(object sender, System.EventArgs e)
		{
			// Clearing the selection raises SelectedIndexChanged for each deselected row, which
			// reruns RefreshOnQuickSetupSelect.
			foreach (ListViewItem item in quickSetupsListView.Items)
			{
				item.Selected = false;
			}
			//Force on the RefreshOnQuickSetupSelect
			quickSetupsListView.Select();
		}

		protected void renameMenuItem_Click(object sender, EventArgs e)
		{
			// Menu commands go through the button handler so the same selection checks apply.
			OnQuickSetupButtonPressed(this, new QuickSetupButtonPressedEventArgs(QuickSetupButtonType.Rename));
		}

		protected void selectMenuItem_Click(object sender, EventArgs e)
		{
			OnQuickSetupSelected();
		}

		protected void deleteMenuItem_Click(object sender, EventArgs e)
		{
			OnQuickSetupButtonPressed(this, new QuickSetupButtonPressedEventArgs(QuickSetupButtonType.Delete));
		}

		protected void hideDemoMenuItem_Click(object sender, EventArgs e)
		{
			OnQuickSetupButtonPressed(this, new QuickSetupButtonPressedEventArgs(QuickSetupButtonType.HideSimHW));
		}

		private void showAllDemoMenuItem_Click(object sender, EventArgs e)
		{
			OnQuickSetupButtonPressed(this, new QuickSetupButtonPressedEventArgs(QuickSetupButtonType.ShowAllSimHW));
		}

		/// <summary>
		/// This method is called to Show/Hide demo specific menu option "Hide" under context menu for QuickSetup.
		/// </summary>
		/// <param name="val"></param>
		public void DisplayHideQSButtonAndMenu(bool val)
		{
			// Showing the button grows the panel to 64 pixels high; hiding it does not shrink the
			// panel back.
			hideDemoMenuItem.Visible = val;
			quickSetupsButtonPanelUserControl.DisplayHideButton(val);
			if (val)
				quickSetupsButtonPanelUserControl.Size = new Size(quickSetupsButtonPanelUserControl.Size.Width, 64);
		}

		/// <summary>
		/// This method is called to Show/Hide demo specific menu option "Show All" under context menu for QuickSetup.
		/// </summary>
		/// <param name="val"></param>
		public void DisplayShowAllQSButtonAndMenu(bool val)
		{
			// Same pattern as DisplayHideQSButtonAndMenu, for the Show All menu item and button.
			showAllDemoMenuItem.Visible = val;
			quickSetupsButtonPanelUserControl.DisplayShowAllButton(val);
			if (val)
				quickSetupsButtonPanelUserControl.Size = new Size(quickSetupsButtonPanelUserControl.Size.Width, 64);
		}
	}
}
