/*
 * Holds a digital bus module's settings in an N5102Param object (m_param) and pushes them to
 * hardware through an orchestrator (m_orch) that wraps a device driver (m_Driver). Each public
 * property stores its value, clamps it where a range applies, calls a do_set* routine and raises
 * SettingsChanged. The do_set* routines ask IsDsimOn first, which may load FPGA images, then blank
 * unless already blanked, forward values through thin private set* wrappers and restore blanking.
 * fullSetupGuts reprograms everything in a fixed order, and do_fullSetup decides when to run it
 * from direction, cable state and m_reloadFpga.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using Agilent.BasebandStudio.N5101A;



namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Top level control code for N5021 DSIM module control
    /// </summary>
    public partial class N5102Control
    {
        #region DEFAULT_CHOICES

        /// <summary>
        /// The defaults are ratios and degrees, but m_param stores gain and scale multiplied by 100
        /// (percent). getBypassMode therefore compares stored gains against DEFAULT_GAIN * 100.0
        /// and scale against DEFAULT_SCALE * 100.0, while the zero offset and rotation defaults
        /// compare directly.
        /// </summary>
        public const double DEFAULT_OFFSET = 0;
        public const double DEFAULT_GAIN = 1;
        public const double DEFAULT_ROTATION = 0;
        public const double DEFAULT_SCALE = 1;

        #endregion

        #region EVENT_AND_HANDLER_DEFINTIONS
        // Event and handling declarations
        public event N5102SettingsChangedEventHandler SettingsChanged;
        /// <summary>
        /// Raised only through mOnSampSizeChanged, which drops non-positive sizes; the
        /// ParallelSignalMapping setter reports 2 for Real_IF_to_Real_IF and 4 for every other
        /// mapping.
        /// </summary>
        public event N5102SampleSizeChangedEventHandler SampleSizeChanged;
        /// <summary>
        /// Carries this class's own error reports (clipped values, cable disconnected, FPGA not
        /// upgraded, import and export failures). For controls built with the base-address
        /// constructor it also carries the driver's polling status, routed here through
        /// mOnStatusChange.
        /// </summary>
        public event N5102StatusEventHandler StatusChanged;

        /// <summary>
        /// Defaults to true. While true, cable-disconnected and FPGA-not-upgraded errors are not
        /// reported, and the BreakoutSampleRate setter skips its direct clock, skew and resampler
        /// programming. As a public read-write property without XmlIgnore, it is included by
        /// XmlSerializer in exports and imports.
        /// </summary>
        public bool IsSimulated
        {
            set { m_isSimulated = value; }
            get { return m_isSimulated; }
        }

        /// <summary>
        /// Tells subscribers which setting changed. The null check skips the raise when nothing has
        /// subscribed, which would otherwise throw NullReferenceException. Setters call this after
        /// their do_set* routine whether or not any hardware was written.
        /// </summary>
        private void mOnDsimSettingChange(N5102Properties Setting)
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(Setting);
            }
        }

        // Event handling function
        private void mOnSampSizeChanged(int sampSize)
        {
            // Sizes of zero or below are dropped without any event.
            if (sampSize > 0)
            {
                if (SampleSizeChanged != null)
                {
                    SampleSizeChanged(sampSize);
                }
            }
        }


        // Setting up event for status changed
        private void mOnStatusChange(N5102StatusEventArgs e)
        {
            if (StatusChanged != null)
            {
                // Passes this control as sender. The same method is the driver's
                // PollingStatusEvent handler, so driver status reaches the same subscribers as
                // this class's own errors.
                StatusChanged(this, e);
            }
        }


        #endregion
        #region COPY_METHOD
        // Duplicates everything but the m_param. m_param is what is saved to the file is is there for the
        // non-public methods that called the Property get set methods. Cannot remove m_param.
        public void Copy(N5102Control state)
        {
            // Every assignment runs the public setter, so each one reprograms its own part of the
            // hardware and raises its own SettingsChanged; a copy is many small setups, not one.
            // State goes first so the later setters see the copied on/off state. ClocksPerSample
            // reads 5 from a serial-mode source, so the target stores 5. BreakoutSampleRate is
            // copied before ClockRate, whose setter then rewrites the clock rate and re-derives
            // the breakout rate.
            State = state.State;
            PortConfiguration = state.PortConfiguration;
            ParallelSignalMapping = state.ParallelSignalMapping;
            SerialSignalMapping = state.SerialSignalMapping;
            BitOrder = state.BitOrder;
            BreakoutSampleRate = state.BreakoutSampleRate;
            ClockPhase = state.ClockPhase;
            ClockPolarity = state.ClockPolarity;
            ClockRate = state.ClockRate;
            ClockSkew = state.ClockSkew;
            ClockSource = state.ClockSource;
            ClocksPerSample = state.ClocksPerSample;
            DataDirection = state.DataDirection;
            DataIqPolarity = state.DataIqPolarity;
            DataIqSwap = state.DataIqSwap;
            DataSize = state.DataSize;
            FramePolarity = state.FramePolarity;
            FrameDelay = state.FrameDelay;
            HostClockRate = state.HostClockRate;
            IGain = state.IGain;
            QGain = state.QGain;
            IOffset = state.IOffset;
            QOffset = state.QOffset;
            INegation = state.INegation;
            QNegation = state.QNegation;
            LogicType = state.LogicType;
            NumericFormat = state.NumericFormat;
            ReferenceSource = state.ReferenceSource;
            ReferenceFrequency = state.ReferenceFrequency;
            Resampler = state.Resampler;
            Rotation = state.Rotation;
            Scale = state.Scale;
            SignalType = state.SignalType;
            WordAlignment = state.WordAlignment;
        }
        #endregion
        #region FIELDS
        /// <summary>
        /// Built over m_Driver in both constructors; every private set* wrapper forwards through
        /// it. Being protected, derived classes share the same instance.
        /// </summary>
        protected N5102_Orch m_orch;
        /// <summary>
        /// Used directly for connection checks, blanking, FPGA loading, the session and status
        /// polling, while the orchestrator is built over the same instance.
        /// </summary>
        N5102_DigBus_Device m_Driver;
        /// <summary>
        /// Requested on-state. The State setter keeps it true only while the cable is connected,
        /// and do_fullSetup clears it in input direction when the cable is gone.
        /// </summary>
        bool m_isOn;
        /// <summary>
        /// True only inside initializeControl; IsDsimOn then returns m_isOn, which is false there,
        /// without touching hardware, so the default setters do not load FPGA images.
        /// </summary>
        bool m_isInitializing;
        /// <summary>
        /// Set after any FPGA image load; the next setClocksPerSample writes 1 before the real
        /// count and then clears it.
        /// </summary>
        bool m_fpgaChanged;
        /// <summary>
        /// Hardware-trigger selection, written by TriggerSelectHw and re-sent in fullSetupGuts.
        /// With it set, the State setter refuses to turn on unless the driver reports an updated
        /// FPGA.
        /// </summary>
        bool m_isHwTrigger;
        /// <summary>
        /// Last marker offset written by MarkerOffset, kept so fullSetupGuts can write it again
        /// after an orchestrator reset.
        /// </summary>
        uint m_markerOffset;
        ErrorSystem m_errorSystem;
        /// <summary>
        /// Held here rather than in m_param, so replacing m_param through the N5102Param setter
        /// leaves the direction unchanged; it reaches XML through the DataDirection property.
        /// </summary>
        N5102DataDirection m_dataDirection;

        bool m_isSimulated = true;
        bool m_allowFrameDelaySetting = true;
        /// <summary>
        /// Either 1 or 2, recomputed by do_setRateMultiplier from logic type, port configuration
        /// and parallel mapping, and exposed read-only through RateMultiplier.
        /// </summary>
        int m_rateMultiplier = 1;
        /// <summary>
        /// Chooses LoadFPGAsManual instead of LoadFPGAs inside loadFpgas.
        /// </summary>
        bool m_isManualLoading = false;

        /// <summary>
        /// Holds the settings that the N5102Param property exposes. Both constructors create it, so
        /// it is non-null after construction unless null is assigned through that property.
        /// </summary>
        N5102Param m_param = null;

        #endregion
        #region CONSTRUCTORS
        /// <summary>
        /// Builds a driver at base address 0 without subscribing to driver status or calling
        /// initializeControl, so settings keep the field defaults of N5102Param. XmlSerializer
        /// needs this parameterless constructor: Import's deserialization creates its temporary
        /// instance with it and then sets that instance's properties from XML.
        /// </summary>
        public N5102Control()
        {
            m_param = new N5102Param();
            m_Driver = new N5102_DigBus_Device(0);
            m_orch = new N5102_Orch(m_Driver);
            m_errorSystem = new ErrorSystem();
        }


        /// <summary>
        /// Unlike the parameterless constructor, this one forwards driver polling status into
        /// StatusChanged and applies the full set of defaults. The subscription comes before
        /// initializeControl, so driver status raised while the defaults are applied is forwarded
        /// too.
        /// </summary>
        public N5102Control(ushort baseAddress, string list)
        {
            m_param = new N5102Param();
            m_Driver = new N5102_DigBus_Device(baseAddress);
            m_orch = new N5102_Orch(m_Driver);
            m_errorSystem = new ErrorSystem();

            //Set up the event handler
            m_Driver.PollingStatusEvent += new N5102PollingStatusEventHandler(this.mOnStatusChange);

            //Initialize the control
            initializeControl();
        }
        #endregion
        #region PUBLIC
        // Properties
        // Property that gets and sets all the settings needed to reload the configuration.
        public N5102Param N5102Param
        {
            get
            {

                // Returns the live object, not a copy; changing its fields directly alters this
                // control's settings without any reprogramming or SettingsChanged event.
                return m_param;
            }
            set
            {
                // Replacing the whole parameter set (e.g. a copy from another control) reloads the
                // FPGA images and reprograms everything, then reports it as a Copy change.
                m_param = value;
                m_reloadFpga = true;
                // With m_reloadFpga set, the IsDsimOn call that do_fullSetup makes in output
                // direction reloads the FPGA images when the cable is connected.
                do_fullSetup();
                mOnDsimSettingChange(N5102Properties.Copy);
            }
        }

        /// <summary>
        /// Deserializes a complete N5102Control from the reader. Building that temporary instance
        /// runs every XmlElement setter on it, each with its own setup routine, before Copy
        /// transfers the values here. Any exception becomes an ERROR status event rather than
        /// propagating, so a failure partway through Copy can leave this control partly updated.
        /// </summary>
        public void Import(System.Xml.XmlReader r)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer _xmlSerializer = new
                    System.Xml.Serialization.XmlSerializer(this.GetType());

                N5102Control _state = (N5102Control)_xmlSerializer.Deserialize(r);

                this.Copy(_state);
                // Raised after Copy has already raised one event per copied property.
                mOnDsimSettingChange(N5102Properties.Import);
            }
            catch (Exception _excp)
            {
                mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR,
                                                         "Failed to import N5102 data: " + _excp.Message));
            }

        }

        /// <summary>
        /// Serializes this control's public properties. Passing namespaces that hold one empty
        /// XmlQualifiedName stops XmlSerializer from writing the default xsi and xsd declarations.
        /// XmlIgnore members such as Session, the trigger properties and the status properties are
        /// skipped. Getters run during serialization, and State calls IsDsimOn, so exporting in
        /// output direction can load FPGA images. Failures become ERROR status events.
        /// </summary>
        public void Export(System.Xml.XmlWriter w)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer
                    _xmlSerializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
                System.Xml.Serialization.XmlSerializerNamespaces _xmlSerializerNamespaces;

                System.Xml.XmlQualifiedName[] _xmlQualifiedNameArray = { new System.Xml.XmlQualifiedName() };

                _xmlSerializerNamespaces = new System.Xml.Serialization.XmlSerializerNamespaces(_xmlQualifiedNameArray);

                _xmlSerializer.Serialize(w, this, _xmlSerializerNamespaces);
                mOnDsimSettingChange(N5102Properties.Export);
            }
            catch (Exception _excp)
            {
                mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR,
                                                         "Failed to export N5102 data: " + _excp.Message));
            }
        }

        /// <summary>
        /// With m_isInitializing set, IsDsimOn returns m_isOn, which is false here, so setters that
        /// guard hardware writes with IsDsimOn skip them, and fullSetupGuts returns at its own
        /// IsDsimOn check. The clamping and limiting steps in front of those checks still run.
        /// </summary>
        public void initializeControl()
        {
            m_isInitializing = true;
            m_isOn = false;
            m_fpgaChanged = false;
            m_isHwTrigger = false;
            m_markerOffset = 0;

            // Marks the resampler bypassed, so Resampler reads Off for every setter that follows
            // and the rate setters keep host and breakout rates coupled.
            m_param.m_bypassOverride = true;

            //Set all the default values explicitly, as they cannot be returned
            // in a constructor.
            LogicType = N5102LogicType.CMOS33;
            PortConfiguration = N5102PortConfiguration.Parallel;
            ClockRate = 100.00E6;
            // Host rate, clocks per sample and clock phase are written straight into m_param,
            // bypassing setters that would reprogram the clock or re-couple rates partway through
            // the defaults. m_parallelClocksPerSample mirrors the count so a later switch back to
            // parallel restores 1.
            m_param.m_hostClockRate = 100.00E6;
            m_param.m_clocksPerSample = 1;
            m_param.m_parallelClocksPerSample = m_param.m_clocksPerSample;
            ClockSource = N5102ClockSource.Internal;
            m_param.m_clockPhase = 0;
            ClockSkew = 0;
            ClockPolarity = N5102Polarity.Positive;
            ReferenceSource = N5102ReferenceSource.Internal;
            // 10 MHz lies inside the 1 MHz to 100 MHz clamp of the ReferenceFrequency setter, so
            // no clipping status is raised.
            ReferenceFrequency = 10.0E6;
            DataDirection = N5102DataDirection.Output;
            // 16 is the top of the 4 to 16 range that the DataSize setter enforces.
            DataSize = 16;
            NumericFormat = N5102NumericFormat.Twos_Complement;
            SignalType = N5102DataSignalType.IQ;
            ParallelSignalMapping = N5102ParallelSignalMapping.IQ_to_IQ;
            SerialSignalMapping = N5102SerialSignalMapping.IQ_to_IQ;
            BitOrder = N5102BitOrder.LSB;
            INegation = N5102State.Off;
            QNegation = N5102State.Off;
            DataIqPolarity = N5102Polarity.Positive;
            FramePolarity = N5102Polarity.Positive;
            IGain = DEFAULT_GAIN;
            QGain = DEFAULT_GAIN;
            IOffset = DEFAULT_OFFSET;
            QOffset = DEFAULT_OFFSET;
            Scale = DEFAULT_SCALE;
            Rotation = DEFAULT_ROTATION;
            DataIqSwap = N5102State.Off;
            WordAlignment = N5102BitOrder.LSB;
            m_rateMultiplier = 1;

            // Cleared last, so IsDsimOn resumes its normal FPGA checks only after every default is
            // in place.
            m_isInitializing = false;
        }

        /// <summary>
        /// XmlIgnore keeps the session out of exports. The getter throws ApplicationException when
        /// the driver has no session or it is not open, so callers never receive null from it.
        /// Setting a session raises a Session change event without any reprogramming.
        /// </summary>
        [
            XmlIgnore()
        ]
        public N5101ASession Session
        {
            get
            {
                if ((null == m_Driver.Session) || (!m_Driver.Session.IsOpen))
                {
                    throw new System.ApplicationException("N5101A session is not open.");
                }
                return m_Driver.Session;
            }
            set
            {
                m_Driver.Session = value;
                mOnDsimSettingChange(N5102Properties.Session);
            }
        }

        /// <summary>
        /// Reset and Idle call straight into the driver and leave m_param, m_isOn and m_reloadFpga
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            m_Driver.reset();
        }

        public void Idle()
        {
            m_Driver.idle();
        }

        bool ExternalBitFileLoad()
        {
            // The names are relative, so File.Exists checks the process's current directory; the
            // result is true when either file is present there.
            return System.IO.File.Exists("apps_fpga_out.txt") ||
                System.IO.File.Exists("apps_fpga_in.txt");
        }
        #endregion

        #region PROPERTIES

        // Properties
        public bool AllowFrameDelaySetting
        {
            // Plain flag with no side effects; as a public read-write property without XmlIgnore
            // it is included in exports and imports.
            get { return m_allowFrameDelaySetting; }
            set { m_allowFrameDelaySetting = value; }
        }

        /// <summary>
        /// The getter inverts m_bypassOverride and casts the 0 or 1 from Convert.ToInt16 to
        /// N5102State, so a bypassed resampler reads as the state with value 0. Convert.ToBoolean
        /// treats any nonzero state value as on, which clears the bypass.
        /// </summary>
        [XmlElement()]
        public N5102State Resampler
        {
            // Resampling not supported
            get { return (N5102State)Convert.ToInt16(!m_param.m_bypassOverride); }
            set
            {
                m_param.m_bypassOverride = !Convert.ToBoolean(value);

                // While the module is Off, fullSetupGuts will not run, so the clock and host rates
                // are clamped here for the new resampler mode; while On, the fullSetupGuts run
                // reached through do_fullSetup clamps them itself.
                if (N5102State.Off == State)
                {
                    limitClockRate();
                    limitHostRate();
                }

                do_fullSetup();
                mOnDsimSettingChange(N5102Properties.Resampler);
            }
        }

        /// <summary>
        /// The getter calls IsDsimOn, so reading State can load FPGA images. In output direction
        /// the result reflects whether the images are loaded rather than m_isOn; in input direction
        /// or during initialization it reflects m_isOn.
        /// </summary>
        [XmlElement()]
        public N5102State State
        {
            get { return (N5102State)Convert.ToInt16(this.IsDsimOn()); }
            set
            {
                bool on = Convert.ToBoolean(value);

                // Setting the current value returns at once with no setup and no event. An on
                // request is accepted only while isN5102Connected is true; otherwise m_isOn is
                // forced false.
                if (on == m_isOn) return;

                if (this.isN5102Connected)
                {
                    m_isOn = on;
                }
                else
                {
                    m_isOn = false;
                }
                // With hardware triggering selected, turning on also needs the driver to report an
                // updated FPGA. If it does not, both m_isOn and m_isHwTrigger are cleared, an
                // error is reported unless simulated, and the setter returns without setup or a
                // State event.
                if (m_isOn && m_isHwTrigger && m_orch != null)
                {
                    if (!m_Driver.isFpgaUpdated())
                    {
                        m_isHwTrigger = false;
                        m_isOn = false;
                        if (!this.IsSimulated)
                        {
                            mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR,
                                                                     N5102StatusEventArgs.N5102FpgaNotUpgraded));

                        }
                        return;
                    }
                }
                // do_fullSetup runs for both on and off: in input direction off leads to
                // m_orch.disable(), while in output direction off programs nothing beyond the
                // IsDsimOn check.
                do_fullSetup();
                mOnDsimSettingChange(N5102Properties.State);
            }
        }

        /// <summary>
        /// Marks the FPGA images for reload, recomputes the rate multiplier and assigns ClockRate
        /// to itself so BreakoutSampleRate is re-derived for the new logic type. That
        /// self-assignment skips do_setSystemClock because the value is unchanged, but still raises
        /// ClockRate and BreakoutSampleRate events before this one. do_setPhysicalInterface then
        /// runs fullSetupGuts.
        /// </summary>
        [XmlElement()]
        public N5102LogicType LogicType
        {
            // Supported
            get { return m_param.m_logicType; }
            set
            {
                m_param.m_logicType = value;
                m_reloadFpga = true;
                do_setRateMultiplier();
                ClockRate = ClockRate;
                do_setPhysicalInterface();
                mOnDsimSettingChange(N5102Properties.LogicType);
            }
        }

        /// <summary>
        /// Switching to parallel restores the count remembered in m_parallelClocksPerSample;
        /// switching to serial leaves m_clocksPerSample for getClocksPerSample to recompute from
        /// the data size. The ClockRate self-assignment re-derives the breakout rate for the new
        /// port.
        /// </summary>
        [XmlElement()]
        public N5102PortConfiguration PortConfiguration
        {
            // Supported
            get { return m_param.m_portConfiguration; }
            set
            {
                if (N5102PortConfiguration.Parallel == value)
                {
                    m_param.m_clocksPerSample = m_param.m_parallelClocksPerSample;
                }

                m_param.m_portConfiguration = value;

                do_setRateMultiplier();
                do_setPortConfiguration();
                ClockRate = ClockRate;
                mOnDsimSettingChange(N5102Properties.PortConfiguration);
            }
        }

        /// <summary>
        /// The setter reprograms the clock and, with the resampler Off, hands the value to
        /// BreakoutSampleRate, which sets the clock rate to value times the current divider.
        /// Example: a 50 MHz host rate with a divider of 2 gives a 100 MHz clock rate before
        /// limitClockRate applies.
        /// </summary>
        [TypeConverter(typeof(FrequencyConverter))]
        [XmlElement()]
        public double HostClockRate  // this is the sample rate
        {
            get { return m_param.m_hostClockRate; }
            set
            {
                m_param.m_hostClockRate = value;

                do_setSystemClock();

                if (N5102State.Off == Resampler)
                {
                    BreakoutSampleRate = value;
                }
                mOnDsimSettingChange(N5102Properties.HostClockRate);
            }
        }

        /// <summary>
        /// Read-only, so XmlSerializer leaves it out; the value comes from the last
        /// do_setRateMultiplier call.
        /// </summary>
        public int RateMultiplier
        {
            get { return m_rateMultiplier; }
        }

        /// <summary>
        /// Goes through do_setBitOrder, which also rewrites the word alignment because in serial
        /// input the alignment is derived from the bit order.
        /// </summary>
        [XmlElement()]
        public N5102BitOrder BitOrder
        {
            // supported
            get { return m_param.m_bitOrder; }
            set
            {
                m_param.m_bitOrder = value;
                do_setBitOrder();
                mOnDsimSettingChange(N5102Properties.Bitorder);
            }
        }

        /// <summary>
        /// Even when the value is unchanged the setter recomputes BreakoutSampleRate and raises its
        /// event; only do_setSystemClock is skipped. The breakout setter multiplies back by the
        /// same divider, so a 100 MHz clock with divider 4 passes 25 MHz down, which stores 100 MHz
        /// again and then clamps it.
        /// </summary>
        [XmlElement()]
        [TypeConverter(typeof(SampleRateConverter))]
        public double ClockRate
        {
            get { return m_param.m_clockRate; }
            set
            {
                bool reSetup = true;
                if (value == m_param.m_clockRate)
                {
                    reSetup = false;
                }

                m_param.m_clockRate = value;

                // getClocksPerSample can write a clocks-per-sample value to the orchestrator, so
                // computing this divider can touch hardware.
                BreakoutSampleRate = m_param.m_clockRate / getClocksPerSample(m_param.m_clocksPerSample,
                                                                              m_param.m_portConfiguration,
                                                                              m_param.m_logicType, m_param.m_dataSize,
                                                                              m_dataDirection);

                if (reSetup)
                {
                    do_setSystemClock();
                }
                // state set here
                mOnDsimSettingChange(N5102Properties.ClockRate);
            }
        }

        /// <summary>
        /// The breakout rate is the clock rate over clocks per sample, with a divider of 1 for
        /// parallel Real_IF_to_Real_IF. Example: serial IQ_to_IQ with 12-bit data gives a divider
        /// of 12, so a 120 MHz clock reads as 10 MHz.
        /// </summary>
        [XmlElement()]
        public double BreakoutSampleRate // this is the breakout sample rate
        {
            get
            {
                // Reading this can write to the orchestrator through getClocksPerSample when the
                // recomputed count differs from the stored one.
                uint divider = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                  m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                if (N5102PortConfiguration.Parallel == PortConfiguration)
                {
                    if (N5102ParallelSignalMapping.Real_IF_to_Real_IF == ParallelSignalMapping)
                    {
                        divider = 1;
                    }
                }

                return ClockRate / divider;
            }
            // Converts the requested breakout rate back to a clock rate by multiplying by the
            // divider, then clamps it. Direct clock, skew and resampler programming happens only
            // when no FPGA reload is pending and the control is not simulated. With the resampler
            // Off the host rate is re-coupled to the new clock rate, and limitHostRate runs in
            // every case.
            set // Shouldnt need this, but just in case
            {
                uint divider = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                  m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                m_param.m_clockRate = value * divider;

                limitClockRate();

                if (!m_reloadFpga && !this.IsSimulated)
                {
                    setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency,
                                   m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);

                    setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);

                    if (N5102State.On == Resampler)
                    {
                        m_orch.bypassResampler(false);

                        // Uses the stored m_clocksPerSample rather than the divider computed
                        // above, so the resampler sees the raw stored count.
                        double breakoutRate = m_param.m_clockRate / m_param.m_clocksPerSample;

                        m_orch.setupResampler(m_param.m_hostClockRate, breakoutRate);
                    }
                    else
                    {
                        m_orch.bypassResampler(true);

                        if (N5102DataDirection.Input == m_dataDirection)
                        {
                            m_orch.resetInputFifos();
                        }
                    }
                }

                // With the resampler Off the host rate follows the new clock rate; with it On the
                // two rates stay separate and setupResampler relates them.
                if (Resampler == N5102State.Off)
                {
                    CoupleHostClockRate(m_param.m_clockRate, divider);
                }

                limitHostRate();

                mOnDsimSettingChange(N5102Properties.BreakoutSampleRate);
            }
        }

        /// <summary>
        /// Stored as a plain uint. limitClockPhase treats 90 and 270 specially and setClockPhase
        /// adds 180 modulo 360, so the enum's numeric values are handled as degrees.
        /// </summary>
        [XmlElement()]
        public ClockPhaseEnum ClockPhase
        {
            // Supported
            get { return (ClockPhaseEnum)m_param.m_clockPhase; }
            set
            {
                m_param.m_clockPhase = (uint)value;
                do_setClockPhase();
                mOnDsimSettingChange(N5102Properties.ClockPhase);
            }
        }

        /// <summary>
        /// Polarity has no register of its own here: setClockPhase folds negative polarity into the
        /// phase by adding 180 degrees, so this setter reuses do_setClockPhase.
        /// </summary>
        [XmlElement()]
        public N5102Polarity ClockPolarity
        {
            // Supported
            get { return m_param.m_clockPolarity; }
            set
            {
                m_param.m_clockPolarity = value;
                do_setClockPhase();
                mOnDsimSettingChange(N5102Properties.ClockPolarity);
            }
        }

        /// <summary>
        /// do_setClockSkew rounds the stored skew through limitClockSkew to a step of 1/(256 x
        /// clock rate) and caps it by getClockSkewLimit, so reading back can return a different
        /// value than was set.
        /// </summary>
        [XmlElement()]
        [TypeConverter(typeof(TimeUnitConverter))]
        public double ClockSkew
        {
            // Supported
            get { return m_param.m_clockSkew; }
            set
            {
                m_param.m_clockSkew = value;
                do_setClockSkew();
                mOnDsimSettingChange(N5102Properties.ClockSkew);
            }
        }

        /// <summary>
        /// Clock source, reference source and reference frequency all reprogram through
        /// do_setSystemClock, which passes them to m_orch.setSystemClock together with the clock
        /// rate.
        /// </summary>
        [XmlElement()]
        public N5102ClockSource ClockSource
        {
            // Supported
            get { return m_param.m_clockSource; }
            set
            {
                m_param.m_clockSource = value;
                do_setSystemClock();
                mOnDsimSettingChange(N5102Properties.ClockSource);
            }
        }

        /// <summary>
        /// In serial mode the getter reports 5 whatever is stored; in parallel it reports the
        /// remembered parallel count. The setter writes m_clocksPerSample and copies it to
        /// m_parallelClocksPerSample only in parallel mode, so a value set in serial mode is not
        /// remembered for parallel.
        /// </summary>
        [XmlElement()]
        public uint ClocksPerSample
        {
            // Supported
            get
            {
                if (N5102PortConfiguration.Serial == PortConfiguration)
                {
                    return 5;
                }
                else
                {
                    return m_param.m_parallelClocksPerSample;
                }
            }
            set
            {
                // In serial mode getClocksPerSample recomputes m_clocksPerSample from the data
                // size the next time a do_set* routine runs while on, replacing this value.
                m_param.m_clocksPerSample = value;

                if (N5102PortConfiguration.Parallel == PortConfiguration)
                {
                    m_param.m_parallelClocksPerSample = m_param.m_clocksPerSample;
                }

                do_setClocksPerSample();
                mOnDsimSettingChange(N5102Properties.ClocksPerSample);
            }
        }

        /// <summary>
        /// Stored outside m_param; do_setDataDirection reruns fullSetupGuts and forces an FPGA
        /// reload when the new direction is output.
        /// </summary>
        [XmlElement()]
        public N5102DataDirection DataDirection
        {
            // Supported
            get { return m_dataDirection; }
            set
            {
                m_dataDirection = value;
                do_setDataDirection();
                mOnDsimSettingChange(N5102Properties.DataDirection);
            }
        }

        [XmlElement()]
        public N5102NumericFormat NumericFormat
        {
            // Supported
            get { return m_param.m_dataFormat; }
            set
            {
                m_param.m_dataFormat = value;
                do_setNumericFormat();
                mOnDsimSettingChange(N5102Properties.NumericFormat);
            }
        }

        [XmlElement()]
        public N5102Polarity DataIqPolarity
        {
            // Supported
            get { return m_param.m_dataIqPolarity; }
            set
            {
                m_param.m_dataIqPolarity = value;
                do_setDataIqPolarity();
                mOnDsimSettingChange(N5102Properties.IQPolarity);
            }
        }

        /// <summary>
        /// Held in m_param as a bool; the getter maps it to N5102State through 0 or 1 and the
        /// setter treats any nonzero state as on.
        /// </summary>
        [XmlElement()]
        public N5102State DataIqSwap
        {
            // Supported
            get { return (N5102State)Convert.ToInt16(m_param.m_dataIqSwap); }
            set
            {
                m_param.m_dataIqSwap = Convert.ToBoolean(value);
                do_setDataIqSwap();
                mOnDsimSettingChange(N5102Properties.IQSwap);
            }
        }

        /// <summary>
        /// Clamped to 4..16 with Math.Min and Math.Max, so unlike the limit helper no clipping
        /// status is raised: 20 becomes 16 and 2 becomes 4. In serial mode the data size is also
        /// the clocks-per-sample count, which do_setDataSize reprograms.
        /// </summary>
        [XmlElement()]
        public uint DataSize
        {
            // Supported
            get { return m_param.m_dataSize; }
            set
            {
                m_param.m_dataSize = Math.Min(16u, value);
                m_param.m_dataSize = Math.Max(4u, m_param.m_dataSize);
                do_setDataSize();
                mOnDsimSettingChange(N5102Properties.DataSize);
            }
        }

        [XmlElement()]
        public N5102Polarity FramePolarity
        {
            // Supported
            get { return m_param.m_framePolarity; }
            set
            {
                m_param.m_framePolarity = value;
                do_setFramePolarity();
                mOnDsimSettingChange(N5102Properties.FramePolarity);
            }
        }

        /// <summary>
        /// do_setFrameDelay clamps the value to 0..15 when the serial mapping is IQ_to_IQ and to
        /// 0..31 otherwise, even in parallel mode, and raises a clip status when the value moves.
        /// </summary>
        [XmlElement()]
        public int FrameDelay
        {
            // Supported
            get { return m_param.m_frameDelay; }
            set
            {
                m_param.m_frameDelay = value;
                do_setFrameDelay();
                mOnDsimSettingChange(N5102Properties.FrameDelay);
            }
        }

        /// <summary>
        /// Stored in percent, so 1.0 is kept as 100. The limit of 87.5..112.5 accepts ratios
        /// 0.875..1.125. Example: 1.2 becomes 120, clips to 112.5 with a ClippedToUpper status, and
        /// reads back as 1.125.
        /// </summary>
        [XmlElement()]
        [TypeConverter(typeof(PercentTypeConverter))]
        public double IGain
        {
            // Supported
            get { return m_param.m_iGain / 100.0; }
            set
            {
                m_param.m_iGain = value * 100.0;

                m_param.m_iGain = limit(112.5, 87.5, m_param.m_iGain);

                do_setGain();

                mOnDsimSettingChange(N5102Properties.IGain);
            }
        }

        [XmlElement()]
        public N5102State INegation
        {
            // Supported
            get { return (N5102State)Convert.ToInt16(m_param.m_iNegation); }
            set
            {
                m_param.m_iNegation = Convert.ToBoolean(value);
                do_setDataNegation();
                mOnDsimSettingChange(N5102Properties.INegation);
            }
        }

        /// <summary>
        /// Stored in percent and clamped to -100..100, so offsets from -1.0 to 1.0 pass; 0.05 is
        /// kept as 5, and setOffset divides by 100 again before the orchestrator sees it.
        /// </summary>
        [XmlElement()]
        [TypeConverter(typeof(PercentTypeConverter))]
        public double IOffset
        {
            // Supported
            get { return m_param.m_iOffset / 100.0; }
            set
            {
                m_param.m_iOffset = value * 100.0;
                m_param.m_iOffset = limit(100.0, -100.0,
                                          m_param.m_iOffset);
                do_setOffset();
                mOnDsimSettingChange(N5102Properties.IOffset);
            }
        }

        [XmlElement()]
        [TypeConverter(typeof(PercentTypeConverter))]
        public double QGain
        {
            // Supported
            get { return m_param.m_qGain / 100.0; }
            set
            {
                m_param.m_qGain = value * 100.0;

                m_param.m_qGain = limit(112.5, 87.5, m_param.m_qGain);

                do_setGain();

                mOnDsimSettingChange(N5102Properties.QGain);
            }
        }

        [XmlElement()]
        public N5102State QNegation
        {
            // Supported
            get { return (N5102State)Convert.ToInt16(m_param.m_qNegation); }
            set
            {
                m_param.m_qNegation = Convert.ToBoolean(value);
                do_setDataNegation();
                mOnDsimSettingChange(N5102Properties.QNegation);
            }
        }

        /// <summary>
        /// Mirrors IOffset for the Q channel; do_setOffset sends both offsets in one call.
        /// </summary>
        [XmlElement()]
        [TypeConverter(typeof(PercentTypeConverter))]
        public double QOffset
        {
            // Supported
            get { return m_param.m_qOffset / 100.0; }
            set
            {
                m_param.m_qOffset = value * 100.0;
                m_param.m_qOffset = limit(100.0, -100.0,
                                          m_param.m_qOffset);
                do_setOffset();
                mOnDsimSettingChange(N5102Properties.QOffset);
            }
        }

        /// <summary>
        /// setSystemClock casts the reference source to N5102ClockSource so the clock-source
        /// convert overload can pass it to the orchestrator.
        /// </summary>
        [XmlElement()]
        public N5102ReferenceSource ReferenceSource
        {
            // Supported
            get { return m_param.m_referenceSource; }
            set
            {
                m_param.m_referenceSource = value;
                do_setSystemClock();
                mOnDsimSettingChange(N5102Properties.ReferenceSource);
            }
        }
        /// <summary>
        /// Clamped to 1 MHz..100 MHz by limit, which raises a clip status when the value moves; for
        /// example 200 MHz is stored as 100 MHz.
        /// </summary>
        [TypeConverter(typeof(FrequencyConverter))]
        [XmlElement()]
        public double ReferenceFrequency
        {
            // Supported
            get { return m_param.m_referenceFrequency; }
            set
            {
                m_param.m_referenceFrequency = value;

                m_param.m_referenceFrequency = limit(100.0E6, 1.0E6, m_param.m_referenceFrequency);

                do_setSystemClock();

                mOnDsimSettingChange(N5102Properties.ReferenceFrequency);
            }
        }

        /// <summary>
        /// Kept in degrees and clamped to 0..360 with no percent scaling; setScale converts it to
        /// radians and combines it with the scale.
        /// </summary>
        [XmlElement()]
        public double Rotation
        {
            // Supported
            get { return m_param.m_rotation; }
            set
            {
                m_param.m_rotation = value;

                m_param.m_rotation = limit(360.0, 0.0,
                                           m_param.m_rotation);

                do_setGain();

                mOnDsimSettingChange(N5102Properties.Rotation);
            }
        }

        /// <summary>
        /// Stored in percent and clamped to -100..100, so ratios from -1.0 to 1.0 pass; setScale
        /// turns scale and rotation into the cosine and sine components the orchestrator takes.
        /// </summary>
        [XmlElement()]
        [TypeConverter(typeof(PercentTypeConverter))]
        public double Scale
        {
            // Supported
            get { return m_param.m_scale / 100.0; }
            set
            {
                m_param.m_scale = value * 100.0;

                m_param.m_scale = limit(100.0, -100.0,
                                        m_param.m_scale);

                do_setScale();

                mOnDsimSettingChange(N5102Properties.Scale);
            }
        }

        /// <summary>
        /// getSignalType overwrites the stored value whenever fullSetupGuts runs, or
        /// do_setDataSignalType or do_setPortConfiguration run while on, so it ends up following
        /// the port configuration and parallel mapping.
        /// </summary>
        [XmlElement()]
        public N5102DataSignalType SignalType
        {
            // Supported
            get { return m_param.m_signalType; }
            set
            {
                m_param.m_signalType = value;
                do_setDataSignalType();
                mOnDsimSettingChange(N5102Properties.SignalType);
            }
        }

        /// <summary>
        /// Recomputes the rate multiplier before reprogramming the signal type, raises its settings
        /// event, then reports a sample size of 2 for Real_IF_to_Real_IF and 4 otherwise through
        /// SampleSizeChanged.
        /// </summary>
        [XmlElement()]
        public N5102ParallelSignalMapping ParallelSignalMapping
        {
            // Supported
            get { return m_param.m_parallelSignalMapping; }
            set
            {
                m_param.m_parallelSignalMapping = value;

                do_setRateMultiplier();

                do_setDataSignalType();
                mOnDsimSettingChange(N5102Properties.ParallelSignalMapping);

                int sampSize = 4;

                if (N5102ParallelSignalMapping.Real_IF_to_Real_IF == m_param.m_parallelSignalMapping)
                {
                    sampSize = 2;
                }

                mOnSampSizeChanged(sampSize);
            }
        }
        /// <summary>
        /// The frame delay is re-clamped first because its range depends on this mapping. The
        /// divider is then recomputed with the new mapping, which doubles the serial count unless
        /// it is IQ_to_IQ; 16-bit data gives 32 instead of 16. With the resampler Off the host rate
        /// is re-coupled to that divider.
        /// </summary>
        [XmlElement()]
        public N5102SerialSignalMapping SerialSignalMapping
        {
            // Supported
            get { return m_param.m_serialSignalMapping; }
            set
            {
                m_param.m_serialSignalMapping = value;
                do_setFrameDelay();
                do_setDataSignalType();

                uint divider = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                  m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                if (N5102State.Off == Resampler)
                {
                    CoupleHostClockRate(m_param.m_clockRate, divider);
                    limitHostRate();
                }
                mOnDsimSettingChange(N5102Properties.SerialSignalMapping);
            }
        }

        /// <summary>
        /// Once the module is on, do_setWordAlignment replaces the value with the one
        /// getWordAlignment derives, so in serial mode the requested alignment does not stick; in
        /// parallel it does.
        /// </summary>
        [XmlElement()]
        public N5102BitOrder WordAlignment
        {
            // supported
            get { return m_param.m_wordAlignment; }
            set
            {
                m_param.m_wordAlignment = value;
                do_setWordAlignment();
                mOnDsimSettingChange(N5102Properties.WordAlignment);
            }
        }

        // status methods
        #region Status Methods

        [XmlIgnore()]
        public bool isVcoLocked
        {
            // Asks the orchestrator on every read; XmlIgnore keeps the read out of exports.
            get
            {
                return m_orch.isVcoLocked();
            }
        }

        /// <summary>
        /// the XmlIgnore property is to prevent the serializer from
        /// serializing isN5102Connected
        /// </summary>
        [XmlIgnore()]
        public bool isN5102Connected
        {
            get
            {
                // Returns false when no driver exists and otherwise whatever the driver reports.
                if (m_Driver != null)
                {
                    return m_Driver.IsConnected();
                }
                else
                {
                    if (m_Driver != null)
                    {
                        throw new Exception("isN5102Connected failed due to null m_Driver");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Central gate for hardware access. In input direction or during initialization it just
        /// reports m_isOn. Otherwise, when connected, it loads the FPGA images if a reload is
        /// pending or the driver says the application image is not loaded, then clears the flag;
        /// when disconnected it sets the flag so the next connected call reloads. The result is
        /// true when no reload is pending, regardless of m_isOn. A load failure throws out of here
        /// with the flag still set.
        /// </summary>
        public bool IsDsimOn()
        {
            if (N5102DataDirection.Input == m_dataDirection || m_isInitializing)
            {
                return m_isOn;
            }

            if (m_orch != null && m_Driver != null)
            {
                if (isN5102Connected)
                {
                    if (true == m_reloadFpga)
                    {
                        loadFpgas();
                        m_reloadFpga = false;
                    }
                    else if (!m_Driver.IsAppsFpgaLoaded())
                    {
                        loadFpgas();
                        m_reloadFpga = false;
                    }
                }
                else
                {
                    m_reloadFpga = true;
                }
            }

            return !m_reloadFpga;
        }


        /// <summary>
        /// Write-only and XmlIgnore; nothing is stored, so fullSetupGuts does not re-apply it.
        /// </summary>
        [XmlIgnore()]
        public bool TriggerReset
        {
            // Supported
            set
            {
                if (null != m_orch)
                {
                    m_orch.setTriggerReset(value);
                    return;
                }
            }
        }

        /// <summary>
        /// The flag is stored even when m_orch is null; fullSetupGuts re-sends it by assigning the
        /// property to itself.
        /// </summary>
        [XmlIgnore()]
        public bool TriggerSelectHw
        {
            // Supported
            get { return m_isHwTrigger; }
            set
            {
                m_isHwTrigger = value;

                if (null != m_orch)
                {
                    m_orch.setTriggerSelectHw(m_isHwTrigger);
                    return;
                }
            }
        }

        /// <summary>
        /// Write-only like TriggerReset; the delay is not kept, so a full setup does not restore
        /// it.
        /// </summary>
        [XmlIgnore()]
        public int TriggerDelay
        {
            // Supported
            set
            {
                if (null != m_orch)
                {
                    m_orch.setTriggerDelay(value);
                    return;
                }
            }
        }

        /// <summary>
        /// Throws a plain Exception whenever b is false. Call sites written as ASSERT(false)
        /// followed by return false therefore reach their caller as an exception, not as false.
        /// </summary>
        internal void ASSERT(bool b)
        {
            if (!b)
            {
                throw new Exception("ASSERT called in N5102 Control object.");
            }
        }

        private void pollStatus()
        {
            // Runs only while on; five flushes come before a single poll.
            if (m_isOn)
            {
                for (int i = 0; i < 5; i++)
                {
                    m_Driver.flushStatusRegisters();
                }
                m_Driver.pollStatusRegisters();

            }
        }


        /// <summary>
        /// Sets or clears bit mIndx of the orchestrator's marker offset. The mask 0xf &amp; ~(1
        /// &lt;&lt; mIndx) keeps only bits 0..3 besides clearing the target bit, so higher bits of
        /// the current offset are dropped. Example: offset 0b1010, mIndx 0, _v 1 gives mask 0b1110,
        /// then 0b1010 | 1 = 0b1011. The result is cached for fullSetupGuts.
        /// </summary>
        public void MarkerOffset(int mIndx, int _v)
        {
            uint moff = m_orch.MarkerOffset;
            _v %= 2;
            moff &= Convert.ToUInt32(0xf & ~(1 << mIndx));
            moff |= Convert.ToUInt32(_v << mIndx);
            m_markerOffset = moff;
            m_orch.MarkerOffset = moff;
        }

        /// <summary>
        /// In input direction the cable is checked, an error is reported when it is missing unless
        /// simulated, and the module stays on only if connected; on runs fullSetupGuts, off
        /// disables the orchestrator. In output direction IsDsimOn is called to load images, a
        /// still-pending reload is reported as a disconnected cable unless simulated, and
        /// fullSetupGuts runs only when on and loaded. The result is fullSetupGuts's, or true when
        /// it did not run.
        /// </summary>
        internal bool do_fullSetup()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            bool retVal = true;

            if (N5102DataDirection.Input == m_dataDirection)
            {
                bool cableConnected = this.isN5102Connected;

                if (!cableConnected && !this.IsSimulated)
                {
                    mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR,
                                                             N5102StatusEventArgs.N5102CableDisconnected));
                }

                m_isOn = m_isOn && cableConnected;

                if (m_isOn)
                {
                    retVal = fullSetupGuts();
                }
                else
                {
                    m_orch.disable();
                }

            }
            else // out port enabled
            {
                // Called for its side effect of loading FPGA images and updating m_reloadFpga; the
                // flag is then read directly below.
                IsDsimOn();

                if (m_reloadFpga && !this.IsSimulated)
                {
                    mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR,
                                                             N5102StatusEventArgs.N5102CableDisconnected));
                }

                if (m_isOn && !m_reloadFpga)
                {

                    retVal = fullSetupGuts();
                }
            }

            return retVal;
        }

        /// <summary>
        /// The signal-set number is the integer value of whichever mapping matches the current port
        /// configuration; the driver gets it with the direction as a bool and the logic type and
        /// port configuration as enum names. On a failed load, ASSERT(false) throws before the
        /// following throw statement is reached.
        /// </summary>
        private void loadFpgas()
        {
            int signalSet = 0;

            if (N5102PortConfiguration.Parallel == m_param.m_portConfiguration)
            {
                signalSet = (int)m_param.m_parallelSignalMapping;
            }
            else
            {
                signalSet = (int)m_param.m_serialSignalMapping;
            }

            if (!m_isManualLoading)
            {
                // Load FPGAs
                if (!m_Driver.LoadFPGAs(convert(m_dataDirection), m_param.m_logicType.ToString(),
                                        m_param.m_portConfiguration.ToString(), signalSet))
                {
                    ASSERT(false);
                    throw new Exception("Failed to load the N5102 FPGA");
                }
            }
            else
            {
                //manual load for debug
                if (!m_Driver.LoadFPGAsManual(convert(m_dataDirection), m_param.m_logicType.ToString(),
                                              m_param.m_portConfiguration.ToString(), signalSet))
                {
                    ASSERT(false);
                    throw new Exception("Failed to load the N5102 FPGA");
                }
            }
            // After a load the next setClocksPerSample writes 1 first, the physical interface is
            // set for the new image, and the orchestrator is reset.
            m_fpgaChanged = true;
            setPhysicalInterface(m_param.m_portConfiguration, m_param.m_signalType,
                                 m_param.m_logicType, m_dataDirection);
            m_orch.reset();
        }

        // We want to be able to turn on depending on host port, hw/sw trigger, etc.
        internal bool fullSetupGuts()
        {
            //Perform a sanity check on the limits
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            // Rate, host rate, phase and skew are clamped before anything is written, then signal
            // type, clocks per sample and word alignment are recomputed. The limit helpers can
            // raise clip status even when the module turns out to be off below.
            limitClockRate();
            limitHostRate();
            limitClockPhase();
            limitClockSkew();

            // these updates are invisible to users, we shouldnt raise stateChange here
            // so that the xml file isnt destroyed.
            m_param.m_signalType = getSignalType(m_param.m_portConfiguration, m_param.m_logicType,
                                         m_dataDirection);
            m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                   m_param.m_logicType, m_param.m_dataSize, m_dataDirection);
            m_param.m_wordAlignment = getWordAlignment(m_param.m_wordAlignment, m_param.m_bitOrder,
                                               m_param.m_portConfiguration, m_dataDirection);

            // In output direction this call may itself load the images; a false result there means
            // a reload is still pending, while in input direction it means m_isOn is false.
            if (!this.IsDsimOn())
            {
                return false;
            }

            // Blanking is turned on only if it was not already and turned off at the end only in
            // that case, so a blank requested from outside, such as through setDisableNotEnable,
            // survives the setup. The same pattern wraps each blanking do_set* routine.
            bool alreadyBlanked = m_Driver.getBlankingStatus();

            if (!alreadyBlanked)
            {
                m_Driver.blankStatus(true);
            }


            // Load FPGAs
            if (N5102DataDirection.Input == m_dataDirection)
            {
                // In input direction the images are loaded on every full setup, because IsDsimOn
                // does no loading in that direction.
                loadFpgas();
            }

            // Set the HW trigger mode
            TriggerSelectHw = m_isHwTrigger;

            // Trigger selection and marker offset are re-sent from cached copies, so they follow
            // any orchestrator reset done by loadFpgas.
            m_orch.MarkerOffset = m_markerOffset;
            // In input direction the setDataDirection call that follows turns blanking off itself,
            // so the remaining steps run unblanked whatever alreadyBlanked says.
            setFrameDelay(m_param.m_frameDelay);
            // Set the data direction to output
            setDataDirection(m_dataDirection);
            // Configure System Clock
            setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency,
                           m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);
            // Set the clock phase
            setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);
            // Set the clock skew
            setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);
            // Configure physical interface
            setPortConfiguration(m_param.m_portConfiguration, m_param.m_parallelSignalMapping,
                                 m_param.m_serialSignalMapping);
            // Set the number of clocks
            setClocksPerSample(m_param.m_clocksPerSample);

            // Called here without checking the resampler mode, unlike the property setters that
            // couple host and clock rates only when the resampler is Off.
            CoupleHostClockRate(m_param.m_clockRate, m_param.m_clocksPerSample);

            // Setup the resampler
            setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate,
                           m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset,
                           m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);

            // Set the Signal type
            setDataSignalType(m_param.m_signalType, ((N5102DataIfFormat.FS4)));
            // Setup the I/Q Swap
            setDataIqSwap(m_param.m_dataIqSwap);
            // Set the numeric format
            setNumericFormat(m_param.m_dataFormat);
            // Set the data size
            setDataSize(m_param.m_dataSize);
            // Set the DIAG
            setBitOrder(m_param.m_bitOrder);
            // Word alignment is written right after bit order, matching do_setBitOrder.
            setWordAlignment(m_param.m_wordAlignment);
            // Setup the i and q negation
            setDataNegation(m_param.m_iNegation, m_param.m_qNegation);
            // Setup the i and q Polarity
            setDataIqPolarity(m_param.m_dataIqPolarity, m_param.m_dataIqPolarity);
            // Set the Frame Polarity
            setFramePolarity(m_param.m_framePolarity);

            setGain(m_param.m_iGain, m_param.m_qGain);
            setOffset(m_param.m_iOffset, m_param.m_qOffset);
            setScale(m_param.m_scale, m_param.m_rotation);

            if (!alreadyBlanked)
            {
                m_Driver.blankStatus(false);
            }

            // Poll the status, and mask out the false changed status bits.
            pollStatus();
            return true;
        }

        /// <summary>
        /// While on, re-sends clocks per sample through getClocksPerSample, then the skew, then
        /// either the resampler setup in output direction or an input FIFO reset in input
        /// direction, inside the usual blanking guard. It returns true once past the null check,
        /// whatever the set* calls return.
        /// </summary>
        internal bool do_resetAfterError()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            if (IsDsimOn())
            {
                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                // Set the clock skew
                setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);

                if (N5102DataDirection.Output == m_dataDirection)
                {
                    // Setup the resampler
                    setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate,
                                   m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset,
                                   m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                }
                else // input direction
                {
                    m_orch.resetInputFifos();
                }

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }

            return true;
        }

        /// <summary>
        /// Rate, phase and skew are clamped first, and the phase is re-sent only when
        /// limitClockPhase moved it. While on, each step runs only if the previous one returned
        /// true, host and clock rates are coupled before the resampler is set up, and status is
        /// polled after blanking is restored.
        /// </summary>
        internal bool do_setSystemClock()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            bool retVal = true;

            limitClockRate();
            bool phaseChanged = limitClockPhase();

            limitClockSkew();

            if (this.IsDsimOn())
            {
                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                // Configure System Clock
                retVal = setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency,
                                        m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);
                if (retVal)
                {
                    if (phaseChanged)
                    {
                        retVal = setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);
                    }
                }
                if (retVal)
                {
                    retVal = setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);
                }
                if (retVal)
                {
                    CoupleHostClockRate(m_param.m_clockRate, m_param.m_clocksPerSample);
                    // Setup the resampler
                    retVal = setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate,
                                            m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset,
                                            m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                }
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }

                // Poll the status, and mask out the false changed status bits.
                pollStatus();
            }
            return retVal;
        }

        /// <summary>
        /// Phase and skew are re-limited only when limitClockRate reports that it clipped the rate,
        /// since both limits depend on the clock rate. The count is written before the system
        /// clock, which is then programmed with the same count.
        /// </summary>
        internal bool do_setClocksPerSample()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            bool rateClipped = limitClockRate();
            bool phaseChanged = false;

            if (rateClipped)
            {
                phaseChanged = limitClockPhase();
                limitClockSkew();
            }

            if (this.IsDsimOn())
            {
                // Set the number of clocks
                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setClocksPerSample(m_param.m_clocksPerSample);
                if (retVal)
                {
                    retVal = setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency, m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);

                    if (phaseChanged)
                    {
                        if (retVal)
                        {
                            retVal = setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);
                        }
                    }
                }
                if (retVal)
                {
                    retVal = setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);
                }
                if (retVal)
                {
                    retVal = setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate, m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset, m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                }

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }

            }
            return retVal;
        }

        /// <summary>
        /// The phase is clamped even when the module is off, so the stored value can change without
        /// any hardware write.
        /// </summary>
        internal bool do_setClockPhase()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            bool retVal = true;

            limitClockPhase();

            if (this.IsDsimOn())
            {

                // Set the clock phase
                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }

                retVal = setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// After the skew, output direction re-runs the resampler setup, whose result does not
        /// reach the return value, and input direction resets the input FIFOs.
        /// </summary>
        internal bool do_setClockSkew()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;


            limitClockSkew();

            if (this.IsDsimOn())
            {


                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                // Set the clock skew
                retVal = setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);

                if (N5102DataDirection.Output == m_dataDirection)
                {

                    // Setup the resampler
                    setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate, m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset, m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                }
                else // input direction
                {
                    m_orch.resetInputFifos();
                }
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// In input direction fullSetupGuts reruns only when IsDsimOn reports on. In output
        /// direction a reload is marked and fullSetupGuts reruns, so its own IsDsimOn call loads
        /// the output images when the cable is connected.
        /// </summary>
        internal bool do_setDataDirection()
        {
            bool rateClipped;
            rateClipped = limitClockRate();
            if (rateClipped)
            {
                limitClockPhase();
                limitClockSkew();
            }

            bool retVal = true;

            if (N5102DataDirection.Input == m_dataDirection)
            {
                if (this.IsDsimOn())
                {
                    retVal = fullSetupGuts();
                }
            }
            else
            {
                // loadFpgas passes the direction to the driver, so switching to output forces a
                // reload to pick up the output image.
                m_reloadFpga = true;
                retVal = fullSetupGuts();
            }
            return retVal;
        }

        /// <summary>
        /// Numeric format needs only its own write, so no rate or clock work is done.
        /// </summary>
        internal bool do_setNumericFormat()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }

                retVal = setNumericFormat(m_param.m_dataFormat);
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Data size sets the serial clocks-per-sample count, so after the size the count, system
        /// clock, phase when clipped, skew, host coupling and resampler are re-sent. Example:
        /// serial IQ_to_IQ going from 16 to 8 bits changes clocks per sample from 16 to 8.
        /// </summary>
        internal bool do_setDataSize()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            bool rateClipped = limitClockRate(); bool phaseChanged = false;

            if (rateClipped)
            {
                phaseChanged = limitClockPhase();
                limitClockSkew();
            }

            if (this.IsDsimOn())
            {
                // Set the number of clocks

                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }

                retVal = setDataSize(m_param.m_dataSize);

                if (retVal)
                {
                    retVal = setClocksPerSample(m_param.m_clocksPerSample);
                }
                if (retVal)
                {
                    retVal = setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency, m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);
                    if (phaseChanged)
                    {
                        if (retVal)
                        {
                            retVal = setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);
                        }
                    }
                }
                if (retVal)
                {
                    retVal = setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);
                }
                if (retVal)
                {
                    CoupleHostClockRate(m_param.m_clockRate, m_param.m_clocksPerSample);
                    retVal = setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate, m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset, m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                }

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Signal type and clocks per sample are recomputed first. For LVDS the whole interface is
        /// rebuilt through do_setPhysicalInterface; otherwise signal type, count, clock, skew,
        /// resampler and port configuration are sent piece by piece, each only if the previous step
        /// returned true.
        /// </summary>
        internal bool do_setDataSignalType()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            bool rateClipped = limitClockRate(); bool phaseChanged = false;

            if (rateClipped)
            {
                phaseChanged = limitClockPhase();
                limitClockSkew();
            }

            if (this.IsDsimOn())
            {
                m_param.m_signalType = getSignalType(m_param.m_portConfiguration, m_param.m_logicType, m_dataDirection);
                // Set the number of clocks
                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration, m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                // do_setPhysicalInterface runs fullSetupGuts, which finds blanking already on and
                // leaves it for this routine to clear.
                if (N5102LogicType.LVDS == m_param.m_logicType)
                {
                    do_setPhysicalInterface();
                }
                else
                {
                    retVal = setDataSignalType(m_param.m_signalType, ((N5102DataIfFormat.FS4)));
                    if (retVal)
                    {
                        retVal = setClocksPerSample(m_param.m_clocksPerSample);
                    }
                    if (retVal)
                    {
                        retVal = setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency, m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);
                        if (phaseChanged)
                        {
                            if (retVal)
                            {
                                retVal = setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);
                            }
                        }
                    }
                    if (retVal)
                    {
                        retVal = setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);
                    }
                    if (retVal)
                    {
                        retVal = setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate, m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset, m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                    }
                    if (retVal)
                    {
                        setPortConfiguration(m_param.m_portConfiguration, m_param.m_parallelSignalMapping, m_param.m_serialSignalMapping);
                    }
                }

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }

            return retVal;
        }

        /// <summary>
        /// In serial input the word alignment is derived from the bit order, so both are recomputed
        /// and written.
        /// </summary>
        internal bool do_setBitOrder()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                m_param.m_wordAlignment = getWordAlignment(m_param.m_wordAlignment, m_param.m_bitOrder, m_param.m_portConfiguration, m_dataDirection);
                bool alreadyBlanked = m_Driver.getBlankingStatus();

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setBitOrder(m_param.m_bitOrder);
                if (retVal)
                {
                    retVal = setWordAlignment(m_param.m_wordAlignment);
                }

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// getWordAlignment overrides the stored alignment in serial mode before it is written, so
        /// only parallel mode keeps the requested value.
        /// </summary>
        internal bool do_setWordAlignment()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                m_param.m_wordAlignment = getWordAlignment(m_param.m_wordAlignment, m_param.m_bitOrder, m_param.m_portConfiguration, m_dataDirection);
                bool alreadyBlanked = m_Driver.getBlankingStatus();

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setWordAlignment(m_param.m_wordAlignment);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        internal bool do_setDataIqPolarity()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {
                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setDataIqPolarity(m_param.m_dataIqPolarity, m_param.m_dataIqPolarity);
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        internal bool do_setDataNegation()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setDataNegation(m_param.m_iNegation, m_param.m_qNegation);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        internal bool do_setDataIqSwap()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setDataIqSwap(m_param.m_dataIqSwap);
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        internal bool do_setFramePolarity()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setFramePolarity(m_param.m_framePolarity);
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Clamping comes before the null and on checks, so the stored delay is limited, with a
        /// clip status, even when nothing is written.
        /// </summary>
        internal bool do_setFrameDelay()
        {
            if (N5102SerialSignalMapping.IQ_to_IQ == m_param.m_serialSignalMapping)
            {
                m_param.m_frameDelay = limit(15, 0, m_param.m_frameDelay);
            }
            else
            {
                m_param.m_frameDelay = limit(31, 0, m_param.m_frameDelay);
            }

            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                retVal = setFrameDelay(m_param.m_frameDelay);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// For LVDS the routine falls back to a full setup, forcing a reload in output direction.
        /// Otherwise it sends port configuration, clock, phase when clipped, skew, signal type,
        /// count, resampler and word alignment, adding the frame delay only in serial mode. Every
        /// path past the null check returns true.
        /// </summary>
        internal bool do_setPortConfiguration()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            bool rateClipped = limitClockRate(); bool phaseChanged = false;

            if (rateClipped)
            {
                phaseChanged = limitClockPhase();
                limitClockSkew();
            }

            if (this.IsDsimOn())
            {
                m_param.m_signalType = getSignalType(m_param.m_portConfiguration, m_param.m_logicType, m_dataDirection);

                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration, m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                m_param.m_wordAlignment = getWordAlignment(m_param.m_wordAlignment, m_param.m_bitOrder,
                                                   m_param.m_portConfiguration, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }
                if (N5102LogicType.LVDS == m_param.m_logicType)
                {
                    if (N5102DataDirection.Output == m_dataDirection)
                    {
                        m_reloadFpga = true;
                    }
                    retVal = fullSetupGuts();
                }
                else
                {
                    // Set the number of clocks
                    setPortConfiguration(m_param.m_portConfiguration, m_param.m_parallelSignalMapping, m_param.m_serialSignalMapping);
                    if (retVal)
                    {
                        retVal = setSystemClock(m_param.m_clockRate, m_param.m_clockSource, m_param.m_referenceFrequency, m_param.m_referenceSource, m_dataDirection, m_param.m_clocksPerSample);
                    }
                    if (phaseChanged)
                    {
                        if (retVal)
                        {
                            retVal = setClockPhase(m_param.m_clockPhase, m_param.m_clockPolarity);
                        }
                    }
                    if (retVal)
                    {
                        retVal = setClockSkew(m_param.m_clockSkew, m_param.m_clockRate);
                    }
                    if (retVal)
                    {
                        retVal = setDataSignalType(m_param.m_signalType, ((N5102DataIfFormat.FS4)));
                    }
                    if (retVal)
                    {
                        retVal = setClocksPerSample(m_param.m_clocksPerSample);
                    }
                    if (retVal)
                    {
                        retVal = setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate, m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset, m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);
                    }
                    if (retVal)
                    {
                        retVal = setWordAlignment(m_param.m_wordAlignment);
                    }
                    if (retVal)
                    {
                        // Frame delay is written only for a serial port configuration; parallel
                        // skips it.
                        if (N5102PortConfiguration.Serial == m_param.m_portConfiguration)
                        {
                            retVal = setFrameDelay(m_param.m_frameDelay);
                        }
                    }
                }
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Every logic type change goes through here. In output direction the images are marked for
        /// reload, then fullSetupGuts rebuilds everything; input direction relies on fullSetupGuts
        /// loading them itself.
        /// </summary>
        internal bool do_setPhysicalInterface()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            bool rateClipped = limitClockRate();

            if (rateClipped)
            {
                limitClockPhase();
                limitClockSkew();
            }

            if (N5102DataDirection.Output == m_dataDirection)
            {
                m_reloadFpga = true;
            }
            retVal = fullSetupGuts();
            return retVal;
        }

        /// <summary>
        /// Gain is written, then the resampler is set up again; only setGain's result reaches the
        /// caller.
        /// </summary>
        internal bool do_setGain()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }

                retVal = setGain(m_param.m_iGain, m_param.m_qGain);

                setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate,
                               m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset,
                               m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Example: LVDS, parallel, IQ_to_Complex_IF gives 2, while the same mapping with CMOS33
        /// gives 1.
        /// </summary>
        internal void do_setRateMultiplier()
        {
            m_rateMultiplier = 1;

            if (N5102LogicType.LVDS == m_param.m_logicType)
            {
                if (N5102PortConfiguration.Parallel == m_param.m_portConfiguration)
                {
                    if (N5102ParallelSignalMapping.Real_IF_to_Real_IF == m_param.m_parallelSignalMapping)
                    {
                        m_rateMultiplier = 2;
                    }
                    else if (N5102ParallelSignalMapping.IQ_to_Complex_IF == m_param.m_parallelSignalMapping)
                    {
                        m_rateMultiplier = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as do_setGain: offsets are written, then the resampler is set up again, and
        /// only setOffset's result is returned.
        /// </summary>
        internal bool do_setOffset()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {

                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }

                retVal = setOffset(m_param.m_iOffset, m_param.m_qOffset);

                setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate,
                               m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset,
                               m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Scale and rotation go out together through setScale, followed by a resampler setup whose
        /// result is not returned.
        /// </summary>
        internal bool do_setScale()
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            bool retVal = true;

            if (this.IsDsimOn())
            {
                // Set the number of clocks

                m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration,
                                                       m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

                bool alreadyBlanked = m_Driver.getBlankingStatus();
                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(true);
                }

                retVal = setScale(m_param.m_scale, m_param.m_rotation);

                setupResampler(m_param.m_clocksPerSample, m_param.m_hostClockRate, m_param.m_clockRate,
                               m_dataDirection, m_param.m_iGain, m_param.m_qGain, m_param.m_iOffset,
                               m_param.m_qOffset, m_param.m_scale, m_param.m_rotation);

                if (!alreadyBlanked)
                {
                    m_Driver.blankStatus(false);
                }
            }
            return retVal;
        }

        // Input verification
        // limiting routines


        N5102DataSignalType getSignalType(N5102PortConfiguration port_config,
                                          N5102LogicType logic_type, N5102DataDirection direction)
        {
            // IF is chosen only for a parallel port with the stored mapping IQ_to_Complex_IF; the
            // result depends only on the port configuration and the stored parallel mapping.
            N5102DataSignalType ret_val = N5102DataSignalType.IQ;

            if (N5102PortConfiguration.Parallel == port_config)
            {
                if (m_param.m_parallelSignalMapping == N5102ParallelSignalMapping.IQ_to_Complex_IF)
                {
                    ret_val = N5102DataSignalType.IF;
                }
            }

            return ret_val;
        }


        /// <summary>
        /// Serial: the count is the data size, doubled unless the serial mapping is IQ_to_IQ.
        /// Parallel input: 1. Parallel output: the caller's value stands. The IF and
        /// Real_IF_to_Real_IF cases then return 1 while sending 4 or 2 to the orchestrator. The
        /// write happens only when the count changed or the sent value differs from the returned
        /// one. Example: parallel IQ_to_Complex_IF with a stored 1 returns 1 but sends 4.
        /// </summary>
        uint getClocksPerSample(uint cps, N5102PortConfiguration port_config,
                                           N5102LogicType logic_type, uint data_size, N5102DataDirection direction)
        {
            uint oldCps = cps;
            N5102DataSignalType signal = getSignalType(port_config, logic_type, direction);

            if (port_config == N5102PortConfiguration.Serial)
            {
                // The expression yields data_size itself, so 12-bit data gives 12. The serial and
                // parallel mappings are read through the properties, that is from m_param, not
                // from the arguments.
                cps = Convert.ToUInt32(Math.Ceiling((double)(data_size / 1)));

                if (N5102SerialSignalMapping.IQ_to_IQ != SerialSignalMapping)
                {
                    cps = cps * 2;
                }
            }
            else
            {
                if (N5102DataDirection.Input == direction)
                {
                    cps = 1;
                }
            }

            int cpsInt = Convert.ToInt32(cps);

            if (N5102DataSignalType.IF == signal)
            {
                cps = 1;
                cpsInt = 4;
            }
            else if (port_config == N5102PortConfiguration.Parallel
                && N5102ParallelSignalMapping.Real_IF_to_Real_IF == ParallelSignalMapping)
            {
                cpsInt = 2;
                cps = 1;
            }

            if ((oldCps != cps) || (cps != cpsInt))
            {
                m_orch.setClocksPerSample(cpsInt);
            }

            return cps;
        }



        /// <summary>
        /// ref_source is cast to N5102ClockSource so the clock-source convert overload can pass it
        /// through; its numeric value carries over unchanged.
        /// </summary>
        bool setSystemClock(double rate, N5102ClockSource clk_source, double ref_frequency,
                                       N5102ReferenceSource ref_source, N5102DataDirection direction, uint cps)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setSystemClock(rate, convert(clk_source), ref_frequency, convert((N5102ClockSource)ref_source));
            return true;
        }

        /// <summary>
        /// Bypass is chosen for input direction, or when gains and scale are at 100 percent,
        /// offsets and rotation at zero, the host rate equals clock rate over clocks per sample
        /// exactly, and the host rate is at most 100 MHz. Example: a 200 MHz clock with 2 clocks
        /// per sample, a 100 MHz host rate and default gains gives true.
        /// </summary>
        bool getBypassMode(uint cps, double host_rate, double clock_rate, N5102DataDirection direction,
                                      double i_gain, double q_gain, double i_offset, double q_offset,
                                      double scale, double rotation)
        {
            if ((N5102DataDirection.Input == direction) ||
                ((i_gain == DEFAULT_GAIN * 100.0) &&
                 (q_gain == DEFAULT_GAIN * 100.0) &&
                 (i_offset == DEFAULT_OFFSET) &&
                 (q_offset == DEFAULT_OFFSET) &&
                 (scale == DEFAULT_SCALE * 100.0) &&
                 (rotation == DEFAULT_ROTATION) &&
                 (host_rate == (clock_rate / cps)) &&
                 (host_rate <= 100E6)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parallel keeps the requested alignment and serial output is forced to LSB. Serial input
        /// takes the opposite of the bit order: LSB bit order gives MSB alignment, any other gives
        /// LSB.
        /// </summary>
        internal N5102BitOrder getWordAlignment(N5102BitOrder word_alignment, N5102BitOrder bit_order,
                                       N5102PortConfiguration port_config, N5102DataDirection direction)
        {
            if (port_config == N5102PortConfiguration.Serial)
            {
                if (direction == N5102DataDirection.Output)
                {
                    return N5102BitOrder.LSB;
                }
                else
                {
                    if (bit_order != N5102BitOrder.LSB)
                    {
                        return N5102BitOrder.LSB;
                    }
                    else
                    {
                        return N5102BitOrder.MSB;
                    }
                }
            }
            else
            {
                return word_alignment;
            }
        }

        /// <summary>
        /// With the resampler On, the orchestrator is set up to resample between the host rate and
        /// clock rate over cps. With it Off, the resampler is bypassed after the breakout rate is
        /// reset to the host rate, and input direction also resets the input FIFOs.
        /// </summary>
        bool setupResampler(uint cps, double host_rate, double clock_rate, N5102DataDirection direction,
                                       double i_gain, double q_gain, double i_offset, double q_offset,
                                       double scale, double rotation)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            if (N5102State.On == Resampler)
            {
                m_orch.bypassResampler(false);
                double breakoutRate = clock_rate / cps;
                m_orch.setupResampler(host_rate, breakoutRate);
            }
            else
            {
                // This runs the full BreakoutSampleRate setter: the clock rate becomes host rate
                // times the divider, may be programmed directly, and a BreakoutSampleRate event is
                // raised, so a resampler setup can change m_clockRate as a side effect.
                BreakoutSampleRate = host_rate;
                m_orch.bypassResampler(true);

                if (N5102DataDirection.Input == direction)
                {
                    m_orch.resetInputFifos();
                }
            }

            return true;
        }

        /// <summary>
        /// After an FPGA load the orchestrator first receives 1 and then the real count; later
        /// calls send only the real count.
        /// </summary>
        bool setClocksPerSample(uint cps)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            if (m_fpgaChanged == true)
            {
                m_orch.setClocksPerSample(1);
                m_fpgaChanged = false;
            }
            m_orch.setClocksPerSample(Convert.ToInt32(cps));
            return true;
        }

        /// <summary>
        /// Example: negative polarity turns 90 into 270, 270 into 90 and 180 into 0.
        /// </summary>
        bool setClockPhase(uint phase, N5102Polarity polarity)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            if (N5102Polarity.Positive == polarity)
            {
                m_orch.setClockPhase(phase);
            }
            else
            {
                m_orch.setClockPhase((phase + 180) % 360);
            }

            return true;
        }

        bool setClockSkew(double skew, double clockRate)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            m_orch.setClockSkew(skew, clockRate);
            return true;
        }

        /// <summary>
        /// The orchestrator gets true for input. In input direction blanking is also turned off
        /// here, regardless of any blank the caller set.
        /// </summary>
        bool setDataDirection(N5102DataDirection direction)
        {
            bool retVal = true;
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setDataDirection((N5102DataDirection.Input == direction));

            if (N5102DataDirection.Input == direction)
            {
                m_Driver.blankStatus(false);
            }

            return retVal;
        }


        bool setDataSize(uint size)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setDataSize(size);
            return true;
        }

        bool setNumericFormat(N5102NumericFormat format)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setNumericFormat(convert(format));
            return true;
        }

        // Allows the DLL client to disable the N5102
        public bool setDisableNotEnable(bool disable)
        {
            // True blanks. If the module is not on, fullSetupGuts runs first; its result is not
            // checked, so blanking is set either way and the method returns true past the null
            // check.
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            if (!this.IsDsimOn())
            {
                fullSetupGuts();
            }
            m_Driver.blankStatus(disable);
            return true;
        }

        /// <summary>
        /// Passes true for IQ signals; the format goes through the identity convert overload.
        /// </summary>
        bool setDataSignalType(N5102DataSignalType signal_type, N5102DataIfFormat format)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setDataSignalType(N5102DataSignalType.IQ == signal_type, convert(format));
            return true;
        }

        bool setPortConfiguration(N5102PortConfiguration port_config, N5102ParallelSignalMapping par_map,
                                             N5102SerialSignalMapping ser_map)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setPortConfiguration(convert(port_config), par_map, ser_map);
            return true;
        }

        /// <summary>
        /// Output LVDS with an IF signal picks the IF buffer first, so a parallel IF setup never
        /// reaches the serial branch; output LVDS serial picks the serial buffer; everything else
        /// maps by logic type and direction through convert.
        /// </summary>
        bool setPhysicalInterface(N5102PortConfiguration port_config, N5102DataSignalType signal_type,
                                             N5102LogicType logic_type, N5102DataDirection direction)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            if (N5102DataDirection.Output == direction &&
                N5102LogicType.LVDS == logic_type &&
                N5102DataSignalType.IF == signal_type)
            {
                m_orch.setPhysicalInterface(N5102IoBufferFpgaType.DigBusIF_OUT);
            }
            else if (N5102DataDirection.Output == direction &&
                     N5102LogicType.LVDS == logic_type &&
                     N5102PortConfiguration.Serial == port_config)
            {
                m_orch.setPhysicalInterface(N5102IoBufferFpgaType.DigBusSER_OUT);
            }
            else
            {
                m_orch.setPhysicalInterface(convert(logic_type, direction));
            }

            return true;
        }

        bool setBitOrder(N5102BitOrder bit_order)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            // MSB maps to true; word alignment below uses the same encoding.
            m_orch.setBitOrder(N5102BitOrder.MSB == bit_order);
            return true;
        }

        bool setWordAlignment(N5102BitOrder alignment)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setWordAlignment(N5102BitOrder.MSB == alignment);
            return true;
        }

        bool setDataIqPolarity(N5102Polarity i_polarity, N5102Polarity q_polarity)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            // Positive polarity maps to true for each channel.
            m_orch.setDataIqPolarity(N5102Polarity.Positive == i_polarity,
                                     N5102Polarity.Positive == q_polarity);

            return true;
        }

        bool setDataNegation(bool i_negative, bool q_negative)
        {
            const bool retVal = true;
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            // Comparing with the constant true passes both flags through unchanged.
            m_orch.setDataNegation((i_negative == retVal), (q_negative == retVal));
            return true;
        }

        bool setFramePolarity(N5102Polarity polarity)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setFramePolarity(N5102Polarity.Positive == polarity);
            return true;
        }

        bool setFrameDelay(int _delay)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setFrameDelay(_delay);
            return true;
        }

        bool setDataIqSwap(bool iq_swap)
        {
            const bool retVal = true;
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setDataIqSwap((iq_swap == retVal));
            return true;
        }

        bool setGain(double i_gain, double q_gain)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            // Converts percent back to a ratio: a stored 112.5 is sent as 1.125.
            m_orch.setGain(i_gain / 100.0, q_gain / 100.0);
            return true;
        }

        bool setOffset(double i_offset, double q_offset)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }

            m_orch.setOffset(i_offset / 100.0, q_offset / 100.0);
            return true;
        }

        bool setScale(double scale, double rotation)
        {
            if (null == m_orch)
            {
                ASSERT(false);
                return false;
            }
            // Scale goes from percent to ratio and rotation from degrees to radians by the factor
            // pi/180, and the orchestrator receives the Cartesian pair. Example: 50 percent at 90
            // degrees gives about (0, 0.5); 100 percent at 0 degrees gives (1, 0).
            scale /= 100.0;
            rotation *= 0.017453292519944444;
            m_orch.setScale(scale * Math.Cos(rotation), scale *
                                Math.Sin(rotation));
            return true;
        }

        // Conversion routines
        N5102ClockSource convert(N5102ClockSource val)
        {
            // Identity mapping of the three named sources; any other value makes ASSERT throw.
            switch (val)
            {
                case N5102ClockSource.Internal:
                    return N5102ClockSource.Internal;

                case N5102ClockSource.External:
                    return N5102ClockSource.External;

                case N5102ClockSource.Device:
                    return N5102ClockSource.Device;

            }
            ASSERT(false);
            return N5102ClockSource.Internal;
        }

        N5102NumericFormat convert(N5102NumericFormat val)
        {
            // Same identity pattern for the two numeric formats, with ASSERT on anything else.
            switch (val)
            {
                case N5102NumericFormat.Offset_binary:
                    return N5102NumericFormat.Offset_binary;

                case N5102NumericFormat.Twos_Complement:
                    return N5102NumericFormat.Twos_Complement;
            }
            ASSERT(false);
            return N5102NumericFormat.Twos_Complement;
        }

        N5102DataIfFormat convert(N5102DataIfFormat val)
        {
            // Same identity pattern for the FS4 and FS8 IF formats.
            switch (val)
            {
                case N5102DataIfFormat.FS4:
                    return N5102DataIfFormat.FS4;

                case N5102DataIfFormat.FS8:
                    return N5102DataIfFormat.FS8;

            }
            ASSERT(false);
            return N5102DataIfFormat.FS4;
        }

        N5102IoBufferFpgaType convert(N5102LogicType logic, N5102DataDirection dir)
        {
            // LVDS maps to the DigBus buffer in each direction, and every other logic type maps to
            // the buffer of the same name with an _OUT or _IN suffix. An unlisted logic type or
            // direction makes ASSERT throw.
            N5102IoBufferFpgaType retVal = N5102IoBufferFpgaType.DigBus_OUT;

            if (N5102DataDirection.Output == dir)
            {
                switch (logic)
                {
                    case N5102LogicType.LVDS:
                        retVal = N5102IoBufferFpgaType.DigBus_OUT;
                        break;
                    case N5102LogicType.LVTTL:
                        retVal = N5102IoBufferFpgaType.LVTTL_OUT;

                        break;
                    case N5102LogicType.CMOS15:
                        retVal = N5102IoBufferFpgaType.CMOS15_OUT;

                        break;
                    case N5102LogicType.CMOS18:
                        retVal = N5102IoBufferFpgaType.CMOS18_OUT;
                        break;
                    case N5102LogicType.CMOS25:
                        retVal = N5102IoBufferFpgaType.CMOS25_OUT;
                        break;
                    case N5102LogicType.CMOS33:
                        retVal = N5102IoBufferFpgaType.CMOS33_OUT;

                        break;
                    default:
                        ASSERT(false);
                        break;
                }
            }
            else if (N5102DataDirection.Input == dir)
            {
                switch (logic)
                {
                    case N5102LogicType.LVDS:
                        retVal = N5102IoBufferFpgaType.DigBus_IN;
                        break;
                    case N5102LogicType.LVTTL:
                        retVal = N5102IoBufferFpgaType.LVTTL_IN;
                        break;
                    case N5102LogicType.CMOS15:
                        retVal = N5102IoBufferFpgaType.CMOS15_IN;
                        break;
                    case N5102LogicType.CMOS18:
                        retVal = N5102IoBufferFpgaType.CMOS18_IN;

                        break;
                    case N5102LogicType.CMOS25:
                        retVal = N5102IoBufferFpgaType.CMOS25_IN;
                        break;
                    case N5102LogicType.CMOS33:
                        retVal = N5102IoBufferFpgaType.CMOS33_IN;

                        break;
                    default:
                        ASSERT(false);
                        break;
                }
            }
            else
            {
                ASSERT(false);
            }

            return retVal;
        }

        bool convert(N5102DataDirection dir)
        {
            // Converts the apps FPGA type's integer value to bool, so any nonzero enum value
            // becomes true; loadFpgas hands this result to the driver as its direction flag.
            bool retVal = Convert.ToBoolean((int)N5102AppsFpgaType.AppsFpga_OUT);

            if (N5102DataDirection.Output == dir)
            {
                retVal = Convert.ToBoolean((int)N5102AppsFpgaType.AppsFpga_OUT);
            }
            else if (N5102DataDirection.Input == dir)
            {
                retVal = Convert.ToBoolean((int)N5102AppsFpgaType.AppsFpga_IN);
            }
            else
            {
                ASSERT(false);
            }

            return retVal;
        }

        N5102PortConfiguration convert(N5102PortConfiguration val)
        {
            // Identity mapping for port configurations, with ASSERT on anything else.
            switch (val)
            {
                case N5102PortConfiguration.Parallel:
                    return N5102PortConfiguration.Parallel;

                case N5102PortConfiguration.Serial:
                    return N5102PortConfiguration.Serial;

            }
            ASSERT(false);
            return N5102PortConfiguration.Parallel;
        }

        // Limiting routines
        //

        /// <summary>
        /// steps a 90 or 270 degree clockPhase back by 90 degrees if the rate is
        /// below 10 MHz or above 200 MHz
        /// returns true if clockPhase is changed
        /// </summary>
        bool limitClockPhase()
        {
            // Outside 10 MHz to 200 MHz, phase 90 becomes 0 and 270 becomes 180, with an error
            // status; 0 and 180 are left alone. Example: at 5 MHz a 270-degree phase is stored as
            // 180.
            bool retVal = false;
            if ((m_param.m_clockRate < 10.0E6) ||
                (m_param.m_clockRate > 200.0E6))
            {
                if (m_param.m_clockPhase == 90 || m_param.m_clockPhase == 270)
                {
                    mOnStatusChange(new N5102StatusEventArgs(
                        N5102StatusEventArgs.AppStatusEnum.ERROR,
                        N5102StatusEventArgs.N5102FreqConlictWithPhaseSetting));
                    m_param.m_clockPhase -= 90;
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Computes the maximum and minimum skew based on the Clock Rate.
        /// </summary>
        /// <returns>
        /// The skew limit as a double precision number. Truncated to twelve decimal places.
        /// </returns>
        double getClockSkewLimit()
        {
            // Half a clock period times 127/128, capped at 5 ns, then floored to whole
            // picoseconds. Example: at 100 MHz the half period is 5 ns, times 127/128 gives
            // 4.9609375 ns, floored to 4.960 ns; at 50 MHz the 9.921875 ns result is capped to 5
            // ns.
            double maxSkew = Math.Min(1 / m_param.m_clockRate / 2 * 127 / 128, 5.0E-9);

            return (Math.Floor(maxSkew * Math.Pow(10, 12)) / Math.Pow(10, 12));
        }

        double getClockSkewResolution()
        {
            // One step is 1/256 of a clock period, for example 39.0625 ps at 100 MHz.
            return (1 / (m_param.m_clockRate * 256));
        }

        /// <summary>
        /// Limits double between max and min.
        /// Pre: max >= min
        /// Post: true
        /// </summary>
        /// <param name="max">
        /// The Maximum value
        /// </param>
        /// <param name="min">
        /// The Minimum value
        /// </param>
        /// <param name="val">
        /// The value to be checked.
        /// </param>
        double limit(double max, double min, double val)
        {
            // Bounds are inclusive, so values equal to max or min pass without a status event. A
            // NaN fails both comparisons and is returned unchanged.
            if (max < val)
            {
                val = max;
                mOnStatusChange(new N5102StatusEventArgs(
                    N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToUpper));
            }
            else if (min > val)
            {
                val = min;
                mOnStatusChange(new N5102StatusEventArgs(
                    N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToLower));
            }

            return val;
        }

        /// <summary>
        /// Limites int between max and min.
        /// Pre: max >= min
        /// Post: true
        /// </summary>
        /// <param name="max">
        /// The Maximum value
        /// </param>
        /// <param name="min">
        /// The Minimum value
        /// </param>
        /// <param name="val">
        /// The value to be checked.
        /// </param>
        int limit(int max, int min, int val)
        {
            // Same rules for integers; the frame delay uses it with bounds 0..15 or 0..31.
            if (max < val)
            {
                val = max;
                mOnStatusChange(new N5102StatusEventArgs(
                    N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToUpper));
            }
            else if (min > val)
            {
                val = min;
                mOnStatusChange(new N5102StatusEventArgs(
                    N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102ClippedToLower));
            }

            return val;
        }

        /// <summary>
        /// Clips input value to proper range limitations based
        /// on the clock rate and phase.
        /// </summary>
        /// <returns>
        /// Returns true if the value is clipped.
        /// </returns>
        bool limitClockSkew()
        {
            bool valueClipped = false;
            double max_skew = getClockSkewLimit();
            double min_skew = -1 * max_skew;

            // Rounds the skew to the nearest step. Example at 100 MHz: 1 ns is 25.6 steps, rounded
            // to 26, giving 1.015625 ns. That differs by more than 1 ps, so 1.015 ns is stored
            // after flooring to picoseconds and a clip status is raised. Passing 1.015 ns in again
            // rounds back to 26 steps, lands within 1 ps, and is left alone.
            double cs_mult = Math.Floor(m_param.m_clockSkew * m_param.m_clockRate * 256 + .5);
            double skew_res = getClockSkewResolution();

            // Recompute the clock skew to the nearest attainable 1/(256 * fc)
            // (Round).
            double this_clock_skew = cs_mult * skew_res;

            // Check ClockSkew maxLimit
            if (this_clock_skew > max_skew)
            {
                // A skew above the limit is pulled down to whole steps: at 100 MHz, 4.960 ns over
                // 39.0625 ps is 126.98 steps, floored to 126, giving 4.921875 ns.
                cs_mult = Math.Floor(max_skew / skew_res);
                this_clock_skew = cs_mult * skew_res;
            }

            // Check ClockSkew minLimit 
            if (this_clock_skew < min_skew)
            {
                cs_mult = Math.Floor(min_skew / skew_res);
                this_clock_skew = cs_mult * skew_res;
            }

            // A value within 1 ps of the attainable skew is kept as entered; anything further off
            // is replaced and counts as clipped.
            if ((m_param.m_clockSkew - this_clock_skew) > 1.0E-12 ||
                (m_param.m_clockSkew - this_clock_skew) < -1.0E-12)
            {
                m_param.m_clockSkew = Math.Floor(this_clock_skew * Math.Pow(10, 12)) / Math.Pow(10, 12);
                valueClipped = true;

                mOnStatusChange(new N5102StatusEventArgs(
                    N5102StatusEventArgs.AppStatusEnum.ERROR, N5102StatusEventArgs.N5102SkewClippedToLimit));
            }

            return valueClipped;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Function is called for every data mode change since the mounts don't change
        /// regardless of the selected mode
        /// </summary>
        private void doProgramSsioProm()
        {
            // dummy call for all orchestrators to prevent "never used" warning
            if (null != m_orch)
            {
                throw new Exception("Program SSIO Prom not implemented.");
            }
        }

        /// <summary>
        /// Tests all 32 permutations of the walking ones or walking zero test.
        /// </summary>
        /// <param name="testDescription">
        /// Title string of the test. Test types are: Walking Ones and Walking Zeroes
        /// </param>
        /// <param name="testWalkingOnes">
        /// If true then the test run is a walking ones; otherwise it is a
        /// walking zeroes.
        /// </param>
        /// <param name="testResults">
        /// Test results are updated in this buffer
        /// </param>
        /// <returns>
        /// Returns true if the test passed for all 32 cases; otherwise false.
        /// </returns>
        bool Test32BitWalkingValues(string testDescription, bool testWalkingOnes, ArrayList testResults)
        {
            // Each pattern is written twice to one register and read back from another. retVal is
            // cumulative, so after the first mismatch every later row prints FAIL. The header row
            // is added even when no pattern is written.
            bool retVal = false;

            ulong walkingBitPosition = 0x00000001;
            ulong testValue = 0x00000000;
            ulong readbackValue = 0x00000000;

            const string SignalPairDescription = "Signal Pair";

            //
            // Write Column headers and separator bar
            testResults.Add("\r\n" + "".PadRight(76, '-') +
                            "\r\n" + testDescription.PadRight(30) +
                            "Written Value".PadRight(20) + "Readback Value".PadRight(20) +
                            "Result\r\n" + "".PadRight(76, '-'));

            // Session throws rather than returning null when the session is not open; that
            // exception leaves this method, and RunLoopbackTest's catch then reports the test as
            // failed.
            if (Session != null)
            {
                retVal = true;

                for (int bitPosition = 0; bitPosition < 32; bitPosition++)
                {
                    //
                    // Write the test value to output
                    testValue = (testWalkingOnes) ? (walkingBitPosition) : ~(walkingBitPosition);
                    // The ~ operator on a ulong also sets the upper 32 bits, which this mask
                    // removes. Example: walking zero at bit 0 gives 0xFFFFFFFE, and walking one at
                    // bit 31 gives 0x80000000.
                    testValue &= 0xFFFFFFFF;

                    Session.WriteU2Register(0x7C, (uint)testValue);
                    Session.WriteU2Register(0x7C, (uint)testValue);

                    //
                    // Read back the Value and check result
                    readbackValue = Session.ReadU2Register(0x19);

                    retVal = retVal && (readbackValue == testValue);

                    testResults.Add((SignalPairDescription + " " + (bitPosition + 1)).PadRight(30) +
                                    "0x" + testValue.ToString("X8").PadRight(18) +
                                    "0x" + readbackValue.ToString("X8").PadRight(18) +
                                    ((retVal) ? "PASS" : "FAIL"));

                    //
                    // Update the walking bit
                    walkingBitPosition <<= 1;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Tests all 16 permutations of the walking ones or walking zero test for the high or low 16 bits of the 32-bit value written.
        /// </summary>
        /// <param name="testDescription">
        /// Title string of the test. Test types are: Walking Ones and Walking Zeroes
        /// </param>
        /// <param name="testWalkingOnes">
        /// If true then the test run is a walking ones; otherwise it is a
        /// walking zeroes.
        /// </param>
        /// <param name="highBits">
        /// If true then all testing is applied to the high (most significant) 16 bits of the 32-bit values. If false then all testing
        /// is applied to the low (least significant) 16 bits of the 32-bit values.
        /// </param>
        /// <param name="testResults">
        /// Test results are updated in this buffer
        /// </param>
        /// <returns>
        /// Returns true if the test passed for all 16 cases; otherwise false.
        /// </returns>
        bool Test16BitWalkingValues(string testDescription, bool testWalkingOnes, bool highBits, ArrayList testResults)
        {
            // Same scheme on 16 bits. With highBits set the pattern is shifted into the upper
            // half, so the lower half of each written value is zero.
            bool retVal = false;

            ulong walkingBitPosition = 0x00000001;
            ulong testValue = 0x00000000;
            ulong readbackValue = 0x00000000;

            const string SignalPairDescription = "Signal Pair";

            //
            // Write Column headers and separator bar

            testResults.Add("\r\n" + "".PadRight(76, '-') +
                            "\r\n" + testDescription.PadRight(30) +
                            "Written Value".PadRight(20) + "Readback Value".PadRight(20) +
                            "Result\r\n" + "".PadRight(76, '-'));

            if (Session != null)
            {
                retVal = true;

                for (int bitPosition = 0; bitPosition < 16; bitPosition++)
                {
                    //
                    // Write the test value to output
                    testValue = (testWalkingOnes) ? (walkingBitPosition) : ~(walkingBitPosition);
                    // Example: walking zero at bit 3 is 0xFFF7 after masking, and 0xFFF70000 once
                    // shifted for the high half.
                    testValue &= 0xFFFF;


                    // Shift to the high 16-bits if that is the one being tested
                    if (highBits)
                    {
                        testValue <<= 16;
                    }

                    Session.WriteU2Register(0x7C, (uint)testValue);
                    Session.WriteU2Register(0x7C, (uint)testValue);

                    //
                    // Read back the Value and check result
                    readbackValue = Session.ReadU2Register(0x19);

                    retVal = retVal && (readbackValue == testValue);

                    testResults.Add((SignalPairDescription + " " + (bitPosition + 1)).PadRight(30) +
                                    "0x" + testValue.ToString("X8").PadRight(18) +
                                    "0x" + readbackValue.ToString("X8").PadRight(18) +
                                    ((retVal) ? "PASS" : "FAIL"));

                    //
                    // Update the walking bit
                    walkingBitPosition <<= 1;
                }
            }

            return retVal;
        }

        #region Loopback Test
        #region Customer/User Interface

        /// <summary>
        /// Steps run in order and each needs the previous one to pass: connection check, turning
        /// the module off and loading loopback images, then the chosen test. Each step adds a PASS
        /// or FAIL line, and any exception makes the result false. After a test, loopback is
        /// switched off and do_fullSetup runs with the current settings; State is not turned back
        /// on.
        /// </summary>
        public bool RunLoopbackTest(N5102LoopbackTestType testType, out string[] testResultsAsArray)
        {
            bool retVal = false;
            ArrayList loopbackTestResults = new ArrayList();

            //The purpose of this function is to create an output string, based on the
            //results of our Loopback Test 


            // Prints header

            loopbackTestResults.Add("".PadRight(76, '-') + "\r\n" + "N5102A Setup".PadRight(76) + "\r\n" + "".PadRight(76, '-'));


            //
            // Determine if N5102A is Detected/Connected
            //
            retVal = isN5102Connected;
            // A failed connection skips both later steps, so only the header and this line are
            // returned.
            loopbackTestResults.Add("Test N5102A Connection".PadRight(70) + ((retVal) ? "PASS" : "FAIL"));

            if (retVal)
            {
                //
                // Configure N5102A
                //
                try
                {

                    // Goes through the State setter, which does nothing when the module is already
                    // off.
                    State = N5102State.Off;

                    //Load FPGA Loopback Model + Stub/Testbench I/O Buffer
                    m_Driver.LoadFpgaFile("N5102_Control.apps_fpga_loopback.bit", true, false);
                    m_Driver.LoadFpgaFile("N5102_Control.loopback_io_buffer.bit", false, false);

                    //
                    // Internal FPGA contents changed
                    //
                    m_fpgaChanged = true;

                    // m_fpgaChanged makes the next clocks-per-sample write start from 1, as after
                    // any other FPGA load.
                    m_orch.reset();
                }
                catch
                {
                    // Any exception from turning off or loading marks the Configure line FAIL; the
                    // finally block records that line in both outcomes.
                    retVal = false;
                }
                finally
                {
                    loopbackTestResults.Add("Configure N5102A".PadRight(70) + ((retVal) ? "PASS" : "FAIL"));
                }
            }

            //
            // Execute Loopback Test
            //
            if (retVal)
            {

                try
                {
                    // A test type matching neither case runs no pattern test and leaves retVal
                    // true from the configuration step.
                    switch (testType)
                    {
                        case N5102LoopbackTestType.N5102A:
                            {
                                m_orch.setLoopbackMode(N5102LoopbackModeType.LoopbackModeType_DIGBUS);

                                bool signalWalkingOnePass;
                                bool signalWalkingZeroPass;

                                // Both passes run even when the first fails, so the walking-zeros
                                // rows are still recorded.
                                signalWalkingOnePass = Test32BitWalkingValues("Walking Ones", true, loopbackTestResults);
                                signalWalkingZeroPass = Test32BitWalkingValues("Walking Zeros", false, loopbackTestResults);

                                retVal = (signalWalkingOnePass && signalWalkingZeroPass);
                            }
                            break;

                        case N5102LoopbackTestType.Device:
                            {
                                bool iWalkingOnePass;
                                bool iWalkingZeroPass;
                                bool qWalkingOnePass;
                                bool qWalkingZeroPass;

                                m_orch.setLoopbackMode(N5102LoopbackModeType.LoopbackModeType_DEVICE_I);
                                iWalkingOnePass = Test16BitWalkingValues("I Walking Ones", true, false, loopbackTestResults);
                                iWalkingZeroPass = Test16BitWalkingValues("I Walking Zeros", false, false, loopbackTestResults);

                                m_orch.setLoopbackMode(N5102LoopbackModeType.LoopbackModeType_DEVICE_Q);
                                qWalkingOnePass = Test16BitWalkingValues("Q Walking Ones", true, true, loopbackTestResults);
                                qWalkingZeroPass = Test16BitWalkingValues("Q Walking Zeros", false, true, loopbackTestResults);

                                retVal = (iWalkingOnePass && iWalkingZeroPass &&
                                          qWalkingOnePass && qWalkingZeroPass);
                            }
                            break;
                    }

                    // Reset loopback mode so that tests may be run back to back
                    m_orch.setLoopbackMode(N5102LoopbackModeType.LoopbackModeType_OFF);
                    // With m_isOn false after the State change, this does not reach fullSetupGuts:
                    // in output direction it only runs IsDsimOn, and in input direction it
                    // disables the orchestrator.
                    do_fullSetup();
                }
                catch
                {
                    retVal = false;
                }
            }

            // ArrayList.ToArray(typeof(string)) builds a string[] typed array, so the as cast
            // yields the array rather than null.
            testResultsAsArray = loopbackTestResults.ToArray(typeof(string)) as string[];

            return retVal;
        }
        #endregion
        #endregion
        #region FIELDS
        /// <summary>
        /// This flag belongs to each N5102Control instance. Setting it makes this instance reload
        /// its FPGA images on its next IsDsimOn call.
        /// </summary>
        bool m_reloadFpga = true;
        #endregion
        /// <summary>
        /// Needs an unsafe context because results come back through pointers. Clocks per sample
        /// and signal type are recomputed into m_param first. The minimum is 1 kHz per clock per
        /// sample; the maximum is 100 MHz with the resampler On. With it Off, LVDS serial and LVDS
        /// parallel IF mappings allow 400 MHz, other LVDS parallel 200 MHz, other logic 150 MHz,
        /// and parallel IF multiplies the minimum by 4. Example: parallel CMOS33 with 2 clocks per
        /// sample gives 2 kHz to 150 MHz.
        /// </summary>
        unsafe void getClockRateLimits(double* min_rate, double* max_rate)
        {
            m_param.m_clocksPerSample = getClocksPerSample(m_param.m_clocksPerSample, m_param.m_portConfiguration, m_param.m_logicType, m_param.m_dataSize, m_dataDirection);

            m_param.m_signalType = getSignalType(m_param.m_portConfiguration, m_param.m_logicType, m_dataDirection);

            *min_rate = 1000 * m_param.m_clocksPerSample;

            if (N5102State.On == Resampler)
            {
                // Host rate is always less than Breakout rate for resampler
                *max_rate = 100e6;
            }
            else
            {

                if (N5102PortConfiguration.Serial == m_param.m_portConfiguration)
                {
                    if (N5102LogicType.LVDS == m_param.m_logicType)
                    {
                        *max_rate = 400e6;
                    }
                    else
                    {
                        *max_rate = 150e6;
                    }
                }
                else if (N5102PortConfiguration.Parallel == m_param.m_portConfiguration)
                {
                    if (N5102LogicType.LVDS == m_param.m_logicType)
                    {
                        // Math.Min with the rate times clocks per sample leaves the fixed cap in
                        // place for any count of 1 or more.
                        if ((N5102ParallelSignalMapping.IQ_to_Complex_IF == m_param.m_parallelSignalMapping) ||
                            (N5102ParallelSignalMapping.Real_IF_to_Real_IF == m_param.m_parallelSignalMapping))
                        {
                            *max_rate = Math.Min(400E6, (400E6 * m_param.m_clocksPerSample));
                        }
                        else
                        {
                            *max_rate = Math.Min(200E6, (200E6 * m_param.m_clocksPerSample));
                        }
                    }
                    else
                    {
                        *max_rate = Math.Min(150E6, (150E6 * m_param.m_clocksPerSample));
                    }

                    if (N5102DataSignalType.IF == m_param.m_signalType)
                    {
                        *min_rate = *min_rate * 4;
                    }
                }

                else
                {
                    *max_rate = 400e6;
                    // A port configuration that is neither serial nor parallel sets 400 MHz and
                    // then makes ASSERT throw.
                    ASSERT(false);
                }

            }
        }
        #endregion

    }
}
