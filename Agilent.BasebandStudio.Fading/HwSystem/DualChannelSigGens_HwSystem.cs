/*
 * Describes a two-channel fading hardware system and the wizard that builds it. Each channel is an
 * N5101A_SigGen_HwSystem that pairs an N5101A card with an ESG/PSG signal generator. Most of the
 * system's own properties either combine the two channels or format their details. The add wizard
 * fixes its page order in the constructor. DoPageChanged does the per-page work as each page is
 * entered, and DoPageChangingNextButtonPressed decides whether Next may leave the page.
 * GetNewHwSystem reads every control's current selection and builds both channels before wrapping
 * them in one system.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
    /// <summary>
    /// Holds two channel systems that are never null. Both constructors assign non-null values, and
    /// both property setters throw on null. IsSimulation, ConnectionDetails and TestIOConnections
    /// dereference the channels without null checks and rely on that rule.
    /// </summary>
    public class DualChannelSigGens_HwSystem : Base_HwSystem
    {
        /// <summary>
        /// Passed to both the add and verify wizards, which then leave out the N5101A memory pages.
        /// </summary>
        const bool SkipDramTests = true;
        /// <summary>
        /// Backing fields for the two channels; they are assigned only through the constructors and
        /// the null-checking setters.
        /// </summary>
        N5101A_SigGen_HwSystem channel1HwSystem;
        N5101A_SigGen_HwSystem channel2HwSystem;

        /// <summary>
        /// IsNullable = false together with the setter's null check means a deserialized system
        /// always has both channels set.
        /// </summary>
        [XmlElement("Channel1", typeof(N5101A_SigGen_HwSystem), IsNullable = false)]
        public N5101A_SigGen_HwSystem Channel1HwSystem
        {
            get { return this.channel1HwSystem; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Channel1HwSystem");
                this.channel1HwSystem = value;
            }
        }

        /// <summary>
        /// Same contract as Channel1HwSystem, serialized under the "Channel2" element.
        /// </summary>
        [XmlElement("Channel2", typeof(N5101A_SigGen_HwSystem), IsNullable = false)]
        public N5101A_SigGen_HwSystem Channel2HwSystem
        {
            get { return this.channel2HwSystem; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Channel2HwSystem");
                this.channel2HwSystem = value;
            }
        }

        /// <summary>
        /// Each read creates a new wizard bound to this instance, so no wizard state carries over
        /// between reads.
        /// </summary>
        public override Base_AddWizard AddWizard
        {
            get { return new DualChannelSigGens_HwSystem_AddWizard(this, SkipDramTests); }
        }

        /// <summary>
        /// The non-short-circuit | reads both channels' IsSimulation, so an exception from either
        /// one is never skipped.
        /// </summary>
        public override bool IsSimulation
        {
            // A single simulated channel is enough to mark the whole two-channel system as
            // simulated.
            get { return this.channel1HwSystem.IsSimulation | this.channel2HwSystem.IsSimulation; }
        }

        /// <summary>
        /// [XmlIgnore] keeps this computed value out of the serialized XML; only the two channel
        /// elements describe the system there.
        /// </summary>
        [XmlIgnore]
        protected override string ConnectionDiagram
        {
            get { return @"Agilent.BasebandStudio.Fading.HwSystem.DualChannelSigGens_HwSystem_ConnectionDiagram.bmp"; }
        }

        [XmlIgnore]
        public override bool SupportsConnectionDiagram
        {
            get { return true; }
        }

        /// <summary>
        /// Two lines per channel, card first then instrument, e.g. "- Channel 1 N5101A:
        /// &lt;card&gt;" followed by "- Channel 1 &lt;description&gt;: &lt;resource name&gt;".
        /// </summary>
        public override string[] ConnectionDetails
        {
            get
            {
                // Channel order is fixed to 1 then 2, matching the labels the loop counts out.
                N5101A_SigGen_HwSystem[] hw = new N5101A_SigGen_HwSystem[] { channel1HwSystem, channel2HwSystem };
                ArrayList lines = new ArrayList();
                // Incremented before use, so the labels start at 1; two channels with two lines
                // each give four lines in all.
                int channel = 0;
                foreach (N5101A_SigGen_HwSystem source in hw)
                {
                    channel++;
                    lines.Add(string.Format ("- Channel {0} N5101A: {1}", channel, source.N5101AName));
                    lines.Add(string.Format ("- Channel {0} {1}: {2}", channel, source.VisaResourceDescription, source.VisaResourceName));
                }

                // The ArrayList holds objects, so ToArray(typeof(string)) is needed to get an
                // array that can be cast to string[].
                return (string[])lines.ToArray (typeof (string));
            }
        }

        /// <summary>
        /// Both property bags use the same class, with the flag set to true here and false for
        /// SystemDetailsAsPropertyBag.
        /// </summary>
        public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
        {
            get { return new DualChannelSigGens_HwSystem_PropertyBag(this, true); }
        }
        public override HwSystemPropertyBag SystemDetailsAsPropertyBag
        {
            get { return new DualChannelSigGens_HwSystem_PropertyBag(this, false); }
        }

        public override string SystemDescription
        {
            get { return "Dual Channel ESG/PSG Fading System"; }
        }

        public override string SystemDiagram
        {
            get { return @"Agilent.BasebandStudio.Fading.HwSystem.DualChannelSigGens_HwSystem.bmp"; }
        }

        /// <summary>
        /// Uses the same form class as SelfTestsForm and differs from it only in the first
        /// argument; a new form is created on every read.
        /// </summary>
        [XmlIgnore]
        protected override Form TestIOConnectionsForm
        {
            get { return new DualChannelSigGens_HwSystem_SelfTestsForm(this, false, true); }
        }

        [XmlIgnore]
        protected override Form SelfTestsForm
        {
            get { return new DualChannelSigGens_HwSystem_SelfTestsForm(this, true, true); }
        }

        /// <summary>
        /// Gets the same SkipDramTests value as the add wizard, so both wizards treat the N5101A
        /// memory pages the same way.
        /// </summary>
        public override Base_Wizard VerifyWizard
        {
            get { return new DualChannelSigGens_HwSystem_VerifyWizard(this, SkipDramTests); }
        }

        /// <summary>
        /// Parameterless constructor for XML deserialization; it starts both channels with default
        /// systems so neither is null before the serializer assigns them.
        /// </summary>
        public DualChannelSigGens_HwSystem ()
        {
            channel1HwSystem = new N5101A_SigGen_HwSystem ();
            channel2HwSystem = new N5101A_SigGen_HwSystem ();
        }
        /// <summary>
        /// Checks both channels before assigning either one, so a failed call never leaves a
        /// half-set instance; the name goes to the base class.
        /// </summary>
        public DualChannelSigGens_HwSystem(string name, N5101A_SigGen_HwSystem ch1, N5101A_SigGen_HwSystem ch2)
            : base(name)
        {
            if (ch1 == null)
                throw new ArgumentNullException("ch1");
            if (ch2 == null)
                throw new ArgumentNullException("ch2");
            this.channel1HwSystem = ch1;
            this.channel2HwSystem = ch2;
        }

        public override Base_SelfTestsEngine GetSelfTestsEngine()
        {
            return null;
        }

        /// <summary>
        /// Short-circuits: channel 2 is tested only when channel 1 passes.
        /// </summary>
        public override bool TestIOConnections()
        {
            return channel1HwSystem.TestIOConnections() && channel2HwSystem.TestIOConnections();
        }
    }

    /// <summary>
    /// Add wizard that builds a DualChannelSigGens_HwSystem by taking the user through card and
    /// instrument selection for each channel in turn.
    /// </summary>
    class DualChannelSigGens_HwSystem_AddWizard : Base_AddWizard
    {
        readonly Base_HwSystem m_hwSystem = null;

        /// <summary>
        /// Rejects a null system before InitializeComponent runs, so a bad argument fails before
        /// any controls are created.
        /// </summary>
        public DualChannelSigGens_HwSystem_AddWizard(DualChannelSigGens_HwSystem hwSystem, bool skipDramDetection)
        {
            if (hwSystem == null)
                throw new ArgumentNullException("hwSystem");

            this.m_hwSystem = hwSystem;

            // Must run before the page reordering below, because it creates the page and control
            // fields that the reordering uses.
            InitializeComponent();

            // Rebuilds the tab order explicitly: for each channel, card selection, memory check,
            // instrument selection, I/O test, then the system name page. The designer's add order
            // differs, so this sequence is the one the user walks through.
            this.tabControl.TabPages.Clear();
            this.tabControl.TabPages.Add(n5101ASelectionTabPage1);
            this.tabControl.TabPages.Add(n5101AMemoryTabPage1);
            this.tabControl.TabPages.Add(visaSelectionTabPage1);
            this.tabControl.TabPages.Add(visaDetectionTabPage1);
            this.tabControl.TabPages.Add(n5101ASelectionTabPage2);
            this.tabControl.TabPages.Add(n5101AMemoryTabPage2);
            this.tabControl.TabPages.Add(visaSelectionTabPage2);
            this.tabControl.TabPages.Add(visaDetectionTabPage2);
            this.tabControl.TabPages.Add(systemNameTabPage);

            // Gives both channels' selection and detection controls the same defaults and display
            // text, so channel 2 starts where channel 1 did.
            string displayedResourceDescription = "ESG/PSG Signal Generator";
            visaResourceSelection1.SetDefaultGPIB(0, 19, 0);
            visaResourceSelection1.SelectTcpIpVisaInterfaceType();
            visaResourceSelection1.SetDisplayedResourceDescription(displayedResourceDescription);
            visaResourceDetection1.SetDisplayedResourceDescription(displayedResourceDescription);
            visaResourceSelection2.SetDefaultGPIB(0, 19, 0);
            visaResourceSelection2.SelectTcpIpVisaInterfaceType();
            visaResourceSelection2.SetDisplayedResourceDescription(displayedResourceDescription);
            visaResourceDetection2.SetDisplayedResourceDescription(displayedResourceDescription);

            // With DRAM detection skipped, both memory pages are removed, so their page handlers
            // and the flash-update prompt are never reached.
            if (skipDramDetection)
            {
                this.tabControl.TabPages.Remove(n5101AMemoryTabPage1);
                this.tabControl.TabPages.Remove(n5101AMemoryTabPage2);
            }

            // Runs after all channel pages are added and removed so the base class's own pages end
            // up after them.
            base.MoveBaseTabPagesToLast();
        }

        /// <summary>
        /// True only while OnLoad runs; DoPageChanged uses it to skip per-page work triggered as
        /// tabs are set up during loading.
        /// </summary>
        bool loading = false;

        /// <summary>
        /// base.OnLoad may raise page changes as the first tab is shown; the flag set here lets
        /// DoPageChanged skip its per-page work during them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                loading = true;
                base.OnLoad(e);
            }
            finally
            {
                // Reset in finally so a failed load does not leave page handling switched off for
                // the life of the wizard.
                loading = false;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the eight channel pages and their controls. The Controls.Add and SetChildIndex
        /// order here is discarded by the constructor's TabPages.Clear, so the page order must be
        /// changed in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.visaSelectionTabPage1 = new System.Windows.Forms.TabPage();
            this.visaResourceSelection1 = new VisaResourceSelection ();
            this.n5101ASelectionTabPage1 = new System.Windows.Forms.TabPage();
            this.n5101AResourceSelection1 = new N5101AResourceSelection ();
            this.visaDetectionTabPage1 = new System.Windows.Forms.TabPage();
            this.visaResourceDetection1 = new VisaResourceDetection ();
            this.n5101AMemoryTabPage1 = new System.Windows.Forms.TabPage();
            this.n5101AMemoryDetection1 = new N5101AMemoryDetection ();
            this.visaSelectionTabPage2 = new System.Windows.Forms.TabPage();
            this.visaResourceSelection2 = new VisaResourceSelection ();
            this.n5101ASelectionTabPage2 = new System.Windows.Forms.TabPage();
            this.n5101AResourceSelection2 = new N5101AResourceSelection ();
            this.n5101AMemoryTabPage2 = new System.Windows.Forms.TabPage();
            this.n5101AMemoryDetection2 = new N5101AMemoryDetection ();
            this.visaDetectionTabPage2 = new System.Windows.Forms.TabPage();
            this.visaResourceDetection2 = new VisaResourceDetection ();
            this.tabControl.SuspendLayout();
            this.visaSelectionTabPage1.SuspendLayout();
            this.n5101ASelectionTabPage1.SuspendLayout();
            this.visaDetectionTabPage1.SuspendLayout();
            this.n5101AMemoryTabPage1.SuspendLayout();
            this.visaSelectionTabPage2.SuspendLayout();
            this.n5101ASelectionTabPage2.SuspendLayout();
            this.n5101AMemoryTabPage2.SuspendLayout();
            this.visaDetectionTabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // systemNameTabPage
            // 
            this.systemNameTabPage.Name = "systemNameTabPage";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.n5101ASelectionTabPage1);
            this.tabControl.Controls.Add(this.n5101AMemoryTabPage1);
            this.tabControl.Controls.Add(this.visaDetectionTabPage1);
            this.tabControl.Controls.Add(this.visaSelectionTabPage1);
            this.tabControl.Controls.Add(this.n5101ASelectionTabPage2);
            this.tabControl.Controls.Add(this.n5101AMemoryTabPage2);
            this.tabControl.Controls.Add(this.visaDetectionTabPage2);
            this.tabControl.Controls.Add(this.visaSelectionTabPage2);
            this.tabControl.Name = "tabControl";
            this.tabControl.Controls.SetChildIndex(this.visaSelectionTabPage2, 0);
            this.tabControl.Controls.SetChildIndex(this.visaDetectionTabPage2, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101AMemoryTabPage2, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101ASelectionTabPage2, 0);
            this.tabControl.Controls.SetChildIndex(this.visaSelectionTabPage1, 0);
            this.tabControl.Controls.SetChildIndex(this.visaDetectionTabPage1, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101AMemoryTabPage1, 0);
            this.tabControl.Controls.SetChildIndex(this.n5101ASelectionTabPage1, 0);
            this.tabControl.Controls.SetChildIndex(this.systemNameTabPage, 0);
            // 
            // visaSelectionTabPage1
            // 
            this.visaSelectionTabPage1.Controls.Add(this.visaResourceSelection1);
            this.visaSelectionTabPage1.Location = new System.Drawing.Point(4, 22);
            this.visaSelectionTabPage1.Name = "visaSelectionTabPage1";
            this.visaSelectionTabPage1.Size = new System.Drawing.Size(454, 302);
            this.visaSelectionTabPage1.TabIndex = 0;
            this.visaSelectionTabPage1.Text = "Channel 1:  Select an ESG/PSG Signal Generator";
            // 
            // visaResourceSelection1
            // 
            this.visaResourceSelection1.Location = new System.Drawing.Point(14, 8);
            this.visaResourceSelection1.Name = "visaResourceSelection1";
            this.visaResourceSelection1.Size = new System.Drawing.Size(436, 296);
            this.visaResourceSelection1.TabIndex = 0;
            // 
            // n5101ASelectionTabPage1
            // 
            this.n5101ASelectionTabPage1.Controls.Add(this.n5101AResourceSelection1);
            this.n5101ASelectionTabPage1.Location = new System.Drawing.Point(4, 22);
            this.n5101ASelectionTabPage1.Name = "n5101ASelectionTabPage1";
            this.n5101ASelectionTabPage1.Size = new System.Drawing.Size(454, 302);
            this.n5101ASelectionTabPage1.TabIndex = 1;
            this.n5101ASelectionTabPage1.Text = "Channel 1:  Select an N5101A PCI card";
            // 
            // n5101AResourceSelection1
            // 
            this.n5101AResourceSelection1.Location = new System.Drawing.Point(14, 8);
            this.n5101AResourceSelection1.Name = "n5101AResourceSelection1";
            this.n5101AResourceSelection1.Size = new System.Drawing.Size(436, 296);
            this.n5101AResourceSelection1.TabIndex = 0;
            // 
            // visaDetectionTabPage1
            // 
            this.visaDetectionTabPage1.Controls.Add(this.visaResourceDetection1);
            this.visaDetectionTabPage1.Location = new System.Drawing.Point(4, 22);
            this.visaDetectionTabPage1.Name = "visaDetectionTabPage1";
            this.visaDetectionTabPage1.Size = new System.Drawing.Size(454, 302);
            this.visaDetectionTabPage1.TabIndex = 2;
            this.visaDetectionTabPage1.Text = "Channel 1:  Test I/O connection for ESG/PSG Signal Generator";
            // 
            // visaResourceDetection1
            // 
            this.visaResourceDetection1.Location = new System.Drawing.Point(14, 8);
            this.visaResourceDetection1.Name = "visaResourceDetection1";
            this.visaResourceDetection1.Size = new System.Drawing.Size(436, 296);
            this.visaResourceDetection1.TabIndex = 0;
            // 
            // n5101AMemoryTabPage1
            // 
            this.n5101AMemoryTabPage1.Controls.Add(this.n5101AMemoryDetection1);
            this.n5101AMemoryTabPage1.Location = new System.Drawing.Point(4, 22);
            this.n5101AMemoryTabPage1.Name = "n5101AMemoryTabPage1";
            this.n5101AMemoryTabPage1.Size = new System.Drawing.Size(454, 302);
            this.n5101AMemoryTabPage1.TabIndex = 4;
            this.n5101AMemoryTabPage1.Text = "Channel 1:  Checking memory configuration on N5101A PCI card";
            // 
            // n5101AMemoryDetection1
            // 
            this.n5101AMemoryDetection1.Location = new System.Drawing.Point(14, 8);
            this.n5101AMemoryDetection1.Name = "n5101AMemoryDetection1";
            this.n5101AMemoryDetection1.Size = new System.Drawing.Size(436, 296);
            this.n5101AMemoryDetection1.TabIndex = 0;
            // 
            // visaSelectionTabPage2
            // 
            this.visaSelectionTabPage2.Controls.Add(this.visaResourceSelection2);
            this.visaSelectionTabPage2.Location = new System.Drawing.Point(4, 22);
            this.visaSelectionTabPage2.Name = "visaSelectionTabPage2";
            this.visaSelectionTabPage2.Size = new System.Drawing.Size(454, 302);
            this.visaSelectionTabPage2.TabIndex = 8;
            this.visaSelectionTabPage2.Text = "Channel 2:  Select an ESG/PSG Signal Generator";
            // 
            // visaResourceSelection2
            // 
            this.visaResourceSelection2.Location = new System.Drawing.Point(9, 3);
            this.visaResourceSelection2.Name = "visaResourceSelection2";
            this.visaResourceSelection2.Size = new System.Drawing.Size(436, 296);
            this.visaResourceSelection2.TabIndex = 1;
            // 
            // n5101ASelectionTabPage2
            // 
            this.n5101ASelectionTabPage2.Controls.Add(this.n5101AResourceSelection2);
            this.n5101ASelectionTabPage2.Location = new System.Drawing.Point(4, 22);
            this.n5101ASelectionTabPage2.Name = "n5101ASelectionTabPage2";
            this.n5101ASelectionTabPage2.Size = new System.Drawing.Size(454, 302);
            this.n5101ASelectionTabPage2.TabIndex = 9;
            this.n5101ASelectionTabPage2.Text = "Channel 2:  Select an N5101A PCI card";
            // 
            // n5101AResourceSelection2
            // 
            this.n5101AResourceSelection2.Location = new System.Drawing.Point(9, 3);
            this.n5101AResourceSelection2.Name = "n5101AResourceSelection2";
            this.n5101AResourceSelection2.Size = new System.Drawing.Size(436, 296);
            this.n5101AResourceSelection2.TabIndex = 1;
            // 
            // n5101AMemoryTabPage2
            // 
            this.n5101AMemoryTabPage2.Controls.Add(this.n5101AMemoryDetection2);
            this.n5101AMemoryTabPage2.Location = new System.Drawing.Point(4, 22);
            this.n5101AMemoryTabPage2.Name = "n5101AMemoryTabPage2";
            this.n5101AMemoryTabPage2.Size = new System.Drawing.Size(454, 302);
            this.n5101AMemoryTabPage2.TabIndex = 10;
            this.n5101AMemoryTabPage2.Text = "Channel 2:  Checking memory configuration on N5101A PCI card";
            // 
            // n5101AMemoryDetection2
            // 
            this.n5101AMemoryDetection2.Location = new System.Drawing.Point(9, 3);
            this.n5101AMemoryDetection2.Name = "n5101AMemoryDetection2";
            this.n5101AMemoryDetection2.Size = new System.Drawing.Size(436, 296);
            this.n5101AMemoryDetection2.TabIndex = 1;
            // 
            // visaDetectionTabPage2
            // 
            this.visaDetectionTabPage2.Controls.Add(this.visaResourceDetection2);
            this.visaDetectionTabPage2.Location = new System.Drawing.Point(4, 22);
            this.visaDetectionTabPage2.Name = "visaDetectionTabPage2";
            this.visaDetectionTabPage2.Size = new System.Drawing.Size(454, 302);
            this.visaDetectionTabPage2.TabIndex = 11;
            this.visaDetectionTabPage2.Text = "Channel 2:  Test I/O connection for ESG/PSG Signal Generator";
            // 
            // visaResourceDetection2
            // 
            this.visaResourceDetection2.Location = new System.Drawing.Point(9, 3);
            this.visaResourceDetection2.Name = "visaResourceDetection2";
            this.visaResourceDetection2.Size = new System.Drawing.Size(436, 296);
            this.visaResourceDetection2.TabIndex = 1;
            // 
            // DualChannelSigGens_HwSystem_AddWizard
            // 
            this.Name = "DualChannelSigGens_HwSystem_AddWizard";
            this.tabControl.ResumeLayout(false);
            this.visaSelectionTabPage1.ResumeLayout(false);
            this.n5101ASelectionTabPage1.ResumeLayout(false);
            this.visaDetectionTabPage1.ResumeLayout(false);
            this.n5101AMemoryTabPage1.ResumeLayout(false);
            this.visaSelectionTabPage2.ResumeLayout(false);
            this.n5101ASelectionTabPage2.ResumeLayout(false);
            this.n5101AMemoryTabPage2.ResumeLayout(false);
            this.visaDetectionTabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Pages and controls for each channel; a suffix of 1 or 2 names the channel, and the code
        /// never reads one channel's control for the other channel except where it checks for
        /// duplicates.
        /// </summary>
        private N5101AResourceSelection n5101AResourceSelection1;
        private TabPage n5101ASelectionTabPage1;
        private VisaResourceSelection visaResourceSelection1;
        private TabPage visaSelectionTabPage1;
        private TabPage visaDetectionTabPage1;
        private VisaResourceDetection visaResourceDetection1;
        private N5101AMemoryDetection n5101AMemoryDetection1;
        private TabPage n5101AMemoryTabPage1;
        private TabPage visaSelectionTabPage2;
        private TabPage n5101ASelectionTabPage2;
        private TabPage n5101AMemoryTabPage2;
        private TabPage visaDetectionTabPage2;
        private N5101AResourceSelection n5101AResourceSelection2;
        private N5101AMemoryDetection n5101AMemoryDetection2;
        private VisaResourceSelection visaResourceSelection2;
        private VisaResourceDetection visaResourceDetection2;

        /// <summary>
        /// Reads each channel's card, instrument and DRAM size from that channel's controls and
        /// uses them to build two channel systems. The channels are built first because the
        /// combined system's constructor rejects a null channel.
        /// </summary>
        public override Base_HwSystem GetNewHwSystem()
        {
            string newName = base.GetSystemName ();

            N5101AResource n5101aResource1 = this.n5101AResourceSelection1.GetN5101AResource ();
            VisaDeviceResource ch1VisaResource = this.visaResourceSelection1.GetVisaDeviceResource ();
            N5101A_SigGen_HwSystem ch1HwSystem = new N5101A_SigGen_HwSystem (newName + " - Channel 1" , n5101aResource1, ch1VisaResource);
            // DRAM comes from the memory detection control even when its page was removed from the
            // wizard.
            ch1HwSystem.DRAM = this.n5101AMemoryDetection1.GetDramSize ();

            N5101AResource n5101aResource2 = this.n5101AResourceSelection2.GetN5101AResource ();
            VisaDeviceResource ch2VisaResource = this.visaResourceSelection2.GetVisaDeviceResource ();
            N5101A_SigGen_HwSystem ch2HwSystem = new N5101A_SigGen_HwSystem (newName + " - Channel 2", n5101aResource2, ch2VisaResource);
            ch2HwSystem.DRAM = this.n5101AMemoryDetection2.GetDramSize();

            // The combined system takes the same name as its two channels, which carry " - Channel
            // 1" and " - Channel 2" suffixes, e.g. "Lab" gives "Lab - Channel 1".
            DualChannelSigGens_HwSystem hwSystem = new DualChannelSigGens_HwSystem(newName, ch1HwSystem, ch2HwSystem);
            return hwSystem;
        }

        /// <summary>
        /// Runs the setup for a page each time it becomes current, so going back and then forward
        /// again repeats that page's work. Channel 2's card page is the only branch that reads the
        /// other channel's selection.
        /// </summary>
        public override void DoPageChanged(TabPage page)
        {
            base.DoPageChanged (page);

            // Do nothing else while the form is loading; base.DoPageChanged() must
            // still run first, as it sets up the first tab and the "Next >" button.
            if (loading)
                return;

            // First channel

            if (page == this.n5101ASelectionTabPage1)
            {
                this.n5101ASelectionTabPage1.Focus();
                // Next stays disabled until a card is chosen for channel 1.
                base.OnNextButtonEnable(n5101AResourceSelection1.IsN5101ASelected());
                base.OnNextButtonSelect();
            }
            else if (page == this.n5101AMemoryTabPage1)
            {
                // Tests the card chosen on the preceding selection page, so going back and
                // choosing another card makes the test run again on the new card.
                n5101AMemoryDetection1.TestForMemory(n5101AResourceSelection1.GetN5101AResource());
            }
            else if (page == this.visaDetectionTabPage1)
            {
                // Tests the instrument chosen on channel 1's selection page; this runs again each
                // time the page is entered.
                visaResourceDetection1.DetectVisaResource(visaResourceSelection1.GetVisaDeviceResource());
            }
            
            // Second channel
            
            else if (page == this.n5101ASelectionTabPage2)
            {
                // Do not allow same N5101A for both channls
                N5101AResource chan1Selection = n5101AResourceSelection1.GetN5101AResource();
                // Every discovered card is first made visible again, so a card hidden on an
                // earlier visit (when channel 1 held a different choice) returns to the list
                // before the current channel 1 card is hidden.
                foreach (N5101AResource resource in N5101AExplorer.Discover())
                {
                    n5101AResourceSelection2.UnhideN5101AFromList(resource.Name);
                }
                // Hides the card already chosen for channel 1, so the same N5101A cannot be picked
                // for both channels.
                n5101AResourceSelection2.HideN5101AFromList(chan1Selection.Name);

                // Next stays disabled until a card other than channel 1's is chosen.
                base.OnNextButtonEnable(n5101AResourceSelection2.IsN5101ASelected());
                base.OnNextButtonSelect ();
            }
            else if (page == this.n5101AMemoryTabPage2)
            {
                // Same as channel 1's memory page, but uses the card chosen for channel 2.
                n5101AMemoryDetection2.TestForMemory(n5101AResourceSelection2.GetN5101AResource());
            }
            else if (page == this.visaDetectionTabPage2)
            {
                // Same as channel 1's detection page, but uses channel 2's instrument selection.
                visaResourceDetection2.DetectVisaResource(visaResourceSelection2.GetVisaDeviceResource());
            }
        }

        /// <summary>
        /// Returns whether Next may leave the page. It handles the two memory pages when an upgrade
        /// is needed, and channel 2's instrument page; every other page is passed to the base
        /// class.
        /// </summary>
        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool allowChangingPage= true;
            // A card that needs a U1 upgrade blocks moving forward; the update form is offered
            // here instead of advancing.
            if (page == this.n5101AMemoryTabPage1 &&
                this.n5101AMemoryDetection1.GetU1UpgradeNeeded())
            {
                try
                {
                    N5101A_HwSystem_UpdateFlashForm updateForm = new N5101A_HwSystem_UpdateFlashForm(n5101AResourceSelection1.GetN5101AResource());
                    updateForm.ShowDialog();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // After a flash update, whether it succeeded or threw, the wizard stays on the
                // memory page with a Retry result so the memory check runs again on the updated
                // card.
                base.OnSetDialogResult (DialogResult.Retry);
                allowChangingPage = false;
            }
            else if (page == this.n5101AMemoryTabPage2 &&
                this.n5101AMemoryDetection2.GetU1UpgradeNeeded())
            {
                try
                {
                    N5101A_HwSystem_UpdateFlashForm updateForm = new N5101A_HwSystem_UpdateFlashForm(n5101AResourceSelection2.GetN5101AResource());
                    updateForm.ShowDialog();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                base.OnSetDialogResult (DialogResult.Retry);
                allowChangingPage = false;
            }
            else if (page == this.visaSelectionTabPage2)
            {
                // Refreshes channel 2's resource from the page's current input before comparing,
                // so the check sees what the user just entered rather than an earlier value.
                visaResourceSelection2.UpdateVisaDeviceResource ();
                VisaDeviceResource ch1Resource = visaResourceSelection1.GetVisaDeviceResource();
                VisaDeviceResource ch2Resource = visaResourceSelection2.GetVisaDeviceResource ();
                // Only channel 2's selection is compared, against channel 1's stored resource, so
                // the same instrument cannot drive both channels; the user stays on this page
                // until the addresses differ.
                if (ch1Resource.Address.Equals (ch2Resource.Address))
                {
                    string showMessage = string.Format ("VISA address '{0}' already specified for Channel 1. Please select a different instrument for Channel 2.",
                                                        ch1Resource.Address.ToString ());
                    MessageBox.Show(showMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    allowChangingPage = false;
                }
            }
            else
                allowChangingPage = base.DoPageChangingNextButtonPressed (page);

            return allowChangingPage;
        }
    }
}
