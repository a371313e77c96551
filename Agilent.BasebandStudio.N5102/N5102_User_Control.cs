/*
 * Builds a property-grid editor for an N5102Control, with two diagram tabs beneath it that redraw
 * as settings change. m_createUI fills a PropertyBag with named PropertySpec entries, grouped
 * under category names chosen by the data direction, and the grid reads and writes them through
 * the bag's GetValue and SetValue events. Those handlers switch on the display name and go through
 * the protected Hg properties, each of which forwards to the N5102Control held in the N5102
 * property, so that control must be set before the bag is built. After each write, helper methods
 * toggle ReadOnly attributes on dependent entries, swap the Signal Mapping entry between its
 * serial and parallel types, and push the new value into MainDisplay or ClockDataDisplay. A header
 * strip holds two check boxes that show or hide the grid's help pane and the diagram tabs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// A UserControl whose grid entries are identified only by their display-name strings. The same
    /// literals appear in m_createUI, both bag handlers, the update helpers and RemoveGridItem, so
    /// renaming an entry means changing it in each of those places.
    /// </summary>
    public class N5102_User_Control : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Shows mPropertyBag once m_createUI assigns it as SelectedObject. It is docked to fill
        /// whatever space the header strip and the bottom tabs leave.
        /// </summary>
        private System.Windows.Forms.PropertyGrid N5102PropertyGrid;
        /// <summary>
        /// Sits between the grid and the tab control. GraphicsVisible hides it together with the
        /// tabs, so no empty bar is left behind.
        /// </summary>
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Diagram on the Clock Connections tab. This class sets its direction, clock source and
        /// reference source.
        /// </summary>
        private MainDisplay mainDisplay1;
        /// <summary>
        /// Diagram on the Data Format tab. It receives port configuration, signal mapping, clock
        /// and word settings from updateDisplay and from the SetValue handler.
        /// </summary>
        private ClockDataDisplay clockDataDisplay1;
        private System.Windows.Forms.Panel toppanel;
        private System.Windows.Forms.Panel toprightpanel;
        private System.Windows.Forms.Splitter toppanelsplitter;
        private System.Windows.Forms.Panel topleftpanel;
        private System.Windows.Forms.Label toppanellabel;
        private System.Windows.Forms.Panel toprightrightpanel;
        private System.Windows.Forms.Splitter toprightsplitter;
        private System.Windows.Forms.Panel toprightleftpanel;
        /// <summary>
        /// Mirrors HintVisible. Its CheckedChanged handler writes back to that property.
        /// </summary>
        private System.Windows.Forms.CheckBox hintscheckbox;
        /// <summary>
        /// Mirrors GraphicsVisible in the same way the hint box mirrors HintVisible.
        /// </summary>
        private System.Windows.Forms.CheckBox graphicscheckbox;
        /// <summary>
        /// Designer container. InitializeComponent never assigns it, so it stays null here and
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The N5102 property must be set before the first Hg property is read, because every Hg
        /// property reads through it. lastconfig is taken from the control before the bag is built,
        /// so the first grid read of Serial/Parallel sees no change and does not rebuild the Signal
        /// Mapping entry again.
        /// </summary>
        public N5102_User_Control(N5102Control n5102)
        {
            InitializeComponent();
            this.N5102 = n5102;
            //set up property values
            HintVisible = true;
            // Both visibility setters also tick their header check boxes, so the header matches
            // the grid and the tabs from the start.
            GraphicsVisible = true;
            lastconfig = HgPortConfiguration;
            m_createUI();
        }

        /// <summary>
        /// Builds only the layout and turns on the help pane and diagram tabs. N5102 stays null and
        /// no property bag is created, so nothing in this path reads through the Hg properties.
        /// </summary>
        public N5102_User_Control()
        {
            InitializeComponent();
            HintVisible = true;
            GraphicsVisible = true;
        }

        // Windows.Forms.UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose. The finalizer path,
            // with disposing false, goes straight to the base class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call always runs, and it disposes the child controls added in
            // InitializeComponent.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Controls are added to this control in the order grid, header panel, splitter, tab
        /// control. Windows Forms docks the last-added control first, so the tabs take the bottom,
        /// the splitter sits above them, the header takes the top and the grid fills what remains.
        /// The header's nested panels follow the same rule: the right-docked check-box panels are
        /// placed before the fill-docked label. This method also wires the check boxes and the
        /// EnabledChanged and Enter handlers used below.
        /// </summary>
        private void InitializeComponent()
        {
            this.N5102PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.mainDisplay1 = new MainDisplay();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.clockDataDisplay1 = new ClockDataDisplay();
            this.toppanel = new System.Windows.Forms.Panel();
            this.topleftpanel = new System.Windows.Forms.Panel();
            this.toppanellabel = new System.Windows.Forms.Label();
            this.toppanelsplitter = new System.Windows.Forms.Splitter();
            this.toprightpanel = new System.Windows.Forms.Panel();
            this.toprightleftpanel = new System.Windows.Forms.Panel();
            this.graphicscheckbox = new System.Windows.Forms.CheckBox();
            this.toprightsplitter = new System.Windows.Forms.Splitter();
            this.toprightrightpanel = new System.Windows.Forms.Panel();
            this.hintscheckbox = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.toppanel.SuspendLayout();
            this.topleftpanel.SuspendLayout();
            this.toprightpanel.SuspendLayout();
            this.toprightleftpanel.SuspendLayout();
            this.toprightrightpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // N5102PropertyGrid
            // 
            this.N5102PropertyGrid.CommandsVisibleIfAvailable = true;
            this.N5102PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.N5102PropertyGrid.LargeButtons = false;
            this.N5102PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.N5102PropertyGrid.Location = new System.Drawing.Point(0, 20);
            this.N5102PropertyGrid.Name = "N5102PropertyGrid";
            this.N5102PropertyGrid.Size = new System.Drawing.Size(720, 284);
            this.N5102PropertyGrid.TabIndex = 13;
            this.N5102PropertyGrid.Text = "propertyGrid1";
            this.N5102PropertyGrid.ToolbarVisible = false;
            this.N5102PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.N5102PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 304);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(720, 8);
            this.splitter1.TabIndex = 14;
            this.splitter1.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabControl1.Location = new System.Drawing.Point(0, 312);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(720, 224);
            this.tabControl1.TabIndex = 15;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.mainDisplay1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(712, 198);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Clock Connections";
            // 
            // mainDisplay1
            // 
            this.mainDisplay1.BackColor = System.Drawing.SystemColors.Control;
            this.mainDisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainDisplay1.Location = new System.Drawing.Point(0, 0);
            this.mainDisplay1.Name = "mainDisplay1";
            this.mainDisplay1.Size = new System.Drawing.Size(712, 198);
            this.mainDisplay1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.clockDataDisplay1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(712, 198);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Data Format";
            // 
            // clockDataDisplay1
            // 
            this.clockDataDisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clockDataDisplay1.Location = new System.Drawing.Point(0, 0);
            this.clockDataDisplay1.Name = "clockDataDisplay1";
            this.clockDataDisplay1.Size = new System.Drawing.Size(712, 198);
            this.clockDataDisplay1.TabIndex = 0;
            // 
            // toppanel
            // 
            this.toppanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.toppanel.Controls.Add(this.topleftpanel);
            this.toppanel.Controls.Add(this.toppanelsplitter);
            this.toppanel.Controls.Add(this.toprightpanel);
            this.toppanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toppanel.Location = new System.Drawing.Point(0, 0);
            this.toppanel.Name = "toppanel";
            this.toppanel.Size = new System.Drawing.Size(720, 20);
            this.toppanel.TabIndex = 16;
            // 
            // topleftpanel
            // 
            this.topleftpanel.Controls.Add(this.toppanellabel);
            this.topleftpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.topleftpanel.Location = new System.Drawing.Point(0, 0);
            this.topleftpanel.Name = "topleftpanel";
            this.topleftpanel.Size = new System.Drawing.Size(565, 20);
            this.topleftpanel.TabIndex = 2;
            // 
            // toppanellabel
            // 
            this.toppanellabel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.toppanellabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toppanellabel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.toppanellabel.Location = new System.Drawing.Point(0, 0);
            this.toppanellabel.Name = "toppanellabel";
            this.toppanellabel.Size = new System.Drawing.Size(565, 20);
            this.toppanellabel.TabIndex = 0;
            this.toppanellabel.Text = "N5102 Control";
            this.toppanellabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toppanelsplitter
            // 
            this.toppanelsplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.toppanelsplitter.Location = new System.Drawing.Point(565, 0);
            this.toppanelsplitter.Name = "toppanelsplitter";
            this.toppanelsplitter.Size = new System.Drawing.Size(3, 20);
            this.toppanelsplitter.TabIndex = 1;
            this.toppanelsplitter.TabStop = false;
            // 
            // toprightpanel
            // 
            this.toprightpanel.Controls.Add(this.toprightleftpanel);
            this.toprightpanel.Controls.Add(this.toprightsplitter);
            this.toprightpanel.Controls.Add(this.toprightrightpanel);
            this.toprightpanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.toprightpanel.Location = new System.Drawing.Point(568, 0);
            this.toprightpanel.Name = "toprightpanel";
            this.toprightpanel.Size = new System.Drawing.Size(152, 20);
            this.toprightpanel.TabIndex = 0;
            // 
            // toprightleftpanel
            // 
            this.toprightleftpanel.Controls.Add(this.graphicscheckbox);
            this.toprightleftpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toprightleftpanel.Location = new System.Drawing.Point(0, 0);
            this.toprightleftpanel.Name = "toprightleftpanel";
            this.toprightleftpanel.Size = new System.Drawing.Size(85, 20);
            this.toprightleftpanel.TabIndex = 2;
            // 
            // graphicscheckbox
            // 
            this.graphicscheckbox.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.graphicscheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphicscheckbox.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.graphicscheckbox.Location = new System.Drawing.Point(0, 0);
            this.graphicscheckbox.Name = "graphicscheckbox";
            this.graphicscheckbox.Size = new System.Drawing.Size(85, 20);
            this.graphicscheckbox.TabIndex = 0;
            this.graphicscheckbox.Text = "Graphics";
            this.graphicscheckbox.CheckedChanged += new System.EventHandler(this.graphicscheckbox_CheckedChanged);
            // 
            // toprightsplitter
            // 
            this.toprightsplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.toprightsplitter.Location = new System.Drawing.Point(85, 0);
            this.toprightsplitter.Name = "toprightsplitter";
            this.toprightsplitter.Size = new System.Drawing.Size(3, 20);
            this.toprightsplitter.TabIndex = 1;
            this.toprightsplitter.TabStop = false;
            // 
            // toprightrightpanel
            // 
            this.toprightrightpanel.Controls.Add(this.hintscheckbox);
            this.toprightrightpanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.toprightrightpanel.Location = new System.Drawing.Point(88, 0);
            this.toprightrightpanel.Name = "toprightrightpanel";
            this.toprightrightpanel.Size = new System.Drawing.Size(64, 20);
            this.toprightrightpanel.TabIndex = 0;
            // 
            // hintscheckbox
            // 
            this.hintscheckbox.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.hintscheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hintscheckbox.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.hintscheckbox.Location = new System.Drawing.Point(0, 0);
            this.hintscheckbox.Name = "hintscheckbox";
            this.hintscheckbox.Size = new System.Drawing.Size(64, 20);
            this.hintscheckbox.TabIndex = 0;
            this.hintscheckbox.Text = "Hint";
            this.hintscheckbox.CheckedChanged += new System.EventHandler(this.hintscheckbox_CheckedChanged);
            // 
            // N5102_User_Control
            // 
            this.Controls.Add(this.N5102PropertyGrid);
            this.Controls.Add(this.toppanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.tabControl1);
            this.Name = "N5102_User_Control";
            this.Size = new System.Drawing.Size(720, 536);
            this.EnabledChanged += new System.EventHandler(this.N5102_User_Control_EnabledChanged);
            this.Enter += new System.EventHandler(this.N5102_User_Control_Enter);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.toppanel.ResumeLayout(false);
            this.topleftpanel.ResumeLayout(false);
            this.toprightpanel.ResumeLayout(false);
            this.toprightleftpanel.ResumeLayout(false);
            this.toprightrightpanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Property Bag Management
        /// <summary>
        /// Holds every grid entry. It is created once in m_createUI and changed afterwards by
        /// read-only toggles, the Signal Mapping swap and RemoveGridItem.
        /// </summary>
        private PropertyBag mPropertyBag;
        
        /// <summary>
        /// Builds the bag from the current N5102Control values and shows it in the grid. Each
        /// entry's category is taken from m_groups at m_groupIndex plus an offset: +0 for state, +1
        /// for clocks, +2 for port configuration, +3 for data setup and +4 for gain, offset and
        /// scaling. The order of the Add calls sets the entry order within each category. A
        /// read-only toggle can only reach an entry that has already been added, so each toggle
        /// follows its Add.
        /// </summary>
        protected void m_createUI()
        {
            mPropertyBag = new PropertyBag();
            // From here on the grid never touches the Hg properties directly. Every value passes
            // through these two handlers, keyed on the display name.
            mPropertyBag.GetValue += new PropertySpecEventHandler(mPropertyBag_GetValue);
            mPropertyBag.SetValue += new PropertySpecEventHandler(mPropertyBag_SetValue);

            //Operating State
            m_groupIndex = 5 * (int)HgDataDirection;
            // m_groupIndex was just set to 5 times the direction's integer value. A value of 0
            // selects the unnumbered names starting at "General", and 5 selects the numbered set
            // starting at "1. General". Only these two starting points keep m_groupIndex+4 within
            // the ten names.
            mPropertyBag.Properties.Add(new PropertySpec("Operating State", typeof(N5102State), m_groups[m_groupIndex], "Operating State", HgState));
            if (HgDataDirection == N5102DataDirection.OUTPUT)
            {
                // Only output mode gets this entry, so its GetValue and SetValue cases are reached
                // only in output mode. RemoveGridItem for it likewise needs output mode.
                mPropertyBag.Properties.Add(new PropertySpec("Output Sample Rate", typeof(double), m_groups[m_groupIndex], "In parallel mode, this is equivalent to clock rate. In serial mode, this is the rate at which a full N-bit sample is delivered to the device interface", HgBreakoutSampleRate, null, typeof(SampleRateConverter)));
            }
            mPropertyBag.Properties.Add(new PropertySpec("Resampler", typeof(N5102State), m_groups[m_groupIndex], "Resampling may be activated if the data being sourced is at a different rate than the desired output rate, for example to play a waveform created for one sample rate at a different sample rate. Resampling enables gain/offset/scaling, but disables markers. Max sample rate 100 MSa/sec", HgResampler));
            
            //General Port Configuration - all data direction modes
            mPropertyBag.Properties.Add(new PropertySpec("Logic Type", typeof(N5102LogicType), m_groups[m_groupIndex+2], "Logic Type", HgLogicType, null, typeof(N5102LogicTypeConverter)));
            // The default given here is the configuration at build time. The grid reads the live
            // value through GetValue, whose Serial/Parallel case also rebuilds dependent entries
            // when the configuration has changed.
            mPropertyBag.Properties.Add(new PropertySpec("Serial/Parallel", typeof(N5102PortConfiguration), m_groups[m_groupIndex+2], "Serial/Parallel", HgPortConfiguration));
            // Input and output use different converters for the same parallel mapping type. The
            // entry always starts with the parallel type, and it is replaced by the serial type at
            // the end of this method when the port is serial.
            if (HgDataDirection == N5102DataDirection.INPUT)
                mPropertyBag.Properties.Add(new PropertySpec("Signal Mapping", typeof(N5102ParallelSignalMapping), m_groups[m_groupIndex+2], "The N5110B treats all data as either 16 or 32 bit words. The N5102A can convert these words to other forms, such as interleaved, complex IF, or real IF. See the data format tab below and the N5102A User's Guide for more detailed information.", N5102ParallelSignalMapping.IQ, null, typeof(N5102InputParallelSignalMappingConverter)));
            else
                mPropertyBag.Properties.Add(new PropertySpec("Signal Mapping", typeof(N5102ParallelSignalMapping), m_groups[m_groupIndex+2], "The N5110B treats all data as either 16 or 32 bit words. The N5102A can convert these words to other forms, such as interleaved, complex IF, or real IF. See the data format tab below and the N5102A User's Guide for more detailed information.", N5102ParallelSignalMapping.IQ, null, typeof(N5102ParallelSignalMappingConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Frame Polarity", typeof(N5102Polarity), m_groups[m_groupIndex+2], "In serial mode, a frame boundary marker is generated in addition to the data clock. The frame boundary marker occurs once at the beginning of every  N-bit sample.", HgFramePolarity));
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Frame Polarity"), false); //default to greyed; will be enabled with conversion to serial
            // Frame Delay is offered as a string. SetValue parses it with Convert.ToInt32, so text
            // that does not parse leaves the delay unchanged.
            mPropertyBag.Properties.Add(new PropertySpec("Frame Delay", typeof(string), m_groups[m_groupIndex+2], "The serial frame boundary marker may be delayed in one-bit increments.", HgFrameDelay));
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Frame Delay"), false); //default to greyed; will be enabled with conversion to serial

            //Clocks
            mPropertyBag.Properties.Add(new PropertySpec("Clock Rate", typeof(double), m_groups[m_groupIndex+1], "Sets the N5102A clock rate in both serial and parallel modes. This is different than the output sample rate, which depends upon the port configuration of serial or parallel, and the number of clocks per sample.", HgClockRate, null, typeof(FrequencyConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Clock Source", typeof(N5102ClockSource), m_groups[m_groupIndex+1], "May be internal, external (supplied to SMA on N5102A), or device (supplied to N5102A on the device interface connector). See N5102A User Guide for detailed clocking information.", HgClockSource));
            mPropertyBag.Properties.Add(new PropertySpec("Clock Polarity", typeof(N5102Polarity), m_groups[m_groupIndex+1], "Clock Polarity", HgClockPolarity));
            mPropertyBag.Properties.Add(new PropertySpec("Clock Phase", typeof(ClockPhaseEnum), m_groups[m_groupIndex+1], "Coarse timing offset. Adjusts the clock phase relative to the data in 90 degree increments.", HgClockPhase, null, typeof(ClockPhaseType)));
            // Whether Clock Skew is editable depends on the clock rate. setClockSkewStatus
            // evaluates this when a rate is written or when focus enters the control, not here.
            mPropertyBag.Properties.Add(new PropertySpec("Clock Skew", typeof(double), m_groups[m_groupIndex+1], "Fine timing offset. Adjusts the clock phase relative to the data in picoseconds, up to a maximum of approximately 5 nS. Disabled for clock rates <25MHz.", HgClockSkew, null, typeof(TimeUnitConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Clocks per Sample", typeof(ClocksPerSampleEnum), m_groups[m_groupIndex+1], "Clocks per Sample", HgClocksPerSample));
            if (HgDataDirection == N5102DataDirection.INPUT) //always read-only in input mode
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Clocks per Sample"), false);
            mPropertyBag.Properties.Add(new PropertySpec("Reference Frequency", typeof(double), m_groups[m_groupIndex+1], "Reference Frequency", HgReferenceFrequency, null, typeof(FrequencyConverter)));
            mPropertyBag.Properties[mPropertyBag.Properties.Count-1].Attributes = new Attribute[] {ReadOnlyAttribute.Yes}; //read only since internal ref freq is always 10MHz
            // Its editable state depends on the clock source. updateClockSource sets it whenever
            // the grid reads Clock Source.
            mPropertyBag.Properties.Add(new PropertySpec("Reference Frequency Source", typeof(N5102ReferenceSource), m_groups[m_groupIndex+1], "May be either internal or external. In internal mode, the BNC port on the N5102A functions as a reference output. In external mode, the BNC port functions as an input; in this mode, the exact frequency must also be input in a separate field.", HgReferenceSource));

            //Data Setup
            mPropertyBag.Properties.Add(new PropertySpec("Numeric Format", typeof(N5102NumericFormat), m_groups[m_groupIndex+3], "The N5102A can convert data to either two's complement or offset binary format. Choose two's complement to use 0000 0000 to represent 0, 0000 0001 to represent +1, and 1111 1111 to represent -1. Choose offset binary to use 1000 0000 to represent 0, 1000 0001 to represent 1, and 0111 1111 to represent -1", HgOutputNumericFormat, null, typeof(N5102NumericFormatConverter)));
            // Word Size is a string entry like Frame Delay. SetValue converts it with
            // Convert.ToUInt32.
            mPropertyBag.Properties.Add(new PropertySpec("Word Size", typeof(string), m_groups[m_groupIndex+3], "Word size in bits. Range 4-16 bits each on I and Q, for a total of up to 32 bits.", HgDataSize));
            mPropertyBag.Properties.Add(new PropertySpec("Word Alignment", typeof(N5102BitOrder), m_groups[m_groupIndex+3], "In parallel mode, this allows the user to shift words smaller than 16 bits to begin at either boundary of the data bus. See the Data Format tab below in graphics.", HgWordAlignment));
            // This call comes right after Word Alignment is added because setWordAlignmentStatus
            // looks that entry up by name. It greys the entry in serial mode or for 16-bit words.
            setWordAlignmentStatus();
            mPropertyBag.Properties.Add(new PropertySpec("Bit Order", typeof(N5102BitOrder), m_groups[m_groupIndex+3], "Allows the user to choose whether the MSB or LSB will appear first on the bus. See the Data Format tab below in graphics.", HgBitOrder));
            mPropertyBag.Properties.Add(new PropertySpec("IQ Polarity", typeof(N5102Polarity), m_groups[m_groupIndex+3], "Inverts the logic levels of the I and Q vectors.", HgDataIqPolarity));
            mPropertyBag.Properties.Add(new PropertySpec("I Negation", typeof(N5102State), m_groups[m_groupIndex+3], "Multiplies the I value by negative one.", HgINegation));
            mPropertyBag.Properties.Add(new PropertySpec("Q Negation", typeof(N5102State), m_groups[m_groupIndex+3], "Multiplies the Q value by negative one.", HgQNegation));
            mPropertyBag.Properties.Add(new PropertySpec("Swap IQ", typeof(N5102State), m_groups[m_groupIndex+3], "Swapping the I and Q vectors effectively changes the direction of phase rotation.", HgDataIqSwap));

            //Gain, Offset, Scaling
            mPropertyBag.Properties.Add(new PropertySpec("I Gain", typeof(double), m_groups[m_groupIndex+4], "I or Q can be scaled independently as a percentage of full scale to compensate for path amplitude differences. Disabled with resampler off.", HgIGain, null, typeof(PercentTypeConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Q Gain", typeof(double), m_groups[m_groupIndex+4], "I or Q can be scaled independently as a percentage of full scale to compensate for path amplitude differences. Disabled with resampler off.", HgQGain, null, typeof(PercentTypeConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("I Offset", typeof(double), m_groups[m_groupIndex+4], "I or Q can be DC shifted independently as a percentage of full scale to compensate for DC path differences. Disabled with resampler off", HgIOffset, null, typeof(PercentTypeConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Q Offset", typeof(double), m_groups[m_groupIndex+4], "I or Q can be DC shifted independently as a percentage of full scale to compensate for DC path differences. Disabled with resampler off", HgQOffset, null, typeof(PercentTypeConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Scaling", typeof(double), m_groups[m_groupIndex+4], "Reduces the waveform values to a selected percentage of full scale, to reduce overshoot in the test device. Disabled with resampler off.", HgScale, null, typeof(PercentTypeConverter)));
            mPropertyBag.Properties.Add(new PropertySpec("Rotation", typeof(double), m_groups[m_groupIndex+4], "Allows the phase of the I/Q constellation to be rotated relative to the center frequency. Disabled with resampler off.", HgRotation, null, typeof(DegreeTypeConverter)));
            // Every entry above was built in its parallel form, with the frame settings greyed and
            // the parallel Signal Mapping type. A serial port therefore needs this conversion
            // before the grid first shows the bag.
            if (N5102PortConfiguration.SERIAL == HgPortConfiguration)
                updateSerialParallel();

            // The categorized sort is what makes the m_groups names appear as collapsible
            // headings.
            N5102PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            N5102PropertyGrid.SelectedObject = mPropertyBag;

            // Everything is collapsed first. Then the heading matching the first group for this
            // direction, which holds operating state and resampler, is expanded again by comparing
            // labels among the items under the selected item's parent.
            N5102PropertyGrid.CollapseAllGridItems();
            foreach (GridItem gridItem in N5102PropertyGrid.SelectedGridItem.Parent.GridItems)
            {
                if (gridItem.Label.Equals(m_groups[m_groupIndex]))
                    gridItem.Expanded = true;
            }
            // Pushes every diagram setting to both displays and greys or enables the resampler
            // entries. With the resampler off and the instrument connected, this also writes the
            // default gain, offset, rotation and scale values to the control.
            updateDisplay();
        }

        /// <summary>
        /// Redraws every diagram setting from the control and re-applies the resampler greying.
        /// The serial mapping chain runs last, and only in serial mode.
        /// </summary>
        public void updateDisplay()
        {

            //gray some properties if resampler is turned on
            if (HgResampler == N5102State.ON)
                EnableResamplerGrids(true);
            else
                EnableResamplerGrids(false);

            //dir
            if (HgDataDirection == N5102DataDirection.OUTPUT)
            {
                // Both diagrams draw the direction. Each of the remaining settings goes to only
                // one of them.
                mainDisplay1.setDirectionOutput();
                clockDataDisplay1.setDirectionOutput();
            }
            else
            {
                mainDisplay1.setDirectionInput();
                clockDataDisplay1.setDirectionInput();
            }

            //serial/parallel
            if (N5102PortConfiguration.PARALLEL == HgPortConfiguration)
                clockDataDisplay1.setPortConfigParallel();
            else
                clockDataDisplay1.setPortConfigSerial();

            //signal mapping
            if (HgParallelSignalMapping == N5102ParallelSignalMapping.COMPLEXIF)
                clockDataDisplay1.setSignalMappingIQTOCOMPLEXIF();
            else if (HgParallelSignalMapping == N5102ParallelSignalMapping.INTERLEAVEDIQ)
                clockDataDisplay1.setSignalMappingIQTOINTERLEAVEDIQ();
            else if (HgParallelSignalMapping == N5102ParallelSignalMapping.INTERLEAVEDQI)
                clockDataDisplay1.setSignalMappingIQTOINTERLEAVEDQI();
            else if (HgParallelSignalMapping == N5102ParallelSignalMapping.IQ)
                clockDataDisplay1.setSignalMappingIQTOIQ();
            else
                clockDataDisplay1.setSignalMappingREALIFTOREALIF();
            // In serial mode this second call replaces the parallel mapping just drawn, so the
            // diagram ends up showing the serial mapping.
            if (N5102PortConfiguration.PARALLEL != HgPortConfiguration)
            {
                if (HgSerialSignalMapping == N5102SerialSignalMapping.BIT_INTERLEAVED_IQ)
                    clockDataDisplay1.setSignalMappingIQTOBITINTERLEAVEDIQ();
                else if (HgSerialSignalMapping == N5102SerialSignalMapping.IQ)
                    clockDataDisplay1.setSignalMappingIQTOIQ();
                else
                    clockDataDisplay1.setSignalMappingIQTOSAMPLEINTERLEAVEDIQ();
            }

            //clocks
            clockDataDisplay1.setClockRate(HgClockRate);
            // Any clock source other than INTERNAL or EXTERNAL is drawn as the device source.
            if (HgClockSource == N5102ClockSource.INTERNAL)
                mainDisplay1.setClockSourceInternal();
            else if (HgClockSource == N5102ClockSource.EXTERNAL)
                mainDisplay1.setClockSourceExternal();
            else
                mainDisplay1.setClockSourceDevice();
            // Any clock polarity other than POSITIVE is drawn as negative. The frame polarity
            // check further down tests NEGATIVE instead, so any frame polarity other than NEGATIVE
            // is drawn as positive.
            if (HgClockPolarity == N5102Polarity.POSITIVE)
                clockDataDisplay1.setClockPolarityPositive();
            else
                clockDataDisplay1.setClockPolarityNegative();
            // Clock phase and clocks per sample are passed to the diagram as their enums' integer
            // values.
            clockDataDisplay1.setClockPhase((int)HgClockPhase);
            clockDataDisplay1.setClockSkew(HgClockSkew);
            clockDataDisplay1.setClocksPerSample((int)HgClocksPerSample);
            if (HgReferenceSource == N5102ReferenceSource.INTERNAL)
                mainDisplay1.setFreqRefSourceInternal();
            else
                mainDisplay1.setFreqRefSourceExternal();

            //data
            clockDataDisplay1.setWordSize((int)HgDataSize);
            // Word alignment and bit order share the N5102BitOrder type. LSB selects the LSB
            // drawing, and every other value selects the MSB one.
            if (N5102BitOrder.LSB == HgWordAlignment)
                clockDataDisplay1.setWordAlignmentLSB();
            else
                clockDataDisplay1.setWordAlignmentMSB();
            if (N5102BitOrder.LSB == HgBitOrder)
                clockDataDisplay1.setBitOrderLSB();
            else
                clockDataDisplay1.setBitOrderMSB();
            if (HgDataIqPolarity == N5102Polarity.POSITIVE)
                clockDataDisplay1.setIQPolarityPositive();
            else
                clockDataDisplay1.setIQPolarityNegative();
            if (HgDataIqSwap == N5102State.ON)
                clockDataDisplay1.setSwapIQTrue();
            else
                clockDataDisplay1.setSwapIQFalse();
            if (HgFramePolarity == N5102Polarity.NEGATIVE)
                clockDataDisplay1.setFramePolarityNegative();
            else
                clockDataDisplay1.setFramePolarityPositive();
        }

        /// <summary>
        /// Answers the grid's request for a value by display name. Most cases only read the
        /// forwarded property. Serial/Parallel, Clock Source, Reference Frequency Source and Word
        /// Size also refresh the read-only state of dependent entries on every read, so a change
        /// made on the N5102Control outside this grid appears on the grid's next read. A name with
        /// no case leaves e.Value untouched.
        /// </summary>
        private void mPropertyBag_GetValue(object sender,PropertySpecEventArgs e)
        {
            switch(e.Property.Name)
            {
                case "Operating State":
                    e.Value = HgState;
                    break;
                case "Logic Type":
                    e.Value = this.HgLogicType;
                    break;
                case "Serial/Parallel":
                    e.Value = this.HgPortConfiguration;
                    // lastconfig holds the configuration the bag was last built for, and SetValue
                    // does not update it. The first read after any change, whether made through
                    // SetValue or elsewhere, rebuilds once and records the new value. Later reads
                    // do nothing.
                    if(this.lastconfig.Equals(HgPortConfiguration))
                    {
                        // don't do anything--nothing changed!
                    }
                    else
                    {
                        updateSerialParallel();
                        lastconfig = HgPortConfiguration;
                    }
                    break;
                case "Output Sample Rate":
                    e.Value = this.HgBreakoutSampleRate;
                    break;
                case "Resampler":
                    e.Value = HgResampler;
                    break;
                case "Clock Rate":
                    e.Value = this.HgClockRate;
                    break;
                case "Clock Source":
                    e.Value = this.HgClockSource;
                    // Each read re-evaluates which reference entries may be edited, and it redraws
                    // the clock source.
                    updateClockSource();
                    break;
                case "Clock Polarity":
                       e.Value = this.HgClockPolarity;
                    break;
                case "Clock Phase":
                    e.Value = HgClockPhase;
                    break;
                case "Clock Skew":
                    e.Value = this.HgClockSkew;
                    break;
                case "Clocks per Sample":
                    e.Value = HgClocksPerSample;
                    break;
                case "Reference Frequency":
                    e.Value = this.HgReferenceFrequency;
                    break;
                case "Reference Frequency Source":
                    e.Value = this.HgReferenceSource;
                    // Each read also re-greys Reference Frequency. With an internal reference, it
                    // writes 1.0e7 back to the control when the control holds any other value.
                    updateFrequencyReferenceSource();
                    break;
                case "Signal Mapping":
                    // One entry serves both mappings. The value returned follows the same
                    // port-configuration test that updateSerialParallel uses to choose the entry's
                    // type, so the value matches the type.
                    if(N5102PortConfiguration.PARALLEL == HgPortConfiguration)
                        e.Value = this.HgParallelSignalMapping;
                    else
                        e.Value = this.HgSerialSignalMapping;
                    break;
                case "Numeric Format":
                    e.Value = HgOutputNumericFormat;
                    break;
                case "Word Size":
                    e.Value = this.HgDataSize;
                    // Re-evaluated on every read, so Word Alignment follows a word size of 16 even
                    // when that size was set outside this grid.
                    setWordAlignmentStatus();                    
                    break;
                case "Word Alignment":
                    e.Value = this.HgWordAlignment;
                    break;
                case "Bit Order":
                    e.Value = this.HgBitOrder;
                    break;
                case "IQ Polarity":
                    e.Value = this.HgDataIqPolarity;
                    break;
                case "I Negation":
                    e.Value = this.HgINegation;
                    break;
                case "Q Negation":
                    e.Value = this.HgQNegation;
                    break;
                case "Swap IQ":
                    e.Value = this.HgDataIqSwap;
                    break;
                case "Frame Polarity":
                    e.Value = HgFramePolarity;
                    break;
                case "Frame Delay":
                    e.Value = this.HgFrameDelay;
                    break;
                case "I Gain":
                    e.Value = this.HgIGain;
                    break;
                case "Q Gain":
                    e.Value = this.HgQGain;
                    break;
                case "I Offset":
                    e.Value = this.HgIOffset;
                    break;
                case "Q Offset":
                    e.Value = this.HgQOffset;
                    break;
                case "Scaling":
                    e.Value = this.HgScale;
                    break;
                case "Rotation":
                    e.Value = this.HgRotation;
                    break;
            }
        }

        /// <summary>
        /// Writes a value the user entered back to the N5102Control by display name. It then
        /// updates dependent entries, and the diagram where the setting has one. The whole grid is
        /// refreshed afterwards, so entries whose read-only state or value changed as a side effect
        /// are redrawn.
        /// </summary>
        private void mPropertyBag_SetValue(object sender,PropertySpecEventArgs e)
        {
            //e.Value could be null if user presses Esc while editing a value
            if (e.Value == null)
                return;
            else
            {
                // An OverflowException raised in any case is dropped, and the grid still
                // refreshes. Any other exception leaves the handler before the refresh.
                try
                {
                    switch(e.Property.Name)
                    {
                        case "Operating State":
                            HgState = (N5102State) e.Value;
                            break;
                        case "Resampler":
                            HgResampler = (N5102State) e.Value;
                            // Turning the resampler off resets gain, offset, scale and rotation to
                            // their defaults when the instrument is connected, and greys those six
                            // entries.
                            EnableResamplerGrids(N5102State.ON == HgResampler);
                            break;
                        case "Logic Type":
                        	HgLogicType = (N5102LogicType)e.Value;
                            break;
                        case "Serial/Parallel":
                            HgPortConfiguration = (N5102PortConfiguration) e.Value;
                            // Rebuilds Signal Mapping with the type for the new configuration and
                            // re-greys the frame, clocks-per-sample and word-alignment entries.
                            // lastconfig is left for the next GetValue of this entry to update.
                            updateSerialParallel();
                            break;
                        case "Output Sample Rate":
                            // The diagram is drawn with HgClockRate read back after the
                            // sample-rate write, so it shows whatever clock rate the control holds
                            // at that point. The skew entry is re-evaluated against that same
                            // rate.
                            HgBreakoutSampleRate = Convert.ToDouble(e.Value);
                            clockDataDisplay1.setClockRate(HgClockRate);
                            setClockSkewStatus();
                            break;                        
                        case "Clock Rate":
                            // For example, a rate of 2.0e7 greys Clock Skew because it is not
                            // above 2.5e7, while 5.0e7 makes it editable.
                            HgClockRate = Convert.ToDouble(e.Value);
                            clockDataDisplay1.setClockRate(HgClockRate);
                            setClockSkewStatus();
                            break;
                        case "Clock Source":
                            // No redraw happens here. The greying and redraw for this entry take
                            // place in its GetValue case, on the grid's next read.
                            HgClockSource = (N5102ClockSource) e.Value;
                            break;
                        case "Clock Polarity":
                            HgClockPolarity = (N5102Polarity) e.Value;
                            if (HgClockPolarity == N5102Polarity.POSITIVE)
                                clockDataDisplay1.setClockPolarityPositive();
                            else
                                clockDataDisplay1.setClockPolarityNegative();
                            break;
                        case "Clock Phase":
                            HgClockPhase = (ClockPhaseEnum) e.Value;
                            clockDataDisplay1.setClockPhase((int)e.Value);
                            break;
                        case "Clock Skew":
                            HgClockSkew = Convert.ToDouble(e.Value);
                            clockDataDisplay1.setClockSkew(HgClockSkew);
                            break;
                        case "Clocks per Sample":
                            HgClocksPerSample = (ClocksPerSampleEnum) e.Value;
                            clockDataDisplay1.setClocksPerSample((int)e.Value);
                            break;
                        case "Reference Frequency":
                            HgReferenceFrequency = Convert.ToDouble(e.Value);
                            break;
                        case "Reference Frequency Source":
                            HgReferenceSource = (N5102ReferenceSource) e.Value;
                            break;
                        case "Signal Mapping":
                            if(N5102PortConfiguration.PARALLEL == HgPortConfiguration)
                                HgParallelSignalMapping = (N5102ParallelSignalMapping) e.Value;
                            else
                                HgSerialSignalMapping = (N5102SerialSignalMapping) e.Value;
                            // The port configuration decides which of the two mapping properties
                            // receives the value, matching the entry type that
                            // updateSerialParallel set.
                            updateSignalMapping();
                            break;
                        case "Numeric Format":
                            HgOutputNumericFormat = (N5102NumericFormat) e.Value;
                            break;
                        case "Word Size":
                            try
                            {
                                // A string such as "12" becomes 12. Text that is not a number, or
                                // a negative number, throws inside this inner try and is dropped,
                                // so the size and the diagram keep their old values.
                                HgDataSize = Convert.ToUInt32(e.Value);
                                clockDataDisplay1.setWordSize((int)HgDataSize);
                                setWordAlignmentStatus();
                            }
                            catch 
                            {
                            }
                           break;
                        case "Word Alignment":
                            HgWordAlignment = (N5102BitOrder) e.Value;
                            if (N5102BitOrder.LSB == HgWordAlignment)
                                clockDataDisplay1.setWordAlignmentLSB();
                            else
                                clockDataDisplay1.setWordAlignmentMSB();
                            break;
                        case "Bit Order":
                            HgBitOrder = (N5102BitOrder) e.Value;
                            if (N5102BitOrder.LSB == HgBitOrder)
                                clockDataDisplay1.setBitOrderLSB();
                            else
                                clockDataDisplay1.setBitOrderMSB();
                            break;
                        case "IQ Polarity":
                            HgDataIqPolarity = (N5102Polarity) e.Value;
                            if (HgDataIqPolarity == N5102Polarity.POSITIVE)
                                clockDataDisplay1.setIQPolarityPositive();
                            else
                                clockDataDisplay1.setIQPolarityNegative();
                            break;
                        case "I Negation":
                            HgINegation = (N5102State) e.Value;
                            break;
                        case "Q Negation":
                            HgQNegation = (N5102State) e.Value;
                            break;
                        case "Swap IQ":
                            HgDataIqSwap = (N5102State) e.Value;
                            if (HgDataIqSwap == N5102State.ON)
                                clockDataDisplay1.setSwapIQTrue();
                            else
                                clockDataDisplay1.setSwapIQFalse();
                            break;
                        case "Frame Polarity":
                            HgFramePolarity = (N5102Polarity) e.Value;
                            if (HgFramePolarity == N5102Polarity.NEGATIVE)
                                clockDataDisplay1.setFramePolarityNegative();
                            else
                                clockDataDisplay1.setFramePolarityPositive();
                            break;
                        case "Frame Delay":
                            try
                            {
                                // Parsed the same way as Word Size. Text that does not convert
                                // leaves the delay unchanged.
                                HgFrameDelay = Convert.ToInt32(e.Value);
                            }
                            catch 
                            {
                            }
                            break;
                        case "I Gain":
                            HgIGain = Convert.ToDouble(e.Value);
                            break;
                        case "Q Gain":
                            HgQGain = Convert.ToDouble(e.Value);
                            break;
                        case "I Offset":
                            HgIOffset = Convert.ToDouble(e.Value);
                            break;
                        case "Q Offset":
                            HgQOffset = Convert.ToDouble(e.Value);
                            break;
                        case "Scaling":
                            HgScale = Convert.ToDouble(e.Value);
                            break;
                        case "Rotation":
                            HgRotation = Convert.ToDouble(e.Value);
                            break;
                    }
                }
                catch(System.OverflowException)
                {
                }
                N5102PropertyGrid.Refresh();
            }
        }

        /// <summary>
        /// Redraws the signal mapping after a Signal Mapping write. In parallel mode it also
        /// decides whether Clocks per Sample may be edited: COMPLEXIF and the final fall-through
        /// mapping make it read-only, and IQ and both interleaved mappings make it editable. Serial
        /// mode leaves that entry alone, since updateSerialParallel has already greyed it.
        /// </summary>
        protected void updateSignalMapping()
        {
            if(N5102PortConfiguration.PARALLEL == HgPortConfiguration)
            {
                bool enabled = true;
                if (HgParallelSignalMapping == N5102ParallelSignalMapping.COMPLEXIF)
                {
                    enabled = false;
                    clockDataDisplay1.setSignalMappingIQTOCOMPLEXIF();
                }
                else if (HgParallelSignalMapping == N5102ParallelSignalMapping.INTERLEAVEDIQ)
                    clockDataDisplay1.setSignalMappingIQTOINTERLEAVEDIQ();
                else if (HgParallelSignalMapping == N5102ParallelSignalMapping.INTERLEAVEDQI)
                    clockDataDisplay1.setSignalMappingIQTOINTERLEAVEDQI();
                else if (HgParallelSignalMapping == N5102ParallelSignalMapping.IQ)
                    clockDataDisplay1.setSignalMappingIQTOIQ();
                else
                {
                    enabled = false;
                    clockDataDisplay1.setSignalMappingREALIFTOREALIF();
                }
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Clocks per Sample"), enabled);
            }
            else
            {
                if (HgSerialSignalMapping == N5102SerialSignalMapping.BIT_INTERLEAVED_IQ)
                    clockDataDisplay1.setSignalMappingIQTOBITINTERLEAVEDIQ();
                else if (HgSerialSignalMapping == N5102SerialSignalMapping.IQ)
                    clockDataDisplay1.setSignalMappingIQTOIQ();
                else
                    clockDataDisplay1.setSignalMappingIQTOSAMPLEINTERLEAVEDIQ();
            }
        }

        /// <summary>
        /// Reference Frequency is editable only with an internal clock and an external reference.
        /// For example, clock EXTERNAL with reference EXTERNAL stays read-only. This method runs
        /// from the Reference Frequency Source case in GetValue, so it runs on every grid read of
        /// that entry.
        /// </summary>
        protected void updateFrequencyReferenceSource()
        {
            bool isClockSourceInternal = HgClockSource == N5102ClockSource.INTERNAL;
            bool isReferenceSourceExternal = HgReferenceSource == N5102ReferenceSource.EXTERNAL;
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Reference Frequency"), isClockSourceInternal && isReferenceSourceExternal);
            if(HgReferenceSource == N5102ReferenceSource.INTERNAL)
            {
                if (HgReferenceFrequency != 1.0e7) //Internally, reference is locked to 10MHz. Cannot be changed.
                    HgReferenceFrequency = 1.0e7;
                mainDisplay1.setFreqRefSourceInternal();
            }
            else
                mainDisplay1.setFreqRefSourceExternal();
        }

        /// <summary>
        /// Applies the same Reference Frequency rule as updateFrequencyReferenceSource, and makes
        /// Reference Frequency Source editable only while the clock source is INTERNAL. It runs on
        /// every grid read of Clock Source.
        /// </summary>
        protected void updateClockSource()
        {
            bool isReferenceSourceGreyed = HgClockSource == N5102ClockSource.INTERNAL;
            bool isClockSourceInternal = HgClockSource == N5102ClockSource.INTERNAL;
            bool isReferenceSourceExternal = HgReferenceSource == N5102ReferenceSource.EXTERNAL;
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Reference Frequency"), isClockSourceInternal && isReferenceSourceExternal);
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Reference Frequency Source"), isReferenceSourceGreyed);
            if (HgClockSource == N5102ClockSource.INTERNAL)
                mainDisplay1.setClockSourceInternal();
            else if (HgClockSource == N5102ClockSource.EXTERNAL)
                mainDisplay1.setClockSourceExternal();
            else
                mainDisplay1.setClockSourceDevice();
        }

        /// <summary>
        /// Rebuilds the entries that depend on serial versus parallel. The Signal Mapping spec is
        /// replaced rather than changed: it is removed and a new one is inserted at the same index,
        /// which keeps its position in the grid. The new spec carries a shorter description than
        /// the one m_createUI gave it.
        /// </summary>
        protected void updateSerialParallel()
        {
            // Runs first and reads the configuration already written to the control, so Word
            // Alignment is greyed in serial mode.
            setWordAlignmentStatus();
            if(N5102PortConfiguration.PARALLEL == HgPortConfiguration)
            {
                clockDataDisplay1.setPortConfigParallel();
                // Clocks per Sample is enabled here and then greyed again below for COMPLEXIF and
                // the fall-through mapping, the same rule that updateSignalMapping applies.
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Clocks per Sample"), true);
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Frame Polarity"), false);
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Frame Delay"), false);
                // Signal Mapping must be in the bag at this point, because its index is reused for
                // the Insert.
                int i = mPropertyBag.Properties.IndexOf("Signal Mapping");
                mPropertyBag.Properties.RemoveAt(i);
                if (HgDataDirection == N5102DataDirection.INPUT)
                    mPropertyBag.Properties.Insert(i, new PropertySpec("Signal Mapping", typeof(N5102ParallelSignalMapping), m_groups[m_groupIndex + 2], "Signal Mapping", N5102ParallelSignalMapping.IQ, null, typeof(N5102InputParallelSignalMappingConverter)));
                else
                    mPropertyBag.Properties.Insert(i, new PropertySpec("Signal Mapping", typeof(N5102ParallelSignalMapping), m_groups[m_groupIndex + 2], "Signal Mapping", N5102ParallelSignalMapping.IQ, null, typeof(N5102ParallelSignalMappingConverter)));


                if (HgParallelSignalMapping == N5102ParallelSignalMapping.COMPLEXIF)
                {
                    clockDataDisplay1.setSignalMappingIQTOCOMPLEXIF();
                    EnableBagProperty(mPropertyBag.Properties.IndexOf("Clocks per Sample"), false);
                }
                else if (HgParallelSignalMapping == N5102ParallelSignalMapping.INTERLEAVEDIQ)
                    clockDataDisplay1.setSignalMappingIQTOINTERLEAVEDIQ();
                else if (HgParallelSignalMapping == N5102ParallelSignalMapping.INTERLEAVEDQI)
                    clockDataDisplay1.setSignalMappingIQTOINTERLEAVEDQI();
                else if (HgParallelSignalMapping == N5102ParallelSignalMapping.IQ)
                    clockDataDisplay1.setSignalMappingIQTOIQ();
                else
                {
                    clockDataDisplay1.setSignalMappingREALIFTOREALIF();
                    EnableBagProperty(mPropertyBag.Properties.IndexOf("Clocks per Sample"), false);
                }

            }
            else
            {
                clockDataDisplay1.setPortConfigSerial();
                // Serial mode greys Clocks per Sample and opens the two frame entries that
                // parallel mode keeps read-only.
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Clocks per Sample"), false);
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Frame Polarity"), true);
                EnableBagProperty(mPropertyBag.Properties.IndexOf("Frame Delay"), true);
                int i = mPropertyBag.Properties.IndexOf("Signal Mapping");
                mPropertyBag.Properties.RemoveAt(i);
                mPropertyBag.Properties.Insert(i, new PropertySpec("Signal Mapping", typeof(N5102SerialSignalMapping), m_groups[m_groupIndex+2], "Signal Mapping", N5102SerialSignalMapping.IQ, null, typeof(N5102SerialSignalMappingConverter)));
                if (HgSerialSignalMapping == N5102SerialSignalMapping.BIT_INTERLEAVED_IQ)
                    clockDataDisplay1.setSignalMappingIQTOBITINTERLEAVEDIQ();
                else if (HgSerialSignalMapping == N5102SerialSignalMapping.IQ)
                    clockDataDisplay1.setSignalMappingIQTOIQ();
                else
                    clockDataDisplay1.setSignalMappingIQTOSAMPLEINTERLEAVEDIQ();
            }
        }

        /// <summary>
        /// Makes Word Alignment editable only for a parallel port with a word size other than 16.
        /// For example, parallel with 12 bits is editable, while parallel with 16 bits, or any
        /// serial setting, is read-only. It is called after port-configuration or word-size changes
        /// and on every Word Size read.
        /// </summary>
        private void setWordAlignmentStatus()
        {
            bool enabled = true;
            if (N5102PortConfiguration.SERIAL == HgPortConfiguration)
                enabled = false; // Serial doesn't have a positional option; 16-bit has no upper or lower in parallel.
            else if (HgDataSize == 16)
                enabled = false; //can't set word alignment on a 16-bit word; nothing to shift it to.
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Word Alignment"), enabled);
        }

        /// <summary>
        /// Called after clock-rate and sample-rate writes and whenever focus enters the control.
        /// </summary>
        private void setClockSkewStatus()
        {
            // Clock skew is disabled at clock rates <=25MHz.

            EnableBagProperty(mPropertyBag.Properties.IndexOf("Clock Skew"), (HgClockRate > 2.5e7));
        }

        /// <summary>
        /// Sets an entry editable or read-only by replacing its whole Attributes array with a
        /// single ReadOnlyAttribute, so any other attribute on that spec is dropped. Every greying
        /// in this class goes through here except the initial read-only mark on Reference
        /// Frequency, which uses the same assignment directly.
        /// </summary>
        private void EnableBagProperty(int index, bool enabled)
        {
            // A negative index is ignored rather than used.
            if (index < 0) return;
            if (enabled)
                mPropertyBag.Properties[index].Attributes = new Attribute[] {ReadOnlyAttribute.No};
            else
                mPropertyBag.Properties[index].Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
        }
        /// <summary>
        /// Called from updateDisplay and from the Resampler write, with the resampler state.
        /// Disabling writes the six default values before greying the entries, so they show
        /// defaults rather than old values while read-only. Enabling only opens the entries and
        /// keeps the current values.
        /// </summary>
        private void EnableResamplerGrids(bool enabled)
        {
            // User is turning the resampler OFF, reset gain/rotate/etc so that user doesn't have confusing values after leaving the app and returning
            if (!enabled)
            {
                // it is conceivable that updates may be attempted while this user interface is still active
                // and the instrument is disconnected, in which case they will fail silently 
                // because the control and instrument are tied together; add a quick check for validity of instrument
                //
                if(N5102 != null && N5102.isN5102Connected == true)
                {
                    // These writes go through the Hg properties to the N5102Control, using its
                    // DEFAULT_ constants.
                    HgIGain = N5102Control.DEFAULT_GAIN;
                    HgQGain = N5102Control.DEFAULT_GAIN;
                    HgIOffset = N5102Control.DEFAULT_OFFSET;
                    HgQOffset = N5102Control.DEFAULT_OFFSET;
                    HgRotation = N5102Control.DEFAULT_ROTATION;
                    HgScale = N5102Control.DEFAULT_SCALE;
                }
            }

            EnableBagProperty(mPropertyBag.Properties.IndexOf("I Gain"), enabled);
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Q Gain"), enabled);
            EnableBagProperty(mPropertyBag.Properties.IndexOf("I Offset"), enabled);
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Q Offset"), enabled);
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Scaling"), enabled);
            EnableBagProperty(mPropertyBag.Properties.IndexOf("Rotation"), enabled);
        }
        #endregion Property Bag Management

        #region public methods
        /// <summary>
        /// Enables or disables only the grid. The header check boxes and the diagram tabs keep
        /// their state.
        /// </summary>
        public void enableGrid(bool val)
        {
            N5102PropertyGrid.Enabled = val;
        }
        /// <summary>
        /// Redraws the grid, which re-reads every value through GetValue along with that handler's
        /// side effects, and then both diagrams.
        /// </summary>
        public void RefreshAll()
        {
            N5102PropertyGrid.Refresh();
            mainDisplay1.Refresh();
            clockDataDisplay1.Refresh();
        }
        #endregion

        #region variables, properties
        /// <summary>
        /// Ten category names: entries 0 to 4 serve one data direction and entries 5 to 9 the
        /// other, selected by m_groupIndex. Each block holds the same five roles in the same order,
        /// so an offset from m_groupIndex picks the same role in either set.
        /// </summary>
        private string[] m_groups = new string[] {"General","1. Clock Setup","2. Port Configuration", "3. Data Setup", "4. Gain, Offset, Scaling","1. General","2. Clock Setup","3. Port Configuration", "4. Data Setup", "5. Gain, Offset, Scaling"};
        /// <summary>
        /// Backing field for N5102. Every Hg property reads and writes the control through it.
        /// </summary>
        private N5102Control m_ExpControl = null;
        /// <summary>
        /// The port configuration the Signal Mapping entry was last built for. GetValue compares
        /// against it to detect a change.
        /// </summary>
        private N5102PortConfiguration lastconfig;
        /// <summary>
        /// Start of the current category block in m_groups, either 0 or 5. It is set once in
        /// m_createUI.
        /// </summary>
        private int m_groupIndex;
        /// <summary>
        /// Setting this alone does not rebuild the grid. m_createUI, called by the main
        /// constructor, reads from whatever control is held here at that moment.
        /// </summary>
        public N5102Control N5102
        {
            get { return m_ExpControl; }
            set
            {
                m_ExpControl = value;
            }
        }      
        #endregion

        /// <summary>
        /// Greys the grid text while the control is disabled and restores the normal window text
        /// color when it is enabled again.
        /// </summary>
        private void N5102_User_Control_EnabledChanged(object sender, System.EventArgs e)
        {
            if (this.Enabled)
                N5102PropertyGrid.ViewForeColor = Color.FromKnownColor(KnownColor.WindowText);
            else
                N5102PropertyGrid.ViewForeColor = Color.FromKnownColor(KnownColor.InactiveCaption);
        }

        /// <summary>
        /// Each time focus enters the control, the Clock Skew entry is re-evaluated against the
        /// current clock rate. The grid then re-reads its values, picking up changes made to the
        /// N5102Control elsewhere.
        /// </summary>
        private void N5102_User_Control_Enter(object sender, System.EventArgs e)
        {
            setClockSkewStatus();
            N5102PropertyGrid.Refresh();
        }

        #region removegriditems
        /// <summary>
        /// Removes an entry from the grid by mapping the property enum to its display name. The
        /// entry must still be in the bag, because the IndexOf result goes straight to RemoveAt
        /// without the negative-index check that EnableBagProperty makes.
        /// </summary>
        public void RemoveGridItem(N5102Properties _p)
        {
            switch (_p)
            {
                case N5102Properties.BitOrder:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Bit Order"));
                    break;
                case N5102Properties.BreakoutOutputSampleRate:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Output Sample Rate"));
                    break;
                case N5102Properties.ClockPhase:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Clock Phase"));
                    break;   
                case N5102Properties.ClockPolarity:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Clock Polarity"));
                    break;   
                case N5102Properties.ClockRate:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Clock Rate"));
                    break;   
                case N5102Properties.ClocksPerSample:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Clocks per Sample"));
                    break;   
                case N5102Properties.ClockSkew:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Clock Skew"));
                    break;   
                case N5102Properties.ClockSource:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Clock Source"));
                    break;   
                case N5102Properties.DataSize:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Word Size"));
                    break;   
                case N5102Properties.FrameDelay:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Frame Delay"));
                    break;   
                case N5102Properties.FramePolarity:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Frame Polarity"));
                    break;   
                case N5102Properties.IqPolarity:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("IQ Polarity"));
                    break;   
                case N5102Properties.IqSwap:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Swap IQ"));
                    break;   
                case N5102Properties.IGain:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("I Gain"));
                    break;   
                case N5102Properties.QGain:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Q Gain"));
                    break;   
                case N5102Properties.INegation:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("I Negation"));
                    break;   
                case N5102Properties.QNegation:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Q Negation"));
                    break;   
                case N5102Properties.IOffset:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("I Offset"));
                    break;   
                case N5102Properties.QOffset:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Q Offset"));
                    break;
                case N5102Properties.LogicType:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Logic Type"));
                    break;
                case N5102Properties.NumericFormat:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Numeric Format"));
                    break;   
                case N5102Properties.ParallelSignalMapping:
                    // ParallelSignalMapping and SerialSignalMapping both name the single Signal
                    // Mapping entry, which serves both modes.
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Signal Mapping"));
                    break;   
                case N5102Properties.SerialSignalMapping:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Signal Mapping"));
                    break;   
                case N5102Properties.PortConfiguration:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Serial/Parallel"));
                    break;   
                case N5102Properties.ReferenceFrequency:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Reference Frequency"));
                    break;   
                case N5102Properties.ReferenceSource:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Reference Frequency Source"));
                    break;   
                case N5102Properties.Resampler:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Resampler"));
                    break;
                case N5102Properties.Rotation:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Rotation"));
                    break;   
                case N5102Properties.Scale:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Scaling"));
                    break;   
                case N5102Properties.State:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Operating State"));
                    break;   
                case N5102Properties.WordAlignment:
                    mPropertyBag.Properties.RemoveAt(mPropertyBag.Properties.IndexOf("Word Alignment"));
                    break;                  
                default:
                    // Any N5102Properties value without a case here throws.
                    throw new Exception("Attempting to remove an invalid property from the N5102 control.");
            }
        }
        #endregion removegriditems

        #region hint and graphics display handling

        /// <summary>
        /// Shows or hides the grid's help pane. The setter also sets the check box. Checked raises
        /// CheckedChanged only when the value changes, so the handler's call back into this setter
        /// passes the same value and the chain stops there.
        /// </summary>
        public bool HintVisible
        {
            get { return N5102PropertyGrid.HelpVisible; }
            set {
                N5102PropertyGrid.HelpVisible = value;
                hintscheckbox.Checked = value;
            }
        }

        /// <summary>
        /// Shows or hides the diagram tabs and their splitter together, and the fill-docked grid
        /// grows into the freed space. The getter reads back the tab control's visibility.
        /// </summary>
        public bool GraphicsVisible
        {
            get { return tabControl1.Visible; }
            set
            {
                tabControl1.Visible = value;
                splitter1.Visible = value;
                graphicscheckbox.Checked = value;
            }
        }
        #endregion hint and graphics display handling
        
        /// <summary>
        /// Keeps HintVisible in step with the check box when the user clicks it.
        /// </summary>
        private void hintscheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            HintVisible = hintscheckbox.Checked;
        }

        /// <summary>
        /// Keeps GraphicsVisible in step with the check box when the user clicks it.
        /// </summary>
        private void graphicscheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            GraphicsVisible = graphicscheckbox.Checked;
        }
        /// <summary>
        /// Passes the label lines to the Clock Connections diagram. Nothing here stores or checks
        /// them.
        /// </summary>
        public void SetGraphicsAppLabel(string[] label)
        {
            this.mainDisplay1.SetProductLabel(label);
        }

        #region control-forwarding properties and methods
        // These properties and methods are defined by the underlying N5102Control object,
        // and are exposed here for convenience.  So, instead of writing ctrl.N5102.ReferenceSource,
        // I can write ctrl.ReferenceSource, and it is routed through to the N5102Control.
        protected virtual N5102State HgResampler
        {
            get { return N5102.Resampler; }
            set { N5102.Resampler = value; }
        }
        /// <summary>
        /// Like every Hg property here, this reads or writes N5102 on each access with no caching,
        /// so a value read twice can differ if the control changed in between. Being virtual, any
        /// of them can be redirected by a derived class.
        /// </summary>
        protected virtual N5102State HgState
        {
            get { return N5102.State; }
            set { N5102.State = value; }
        }
        protected virtual N5102LogicType HgLogicType
        {
            get { return N5102.LogicType; }
            set { N5102.LogicType = value; }
        }
        protected virtual N5102PortConfiguration HgPortConfiguration
        {
            get { return N5102.PortConfiguration; }
            set { N5102.PortConfiguration = value; }
        }
        protected virtual N5102BitOrder HgBitOrder
        {
            get { return N5102.BitOrder; }
            set { N5102.BitOrder = value; }
        }
        protected virtual double HgClockRate
        {
            get { return N5102.ClockRate; }
            set { N5102.ClockRate = value; }
        }
        protected virtual double HgBreakoutSampleRate
        {
            get { return N5102.BreakoutSampleRate; }
            set { N5102.BreakoutSampleRate = value; }
        }
        protected virtual ClockPhaseEnum HgClockPhase
        {
            get { return N5102.ClockPhase; }
            set { N5102.ClockPhase = value; }
        }
        protected virtual N5102Polarity HgClockPolarity
        {
            get { return N5102.ClockPolarity; }
            set { N5102.ClockPolarity = value; }
        }
        protected virtual double HgClockSkew
        {
            get { return N5102.ClockSkew; }
            set { N5102.ClockSkew = value; }
        }
        protected virtual N5102ClockSource HgClockSource
        {
            get { return N5102.ClockSource; }
            set { N5102.ClockSource = value; }
        }
        /// <summary>
        /// The control stores clocks per sample as a uint, and this property converts to and from
        /// ClocksPerSampleEnum by numeric value. The enum's numeric value is therefore the count
        /// sent to the control and to the diagram.
        /// </summary>
        protected virtual ClocksPerSampleEnum HgClocksPerSample
        {
            get { return (ClocksPerSampleEnum)N5102.ClocksPerSample; }
            set { N5102.ClocksPerSample = (uint)value; }
        }
        /// <summary>
        /// Read at build time to choose categories, entries and converters. Writing it here does
        /// not rebuild the grid.
        /// </summary>
        protected virtual N5102DataDirection HgDataDirection
        {
            get { return N5102.DataDirection; }
            set { N5102.DataDirection = value; }
        }
        protected virtual N5102NumericFormat HgOutputNumericFormat
        {
            get { return N5102.NumericFormat; }
            set { N5102.NumericFormat = value; }
        }
        protected virtual N5102Polarity HgDataIqPolarity
        {
            get { return N5102.DataIqPolarity; }
            set { N5102.DataIqPolarity = value; }
        }
        protected virtual N5102State HgDataIqSwap
        {
            get { return N5102.DataIqSwap; }
            set { N5102.DataIqSwap = value; }
        }
        /// <summary>
        /// Compared with 16 in setWordAlignmentStatus and passed to the diagram as an int.
        /// </summary>
        protected virtual uint HgDataSize
        {
            get { return N5102.DataSize; }
            set { N5102.DataSize = value; }
        }
        protected virtual N5102Polarity HgFramePolarity
        {
            get { return N5102.FramePolarity; }
            set { N5102.FramePolarity = value; }
        }
        protected virtual int HgFrameDelay
        {
            get { return N5102.FrameDelay; }
            set { N5102.FrameDelay = value; }
        }
        protected virtual double HgIGain
        {
            get { return N5102.IGain; }
            set { N5102.IGain = value; }
        }
        protected virtual N5102State HgINegation
        {
            get { return N5102.INegation; }
            set { N5102.INegation = value; }
        }
        protected virtual double HgIOffset
        {
            get { return N5102.IOffset; }
            set { N5102.IOffset = value; }
        }
        protected virtual double HgQGain
        {
            get { return N5102.QGain; }
            set { N5102.QGain = value; }
        }
        protected virtual N5102State HgQNegation
        {
            get { return N5102.QNegation; }
            set { N5102.QNegation = value; }
        }
        protected virtual double HgQOffset
        {
            get { return N5102.QOffset; }
            set { N5102.QOffset = value; }
        }
        protected virtual N5102ReferenceSource HgReferenceSource
        {
            get { return N5102.ReferenceSource; }
            set { N5102.ReferenceSource = value; }
        }
        /// <summary>
        /// Forced to 1.0e7 by updateFrequencyReferenceSource whenever the reference source is
        /// INTERNAL and the value differs.
        /// </summary>
        protected virtual double HgReferenceFrequency
        {
            get { return N5102.ReferenceFrequency; }
            set { N5102.ReferenceFrequency = value; }
        }
        protected virtual double HgRotation
        {
            get { return N5102.Rotation; }
            set { N5102.Rotation = value; }
        }
        protected virtual double HgScale
        {
            get { return N5102.Scale; }
            set { N5102.Scale = value; }
        }
        /// <summary>
        /// Only one of the two mapping properties is in use at a time, chosen by
        /// HgPortConfiguration in GetValue, SetValue and the update helpers. The other keeps its
        /// last value.
        /// </summary>
        protected virtual N5102ParallelSignalMapping HgParallelSignalMapping
        {
            get { return N5102.ParallelSignalMapping; }
            set { N5102.ParallelSignalMapping = value; }
        }
        protected virtual N5102SerialSignalMapping HgSerialSignalMapping
        {
            get { return N5102.SerialSignalMapping; }
            set { N5102.SerialSignalMapping = value; }
        }
        protected virtual N5102BitOrder HgWordAlignment
        {
            get { return N5102.WordAlignment; }
            set { N5102.WordAlignment = value; }
        }
        #endregion


	}
}
