/*
 * Builds a new hardware system through the add-system wizard pages. The designer orders the pages
 * as the base class's system-name page, then choosing a card, checking its memory, choosing a VISA
 * instrument and testing the I/O connection to it. The constructor sets the VISA page defaults and
 * titles to suit the concrete type of the system it is given, and it can drop the memory page. As
 * each page is shown, DoPageChanged enables Next or starts a detection, using what was chosen on
 * earlier pages. When the memory check asks for a flash update, DoPageChangingNextButtonPressed
 * can end the wizard with Cancel. GetNewHwSystem then reads the chosen name, card, VISA resource
 * and DRAM size into a fresh system of the same concrete type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
    /// <summary>
    /// Summary description for AddWizard.
    /// </summary>
    internal class N5101A_Visa_HwSystem_AddWizard : Agilent.BasebandStudio.HwSystem.Base_AddWizard
    {
        /// <summary>
        /// Template passed to the constructor and never modified here; later it is used only for
        /// its concrete type, which decides which system class GetNewHwSystem creates.
        /// </summary>
        private readonly Base_HwSystem m_hwSystem = null;

        #region constructor

        /// <summary>
        /// Fading Simulator add hardware system wizard
        /// for the N5101A_Visa fading simulator hardware system.
        /// </summary>
        /// <param name="hwSystem">N5101A fading simulator hardware system</param>
        /// <param name="skipDramDetection">skip N5101A PCI card DRAM detection</param>
        internal N5101A_Visa_HwSystem_AddWizard(N5101A_Visa_HwSystem hwSystem, bool skipDramDetection) : base()
        {
            // Checked first so that a null system fails here rather than at the type tests below.
            if (hwSystem == null)
            {
                throw new ArgumentNullException("hwSystem");
            }

            m_hwSystem = hwSystem;

            // Must run before the visaResourceSelection calls below, because it creates the
            // controls they use.
            InitializeComponent();
            
            // Each supported system type gets its own default GPIB address and preselected VISA
            // interface type. Any other N5101A_Visa_HwSystem subtype is rejected, so the wizard
            // can only be built for these two.
            if (hwSystem is N5101A_SigGen_HwSystem)
            {
                this.visaResourceSelection.SetDefaultGPIB(0, 19, 0);
                this.visaResourceSelection.SelectTcpIpVisaInterfaceType();
            }
            else if (hwSystem is N5101A_E5515C_HwSystem)
            {
                this.visaResourceSelection.SetDefaultGPIB(0, 14, 0);
                this.visaResourceSelection.SelectGpibVisaInterfaceType();
            }
            else
            {
                string message =
                    string.Format("Unsupported type, {0}", ((hwSystem == null) ?
                                                            "null" : hwSystem.GetType().FullName));
                throw new NotSupportedException(message);
            }

            // A removed page can never be displayed, so DoPageChanged never starts the memory test
            // and the memory branch of DoPageChangingNextButtonPressed is never reached.
            if (skipDramDetection)
            {// skip card detection
                tabControl.TabPages.Remove(n5101AMemoryTabPage);                
            }

            // Replaces the designer's fixed titles with ones built from the system's own
            // description; for example, a description D gives the tab titles "Select an D" and
            // "Test I/O connection for D".
            string visaResourceDescription = hwSystem.VisaResourceDescription;
            this.visaSelectionTabPage.Text =
                "Select an " + visaResourceDescription;
            this.visaDetectionTabPage.Text =
                "Test I/O connection for " + visaResourceDescription;
            this.visaResourceSelection.SetDisplayedResourceDescription(visaResourceDescription);
            this.visaResourceDetection.SetDisplayedResourceDescription(visaResourceDescription);

            this.MoveBaseTabPagesToLast();
        }	

        #endregion constructor

        #region cleanup

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion cleanup

        #region controls

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// N5101A Resource Selection user control.
        /// </summary>
        private N5101AResourceSelection n5101AResourceSelection;

        /// <summary>
        /// N5101A Selection Tab Page user control.
        /// </summary>
        private TabPage n5101ASelectionTabPage;

        /// <summary>
        /// Visa Resource Selection user control.
        /// </summary>
        private VisaResourceSelection visaResourceSelection;

        /// <summary>
        /// Visa Selection Tab Page user control.
        /// </summary>
        private TabPage visaSelectionTabPage;
        
        /// <summary>
        /// Visa Detection Tab Page user control.
        /// </summary>
        private TabPage visaDetectionTabPage;
        
        /// <summary>
        /// Visa Resource Detection user control.
        /// </summary>
        private VisaResourceDetection visaResourceDetection;

        /// <summary>
        /// N5101 PCI Card DRAM memory size detection user control.
        /// </summary>
        private N5101AMemoryDetection n5101AMemoryDetection;

        /// <summary>
        /// N5101 PCI Card Memory Tab Page user control.
        /// </summary>
        private TabPage n5101AMemoryTabPage;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.visaSelectionTabPage = new System.Windows.Forms.TabPage();
            this.visaResourceSelection = new Agilent.BasebandStudio.HwSystem.VisaResourceSelection();
            this.n5101ASelectionTabPage = new System.Windows.Forms.TabPage();
            this.n5101AResourceSelection = new Agilent.BasebandStudio.HwSystem.N5101AResourceSelection();
            this.visaDetectionTabPage = new System.Windows.Forms.TabPage();
            this.visaResourceDetection = new Agilent.BasebandStudio.HwSystem.VisaResourceDetection();
            this.n5101AMemoryTabPage = new System.Windows.Forms.TabPage();
            this.n5101AMemoryDetection = new Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection();
            this.tabControl.SuspendLayout();
            this.visaSelectionTabPage.SuspendLayout();
            this.n5101ASelectionTabPage.SuspendLayout();
            this.visaDetectionTabPage.SuspendLayout();
            this.n5101AMemoryTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // systemNameTabPage
            // 
            this.systemNameTabPage.Name = "systemNameTabPage";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.n5101ASelectionTabPage);
            this.tabControl.Controls.Add(this.n5101AMemoryTabPage);
            this.tabControl.Controls.Add(this.visaSelectionTabPage);
            this.tabControl.Controls.Add(this.visaDetectionTabPage);
            this.tabControl.Name = "tabControl";
            this.tabControl.Controls.SetChildIndex(this.visaDetectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.visaSelectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101AMemoryTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101ASelectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.systemNameTabPage, 0);
            // 
            // visaSelectionTabPage
            // 
            this.visaSelectionTabPage.Controls.Add(this.visaResourceSelection);
            this.visaSelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.visaSelectionTabPage.Name = "visaSelectionTabPage";
            this.visaSelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.visaSelectionTabPage.TabIndex = 0;
            this.visaSelectionTabPage.Text = "Select an ESG/PSG Signal Generator";
            // 
            // visaResourceSelection
            // 
            this.visaResourceSelection.Location = new System.Drawing.Point(14, 8);
            this.visaResourceSelection.Name = "visaResourceSelection";
            this.visaResourceSelection.Size = new System.Drawing.Size(436, 296);
            this.visaResourceSelection.TabIndex = 0;
            // 
            // n5101ASelectionTabPage
            // 
            this.n5101ASelectionTabPage.Controls.Add(this.n5101AResourceSelection);
            this.n5101ASelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.n5101ASelectionTabPage.Name = "n5101ASelectionTabPage";
            this.n5101ASelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.n5101ASelectionTabPage.TabIndex = 1;
            this.n5101ASelectionTabPage.Text = "Select an N5101A PCI card";
            // 
            // n5101AResourceSelection
            // 
            this.n5101AResourceSelection.Location = new System.Drawing.Point(14, 8);
            this.n5101AResourceSelection.Name = "n5101AResourceSelection";
            this.n5101AResourceSelection.Size = new System.Drawing.Size(436, 296);
            this.n5101AResourceSelection.TabIndex = 0;
            // 
            // visaDetectionTabPage
            // 
            this.visaDetectionTabPage.Controls.Add(this.visaResourceDetection);
            this.visaDetectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.visaDetectionTabPage.Name = "visaDetectionTabPage";
            this.visaDetectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.visaDetectionTabPage.TabIndex = 2;
            this.visaDetectionTabPage.Text = "Test I/O connection for ESG/PSG Signal Generator";
            // 
            // visaResourceDetection
            // 
            this.visaResourceDetection.Location = new System.Drawing.Point(14, 8);
            this.visaResourceDetection.Name = "visaResourceDetection";
            this.visaResourceDetection.Size = new System.Drawing.Size(436, 296);
            this.visaResourceDetection.TabIndex = 0;
            // 
            // n5101AMemoryTabPage
            // 
            this.n5101AMemoryTabPage.Controls.Add(this.n5101AMemoryDetection);
            this.n5101AMemoryTabPage.Location = new System.Drawing.Point(4, 22);
            this.n5101AMemoryTabPage.Name = "n5101AMemoryTabPage";
            this.n5101AMemoryTabPage.Size = new System.Drawing.Size(454, 302);
            this.n5101AMemoryTabPage.TabIndex = 4;
            this.n5101AMemoryTabPage.Text = "Checking memory configuration on N5101A PCI card";
            // 
            // n5101AMemoryDetection
            // 
            this.n5101AMemoryDetection.Location = new System.Drawing.Point(14, 8);
            this.n5101AMemoryDetection.Name = "n5101AMemoryDetection";
            this.n5101AMemoryDetection.Size = new System.Drawing.Size(436, 296);
            this.n5101AMemoryDetection.TabIndex = 0;
            // 
            // N5101A_Visa_HwSystem_AddWizard
            // 
            this.Name = "N5101A_Visa_HwSystem_AddWizard";
            this.tabControl.ResumeLayout(false);
            this.visaSelectionTabPage.ResumeLayout(false);
            this.n5101ASelectionTabPage.ResumeLayout(false);
            this.visaDetectionTabPage.ResumeLayout(false);
            this.n5101AMemoryTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion controls

        #region Base_AddWizard members

        /// <summary>
        /// Get the new Hardware System for the add hardware system wizard.
        /// </summary>
        public override Base_HwSystem GetNewHwSystem()
        {
            string displayName = GetSystemName();

            N5101A_Visa_HwSystem hwSystem = null;
            N5101AResource n5101AResource = n5101AResourceSelection.GetN5101AResource();
            VisaDeviceResource visaResource = visaResourceSelection.GetVisaDeviceResource();
            // The new system copies the template's concrete type; for example, an
            // N5101A_E5515C_HwSystem template yields a new N5101A_E5515C_HwSystem built from the
            // name, card and VISA resource chosen on the wizard pages.
            if (this.m_hwSystem is N5101A_SigGen_HwSystem)
            {
                hwSystem = new N5101A_SigGen_HwSystem(displayName, n5101AResource, visaResource);
            }
            else if (this.m_hwSystem is N5101A_E5515C_HwSystem)
            {
                hwSystem = new N5101A_E5515C_HwSystem(displayName, n5101AResource, visaResource);
            }
            else
            {
                string message =
                    string.Format("Unsupported type, {0}", ((hwSystem == null) ?
                                                            "null" : hwSystem.GetType().FullName));
                throw new NotSupportedException(message);
            }
            // The DRAM size comes from the memory detection control, which DoPageChanged ran with
            // the selected card when the memory page was shown.
            hwSystem.DRAM = n5101AMemoryDetection.GetDramSize();
            return hwSystem;
        }

        /// <summary>
        /// Opportunity for the Wizard Control Form to manage page specific
        /// behaviour after a tab page has been changed.
        /// </summary>
        /// <param name="page">tab page currently displayed</param>
        public override void DoPageChanged(TabPage page)
        {
            // The base handling runs first, and the page-specific steps below follow it.
            base.DoPageChanged(page);
            if (page == n5101ASelectionTabPage)
            {
                // Next is enabled only while a card is selected on this page.
                base.OnNextButtonEnable(n5101AResourceSelection.IsN5101ASelected());
                base.OnNextButtonSelect();
            }
            else if (page == visaDetectionTabPage)
            {
                // Detection uses the VISA resource currently chosen on the selection page, so it
                // reflects the latest choice each time this page is shown.
                visaResourceDetection.DetectVisaResource(visaResourceSelection.GetVisaDeviceResource());
            }
            else if (page == n5101AMemoryTabPage)
            {
                // The memory test runs on the card currently chosen on the card selection page,
                // and it is repeated each time this page is shown.
                n5101AMemoryDetection.TestForMemory(n5101AResourceSelection.GetN5101AResource());
            }
        }

        /// <summary>
        /// Clicked the next button while in the given tab page. Returns whether
        /// the wizard control form may move on to the next tab page.
        /// </summary>
        /// <param name="page">tab page currently displayed</param>
        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool success = true;

            // This override acts only on the memory page and only when that page reports a needed
            // upgrade; every other case defers to the base class.
            if (page == n5101AMemoryTabPage &&
                n5101AMemoryDetection.GetU1UpgradeNeeded())
            {
                // user reselected the U-1 update DRAM
                try
                {
                    // The flash update dialog runs modally against the selected card. Any
                    // exception from creating or showing it is reported in a message box rather
                    // than passed on.
                    N5101A_HwSystem_UpdateFlashForm n5101AHwSystemUpdateFlashForm =
                        new N5101A_HwSystem_UpdateFlashForm(n5101AResourceSelection.GetN5101AResource());
                    n5101AHwSystemUpdateFlashForm.ShowDialog();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Update Flash Error",
                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Whether or not the update succeeded, the wizard result is set to Cancel, and
                // returning false keeps the wizard on this page.
                base.OnSetDialogResult(DialogResult.Cancel);
                success = false;
            }
            else
            {
                success = base.DoPageChangingNextButtonPressed(page);
            }
            return success;
        }
        #endregion Base_AddWizard members
    }
}
