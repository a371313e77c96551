/*
 * Provides the quick-setup toolbar panel by extending ButtonsPanelUserControl, which supplies the
 * inherited panel, toolBar1 and toolBarButton1 used here. InitializeComponent appends five more
 * buttons. All five start disabled, and Hide and Show All also start invisible. The owning form
 * switches them on through the write-only Enable setters and the Display methods. A click goes
 * through OnToolBarButtonClicked, which maps the button to a QuickSetupButtonType and raises the
 * internal QuickSetupButtonPressed event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
    public class QuickSetupsButtonPanelUserControl : ButtonsPanelUserControl
    {
        #region Member variables
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonRename;
        private System.Windows.Forms.ToolBarButton toolBarButtonHideSimHW;
        private System.Windows.Forms.ToolBarButton toolBarButtonShowAllSimHW;
        private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor and Deconstructors

        public QuickSetupsButtonPanelUserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Frees components only on an explicit dispose (disposing true) and always defers to the
        /// base class afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHideSimHW = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonShowAllSimHW = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Size = new System.Drawing.Size(653, 32);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.toolBarButtonOpen,
                                                                                        this.toolBarButtonDelete,
                                                                                        this.toolBarButtonRename,
                                                                                        this.toolBarButtonHideSimHW,
                                                                                        this.toolBarButtonShowAllSimHW});
            this.toolBar1.ButtonSize = new System.Drawing.Size(150, 22);
            this.toolBar1.Size = new System.Drawing.Size(649, 28);
            this.toolBar1.Wrappable = false;
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 2;
            this.toolBarButton1.Text = "Save As Quick Setup";
            this.toolBarButton1.ToolTipText = "Save As Quick Setup";
            // 
            // toolBarButtonDelete
            // 
            this.toolBarButtonDelete.Enabled = false;
            this.toolBarButtonDelete.ImageIndex = 3;
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Text = "Delete Quick Setup";
            this.toolBarButtonDelete.ToolTipText = "Delete Quick Setup";
            // 
            // toolBarButtonRename
            // 
            this.toolBarButtonRename.Enabled = false;
            this.toolBarButtonRename.Name = "toolBarButtonRename";
            this.toolBarButtonRename.Text = "Rename Quick Setup";
            this.toolBarButtonRename.ToolTipText = "Rename Quick Setup";
            // 
            // toolBarButtonHideSimHW
            // 
            this.toolBarButtonHideSimHW.Enabled = false;
            this.toolBarButtonHideSimHW.Name = "toolBarButtonHideSimHW";
            this.toolBarButtonHideSimHW.Text = "Hide";
            this.toolBarButtonHideSimHW.ToolTipText = "Hide the currently selected Sim HW Quick Setup";
            this.toolBarButtonHideSimHW.Visible = false;
            // 
            // toolBarButtonShowAllSimHW
            // 
            this.toolBarButtonShowAllSimHW.Enabled = false;
            this.toolBarButtonShowAllSimHW.Name = "toolBarButtonShowAllSimHW";
            this.toolBarButtonShowAllSimHW.Text = "Show All";
            this.toolBarButtonShowAllSimHW.ToolTipText = "Show all available Sim HW Quick Setups";
            this.toolBarButtonShowAllSimHW.Visible = false;
            // 
            // toolBarButtonOpen
            // 
            this.toolBarButtonOpen.Enabled = false;
            this.toolBarButtonOpen.ImageIndex = 1;
            this.toolBarButtonOpen.Name = "toolBarButtonOpen";
            this.toolBarButtonOpen.Text = "Open Quick Setup";
            this.toolBarButtonOpen.ToolTipText = "Open Quick Setup";
            // 
            // QuickSetupsButtonPanelUserControl
            // 
            this.Name = "QuickSetupsButtonPanelUserControl";
            this.Size = new System.Drawing.Size(653, 32);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The Enable setters are write-only, so callers cannot read a button's state back through
        /// this control. They change Enabled only, never Visible.
        /// </summary>
        public bool EnableOpenButton
        {
            set
            {
                toolBarButtonOpen.Enabled = value;
            }
        }

        public bool EnableRenameButton
        {
            set
            {
                toolBarButtonRename.Enabled = value;
            }
        }

        public bool EnableDeleteButton
        {
            set
            {
                toolBarButtonDelete.Enabled = value;
            }
        }

        /// <summary>
        /// Enabling Hide leaves it invisible until DisplayHideButton(true) is also called, because
        /// InitializeComponent sets its Visible to false. The same holds for Show All.
        /// </summary>
        public bool EnableHideButton
        {
            set
            {
                toolBarButtonHideSimHW.Enabled = value;
            }
        }

        public bool EnableShowAllButton
        {
            set
            {
                toolBarButtonShowAllSimHW.Enabled = value;
            }
        }

        // Show/Hide the Hide button
        public void DisplayHideButton(bool val)
        {
            // Visibility is independent of Enabled, so a displayed button can still be greyed out.
            this.toolBarButtonHideSimHW.Visible = val;
        }

        // Show/Hide the ShowAll button
        public void DisplayShowAllButton(bool val)
        {
            this.toolBarButtonShowAllSimHW.Visible = val;
        }

        #endregion
    
        #region Events

        /// <summary>
        /// Internal, so only code in this assembly can subscribe.
        /// </summary>
        internal event QuickSetupButtonPressedEventHandler QuickSetupButtonPressed;

        private void OnButtonPressed(QuickSetupButtonType buttonPressed)
        {
            // With no subscribers the event is null, and this check skips the raise instead of
            // throwing.
            if (QuickSetupButtonPressed != null)
            {
                QuickSetupButtonPressed(this, new QuickSetupButtonPressedEventArgs(buttonPressed));
            }
        }

        /// <summary>
        /// Identifies the clicked button by comparing it with each field. The inherited
        /// toolBarButton1 maps to Save. A click on any toolbar button not listed here raises no
        /// event.
        /// </summary>
        protected override void OnToolBarButtonClicked(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == toolBarButtonOpen)
            {
                this.OnButtonPressed(QuickSetupButtonType.Open);
            }
            if (e.Button == this.toolBarButton1)
            {
                this.OnButtonPressed(QuickSetupButtonType.Save);
            }
            if (e.Button == toolBarButtonDelete)
            {
                this.OnButtonPressed(QuickSetupButtonType.Delete);
            }
            if (e.Button == toolBarButtonRename)
            {
                this.OnButtonPressed(QuickSetupButtonType.Rename);
            }
            if (e.Button == toolBarButtonHideSimHW)
            {
                this.OnButtonPressed(QuickSetupButtonType.HideSimHW);
            }
            if (e.Button == toolBarButtonShowAllSimHW)
            {
                this.OnButtonPressed(QuickSetupButtonType.ShowAllSimHW);
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries one QuickSetupChangeType, fixed at construction and read through Change.
    /// </summary>
    public class QuickSetupChangedEventArgs : EventArgs
    {
        private QuickSetupChangeType _change;

        public QuickSetupChangedEventArgs(QuickSetupChangeType change)
        {
            this._change = change;
        }

        public QuickSetupChangeType Change
        {
            get
            {
                return this._change;
            }
        }
    }

    /// <summary>
    /// Built by OnButtonPressed on each click, holding the type of the button that was pressed.
    /// </summary>
    public class QuickSetupButtonPressedEventArgs : EventArgs
    {
        private QuickSetupButtonType m_qsButtonType;

        public QuickSetupButtonPressedEventArgs(QuickSetupButtonType qsButtonType)
        {
            this.m_qsButtonType = qsButtonType;
        }

        public QuickSetupButtonType QuickSetupButtonPressed
        {
            get { return m_qsButtonType; }
        }
    }
}
