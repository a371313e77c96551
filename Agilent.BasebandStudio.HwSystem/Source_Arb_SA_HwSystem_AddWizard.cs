/*
 * Builds an add-hardware wizard for a system made of a signal source plus an optional Tek arb,
 * N6030A arb and spectrum analyzer, all shaped by a template system passed to the constructor. The
 * constructor keeps only the page pairs for instruments the template has, then fills in titles,
 * display descriptions and address defaults. As the user moves between pages, DoPageChanged copies
 * the chosen resource from each selection page into an m_new* field and starts detection on the
 * matching test page. GetNewHwSystem then builds a fresh system of the template's runtime type
 * from the entered name and those fields, so it gives full results only after the detection pages
 * have been visited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BasebandStudio.Visa;

//-------------------------------------------------------------------
namespace Agilent.BasebandStudio.HwSystem
{
    //-------------------------------------------------------------------
    public class Source_Arb_SA_HwSystem_AddWizard : Base_AddWizard
    {
        /// <summary>
        /// Used twice: as the LAN default on the Tek arb selection page, and as the port forced
        /// onto any LAN address before that arb is tested.
        /// </summary>
        const int TEK_ARB_PORT = 4000;

        /// <summary>
        /// Protected, like sourceVisaResourceDetection and m_newSource, so derived wizards can
        /// reach the source selection, detection and result directly.
        /// </summary>
        protected VisaResourceSelection sourceVisaResourceSelection;
        private VisaResourceSelection saVisaResourceSelection;
        /// <summary>
        /// Each instrument has a selection page followed by a test page. InitializeComponent adds
        /// all eight, and the constructor removes the pairs the template does not need.
        /// </summary>
        private System.Windows.Forms.TabPage sourceSelectionTabPage;
        private System.Windows.Forms.TabPage saSelectionTabPage;
        private System.Windows.Forms.TabPage tekArbSelectionTabPage;
        private VisaResourceSelection tekArbVisaResourceSelection;
        private System.Windows.Forms.TabPage sourceDetectionTabPage;
        private System.Windows.Forms.TabPage tekArbDetectionTabPage;
        private System.Windows.Forms.TabPage saDetectionTabPage;
        protected VisaResourceDetection sourceVisaResourceDetection;
        private VisaResourceDetection tekArbVisaResourceDetection;
        private VisaResourceDetection saVisaResourceDetection;
        private System.Windows.Forms.TabPage qArbSelectionTabPage;
        private System.Windows.Forms.TabPage qArbDetectionTabPage;
        /// <summary>
        /// The N6030A pair uses its own control types, read through GetDeviceResource and
        /// DetectN6030aResource, not the VISA selection and detection controls.
        /// </summary>
        private N6030aResourceSelection n6030aResourceSelection1;
        private N6030aResourceDetection n6030aResourceDetection1;

        /// <summary> Required designer variable.  </summary>
        private IContainer components = null;

        /// <summary>
        /// Template system whose runtime type decides which pages stay and which system type
        /// GetNewHwSystem creates.
        /// </summary>
        private Source_Arb_SA_HwSystem m_hwSystem = null;

        /// <summary>
        /// Within this class the m_new* fields are assigned only in DoPageChanged, so each stays
        /// null until its test page has been shown.
        /// </summary>
        protected VisaDeviceResource m_newSource = null;
        private VisaDeviceResource m_newTekArb = null;
        private VisaDeviceResource m_newSa = null;
        /// <summary>
        /// Typed as N6030aResource, not VisaDeviceResource, to match the N6030A selection control.
        /// </summary>
        private N6030aResource m_newQArb = null;

        //------------------------------------------------------
        public Source_Arb_SA_HwSystem_AddWizard(Source_Arb_SA_HwSystem hwSystem)
        {
            // Must come first, because every control and tab page field used below is created here
            // and is null before this call.
            this.InitializeComponent();
            //---
            m_hwSystem = hwSystem;

            //--- Set Source defaults ---
            sourceVisaResourceSelection.SetDisplayedResourceDescription(hwSystem.SourceVisaResourceDescription);
            // The GPIB defaults differ per instrument: 19 here, 5 for both arbs, 18 for the
            // analyzer.
            sourceVisaResourceSelection.SetDefaultGPIB(0, 19, 0);
            // The title uses the detailed description, while both controls are given the shorter
            // SourceVisaResourceDescription.
            sourceSelectionTabPage.Text = "Select " + WriteAOrAn(hwSystem.SourceVisaResourceDetailedDescription) + " "
                + hwSystem.SourceVisaResourceDetailedDescription;
            // The detection control is told the same short description as its selection control,
            // so both pages name the instrument alike.
            sourceVisaResourceDetection.SetDisplayedResourceDescription(hwSystem.SourceVisaResourceDescription);
            sourceDetectionTabPage.Text = "Test I/O connection for " + hwSystem.SourceVisaResourceDetailedDescription;

            //--- Set TekArb defaults ---
            if (!hwSystem.HasTekArb)
            {
                // Without a Tek arb both of its pages go, so m_newTekArb is never set and stays
                // null.
                tabControl.TabPages.Remove(tekArbSelectionTabPage);
                tabControl.TabPages.Remove(tekArbDetectionTabPage);
            }
            else
            {
                // Each present instrument is set up in the same order: selection description,
                // address defaults, selection title, detection description, detection title.
                tekArbVisaResourceSelection.SetDisplayedResourceDescription(hwSystem.TekArbVisaResourceDescription);
                // Only the Tek arb gets a default port, because it is the only instrument whose
                // LAN address is later rebuilt on a fixed port.
                tekArbVisaResourceSelection.SetDefaultPort(TEK_ARB_PORT);
                tekArbVisaResourceSelection.SetDefaultGPIB(0, 5, 0);
                tekArbSelectionTabPage.Text = "Select " + WriteAOrAn(hwSystem.TekArbVisaResourceDescription) + " "
                    + hwSystem.TekArbVisaResourceDescription;
                tekArbVisaResourceDetection.SetDisplayedResourceDescription(hwSystem.TekArbVisaResourceDescription);
                tekArbDetectionTabPage.Text = "Test I/O connection for " + hwSystem.TekArbVisaResourceDescription;
            }

            //--- Set QArb defaults ---
            if (!hwSystem.HasQArb)
            {
                // Same rule for the N6030A arb: with no QArb its pages go and m_newQArb stays
                // null.
                tabControl.TabPages.Remove(qArbSelectionTabPage);
                tabControl.TabPages.Remove(qArbDetectionTabPage);
            }
            else
            {
                // The N6030A control takes its default through SetDefaultAddress, using the same
                // three numbers as the Tek arb GPIB default.
                n6030aResourceSelection1.SetDisplayedResourceDescription(hwSystem.QArbResourceDescription);
                n6030aResourceSelection1.SetDefaultAddress(0, 5, 0);
                qArbSelectionTabPage.Text = "Select " + WriteAOrAn(hwSystem.QArbResourceDescription) + " "
                    + hwSystem.QArbResourceDescription;
                n6030aResourceDetection1.SetDisplayedResourceDescription(hwSystem.QArbResourceDescription);
                qArbDetectionTabPage.Text = "Test I/O connection for " + hwSystem.QArbResourceDescription;
            }

            //--- Set SA defaults ---
            if (!hwSystem.HasSA)
            {
                // Same rule for the spectrum analyzer: m_newSa stays null when it has no pages.
                tabControl.TabPages.Remove(saSelectionTabPage);
                tabControl.TabPages.Remove(saDetectionTabPage);
            }
            else
            {
                saVisaResourceSelection.SetDisplayedResourceDescription(hwSystem.SAVisaResourceDescription);
                saVisaResourceSelection.SetDefaultGPIB(0, 18, 0);
                // Unlike the source page, this title is built from the short description. With a
                // description starting with "P", WriteAOrAn gives "a", so the title reads "Select
                // a " plus the description.
                saSelectionTabPage.Text = "Select " + WriteAOrAn(hwSystem.SAVisaResourceDescription) + " " + hwSystem.SAVisaResourceDescription;
                saVisaResourceDetection.SetDisplayedResourceDescription(hwSystem.SAVisaResourceDescription);
                saDetectionTabPage.Text = "Test I/O connection for " + hwSystem.SAVisaResourceDescription;
            }

            // The check is on runtime type, so the localhost hostname default also applies to any
            // system type derived from Source_N5106_HwSystem.
            if (m_hwSystem is Source_N5106_HwSystem)
            {
                sourceVisaResourceSelection.DefaultHostname = "localhost";
            }

            // Called after the optional pages are removed and the titles are set, so it acts on
            // the final page set.
            MoveBaseTabPagesToLast();


            // Runs after SetDefaultGPIB above, so the GPIB default is set even when GPIB selection
            // is then removed for this system.
            if (!m_hwSystem.SupportsGPIB)
            {
                // The method name is used as the control spells it.
                sourceVisaResourceSelection.RemoveGPIBSelcetion();
            }

        }//const


        //--------------------------------------------------
        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                // Disposed only if the designer code assigned a container, so a null components
                // field is skipped without error.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the base wizard can release its own
            // controls along the same path.
            base.Dispose( disposing );

        }//Dispose(disposing)

        #region Windows Form Designer generated code

        //----------------------------------------------------------------------
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sourceSelectionTabPage = new System.Windows.Forms.TabPage();
            this.sourceVisaResourceSelection = new VisaResourceSelection();
            this.saSelectionTabPage = new System.Windows.Forms.TabPage();
            this.saVisaResourceSelection = new VisaResourceSelection();
            this.tekArbSelectionTabPage = new System.Windows.Forms.TabPage();
            this.tekArbVisaResourceSelection = new VisaResourceSelection();
            this.sourceDetectionTabPage = new System.Windows.Forms.TabPage();
            this.sourceVisaResourceDetection = new VisaResourceDetection();
            this.tekArbDetectionTabPage = new System.Windows.Forms.TabPage();
            this.tekArbVisaResourceDetection = new VisaResourceDetection();
            this.saDetectionTabPage = new System.Windows.Forms.TabPage();
            this.saVisaResourceDetection = new VisaResourceDetection();
            this.qArbSelectionTabPage = new System.Windows.Forms.TabPage();
            this.n6030aResourceSelection1 = new Agilent.BasebandStudio.HwSystem.N6030aResourceSelection();
            this.qArbDetectionTabPage = new System.Windows.Forms.TabPage();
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
            this.sourceSelectionTabPage.Text = "Select an MXG/EXG/ESG/PSG Signal Generator";
            // 
            // sourceVisaResourceSelection
            // 
            this.sourceVisaResourceSelection.Location = new System.Drawing.Point(14, 8);
            this.sourceVisaResourceSelection.Name = "sourceVisaResourceSelection";
            this.sourceVisaResourceSelection.Size = new System.Drawing.Size(436, 296);
            this.sourceVisaResourceSelection.TabIndex = 0;
            this.sourceVisaResourceSelection.Load += new System.EventHandler(this.sourceVisaResourceSelection_Load);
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
            this.sourceDetectionTabPage.Text = "Test I/O connection for MXG/EXG/ESG/PSG Signal Generator";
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
            // n6030aResourceSelection1
            // 
            this.n6030aResourceSelection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.n6030aResourceSelection1.Location = new System.Drawing.Point(0, 0);
            this.n6030aResourceSelection1.Name = "n6030aResourceSelection1";
            this.n6030aResourceSelection1.Size = new System.Drawing.Size(454, 302);
            this.n6030aResourceSelection1.TabIndex = 0;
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
            // n6030aResourceDetection1
            // 
            this.n6030aResourceDetection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.n6030aResourceDetection1.Location = new System.Drawing.Point(0, 0);
            this.n6030aResourceDetection1.Name = "n6030aResourceDetection1";
            this.n6030aResourceDetection1.Size = new System.Drawing.Size(454, 302);
            this.n6030aResourceDetection1.TabIndex = 0;
            // 
            // Source_Arb_SA_HwSystem_AddWizard
            // 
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
        }//InitializeComponent()

        #endregion


        //----------------------------------------------------------------------
        private string WriteAOrAn(string followingWord)
        {
            // Goes by the first letter only, not by how the word is spoken. "ESG" gives "an",
            // "MXG" gives "a", and an empty string gives "a". A null argument throws
            // NullReferenceException.
            string article = "a";
            // The length check keeps the [0] index below from throwing on an empty string.
            if (followingWord.Length > 0)
            {
                // Lowercasing first lets uppercase acronyms such as "ESG" or "AWG" match the
                // lowercase vowel cases.
                switch (followingWord.ToLower()[0])
                {
                    case 'a':
                    case 'e':
                    case 'i':
                    case 'o':
                    case 'u':
                        { article = article + "n"; }
                        break;
                }
            }
            // Returns either "a" or "an"; the caller adds the spaces around it.
            return article;

        }//WriteAOrAn(followingWord)


        //----------------------------------------------------------------------
        public override Base_HwSystem GetNewHwSystem()
        {
            // Starts as null, and only the matching branch below replaces it.
            Base_HwSystem NewHwSystem = null;
            // Read once before the type chain, so every branch builds its new system under the
            // same name from the base wizard's name page.
            string systemName = GetSystemName();

            // The first matching type check wins. A subclass listed after one of its base types
            // would never be reached, so keep derived types above their bases.
            if (m_hwSystem is Source_IntArb_HwSystem)
            {
                // Internal-arb systems get the source alone, or the source and the analyzer in the
                // SA variant. No arb resource is passed because the constructor removed those
                // pages.
                NewHwSystem = new Source_IntArb_HwSystem(systemName, this.m_newSource);
            }
            else if (m_hwSystem is Source_IntArb_SA_HwSystem)
            {
                NewHwSystem = new Source_IntArb_SA_HwSystem(systemName, this.m_newSource, this.m_newSa);
            }
            else if (m_hwSystem is SourceExtIQ_TekArb_HwSystem)
            {
                // Tek arb systems take m_newTekArb, which for a LAN address already carries
                // TEK_ARB_PORT from DoPageChanged. The SA variant also takes m_newSa.
                NewHwSystem = new SourceExtIQ_TekArb_HwSystem(systemName, this.m_newSource, this.m_newTekArb);
            }
            else if (m_hwSystem is SourceExtIQ_TekArb_SA_HwSystem)
            {
                NewHwSystem = new SourceExtIQ_TekArb_SA_HwSystem(systemName, this.m_newSource, this.m_newTekArb, this.m_newSa);
            }
            else if (m_hwSystem is SourceWbIQ_TekArb_HwSystem)
            {
                NewHwSystem = new SourceWbIQ_TekArb_HwSystem(systemName, this.m_newSource, this.m_newTekArb);
            }
            else if (m_hwSystem is SourceWbIQ_TekArb_SA_HwSystem)
            {
                NewHwSystem = new SourceWbIQ_TekArb_SA_HwSystem(systemName, this.m_newSource, this.m_newTekArb, this.m_newSa);
            }
            else if (m_hwSystem is SourceExtIQ_QArb_HwSystem)
            {
                // The QArb branches follow the same pattern as the Tek arb ones, passing the
                // N6030A resource in place of the Tek arb resource.
                NewHwSystem = new SourceExtIQ_QArb_HwSystem(systemName, this.m_newSource, this.m_newQArb);
            }
            else if (m_hwSystem is SourceExtIQ_QArb_SA_HwSystem)
            {
                NewHwSystem = new SourceExtIQ_QArb_SA_HwSystem(systemName, this.m_newSource, this.m_newQArb, this.m_newSa);
            }
            else if (m_hwSystem is SourceWbIQ_QArb_HwSystem)
            {
                NewHwSystem = new SourceWbIQ_QArb_HwSystem(systemName, this.m_newSource, this.m_newQArb);
            }
            else if (m_hwSystem is SourceWbIQ_QArb_SA_HwSystem)
            {
                NewHwSystem = new SourceWbIQ_QArb_SA_HwSystem(systemName, this.m_newSource, this.m_newQArb, this.m_newSa);
            }
            else if (m_hwSystem is SourceDiffWbIQ_QArb_HwSystem)
            {
                NewHwSystem = new SourceDiffWbIQ_QArb_HwSystem(systemName, this.m_newSource, this.m_newQArb);
            }
            else if (m_hwSystem is SourceDiffWbIQ_QArb_SA_HwSystem)
            {
                NewHwSystem = new SourceDiffWbIQ_QArb_SA_HwSystem(systemName, this.m_newSource, this.m_newQArb, this.m_newSa);
            }
            else if (m_hwSystem is Source_N5106_HwSystem)
            {
                // From here on, every branch is a source-only system that takes just m_newSource.
                NewHwSystem = new Source_N5106_HwSystem(systemName, this.m_newSource);
            }
            else if (m_hwSystem is Source_E6607A_HwSystem)
            {
                NewHwSystem = new Source_E6607A_HwSystem(systemName, this.m_newSource);
            }
            else if (m_hwSystem is Source_E6640A_HwSystem)
            {
                NewHwSystem = new Source_E6640A_HwSystem(systemName, this.m_newSource);
            }
            else if (m_hwSystem is Source_M9420A_HwSystem)
            {
                NewHwSystem = new Source_M9420A_HwSystem(systemName, this.m_newSource);
            }
            else if (m_hwSystem is Source_E6650A_HwSystem)
            {
                NewHwSystem = new Source_E6650A_HwSystem(systemName, this.m_newSource);
            }

            else if (m_hwSystem is Source_M9381A_HwSystem)
            {
                NewHwSystem = new Source_M9381A_HwSystem(systemName, this.m_newSource);
            }

            else if (m_hwSystem is Source_M9381A_Live_HwSystem)
            {
                NewHwSystem = new Source_M9381A_Live_HwSystem(systemName, this.m_newSource);
            }

            else if (m_hwSystem is Source_NoLive_E6607A_HwSystem)
            {
                NewHwSystem = new Source_NoLive_E6607A_HwSystem(systemName, this.m_newSource);
            }

            else if (m_hwSystem is Source_NoLive_M8190A_HwSystem)
            {
                NewHwSystem = new Source_NoLive_M8190A_HwSystem(systemName, this.m_newSource);
            }

            else if (m_hwSystem is Source_M8190A_Live_HwSystem)
            {
                NewHwSystem = new Source_M8190A_Live_HwSystem(systemName, this.m_newSource);
            }

            // Stays null when m_hwSystem matches none of the types above. A resource field whose
            // detection page was never shown, or was removed, is passed on as null.
            return NewHwSystem;

        }//GetNewHwSystem()


        //----------------------------------------------------
        public override void DoPageChanged(TabPage page)
        {
            // The base handling runs first, so its page logic sees the page before any detection
            // starts here.
            base.DoPageChanged(page);

            // The page is compared by reference with this wizard's own page fields, so pages from
            // the base wizard fall through every branch and need no detection here.
            if (page == sourceDetectionTabPage)
            {
                // Each detection page re-reads its selection page whenever it is shown. The m_new*
                // fields therefore hold the last resource tested, and GetNewHwSystem builds from
                // those values.
                m_newSource = sourceVisaResourceSelection.GetVisaDeviceResource();
                sourceVisaResourceDetection.DetectVisaResource(m_newSource);
            }
            else if (page == tekArbDetectionTabPage)
            {
                m_newTekArb = this.tekArbVisaResourceSelection.GetVisaDeviceResource();
                // The address string decides the path. A GPIB or other non-LAN address skips the
                // port rewrite.
                if (VisaServices.IsLanVisaResource(m_newTekArb.Address.VisaResourceName))
                {
                    string newHostName; int localPort;
                    // Splits the LAN resource string into its host name and port through the two
                    // out parameters.
                    VisaServices.GetLanConnectionInfo(m_newTekArb.Address.VisaResourceName, out newHostName, out localPort);
                    // Only the host name of a LAN address is kept. The parsed port is discarded
                    // and the resource is rebuilt on TEK_ARB_PORT, so a port typed by the user
                    // never reaches detection. Non-LAN addresses pass through unchanged.
                    m_newTekArb = new VisaDeviceResource(VisaServices.CreateLanVisaResourceString(newHostName, TEK_ARB_PORT));
                }
                // Detection always runs on the rewritten resource, so a failed LAN test here means
                // TEK_ARB_PORT was unreachable, whatever port the selection page showed.
                this.tekArbVisaResourceDetection.DetectVisaResource(m_newTekArb);
            }
            else if (page == qArbDetectionTabPage)
            {
                // The QArb path takes the resource through the N6030A control's own getter and has
                // no LAN port rewrite.
                m_newQArb = this.n6030aResourceSelection1.GetDeviceResource();
                this.n6030aResourceDetection1.DetectN6030aResource(m_newQArb);
            }
            else if (page == saDetectionTabPage)
            {
                // Same sequence as the source page: the analyzer field is replaced on every visit,
                // then detection runs on the new value.
                this.m_newSa = this.saVisaResourceSelection.GetVisaDeviceResource();
                this.saVisaResourceDetection.DetectVisaResource(this.m_newSa);
            }

        }//DoPageChanged(page)


        //----------------------------------------------------
        private void sourceVisaResourceSelection_Load(object sender, EventArgs e)
        {

        }

    }//class
}
