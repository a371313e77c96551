using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Summary description for System_Configuration_Add_Wizard.
    /// </summary>
    public class SystemConfigurationAddWizard : Base_Wizard
    {
		/// <summary>
		/// The wizard's only own page; every other page in tabControl belongs to the attached add
		/// wizard.
		/// </summary>
		private HwConfigurationSelection hwConfigurationSelection;
		private TabPage hwConfigSelectionTabPage;
		private System.ComponentModel.IContainer components = null;

    	/// <summary>
    	/// The add wizard of the currently selected configuration; it is null until the user leaves
    	/// the selection page with a configuration chosen.
    	/// </summary>
    	private Base_AddWizard m_addWizard = null;
        
       /// <summary>
        /// Create a new SystemConfigurationAddWizard.
        /// </summary>
        /// <param name="supportedHwSystemTypes">The HwSystem types supported by the calling application.</param>
        public SystemConfigurationAddWizard( Type[] supportedHwSystemTypes )
        {
            InitializeComponent();
            
            //
            // Construct a list of supported hardware systems.
            //
            ArrayList al = new ArrayList();
			Base_HwSystem hwSystem;

            foreach( Type hwSysType in supportedHwSystemTypes )
            {
				// Each type needs a public parameterless constructor; otherwise creation fails or
				// the cast throws.
				hwSystem = (Base_HwSystem)hwSysType.Assembly.CreateInstance(hwSysType.FullName);
				al.Add( hwSystem );
            }
            
            //
            // Initialize the page that allows the user to select from a list of supported hardware systems.
            //
			hwConfigurationSelection.SupportedHwConfigs = (Base_HwSystem[])al.ToArray(typeof(Base_HwSystem));
		}
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.hwConfigSelectionTabPage = new System.Windows.Forms.TabPage();
            this.hwConfigurationSelection = new Agilent.BasebandStudio.HwSystem.HwConfigurationSelection();
            this.tabControl.SuspendLayout();
            this.hwConfigSelectionTabPage.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add( this.hwConfigSelectionTabPage );
            this.tabControl.Name = "tabControl";
            // 
            // hwConfigSelectionTabPage
            // 
            this.hwConfigSelectionTabPage.Controls.Add( this.hwConfigurationSelection );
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
        /// Return a description of the wizard.
        /// </summary>
        public override string Description
        {
	        get
	        {
                return "System Configuration Add Wizard";			
	        }
        }

        /// <summary>
        /// Return a new Base_HwSystem.
        /// </summary>
        public Base_HwSystem NewHwSystem
        {
			get
			{
				if ( m_addWizard == null )
				{
					return null;
				}

				// Only an attached add wizard can yield a system; null until a configuration has
				// been chosen and Next pressed.
				return m_addWizard.GetNewHwSystem();
			}
        }

        public override void DoFinishButtonPressed()
        {
            if ( m_addWizard != null )
            {
                // Finish is only meaningful once an add wizard is attached; before that it does
                // nothing.
                m_addWizard.DoFinishButtonPressed();
            }
        }

        private bool IsSystemConfigurationAddWizardPage( TabPage page )
        {
			return page == hwConfigSelectionTabPage;
        }

        /// <summary>
        /// Invoked when the page passed is being exited as a result of the user pressing the next button.
        /// </summary>
        /// <param name="page">The page that is being exited.</param>
        /// <returns>True if the page is exited, false if the page should not be exited.</returns>
        public override bool DoPageChangingNextButtonPressed( TabPage page )
        {
            bool performPageChange = true;

			if ( page == hwConfigSelectionTabPage )
			{
				// The attached wizard is rebuilt on every Next from the selection page, so a
				// changed selection replaces the earlier pages.
				AttachAddWizard();
			}
			else if ( !IsSystemConfigurationAddWizardPage(page) && m_addWizard != null )
			{
				// Pages that belong to the add wizard decide for themselves whether they may be
				// left.
				performPageChange = m_addWizard.DoPageChangingNextButtonPressed(page);
			}

            return performPageChange;
        }

        /// <summary>
        /// Invoked when the page passed is being exited as a result of the user pressing the back button.
        /// </summary>
        /// <param name="page">The page that is being exited.</param>
        /// <returns>True if the page is exited, false if the page should not be exited.</returns>
        public override bool DoPageChangingBackButtonPressed( TabPage page )
        {
			bool performPageChange = true;

            // Back from the selection page always proceeds; the add wizard's own pages may refuse.
            if ( !IsSystemConfigurationAddWizardPage(page) && m_addWizard != null )
            {
                performPageChange = m_addWizard.DoPageChangingBackButtonPressed(page);
            }

            return performPageChange;
        }
		
        /// <summary>
        /// Invoked when a page has actually been changed in response to the user pressing the next or back buttons.
        /// </summary>
        /// <param name="page">The page where the user will go next.</param>
        public override void DoPageChanged( TabPage page )
        {
            base.DoPageChanged( page );

			if ( page == hwConfigSelectionTabPage )
			{
                // Finish stays hidden on the selection page because no add wizard pages have been
                // completed yet.
                OnFinishButtonVisible(false);
            }
			else if ( !IsSystemConfigurationAddWizardPage(page) && m_addWizard != null )
            {
                m_addWizard.DoPageChanged(page);
            }
        }

		private void AttachAddWizard()
		{
			// Detach the previous add wizard first, so its pages and event handlers are not
			// present twice when the user goes back and picks again.
			if ( m_addWizard != null )
			{
                //
                // Remove all of the AddWizard pages from the tab control.
                //
				foreach( TabPage page in tabControl.TabPages )
				{
					if ( !IsSystemConfigurationAddWizardPage(page) )
					{
						tabControl.TabPages.Remove(page);
					}
				}

                //
                // Remove the event hooks for the AddWizard.
                //
				m_addWizard.NextButtonEnable -= new NextButtonEnableEventHandler(OnNextButtonEnable);
				m_addWizard.NextButtonSelect -= new NextButtonSelectEventHandler(OnNextButtonSelect);

			}
            
            // With no configuration selected, no add wizard is attached, so Next, Back and Finish
            // touch only this wizard's own pages.
            m_addWizard = hwConfigurationSelection.SelectedHwConfig != null ? hwConfigurationSelection.SelectedHwConfig.AddWizard : null;

            if ( m_addWizard != null )
            {
            	//
                // Add the AddWizard pages to the tab control.
                //
                tabControl.TabPages.AddRange(m_addWizard.GetPages());

                //
                // Add event hooks for the AddWizard.
                //
				m_addWizard.NextButtonEnable += new NextButtonEnableEventHandler(OnNextButtonEnable);
				m_addWizard.NextButtonSelect += new NextButtonSelectEventHandler(OnNextButtonSelect);

            }
		}
	}
}
