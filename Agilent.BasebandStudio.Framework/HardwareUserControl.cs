using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Displays possible hardware configurations and configuration options
	/// so the user can select how they want to configure a baseband system.
	/// </summary>
	public class HardwareUserControl : UserControl
	{
        #region Private Members

        private System.ComponentModel.Container components = null;
        private HardwareButtonPanelUserControl hardwareButtonPanelUserControl;
        private HardwareButtonPressedEventHandler HardwareButtonPressedEvent;
        private PictureBox hardwarePictureBox;
        private Splitter splitter;
        private Panel panel;
        private Agilent.BasebandStudio.HwSystem.HwSystemDetails hwSystemDetails;

		/// <summary>
		/// Currently selected hardware system, or null if none selected
		/// </summary>
        private Agilent.BasebandStudio.HwSystem.Base_HwSystem m_currentHwSystem = null;
        #endregion

        #region Ctor/Dtor

        /// <summary>
        /// The handler is attached after InitializeComponent because the button panel is created
        /// there.
        /// </summary>
        public HardwareUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Wire up event handler
			this.hardwareButtonPanelUserControl.HardwareButtonPressed += new HardwareButtonPressedEventHandler(this.OnHardwareButtonPressed);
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

        #region Public Properties

        /// <summary>
		/// Currently selected hardware system, or null if none selected
		/// </summary>
        public Agilent.BasebandStudio.HwSystem.Base_HwSystem HwSystem 
		{
            set
            {
				// Kept so the Enable setters below can check for null and simulation.
				m_currentHwSystem = value; 
                hwSystemDetails.HwSystem = value;
                
                // Update the button panel for the new HwSystem
                hardwareButtonPanelUserControl.EnableSelfTestsButton = ((value != null) && (!value.IsSimulation));
                hardwareButtonPanelUserControl.EnableTestIOConnectionsButton = ((value != null) && (!value.IsSimulation));

                // Showing depends on whether the system supports a diagram; enabling (next line)
                // depends on whether it actually has one, so the button can be visible but
                // disabled.
                hardwareButtonPanelUserControl.ShowConnectionDiagramButton = (value != null) ? value.SupportsConnectionDiagram : false;

                hardwareButtonPanelUserControl.EnableConnectionDiagramButton = (value != null) ? value.HasConnectionDiagram : false;
            }
        }

        /// <summary>
        /// Enables or disables the Run Hardware Self Tests button.
        /// </summary>
        public bool EnableSelfTestsButton
        {
            set
            {
                // With no system or a simulated one, the request is ignored, so these buttons stay
                // disabled whatever the caller asks.
                if ((m_currentHwSystem == null) || (m_currentHwSystem.IsSimulation)) return;
                
                hardwareButtonPanelUserControl.EnableSelfTestsButton = value;
            }
        }

        /// <summary>
        /// Enables or disables the Test IO Connections button.
        /// </summary>
        public bool EnableTestIOConnectionsButton
        {
            set
            {
                // Same rule as EnableSelfTestsButton: only real hardware can have this button
                // enabled.
                if ((m_currentHwSystem == null) || (m_currentHwSystem.IsSimulation)) return;
                
                hardwareButtonPanelUserControl.EnableTestIOConnectionsButton = value;
            }
        }

        /// <summary>
        /// Sets the System Connection Diagram image.
        /// If it is null it is not shown.
        /// </summary>
        public System.Drawing.Image SystemDataFlowImage 
        {
            set
            {
                if (value == null)
                {
                    // Removing a control that is not in the collection does nothing, so a null
                    // image can be set repeatedly; the Fill-docked panel then takes the freed
                    // space.
                    this.Controls.Remove(splitter);
                    this.Controls.Remove(hardwarePictureBox);
                }
                else
                {
                    hardwarePictureBox.Image = value;

                    // Add to the controls if it is not there already.
                    if (this.Controls.IndexOf(splitter) == -1)
                    {
                        // Add appends, and later controls in the collection dock first, so the
                        // splitter must be added before the picture box to keep the picture at the
                        // bottom edge with the splitter just above it.
                        this.Controls.Add(splitter);
                    }
                    if (this.Controls.IndexOf(hardwarePictureBox) == -1)
                    {
                        this.Controls.Add(hardwarePictureBox);
                    }
                }
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Fires when a hardware button that displays another control is pressed.
        /// </summary>
        internal event HardwareButtonPressedEventHandler HardwareButtonPressed
        {
            add
            {
                // Handlers are stored in the private delegate field that OnHardwareButtonPressed
                // invokes.
                HardwareButtonPressedEvent += value;
            }
            remove
            {
                HardwareButtonPressedEvent -= value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Call back when a button is pressed in the button panel to display another control.
        /// </summary>
        private void OnHardwareButtonPressed(object sender, HardwareButtonPressedEventArgs e)
        {
            // With no subscriber the press is dropped and the details are not refreshed.
            if (HardwareButtonPressedEvent != null)
            {
                // The sender is replaced with this control, so handlers never see the inner button
                // panel.
                HardwareButtonPressedEvent(this, e);
                // refresh the alert row, if another control could have changed it.
                this.RefreshPropertyGrid();
            }
        }
        #endregion
        #region public VI
        
		/// <summary>
		/// Add a simple toolbar button to the hardware pane.
		/// </summary>
		public void AddToolBarButton(ToolBarButton button, ToolBarButtonClickEventHandler handler)
		{
			this.hardwareButtonPanelUserControl.AddToolBarButton(button, handler);
		}

        /// <summary>
        /// Refresh the property grid.
        /// </summary>
        public void RefreshPropertyGrid()
        {
            hwSystemDetails.RefreshPropertyGrid();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Call before setting HwSystem if you want the option grid to start
        /// out collapsed.
        /// </summary>
        public void CollapseOptionsGrid()
        {
            hwSystemDetails.CollapseOptionsGroups();
        }            
        #endregion 

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.hardwareButtonPanelUserControl = new HardwareButtonPanelUserControl();
            this.hardwarePictureBox = new System.Windows.Forms.PictureBox();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panel = new System.Windows.Forms.Panel();
            this.hwSystemDetails = new Agilent.BasebandStudio.HwSystem.HwSystemDetails();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // hardwareButtonPanelUserControl
            // 
            this.hardwareButtonPanelUserControl.AdditionalImageList = null;
            this.hardwareButtonPanelUserControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.hardwareButtonPanelUserControl.Location = new System.Drawing.Point(0, 0);
            this.hardwareButtonPanelUserControl.Name = "hardwareButtonPanelUserControl";
            this.hardwareButtonPanelUserControl.Size = new System.Drawing.Size(456, 32);
            this.hardwareButtonPanelUserControl.TabIndex = 57;
            // 
            // hardwarePictureBox
            // 
            this.hardwarePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.hardwarePictureBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hardwarePictureBox.Location = new System.Drawing.Point(0, 261);
            this.hardwarePictureBox.Name = "hardwarePictureBox";
            this.hardwarePictureBox.Size = new System.Drawing.Size(456, 104);
            this.hardwarePictureBox.TabIndex = 59;
            this.hardwarePictureBox.TabStop = false;
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter.Location = new System.Drawing.Point(0, 258);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(456, 3);
            this.splitter.TabIndex = 60;
            this.splitter.TabStop = false;
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this.hwSystemDetails);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 32);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(456, 226);
            this.panel.TabIndex = 61;
            // 
            // hwSystemDetails
            // 
            this.hwSystemDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hwSystemDetails.Location = new System.Drawing.Point(0, 0);
            this.hwSystemDetails.Name = "hwSystemDetails";
            this.hwSystemDetails.Size = new System.Drawing.Size(452, 222);
            this.hwSystemDetails.TabIndex = 59;
            // 
            // HardwareUserControl
            // 
            this.Controls.Add(this.panel);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.hardwarePictureBox);
            this.Controls.Add(this.hardwareButtonPanelUserControl);
            this.Name = "HardwareUserControl";
            this.Size = new System.Drawing.Size(456, 365);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
