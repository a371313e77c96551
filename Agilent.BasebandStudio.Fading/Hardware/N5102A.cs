/*
 * Presents a digital signal interface module as an instrument that works in one of two roles,
 * chosen by the data direction of the control passed to the constructor. In the source role it
 * feeds digital input into the fader and drives a signal generator that acts as the sink. In the
 * sink role it receives faded data clocked at the source instrument's rate. The public properties
 * translate between this namespace's enums and the lower-level control's enums, and any change to
 * those settings or to the input attributes flushes the current user's hardware system. When a
 * channel is enabled, the code opens a session on the resource, loads the input or output
 * interface bitstream and gives a deep copy of the user's parameters to a private control for that
 * role. The channel orchestrator must be assigned through either interface before enabling runs,
 * because the enabling code and the bitstream loaders call into it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;

namespace Agilent.BasebandStudio.Fading.Hardware
{
    public sealed class N5102A : InstrumentBase, ISourceOrchestrator, ISink, ISinkOrchestrator
    {
        #region Fields

        /// <summary>
        /// Shared by the source and sink roles. It is set only through the ChannelOrchestrator
        /// property of either interface, so it stays null until the orchestrator assigns it.
        /// </summary>
        private ChannelOrchestrator channelOrch;
        /// <summary>
        /// Creates the sessions opened during channel enabling. The constructors never check it for
        /// null, so the default constructor leaves it null.
        /// </summary>
        private readonly N5101AResource n5101AResource;
        /// <summary>
        /// Holds the user-facing settings that the public properties read and write. It is never
        /// sent to hardware directly: enabling copies its N5102Param into iSourceN5102Control or
        /// iSinkN5102Control.
        /// </summary>
        private readonly N5102Control n5102Control;
        /// <summary>
        /// Describes the incoming digital signal. BasebandFormat, SymbolRate, OccupiedBandwidth and
        /// GetModulationBackoff read from it, and the InputSignalAttributes setter keeps it
        /// non-null.
        /// </summary>
        private DigitalInputSignalAttributes inputSignalAttributes;

        /// <summary>
        /// Cached bitstream for the source role. It is filled on first use by
        /// InitializeU2DsimInputInterfaceBytes and is never reloaded after that.
        /// </summary>
        private byte[] u2DsimInputInterfaceBytes;
        /// <summary>
        /// Cached bitstream for the sink role. It is filled on first use by
        /// InitializeU2DsimOutputInterfaceBytes.
        /// </summary>
        private byte[] u2DsimOutputInterfaceBytes;

        /// <summary>
        /// The initializer is overridden by the constructors. In the sink role this instrument
        /// provides the data and the bus clock rate.
        /// </summary>
        private readonly Instrument sourceInstrument = null;
        /// <summary>
        /// In the source role this instrument receives the faded output, and only a SignalGenerator
        /// is accepted by the digital bus methods.
        /// </summary>
        private readonly Instrument sinkInstrument = null;

        /// <summary>
        /// Used together with memoryStream only by CopyN5102Param to deep-copy parameter sets.
        /// </summary>
        private readonly BinaryFormatter binaryFormatter = new BinaryFormatter();

        /// <summary>
        /// Reused for every copy. CopyN5102Param resets its position and length each time instead
        /// of creating a new stream.
        /// </summary>
        private readonly MemoryStream memoryStream = new MemoryStream(4096);

        /// <summary>
        /// Private control used only in the source role. It receives a session and a parameter copy
        /// in ISourceOrchestrator.HandleChannelEnabling.
        /// </summary>
        N5102AControl iSourceN5102Control = new N5102AControl(0x2C);
        /// <summary>
        /// Private control used only in the sink role. It is kept separate from the source control
        /// so the two roles never share a session or trigger state.
        /// </summary>
        N5102AControl iSinkN5102Control = new N5102AControl(0x2C);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds an instance with no resource and no instruments. Assigning InputSignalAttributes
        /// at the end subscribes to its changes and triggers one flush straight away.
        /// </summary>
        internal N5102A()
        {
            n5101AResource = null;
            n5102Control = new N5102Control(0x2c, null);
            n5102Control.SettingsChanged += new N5102SettingsChangedEventHandler(n5102Control_SettingsChanged);
            sourceInstrument = null;
            sinkInstrument = null;

            InputSignalAttributes = new DigitalInputSignalAttributes();
        }

        /// <summary>
        /// Checks that the instruments match the direction. DigitalSource needs a sink and no
        /// source, and DigitalSink needs a source and no sink. Any other direction skips both
        /// checks, and the resource is accepted even when it is null.
        /// </summary>
        internal N5102A(N5101AResource n5101AResource, N5102Control n5102Control, Instrument sourceInstrument, Instrument sinkInstrument)
        {
            if (n5102Control == null) { throw new ArgumentNullException("n5102Control"); }

            if (n5102Control.DataDirection == N5102DataDirection.DigitalSource)
            {
                if (sourceInstrument != null)
                {
                    const string message = "Argument should be null for digital input.";
                    throw new ArgumentException(message, "sourceInstrument");
                }

                if (sinkInstrument == null)
                {
                    throw new ArgumentNullException("sinkInstrument", "Must specify sink instrument to receive faded digital input.");
                }
            }
            else if (n5102Control.DataDirection == N5102DataDirection.DigitalSink)
            {
                if (sourceInstrument == null)
                {
                    throw new ArgumentNullException("sourceInstrument", "Must specify source instrument to provide unfaded digital data.");
                }

                if (sinkInstrument != null)
                {
                    const string message = "Argument should be null for digital output.";
                    throw new ArgumentException(message, "sinkInstrument");
                }
            }

            this.n5101AResource = n5101AResource;
            this.n5102Control = n5102Control;
            // Subscribing here means every change made through the public properties below reaches
            // n5102Control_SettingsChanged and flushes the hardware system.
            this.n5102Control.SettingsChanged += new N5102SettingsChangedEventHandler(n5102Control_SettingsChanged);
            this.sourceInstrument = sourceInstrument;
            this.sinkInstrument = sinkInstrument;

            // The setter is used rather than the field so the change subscription and the first
            // flush happen here too.
            InputSignalAttributes = new DigitalInputSignalAttributes();
        }

        #endregion Constructors

        #region Properties

        internal N5101AResource N5101AResource
        {
            get { return n5101AResource; }
        }

        internal N5102Control N5102Control
        {
            get { return n5102Control; }
        }

        /// <summary>
        /// Replacing the attributes moves the SettingsChanged subscription from the old object to
        /// the new one. Assigning the same instance again leaves the subscription alone but still
        /// flushes.
        /// </summary>
        public DigitalInputSignalAttributes InputSignalAttributes
        {
            get { return inputSignalAttributes; }
            set
            {
                // Null is rejected so that the format, rate and backoff members can read the
                // attributes without checking for null.
                if (value == null)
                {
                    throw new ArgumentNullException("InputSignalAttributes");
                }

                if (!object.ReferenceEquals(value, inputSignalAttributes))
                {
                    if (inputSignalAttributes != null)
                    {
                        inputSignalAttributes.SettingsChanged -= inputSignalAttributes_SettingsChanged;
                    }

                    inputSignalAttributes = value;

                    inputSignalAttributes.SettingsChanged += new EventHandler(inputSignalAttributes_SettingsChanged);
                }

                inputSignalAttributes = value;
                // Called directly so that swapping in a whole new attributes object is saved just
                // as an edit inside it would be.
                inputSignalAttributes_SettingsChanged(this, EventArgs.Empty);
            }
        }

		public override string BasebandFormat
		{
            get { return inputSignalAttributes.BasebandFormat; }
		}

        public override double SymbolRate
        {
            get { return inputSignalAttributes.SymbolRate; }
        }

        public override double OccupiedBandwidth
        {
            get { return inputSignalAttributes.OccupiedBandwidth; }
        }

		public override double CarrierFrequency
		{
			// Both accessors always throw, because this module has no RF carrier of its own.
			get { throw new NotSupportedException("The N5102A does not have a Carrier Frequency."); }
			set { throw new NotSupportedException("The N5102A does not have a Carrier Frequency."); }
		}

        /// <summary>
        /// In the source role this gives the fixed bus rate from the explicit ISourceOrchestrator
        /// member. In every other direction it passes on the rate of the source instrument that
        /// supplies the data.
        /// </summary>
        public override double DigitalBusClockRate
        {
            get 
            {
                if (n5102Control.DataDirection == N5102DataDirection.DigitalSource)
                {
                    return ((ISourceOrchestrator)this).DigitalBusClockRate;
                }
                else
                {
                    return sourceInstrument.DigitalBusClockRate;
                }
            }
        }

		/// <summary>
		/// Always false, which matches RFPower and CarrierFrequency throwing NotSupportedException.
		/// </summary>
		public override bool RFOutputSupported
		{
			get { return false; }
		}

		public override double RFPower
		{
			get { throw new NotSupportedException("RFPower is not supported for the N5102A Digital Signal Interface Module."); }
			set { throw new NotSupportedException("RFPower is not supported for the N5102A Digital Signal Interface Module."); }
		}

        /// <summary>
        /// Maps the control's two-state enum to a bool. Any state other than Enabled or Disabled
        /// makes the getter throw.
        /// </summary>
        public bool ResamplerEnabled
        {
            get
            {
                switch (n5102Control.Resampler)
                {
                    case N5102State.Disabled:
                        return false;
                    case N5102State.Enabled:
                        return true;
                    default:
                        throw new Exception("Unknown resampler state");
                }
            }
            set
            {
                n5102Control.Resampler = value ? N5102State.Enabled : N5102State.Disabled;
            }
        }

        /// <summary>
        /// Matches each lower-level logic type to the local enum of the same name. The getter
        /// throws a general Exception for an unmapped value, and the setter throws
        /// InvalidEnumArgumentException.
        /// </summary>
        public N5102LogicType LogicType
        {
            get
            {
                switch (n5102Control.LogicType)
                {
                    case Agilent.BasebandStudio.N5102.N5102LogicType.CMOS15:
                        return Agilent.BasebandStudio.Fading.Hardware.N5102LogicType.CMOS15;
                    case Agilent.BasebandStudio.N5102.N5102LogicType.CMOS18:
                        return Agilent.BasebandStudio.Fading.Hardware.N5102LogicType.CMOS18;
                    case Agilent.BasebandStudio.N5102.N5102LogicType.CMOS25:
                        return Agilent.BasebandStudio.Fading.Hardware.N5102LogicType.CMOS25;
                    case Agilent.BasebandStudio.N5102.N5102LogicType.CMOS33:
                        return Agilent.BasebandStudio.Fading.Hardware.N5102LogicType.CMOS33;
                    case Agilent.BasebandStudio.N5102.N5102LogicType.LVDS:
                        return Agilent.BasebandStudio.Fading.Hardware.N5102LogicType.LVDS;
                    case Agilent.BasebandStudio.N5102.N5102LogicType.LVTTL:
                        return Agilent.BasebandStudio.Fading.Hardware.N5102LogicType.LVTTL;
                    default:
                        throw new Exception("Unknown logic type");
                }
            }
            set
            {
                // The unqualified N5102LogicType here is this namespace's enum, because types in
                // the enclosing namespace are found before those brought in by the using
                // directives. The getter above spells both out in full.
                N5102LogicType logicType = value;
                switch (logicType)
                {
                    case N5102LogicType.CMOS15:
                        n5102Control.LogicType = Agilent.BasebandStudio.N5102.N5102LogicType.CMOS15;
                        break;
                    case N5102LogicType.CMOS18:
                        n5102Control.LogicType = Agilent.BasebandStudio.N5102.N5102LogicType.CMOS18;
                        break;
                    case N5102LogicType.CMOS25:
                        n5102Control.LogicType = Agilent.BasebandStudio.N5102.N5102LogicType.CMOS25;
                        break;
                    case N5102LogicType.CMOS33:
                        n5102Control.LogicType = Agilent.BasebandStudio.N5102.N5102LogicType.CMOS33;
                        break;
                    case N5102LogicType.LVDS:
                        n5102Control.LogicType = Agilent.BasebandStudio.N5102.N5102LogicType.LVDS;
                        break;
                    case N5102LogicType.LVTTL:
                        n5102Control.LogicType = Agilent.BasebandStudio.N5102.N5102LogicType.LVTTL;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("LogicType", (int)logicType, typeof(N5102LogicType));
                }
            }
        }

        /// <summary>
        /// Only Parallel and Serial are mapped. Which of ParallelSignalMapping or
        /// SerialSignalMapping takes effect presumably depends on this value, but that logic is not
        /// in this code.
        /// </summary>
        public N5102PortConfiguration PortConfiguration
        {
            get
            {
                switch (n5102Control.PortConfiguration)
                {
                    case Agilent.BasebandStudio.N5102.N5102PortConfiguration.Parallel:
                        return N5102PortConfiguration.Parallel;
                    case Agilent.BasebandStudio.N5102.N5102PortConfiguration.Serial:
                        return N5102PortConfiguration.Serial;
                    default:
                        throw new Exception("Unknown port configuration");
                }
            }
            set
            {
                N5102PortConfiguration portConfiguration = value;
                switch (portConfiguration)
                {
                    case N5102PortConfiguration.Parallel:
                        n5102Control.PortConfiguration = Agilent.BasebandStudio.N5102.N5102PortConfiguration.Parallel;
                        break;
                    case N5102PortConfiguration.Serial:
                        n5102Control.PortConfiguration = Agilent.BasebandStudio.N5102.N5102PortConfiguration.Serial;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("PortConfiguration", (int)portConfiguration, typeof(N5102PortConfiguration));
                }
            }
        }

        /// <summary>
        /// A two-way mapping between LSB and MSB. WordAlignment below uses the same local enum for
        /// a separate control setting.
        /// </summary>
        public N5102BitOrder BitOrder
        {
            get
            {
                switch (n5102Control.BitOrder)
                {
                    case Agilent.BasebandStudio.N5102.N5102BitOrder.LSB:
                        return N5102BitOrder.LSB;
                    case Agilent.BasebandStudio.N5102.N5102BitOrder.MSB:
                        return N5102BitOrder.MSB;
                    default:
                        throw new Exception("Unknown bit order value");
                }
            }
            set
            {
                N5102BitOrder bitOrder = value;
                switch (bitOrder)
                {
                    case N5102BitOrder.LSB:
                        n5102Control.BitOrder = Agilent.BasebandStudio.N5102.N5102BitOrder.LSB;
                        break;
                    case N5102BitOrder.MSB:
                        n5102Control.BitOrder = Agilent.BasebandStudio.N5102.N5102BitOrder.MSB;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("BitOrder", (int)bitOrder, typeof(N5102BitOrder));
                }
            }
        }

        /// <summary>
        /// Passes the value straight through with no range check here. The 100 MHz limit is
        /// enforced only when the source role is enabled.
        /// </summary>
        public double ClockRate
        {
            get { return n5102Control.ClockRate; }
            set { n5102Control.ClockRate = value; }
        }

        /// <summary>
        /// Passes the value straight to the control, with no conversion or check in this class.
        /// </summary>
        public double BreakoutSampleRate
        {
            get { return n5102Control.BreakoutSampleRate; }
            set { n5102Control.BreakoutSampleRate = value; }
        }

        /// <summary>
        /// Turns the control's underscore-named phase values into the local CP names, for example
        /// _90 becomes CP90. Only the four quarter-turn phases are mapped.
        /// </summary>
        public N5102ClockPhase ClockPhase
        {
            get
            {
                switch (n5102Control.ClockPhase)
                {
                    case Agilent.BasebandStudio.N5102.ClockPhaseEnum._0:
                        return N5102ClockPhase.CP0;
                    case Agilent.BasebandStudio.N5102.ClockPhaseEnum._90:
                        return N5102ClockPhase.CP90;
                    case Agilent.BasebandStudio.N5102.ClockPhaseEnum._180:
                        return N5102ClockPhase.CP180;
                    case Agilent.BasebandStudio.N5102.ClockPhaseEnum._270:
                        return N5102ClockPhase.CP270;
                    default:
                        throw new Exception("Unknown clock phase");
                }
            }
            set
            {
                N5102ClockPhase clockPhase = value;
                switch (clockPhase)
                {
                    case N5102ClockPhase.CP0:
                        n5102Control.ClockPhase = Agilent.BasebandStudio.N5102.ClockPhaseEnum._0;
                        break;
                    case N5102ClockPhase.CP90:
                        n5102Control.ClockPhase = Agilent.BasebandStudio.N5102.ClockPhaseEnum._90;
                        break;
                    case N5102ClockPhase.CP180:
                        n5102Control.ClockPhase = Agilent.BasebandStudio.N5102.ClockPhaseEnum._180;
                        break;
                    case N5102ClockPhase.CP270:
                        n5102Control.ClockPhase = Agilent.BasebandStudio.N5102.ClockPhaseEnum._270;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("ClockPhase", (int)clockPhase, typeof(N5102ClockPhase));
                }
            }
        }

        /// <summary>
        /// Polarity mapping for the clock line. DataIQPolarity and FramePolarity repeat the same
        /// two-value mapping for their own settings.
        /// </summary>
        public N5102Polarity ClockPolarity
        {
            get
            {
                switch (n5102Control.ClockPolarity)
                {
                    case Agilent.BasebandStudio.N5102.N5102Polarity.Negative:
                        return N5102Polarity.Negative;
                    case Agilent.BasebandStudio.N5102.N5102Polarity.Positive:
                        return N5102Polarity.Positive;
                    default:
                        throw new Exception("Unknown polarity value");
                }
            }
            set
            {
                N5102Polarity polarity = value;
                switch (polarity)
                {
                    case N5102Polarity.Negative:
                        n5102Control.ClockPolarity = Agilent.BasebandStudio.N5102.N5102Polarity.Negative;
                        break;
                    case N5102Polarity.Positive:
                        n5102Control.ClockPolarity = Agilent.BasebandStudio.N5102.N5102Polarity.Positive;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("ClockPolarity", (int)polarity, typeof(N5102Polarity));
                }
            }
        }

        /// <summary>
        /// Passes the value straight to the control with no validation here.
        /// </summary>
        public double ClockSkew
        {
            get { return n5102Control.ClockSkew; }
            set { n5102Control.ClockSkew = value; }
        }

        /// <summary>
        /// Maps three clock sources: Device, External and Internal. Any other control value makes
        /// the getter throw.
        /// </summary>
        public N5102ClockSource ClockSource
        {
            get
            {
                switch (n5102Control.ClockSource)
                {
                    case Agilent.BasebandStudio.N5102.N5102ClockSource.Device:
                        return N5102ClockSource.Device;
                    case Agilent.BasebandStudio.N5102.N5102ClockSource.External:
                        return N5102ClockSource.External;
                    case Agilent.BasebandStudio.N5102.N5102ClockSource.Internal:
                        return N5102ClockSource.Internal;
                    default:
                        throw new Exception("Unknown clock source");
                }
            }
            set
            {
                N5102ClockSource clockSource = value;
                switch (clockSource)
                {
                    case N5102ClockSource.Device:
                        n5102Control.ClockSource = Agilent.BasebandStudio.N5102.N5102ClockSource.Device;
                        break;
                    case N5102ClockSource.External:
                        n5102Control.ClockSource = Agilent.BasebandStudio.N5102.N5102ClockSource.External;
                        break;
                    case N5102ClockSource.Internal:
                        n5102Control.ClockSource = Agilent.BasebandStudio.N5102.N5102ClockSource.Internal;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("ClockSource", (int)clockSource, typeof(N5102ClockSource));
                }
            }
        }

        /// <summary>
        /// The control stores this as a plain number. Only 1, 2 and 4 map to real counts, 5 stands
        /// for NA, and any other number makes the getter throw.
        /// </summary>
        public N5102ClocksPerSample ClocksPerSample
        {
            get
            {
                switch (n5102Control.ClocksPerSample)
                {
                    case 1:
                        return N5102ClocksPerSample.One;
                    case 2:
                        return N5102ClocksPerSample.Two;
                    case 4:
                        return N5102ClocksPerSample.Four;
                    case 5:
                        return N5102ClocksPerSample.NA;
                    default:
                        throw new Exception("Unknown clocks per sample value");
                }
            }
            set
            {
                N5102ClocksPerSample clocksPerSample = value;
                switch (clocksPerSample)
                {
                    case N5102ClocksPerSample.One:
                        n5102Control.ClocksPerSample = 1;
                        break;
                    case N5102ClocksPerSample.Two:
                        n5102Control.ClocksPerSample = 2;
                        break;
                    case N5102ClocksPerSample.Four:
                        n5102Control.ClocksPerSample = 4;
                        break;
                    case N5102ClocksPerSample.NA:
                        // NA is written as 5, so that reading it back gives NA again through the
                        // getter's case 5.
                        n5102Control.ClocksPerSample = 5;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("ClocksPerSample", (int)clocksPerSample, typeof(N5102ClocksPerSample));
                }
            }
        }

        /// <summary>
        /// Reads and writes the control's NumericFormat. Only two's complement and offset binary
        /// are mapped.
        /// </summary>
        public N5102NumericFormat OutputNumericFormat
        {
            get
            {
                switch (n5102Control.NumericFormat)
                {
                    case Agilent.BasebandStudio.N5102.N5102NumericFormat.TwosComplement:
                        return N5102NumericFormat.TwosComplement;
                    case Agilent.BasebandStudio.N5102.N5102NumericFormat.OffsetBinary:
                        return N5102NumericFormat.OffsetBinary;
                    default:
                        throw new Exception("Unknown N5102 numeric format");
                }
            }
            set
            {
                N5102NumericFormat outputNumericFormat = value;
                switch (outputNumericFormat)
                {
                    case N5102NumericFormat.TwosComplement:
                        n5102Control.NumericFormat = Agilent.BasebandStudio.N5102.N5102NumericFormat.TwosComplement;
                        break;
                    case N5102NumericFormat.OffsetBinary:
                        n5102Control.NumericFormat = Agilent.BasebandStudio.N5102.N5102NumericFormat.OffsetBinary;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("OutputNumericFormat", (int)outputNumericFormat, typeof(N5102NumericFormat));
                }
            }
        }

        /// <summary>
        /// Mapping for the data I/Q polarity, with the same rules as ClockPolarity.
        /// </summary>
        public N5102Polarity DataIQPolarity
        {
            get
            {
                switch (n5102Control.DataIqPolarity)
                {
                    case Agilent.BasebandStudio.N5102.N5102Polarity.Negative:
                        return N5102Polarity.Negative;
                    case Agilent.BasebandStudio.N5102.N5102Polarity.Positive:
                        return N5102Polarity.Positive;
                    default:
                        throw new Exception("Unknown N5102 data IQ polarity");
                }
            }
            set
            {
                N5102Polarity dataIQPolarity = value;
                switch (dataIQPolarity)
                {
                    case N5102Polarity.Negative:
                        n5102Control.DataIqPolarity = Agilent.BasebandStudio.N5102.N5102Polarity.Negative;
                        break;
                    case N5102Polarity.Positive:
                        n5102Control.DataIqPolarity = Agilent.BasebandStudio.N5102.N5102Polarity.Positive;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("DataIQPolarity", (int)dataIQPolarity, typeof(N5102Polarity));
                }
            }
        }

        /// <summary>
        /// A bool view of the control's I/Q swap state. The setter writes Enabled or Disabled, and
        /// the getter throws on any other state.
        /// </summary>
        public bool DataIQSwapEnabled
        {
            get
            {
                switch (n5102Control.DataIqSwap)
                {
                    case N5102State.Disabled:
                        return false;
                    case N5102State.Enabled:
                        return true;
                    default:
                        throw new Exception("Unknown data IQ swap indicator");
                }
            }
            set
            {
                if (value)
                    n5102Control.DataIqSwap = N5102State.Enabled;
                else
                    n5102Control.DataIqSwap = N5102State.Disabled;
            }
        }

        /// <summary>
        /// Passes the unsigned size straight through. Bounds, if any, are left to the control.
        /// </summary>
        public uint DataSize
        {
            get { return n5102Control.DataSize; }
            set { n5102Control.DataSize = value; }
        }

        /// <summary>
        /// Mapping for the frame signal's polarity, with the same rules as ClockPolarity.
        /// </summary>
        public N5102Polarity FramePolarity
        {
            get
            {
                switch (n5102Control.FramePolarity)
                {
                    case Agilent.BasebandStudio.N5102.N5102Polarity.Negative:
                        return N5102Polarity.Negative;
                    case Agilent.BasebandStudio.N5102.N5102Polarity.Positive:
                        return N5102Polarity.Positive;
                    default:
                        throw new Exception("Unknown frame polarity");
                }
            }
            set
            {
                N5102Polarity framePolarity = value;
                switch (framePolarity)
                {
                    case N5102Polarity.Negative:
                        n5102Control.FramePolarity = Agilent.BasebandStudio.N5102.N5102Polarity.Negative;
                        break;
                    case N5102Polarity.Positive:
                        n5102Control.FramePolarity = Agilent.BasebandStudio.N5102.N5102Polarity.Positive;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("FramePolarity", (int)framePolarity, typeof(N5102Polarity));
                }
            }
        }

        /// <summary>
        /// IGain, IOffset, QGain and QOffset pass values straight through to the control without
        /// conversion.
        /// </summary>
        public double IGain
        {
            get { return n5102Control.IGain; }
            set { n5102Control.IGain = value; }
        }

        public bool INegationEnabled
        {
            get
            {
                switch (n5102Control.INegation)
                {
                    case N5102State.Disabled:
                        return false;
                    case N5102State.Enabled:
                        return true;
                    default:
                        throw new Exception("Unknown I negation indicator");
                }
            }
            set
            {
                if (value)
                    n5102Control.INegation = N5102State.Enabled;
                else
                    n5102Control.INegation = N5102State.Disabled;
            }
        }

        public double IOffset
        {
            get { return n5102Control.IOffset; }
            set { n5102Control.IOffset = value; }
        }

        public double QGain
        {
            get { return n5102Control.QGain; }
            set { n5102Control.QGain = value; }
        }

        /// <summary>
        /// A bool view of the Q negation state, with the same behaviour as DataIQSwapEnabled.
        /// </summary>
        public bool QNegationEnabled
        {
            get
            {
                switch (n5102Control.QNegation)
                {
                    case N5102State.Disabled:
                        return false;
                    case N5102State.Enabled:
                        return true;
                    default:
                        throw new Exception("Unknown Q negation indicator");
                }
            }
            set
            {
                if (value)
                    n5102Control.QNegation = N5102State.Enabled;
                else
                    n5102Control.QNegation = N5102State.Disabled;
            }
        }

        public double QOffset
        {
            get { return n5102Control.QOffset; }
            set { n5102Control.QOffset = value; }
        }

        /// <summary>
        /// Maps two reference sources. ReferenceFrequency below is a separate value passed through
        /// unchanged.
        /// </summary>
        public N5102ReferenceSource ReferenceSource
        {
            get
            {
                switch (n5102Control.ReferenceSource)
                {
                    case Agilent.BasebandStudio.N5102.N5102ReferenceSource.External:
                        return N5102ReferenceSource.External;
                    case Agilent.BasebandStudio.N5102.N5102ReferenceSource.Internal:
                        return N5102ReferenceSource.Internal;
                    default:
                        throw new Exception("Unknown N5102 reference source");
                }
            }
            set
            {
                N5102ReferenceSource referenceSource = value;
                switch (referenceSource)
                {
                    case N5102ReferenceSource.External:
                        n5102Control.ReferenceSource = Agilent.BasebandStudio.N5102.N5102ReferenceSource.External;
                        break;
                    case N5102ReferenceSource.Internal:
                        n5102Control.ReferenceSource = Agilent.BasebandStudio.N5102.N5102ReferenceSource.Internal;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("ReferenceSource", (int)referenceSource, typeof(N5102ReferenceSource));
                }
            }
        }

        public double ReferenceFrequency
        {
            get { return n5102Control.ReferenceFrequency; }
            set { n5102Control.ReferenceFrequency = value; }
        }

        /// <summary>
        /// Rotation and Scale pass values straight through to the control.
        /// </summary>
        public double Rotation
        {
            get { return n5102Control.Rotation; }
            set { n5102Control.Rotation = value; }
        }

        public double Scale
        {
            get { return n5102Control.Scale; }
            set { n5102Control.Scale = value; }
        }

        /// <summary>
        /// The local enum uses Real_IF_to_Real_IF, while the control uses RealIF_to_RealIF. Every
        /// other member name is the same on both sides.
        /// </summary>
        public N5102ParallelSignalMapping ParallelSignalMapping
        {
            get
            {
                switch (n5102Control.ParallelSignalMapping)
                {
                    case Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_Complex_IF:
                        return N5102ParallelSignalMapping.IQ_to_Complex_IF;
                    case Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_Interleaved_IQ:
                        return N5102ParallelSignalMapping.IQ_to_Interleaved_IQ;
                    case Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_Interleaved_QI:
                        return N5102ParallelSignalMapping.IQ_to_Interleaved_QI;
                    case Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_IQ:
                        return N5102ParallelSignalMapping.IQ_to_IQ;
                    case Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.RealIF_to_RealIF:
                        return N5102ParallelSignalMapping.Real_IF_to_Real_IF;
                    default:
                        throw new Exception("Unknown parallel signal mapping");
                }
            }
            set
            {
                N5102ParallelSignalMapping parallelSignalMapping = value;
                switch (parallelSignalMapping)
                {
                    case N5102ParallelSignalMapping.IQ_to_Complex_IF:
                        n5102Control.ParallelSignalMapping = Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_Complex_IF;
                        break;
                    case N5102ParallelSignalMapping.IQ_to_Interleaved_IQ:
                        n5102Control.ParallelSignalMapping = Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_Interleaved_IQ;
                        break;
                    case N5102ParallelSignalMapping.IQ_to_Interleaved_QI:
                        n5102Control.ParallelSignalMapping = Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_Interleaved_QI;
                        break;
                    case N5102ParallelSignalMapping.IQ_to_IQ:
                        n5102Control.ParallelSignalMapping = Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.IQ_to_IQ;
                        break;
                    case N5102ParallelSignalMapping.Real_IF_to_Real_IF:
                        n5102Control.ParallelSignalMapping = Agilent.BasebandStudio.N5102.N5102ParallelSignalMapping.RealIF_to_RealIF;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("ParallelSignalMapping", (int)parallelSignalMapping, typeof(N5102ParallelSignalMapping));
                }
            }
        }

        /// <summary>
        /// Maps the three serial mappings one to one. An unknown value throws in either direction.
        /// </summary>
        public N5102SerialSignalMapping SerialSignalMapping
        {
            get
            {
                switch (n5102Control.SerialSignalMapping)
                {
                    case Agilent.BasebandStudio.N5102.N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ:
                        return N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ;
                    case Agilent.BasebandStudio.N5102.N5102SerialSignalMapping.IQ_to_IQ:
                        return N5102SerialSignalMapping.IQ_to_IQ;
                    case Agilent.BasebandStudio.N5102.N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ:
                        return N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ;
                    default:
                        throw new Exception("Unknown serial signal mapping");
                }
            }
            set
            {
                N5102SerialSignalMapping n5102SerialSignalMapping = value;
                switch (n5102SerialSignalMapping)
                {
                    case N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ:
                        n5102Control.SerialSignalMapping = Agilent.BasebandStudio.N5102.N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ;
                        break;
                    case N5102SerialSignalMapping.IQ_to_IQ:
                        n5102Control.SerialSignalMapping = Agilent.BasebandStudio.N5102.N5102SerialSignalMapping.IQ_to_IQ;
                        break;
                    case N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ:
                        n5102Control.SerialSignalMapping = Agilent.BasebandStudio.N5102.N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("SerialSignalMapping", (int)n5102SerialSignalMapping, typeof(N5102SerialSignalMapping));
                }
            }
        }

        /// <summary>
        /// Reuses the bit-order enum for word alignment, stored in the control's WordAlignment
        /// setting and not in BitOrder.
        /// </summary>
        public N5102BitOrder WordAlignment
        {
            get
            {
                switch (n5102Control.WordAlignment)
                {
                    case Agilent.BasebandStudio.N5102.N5102BitOrder.LSB:
                        return N5102BitOrder.LSB;
                    case Agilent.BasebandStudio.N5102.N5102BitOrder.MSB:
                        return N5102BitOrder.MSB;
                    default:
                        throw new Exception("Unknown word alignment");
                }
            }
            set
            {
                N5102BitOrder wordAlignment = value;
                switch (wordAlignment)
                {
                    case N5102BitOrder.LSB:
                        n5102Control.WordAlignment = Agilent.BasebandStudio.N5102.N5102BitOrder.LSB;
                        break;
                    case N5102BitOrder.MSB:
                        n5102Control.WordAlignment = Agilent.BasebandStudio.N5102.N5102BitOrder.MSB;
                        break;
                    default:
                        throw new InvalidEnumArgumentException("WordAlignment", (int)wordAlignment, typeof(N5102BitOrder));
                }
            }
        }

        #endregion Properties

        #region Private Properties

        /// <summary>
        /// Loads the bitstream on first access. A failure while loading throws from this getter,
        /// and the field stays null so the next access tries again.
        /// </summary>
        private byte[] U2DsimInputInterfaceBytes
        {
            get
            {
                if (u2DsimInputInterfaceBytes == null)
                {
                    InitializeU2DsimInputInterfaceBytes();
                }
                return u2DsimInputInterfaceBytes;
            }
        }

        /// <summary>
        /// The manifest resource name of the built-in input bitstream, used when no diagnostic
        /// override file is in force.
        /// </summary>
        private string U2DsimInputInterfaceResourceName
        {
            get { return @"Agilent.BasebandStudio.Fading.Hardware.U2DsimInputInterface.bit"; }
        }

        /// <summary>
        /// Loads the output bitstream lazily, in the same way as the input bitstream.
        /// </summary>
        private byte[] U2DsimOutputInterfaceBytes
        {
            get
            {
                if (u2DsimOutputInterfaceBytes == null)
                {
                    InitializeU2DsimOutputInterfaceBytes();
                }
                return u2DsimOutputInterfaceBytes;
            }
        }

        private string U2DsimOutputInterfaceResourceName
        {
            get { return @"Agilent.BasebandStudio.Fading.Hardware.U2DsimOutputInterface.bit"; }
        }

        #endregion Private Properties

        #region Private Methods
        /// <summary>
        /// A diagnostic override path wins if that file exists. A path to a missing file is
        /// reported through channelOrch.RaiseError, so the orchestrator must already be assigned,
        /// and loading then falls back to the embedded resource. The whole stream goes into a new
        /// array sized to the stream length.
        /// </summary>
        private void InitializeU2DsimInputInterfaceBytes() {
          string overrideFilename = DiagnosticSettings.U2DsimInputInterface;
          if (overrideFilename != null && !File.Exists(overrideFilename)) {
            string message = string.Format("U2DsimInputInterface override file does not exist, \"{0}\".\r\n\r\nUsing built-in file, \"{1}\".", overrideFilename, U2DsimInputInterfaceResourceName);
            overrideFilename = null;
            channelOrch.RaiseError(message);
          }

          Stream stream = null;
          if (overrideFilename != null) {
            stream = File.OpenRead(overrideFilename);
          } else {
            Assembly assembly = Assembly.GetExecutingAssembly();
            stream = assembly.GetManifestResourceStream(U2DsimInputInterfaceResourceName);

            // An empty embedded resource stops loading with a FaderException before any array is
            // made, so an empty bitstream is never cached.
            if (stream.Length == 0) {
              const string message = "U2DsimInputInterfaceBytes.Length is 0 bytes. Rebuild Solution.";
              throw new FaderException(message);
            }
          }

          u2DsimInputInterfaceBytes = new byte[stream.Length];
          stream.Read(u2DsimInputInterfaceBytes, 0, u2DsimInputInterfaceBytes.Length);
          stream.Close();
        }

        /// <summary>
        /// Works the same way as the input loader, but uses the output override setting and the
        /// output resource name.
        /// </summary>
        private void InitializeU2DsimOutputInterfaceBytes() {
          string overrideFilename = DiagnosticSettings.U2DsimOutputInterface;
          if (overrideFilename != null && !File.Exists(overrideFilename)) {
            string message = string.Format("U2DsimOutputInterface override file does not exist, \"{0}\".\r\n\r\nUsing built-in file, \"{1}\".", overrideFilename, U2DsimOutputInterfaceResourceName);
            overrideFilename = null;
            channelOrch.RaiseError(message);
          }

            Stream stream = null;
            if (overrideFilename != null) {
              stream = File.OpenRead(overrideFilename);
            } else {
              Assembly assembly = Assembly.GetExecutingAssembly();
              stream = assembly.GetManifestResourceStream(U2DsimOutputInterfaceResourceName);

              if (stream.Length == 0) {
                const string message = "U2DsimOutputInterfaceBytes.Length is 0 bytes. Rebuild Solution.";
                throw new FaderException(message);
              }
            }

            u2DsimOutputInterfaceBytes = new byte[stream.Length];
            stream.Read(u2DsimOutputInterfaceBytes, 0, u2DsimOutputInterfaceBytes.Length);
            stream.Close();
        }

        #endregion

		#region Public Methods

		/// <summary>
		/// Always returns an empty array, because the module keeps no error queue for this class to
		/// read.
		/// </summary>
		public override Instrument.Error[] GetErrors()
		{
			return new Instrument.Error[0];
		}

        /// <summary>
        /// A fixed identification string. No query is sent to hardware.
        /// </summary>
        public override string GetIdentification()
        {
            return "Agilent Technologies, N5102A";
        }

        /// <summary>
        /// Turns the backoff from decibels into a linear amplitude ratio with 10^(dB/20). For
        /// example, 6 dB gives about 1.995 and 20 dB gives exactly 10.
        /// </summary>
        protected internal override double GetModulationBackoff()
        {
            return System.Math.Pow(10, inputSignalAttributes.ModulationBackoffDecibels / 20);
        }

		/// <summary>
		/// Every format is accepted, with an empty message, because the baseband format comes from
		/// the user's input attributes rather than from this module.
		/// </summary>
		public override bool IsValidBasebandFormat(out string errorMessage)
		{
            errorMessage = "";
			return true;
		}

        #endregion Public Methods

        #region Private Event Handlers

        /// <summary>
        /// The changed property is ignored. Any settings change flushes the whole current user
        /// hardware system.
        /// </summary>
        private void n5102Control_SettingsChanged(N5102Properties changedProperty)
        {
            SystemConfigurationManager.FlushCurrentUserHwSystem();
        }

        /// <summary>
        /// Flushes the hardware system when the input attributes change, and also when the
        /// InputSignalAttributes setter calls it directly.
        /// </summary>
        private void inputSignalAttributes_SettingsChanged(object sender, EventArgs e)
        {
            SystemConfigurationManager.FlushCurrentUserHwSystem();
        }

        #endregion Private Event Handlers

        #region ISourceOrchestrator Members

        ChannelOrchestrator ISourceOrchestrator.ChannelOrchestrator
        {
            get { return channelOrch; }
            set { channelOrch = value; }
        }

        /// <summary>
        /// Zero sync triggers, so the two DigitalBusSyncTrigger methods below are not needed and
        /// are left empty.
        /// </summary>
        int ISourceOrchestrator.DigitalBusSyncTriggerCount
        {
            get { return 0; }
        }

        /// <summary>
        /// A fixed 100 MHz bus rate for the source role. It is the rate the enabling checks clock
        /// rates against, and EnableDigitalBus divides it by 16.
        /// </summary>
        double ISourceOrchestrator.DigitalBusClockRate
        {
            get { return 100E6; }
        }

        /// <summary>
        /// Sets up the source-role control. A new session is opened and loaded with the input
        /// bitstream only when hardware is not already enabled; otherwise the session attached
        /// earlier is reused. The outgoing parameters are a copy of the user's settings with the
        /// host clock rate and bypass override changed.
        /// </summary>
        void ISourceOrchestrator.HandleChannelEnabling()
        {
            if (!channelOrch.HardwareEnabled)
            {
                //Open N5102 session for channel
                N5101ASession session = n5101AResource.CreateSession();
                session.Open();
                MemoryStream bitFile = new MemoryStream(U2DsimInputInterfaceBytes, false);
                session.ConfigureU2(bitFile, U2DsimInputInterfaceBytes.Length);
                bitFile.Close();
                iSourceN5102Control.Session = session;
            }

            //configure N5102
            iSourceN5102Control.Session.WriteU2Register(0x61, 0x00UL);
            // Holds the control disabled while its direction and parameters change.
            // HandleChannelEnabled releases it.
            iSourceN5102Control.setDisableNotEnable(true);
            // The direction is written only when it differs from the current one, which avoids an
            // extra write on re-enable.
            if (iSourceN5102Control.DataDirection != N5102DataDirection.DigitalSource)
                iSourceN5102Control.DataDirection = N5102DataDirection.DigitalSource;
            // Works on a copy, so that overriding the host clock rate and bypass flag here never
            // changes the user's saved settings in n5102Control.
            N5102Param n5102Param = CopyN5102Param(n5102Control.N5102Param);
            n5102Param.m_hostClockRate = ((ISourceOrchestrator)this).DigitalBusClockRate;
            n5102Param.m_bypassOverride = false;
            // Anything above 100 MHz is rejected before the copy reaches the control. For example,
            // 120 MHz fails, while exactly 100 MHz is allowed.
            if (n5102Param.m_clockRate > 100E6)
            {
                channelOrch.ThrowNewFaderException("Fader does not support clock rates greater than 100 MHz.");
            }
            iSourceN5102Control.N5102Param = n5102Param;
            iSourceN5102Control.State = N5102State.Enabled;
        }

        /// <summary>
        /// Runs after enabling has finished. It releases the disable hold and then sets register
        /// 0x61 to 0x03, the reverse order of the setup in HandleChannelEnabling.
        /// </summary>
        void ISourceOrchestrator.HandleChannelEnabled()
        {
            iSourceN5102Control.setDisableNotEnable(false);
            iSourceN5102Control.Session.WriteU2Register(0x61, 0x03UL);
        }

        void ISourceOrchestrator.HandleChannelDisabling()
        {
        }

        void ISourceOrchestrator.HandleChannelDisabled()
        {
        }

        /// <summary>
        /// Checks only when hardware is not yet enabled. The detection flag is set locally to true,
        /// so the exception path is not reached in this code.
        /// </summary>
        void ISourceOrchestrator.EnsureFaderCapable()
        {
            if (!channelOrch.HardwareEnabled)
            {
                //check if n5102A is installed in n5101A
                bool U2Kd01aDetected = true;

                if (!U2Kd01aDetected)
                {
                    string message = string.Format("N5102A not detected on N5101A PCI card \"{0}\".", n5101AResource.Name);
                    channelOrch.ThrowNewFaderException(message);
                }
            }
        }

        /// <summary>
        /// Sets up the signal generator sink for the digital bus. Custom modulation runs at a
        /// sample rate of one sixteenth of the bus rate, which is 100e6 / 16 = 6.25e6, with fixed
        /// data and BPSK. Its LVDS output is then set to sample type and turned on. Any other kind
        /// of sink throws NotSupportedException.
        /// </summary>
        void ISourceOrchestrator.EnableDigitalBus()
        {
            if (sinkInstrument is SignalGenerator)
            {
                SignalGenerator vsg = (SignalGenerator)sinkInstrument;
                double digitalBusClockRate = ((ISourceOrchestrator)this).DigitalBusClockRate;

                // The R format writes the double in round-trip form, so the instrument gets the
                // exact rate and not a rounded string.
                vsg.Send("RAD:CUST:SRAT {0:R}", digitalBusClockRate / 16);
                vsg.Send("RAD:CUST:DATA FIX4");
                vsg.Send("RAD:CUST:DATA:FIX4 0");
                vsg.Send("RAD:CUST:MOD:TYPE BPSK");
                vsg.Send("RAD:CUST ON");
                // The *OPC? query returns only after the instrument finishes the earlier commands,
                // so the modulation settings are in place before the LVDS commands follow.
                vsg.Query("*OPC?");

                vsg.Send(":DIAG:BBG:LVDS:OUTP:MARK 0");
                vsg.Send(":DIAG:BBG:LVDS:OUTP:TYPE SAMP");
                vsg.Send(":DIAG:BBG:LVDS:OUTP:STAT ON");
                vsg.Query("*OPC?");
            }
            else
            {
                throw new NotSupportedException("Sink instrument not supported for digital input.");
            }
        }

        void ISourceOrchestrator.DigitalBusSyncTriggering(int triggerIndex)
        {
            //empty
        }

        void ISourceOrchestrator.DigitalBusSyncTriggered(int triggerIndex)
        {
            //empty
        }

        /// <summary>
        /// Disables the source-role control first and only then turns off the generator's LVDS
        /// output. For a sink that is not a SignalGenerator, the control is still disabled before
        /// NotSupportedException is thrown.
        /// </summary>
        void ISourceOrchestrator.DisableDigitalBus()
        {
            iSourceN5102Control.setDisableNotEnable(true);
            iSourceN5102Control.State = N5102State.Disabled;

            if (sinkInstrument is SignalGenerator)
            {
                sinkInstrument.Send(":DIAG:BBG:LVDS:OUTP:STAT OFF");
            }
            else
            {
                throw new NotSupportedException("Sink instrument not supported for digital input.");
            }
        }

        /// <summary>
        /// With a signal generator sink, it connects if needed, copies the generator's carrier
        /// frequency into the settings and uploads the carrier power. The rate, bandwidth, backoff
        /// and data-rate fields are filled for every sink type, and the data rate comes from the
        /// DigitalBusClockRate property.
        /// </summary>
        void ISourceOrchestrator.UploadChannelSettings(ChannelSettings settings)
        {
            if (sinkInstrument is SignalGenerator) {
              SignalGenerator vsg = (SignalGenerator)sinkInstrument;

              if (!vsg.IsConnected) {
                vsg.Connect();
              }

              settings.CarrierFrequency = vsg.CarrierFrequency;

              vsg.UploadCarrierPower(settings);
            }

            settings.SymbolRate = inputSignalAttributes.SymbolRate;
            settings.OccupiedBandwidth = inputSignalAttributes.OccupiedBandwidth;
            settings.ModulationBackoff = this.GetModulationBackoff();
            settings.DataRate = DigitalBusClockRate;
        }

        #endregion

        #region ISinkOrchestrator Members

        ChannelOrchestrator ISinkOrchestrator.ChannelOrchestrator
        {
            get { return channelOrch; }
            set { channelOrch = value; }
        }

        /// <summary>
        /// Works the same way as the source-role check. It does nothing once hardware is enabled.
        /// </summary>
        void ISinkOrchestrator.EnsureFaderCapable()
        {
            if (!channelOrch.HardwareEnabled)
            {
                //check if n5102A is installed in n5101A
                bool U2Kd01aDetected = true;

                if (!U2Kd01aDetected)
                {
                    string message = string.Format("N5102A not detected on N5101A PCI card \"{0}\".", n5101AResource.Name);
                    channelOrch.ThrowNewFaderException(message);
                }
            }
        }

        /// <summary>
        /// Sets up the sink-role control. A session is opened with the output bitstream only when
        /// hardware is not already enabled. The triggers are set to software, held in reset and not
        /// fired, and the copied parameters take the source instrument's bus clock as the host
        /// clock rate.
        /// </summary>
        void ISinkOrchestrator.HandleChannelEnabling()
        {
            if (!channelOrch.HardwareEnabled)
            {
                //Open N5102 session for channel
                N5101ASession session = n5101AResource.CreateSession();
                session.Open();
                MemoryStream bitFile = new MemoryStream(U2DsimOutputInterfaceBytes, false);
                session.ConfigureU2(bitFile, (int)bitFile.Length);
                bitFile.Close();
                iSinkN5102Control.Session = session;
            }

            iSinkN5102Control.setDisableNotEnable(true);
            iSinkN5102Control.SetTriggerSelectHardware(false);
            iSinkN5102Control.TriggerReset = true;
            iSinkN5102Control.SetSoftwareTrigger(false);
            if (iSinkN5102Control.DataDirection != N5102DataDirection.DigitalSink)
                iSinkN5102Control.DataDirection = N5102DataDirection.DigitalSink;
            N5102Param n5102Param = CopyN5102Param(n5102Control.N5102Param);
            n5102Param.m_hostClockRate = sourceInstrument.DigitalBusClockRate;
            // When bypass override is set, the output clock must equal the host clock, so any
            // mismatch is forced to the host rate and reported. For example, a 50 MHz setting with
            // a 100 MHz host clock becomes 100 MHz, and the message shows 100 MHz.
            if (n5102Param.m_bypassOverride && (n5102Param.m_clockRate != n5102Param.m_hostClockRate))
            {
                n5102Param.m_clockRate = n5102Param.m_hostClockRate;
                string message = string.Format("The output clock rate has been changed to {0} MHz in order to match the host clock rate. If a different output clock rate is required please use the resampler on the N5102A digital signal interface module.", n5102Param.m_clockRate/1000000);
                channelOrch.RaiseError(message);
            }
            // Only the adjusted copy reaches hardware. The user's own ClockRate setting in
            // n5102Control stays unchanged.
            iSinkN5102Control.N5102Param = n5102Param;
            iSinkN5102Control.State = N5102State.Enabled;
        }

        /// <summary>
        /// Clears the trigger reset and the disable hold before firing the software trigger, so the
        /// trigger comes only after the control is out of reset and enabled.
        /// </summary>
        void ISinkOrchestrator.HandleChannelEnabled()
        {
            iSinkN5102Control.TriggerReset = false;
            iSinkN5102Control.setDisableNotEnable(false);
            iSinkN5102Control.SetSoftwareTrigger(true);
        }

        /// <summary>
        /// Holds output disabled while the channel shuts down. HandleChannelDisabled then marks the
        /// control disabled.
        /// </summary>
        void ISinkOrchestrator.HandleChannelDisabling()
        {
            iSinkN5102Control.setDisableNotEnable(true);
        }

        void ISinkOrchestrator.HandleChannelDisabled()
        {
            iSinkN5102Control.State = N5102State.Disabled;
        }

        /// <summary>
        /// Apply, EnableDigitalBus, RestoreSettings and DisableDigitalBus do nothing in the sink
        /// role, because all sink setup happens during channel enabling.
        /// </summary>
        void ISinkOrchestrator.Apply()
        {
        }

        void ISinkOrchestrator.EnableDigitalBus()
        {
        }

        void ISinkOrchestrator.RestoreSettings()
        {
        }

        void ISinkOrchestrator.DisableDigitalBus()
        {
        }

        #endregion

        /// <summary>
        /// Deep-copies the parameters by serializing them into the shared stream and reading them
        /// back. Resetting both position and length removes bytes left over from an earlier, larger
        /// copy, so N5102Param must be serializable.
        /// </summary>
        private N5102Param CopyN5102Param(N5102Param n5102Param)
        {
            memoryStream.Position = 0;
            memoryStream.SetLength(0);
            binaryFormatter.Serialize(memoryStream, n5102Param);
            memoryStream.Position = 0;
            return (N5102Param)binaryFormatter.Deserialize(memoryStream);
        }

        /// <summary>
        /// A control subclass used only for the private source and sink controls. It adds direct
        /// access to trigger selection and software triggering.
        /// </summary>
        private class N5102AControl : N5102Control
        {

            /// <summary>
            /// Passes the base address to the base control with a null second argument, in the same
            /// way as the default constructor does for n5102Control.
            /// </summary>
            public N5102AControl(ushort baseAddress)
                : base(baseAddress, null)
            {
            }

            /// <summary>
            /// Has an empty body, so whatever the base control does to couple the host clock rate
            /// to clock rate and clocks per sample is skipped. The host rate then stays as set in
            /// the copied parameters.
            /// </summary>
            protected override void CoupleHostClockRate(double clockRate, double clocksPerSample)
            {
                //don't allow
            }

            /// <summary>
            /// Forwards to the base control's orchestrator. The sink role turns the trigger off
            /// during enabling and on once enabled.
            /// </summary>
            public void SetSoftwareTrigger(bool value)
            {
                m_orch.SetSoftwareTrigger(value);
            }

            /// <summary>
            /// Passing false selects software triggering, which the sink role needs so that
            /// SetSoftwareTrigger can start it.
            /// </summary>
            public void SetTriggerSelectHardware(bool isHardwareTrigger)
            {
                m_orch.setTriggerSelectHw(isHardwareTrigger);
            }
        }
    }
}
