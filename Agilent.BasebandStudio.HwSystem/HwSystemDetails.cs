using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that shows a hardware system's details (or only its connections) in a
	/// read-only property grid.
	/// </summary>
	public class HwSystemDetails : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PropertyGrid propertyGrid;

		private Base_HwSystem m_hwSystem = null;
		private bool m_showConnectionOnly = false;
		private bool m_collapseOptionsGroups = false;

		public HwSystemDetails()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// propertyGrid
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.HelpVisible = false;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.propertyGrid.TabIndex = 0;
			this.propertyGrid.ToolbarVisible = false;
			// HwSystemDetails
			this.Controls.Add(this.propertyGrid);
			this.Name = "HwSystemDetails";
			this.Size = new System.Drawing.Size(452, 222);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The system shown; null empties the grid.
		/// </summary>
		public Base_HwSystem HwSystem
		{
			set
			{
				m_hwSystem = value;
				ShowPropertyBag();
			}
		}

		/// <summary>
		/// Shows only the connection rows (set before HwSystem).
		/// </summary>
		public bool ShowConnectionOnly
		{
			set { m_showConnectionOnly = value; }
		}

		/// <summary>
		/// Tests the system's connections, which reads the instruments' identity and options,
		/// and shows the rows again with what was read.
		/// </summary>
		public void RefreshPropertyGrid()
		{
			HwSystemPropertyBag bag = propertyGrid.SelectedObject as HwSystemPropertyBag;
			if (m_hwSystem == null || bag == null)
			{
				return;
			}
			bag.IsRefreshing = true;
			propertyGrid.Refresh();
			Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!m_hwSystem.IsSimulation)
				{
					m_hwSystem.TestIOConnections();
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				bag.IsRefreshing = false;
			}
			ShowPropertyBag();
		}

		/// <summary>
		/// The option groups start out collapsed (call before setting HwSystem).
		/// </summary>
		public void CollapseOptionsGroups()
		{
			m_collapseOptionsGroups = true;
		}

		private void ShowPropertyBag()
		{
			if (m_hwSystem == null)
			{
				propertyGrid.SelectedObject = null;
				return;
			}
			propertyGrid.SelectedObject = m_showConnectionOnly ? m_hwSystem.ConnectionDetailsAsPropertyBag : m_hwSystem.SystemDetailsAsPropertyBag;
			GridItem root = propertyGrid.SelectedGridItem;
			while (m_collapseOptionsGroups && root != null && root.Parent != null)
			{
				root = root.Parent;
			}
			if (m_collapseOptionsGroups && root != null)
			{
				foreach (GridItem category in root.GridItems)
				{
					if (category.Label.IndexOf("Options") >= 0)
					{
						category.Expanded = false;
					}
				}
			}
		}
	}
}
