using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
	internal delegate void HardwareButtonPressedEventHandler(
		object sender,
		HardwareButtonPressedEventArgs e);

	/// <summary>
	/// HardwareButtonsPanelUserControl contains buttons that control
	/// common hardware control functions such as: Run Self-Tests,
	/// Test I/O Connections, View Connection Diagram.
	/// </summary>
	public class HardwareButtonPanelUserControl : Agilent.BasebandStudio.Framework.ButtonsPanelUserControl
	{
		#region Control Declarations

		// Standard Button
		private System.Windows.Forms.ToolBarButton testIOConnectionsButton;
		private System.Windows.Forms.ToolBarButton viewConnectionDiagramButton;
		#endregion

		#region Class Data

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructor

		/// <summary>Constructor</summary>
		public HardwareButtonPanelUserControl()
		{
			InitializeComponent();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Allows client to set whether the Run Self-Tests button is 
		/// enabled.
		/// </summary>
		public bool EnableSelfTestsButton
		{
			// toolBarButton1 is inherited from ButtonsPanelUserControl. It is the Run Self-Tests
			// button because its text is set in InitializeComponent below.
			set { toolBarButton1.Enabled = value;}
		}

		/// <summary>
		/// Allows client to set whether the Test I/O Connections button is 
		/// enabled.
		/// </summary>
		public bool EnableTestIOConnectionsButton
		{
			set { testIOConnectionsButton.Enabled = value;}
		}

		/// <summary>
		/// Allows client to determine whether the Connection Diagram button
		/// is visible.
		/// </summary>
		public bool ShowConnectionDiagramButton
		{
			// Hiding the button leaves its Enabled state as it was. These properties are
			// write-only, so the client cannot read the state back.
			set {viewConnectionDiagramButton.Visible = value;}
		}
		/// <summary>
		/// Allows client to set whether the Connection Diagram Button is
		/// enabled.  Default value is true.
		/// </summary>
		public bool EnableConnectionDiagramButton
		{
			set {viewConnectionDiagramButton.Enabled = value;}
		}
		#endregion

		#region VisualStudio Generated Code 
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the two buttons declared here are added to toolBar1. The inherited toolBarButton1
        /// is only configured here.
        /// </summary>
        private void InitializeComponent()
        {
            this.testIOConnectionsButton = new System.Windows.Forms.ToolBarButton();
            this.viewConnectionDiagramButton = new System.Windows.Forms.ToolBarButton();

            // 
            // panel
            // 
            this.panel.Name = "panel";
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                         this.testIOConnectionsButton,
                                                                                         this.viewConnectionDiagramButton});
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Size = new System.Drawing.Size(348, 50);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = -1;
            this.toolBarButton1.Text = "Run Self-Tests";
            this.toolBarButton1.ToolTipText = "";
            // 
            // testIOConnectionsButton
            // 
            this.testIOConnectionsButton.Text = "Test I/O Connections";
            // 
            // viewConnectionDiagramButton
            // 
            this.viewConnectionDiagramButton.Text = "View Connection Diagram";
            // 
            // HardwareButtonPanelUserControl
            // 
            this.Name = "HardwareButtonPanelUserControl";
            this.Size = new System.Drawing.Size(456, 32);

        }
		#endregion

		#region Events

		/// <summary>
		/// Internal, so only code in this assembly can subscribe.
		/// </summary>
		internal event HardwareButtonPressedEventHandler HardwareButtonPressed ;

		// Button Pressed
		private void OnButtonPressed(HardwareButtonType buttonPressed)
		{
			// With no subscriber, a click on any of the three buttons is silently dropped.
			if (HardwareButtonPressed != null)
				HardwareButtonPressed(this,
					new HardwareButtonPressedEventArgs(buttonPressed));
		}
		#endregion

		#region Event Handlers

        /// <summary>
        /// Looks for the button clicked and reports it to the client.
        /// </summary>
        /// <param name="sender">Standard EventHandler arguments.</param>
        /// <param name="e">Standard EventHandler arguments.</param>
        protected override void OnToolBarButtonClicked(object sender,
            System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Buttons are matched by reference. Only these three are reported to the client, and
            // they skip the base handler.
            if (e.Button == this.toolBarButton1)
            {
                OnButtonPressed(HardwareButtonType.RunSelfTests);
            }
            else if (e.Button == this.testIOConnectionsButton)
            {
                OnButtonPressed(HardwareButtonType.TestIOConnections);

            }
            else if (e.Button == this.viewConnectionDiagramButton)
            {
                OnButtonPressed(HardwareButtonType.ViewConnectionDiagram);
            }
            else
            {
                // Any other button, such as one the base class adds, keeps the base class's
                // handling.
                base.OnToolBarButtonClicked(sender, e);
            }

        }

		#endregion
	}
}
