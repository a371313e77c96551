/*
 * Runs a wizard that adds an N5101A-based hardware system and shapes its pages to fit the system
 * passed to the constructor. The constructor removes the pages that do not apply to that system's
 * runtime type and sets page titles and default addresses. As the user moves through the wizard,
 * DoPageChanged starts detection on each page using the card or instrument chosen on earlier
 * pages. DoPageChangingNextButtonPressed can stop the wizard on the memory page to run a flash
 * update. GetNewHwSystem then builds a new system of the matching class from the selections and
 * the detected DRAM size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class N5101A_HwSystem_AddWizard : Base_AddWizard
    {
        #region Wizard Tab Pages

        private N5101AResourceSelection n5101AResourceSelection;
        private TabPage n5101ASelectionTabPage;
        private TabPage n5102ASelectionTabPage;
        private VisaResourceSelection visaResourceSelection;
        private TabPage visaSelectionTabPage;
        private TabPage visaDetectionTabPage;
        private VisaResourceDetection visaResourceDetection;
        private N5102AResourceDetection n5102AResourceDetection;
        private N5101AMemoryDetection n5101AMemoryDetection;
        private TabPage n5101AMemoryTabPage;

        #endregion Wizard Tab Pages

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The system given to the constructor; it is only tested for its runtime type, which
        /// decides both the page set and the class GetNewHwSystem creates.
        /// </summary>
        private Base_HwSystem m_hwSystem = null;

        /// <summary>
        /// VISA systems lose the N5102A page, and their name comes from VisaResourceDescription.
        /// Source systems get SetDefaultGPIB(0, 19, 0) and 8960 systems get SetDefaultGPIB(0, 14,
        /// 0). N5102A systems lose both VISA pages and keep an empty systemName. Any other type
        /// keeps every page.
        /// </summary>
        public N5101A_HwSystem_AddWizard(N5101A_HwSystem hwSystem)
        {
            string systemName = "";

            InitializeComponent();

            m_hwSystem = hwSystem;

            if (hwSystem is N5101A_Visa_HwSystem)
            {
                systemName = (hwSystem as N5101A_Visa_HwSystem).VisaResourceDescription;
                tabControl.TabPages.Remove(this.n5102ASelectionTabPage);

                if (hwSystem is N5101A_Source_HwSystem)
                {
                    visaResourceSelection.SetDefaultGPIB(0, 19, 0);
                }
                else if (hwSystem is N5101A_8960_HwSystem)
                {
                    visaResourceSelection.SetDefaultGPIB(0, 14, 0);
                }
            }
            else if (hwSystem is N5101A_N5102A_HwSystem)
            {
                tabControl.TabPages.Remove(this.visaSelectionTabPage);
                tabControl.TabPages.Remove(this.visaDetectionTabPage);
            }

            // These lines replace the designer titles for every system type, including N5102A
            // systems whose VISA pages were already removed above.
            visaSelectionTabPage.Text = "Select an " + systemName;
            visaDetectionTabPage.Text = "Test I/O connection for " + systemName;

            visaResourceSelection.SetDisplayedResourceDescription(systemName);
            visaResourceDetection.SetDisplayedResourceDescription(systemName);

            // Runs only after the type-specific pages have been removed, so it works on the final
            // page set.
            MoveBaseTabPagesToLast();
        }

        protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}

        #region Component Designer generated code
        /// <summary>
        /// Each SetChildIndex(…, 0) puts its page at the front, so the last call wins. The
        /// resulting tab order is systemNameTabPage, N5101A selection, memory, VISA selection, VISA
        /// detection, then N5102A, all ahead of any other pages.
        /// </summary>
        private void InitializeComponent()
        {
            this.visaSelectionTabPage = new System.Windows.Forms.TabPage();
            this.visaResourceSelection = new Agilent.BasebandStudio.HwSystem.VisaResourceSelection();
            this.n5101ASelectionTabPage = new System.Windows.Forms.TabPage();
            this.n5101AResourceSelection = new Agilent.BasebandStudio.HwSystem.N5101AResourceSelection();
            this.visaDetectionTabPage = new System.Windows.Forms.TabPage();
            this.visaResourceDetection = new Agilent.BasebandStudio.HwSystem.VisaResourceDetection();
            this.n5102ASelectionTabPage = new System.Windows.Forms.TabPage();
            this.n5102AResourceDetection = new Agilent.BasebandStudio.HwSystem.N5102AResourceDetection();
            this.n5101AMemoryTabPage = new System.Windows.Forms.TabPage();
            this.n5101AMemoryDetection = new Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection();
            this.tabControl.SuspendLayout();
            this.visaSelectionTabPage.SuspendLayout();
            this.n5101ASelectionTabPage.SuspendLayout();
            this.visaDetectionTabPage.SuspendLayout();
            this.n5102ASelectionTabPage.SuspendLayout();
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
            this.tabControl.Controls.Add(this.n5102ASelectionTabPage);
            this.tabControl.Name = "tabControl";
            this.tabControl.Controls.SetChildIndex(this.n5102ASelectionTabPage, 0);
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
            this.visaSelectionTabPage.Text = "Select an ESG/PSG/MXG Signal Generator";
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
            this.visaDetectionTabPage.Text = "Test I/O connection for ESG/PSG/MXG Signal Generator";
            // 
            // visaResourceDetection
            // 
            this.visaResourceDetection.Location = new System.Drawing.Point(14, 8);
            this.visaResourceDetection.Name = "visaResourceDetection";
            this.visaResourceDetection.Size = new System.Drawing.Size(436, 296);
            this.visaResourceDetection.TabIndex = 0;
            // 
            // n5102ASelectionTabPage
            // 
            this.n5102ASelectionTabPage.Controls.Add(this.n5102AResourceDetection);
            this.n5102ASelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.n5102ASelectionTabPage.Name = "n5102ASelectionTabPage";
            this.n5102ASelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.n5102ASelectionTabPage.TabIndex = 3;
            this.n5102ASelectionTabPage.Text = "Detecting an N5102A Signal Interface Module";
            // 
            // n5102AResourceDetection
            // 
            this.n5102AResourceDetection.Location = new System.Drawing.Point(14, 8);
            this.n5102AResourceDetection.Name = "n5102AResourceDetection";
            this.n5102AResourceDetection.Size = new System.Drawing.Size(436, 296);
            this.n5102AResourceDetection.TabIndex = 0;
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
            // N5101A_HwSystem_AddWizard
            // 
            this.Name = "N5101A_HwSystem_AddWizard";
            this.tabControl.ResumeLayout(false);
            this.visaSelectionTabPage.ResumeLayout(false);
            this.n5101ASelectionTabPage.ResumeLayout(false);
            this.visaDetectionTabPage.ResumeLayout(false);
            this.n5102ASelectionTabPage.ResumeLayout(false);
            this.n5101AMemoryTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Both selections are read for every type, but the N5102A system uses only the card. The
        /// ESG test sits inside the source branch, so an ESG system passes the source test and is
        /// then narrowed. If no type matches, the method returns null.
        /// </summary>
        public override Base_HwSystem GetNewHwSystem()
        {
            string systemName = GetSystemName();
            Base_HwSystem newHwSystem = null;

            N5101AResource n5101A = n5101AResourceSelection.GetN5101AResource();
            VisaDeviceResource visaResource = visaResourceSelection.GetVisaDeviceResource();

            if (m_hwSystem is N5101A_N5102A_HwSystem)
            {
                newHwSystem = new N5101A_N5102A_HwSystem(systemName, n5101A);
            }
            else if (m_hwSystem is N5101A_Source_HwSystem)
            {
                if (m_hwSystem is N5101A_SourceESG_HwSystem)
                {
                    newHwSystem = new N5101A_SourceESG_HwSystem(systemName, n5101A, visaResource);
                }
                else
                {
                    newHwSystem = new N5101A_Source_HwSystem(systemName, n5101A, visaResource);
                }
            }
            else if (m_hwSystem is N5101A_8960_HwSystem)
            {
                newHwSystem = new N5101A_8960_HwSystem(systemName, n5101A, visaResource);
            }

            // A null newHwSystem fails this test, so DRAM is only set on a system that was
            // actually created.
            if (newHwSystem is N5101A_HwSystem)
            {
                (newHwSystem as N5101A_HwSystem).DRAM = n5101AMemoryDetection.GetDramSize();
            }

            return newHwSystem;
        }

        /// <summary>
        /// Detection runs each time a page is shown, always with the current selections, so going
        /// back and changing a choice re-tests on the next visit.
        /// </summary>
        public override void DoPageChanged(TabPage page)
        {
            base.DoPageChanged(page);

            if (page == this.n5101ASelectionTabPage)
            {
                this.OnNextButtonEnable(n5101AResourceSelection.IsN5101ASelected());
                this.OnNextButtonSelect();
            }
            else if (page == this.visaDetectionTabPage)
            {
                visaResourceDetection.DetectVisaResource(visaResourceSelection.GetVisaDeviceResource());
            }
            else if (page == this.n5102ASelectionTabPage)
            {
                n5102AResourceDetection.DetectN5102A(n5101AResourceSelection.GetN5101AResource());
            }
            else if (page == this.n5101AMemoryTabPage)
            {
                n5101AMemoryDetection.TestForMemory(n5101AResourceSelection.GetN5101AResource());
            }
        }

        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool allowPageChange = true;

            // When the memory test reports a needed upgrade, the flash form opens and the dialog
            // result is set to Cancel whether the update succeeds or throws. Next is refused, so
            // the wizard ends here.
            if ((page == this.n5101AMemoryTabPage) && n5101AMemoryDetection.GetU1UpgradeNeeded())
            {
                try
                {
                    N5101A_HwSystem_UpdateFlashForm f = new N5101A_HwSystem_UpdateFlashForm(n5101AResourceSelection.GetN5101AResource());
                    f.ShowDialog();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.OnSetDialogResult(DialogResult.Cancel);
                allowPageChange = false;
            }
            else
            {
                allowPageChange = base.DoPageChangingNextButtonPressed(page);
            }

            return allowPageChange;
        }
    }
}
