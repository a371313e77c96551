/*
 * Runs a tabbed wizard that collects two N5101A PCI cards, a VISA instrument, and for N5102A
 * systems the N5102A check and digital input signal attributes, then builds a new dual-card
 * hardware system of the same concrete type as the one it was given. The constructor picks and
 * orders the tabs from that system's type. DoPageChanged runs the selection, memory and I/O checks
 * as each page appears, and DoPageChangingNextButtonPressed stops on a memory page when a flash
 * upgrade is needed. GetNewHwSystem reads every control to build the result.
 * DualN5101A_HwSystem_PropertyBag reads the same resources back out of an existing system and
 * exposes them as grouped display properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.IOConfig;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
    /// <summary>
    /// Summary description for DualN5101A_HwSystem_AddWizard.
    /// </summary>
    public class DualN5101A_HwSystem_AddWizard : Base_AddWizard
    {
        /// <summary>
        /// Each card has its own pair of controls: this selection control and n5101AMemoryDetection
        /// for the first card, and the "second" fields below for the second card.
        /// </summary>
        private N5101AResourceSelection n5101AResourceSelection;
        private System.Windows.Forms.TabPage n5101ASelectionTabPage;
        private System.Windows.Forms.TabPage n5102ADetectionTabPage;
        private VisaResourceSelection visaResourceSelection;
        private System.Windows.Forms.TabPage visaSelectionTabPage;
        private System.Windows.Forms.TabPage visaDetectionTabPage;
        private VisaResourceDetection visaResourceDetection;
        private N5102AResourceDetection n5102AResourceDetection;
        private Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection n5101AMemoryDetection;
        private System.Windows.Forms.TabPage n5101AMemoryTabPage;
        private System.Windows.Forms.TabPage secondN5101ASelectionTabPage;
        private System.Windows.Forms.TabPage secondN5101AMemoryTabPage;
        private N5101AResourceSelection secondN5101AResourceSelection;
        private Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection secondN5101AMemoryDetection;
        private System.Windows.Forms.TabPage digitalInputSignalAttributesTabPage;
        private DigitalInputSignalAttributesUserControl digitalInputSignalAttributesUserControl;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Template system passed to the constructor. Its concrete type decides which tabs are
        /// shown and which system type GetNewHwSystem builds. It is never used as the result.
        /// </summary>
        private Base_HwSystem m_hwSystem = null;

		/// <summary>
		/// skipDramDetection removes both memory-check pages. Every other tab decision depends only
		/// on the runtime type of hwSystem.
		/// </summary>
		public DualN5101A_HwSystem_AddWizard(DualN5101A_HwSystem hwSystem, bool skipDramDetection)
		{
			if (hwSystem == null) 
				throw new ArgumentNullException("hwSystem");
			
			m_hwSystem = hwSystem;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            //Remove Tabs not supported from base class.
            tabControl.TabPages.Clear();
            
            // The order of these calls is the page order: first card and its memory, second card
            // and its memory, instrument selection and I/O test, N5102A check, digital input
            // attributes, then the system name. The designer's SetChildIndex order is discarded by
            // the Clear above.
            tabControl.TabPages.Add(this.n5101ASelectionTabPage);
            tabControl.TabPages.Add(this.n5101AMemoryTabPage);
            tabControl.TabPages.Add(this.secondN5101ASelectionTabPage);
            tabControl.TabPages.Add(this.secondN5101AMemoryTabPage);
            tabControl.TabPages.Add(this.visaSelectionTabPage);
            tabControl.TabPages.Add(this.visaDetectionTabPage);
            tabControl.TabPages.Add(this.n5102ADetectionTabPage);
            tabControl.TabPages.Add(this.digitalInputSignalAttributesTabPage);
            tabControl.TabPages.Add(this.systemNameTabPage);

            // With the memory pages gone, TestForMemory is never called from this class.
            // GetNewHwSystem still reads GetDramSize from both memory controls.
            if (skipDramDetection)
            {
                tabControl.TabPages.Remove(this.n5101AMemoryTabPage);
                tabControl.TabPages.Remove(this.secondN5101AMemoryTabPage);
            }

            // This stays empty unless the system is a DualN5101A_Visa_HwSystem. It is spliced into
            // the page labels at the end of the constructor.
            String visaResourceDescription = "";

            if (hwSystem is DualN5101A_Visa_HwSystem)
            {
                DualN5101A_Visa_HwSystem dual5101AVisaHwSystem = hwSystem as DualN5101A_Visa_HwSystem;
                visaResourceDescription = dual5101AVisaHwSystem.VisaResourceDescription;
            }

            if (hwSystem is DualN5101A_SigGen_HwSystem)
            {
                // Presets the default GPIB address shown on the instrument selection page for
                // signal-generator systems.
                visaResourceSelection.SetDefaultGPIB(0, 19, 0);
            }

            if (hwSystem is DualN5101A_SigGen_N5102A_HwSystem)
            {
                // The second card is the one wired to the N5102A, which is why DoPageChanged
                // passes the second card to DetectN5102A.
                secondN5101ASelectionTabPage.Text += "  Connected to the N5102A Digital Signal Interface Module.";

                // Digital output systems do not need input attributes. Digital input systems
                // preload the control with the template's attributes. Any other N5102A system
                // keeps the tab without presetting it.
                if (hwSystem is DigitalOutput_SigGen_HwSystem)
                {
                    //remove digital input signal attributes
                    tabControl.TabPages.Remove(this.digitalInputSignalAttributesTabPage);
                }
                else if (hwSystem is DigitalInput_SigGen_HwSystem)
                {
                    DigitalInput_SigGen_HwSystem digInputHwSystem = (DigitalInput_SigGen_HwSystem)hwSystem;
                    digitalInputSignalAttributesUserControl.SignalAttributes = digInputHwSystem.SignalAttributes;
                }
            }
            else
            {
                //Remove N5102A tab
                tabControl.TabPages.Remove(n5102ADetectionTabPage);

                //Remove Digital Input Signal Attributes
                tabControl.TabPages.Remove(this.digitalInputSignalAttributesTabPage);
            }
            
            //Setup Labels
            n5101ASelectionTabPage.Text += "  This is the card connected to the " + visaResourceDescription + ".";
            // These labels are replaced outright with "=", while the first card's label above is
            // appended to with "+=".
            visaSelectionTabPage.Text = "Select an " + visaResourceDescription + ".  This is connected to the first N5101A PCI card.";
            visaDetectionTabPage.Text = "Test I/O connection for " + visaResourceDescription + ".";
            visaResourceSelection.SetDisplayedResourceDescription(visaResourceDescription);
            visaResourceDetection.SetDisplayedResourceDescription(visaResourceDescription);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not from a
			// finalizer. The base class always gets the call.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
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
            this.n5102ADetectionTabPage = new System.Windows.Forms.TabPage();
            this.n5102AResourceDetection = new Agilent.BasebandStudio.HwSystem.N5102AResourceDetection();
            this.n5101AMemoryTabPage = new System.Windows.Forms.TabPage();
            this.n5101AMemoryDetection = new Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection();
            this.secondN5101ASelectionTabPage = new System.Windows.Forms.TabPage();
            this.secondN5101AResourceSelection = new Agilent.BasebandStudio.HwSystem.N5101AResourceSelection();
            this.secondN5101AMemoryTabPage = new System.Windows.Forms.TabPage();
            this.secondN5101AMemoryDetection = new Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection();
            this.digitalInputSignalAttributesTabPage = new System.Windows.Forms.TabPage();
            this.digitalInputSignalAttributesUserControl = new DigitalInputSignalAttributesUserControl();
            this.tabControl.SuspendLayout();
            this.visaSelectionTabPage.SuspendLayout();
            this.n5101ASelectionTabPage.SuspendLayout();
            this.visaDetectionTabPage.SuspendLayout();
            this.n5102ADetectionTabPage.SuspendLayout();
            this.n5101AMemoryTabPage.SuspendLayout();
            this.secondN5101ASelectionTabPage.SuspendLayout();
            this.secondN5101AMemoryTabPage.SuspendLayout();
            this.digitalInputSignalAttributesTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // systemNameTabPage
            // 
            this.systemNameTabPage.Name = "systemNameTabPage";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.n5101AMemoryTabPage);
            this.tabControl.Controls.Add(this.secondN5101AMemoryTabPage);
            this.tabControl.Controls.Add(this.visaDetectionTabPage);
            this.tabControl.Controls.Add(this.n5102ADetectionTabPage);
            this.tabControl.Controls.Add(this.digitalInputSignalAttributesTabPage);
            this.tabControl.Controls.Add(this.n5101ASelectionTabPage);
            this.tabControl.Controls.Add(this.visaSelectionTabPage);
            this.tabControl.Controls.Add(this.secondN5101ASelectionTabPage);
            this.tabControl.Name = "tabControl";
            this.tabControl.Controls.SetChildIndex(this.secondN5101ASelectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.visaSelectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101ASelectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.digitalInputSignalAttributesTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.n5102ADetectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.visaDetectionTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.secondN5101AMemoryTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101AMemoryTabPage, 0);
            this.tabControl.Controls.SetChildIndex(this.systemNameTabPage, 0);
            // 
            // visaSelectionTabPage
            // 
            this.visaSelectionTabPage.Controls.Add(this.visaResourceSelection);
            this.visaSelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.visaSelectionTabPage.Name = "visaSelectionTabPage";
            this.visaSelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.visaSelectionTabPage.TabIndex = 0;
            this.visaSelectionTabPage.Text = "Select an ESG/PSG Signal Generator.";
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
            this.n5101ASelectionTabPage.Text = "Select the first N5101A PCI card.";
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
            this.visaDetectionTabPage.Text = "Test I/O connection for ESG/PSG Signal Generator.";
            // 
            // visaResourceDetection
            // 
            this.visaResourceDetection.Location = new System.Drawing.Point(14, 8);
            this.visaResourceDetection.Name = "visaResourceDetection";
            this.visaResourceDetection.Size = new System.Drawing.Size(436, 296);
            this.visaResourceDetection.TabIndex = 0;
            // 
            // n5102ADetectionTabPage
            // 
            this.n5102ADetectionTabPage.Controls.Add(this.n5102AResourceDetection);
            this.n5102ADetectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.n5102ADetectionTabPage.Name = "n5102ADetectionTabPage";
            this.n5102ADetectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.n5102ADetectionTabPage.TabIndex = 3;
            this.n5102ADetectionTabPage.Text = "Detecting an N5102A Signal Interface Module";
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
            this.n5101AMemoryTabPage.Text = "Checking memory configuration on the first N5101A PCI card.";
            // 
            // n5101AMemoryDetection
            // 
            this.n5101AMemoryDetection.Location = new System.Drawing.Point(14, 8);
            this.n5101AMemoryDetection.Name = "n5101AMemoryDetection";
            this.n5101AMemoryDetection.Size = new System.Drawing.Size(436, 296);
            this.n5101AMemoryDetection.TabIndex = 0;
            // 
            // secondN5101ASelectionTabPage
            // 
            this.secondN5101ASelectionTabPage.Controls.Add(this.secondN5101AResourceSelection);
            this.secondN5101ASelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this.secondN5101ASelectionTabPage.Name = "secondN5101ASelectionTabPage";
            this.secondN5101ASelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this.secondN5101ASelectionTabPage.TabIndex = 5;
            this.secondN5101ASelectionTabPage.Text = "Select the second N5101A PCI card.";
            // 
            // secondN5101AResourceSelection
            // 
            this.secondN5101AResourceSelection.Location = new System.Drawing.Point(9, 3);
            this.secondN5101AResourceSelection.Name = "secondN5101AResourceSelection";
            this.secondN5101AResourceSelection.Size = new System.Drawing.Size(436, 296);
            this.secondN5101AResourceSelection.TabIndex = 1;
            // 
            // secondN5101AMemoryTabPage
            // 
            this.secondN5101AMemoryTabPage.Controls.Add(this.secondN5101AMemoryDetection);
            this.secondN5101AMemoryTabPage.Location = new System.Drawing.Point(4, 22);
            this.secondN5101AMemoryTabPage.Name = "secondN5101AMemoryTabPage";
            this.secondN5101AMemoryTabPage.Size = new System.Drawing.Size(454, 302);
            this.secondN5101AMemoryTabPage.TabIndex = 6;
            this.secondN5101AMemoryTabPage.Text = "Checking memory configuration on the second N5101A PCI card.";
            // 
            // secondN5101AMemoryDetection
            // 
            this.secondN5101AMemoryDetection.Location = new System.Drawing.Point(9, 3);
            this.secondN5101AMemoryDetection.Name = "secondN5101AMemoryDetection";
            this.secondN5101AMemoryDetection.Size = new System.Drawing.Size(436, 296);
            this.secondN5101AMemoryDetection.TabIndex = 1;
            // 
            // digitalInputSignalAttributesTabPage
            // 
            this.digitalInputSignalAttributesTabPage.Controls.Add(this.digitalInputSignalAttributesUserControl);
            this.digitalInputSignalAttributesTabPage.Location = new System.Drawing.Point(4, 22);
            this.digitalInputSignalAttributesTabPage.Name = "digitalInputSignalAttributesTabPage";
            this.digitalInputSignalAttributesTabPage.Size = new System.Drawing.Size(454, 302);
            this.digitalInputSignalAttributesTabPage.TabIndex = 8;
            this.digitalInputSignalAttributesTabPage.Text = "Enter N5102 Digital Input Signal Attributes";
            // 
            // digitalInputSignalAttributesUserControl
            // 
            this.digitalInputSignalAttributesUserControl.HwSystem = null;
            this.digitalInputSignalAttributesUserControl.Location = new System.Drawing.Point(2, 1);
            this.digitalInputSignalAttributesUserControl.Name = "digitalInputSignalAttributesUserControl";
            this.digitalInputSignalAttributesUserControl.SignalAttributes = null;
            this.digitalInputSignalAttributesUserControl.Size = new System.Drawing.Size(450, 300);
            this.digitalInputSignalAttributesUserControl.TabIndex = 0;
            // 
            // DualN5101A_HwSystem_AddWizard
            // 
            this.Name = "DualN5101A_HwSystem_AddWizard";
            this.tabControl.ResumeLayout(false);
            this.visaSelectionTabPage.ResumeLayout(false);
            this.n5101ASelectionTabPage.ResumeLayout(false);
            this.visaDetectionTabPage.ResumeLayout(false);
            this.n5102ADetectionTabPage.ResumeLayout(false);
            this.n5101AMemoryTabPage.ResumeLayout(false);
            this.secondN5101ASelectionTabPage.ResumeLayout(false);
            this.secondN5101AMemoryTabPage.ResumeLayout(false);
            this.digitalInputSignalAttributesTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region public methods
        
        /// <summary>
        /// Explicitly define abstract method so that
        /// it is overrideable.
        /// </summary>
        public override Base_HwSystem GetNewHwSystem()
        {
            // Reads the name and all three resources from the controls as they stand now. This
            // method is also called from DoPageChanged before the name page has been visited.
            string systemName = GetSystemName();

            DualN5101A_HwSystem newHwSystem = null;
            
            N5101AResource n5101AResource = n5101AResourceSelection.GetN5101AResource();
            N5101AResource secondN5101AResource = secondN5101AResourceSelection.GetN5101AResource();
            VisaDeviceResource visaResource = visaResourceSelection.GetVisaDeviceResource();

            // The type test is an exact match on GetType, not "is". Only these three concrete
            // types are handled here.
            if (m_hwSystem.GetType().Equals(typeof(DualN5101A_SigGen_HwSystem)))
            {
                newHwSystem = new DualN5101A_SigGen_HwSystem(systemName, n5101AResource, secondN5101AResource, visaResource);
            }
            else if (m_hwSystem.GetType().Equals(typeof(DigitalInput_SigGen_HwSystem)))
            {
                // The attributes are copied after construction rather than passed in; the comment
                // below gives the reason.
                DigitalInput_SigGen_HwSystem digInputHwSystem = new DigitalInput_SigGen_HwSystem(
                    systemName, n5101AResource, secondN5101AResource, visaResource);

                //copy digitalInputSignalAttributesUserControl.SignalAttributes since
                //setting the N5102 Control change the DataDirection to Output.
                digInputHwSystem.SignalAttributes.CopyFrom(
                    digitalInputSignalAttributesUserControl.SignalAttributes);

                newHwSystem = digInputHwSystem;
            }
            else if (m_hwSystem.GetType().Equals(typeof(DigitalOutput_SigGen_HwSystem)))
            {
                newHwSystem = new DigitalOutput_SigGen_HwSystem(systemName, n5101AResource, secondN5101AResource, visaResource);
            }

            //Get DRAM configuration
            newHwSystem.DRAM = n5101AMemoryDetection.GetDramSize();
            // Both DRAM sizes come from the memory-detection controls, even when those pages were
            // removed by skipDramDetection.
            newHwSystem.SecondN5101ADramSize = secondN5101AMemoryDetection.GetDramSize();

            return newHwSystem;
        }

        /// <summary>
        /// This override has an empty body and does not call the base OnLoad, so whatever the base
        /// class does on load is skipped.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
        }

        /// <summary>
        /// The base handling runs first. Each page then triggers its own check using selections
        /// made on earlier pages, so the tab order set in the constructor is what makes those
        /// selections available.
        /// </summary>
        public override void DoPageChanged(TabPage page)
        {
            base.DoPageChanged(page);

            if (page == n5101ASelectionTabPage)
            {
                n5101AResourceSelection.Focus();
                // Next is enabled only once a card is chosen. Later pages call GetN5101AResource
                // on this control and rely on that choice.
                this.OnNextButtonEnable(n5101AResourceSelection.IsN5101ASelected());
                this.OnNextButtonSelect();
            }
            else if (page == n5101AMemoryTabPage)
            {
                n5101AMemoryDetection.TestForMemory(this.n5101AResourceSelection.GetN5101AResource());
            }
            else if (page == secondN5101ASelectionTabPage)
            {
                // The list is rebuilt on every visit: every discovered card is unhidden, then the
                // current first card is hidden. For example, with cards A, B and C, choosing A
                // hides A; going back and choosing B unhides A, B and C and hides only B, so A
                // does not stay hidden.
                N5101AResource firstN5101A = n5101AResourceSelection.GetN5101AResource();
                //Unhide all from the list.
                ResourceList resources = N5101AExplorer.Discover();
                foreach (N5101AResource n5101AResource in resources)
                    secondN5101AResourceSelection.UnhideN5101AFromList(n5101AResource.Name);
                //hide the first N5101A from the list.
                secondN5101AResourceSelection.HideN5101AFromList(firstN5101A.Name);

                this.OnNextButtonEnable(secondN5101AResourceSelection.IsN5101ASelected());
                this.OnNextButtonSelect();
            }
            else if (page == secondN5101AMemoryTabPage)
            {
                //test memory configuration of the second N5101A.
                secondN5101AMemoryDetection.TestForMemory(this.secondN5101AResourceSelection.GetN5101AResource());
            }
            else if (page == visaDetectionTabPage)
            {
                // Tests the instrument chosen on the selection page, which is the previous tab.
                visaResourceDetection.DetectVisaResource(this.visaResourceSelection.GetVisaDeviceResource());
            }
            else if (page == n5102ADetectionTabPage)
            {
                //pass in the 2nd N5101A since that is the one connected to the N5102A.
                n5102AResourceDetection.DetectN5102A(this.secondN5101AResourceSelection.GetN5101AResource());
            }
            else if (page == digitalInputSignalAttributesTabPage)
            {
                // Measure MBO runs on the system of the cards and generator chosen on the pages
                // before; the system this wizard was given has none.
                digitalInputSignalAttributesUserControl.HwSystem = (DigitalInput_SigGen_HwSystem)GetNewHwSystem();
            }
        }

        /// <summary>
        /// Returns whether the wizard may leave the page. On either memory page, when the detected
        /// configuration needs a U1 upgrade, the flash update runs instead of advancing.
        /// </summary>
        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool ok = true;

            if ((page == n5101AMemoryTabPage) 
                && n5101AMemoryDetection.GetU1UpgradeNeeded())
            {
                // The flash dialog runs modally for the card that was just tested. Any exception
                // from building or showing it is reported in a message box rather than passed on.
                try
                {
                    N5101A_HwSystem_UpdateFlashForm updateForm =
                        new N5101A_HwSystem_UpdateFlashForm(n5101AResourceSelection.GetN5101AResource());
                    updateForm.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The Retry result is set and false is returned whether the update succeeded or
                // threw. In this case the base check is never consulted.
                this.OnSetDialogResult(DialogResult.Retry);
                
                ok = false;
            }
            else if ((page == secondN5101AMemoryTabPage)
                && secondN5101AMemoryDetection.GetU1UpgradeNeeded())
            {
                try
                {
                    N5101A_HwSystem_UpdateFlashForm updateForm =
                        new N5101A_HwSystem_UpdateFlashForm(secondN5101AResourceSelection.GetN5101AResource());
                    updateForm.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                this.OnSetDialogResult(DialogResult.Retry);
                
                ok = false;
            }
            else
            {
                // Every other page, and a memory page with no upgrade needed, falls back to the
                // base validation.
                ok = base.DoPageChangingNextButtonPressed(page);	
            }

            return ok;
        }
		#endregion
    }

	
    /// <summary>
    /// Property bag for displaying a dual-card system. Initialize caches the cards and instrument,
    /// AddHwSystemProperties declares grouped properties, and the value getters answer them by
    /// group.
    /// </summary>
    internal class DualN5101A_HwSystem_PropertyBag : HwSystemPropertyBag
    {
        private N5101AResource n5101A = null;
        private N5101AResource secondN5101A = null;
        private VisaDeviceResource visaResource = null;
        /// <summary>
        /// Remains empty for systems without a VISA instrument. It is also the group key that
        /// GetHwSystemPropertyValue matches VISA properties against.
        /// </summary>
        private string visaResourceDescription = "";
        
        public DualN5101A_HwSystem_PropertyBag(DualN5101A_HwSystem hwSystem, bool showConnectionOnly)
            :base(hwSystem,showConnectionOnly)
            
        {
            // Initialize reads m_hwSystem, so it runs here, after the base constructor has
            // completed.
            Initialize();
        }

        /// <summary>
        /// This method reads the N5101A details from
        /// the DualN5101A_HwSystem object 
        /// </summary>
        protected override void Initialize()
        {
            // For a system that is not a DualN5101A_HwSystem, all four fields keep their null or
            // empty defaults.
            DualN5101A_HwSystem dualN5101AHwSystem = m_hwSystem as DualN5101A_HwSystem;

            if (dualN5101AHwSystem != null)
            {
                n5101A = dualN5101AHwSystem.N5101A;
                secondN5101A = dualN5101AHwSystem.SecondN5101A;

                DualN5101A_Visa_HwSystem dualN5101AVisaHwSystem = dualN5101AHwSystem as DualN5101A_Visa_HwSystem;
      
                if (dualN5101AVisaHwSystem != null)
                {
                    visaResource = dualN5101AVisaHwSystem.VisaResource;
                    visaResourceDescription = dualN5101AVisaHwSystem.VisaResourceDescription;
                }
            }
        }

        /// <summary>
        /// This overrideable methods allows access 
        /// to the HwSystemPropertyBag's Properties
        /// variable.
        /// </summary>
        protected override void AddHwSystemProperties()
        {
            // Groups 2 to 5 are numbered in display order. Group 4 is added only for VISA systems,
            // and AddN5102AProperties returns early for non-N5102A systems, so some numbers can be
            // missing.
            AddFirstN5101AProperties(2);     //group number 2
            AddSecondN5101AProperties(3);    //group number 3

            //4. <visa 488/scpi/gpib device/etc> Details
            if (m_hwSystem is DualN5101A_Visa_HwSystem)
                AddVisaDeviceProperties(4, visaResourceDescription);
            
            AddN5102AProperties(5);          //group number 5
        }


        /// <summary>
        /// In connection-only mode every property shares m_connectionHeader, so names get the
        /// "First N5101A " prefix to tell them apart. Otherwise groupNumber 2 gives the header "2.
        /// First N5101A Details" and bare names.
        /// </summary>
        private void AddFirstN5101AProperties(int groupNumber)
        {
            //add Properties
            String headerName = 
                this.ShowConnectionOnly ? this.m_connectionHeader : groupNumber + ". First N5101A Details";
            String prefix = this.ShowConnectionOnly ? "First N5101A " : "";

            if (m_hwSystem is DualN5101A_Visa_HwSystem) 
            {
                DualN5101A_Visa_HwSystem dualN5101AVisaHwSystem = 
                    (DualN5101A_Visa_HwSystem)m_hwSystem;

                 //if not showing connection only, then append N5101A/euqipment connect to string.
                 if (!this.ShowConnectionOnly)
                    headerName = headerName + " (connected to " + dualN5101AVisaHwSystem.VisaResourceDescription + ")";
            }

            // Name is always listed. Description, bar code and DRAM are listed only in the full
            // view.
            Properties.Add(new PropertySpec(prefix + "Name",typeof(string),headerName));

            if (!this.ShowConnectionOnly)
            {
                Properties.Add(new PropertySpec(prefix + "Description",typeof(string),headerName));
                Properties.Add(new PropertySpec(prefix + "PCI Card Bar Code",typeof(string),headerName));
                Properties.Add(new PropertySpec(prefix + "DRAM",typeof(string),headerName));
            }
        }

        /// <summary>
        /// Same layout as the first card, but under the "Second N5101A " prefix or the "3. Second
        /// N5101A Details" header, with no instrument suffix.
        /// </summary>
        private void AddSecondN5101AProperties(int groupNumber)
        {
            String headerName = 
                this.ShowConnectionOnly ? this.m_connectionHeader : groupNumber + ". Second N5101A Details";
            String prefix = this.ShowConnectionOnly ? "Second N5101A " : "";

            Properties.Add(new PropertySpec(prefix + "Name",typeof(string),headerName));

            if (!this.ShowConnectionOnly)
            {
                Properties.Add(new PropertySpec(prefix + "Description",typeof(string),headerName));
                Properties.Add(new PropertySpec(prefix + "PCI Card Bar Code",typeof(string),headerName));
                Properties.Add(new PropertySpec(prefix + "DRAM",typeof(string),headerName));
            }
        }

        /// <summary>
        /// Adds only the Data Direction property, and only for N5102A systems.
        /// </summary>
        private void AddN5102AProperties(int groupNumber)
        {
            DualN5101A_SigGen_N5102A_HwSystem hwSystem = m_hwSystem as DualN5101A_SigGen_N5102A_HwSystem;

            if (hwSystem == null)
                return;	//don't add the properties.

            String headerName = 
                this.ShowConnectionOnly ? this.m_connectionHeader : groupNumber + ". N5102A Details";
            String prefix = this.ShowConnectionOnly ? "N5102A " : "";

            Properties.Add(new PropertySpec(prefix + "Data Direction",typeof(string),headerName));
        }
        /// <summary>
        /// Dispatches on the property's group: first card, second card, instrument, then N5102A.
        /// Anything unmatched stays "N/A".
        /// </summary>
        protected override String GetHwSystemPropertyValue(PropertySpec property)
        {
            String propValue = "N/A";

            DualN5101A_HwSystem dualN5101AHwSystem 
                = m_hwSystem as DualN5101A_HwSystem;

            if (IsPropertyOfType(property,"First N5101A"))
            {
                propValue = GetN5101APropertyValue(property.Name,n5101A);

                // When the generic card lookup has no DRAM value, it is taken from the DRAM size
                // stored on the system and converted to text.
                if ((propValue == "N/A") && (property.Name == "DRAM"))
                {
                    DramSize dramSize = (dualN5101AHwSystem).DRAM;
                    propValue = N5101A_HwSystem.ConvertDramSizeToString(dramSize);
                }
            }
            else if (IsPropertyOfType(property, "Second N5101A"))
            {
                propValue = GetN5101APropertyValue(property.Name, secondN5101A);

                // Same fallback for the second card, using SecondN5101ADramSize instead of DRAM.
                if ((propValue == "N/A") && (property.Name == "DRAM"))
                {
                    DramSize dramSize = (dualN5101AHwSystem).SecondN5101ADramSize;
                    propValue = N5101A_HwSystem.ConvertDramSizeToString(dramSize);
                }
            }
            else if (IsPropertyOfType(property, visaResourceDescription))
            {
                // The instrument description is passed through as the group label used when the
                // VISA properties were added.
                propValue = GetVisaDevicePropertyValue(property.Name,
                                                       visaResource,
                                                       visaResourceDescription);
            }
            else if (IsPropertyOfType(property,"N5102A"))
            {
                DualN5101A_SigGen_N5102A_HwSystem dualN5101A_HwSystem
                    = m_hwSystem as DualN5101A_SigGen_N5102A_HwSystem;
                
                if (dualN5101A_HwSystem != null)
                {
                    //ask the N5102Control for these values since
                    //these values aren't remembered.
                    N5102Control n5102Control = dualN5101A_HwSystem.N5102Control;
                    propValue = n5102Control.DataDirection.ToString();
                }
            }
            return propValue;
        }

        /// <summary>
        /// Data Direction is read live from the N5102 control and is "N/A" for systems without one.
        /// Every other name is delegated to the base class.
        /// </summary>
        protected override String GetSystemPropertyValue(PropertySpec property)
        {
            String propValue = "N/A";

            if (IsPropertyName(property.Name, "Data Direction"))
            {
                if (m_hwSystem is DualN5101A_SigGen_N5102A_HwSystem)
                {
                    DualN5101A_SigGen_N5102A_HwSystem dualN5101A_HwSystem
                        = (DualN5101A_SigGen_N5102A_HwSystem)m_hwSystem;

                    propValue = dualN5101A_HwSystem.N5102Control.DataDirection.ToString();
                }
            }
            else
            {
                propValue = base.GetSystemPropertyValue(property);
            }

            return propValue;
        }
    }
}
