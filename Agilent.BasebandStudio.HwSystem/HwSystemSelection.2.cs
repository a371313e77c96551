/*
 * Lists the saved hardware systems whose type matches the current configuration, always with
 * "<New>" as the first entry. Setting SelectedHwConfig rebuilds the list from HwSystemManager
 * discovery and selects "<New>". SelectedHwSystem maps the highlighted entry back to a system by
 * name, or to the configuration itself for "<New>". The buttons open a details dialog, delete the
 * system after confirmation and rebuild the list, or show the connection diagram.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	public class HwSystemSelection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button viewConnectionsButton;
		public System.Windows.Forms.ListBox hwSystemListBox;
		private System.Windows.Forms.Button viewSystemDetailsButton;
		private System.Windows.Forms.Button deleteSystemButton;
		private System.Windows.Forms.Label label4;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Holds the configuration whose runtime type filters the discovered systems. It is
        /// returned as the selection while "&lt;New&gt;" is highlighted.
        /// </summary>
        Base_HwSystem m_selectedHwConfig = null; 

		public HwSystemSelection()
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
			this.viewConnectionsButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.viewConnectionsButton.Location = new System.Drawing.Point(339, 236);
			this.viewConnectionsButton.Name = "viewConnectionsButton";
			this.viewConnectionsButton.Size = new System.Drawing.Size(85, 47);
			this.viewConnectionsButton.TabIndex = 130;
			this.viewConnectionsButton.Text = "View Connection Diagram";
			this.viewConnectionsButton.Click += new System.EventHandler(this.viewConnectionsButton_Click);
			// 
			// hwSystemListBox
			// 
			this.hwSystemListBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.viewSystemDetailsButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.deleteSystemButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.deleteSystemButton.Location = new System.Drawing.Point(339, 90);
			this.deleteSystemButton.Name = "deleteSystemButton";
			this.deleteSystemButton.Size = new System.Drawing.Size(85, 32);
			this.deleteSystemButton.TabIndex = 125;
			this.deleteSystemButton.Text = "Delete";
			this.deleteSystemButton.Click += new System.EventHandler(this.deleteSystemButton_Click);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(13, 12);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(328, 58);
			this.label4.TabIndex = 124;
			this.label4.Text = "Select a specific system from the list below or select <New> to configure a new " +
				"system (the list shows all applicable, previously saved hardware configurations" +
				" for the current function):";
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
		#endregion /* Component Designer generated code */

        #region Public Properties

        public Base_HwSystem SelectedHwConfig
        {
            get { return m_selectedHwConfig;}
            set 
            { 
                m_selectedHwConfig = value;
                // Visibility follows SupportsConnectionDiagram, while the enabled state is set
                // separately from HasConnectionDiagram during the refresh.
                viewConnectionsButton.Visible = (value != null) ? value.SupportsConnectionDiagram: false;
                RefreshHwSystemListBox();
            }            
        }

        public Base_HwSystem SelectedHwSystem
        {
            get 
            { 
                // "<New>" maps to the configuration, which may be null, rather than to a stored
                // system.
                if (hwSystemListBox.Text == "<New>")
                { return SelectedHwConfig;}

                return HwSystemManager.GetSystem(hwSystemListBox.Text);
            }
            set
            {
                // Matches on the exact name; when no entry matches, the current selection is left
                // unchanged.
                for (int i = 0; i < hwSystemListBox.Items.Count; i++)
                {
                    if ((string)hwSystemListBox.Items[i] == value.Name)
                    {
                        hwSystemListBox.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        #endregion /* Public Properties */

        #region Private Methods

        private void hwSystemListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Details and Delete only make sense for a saved system, so both are disabled on
            // "<New>".
            bool isSystemSelected = (hwSystemListBox.Text != "<New>");
            viewSystemDetailsButton.Enabled = isSystemSelected;
            deleteSystemButton.Enabled = isSystemSelected;
        }

        private void RefreshHwSystemListBox()
        {
            // The list is rebuilt from scratch each time. Selecting index 0 lands on "<New>", and
            // the SelectedIndexChanged handler then disables Details and Delete.
            hwSystemListBox.Items.Clear();
            hwSystemListBox.Items.Add("<New>");

            if (SelectedHwConfig != null)
            {
                viewConnectionsButton.Enabled = SelectedHwConfig.HasConnectionDiagram;
                foreach (string discSystem in HwSystemManager.DiscoverSystems(SelectedHwConfig.GetType()))
                {
                    hwSystemListBox.Items.Add(discSystem);
                }
            }

            if (hwSystemListBox.Items.Count > 0)
            {
                hwSystemListBox.SelectedIndex = 0;
            }
        }

        private void viewSystemDetailsButton_Click(object sender, System.EventArgs e)
        {
            // ShowDialog blocks until the details form is closed.
            HwSystemDetailsForm detailsForm = new HwSystemDetailsForm(SelectedHwSystem);
            detailsForm.ShowDialog();
        }

        private void deleteSystemButton_Click(object sender, System.EventArgs e)
        {
            // Each use of SelectedHwSystem looks the system up again through HwSystemManager by
            // the highlighted name. After deleting, the list is rebuilt so the removed entry
            // disappears.
            if ((SelectedHwSystem != null)
                && (MessageBox.Show("Are you sure you want to delete " + SelectedHwSystem.Name + "?",
                "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes ))
            {
                HwSystemManager.DeleteSystem(SelectedHwSystem.Name);
                RefreshHwSystemListBox();
            }
        }

        private void viewConnectionsButton_Click(object sender, System.EventArgs e)
        {
            // With "<New>" highlighted this shows the diagram of the configuration itself.
            if ( SelectedHwSystem != null )
            {
                SelectedHwSystem.ShowConnectionDiagramForm();
            }
        }
        #endregion /* Private Methods */
    }
}
