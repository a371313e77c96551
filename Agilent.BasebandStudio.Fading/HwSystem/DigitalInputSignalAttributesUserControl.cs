/*
 * Shows a DigitalInputSignalAttributes object for editing in a property grid, with a toolbar
 * button that measures modulation backoff (MBO) on the hardware. The HwSystem setter decides
 * whether the button is usable, and the SignalAttributes setter decides what the grid shows. The
 * click handler uses hwSystem to build a one-channel FadingSimulationProject and writes a measured
 * value back into signalAttributes. For that reason SignalAttributes has to be set before the
 * button is clicked.
 */
using System;
using System.Drawing;
using Agilent.BasebandStudio.Framework;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.Fading.Gui;
using Agilent.BasebandStudio.Fading.Hardware;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	internal class DigitalInputSignalAttributesUserControl : UserControl
	{
		private PropertyGrid propertyGrid;
		private ToolBar toolBar;
		private ToolBarButton measureMboToolBarButton;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		DigitalInputSignalAttributes signalAttributes = null;
		DigitalInput_SigGen_HwSystem hwSystem = null;

		public DigitalInputSignalAttributes SignalAttributes
		{
			get { return signalAttributes; }
			set 
			{ 
				signalAttributes = value;
				if(signalAttributes != null)
				{
					// The grid edits a property bag that wraps the attributes, not the attributes
					// object itself, and each assignment builds a new bag.
					propertyGrid.SelectedObject = new DigitalInputSignalAttributes_PropertyBag(signalAttributes);
				}
				else
				{
					propertyGrid.SelectedObject = null;
				}
			}
		}

		public DigitalInput_SigGen_HwSystem HwSystem
		{
			get { return hwSystem; }
			set 
			{ 
				hwSystem = value; 
				// Measuring needs real hardware. A null system, or one whose IsSimulation is true,
				// leaves the button disabled, which is also how InitializeComponent leaves it.
				measureMboToolBarButton.Enabled = (hwSystem != null) && (!hwSystem.IsSimulation);
			}
		}

		public DigitalInputSignalAttributesUserControl()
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
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.measureMboToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// propertyGrid
			// 
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Location = new System.Drawing.Point(0, 30);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.propertyGrid.Size = new System.Drawing.Size(450, 270);
			this.propertyGrid.TabIndex = 0;
			this.propertyGrid.Text = "propertyGrid1";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// toolBar
			// 
			this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.measureMboToolBarButton});
			this.toolBar.ButtonSize = new System.Drawing.Size(130, 22);
			this.toolBar.DropDownArrows = true;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(450, 30);
			this.toolBar.TabIndex = 1;
			this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// measureMboToolBarButton
			// 
			this.measureMboToolBarButton.Enabled = false;
			this.measureMboToolBarButton.Text = "Measure MBO ...";
			// 
			// DigitalInputSignalAttributesUserControl
			// 
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.toolBar);
			this.Name = "DigitalInputSignalAttributesUserControl";
			this.Size = new System.Drawing.Size(450, 300);
			this.ResumeLayout(false);

		}
		#endregion

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button == measureMboToolBarButton)
			{
				string message = "The N5102 Settings must be set up correctly and the system ready to enable before measuring MBO.\r\n\r\nOK to enable hardware?";

				DialogResult result = MessageBox.Show(this, message, "Measure MBO ...", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if(result == DialogResult.Cancel)
				{
					return;
				}

				try
				{
					Cursor = Cursors.WaitCursor;
					
					FadingSimulationProject project = new FadingSimulationProject();

					// Clearing first makes the system's channel resource the only one before New
					// builds the simulation. The source settings then go to the simulation's first
					// channel.
					project.Resources.Clear();
					project.Resources.Add(ChannelResource.CreateInstance(hwSystem));
					project.New();
					project.UploadSourceSettings(project.Simulation.Channels[0]);

					double measuredMbo = ModulationBackoffForm.ShowDialog(this, project);

					// NaN means no measurement came back, and the attributes stay as they were.
					if(!double.IsNaN(measuredMbo))
					{
						signalAttributes.ModulationBackoffDecibels = measuredMbo;
						// Refresh makes the grid show the value that was changed outside it.
						propertyGrid.Refresh();
					}
				}
				catch(Exception err)
				{
					MessageBox.Show(this, err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
		}
	}
}
