using System;
using System.Collections;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Wizard that adds a new hardware system configuration.
    /// </summary>
    public class SystemConfigurationAddWizard : Base_Wizard
    {
        private HwConfigurationSelection hwConfigurationSelection;
        private System.Windows.Forms.TabPage hwConfigSelectionTabPage;

        /// <summary>
        /// Every type in supportedHwSystemTypes is instantiated at construction, so each must
        /// derive from Base_HwSystem and have a public parameterless constructor. An empty array
        /// leaves the selection page with nothing to choose.
        /// </summary>
        public SystemConfigurationAddWizard(System.Type[] supportedHwSystemTypes)
        {
            InitializeComponent();
            // create one instance of every supported hardware system type
            ArrayList hwSystems = new ArrayList();
            foreach(System.Type hwSystemType in supportedHwSystemTypes)
            {
                // The cast throws InvalidCastException for a type that does not derive from
                // Base_HwSystem.
                Base_HwSystem hwSystem = (Base_HwSystem)hwSystemType.Assembly.CreateInstance(hwSystemType.FullName);
                hwSystems.Add(hwSystem);
            }
            // The typed ToArray is what makes the array cast valid; an untyped ToArray would give
            // object[] and fail here.
            hwConfigurationSelection.SupportedHwConfigs = (Base_HwSystem[])hwSystems.ToArray(typeof(Base_HwSystem));
        }
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Base_AddWizard m_addWizard=null;
        
        protected override void Dispose( bool disposing )
        {
          if( disposing )
          {
            if (components != null) 
            {
              components.Dispose();
            }
          }
                base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.hwConfigSelectionTabPage = new System.Windows.Forms.TabPage();
            this.hwConfigurationSelection = new HwConfigurationSelection();
            this.tabControl.SuspendLayout();
            this.hwConfigSelectionTabPage.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.hwConfigSelectionTabPage);
            this.tabControl.Name="tabControl";
            // 
            // hwConfigSelectionTabPage
            // 
            this.hwConfigSelectionTabPage.Controls.Add(this.hwConfigurationSelection);
            this.hwConfigSelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.hwConfigSelectionTabPage.Name = "hwConfigSelectionTabPage";
            this.hwConfigSelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.hwConfigSelectionTabPage.TabIndex = 0;
            this.hwConfigSelectionTabPage.Text = "Select a hardware configuration";
            // 
            // hwConfigurationSelection
            // 
            this.hwConfigurationSelection.Location = new System.Drawing.Point(14, 8);
            this.hwConfigurationSelection.Name = "hwConfigurationSelection";
            this.hwConfigurationSelection.SelectedHwConfig = null;
            this.hwConfigurationSelection.Size = new System.Drawing.Size(436, 296);
            this.hwConfigurationSelection.TabIndex = 0;
            // 
            // SystemConfigurationAddWizard
            // 
            this.Name = "SystemConfigurationAddWizard";
            this.tabControl.ResumeLayout(false);
            this.hwConfigSelectionTabPage.ResumeLayout(false);
        
        }
        #endregion
        /// <summary>
        /// Return the wizard description (the wizard title).
        /// </summary>
        public override string Description
        {
            get
            {
                return "System Configuration Add Wizard";
            }
        }

        /// <summary>
        /// The hardware system created by the selected add wizard (null if none).
        /// </summary>
        public Base_HwSystem NewHwSystem
        {
            get
            {
                // This stays null until Next has been pressed on the selection page with a
                // configuration selected.
                return m_addWizard!=null ? m_addWizard.GetNewHwSystem() : null;
            }
        }

        /// <summary>
        /// Execute the wizard finish-state (must be called by the caller).
        /// </summary>
        public override void DoFinishButtonPressed()
        {
            if(m_addWizard!=null)
                m_addWizard.DoFinishButtonPressed();
        }

        private bool IsSystemConfigurationAddWizardPage(TabPage page)
        {
            return page==hwConfigSelectionTabPage;
        }
        
        /// <summary>
        /// Next button pressed in the specific page.
        /// </summary>
        /// <param name="page">the page where the next button was pressed</param>
        /// <returns>true if the specific page validation condition satisfied</returns>
        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool isValid = true;
            if(page==hwConfigSelectionTabPage)
            {
                // Pages are rebuilt on every Next from the selection page, so going back and
                // choosing another type replaces the earlier add wizard's pages. Next is never
                // blocked here, even with nothing selected.
                AttachAddWizard();
            }
            // validate the wizard condition only when moving across pages of the add wizard
            else if(!IsSystemConfigurationAddWizardPage(page) && m_addWizard!=null)
            {
                isValid = m_addWizard.DoPageChangingNextButtonPressed(page);
            }
            return isValid;
        }
        
        /// <summary>
        /// Back button pressed in the specific page.
        /// </summary>
        /// <param name="page">the page where the back button was pressed</param>
        /// <returns>true if the specific page validation condition satisfied</returns>
        public override bool DoPageChangingBackButtonPressed(TabPage page)
        {
            bool isValid = true;
            // validate the wizard condition only when moving across pages of the add wizard
            if(!IsSystemConfigurationAddWizardPage(page) && m_addWizard!=null)
            {
                isValid = m_addWizard.DoPageChangingBackButtonPressed(page);
            }
            return isValid;
        }

       /// <summary>
        /// Inform the client wizard that the page has changed.
        /// </summary>
        /// <param name="page">the new page now being viewed</param>
        public override void DoPageChanged(TabPage page)
        {
            base.DoPageChanged(page);
            if(page==hwConfigSelectionTabPage)
                OnFinishButtonVisible(false);
            else if(!IsSystemConfigurationAddWizardPage(page) && m_addWizard!=null)
                m_addWizard.DoPageChanged(page);
        }

        /// <summary>
        /// Attach the add wizard of the selected hardware configuration to the controlling wizard.
        /// </summary>
        private void AttachAddWizard()
        {
            if(m_addWizard!=null)
            {
                // remove relevant TabPages from the tabControl UI
                foreach(TabPage page in tabControl.TabPages)
                {
                    // Only the selection page survives; all pages added by the previous add wizard
                    // are dropped.
                    if(!IsSystemConfigurationAddWizardPage(page))
                        tabControl.TabPages.Remove(page);
                }
                // remove event handlers previously set into the add wizard  
                m_addWizard.NextButtonEnable		-= new NextButtonEnableEventHandler(OnNextButtonEnable);
                m_addWizard.NextButtonSelect		-= new NextButtonSelectEventHandler(OnNextButtonSelect);
            }
            m_addWizard = hwConfigurationSelection.SelectedHwConfig!=null ? hwConfigurationSelection.SelectedHwConfig.AddWizard : null;
            if(m_addWizard!=null)
            {
                tabControl.TabPages.AddRange(m_addWizard.GetPages());
                m_addWizard.NextButtonEnable		+= new NextButtonEnableEventHandler(OnNextButtonEnable);
                m_addWizard.NextButtonSelect		+= new NextButtonSelectEventHandler(OnNextButtonSelect);
            }
        }
    }
}
