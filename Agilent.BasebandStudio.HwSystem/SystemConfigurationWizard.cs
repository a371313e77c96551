/*
 * Runs a wizard that first picks a function, then a hardware configuration for that function, then
 * a specific hardware system, and then appends the pages of that system's add or verify wizard.
 * The constructor builds one system instance per capability by reflection and groups them by
 * function in a hashtable, which the three selection pages read in order, each filled when Next
 * leaves the page before it. After the system page, Next, Back and page-changed calls for pages
 * beyond the first three are forwarded to the attached sub-wizard, whose button and dialog-result
 * events feed this wizard's own handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	public class SystemConfigurationWizard : Base_Wizard
	{
		protected System.Windows.Forms.TabPage functionSelectionTabPage;
		protected System.Windows.Forms.TabPage hwConfigSelectionTabPage;
		protected System.Windows.Forms.TabPage hwSystemSelectionTabPage;
		protected HwConfigurationSelection hwConfigurationSelection;
		protected HwSystemSelection hwSystemSelection;
		protected FunctionSelection functionSelection;

		protected System.ComponentModel.IContainer components = null;

		protected Base_Wizard m_addOrVerifyWizard = null;
		protected Hashtable m_hwSystemsByFunction = null;
		protected string m_defaultFunction = "";
		protected Base_HwSystem m_defaultHwSystem = null;

		/// <summary>
		/// Functions keep first-seen order and every capability adds its own instance, so
		/// capabilities (A,S1), (B,S2), (A,S3) give the function list A, B with two systems under
		/// A.
		/// </summary>
		public SystemConfigurationWizard (Capability[] capabilities)
		{
			InitializeComponent();

			ArrayList supportedFunctions = new ArrayList();
			m_hwSystemsByFunction	= new Hashtable();

			foreach (Capability supportedSystem in capabilities)
			{
				if (! m_hwSystemsByFunction.ContainsKey (supportedSystem.Function))
				{
					supportedFunctions.Add (supportedSystem.Function);
					m_hwSystemsByFunction.Add (supportedSystem.Function, new ArrayList());
				}

                // The system type needs a parameterless constructor, and the cast fails if the
                // created object is not a Base_HwSystem.
                Base_HwSystem system = (Base_HwSystem)supportedSystem.SystemType.Assembly.CreateInstance (supportedSystem.SystemType.FullName);
				(m_hwSystemsByFunction[supportedSystem.Function] as ArrayList).Add (system);
			}

			functionSelection.SupportedFunctions = supportedFunctions.ToArray (typeof (string)) as string[];
		}

		// Wizard Control Programming
		public SystemConfigurationWizard()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
	
			// The table stays empty here but must exist, because the Load handler reads its key
			// count.
			m_hwSystemsByFunction	= new Hashtable();
		}
			
		#region Wizard control 
		/// <summary>
		/// Cleaning up of all resources that have been used ... 
		/// </summary>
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
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.functionSelectionTabPage	= new System.Windows.Forms.TabPage();
			this.hwConfigSelectionTabPage	= new System.Windows.Forms.TabPage();
			this.hwConfigurationSelection	= new Agilent.BasebandStudio.HwSystem.HwConfigurationSelection();
			this.hwSystemSelectionTabPage	= new System.Windows.Forms.TabPage();
			this.hwSystemSelection			= new Agilent.BasebandStudio.HwSystem.HwSystemSelection();
			this.functionSelection			= new Agilent.BasebandStudio.HwSystem.FunctionSelection();
			this.tabControl.SuspendLayout();
			functionSelectionTabPage.SuspendLayout();
			hwConfigSelectionTabPage.SuspendLayout();
			hwSystemSelectionTabPage.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add (this.functionSelectionTabPage);
			this.tabControl.Controls.Add (this.hwConfigSelectionTabPage);
			this.tabControl.Controls.Add (this.hwSystemSelectionTabPage);
			this.tabControl.Name = "tabControl";
			// 
			// functionSelectionTabPage
			// 
			this.functionSelectionTabPage.Controls.Add (this.functionSelection);
			this.functionSelectionTabPage.Location = new System.Drawing.Point (4, 22);
			this.functionSelectionTabPage.Name = "functionSelectionTabPage";
			this.functionSelectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.functionSelectionTabPage.TabIndex = 0;
			this.functionSelectionTabPage.Text = "Select a function";
			// 
			// hwConfigSelectionTabPage
			// 
			this.hwConfigSelectionTabPage.Controls.Add (this.hwConfigurationSelection);
			this.hwConfigSelectionTabPage.Location = new System.Drawing.Point (4, 22);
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
			this.hwSystemSelectionTabPage.Controls.Add (this.hwSystemSelection);
			this.hwSystemSelectionTabPage.Location = new System.Drawing.Point (4, 22);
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

			this.Name = "SystemConfigurationWizard";
			this.Load += new System.EventHandler (this.SystemConfigurationWizard_Load);
			this.tabControl.ResumeLayout (false);
			functionSelectionTabPage.ResumeLayout (false);
			hwConfigSelectionTabPage.ResumeLayout (false);
			hwSystemSelectionTabPage.ResumeLayout (false);
		}
		#endregion

		#region SystemConfigurationWizard specific code
		public override string Description
		{ get {return "System Configuration Wizard";}}

		/// <summary>
		/// With a single function the function page is dropped. When both defaults are set, the
		/// pages are filled in the same order Next would fill them and the wizard jumps straight to
		/// the system page; otherwise it starts at the first remaining page.
		/// </summary>
		protected virtual void SystemConfigurationWizard_Load(object sender, System.EventArgs e)
		{
			if (m_hwSystemsByFunction.Keys.Count == 1)
			{
				tabControl.TabPages.Remove (functionSelectionTabPage);
				UpdateHwConfigSelectionTabPage();
			}

			if (m_defaultFunction != "" && m_defaultHwSystem != null)
			{
				functionSelection.SelectedFunction	   = m_defaultFunction;
				UpdateHwConfigSelectionTabPage();
				hwConfigurationSelection.SelectedHwConfig = m_defaultHwSystem;
				UpdateHwSystemSelectionTabPage();
				hwSystemSelection.SelectedHwSystem	   = m_defaultHwSystem;
				DoActualPageChange (tabControl.TabPages.IndexOf (hwSystemSelectionTabPage));
			}
			else
			{
				DoActualPageChange (0);
			}
		}

		public string DefaultFunction
		{
			set {m_defaultFunction = value;}
		}

		public Base_HwSystem DefaultHwSystem
		{
			set {m_defaultHwSystem = value;}
		}

		public string SelectedFunction
		{
			get { return functionSelection.SelectedFunction; }
		}

		/// <summary>
		/// Access to selected hw system 
		/// </summary>
		public Base_HwSystem SelectedHwSystem
		{
			// Until a sub-wizard is attached this is the configuration picked on the second page;
			// afterwards the add wizard's new system or the verify wizard's system replaces it.
			get {
				Base_HwSystem selectedHwSystem = hwConfigurationSelection.SelectedHwConfig;

				if (m_addOrVerifyWizard is Base_AddWizard)
				{
					selectedHwSystem = (m_addOrVerifyWizard as Base_AddWizard).GetNewHwSystem();
				}
				else if (m_addOrVerifyWizard is Base_VerifyWizard)
				{
					selectedHwSystem = (m_addOrVerifyWizard as Base_VerifyWizard).GetHwSystem();
				}

				return selectedHwSystem;
			}
		}

		public override void DoFinishButtonPressed()
		{
			if (m_addOrVerifyWizard != null)
			{
				m_addOrVerifyWizard.DoFinishButtonPressed();
			}
		}

		protected virtual bool IsSystemConfigurationWizardPage (TabPage page)
		{
			return (page == functionSelectionTabPage	|| 
					page == hwConfigSelectionTabPage	|| 
					page == hwSystemSelectionTabPage);
		}

		/// <summary>
		/// Each of the first three pages prepares the page after it, and leaving the system page
		/// attaches the sub-wizard. Only pages from the sub-wizard can refuse the change.
		/// </summary>
		public override bool DoPageChangingNextButtonPressed (TabPage page)
		{
			bool doPageCanChange = true;

			if (page == functionSelectionTabPage)
			{
				UpdateHwConfigSelectionTabPage();
			}
			else if (page == hwConfigSelectionTabPage)
			{
				UpdateHwSystemSelectionTabPage();
			}
			else if (page == hwSystemSelectionTabPage)
			{
				AttachWizard();
			}
			else if (! IsSystemConfigurationWizardPage (page))
			{
				if (m_addOrVerifyWizard != null)
				{
					doPageCanChange = m_addOrVerifyWizard.DoPageChangingNextButtonPressed (page);
				}
			}

			return doPageCanChange;
		}

		/// <summary>
		/// Back is always allowed on the three selection pages.
		/// </summary>
		public override bool DoPageChangingBackButtonPressed (TabPage page)
		{
			bool doPageCanChange = true;

			if (! IsSystemConfigurationWizardPage (page))
			{
				if (m_addOrVerifyWizard != null)
				{
					doPageCanChange = m_addOrVerifyWizard.DoPageChangingBackButtonPressed (page);
				}
			}

			return doPageCanChange;
		}

		/// <summary>
		/// Hiding Finish after the base call overrides whatever the base showed, since no
		/// sub-wizard is attached yet on the system page.
		/// </summary>
		public override void DoPageChanged(TabPage page)
		{
			OnNextButtonEnable (true);
			
			base.DoPageChanged (page);

			if (page == hwSystemSelectionTabPage)
			{
				OnFinishButtonVisible (false);
			}
			else if (! IsSystemConfigurationWizardPage (page))
			{
				if (m_addOrVerifyWizard != null) 
				{
					m_addOrVerifyWizard.DoPageChanged (page);
				}
			}

			// redo show of config, because might be changed by subsequent forms
			if(page == hwConfigSelectionTabPage)
			{
				// Setting the index to -1 and then back forces a selection change, so the list
				// redraws the configuration details.
				int index = hwConfigurationSelection.hwConfigListBox.SelectedIndex;

				hwConfigurationSelection.hwConfigListBox.SelectedIndex = -1;
				hwConfigurationSelection.hwConfigListBox.SelectedIndex = index;
			}
		}

		protected void UpdateHwConfigSelectionTabPage()
		{
			// SelectedFunction must be a key built by the constructor, otherwise the lookup yields
			// null and the conversion to an array fails.
			ArrayList listOfConfigs = m_hwSystemsByFunction[SelectedFunction] as ArrayList;
			hwConfigurationSelection.SupportedHwConfigs = (Base_HwSystem[]) listOfConfigs.ToArray (typeof(Base_HwSystem));
		}

		protected void UpdateHwSystemSelectionTabPage()
		{
			hwSystemSelection.SelectedHwConfig = hwConfigurationSelection.SelectedHwConfig;
		}

		/// <summary>
		/// Pages and handlers of a previously attached sub-wizard are removed first, so going back
		/// and choosing another system leaves no stale pages and no doubled event handlers.
		/// </summary>
		protected void AttachWizard()
		{
			if (m_addOrVerifyWizard != null)
			{
				foreach (TabPage page in tabControl.TabPages)
				{
					if (! IsSystemConfigurationWizardPage (page))
					{
						tabControl.TabPages.Remove (page);
					}
				}

				m_addOrVerifyWizard.NextButtonEnable  -= new NextButtonEnableEventHandler (this.OnNextButtonEnable);
				m_addOrVerifyWizard.NextButtonSelect  -= new NextButtonSelectEventHandler (this.OnNextButtonSelect);
				m_addOrVerifyWizard.SetDialogResult	  -= new SetDialogResultEventHandler (this.OnSetDialogResult);
			}

			// A simulated system gets its add wizard and a real one its verify wizard. Either may
			// be null, in which case no pages are added.
			m_addOrVerifyWizard = (hwSystemSelection.SelectedHwSystem.IsSimulation) ? hwSystemSelection.SelectedHwSystem.AddWizard :
										 hwSystemSelection.SelectedHwSystem.VerifyWizard;
			if (m_addOrVerifyWizard != null)
			{
				tabControl.TabPages.AddRange (m_addOrVerifyWizard.GetPages());
	
				m_addOrVerifyWizard.NextButtonEnable  += new NextButtonEnableEventHandler (this.OnNextButtonEnable);
				m_addOrVerifyWizard.NextButtonSelect  += new NextButtonSelectEventHandler (this.OnNextButtonSelect);
				m_addOrVerifyWizard.SetDialogResult	  += new SetDialogResultEventHandler (this.OnSetDialogResult);
			}
		}
		#endregion
	}
}
