using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Summary description for SystemConfigurationWizard.
    /// </summary>
    public class SystemConfigurationWizard : Base_Wizard
    {
		/// <summary>
		/// The first three pages belong to this wizard; pages from the attached add or verify
		/// wizard follow them in tabControl.
		/// </summary>
		private TabPage functionSelectionTabPage;
		private TabPage hwConfigSelectionTabPage;
		private TabPage hwSystemSelectionTabPage;
		private HwConfigurationSelection hwConfigurationSelection;
		private HwSystemSelection hwSystemSelection;
		private FunctionSelection functionSelection;
		private System.ComponentModel.IContainer components = null;

    	/// <summary>
    	/// Either an add wizard (simulated system) or a verify wizard (real system), chosen in
    	/// AttachWizard.
    	/// </summary>
    	private Base_Wizard m_addOrVerifyWizard = null;

        // Maintain a list of hw systems for each function
        private Hashtable m_hwSystemsByFunction = null;
        private string m_defaultFunction = "";
        private Base_HwSystem m_defaultHwSystem = null;
        
       /// <summary>
        /// Create a new SystemConfigurationWizard.
        /// </summary>
        public SystemConfigurationWizard( Capability[] capabilities )
        {
            InitializeComponent();
            
            //
            // Construct a list of supported functions.
            //
            ArrayList al = new ArrayList();
            m_hwSystemsByFunction = new Hashtable();
			Base_HwSystem hwSystem;

            foreach (Capability capability in capabilities)
            {
                // Duplicate functions are listed once, but every capability still adds its system,
                // so a function can have several systems.
                if ( m_hwSystemsByFunction.ContainsKey(capability.Function) == false )
                {
                    al.Add(capability.Function);
                    m_hwSystemsByFunction.Add(capability.Function, new ArrayList());
                }

                // SystemType needs a public parameterless constructor for CreateInstance and must
                // derive from Base_HwSystem, or the cast throws.
                hwSystem = (Base_HwSystem)capability.SystemType.Assembly.CreateInstance(capability.SystemType.FullName);
                ((ArrayList)m_hwSystemsByFunction[capability.Function]).Add(hwSystem);
            }
            
          	//
            // Initialize the page that allows the user to select from a list of supported functions.
            //
			functionSelection.SupportedFunctions = (string[])al.ToArray(typeof(string));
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
            this.functionSelectionTabPage = new System.Windows.Forms.TabPage();
            this.hwConfigSelectionTabPage = new System.Windows.Forms.TabPage();
            this.hwConfigurationSelection = new Agilent.BasebandStudio.HwSystem.HwConfigurationSelection();
            this.hwSystemSelectionTabPage = new System.Windows.Forms.TabPage();
            this.hwSystemSelection = new Agilent.BasebandStudio.HwSystem.HwSystemSelection();
            this.functionSelection = new Agilent.BasebandStudio.HwSystem.FunctionSelection();
            this.tabControl.SuspendLayout();
            this.functionSelectionTabPage.SuspendLayout();
            this.hwConfigSelectionTabPage.SuspendLayout();
            this.hwSystemSelectionTabPage.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.functionSelectionTabPage);
            this.tabControl.Controls.Add(this.hwConfigSelectionTabPage);
            this.tabControl.Controls.Add(this.hwSystemSelectionTabPage);
            this.tabControl.Name = "tabControl";
            // 
            // functionSelectionTabPage
            // 
            this.functionSelectionTabPage.Controls.Add(this.functionSelection);
            this.functionSelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.functionSelectionTabPage.Name = "functionSelectionTabPage";
            this.functionSelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.functionSelectionTabPage.TabIndex = 0;
            this.functionSelectionTabPage.Text = "Select a function";
            // 
            // hwConfigSelectionTabPage
            // 
            this.hwConfigSelectionTabPage.Controls.Add(this.hwConfigurationSelection);
            this.hwConfigSelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.hwConfigSelectionTabPage.Name = "hwConfigSelectionTabPage";
            this.hwConfigSelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.hwConfigSelectionTabPage.TabIndex = 1;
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
            // hwSystemSelectionTabPage
            // 
            this.hwSystemSelectionTabPage.Controls.Add(this.hwSystemSelection);
            this.hwSystemSelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.hwSystemSelectionTabPage.Name = "hwSystemSelectionTabPage";
            this.hwSystemSelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.hwSystemSelectionTabPage.TabIndex = 2;
            this.hwSystemSelectionTabPage.Text = "Select a specific hardware system";
            // 
            // hwSystemSelection
            // 
            this.hwSystemSelection.Location = new System.Drawing.Point(14, 8);
            this.hwSystemSelection.Name = "hwSystemSelection";
            this.hwSystemSelection.SelectedHwConfig = null;
            this.hwSystemSelection.Size = new System.Drawing.Size(436, 296);
            this.hwSystemSelection.TabIndex = 0;
            // 
            // functionSelection
            // 
            this.functionSelection.Location = new System.Drawing.Point(14, 8);
            this.functionSelection.Name = "functionSelection";
            this.functionSelection.SelectedFunction = "";
            this.functionSelection.Size = new System.Drawing.Size(436, 296);
            this.functionSelection.TabIndex = 0;
            // 
            // SystemConfigurationWizard
            // 
            this.Name = "SystemConfigurationWizard";
            this.Load += new System.EventHandler(this.SystemConfigurationWizard_Load);
            this.tabControl.ResumeLayout(false);
            this.functionSelectionTabPage.ResumeLayout(false);
            this.hwConfigSelectionTabPage.ResumeLayout(false);
            this.hwSystemSelectionTabPage.ResumeLayout(false);
        }
        #endregion
        
        /// <summary>
        /// Return a description of the wizard.
        /// </summary>
        public override string Description
        {
	        get
	        {
				return "System Configuration Wizard";	        
	        }
        }
        
        private void SystemConfigurationWizard_Load(object sender, System.EventArgs e)
        {
            // If only one function was used add multiple systems page is not needed
            if (m_hwSystemsByFunction.Keys.Count == 1)
            {
                tabControl.TabPages.Remove(functionSelectionTabPage);
                UpdateHwConfigSelectionTabPage();
            }

            // Check for default settings
            if (m_defaultFunction != "" && m_defaultHwSystem != null)
            {
                functionSelection.SelectedFunction = m_defaultFunction;

                // Need to simulate ^^, vv to update
                UpdateHwConfigSelectionTabPage();
				// The default system object doubles as its own configuration entry.
				hwConfigurationSelection.SelectedHwConfig = m_defaultHwSystem;

                UpdateHwSystemSelectionTabPage();
                hwSystemSelection.SelectedHwSystem = m_defaultHwSystem;

                // IndexOf is used because the function page may already have been removed,
                // shifting indices.
                DoActualPageChange(tabControl.TabPages.IndexOf(hwSystemSelectionTabPage));
            }
            else
            {
                DoActualPageChange(0);
            }
        }

        
        /// <summary>
        /// Indicate which function is selected by default.
        /// </summary>
        public string DefaultFunction
        {
            set
            {
                m_defaultFunction = value;
            }
        }

        /// <summary>
        /// Indicate which hw system is selected by default.
        /// </summary>
        public Base_HwSystem DefaultHwSystem
        {
            set
            {
                m_defaultHwSystem = value;
            }
        }

        /// <summary>
        /// Return the selected function.
        /// </summary>
        public string SelectedFunction
        {
            get
            {
                return functionSelection.SelectedFunction;
            }
        }


        /// <summary>
        /// Return the selected Hw System.
        /// </summary>
        public Base_HwSystem SelectedHwSystem
        {
			get
			{
				Base_HwSystem hwSystem = null;

				// The wizard type decides the source: a new system from an add wizard, the
				// existing one from a verify wizard; null before attachment.
				if ( m_addOrVerifyWizard is Base_AddWizard )
				{
					hwSystem = (m_addOrVerifyWizard as Base_AddWizard).GetNewHwSystem();
				}
				else if ( m_addOrVerifyWizard is Base_VerifyWizard )
				{
					hwSystem = (m_addOrVerifyWizard as Base_VerifyWizard).GetHwSystem();
				}

				return hwSystem;
			}
        }

        public override void DoFinishButtonPressed()
        {
            if ( m_addOrVerifyWizard != null )
            {
                m_addOrVerifyWizard.DoFinishButtonPressed();
            }
        }

        private bool IsSystemConfigurationWizardPage( TabPage page )
        {
			return page == functionSelectionTabPage || page == hwConfigSelectionTabPage || page == hwSystemSelectionTabPage;
        }

        /// <summary>
        /// Invoked when the page passed is being exited as a result of the user pressing the next button.
        /// </summary>
        /// <param name="page">The page that is being exited.</param>
        /// <returns>True if the page is exited, false if the page should not be exited.</returns>
        public override bool DoPageChangingNextButtonPressed( TabPage page )
        {
            bool performPageChange = true;

            if ( page == functionSelectionTabPage )
            {
                UpdateHwConfigSelectionTabPage();
            }
			else if ( page == hwConfigSelectionTabPage )
			{
				UpdateHwSystemSelectionTabPage();
			}
			else if ( page == hwSystemSelectionTabPage )
			{
				// A system must be selected here; AttachWizard dereferences SelectedHwSystem
				// without a null check.
				AttachWizard();
			}
			else if ( !IsSystemConfigurationWizardPage(page) && m_addOrVerifyWizard != null )
			{
				performPageChange = m_addOrVerifyWizard.DoPageChangingNextButtonPressed(page);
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

            // This wizard's own pages always allow Back; only attached pages can refuse.
            if ( !IsSystemConfigurationWizardPage(page) && m_addOrVerifyWizard != null )
            {
                performPageChange = m_addOrVerifyWizard.DoPageChangingBackButtonPressed(page);
            }

            return performPageChange;
        }

        /// <summary>
        /// Invoked when a page has actually been changed in response to the user pressing the next or back buttons.
        /// </summary>
        /// <param name="page">The page where the user will go next.</param>
        public override void DoPageChanged( TabPage page )
        {
			//
			// Turn on the Next button at all times except when the last system confirmation is being displayed on the
			// hwSystemSelectionTabPage.  For wizards that have sub-forms their own logic will
			// take over at the appropriate time.
			//
			OnNextButtonEnable(true);

            // Next is enabled before the base handling so the attached wizard's DoPageChanged can
            // turn it off again.
            base.DoPageChanged( page );

			if ( page == hwSystemSelectionTabPage )
			{
                OnFinishButtonVisible(false);
            }
			else if ( !IsSystemConfigurationWizardPage(page) && m_addOrVerifyWizard != null )
            {
                m_addOrVerifyWizard.DoPageChanged(page);
            }
        }


        //
        // Methods that allow the various tabPages to stay in sync
        //
        private void UpdateHwConfigSelectionTabPage()
        {
            // SelectedFunction must be a key in the map; an unknown function gives null and
            // ToArray throws.
            ArrayList hwSystems = m_hwSystemsByFunction[SelectedFunction] as ArrayList;
            hwConfigurationSelection.SupportedHwConfigs = (Base_HwSystem[])hwSystems.ToArray(typeof(Base_HwSystem));
		}

        private void UpdateHwSystemSelectionTabPage()
        {
            // The system page lists systems for the chosen configuration, so it must be refreshed
            // whenever the configuration changes.
            hwSystemSelection.SelectedHwConfig = hwConfigurationSelection.SelectedHwConfig;
        }

		private void AttachWizard()
		{
			// Previous wizard pages and all three event hooks are removed before attaching the new
			// one, so repeated selections don't stack pages or handlers.
			if ( m_addOrVerifyWizard != null )
			{
				//
				// Remove all of the wizard pages from the tab control.
				//
				foreach( TabPage page in tabControl.TabPages )
				{
					if ( !IsSystemConfigurationWizardPage(page) )
					{
						tabControl.TabPages.Remove(page);
					}
				}

				//
				// Remove the event hooks for the wizard.
				//
				m_addOrVerifyWizard.NextButtonEnable -= new NextButtonEnableEventHandler(OnNextButtonEnable);
				m_addOrVerifyWizard.NextButtonSelect -= new NextButtonSelectEventHandler(OnNextButtonSelect);
				m_addOrVerifyWizard.SetDialogResult -= new SetDialogResultEventHandler(OnSetDialogResult);

			}

			// Simulated systems go through the add wizard; real ones through the verify wizard.
			m_addOrVerifyWizard = hwSystemSelection.SelectedHwSystem.IsSimulation ? hwSystemSelection.SelectedHwSystem.AddWizard : hwSystemSelection.SelectedHwSystem.VerifyWizard;

            if ( m_addOrVerifyWizard != null )
            {
            	//
				// Add the wizard pages to the tab control.
				//
				tabControl.TabPages.AddRange(m_addOrVerifyWizard.GetPages());

				//
				// Add event hooks for the wizard.
				//
				m_addOrVerifyWizard.NextButtonEnable += new NextButtonEnableEventHandler(OnNextButtonEnable);
				m_addOrVerifyWizard.NextButtonSelect += new NextButtonSelectEventHandler(OnNextButtonSelect);
				// SetDialogResult is hooked here only, so the attached wizard can close this
				// dialog; the add-only wizard has no such hook.
				m_addOrVerifyWizard.SetDialogResult += new SetDialogResultEventHandler(OnSetDialogResult);

            }
		}
    }
}
