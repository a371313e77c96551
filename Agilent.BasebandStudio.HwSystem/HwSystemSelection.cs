/*
 * Lets the user pick a saved hardware system or "<New>" from a list, and then view, diagram or
 * delete that pick. Setting SelectedHwConfig stores a template system, and RefreshHwSystemListBox
 * fills the list with "<New>" plus the names HwSystemManager finds for the template's runtime
 * type. SelectedHwSystem turns the current list text back into a system: "<New>" yields the
 * template, and any other name is looked up in HwSystemManager on each read. The detail and delete
 * buttons are enabled only while a saved name is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for HwSystemSelection.
	/// </summary>
	public class HwSystemSelection : System.Windows.Forms.UserControl
	{
		#region Constructors and Destructors
		public HwSystemSelection()
		{
			//
			// Required for Windows Form Designer support
			//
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
		#endregion

		#region Member variables
		private System.Windows.Forms.Button viewConnectionsButton;
		public System.Windows.Forms.ListBox hwSystemListBox;
		private System.Windows.Forms.Button viewSystemDetailsButton;
		private System.Windows.Forms.Button deleteSystemButton;
		private System.Windows.Forms.Label label4;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Template system whose runtime type decides which saved systems are listed; while it is
		/// null the list holds only "&lt;New&gt;".
		/// </summary>
		private Base_HwSystem m_selectedHwConfig = null;
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.viewConnectionsButton = new System.Windows.Forms.Button();
            this.hwSystemListBox = new System.Windows.Forms.ListBox();
            this.viewSystemDetailsButton = new System.Windows.Forms.Button();
            this.deleteSystemButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // viewConnectionsButton
            // 
            this.viewConnectionsButton.Enabled = false;
            this.viewConnectionsButton.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.viewConnectionsButton.Location = new System.Drawing.Point(339, 236);
            this.viewConnectionsButton.Name = "viewConnectionsButton";
            this.viewConnectionsButton.Size = new System.Drawing.Size(85, 47);
            this.viewConnectionsButton.TabIndex = 130;
            this.viewConnectionsButton.Text = "View Connection Diagram";
            this.viewConnectionsButton.Click += new System.EventHandler(this.viewConnectionsButton_Click);
            // 
            // hwSystemListBox
            // 
            this.hwSystemListBox.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.hwSystemListBox.Items.AddRange(new object[] {
            "<New>"});
            this.hwSystemListBox.Location = new System.Drawing.Point(27, 72);
            this.hwSystemListBox.Name = "hwSystemListBox";
            this.hwSystemListBox.Size = new System.Drawing.Size(300, 186);
            this.hwSystemListBox.TabIndex = 120;
            this.hwSystemListBox.SelectedIndexChanged += new System.EventHandler(this.hwSystemListBox_SelectedIndexChanged);
            // 
            // viewSystemDetailsButton
            // 
            this.viewSystemDetailsButton.Enabled = false;
            this.viewSystemDetailsButton.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.viewSystemDetailsButton.Location = new System.Drawing.Point(339, 58);
            this.viewSystemDetailsButton.Name = "viewSystemDetailsButton";
            this.viewSystemDetailsButton.Size = new System.Drawing.Size(85, 32);
            this.viewSystemDetailsButton.TabIndex = 126;
            this.viewSystemDetailsButton.Text = "View Details";
            this.viewSystemDetailsButton.Click += new System.EventHandler(this.viewSystemDetailsButton_Click);
            // 
            // deleteSystemButton
            // 
            this.deleteSystemButton.Enabled = false;
            this.deleteSystemButton.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.deleteSystemButton.Location = new System.Drawing.Point(339, 90);
            this.deleteSystemButton.Name = "deleteSystemButton";
            this.deleteSystemButton.Size = new System.Drawing.Size(85, 32);
            this.deleteSystemButton.TabIndex = 125;
            this.deleteSystemButton.Text = "Delete";
            this.deleteSystemButton.Click += new System.EventHandler(this.deleteSystemButton_Click);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.label4.Location = new System.Drawing.Point(13, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(328, 58);
            this.label4.TabIndex = 124;
            this.label4.Text = "Select a specific system from the list below or select <New> to configure a new system (the list shows all applicable, previously saved hardware configurations for the current function):";
            // 
            // HwSystemSelection
            // 
            this.Controls.Add(this.viewConnectionsButton);
            this.Controls.Add(this.hwSystemListBox);
            this.Controls.Add(this.viewSystemDetailsButton);
            this.Controls.Add(this.deleteSystemButton);
            this.Controls.Add(this.label4);
            this.Name = "HwSystemSelection";
            this.Size = new System.Drawing.Size(436, 296);
            this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		public Base_HwSystem SelectedHwConfig
		{
			set 
			{
				m_selectedHwConfig = value;
				// Visibility follows whether the type supports a diagram at all, while
				// RefreshHwSystemListBox sets Enabled from whether this instance has one.
				viewConnectionsButton.Visible = (value == null) ? false : value.SupportsConnectionDiagram;
				RefreshHwSystemListBox();
			}
			get 
			{ 
				return m_selectedHwConfig;
			}
		}

		public Base_HwSystem SelectedHwSystem
		{
			set 
			{
				// Matches by exact name; when no item matches, the current selection is left as it
				// was.
				for(int i=0; i<hwSystemListBox.Items.Count; i++)
				{
					if((string)hwSystemListBox.Items[i] == value.Name)
					{
						hwSystemListBox.SelectedIndex = i;
						break;
					}
				}
			}
			get 
			{ 
				return (hwSystemListBox.Text == "<New>") ? SelectedHwConfig : HwSystemManager.GetSystem(hwSystemListBox.Text);
			}
		}
		#endregion

		#region 'Event' handlers
		private void hwSystemListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool curSystemIsSelected = hwSystemListBox.Text != "<New>";
			viewSystemDetailsButton.Enabled = curSystemIsSelected;
			deleteSystemButton.Enabled = curSystemIsSelected;
		}
		#endregion

		private void RefreshHwSystemListBox()
		{
			// Clearing resets SelectedIndex to -1, so selecting index 0 below raises
			// SelectedIndexChanged and disables the detail and delete buttons for "<New>".
			hwSystemListBox.Items.Clear();
			hwSystemListBox.Items.Add("<New>");

			if(SelectedHwConfig != null)
			{
				viewConnectionsButton.Enabled = SelectedHwConfig.HasConnectionDiagram;

				foreach(string name in HwSystemManager.DiscoverSystems(SelectedHwConfig.GetType()))
				{
					hwSystemListBox.Items.Add(name);
				}
			}

			if(hwSystemListBox.Items.Count > 0)
			{
				hwSystemListBox.SelectedIndex = 0;
			}
		}

		private void viewSystemDetailsButton_Click(object sender, System.EventArgs e)
		{
			HwSystemDetailsForm detailsForm = new HwSystemDetailsForm(SelectedHwSystem);
			detailsForm.ShowDialog();
		}

		private void deleteSystemButton_Click(object sender, System.EventArgs e)
		{
			if(SelectedHwSystem != null)
			{
                // Each read of SelectedHwSystem repeats the lookup by the current list text.
                if (MessageBox.Show("Are you sure you want to delete " + SelectedHwSystem.Name + "?",
                    "Confirm Delete",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
				{
					HwSystemManager.DeleteSystem(SelectedHwSystem.Name);
					// Rebuilding the list drops the deleted name and returns the selection to
					// "<New>".
					RefreshHwSystemListBox();
				}
			}
		}

		private void viewConnectionsButton_Click(object sender, System.EventArgs e)
		{
			// With "<New>" selected, this shows the template's diagram.
			if(SelectedHwSystem != null)
			{
				SelectedHwSystem.ShowConnectionDiagramForm();
			}
		}
	}
}
