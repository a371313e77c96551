/*
 * Shows a hardware system's details in a property grid, with a toolbar for self-tests, I/O
 * connection tests and the connection diagram. Assigning a system, through the constructor or the
 * HwSystem property, rebuilds the property bag, sets the button states and starts a background
 * refresh. That refresh marks the bag as refreshing, redraws the grid, runs TestIOConnections,
 * then clears the flag and redraws again. Grid redraws from the worker are marshalled onto the UI
 * thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	internal class HwSystemUserControl : UserControl
	{
		/// <summary>
		/// Static, so it is shared by every instance: at most one refresh worker runs at a time
		/// across all these controls, and later workers wait for it.
		/// </summary>
		private static readonly object refreshHwSystemDetailsLockObject = new object();
		private ToolBar toolBar;
		private ToolBarButton runSelfTestsToolBarButton;
		private ToolBarButton testIOConnectionsToolBarButton;
		private ToolBarButton viewConnectionDiagramToolBarButton;
		private PropertyGrid propertyGrid;

		private Base_HwSystem hwSystem;
		/// <summary>
		/// Replaced on each UpdateComponent call and read by the background worker, so the worker
		/// sees whichever bag is current.
		/// </summary>
		private HwSystemPropertyBag hwSystemPropertyBag;

		public Base_HwSystem HwSystem
		{
			get { return hwSystem; }
			// Assigning null disables the toolbar and clears the grid instead of throwing.
			set
			{
				hwSystem = value;
				UpdateComponent();
			}
		}

		private System.ComponentModel.Container components = null;
		
		public HwSystemUserControl(Base_HwSystem hwSystem)
		{
			// Must run before UpdateComponent, which reads the toolbar buttons and the grid.
			InitializeComponent();
			this.hwSystem = hwSystem;
			UpdateComponent();
		}

		private void UpdateComponent()
		{
			if (hwSystem == null)
			{
				toolBar.Enabled = false;
				propertyGrid.SelectedObject = null;
				return;
			}
			toolBar.Enabled = true;
				
			hwSystemPropertyBag = hwSystem.SystemDetailsAsPropertyBag;
			propertyGrid.SelectedObject = hwSystemPropertyBag;

			// Both test buttons are disabled for simulated systems. The diagram button is hidden
			// when diagrams are unsupported and greyed out when one is supported but absent.
			runSelfTestsToolBarButton.Enabled           = !hwSystem.IsSimulation;
			testIOConnectionsToolBarButton.Enabled      = !hwSystem.IsSimulation;
			viewConnectionDiagramToolBarButton.Visible  = hwSystem.SupportsConnectionDiagram;
			viewConnectionDiagramToolBarButton.Enabled  = hwSystem.HasConnectionDiagram;

			RefreshHwSystemDetails();
		}

		/// <summary>
		/// Returns at once because the work runs on a new named thread, so the caller is not
		/// blocked while TestIOConnections runs.
		/// </summary>
		public void RefreshHwSystemDetails()
		{
			if (hwSystem == null || hwSystemPropertyBag == null) return;

			ThreadStart refreshHwSystemDetailsWorkerThreadStart = new ThreadStart(RefreshHwSystemDetailsWorker);
			Thread refreshHwSystemDetailsWorkerThread = new Thread(refreshHwSystemDetailsWorkerThreadStart);
			refreshHwSystemDetailsWorkerThread.Name = "RefreshHwSystemDetails";
			refreshHwSystemDetailsWorkerThread.Start();
		}

		private void RefreshHwSystemDetailsWorker()
		{
			lock (refreshHwSystemDetailsLockObject)
			{	
				// Any exception from the first redraw or from TestIOConnections is discarded, so
				// the flag reset and final redraw below still run.
				try
				{
					hwSystemPropertyBag.IsRefreshing = true;
					RefreshPropertyGrid();
					hwSystem.TestIOConnections();
				}
				catch {}

				hwSystemPropertyBag.IsRefreshing = false;
				RefreshPropertyGrid();
			}
		}

		/// <summary>
		/// The worker thread calls this, so Invoke runs Refresh on the grid's UI thread and blocks
		/// until that finishes.
		/// </summary>
		private void RefreshPropertyGrid()
		{
			if (propertyGrid.InvokeRequired)
				propertyGrid.Invoke(new MethodInvoker(propertyGrid.Refresh));
			else
				propertyGrid.Refresh();
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			toolBar = new ToolBar();
			runSelfTestsToolBarButton = new ToolBarButton();
			testIOConnectionsToolBarButton = new ToolBarButton();
			viewConnectionDiagramToolBarButton = new ToolBarButton();
			propertyGrid = new PropertyGrid();
			SuspendLayout();
			// 
			// toolBar
			// 
			toolBar.BorderStyle = BorderStyle.Fixed3D;
			toolBar.Buttons.AddRange(new ToolBarButton[] { runSelfTestsToolBarButton, testIOConnectionsToolBarButton, viewConnectionDiagramToolBarButton });
			toolBar.ButtonSize = new Size(175, 22);
			toolBar.DropDownArrows = true;
			toolBar.Font = new System.Drawing.Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			toolBar.Location = new System.Drawing.Point(0, 0);
			toolBar.Name = "toolBar";
			toolBar.ShowToolTips = true;
			toolBar.Size = new System.Drawing.Size(560, 30);
			toolBar.TabIndex = 1;
			toolBar.TextAlign = ToolBarTextAlign.Right;
			toolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolBar_ButtonClick);
			// 
			// runSelfTestsToolBarButton
			// 
			runSelfTestsToolBarButton.Text = "Run Self-Tests";
			// 
			// testIOConnectionsToolBarButton
			// 
			testIOConnectionsToolBarButton.Text = "Test I/O Connections";
			// 
			// viewConnectionDiagramToolBarButton
			// 
			viewConnectionDiagramToolBarButton.Text = "View Connection Diagram";
			// 
			// propertyGrid
			// 
			propertyGrid.CommandsVisibleIfAvailable = true;
			propertyGrid.Dock = DockStyle.Fill;
			propertyGrid.HelpVisible = false;
			propertyGrid.LargeButtons = false;
			propertyGrid.LineColor = SystemColors.ScrollBar;
			propertyGrid.Location = new System.Drawing.Point(0, 30);
			propertyGrid.Name = "propertyGrid";
			propertyGrid.PropertySort = PropertySort.Categorized;
			propertyGrid.Size = new System.Drawing.Size(560, 330);
			propertyGrid.TabIndex = 0;
			propertyGrid.Text = "PropertyGrid";
			propertyGrid.ToolbarVisible = false;
			propertyGrid.ViewBackColor = SystemColors.Window;
			propertyGrid.ViewForeColor = SystemColors.WindowText;
			// 
			// HwSystemUserControl
			// 
			Controls.Add(propertyGrid);
			Controls.Add(toolBar);
			Font = new System.Drawing.Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			Name = "HwSystemUserControl";
			Size = new System.Drawing.Size(560, 360);
			ResumeLayout(false);
		}
		#endregion

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Clicks do nothing while no system is assigned; each button maps to one method on
			// hwSystem.
			if (hwSystem == null)
				return;

			if (e.Button == runSelfTestsToolBarButton)
				hwSystem.RunSelfTestsAndShowProgressForm();
			else if (e.Button == testIOConnectionsToolBarButton)
				hwSystem.TestIOConnectionsAndShowProgressForm();
			else if (e.Button == viewConnectionDiagramToolBarButton)
				hwSystem.ShowConnectionDiagramForm();
		}
	}
}
