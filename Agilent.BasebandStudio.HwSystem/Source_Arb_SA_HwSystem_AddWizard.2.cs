/*
 * Builds a wizard for adding a hardware system modeled on a given Source_Arb_SA_HwSystem template.
 * The template always has a signal source and may also have a Tek arb, an N6030A arb and a
 * spectrum analyzer. The constructor labels a selection page and a detection page for each
 * instrument, then removes the pages of any instrument the template lacks. When the user reaches a
 * detection page, DoPageChanged reads the matching selection into a pending m_new* field and runs
 * detection on it. GetNewHwSystem then picks the concrete class by the template's runtime type and
 * builds it from the system name and those pending fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwProvisioning.HwSystem;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102Control;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for Source_Arb_SA_HwSystem_AddWizard.
	/// </summary>
	public class Source_Arb_SA_HwSystem_AddWizard : Base_AddWizard
	{
		private System.Windows.Forms.TabPage sourceSelectionTabPage;
		private System.Windows.Forms.TabPage saSelectionTabPage;
		private System.Windows.Forms.TabPage tekArbSelectionTabPage;

		private VisaResourceSelection sourceVisaResourceSelection;
		private VisaResourceSelection saVisaResourceSelection;
		private VisaResourceSelection tekArbVisaResourceSelection;

		private System.Windows.Forms.TabPage sourceDetectionTabPage;
		private System.Windows.Forms.TabPage tekArbDetectionTabPage;
		private System.Windows.Forms.TabPage saDetectionTabPage;
		private VisaResourceDetection sourceVisaResourceDetection;
		private VisaResourceDetection tekArbVisaResourceDetection;
		private VisaResourceDetection saVisaResourceDetection;

		private System.Windows.Forms.TabPage qArbSelectionTabPage;
		private System.Windows.Forms.TabPage qArbDetectionTabPage;
		private N6030aResourceSelection n6030aResourceSelection1;
		private N6030aResourceDetection n6030aResourceDetection1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Default port shown on the Tek arb selection page, and the port DoPageChanged forces onto
		/// any LAN address chosen for that arb, replacing the port the user entered.
		/// </summary>
		private const int TEK_ARB_PORT = 4000;
		
		/// <summary>
		/// Template passed to the constructor: its Has* flags decide which pages remain, and its
		/// runtime type decides which class GetNewHwSystem creates.
		/// </summary>
		private Source_Arb_SA_HwSystem m_hwSystem = null;

		/// <summary>
		/// Pending resources, set only when the matching detection page is shown; each stays null
		/// until then and is handed as-is to the new system's constructor.
		/// </summary>
		private VisaDeviceResource m_newSource = null;
		private VisaDeviceResource m_newTekArb = null;
		private VisaDeviceResource m_newSa = null;
		private N6030aResource m_newQArb = null;
		

		public Source_Arb_SA_HwSystem_AddWizard(Source_Arb_SA_HwSystem hwSystem)
		{
			// Must run first, because every control configured below is created there.
			InitializeComponent();
			m_hwSystem = hwSystem;

			sourceVisaResourceSelection.SetDisplayedResourceDescription(hwSystem.SourceVisaResourceDescription);
            sourceVisaResourceSelection.SetDefaultGPIB(0, 19, 0);
			// The article follows the description's first letter: a description beginning with "E"
			// gives "Select an E…". The source page title uses the detailed description, while the
			// other pages use the short one.
			this.sourceSelectionTabPage.Text = "Select "+WriteAOrAn(hwSystem.SourceVisaResourceDetailedDescription)+" "+hwSystem.SourceVisaResourceDetailedDescription;
			sourceVisaResourceDetection.SetDisplayedResourceDescription(hwSystem.SourceVisaResourceDescription);
			this.sourceDetectionTabPage.Text = "Test I/O connection for "+hwSystem.SourceVisaResourceDetailedDescription;

			if(!hwSystem.HasTekArb)
			{
				// With both pages gone the wizard never shows them, so DoPageChanged never fills
				// m_newTekArb for a template without a Tek arb.
				tabControl.TabPages.Remove(tekArbSelectionTabPage);
				tabControl.TabPages.Remove(tekArbDetectionTabPage);
			}
			else
			{
				tekArbVisaResourceSelection.SetDisplayedResourceDescription(hwSystem.TekArbVisaResourceDescription);
				tekArbVisaResourceSelection.SetDefaultPort(TEK_ARB_PORT);
				tekArbVisaResourceSelection.SetDefaultGPIB(0, 5, 0);
				this.tekArbSelectionTabPage.Text = "Select "+WriteAOrAn(hwSystem.TekArbVisaResourceDescription)+" "+hwSystem.TekArbVisaResourceDescription; 
				tekArbVisaResourceDetection.SetDisplayedResourceDescription(hwSystem.TekArbVisaResourceDescription); 
				this.tekArbDetectionTabPage.Text = "Test I/O connection for "+hwSystem.TekArbVisaResourceDescription;
			}

			if(!hwSystem.HasQArb)
			{
				tabControl.TabPages.Remove(qArbSelectionTabPage);
				tabControl.TabPages.Remove(qArbDetectionTabPage);
			}
			else
			{
                n6030aResourceSelection1.SetDisplayedResourceDescription(hwSystem.QArbResourceDescription);
				n6030aResourceSelection1.SetDefaultAddress(0, 5, 0);
				this.qArbSelectionTabPage.Text = "Select "+WriteAOrAn(hwSystem.QArbResourceDescription)+" "+hwSystem.QArbResourceDescription; 
                n6030aResourceDetection1.SetDisplayedResourceDescription(hwSystem.QArbResourceDescription);
				this.qArbDetectionTabPage.Text = "Test I/O connection for "+hwSystem.QArbResourceDescription;
            }

            if (!hwSystem.HasSA)
            {
                tabControl.TabPages.Remove(saSelectionTabPage);
                tabControl.TabPages.Remove(saDetectionTabPage);
            }
            else
            {
                saVisaResourceSelection.SetDisplayedResourceDescription(hwSystem.SAVisaResourceDescription);
                saVisaResourceSelection.SetDefaultGPIB(0, 18, 0);
                this.saSelectionTabPage.Text = "Select " + WriteAOrAn(hwSystem.SAVisaResourceDescription) + " " + hwSystem.SAVisaResourceDescription;
                saVisaResourceDetection.SetDisplayedResourceDescription(hwSystem.SAVisaResourceDescription);
                this.saDetectionTabPage.Text = "Test I/O connection for " + hwSystem.SAVisaResourceDescription;
            }

			// Called only after the removals, so it works on the final set of instrument pages.
			MoveBaseTabPagesToLast();


		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.sourceSelectionTabPage = new System.Windows.Forms.TabPage();
            this.sourceVisaResourceSelection = new Agilent.BasebandStudio.HwSystem.VisaResourceSelection();
			this.saSelectionTabPage = new System.Windows.Forms.TabPage();
			this.saVisaResourceSelection = new Agilent.BasebandStudio.HwSystem.VisaResourceSelection();
			this.tekArbSelectionTabPage = new System.Windows.Forms.TabPage();
			this.tekArbVisaResourceSelection = new Agilent.BasebandStudio.HwSystem.VisaResourceSelection();
			this.sourceDetectionTabPage = new System.Windows.Forms.TabPage();
			this.sourceVisaResourceDetection = new Agilent.BasebandStudio.HwSystem.VisaResourceDetection();
			this.tekArbDetectionTabPage = new System.Windows.Forms.TabPage();
			this.tekArbVisaResourceDetection = new Agilent.BasebandStudio.HwSystem.VisaResourceDetection();
			this.saDetectionTabPage = new System.Windows.Forms.TabPage();
			this.saVisaResourceDetection = new Agilent.BasebandStudio.HwSystem.VisaResourceDetection();
			this.qArbSelectionTabPage = new System.Windows.Forms.TabPage();
			this.qArbDetectionTabPage = new System.Windows.Forms.TabPage();
            this.n6030aResourceSelection1 = new Agilent.BasebandStudio.HwSystem.N6030aResourceSelection();
            this.n6030aResourceDetection1 = new Agilent.BasebandStudio.HwSystem.N6030aResourceDetection();
			this.tabControl.SuspendLayout();
			this.sourceSelectionTabPage.SuspendLayout();
			this.saSelectionTabPage.SuspendLayout();
			this.tekArbSelectionTabPage.SuspendLayout();
			this.sourceDetectionTabPage.SuspendLayout();
			this.tekArbDetectionTabPage.SuspendLayout();
			this.saDetectionTabPage.SuspendLayout();
			this.qArbSelectionTabPage.SuspendLayout();
			this.qArbDetectionTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// systemNameTabPage
			// 
			this.systemNameTabPage.Name = "systemNameTabPage";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.sourceSelectionTabPage);
			this.tabControl.Controls.Add(this.sourceDetectionTabPage);
			this.tabControl.Controls.Add(this.tekArbSelectionTabPage);
			this.tabControl.Controls.Add(this.tekArbDetectionTabPage);
			this.tabControl.Controls.Add(this.saSelectionTabPage);
			this.tabControl.Controls.Add(this.saDetectionTabPage);
			this.tabControl.Controls.Add(this.qArbSelectionTabPage);
			this.tabControl.Controls.Add(this.qArbDetectionTabPage);
			this.tabControl.Name = "tabControl";
			this.tabControl.Controls.SetChildIndex(this.qArbDetectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.qArbSelectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.saDetectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.saSelectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.tekArbDetectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.tekArbSelectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.sourceDetectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.sourceSelectionTabPage, 0);
			this.tabControl.Controls.SetChildIndex(this.systemNameTabPage, 0);
			// 
			// sourceSelectionTabPage
			// 
			this.sourceSelectionTabPage.Controls.Add(this.sourceVisaResourceSelection);
			this.sourceSelectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.sourceSelectionTabPage.Name = "sourceSelectionTabPage";
			this.sourceSelectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.sourceSelectionTabPage.TabIndex = 0;
			this.sourceSelectionTabPage.Text = "Select an ESG/PSG/MXG Signal Generator";
			// 
			// sourceVisaResourceSelection
			// 
			this.sourceVisaResourceSelection.Location = new System.Drawing.Point(14, 8);
			this.sourceVisaResourceSelection.Name = "sourceVisaResourceSelection";
			this.sourceVisaResourceSelection.Size = new System.Drawing.Size(436, 296);
			this.sourceVisaResourceSelection.TabIndex = 0;
			// 
			// saSelectionTabPage
			// 
			this.saSelectionTabPage.Controls.Add(this.saVisaResourceSelection);
			this.saSelectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.saSelectionTabPage.Name = "saSelectionTabPage";
			this.saSelectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.saSelectionTabPage.TabIndex = 1;
			this.saSelectionTabPage.Text = "Select a PSA Spectrum Analyzer";
			// 
			// saVisaResourceSelection
			// 
			this.saVisaResourceSelection.Location = new System.Drawing.Point(14, 8);
			this.saVisaResourceSelection.Name = "saVisaResourceSelection";
			this.saVisaResourceSelection.Size = new System.Drawing.Size(436, 296);
			this.saVisaResourceSelection.TabIndex = 0;
			// 
			// tekArbSelectionTabPage
			// 
			this.tekArbSelectionTabPage.Controls.Add(this.tekArbVisaResourceSelection);
			this.tekArbSelectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.tekArbSelectionTabPage.Name = "tekArbSelectionTabPage";
			this.tekArbSelectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.tekArbSelectionTabPage.TabIndex = 1;
			this.tekArbSelectionTabPage.Text = "Select a Tek AWG520 Arb";
			// 
			// tekArbVisaResourceSelection
			// 
			this.tekArbVisaResourceSelection.Location = new System.Drawing.Point(14, 8);
			this.tekArbVisaResourceSelection.Name = "tekArbVisaResourceSelection";
			this.tekArbVisaResourceSelection.Size = new System.Drawing.Size(436, 296);
			this.tekArbVisaResourceSelection.TabIndex = 0;
			// 
			// sourceDetectionTabPage
			// 
			this.sourceDetectionTabPage.Controls.Add(this.sourceVisaResourceDetection);
			this.sourceDetectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.sourceDetectionTabPage.Name = "sourceDetectionTabPage";
			this.sourceDetectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.sourceDetectionTabPage.TabIndex = 2;
			this.sourceDetectionTabPage.Text = "Test I/O connection for ESG/PSG/MXG Signal Generator";
			// 
			// sourceVisaResourceDetection
			// 
			this.sourceVisaResourceDetection.Location = new System.Drawing.Point(14, 8);
			this.sourceVisaResourceDetection.Name = "sourceVisaResourceDetection";
			this.sourceVisaResourceDetection.Size = new System.Drawing.Size(436, 296);
			this.sourceVisaResourceDetection.TabIndex = 0;
			// 
			// tekArbDetectionTabPage
			// 
			this.tekArbDetectionTabPage.Controls.Add(this.tekArbVisaResourceDetection);
			this.tekArbDetectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.tekArbDetectionTabPage.Name = "tekArbDetectionTabPage";
			this.tekArbDetectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.tekArbDetectionTabPage.TabIndex = 3;
			this.tekArbDetectionTabPage.Text = "Test I/O connection for Tek AWG520 Arb";
			// 
			// tekArbVisaResourceDetection
			// 
			this.tekArbVisaResourceDetection.Location = new System.Drawing.Point(14, 8);
			this.tekArbVisaResourceDetection.Name = "tekArbVisaResourceDetection";
			this.tekArbVisaResourceDetection.Size = new System.Drawing.Size(436, 296);
			this.tekArbVisaResourceDetection.TabIndex = 0;
			// 
			// saDetectionTabPage
			// 
			this.saDetectionTabPage.Controls.Add(this.saVisaResourceDetection);
			this.saDetectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.saDetectionTabPage.Name = "saDetectionTabPage";
			this.saDetectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.saDetectionTabPage.TabIndex = 4;
			this.saDetectionTabPage.Text = "Test I/O connection for PSA Spectrum Analyzer";
			// 
			// saVisaResourceDetection
			// 
			this.saVisaResourceDetection.Location = new System.Drawing.Point(14, 8);
			this.saVisaResourceDetection.Name = "saVisaResourceDetection";
			this.saVisaResourceDetection.Size = new System.Drawing.Size(436, 296);
			this.saVisaResourceDetection.TabIndex = 0;
			// 
			// qArbSelectionTabPage
			// 
			this.qArbSelectionTabPage.Controls.Add(this.n6030aResourceSelection1);
			this.qArbSelectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.qArbSelectionTabPage.Name = "qArbSelectionTabPage";
			this.qArbSelectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.qArbSelectionTabPage.TabIndex = 5;
			this.qArbSelectionTabPage.Text = "Select an N6030A Arb";
			// 
			// qArbDetectionTabPage
			// 
			this.qArbDetectionTabPage.Controls.Add(this.n6030aResourceDetection1);
			this.qArbDetectionTabPage.Location = new System.Drawing.Point(4, 22);
			this.qArbDetectionTabPage.Name = "qArbDetectionTabPage";
			this.qArbDetectionTabPage.Size = new System.Drawing.Size(454, 302);
			this.qArbDetectionTabPage.TabIndex = 6;
			this.qArbDetectionTabPage.Text = "Test I/O connection for N6030A Arb";
			// 
			// n6030aResourceSelection1
			// 
			this.n6030aResourceSelection1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.n6030aResourceSelection1.Location = new System.Drawing.Point(0, 0);
			this.n6030aResourceSelection1.Name = "n6030aResourceSelection1";
			this.n6030aResourceSelection1.Size = new System.Drawing.Size(454, 302);
			this.n6030aResourceSelection1.TabIndex = 0;
			// 
			// n6030aResourceDetection1
			// 
			this.n6030aResourceDetection1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.n6030aResourceDetection1.Location = new System.Drawing.Point(0, 0);
			this.n6030aResourceDetection1.Name = "n6030aResourceDetection1";
			this.n6030aResourceDetection1.Size = new System.Drawing.Size(454, 302);
			this.n6030aResourceDetection1.TabIndex = 0;
            this.Name = "Source_Arb_SA_HwSystem_AddWizard";
            this.tabControl.ResumeLayout(false);
            this.sourceSelectionTabPage.ResumeLayout(false);
            this.saSelectionTabPage.ResumeLayout(false);
            this.tekArbSelectionTabPage.ResumeLayout(false);
            this.sourceDetectionTabPage.ResumeLayout(false);
            this.tekArbDetectionTabPage.ResumeLayout(false);
            this.saDetectionTabPage.ResumeLayout(false);
            this.qArbSelectionTabPage.ResumeLayout(false);
            this.qArbDetectionTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose call; the base class
			// is disposed in every case.
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		#region private methods
		/// <summary>
		/// Returns "an" when the word's first letter, in either case, is a, e, i, o or u, and "a"
		/// otherwise; for example "Ore" gives "an" and "PSA" gives "a".
		/// </summary>
		private string WriteAOrAn(string followingWord)
		{
			string result = "a";
			// An empty word skips the check and keeps "a".
			if(followingWord.Length >0)
			{
				switch(followingWord.ToLower()[0])
				{
					case 'a':
					case 'e':
					case 'i':
					case 'o':
					case 'u':
						result += "n";
						break;
				}			
			}	
			return result;
		}
		#endregion

		#region overridden methods

		/// <summary>
		/// Tests the template against each system class in turn, and the first match decides which
		/// resources are passed. For example, a TekArb SA template gets the source, Tek arb and
		/// analyzer. A template of any type not listed yields null.
		/// </summary>
		public override Base_HwSystem GetNewHwSystem()
		{
			Base_HwSystem newHwSystem = null;
			string sysName = this.GetSystemName();
			if (m_hwSystem is Source_IntArb_HwSystem)
			{
				newHwSystem = new Source_IntArb_HwSystem(sysName, m_newSource);
			}
            else if (m_hwSystem is Source_IntArb_SA_HwSystem)
            {
                newHwSystem = new Source_IntArb_SA_HwSystem(sysName, m_newSource, m_newSa);
            }
			else if(m_hwSystem is SourceExtIQ_TekArb_HwSystem)
			{
				newHwSystem = new SourceExtIQ_TekArb_HwSystem(sysName, m_newSource, m_newTekArb);
			} 
			else if(m_hwSystem is SourceExtIQ_TekArb_SA_HwSystem)
			{
				newHwSystem = new SourceExtIQ_TekArb_SA_HwSystem(sysName, m_newSource, m_newTekArb, m_newSa);
			}
			else if (m_hwSystem is SourceWbIQ_TekArb_HwSystem)
			{
				newHwSystem = new SourceWbIQ_TekArb_HwSystem(sysName, m_newSource, m_newTekArb);
			}
			else if (m_hwSystem is SourceWbIQ_TekArb_SA_HwSystem)
			{
				newHwSystem = new SourceWbIQ_TekArb_SA_HwSystem(sysName, m_newSource, m_newTekArb, m_newSa);
			}

			else if(m_hwSystem is SourceExtIQ_QArb_HwSystem)
			{
				newHwSystem = new SourceExtIQ_QArb_HwSystem(sysName, m_newSource, m_newQArb);
			}
			else if(m_hwSystem is SourceExtIQ_QArb_SA_HwSystem)
			{
				newHwSystem = new SourceExtIQ_QArb_SA_HwSystem(sysName, m_newSource, m_newQArb, m_newSa);
			}
			else if (m_hwSystem is SourceWbIQ_QArb_HwSystem)
			{
				newHwSystem = new SourceWbIQ_QArb_HwSystem(sysName, m_newSource, m_newQArb);
			}
			else if (m_hwSystem is SourceWbIQ_QArb_SA_HwSystem)
			{
				newHwSystem = new SourceWbIQ_QArb_SA_HwSystem(sysName, m_newSource, m_newQArb, m_newSa);
			}
			else if (m_hwSystem is SourceDiffWbIQ_QArb_HwSystem)
			{
				newHwSystem = new SourceDiffWbIQ_QArb_HwSystem(sysName, m_newSource, m_newQArb);
			}
			else if (m_hwSystem is SourceDiffWbIQ_QArb_SA_HwSystem)
			{
				newHwSystem = new SourceDiffWbIQ_QArb_SA_HwSystem(sysName, m_newSource, m_newQArb, m_newSa);
			}
			
			return newHwSystem;
		}

		/// <summary>
		/// Runs after the base handling on every page change. A detection page re-reads its
		/// selection page each time it is shown, so going back and changing the selection replaces
		/// the pending resource before detection runs again.
		/// </summary>
		public override void DoPageChanged(System.Windows.Forms.TabPage page)
		{
			base.DoPageChanged (page);
			if (page == this.sourceDetectionTabPage)
			{
				m_newSource = sourceVisaResourceSelection.GetVisaDeviceResource();
				sourceVisaResourceDetection.DetectVisaResource(m_newSource);
			}
			else if (page == this.tekArbDetectionTabPage)
			{
				m_newTekArb = tekArbVisaResourceSelection.GetVisaDeviceResource();

				// For a LAN address only the host is kept: a resource at host H on any port
				// becomes a new resource at H on port 4000 before detection runs.
				if (VisaServices.IsLanVisaResource(m_newTekArb.Address.VisaResourceName))
				{
					string hostName = "";
					string visaString = m_newTekArb.Address.VisaResourceName;
					int portNo = 0;
					VisaServices.GetLanConnectionInfo(visaString, out hostName, out portNo);
					m_newTekArb = new VisaDeviceResource(VisaServices.CreateLanVisaResourceString(hostName, TEK_ARB_PORT));

				}
				tekArbVisaResourceDetection.DetectVisaResource(m_newTekArb);
			}
			else if (page == this.qArbDetectionTabPage)
			{
				// The N6030A arb uses its own selection and detection controls rather than the
				// VISA ones.
				m_newQArb = n6030aResourceSelection1.GetDeviceResource();
				n6030aResourceDetection1.DetectN6030aResource(m_newQArb);
			}
			else if (page == this.saDetectionTabPage)
			{
				m_newSa = saVisaResourceSelection.GetVisaDeviceResource();
				saVisaResourceDetection.DetectVisaResource(m_newSa);			
			}
		}
		#endregion
	}
}
