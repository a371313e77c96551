/*
 * Holds the settings of a two-channel arbitrary waveform generator as properties that a property
 * grid can show and edit, with attributes setting each one's category, label, order, default and
 * text converter. Most properties only read and write a private field and never talk to the
 * instrument; GetOptions is the only member here that sends a query. The members that do work are
 * linked through the per-channel DAC width (Trace1DWidth, Trace2DWidth): the direct-mode and
 * interpolated-mode properties are views over that width, converted both ways by helper methods.
 * ApplyChannelSkew splits one skew value into coarse and fine delays, writes them to a driver
 * object and copies back what the driver holds. ValidateSampleRate checks the clock rate each
 * channel would use and throws when it is out of range.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Agilent.SignalStudio.Hardware;
using Agilent.SignalStudio.PropertySupport;
using DisplayNameAttribute = Agilent.SignalStudio.PropertySupport.DisplayNameAttribute;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    public class AxieAwgNavigator : AxieAwg
    {
        
        /// <summary>
        /// Sends the IEEE 488.2 options query through the base class Query and returns the reply
        /// string unparsed.
        /// </summary>
        public override string GetOptions()
        {
            return Query("*OPT?");
        }

        #region class constructor

        /// <summary>
        /// Chains to the address constructor with an empty address, so every setting starts from
        /// the field initializers below.
        /// </summary>
        public AxieAwgNavigator() : this(string.Empty)
        {
        }
        #endregion
             #region local variables

        /// <summary>
        /// The numeric prefixes set the category order, because the grid sorts categories
        /// alphabetically. Channel 2 display names match channel 1's except for a trailing space.
        /// </summary>
        private const string categoryConfig = "1. Configuration";
        private const string categoryBasic = "2. Basic";
        private const string categoryCh1Output = "3. Channel 1 Settings ";
        private const string categoryCh2Output = "4. Channel 2 Settings ";
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value rather than being set from the
        /// DefaultValue attribute.
        /// </summary>
        private AxieAwgActiveChannel activeChannel;
        private InstrumentModelNumber instrumentModelNumber = InstrumentModelNumber.M8190A;
        private bool instrumentCoupleEnabled = true;
        /// <summary>
        /// These initializers should stay equal to the DefaultValue attributes of their properties.
        /// If they differ, the grid shows the starting value as changed, and a reset gives a
        /// different value than construction did.
        /// </summary>
        private AxieAwgReferenceSource reference_clock = AxieAwgReferenceSource.Axi;
        private double referencefrequency = 10e6;
        /// <summary>
        /// 2e8 is 200 MHz. With this default and an Internal clock source, ValidateSampleRate
        /// throws, because 2e8 is below its 1e9 lower bound.
        /// </summary>
        private double InternalSamplRate = 2e8;
        private double m_ExternalFrequencyRaster = 7.2e9;
        private AxieAwgChannelClockSource m_FrequencyRasterSource1 = AxieAwgChannelClockSource.Internal;
        private AxieAwgChannelClockSource m_FrequencyRasterSource2 = AxieAwgChannelClockSource.Internal;
        private AxieAwgChannelClockSource m_Sample_Clock_Out = AxieAwgChannelClockSource.Internal;
        bool Channel1outputstatus = true;
        bool Channel2outputstatus = true;
        bool Channel1Compoutputstatus = false;
        bool Channel2Compoutputstatus = false;

        AxieAwgOutputMode Channel1mode = AxieAwgOutputMode.Interpolated;
        AxieAwgOutputMode Channel2mode = AxieAwgOutputMode.Interpolated;

        /// <summary>
        /// This initializer has no lasting effect: the direct-mode getter overwrites the field from
        /// the DAC width. With the INTX3 default width, the first read returns Bits12.
        /// </summary>
        AxieAwgOutputDirectMode Channel1DirectOutputmode = AxieAwgOutputDirectMode.Bits14;
        AxieAwgOutputDirectMode Channel2DirectOutputmode = AxieAwgOutputDirectMode.Bits14;

        AxieAwgOutputRoute Channel1outroute = AxieAwgOutputRoute.Direct;
        AxieAwgOutputRoute Channel2outroute = AxieAwgOutputRoute.Direct;

        /// <summary>
        /// One enum stores both the direct widths (WPRecision, WSPeed) and the interpolation
        /// factors (INTX3 to INTX48). Each channel therefore has a single source of truth for both
        /// views.
        /// </summary>
        AxieAwgOutputDacWidth Channel1DacMode = AxieAwgOutputDacWidth.INTX3;
        AxieAwgOutputDacWidth Channel2DacMode = AxieAwgOutputDacWidth.INTX3;
        AxieAwgDacFormat Dac1Format1 = AxieAwgDacFormat.NRZ;
        AxieAwgDacFormat Dac2Format2 = AxieAwgDacFormat.NRZ;
        double Dac1Voltage1 = 0.7;
        double Dac2Voltage2 = 0.7;
        double Dac1VoltageOffset1 = 0.0;
        double Dac2VoltageOffset2 = 0.0;
        double Output1DiffOffset1 = 0;
        double Output2DiffOffset2 = 0;
        double FineDelay1 = 0.0;
        double FineDelay2 = 0.0;
        double CoarseDelay1 = 0.0;
        double CoarseDelay2 = 0.0;
        double chskew = 0.0;
        bool Arm1ReducedNoiseFloor1 = true;
        bool Arm2ReducedNoiseFloor2 = true;
        double carrier1Frequency = 1e9;
        double carrier2Frequency = 1e9;
        /// <summary>
        /// Starts inside the 0 to 2.83 range that the CarrierScale setters clamp to.
        /// </summary>
        double m_carrier1Scale = 2.82;
        double m_carrier2Scale = 2.82;

        #endregion

        /// <summary>
        /// Passes the address to the base class; this class keeps no copy of it.
        /// </summary>
        public AxieAwgNavigator(string address) : base(address)
        {
        }

        #region Configurations


        [RtfDescription("SignalGeneratorInstrumentModelNumberDescr")]
        [Category(categoryConfig)]
        [DisplayName("Instrument Model Number")]
        [DefaultValue(InstrumentModelNumber.M8190A)]
        [ReadOnly(true)]
        public override InstrumentModelNumber InstrumentModelNumber
        {
            // Always returns M8190A and has no setter, so it matches the ReadOnly attribute
            // whatever the instrumentModelNumber field holds.
            get { return InstrumentModelNumber.M8190A; }
        }

        #endregion

        #region Category: Basic

        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [DisplayName("Channel Coupling")]
        [Category(categoryBasic)]
        [Position(10)]
        [DefaultValue(true)]
        [RtfDescription("AxieAwgChannelCoupling")]
        public override bool InstrumentCoupleState
        {
            get
            {
                return instrumentCoupleEnabled;
            }
            set
            {
                instrumentCoupleEnabled = value;
            }
        }

        [RtfDescription("AxieAwgActiveChannel")]
        [Category(categoryBasic)]
        [DisplayName("Active Channel")]
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
        [DefaultValue(AxieAwgActiveChannel.Ch1)]
        [Position(10)]
        public virtual AxieAwgActiveChannel ActiveChannel
        {
            get { return activeChannel; }
            set { activeChannel = value; }
        }

        [RtfDescription("AxieAwgReferenceSource")]
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
        [DisplayName("Reference Source")]
        [Position(10)]
        [Category(categoryBasic)]
        [DefaultValue(AxieAwgReferenceSource.Axi)]
        public override AxieAwgReferenceSource ReferenceSource
        {
            get { return reference_clock; }
            set { reference_clock = value; }
        }

        [RtfDescription("AxieAwgReferenceFrequency")]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [DisplayName("Reference Frequency")]
        [DefaultValue(10e6)]
        [Category(categoryBasic)]
        [Position(20)]

        public override double ReferenceFrequency
        {
            get { return referencefrequency; }
            set { referencefrequency = value; }
        }


        /// <summary>
        /// Labelled as the internal sample rate. ValidateSampleRate reads it for a channel whose
        /// clock source is Internal.
        /// </summary>
        [RtfDescription("AxieAwgInternalSampleRate")]
        [Category(categoryBasic)]
        [DisplayName("Internal Sample Rate")]
        [DefaultValue(2e8)]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [Position(30)]
        public override double FrequencyRaster
        {
            get
            {
                return InternalSamplRate;
            }
            set
            {
                InternalSamplRate = value;
            }
        }
        /// <summary>
        /// ValidateSampleRate reads this for a channel whose clock source is anything other than
        /// Internal.
        /// </summary>
        [RtfDescription("AxieAwgExternalSampleRate")]
        [Category(categoryBasic)]
        [DisplayName("External Sample Rate")]
        [DefaultValue(7.2e9)]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [Position(40)]
        public override double ExternalFrequencyRaster
        {
            get { return m_ExternalFrequencyRaster; }
            set { m_ExternalFrequencyRaster = value; }
        }
        #endregion

        #region Channel settings
        /// <summary>
        /// Chooses which rate ValidateSampleRate checks for channel 1. Any value other than
        /// Internal selects ExternalFrequencyRaster.
        /// </summary>
        [RtfDescription("AxieAwgClockSource")]
        [Category(categoryCh1Output)]
        [DefaultValue(AxieAwgChannelClockSource.Internal)]
        [DisplayName("Clock Source")]
        [Position(10)]
        public override AxieAwgChannelClockSource FrequencyRasterSource1
        {
            get { return m_FrequencyRasterSource1; }
            set { m_FrequencyRasterSource1 = value; }
        }
        /// <summary>
        /// Chooses the rate that ValidateSampleRate checks for every channel number other than 1.
        /// </summary>
        [RtfDescription("AxieAwgClockSource")]
        [Category(categoryCh2Output)]
        [DefaultValue(AxieAwgChannelClockSource.Internal)]
        [DisplayName("Clock Source ")]
        [Position(10)]
        public override AxieAwgChannelClockSource FrequencyRasterSource2
        {
            get { return m_FrequencyRasterSource2; }
            set { m_FrequencyRasterSource2 = value; }
        }
        /// <summary>
        /// Stored only; no member of this class reads it.
        /// </summary>
        [RtfDescription("AxieAwgSampleClockOutSource")]
        [Category(categoryBasic)]
        [DefaultValue(AxieAwgChannelClockSource.Internal)]
        [DisplayName("Sample Clock Out Source")]
        [Position(130)]
        public override AxieAwgChannelClockSource OutputSampleClockSource
        {
            get { return m_Sample_Clock_Out; }
            set { m_Sample_Clock_Out = value; }
        }
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [RtfDescription("AxieAwgOutputState")]
        [Category(categoryCh1Output)]
        [DefaultValue(true)]
        [DisplayName("Output State")]
        [Position(60)]
        public override bool Output1Enabled
        {
            get
            {
                return Channel1outputstatus;
            }
            set
            {
                Channel1outputstatus = value;
            }
        }
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [RtfDescription("AxieAwgOutputState")]
        [Category(categoryCh2Output)]
        [DefaultValue(true)]
        [DisplayName("Output State ")]
        [Position(60)]
        public override bool Output2Enabled
        {
            get
            {
                return Channel2outputstatus;
            }
            set
            {
                Channel2outputstatus = value;
            }
        }
        [RtfDescription("AxieAwgComplementOutputState")]
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [Category(categoryCh1Output)]
        [DefaultValue(false)]
        [DisplayName("Complement Amp Output State")]
        [Position(60)]
        public override bool Output1ComplementEnabled
        {
            get
            {
                return Channel1Compoutputstatus;
            }
            set
            {
                Channel1Compoutputstatus = value;
            }
        }
        [RtfDescription("AxieAwgComplementOutputState")]
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [Category(categoryCh2Output)]
        [DefaultValue(false)]
        [DisplayName("Complement Amp Output State ")]
        [Position(60)]
        public override bool Output2ComplementEnabled
        {
            get
            {
                return Channel2Compoutputstatus;
            }
            set
            {
                Channel2Compoutputstatus = value;
            }
        }
        [RtfDescription("AxieAwgOutputRoute")]
        [Category(categoryCh1Output)]
        [DefaultValue(AxieAwgOutputRoute.Direct)]
        [DisplayName("Output Route")]
        [Position(50)]
        public override AxieAwgOutputRoute Output1Route
        {
            get
            {
                return Channel1outroute;
            }
            set
            {
                Channel1outroute = value;
            }
        }
        [RtfDescription("AxieAwgOutputRoute")]
        [Category(categoryCh2Output)]
        [DefaultValue(AxieAwgOutputRoute.Direct)]
        [DisplayName("Output Route ")]
        [Position(51)]
        public override AxieAwgOutputRoute Output2Route
        {
            get
            {
                return Channel2outroute;
            }
            set
            {
                Channel2outroute = value;
            }
        }
        /// <summary>
        /// Read-only in the grid but settable from code. Both direct-mode setters check this value
        /// before they change any DAC width.
        /// </summary>
        [RtfDescription("AxieAwgOutputMode")]
        [Category(categoryCh1Output)]
        [DefaultValue(AxieAwgOutputMode.Interpolated)]
        [DisplayName("Output Mode")]
        [Position(20)]
        [ReadOnly(true)]
        public virtual AxieAwgOutputMode Ch1OutputMode
        {
            get
            {
                return Channel1mode;
            }
            set
            {
                Channel1mode = value;
            }
        }
        /// <summary>
        /// Same as channel 1: read-only in the grid and settable from code.
        /// </summary>
        [RtfDescription("AxieAwgOutputMode")]
        [Category(categoryCh2Output)]
        [DefaultValue(AxieAwgOutputMode.Interpolated)]
        [DisplayName("Output Mode ")]
        [Position(20)]
        [ReadOnly(true)]
        public virtual AxieAwgOutputMode Ch2OutputMode
        {
            get
            {
                return Channel2mode;
            }
            set
            {
                Channel2mode = value;
            }
        }
        /// <summary>
        /// Hidden from the grid; the Interpolated Mode rows and the DAC width carry the visible
        /// state.
        /// </summary>
        [RtfDescription("AxieAwgDirectMode")]
        [Category(categoryCh1Output)]
        [DefaultValue(AxieAwgOutputDirectMode.Bits14)]
        [DisplayName("Direct Mode")]
        [Position(30)]
        [Browsable(false)]
        public virtual AxieAwgOutputDirectMode Ch1DirectOutputMode
        {
            // Derives the value from Trace1DWidth: WPRecision gives Bits14, and any other width,
            // including the INTX factors, gives Bits12. The result also overwrites the backing
            // field.
            get
            {
                if (Trace1DWidth == AxieAwgOutputDacWidth.WPRecision)
                {
                    Channel1DirectOutputmode = AxieAwgOutputDirectMode.Bits14;
                }
                else
                {
                    Channel1DirectOutputmode = AxieAwgOutputDirectMode.Bits12;
                }
                return Channel1DirectOutputmode;
            }
            // Stores the value, but changes the widths only when Ch1OutputMode is Direct.
            // Otherwise the next get overwrites the stored value from Trace1DWidth, so the change
            // does not persist.
            set
            {
                Channel1DirectOutputmode = value;

                if (Ch1OutputMode == AxieAwgOutputMode.Direct)
                {
                    if (Channel1DirectOutputmode == AxieAwgOutputDirectMode.Bits14)
                    {
                        // Both channels get the same width. For example, setting Bits12 in Direct
                        // mode makes Ch2DirectOutputMode read back as Bits12 too.
                        Trace1DWidth = AxieAwgOutputDacWidth.WPRecision;
                        Trace2DWidth = AxieAwgOutputDacWidth.WPRecision;
                    }
                    else
                    {
                        Trace1DWidth = AxieAwgOutputDacWidth.WSPeed;
                        Trace2DWidth = AxieAwgOutputDacWidth.WSPeed;
                    }
                }
            }
        }
        [RtfDescription("AxieAwgDirectMode")]
        [Category(categoryCh2Output)]
        [DefaultValue(AxieAwgOutputDirectMode.Bits14)]
        [DisplayName("Direct Mode ")]
        [Position(30)]
        [Browsable(false)]
        public virtual AxieAwgOutputDirectMode Ch2DirectOutputMode
        {
            // Same rule as channel 1, derived from Trace2DWidth.
            get
            {
                if (Trace2DWidth == AxieAwgOutputDacWidth.WPRecision)
                {
                    Channel2DirectOutputmode = AxieAwgOutputDirectMode.Bits14;
                }
                else
                {
                    Channel2DirectOutputmode = AxieAwgOutputDirectMode.Bits12;
                }
                return Channel2DirectOutputmode;
            }
            // Like the channel 1 setter, it checks Ch1OutputMode and writes the width of both
            // traces.
            set
            {
                Channel2DirectOutputmode = value;

                if (Ch1OutputMode == AxieAwgOutputMode.Direct)
                {
                    if (Channel2DirectOutputmode == AxieAwgOutputDirectMode.Bits14)
                    {
                        Trace1DWidth = AxieAwgOutputDacWidth.WPRecision;
                        Trace2DWidth = AxieAwgOutputDacWidth.WPRecision;
                    }
                    else
                    {
                        Trace1DWidth = AxieAwgOutputDacWidth.WSPeed;
                        Trace2DWidth = AxieAwgOutputDacWidth.WSPeed;
                    }
                }
            }
        }
        /// <summary>
        /// Holds the channel 1 DAC width behind Ch1DirectOutputMode, InterpolatedMode1 and
        /// GetWaveformDacWidth(1); hidden from the grid.
        /// </summary>
        [Browsable(false)]
        public override AxieAwgOutputDacWidth Trace1DWidth
        {
            get
            {
                return Channel1DacMode;
            }
            set
            {
                Channel1DacMode = value;
            }
        }
        /// <summary>
        /// Holds the channel 2 DAC width behind Ch2DirectOutputMode, InterpolatedMode2 and
        /// GetWaveformDacWidth(2).
        /// </summary>
        [Browsable(false)]
        [Description("Use this command or query to set or get channel 2 waveform output mode. ")]
        public override AxieAwgOutputDacWidth Trace2DWidth
        {
            get
            {
                return Channel2DacMode;
            }
            set
            {
                Channel2DacMode = value;
            }
        }
        [RtfDescription("AxieAwgDacFormat")]
        [Category(categoryCh1Output)]
        [DefaultValue(AxieAwgDacFormat.NRZ)]
        [DisplayName("DAC Format")]
        [Position(75)]
        public override AxieAwgDacFormat Dac1Format
        {
            get
            {
                return Dac1Format1;
            }
            set
            {
                Dac1Format1 = value;
            }
        }
        [RtfDescription("AxieAwgDacFormat")]
        [Category(categoryCh2Output)]
        [DefaultValue(AxieAwgDacFormat.NRZ)]
        [DisplayName("DAC Format ")]
        [Position(75)]
        public override AxieAwgDacFormat Dac2Format
        {
            get
            {
                return Dac2Format2;
            }
            set
            {
                Dac2Format2 = value;
            }
        }
        /// <summary>
        /// VoltageConverter formats the value for display; the setter stores any double without a
        /// range check.
        /// </summary>
        [RtfDescription("AxieAwgOutputVoltage")]
        [Category(categoryCh1Output)]
        [DefaultValue(0.7)]
        [DisplayName("DAC Voltage")]
        [Position(80)]
        [TypeConverter(typeof(VoltageConverter))]                
        public override double Dac1Voltage
        {
            get
            {
                return Dac1Voltage1;
            }
            set
            {
                Dac1Voltage1 = value;
            }
        }
        [RtfDescription("AxieAwgOutputVoltage")]
        [Category(categoryCh2Output)]
        [DefaultValue(0.7)]
        [DisplayName("DAC Voltage ")]
        [Position(80)]
        [TypeConverter(typeof(VoltageConverter))]                
        public override double Dac2Voltage
        {
            get
            {
                return Dac2Voltage2;
            }
            set
            {
                Dac2Voltage2 = value;
            }
        }
        [RtfDescription("AxieAwgOutputVoltageOffset")]
        [Category(categoryCh1Output)]
        [DefaultValue(0.0)]
        [DisplayName("DAC Voltage Offset")]
        [Position(90)]
        [TypeConverter(typeof(VoltageConverter))]
        public override double Dac1VoltageOffset
        {
            get
            {
                return Dac1VoltageOffset1;
            }
            set
            {
                Dac1VoltageOffset1 = value;
            }
        }
        [RtfDescription("AxieAwgOutputVoltageOffset")]
        [Category(categoryCh2Output)]
        [DefaultValue(0.0)]
        [DisplayName("DAC Voltage Offset ")]
        [Position(90)]
        [TypeConverter(typeof(VoltageConverter))]
        public override double Dac2VoltageOffset
        {
            get
            {
                return Dac2VoltageOffset2;
            }
            set
            {
                Dac2VoltageOffset2 = value;
            }
        }
        [RtfDescription("AxieAwgDifferentialOffset")]
        [Category(categoryCh1Output)]
        [DefaultValue(0.0)]
        [DisplayName("Differential Offset")]
        [Position(100)]
        public override double Output1DiffOffset
        {
            get
            {
                return Output1DiffOffset1;
            }
            set
            {
                Output1DiffOffset1 = value;
            }
        }
        [RtfDescription("AxieAwgDifferentialOffset")]
        [Category(categoryCh2Output)]
        [DefaultValue(0.0)]
        [DisplayName("Differential Offset ")]
        [Position(100)]
        public override double Output2DiffOffset
        {
            get
            {
                return Output2DiffOffset2;
            }
            set
            {
                Output2DiffOffset2 = value;
            }
        }
        /// <summary>
        /// Fine delay of channel 1. ApplyChannelSkew rewrites it, together with the other three
        /// delays, from ChannelSkew.
        /// </summary>
        [RtfDescription("AxieAwgFineDelay")]
        [Category(categoryCh1Output)]
        [DefaultValue(0.0)]
        [DisplayName("Fine Delay")]
        [TypeConverter(typeof(AwgShortTimeConverter))]
        [Position(110)]
        public override double ArmDelay1
        {
            get
            {
                return FineDelay1;
            }
            set
            {
                FineDelay1 = value;
            }
        }
        [RtfDescription("AxieAwgFineDelay")]
        [Category(categoryCh2Output)]
        [DefaultValue(0.0)]
        [DisplayName("Fine Delay ")]
        [TypeConverter(typeof(AwgShortTimeConverter))]
        [Position(110)]
        public override double ArmDelay2
        {
            get
            {
                return FineDelay2;
            }
            set
            {
                FineDelay2 = value;
            }
        }
        /// <summary>
        /// Coarse delay of channel 1; ApplyChannelSkew writes it to the driver and copies back the
        /// value the driver holds.
        /// </summary>
        [RtfDescription("AxieAwgCoarseDelay")]
        [Category(categoryCh1Output)]
        [DefaultValue(0.0)]
        [DisplayName("Coarse Delay")]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [Position(120)]
        public override double ArmCoarseDelay1
        {
            get
            {
                return CoarseDelay1;
            }
            set
            {
                CoarseDelay1 = value;
            }
        }
        [RtfDescription("AxieAwgCoarseDelay")]
        [Category(categoryCh2Output)]
        [DefaultValue(0.0)]
        [DisplayName("Coarse Delay ")]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [Position(120)]
        public override double ArmCoarseDelay2
        {
            get
            {
                return CoarseDelay2;
            }
            set
            {
                CoarseDelay2 = value;
            }
        }
        [RtfDescription("AxieAwgReducedNoiseFloor")]
        [Category(categoryCh1Output)]
        [DefaultValue(true)]       
        [DisplayName("Reduced Noise Floor")]
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [Position(130)]
        public override bool Arm1ReducedNoiseFloor
        {
            get
            {
                return Arm1ReducedNoiseFloor1;
            }
            set
            {
                Arm1ReducedNoiseFloor1 = value;
            }
        }
        [RtfDescription("AxieAwgReducedNoiseFloor")]
        [Category(categoryCh2Output)]
        [DefaultValue(true)]
        [DisplayName("Reduced Noise Floor ")]
        [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
        [Position(130)]
        public override bool Arm2ReducedNoiseFloor
        {
            get
            {
                return Arm2ReducedNoiseFloor2;
            }
            set
            {
                Arm2ReducedNoiseFloor2 = value;
            }
        }
        [RtfDescription("AxieAwgCarrierFrequency")]
        [Category(categoryCh1Output)]
        [DefaultValue(1e9)]
        [DisplayName("Carrier Frequency")]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [Position(140)]
        public override double Carrier1Frequency
        {
            get
            {
                return carrier1Frequency;
            }
            set
            {
                carrier1Frequency = value;
            }
        }
        [RtfDescription("AxieAwgCarrierFrequency")]
        [Category(categoryCh2Output)]
        [DefaultValue(1e9)]
        [DisplayName("Carrier Frequency ")]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [Position(140)]
        public override double Carrier2Frequency
        {
            get
            {
                return carrier2Frequency;
            }
            set
            {
                carrier2Frequency = value;
            }
        }
        [RtfDescription("AxieAwgCarrierScale")]
        [Category(categoryCh1Output)]
        [DefaultValue(2.82)]
        [DisplayName("Carrier Scale")]
        [Position(150)]
        public override double CarrierScale1
        {
            get
            {
                return m_carrier1Scale;
            }
            // Clamps the value into 0 to 2.83 before storing it; for example, 3.0 is stored as
            // 2.83 and -1 as 0. NaN fails both comparisons and is stored unchanged.
            set
            {
                // max carrier scale is 2.83
                if (value > 2.83)
                {
                    value = 2.83;
                }
                if (value < 0.0)
                {
                    value = 0.0;
                }
                m_carrier1Scale = value;
            }
        }
        [RtfDescription("AxieAwgCarrierScale")]
        [Category(categoryCh2Output)]
        [DefaultValue(2.82)]
        [DisplayName("Carrier Scale ")]
        [Position(150)]
        public override double CarrierScale2
        {
            get
            {
                return m_carrier2Scale;
            }
            set
            {
                // max carrier scale is 2.83
                if (value > 2.83)
                {
                    value = 2.83;
                }
                if (value < 0.0)
                {
                    value = 0.0;
                }
                m_carrier2Scale = value;
            }
        }

        #endregion


        /// <summary>
        /// Hidden from the grid and the debugger. A positive value means channel 2 is delayed
        /// relative to channel 1, matching the formula at the end of ApplyChannelSkew.
        /// </summary>
        [Category(categoryBasic)]
        [DisplayName("I/Q Skew")]
        [Description("Gets or sets the I/Q skew of AWG")]
        [DefaultValue(0.0)]
        [Position(80)]
        [Browsable(false)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]        
        public virtual double ChannelSkew
        {
            get
            {
                return chskew;
            }
            set
            {
                chskew = value;
            }
        }

        /// <summary>
        /// Puts the skew magnitude on the lagging channel and zeroes the other channel's coarse
        /// delay. The coarse part is written to the driver and read back, and whatever the driver
        /// did not keep goes into a fine delay. Every value is mirrored into this object's
        /// properties, and ChannelSkew is then recomputed from what was applied.
        /// </summary>
        internal void ApplyChannelSkew(AxieAwg driver)
        {

            AxieAwgNavigator navigator = this;
            // Only the magnitude is split into delays; the sign picks the branch. A skew of zero
            // takes the first branch, which zeroes channel 1's delays.
            double channelTimeSkew = Math.Abs(navigator.ChannelSkew);

            if (navigator.ChannelSkew >= 0)
            {
                driver.ArmCoarseDelay1 = 0.0;
                navigator.ArmCoarseDelay1 = 0.0;

                driver.ArmCoarseDelay2 = channelTimeSkew;
                // Reads back from the driver rather than copying channelTimeSkew, so the remainder
                // reflects the value the driver actually holds (for example, a rounded one).
                navigator.ArmCoarseDelay2 = driver.ArmCoarseDelay2;

                // Example: a skew of 3e-9 that reads back as a coarse delay of 2.5e-9 leaves
                // 0.5e-9 for fine delay 2. A read-back of 3.2e-9 leaves -0.2e-9.
                var remainingTime = channelTimeSkew - navigator.ArmCoarseDelay2;

                if (remainingTime >= 0.0)
                {
                    driver.ArmDelay1 = 0.0;
                    navigator.ArmDelay1 = 0.0;

                    driver.ArmDelay2 = remainingTime;
                    navigator.ArmDelay2 = driver.ArmDelay2;
                }
                else
                {
                    driver.ArmDelay2 = 0.0;
                    navigator.ArmDelay2 = 0.0;

                    // A negative remainder means the coarse delay overshot. Delaying channel 1 by
                    // the excess cancels it: 3.2e-9 coarse on channel 2 with 0.2e-9 fine on
                    // channel 1 nets 3.0e-9.
                    driver.ArmDelay1 = -remainingTime;
                    navigator.ArmDelay1 = driver.ArmDelay1;
                }
            }
            else
            {
                driver.ArmCoarseDelay2 = 0.0;
                navigator.ArmCoarseDelay2 = 0.0;

                driver.ArmCoarseDelay1 = channelTimeSkew;
                navigator.ArmCoarseDelay1 = driver.ArmCoarseDelay1;

                // Mirror of the positive branch, with the roles of the two channels swapped.
                var remainingTime = channelTimeSkew - navigator.ArmCoarseDelay1;

                if (remainingTime >= 0.0)
                {
                    driver.ArmDelay2 = 0.0;
                    navigator.ArmDelay2 = 0.0;

                    driver.ArmDelay1 = remainingTime;
                    navigator.ArmDelay1 = driver.ArmDelay1;
                }
                else
                {
                    driver.ArmDelay1 = 0.0;
                    navigator.ArmDelay1 = 0.0;

                    driver.ArmDelay2 = -remainingTime;
                    navigator.ArmDelay2 = driver.ArmDelay2;
                }
            }

            // Stores the net delay actually applied. When the driver keeps the values exactly, it
            // equals the requested skew; otherwise it reflects the driver's read-backs.
            navigator.ChannelSkew = navigator.ArmCoarseDelay2 + navigator.ArmDelay2 - navigator.ArmCoarseDelay1 - navigator.ArmDelay1;
        }
               
        /// <summary>
        /// Only 1 and 2 are valid; 0, negative numbers and 3 or more return false.
        /// </summary>
        public virtual bool IsValidChannel(int channel)
        {
            return ((channel > 0) && (channel <= 2));
        }
        /// <summary>
        /// An invalid channel returns WPRecision rather than throwing.
        /// </summary>
        public virtual AxieAwgOutputDacWidth GetWaveformDacWidth(int channel)
        {
            AxieAwgOutputDacWidth width = AxieAwgOutputDacWidth.WPRecision;
            if (IsValidChannel(channel))
            {
                if (channel == 1)
                {
                    width = Trace1DWidth;
                }
                else 
                {
                    width = Trace2DWidth;
                }

            }
            return width;
        }

        /// <summary>
        /// Maps the four INTX widths to their interpolated modes. WPRecision, WSPeed and any other
        /// value fall back to INTx3, so a channel in direct mode shows INTx3 as its interpolated
        /// mode.
        /// </summary>
        public virtual InterpolatedMode ConvertToInterpolatedMode(AxieAwgOutputDacWidth width)
        {
            InterpolatedMode mode = InterpolatedMode.INTx3;
            if (width == AxieAwgOutputDacWidth.INTX3)
            {
                mode = InterpolatedMode.INTx3;
            }
            else if (width == AxieAwgOutputDacWidth.INTX12)
            {
                mode = InterpolatedMode.INTx12;
            }
            else if (width == AxieAwgOutputDacWidth.INTX24)
            {
                mode = InterpolatedMode.INTx24;
            }
            else if (width == AxieAwgOutputDacWidth.INTX48)
            {
                mode =InterpolatedMode.INTx48;
            }
            else
            {
                mode = InterpolatedMode.INTx3;
            }
            return mode;
        }

        /// <summary>
        /// Inverse of ConvertToInterpolatedMode; any mode outside the four known values yields
        /// INTX3. A round trip such as INTx12 to INTX12 to INTx12 keeps the value.
        /// </summary>
        private AxieAwgOutputDacWidth ConvertDacWidth(InterpolatedMode mode)
        {
            AxieAwgOutputDacWidth width = AxieAwgOutputDacWidth.INTX3;
            if (mode == InterpolatedMode.INTx3)
            {
                width = AxieAwgOutputDacWidth.INTX3;
            }
            else if (mode == InterpolatedMode.INTx12)
            {
                width = AxieAwgOutputDacWidth.INTX12;
            }
            else if (mode == InterpolatedMode.INTx24)
            {
                width = AxieAwgOutputDacWidth.INTX24;
            }
            else if (mode == InterpolatedMode.INTx48)
            {
                width = AxieAwgOutputDacWidth.INTX48;
            }
            return width;
        }
      
        /// <summary>
        /// An invalid channel resolves through WPRecision and so returns INTx3.
        /// </summary>
        protected InterpolatedMode GetInterpolatedOutputMode(int channel)
        {
            AxieAwgOutputDacWidth width = GetWaveformDacWidth(channel);
            return ConvertToInterpolatedMode(width);
        }
        /// <summary>
        /// isInterpolated is a local set to true, so the width is written whenever the channel is 1
        /// or 2. This replaces any direct-mode width on that channel.
        /// </summary>
        public virtual void SetInterpolatedOutputMode(InterpolatedMode mode, int channel)
        {
            bool isInterpolated = true;
            if (IsValidChannel(channel))
            {
                if (isInterpolated)
                {                  
                    SetWaveformDacWidth(ConvertDacWidth(mode), channel);
                }
            }
        }
        /// <summary>
        /// Unlike the direct-mode setters, this changes only the given channel's width. An invalid
        /// channel number is ignored without error.
        /// </summary>
        public virtual void SetWaveformDacWidth(AxieAwgOutputDacWidth width, int channel)
        {
            bool isInterpolated = true; 
            // Only interpolation widths reach this check, and since isInterpolated is true the
            // early return is not taken.
            if ((width != AxieAwgOutputDacWidth.WPRecision) && (width != AxieAwgOutputDacWidth.WSPeed))
            {
                if (!isInterpolated)
                {
                    return;
                }
            }
            if (IsValidChannel(channel))
            {
                if (channel == 1)
                {
                    // The write is skipped when the width already matches.
                    if (width != GetWaveformDacWidth(1))
                    {
                        Trace1DWidth = width;
                    }
                }
                else 
                {
                    if (width != GetWaveformDacWidth(2))
                    {
                        Trace2DWidth = width;
                    }
                }
            }
        }
       
        #region Channel1 setting for interpolated mode
        /// <summary>
        /// A cache that every get overwrites; Trace1DWidth is the real state.
        /// </summary>
        InterpolatedMode m_Ch1InterpolatedMode;
        [RtfDescription("AxieAwgInterpolatedMode")]
        [Category(categoryCh1Output)]
        [DefaultValue(InterpolatedMode.INTx3)]
        [DisplayName("Interpolated Mode")]
        [Position(40)]
        public virtual InterpolatedMode InterpolatedMode1
        {
            get
            {
                // Reads the current width, so the result follows any change made through the
                // direct-mode or width properties.
                m_Ch1InterpolatedMode = GetInterpolatedOutputMode(1);
                return m_Ch1InterpolatedMode;
            }
            set
            {
                // After this, Ch1DirectOutputMode reads Bits12, because an INTX width is not
                // WPRecision.
                m_Ch1InterpolatedMode = value;                
                SetInterpolatedOutputMode(value, 1);
            }
        }
        #endregion

        #region Channel2 setting for interpolated mode
        /// <summary>
        /// A cache that every get overwrites; Trace2DWidth is the real state.
        /// </summary>
        InterpolatedMode m_Ch2InterpolatedMode;
        [RtfDescription("AxieAwgInterpolatedMode")]
        [Category(categoryCh2Output)]
        [DefaultValue(InterpolatedMode.INTx3)]
        [DisplayName("Interpolated Mode ")]
        [Position(40)]
        public virtual InterpolatedMode InterpolatedMode2
        {
            get
            {
                // Reads the current channel 2 width, so the result follows any change made through
                // the other width properties.
                m_Ch2InterpolatedMode = GetInterpolatedOutputMode(2);
                return m_Ch2InterpolatedMode;
            }
            set
            {
                // Writes Trace2DWidth through SetInterpolatedOutputMode; channel 1 is left
                // unchanged.
                m_Ch2InterpolatedMode = value;
                SetInterpolatedOutputMode(value, 2);
            }
        }
        #endregion

        /// <summary>
        /// Channel 1 uses FrequencyRasterSource1, and any other channel number uses
        /// FrequencyRasterSource2. The rate checked is FrequencyRaster for an Internal source and
        /// ExternalFrequencyRaster otherwise. The method returns normally when the rate is in range
        /// and throws ApplicationException when it is not, so callers must catch the exception.
        /// </summary>
        public virtual void ValidateSampleRate(AxieAwgOutputMode mode, int channel)
        {
            AxieAwgChannelClockSource source = channel == 1 ? FrequencyRasterSource1 : FrequencyRasterSource2;
            double sampleRate = (source == AxieAwgChannelClockSource.Internal) ? FrequencyRaster : ExternalFrequencyRaster;
      
            // Both bounds are inclusive: exactly 1e9 and exactly 7.2e9 pass.
            if (sampleRate < 1e9 || sampleRate > 7.2e9)
            {
                string sampleRateStr = (source == AxieAwgChannelClockSource.Internal) ? "Internal" : "External";
                string units = " MHz";
                // Rates below the range are shown in MHz and rates above it in GHz. For example,
                // an internal 2e8 is reported as 200 MHz and an external 8e9 as 8 GHz.
                if (sampleRate < 1e9)
                {
                    sampleRate /= 1e6;
                    units = " MHz";
                }
                else
                {
                    sampleRate /= 1e9;
                    units = " GHz";
                }
                // The invariant culture keeps a decimal point in the message whatever the locale;
                // for example, 7.5e9 prints as 7.5.
                sampleRateStr += " sample rate: " + Convert.ToString(sampleRate, System.Globalization.CultureInfo.InvariantCulture) + units + " is not valid for interpolated mode.";
                sampleRateStr += " Valid range for interpolated mode (INTx3, INTx12, INTx24 or INTx48) is 1.0 to 7.2 GHz.";
                throw new ApplicationException(sampleRateStr);
            }
        }

        /// <summary>
        /// The direct widths give 1, and each INTX width gives its factor, so INTX24 gives 24. Any
        /// other value keeps the initial 1.
        /// </summary>
        public virtual int GetFreqMultiplier(AxieAwgOutputDacWidth m8190AMode)
        {
            int multiplier = 1;
            switch (m8190AMode)
            {
                case AxieAwgOutputDacWidth.WSPeed:
                case AxieAwgOutputDacWidth.WPRecision:
                    multiplier = 1;
                    break;
                case AxieAwgOutputDacWidth.INTX3:
                    multiplier = 3;
                    break;
                case AxieAwgOutputDacWidth.INTX12:
                    multiplier = 12;
                    break;
                case AxieAwgOutputDacWidth.INTX24:
                    multiplier = 24;
                    break;
                case AxieAwgOutputDacWidth.INTX48:
                    multiplier = 48;
                    break;
            }

            return multiplier;
        }

      

        #region types
        /// <summary>
        /// Returns an empty string for any value and destination type, so the collapsed row of an
        /// expandable property shows no text.
        /// </summary>
        private class ChannelConverter : ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return "";
            }
        }        

        #endregion

        #region Dac Offset
        /// <summary>
        /// These offset limits are static, so all instances share them. They are hidden from the
        /// grid and stay 0 until some code sets them.
        /// </summary>
        [Browsable(false)]
        internal static int MaxDiffOffset1 { get; set; }
        [Browsable(false)]
        internal static int MaxDiffOffset2 { get; set; }
        [Browsable(false)]
        internal static int MinDiffOffset1 { get; set; }
        [Browsable(false)]
        internal static int MinDiffOffset2 { get; set; }
        #endregion


      
    }
       
 }
