/*
 * Holds a signal generator's settings as plain fields behind overrides of SignalGenerator's
 * properties. Each property carries attributes that a property grid uses to group, order, label,
 * format and reset it. Every getter returns its backing field and every setter stores the value as
 * given, except NoiseBandFactor, which clamps. No setter touches another field, and no member here
 * talks to an instrument. The constructors only pass an empty address, an address, or a GPIB board
 * and address on to the base class. The two nested converters raise the display precision of the
 * dB and short-time converters they extend, and the DisplayName alias picks the PropertySupport
 * attribute over the System.ComponentModel one of the same name.
 */
using System;
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;
using DisplayNameAttribute = Agilent.SignalStudio.PropertySupport.DisplayNameAttribute;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Navigator implementation of the SignalGenerator.
	/// </summary>
	public class SignalGeneratorNavigator : SignalGenerator
	{
        #region Category Constants

        // These are used in "Category" attributes to determine group headings 
        // used when viewing the hardware properties through a UI.
        // These constants are just to make it simpler to update a group
        // heading name after being displayed in the UI.
        private const string categoryConfig = "1. Configuration";
        /// <summary>
        /// The leading numbers are part of the heading text. Where a grid sorts category names as
        /// text, they keep the groups in the order 1 to 8, so a renamed heading should keep its
        /// number.
        /// </summary>
        private const string categoryBasic = "2. Basic";
        private const string categoryIQ = "3. I/Q";
		private const string categoryAlc = "4. ALC";
		private const string categoryArb = "5. Dual ARB";
        private const string categoryMarker = "6. Dual ARB Marker Utilities";
        private const string categoryTrig = "7. Dual ARB Trigger";
        private const string categoryNoise = "8. Real-time Noise Setup";
		#endregion

		/// <summary>
		/// Has no initializer, so it starts at the enum's zero value. The DefaultValue attribute on
		/// InstrumentModelNumber names E4438C. If E4438C is not the zero member, a new instance
		/// will show as changed from its default in the grid.
		/// </summary>
		private InstrumentModelNumber instrumentModelNumber;

		/// <summary> Default constructor </summary>
		public SignalGeneratorNavigator() : this(string.Empty)
		{
		}

		/// <summary> Creates the instrument at the given address </summary>
		public SignalGeneratorNavigator(string address) : base(address)
		{
		}

		/// <summary> Creates the instrument at the given GPIB board and address </summary>
		public SignalGeneratorNavigator(int gpibBoardNumber, int gpibAddress) : base(gpibBoardNumber, gpibAddress)
		{
		}

        /// <summary>
        /// Every field initializer in this class has to match the property's DefaultValue
        /// attribute. If they differ, the property grid shows a fresh instance as modified, and
        /// "Reset" moves the value away from what the constructor set.
        /// </summary>
        private double frequency = 6E9;
		/// <See cref="SignalGenerator.Frequency"/>
		[Category(categoryBasic)]
        [NumValue(6E9, 6E9, 1E5, 0.01, 2, true, true)]
		[System.ComponentModel.TypeConverter(typeof(SGFrequencyConverter))]
		[DefaultValue(6E9)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorFrequencyDescr")]
        public override double Frequency
        {
            // In every NumValue-tagged property of this class, the first NumValue argument repeats
            // the field's starting value (here 6E9). Changing a default therefore means updating
            // the initializer, NumValue and DefaultValue together.
            get
            {
                return this.frequency;
            }
            set
            {
                // Stored as given with no range check, so a zero, negative or NaN frequency is
                // kept. The TypeConverter attribute affects only conversion to and from text, not
                // the stored number.
                this.frequency = value;
            }
        }

        /// <summary>
        /// The int literal -30 becomes -30.0 on assignment, but the attribute must be written as
        /// -30.0. DefaultValueAttribute keeps a boxed value, and a boxed int never equals a boxed
        /// double, so DefaultValue(-30) would make every instance look changed.
        /// </summary>
        private double amplitude = -30;
		/// <See cref="SignalGenerator.Amplitude"/>
		[Category(categoryBasic)]
        [NumValue(-30, 35, -136, 0.01, 2, true, true)]
        [System.ComponentModel.TypeConverter(typeof(DBmConverter))]
		[DefaultValue(-30.0)]
		[Position(0x02)]
		[RtfDescription("SignalGeneratorAmplitudeDescr")]
        public override double Amplitude
        {
            get
            {
                return this.amplitude;
            }
            set
            {
                this.amplitude = value;
            }
        }

        /// <summary>
        /// This is an int property, so the int DefaultValue(1) matches the int field. The double
        /// properties instead write their attribute arguments as double literals.
        /// </summary>
        private int basebandChannelAssignment = 1;
		/// <See cref="SignalGenerator.BasebandChannelAssignment"/>
		[Category(categoryBasic)]
        [NumValue(1, 4, 1, 1, 0, true, true)]
        [DefaultValue(1)]
		[Position(0x02)]
		[SRDescription("Baseband Channel Assignment")]
        public override int BasebandChannelAssignment
        {
            get
            {
                return this.basebandChannelAssignment;
            }
            set
            {
                this.basebandChannelAssignment = value;
            }
        }

        /// <summary>
        /// One of only two bool fields that start true, together with alcEnabled. The initializer
        /// is what makes a new instance agree with DefaultValue(true).
        /// </summary>
        private bool rfOutputEnabled = true;
		/// <See cref="SignalGenerator.RFOutputEnabled"/>
		[Category(categoryBasic)]
        [DisplayName("RF Output")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
		[DefaultValue(true)]
		[Position(0x03)]
		[RtfDescription("SignalGeneratorRFOutputDescr")]
        public override bool RFOutputEnabled
        {
            get
            {
                return this.rfOutputEnabled;
            }
            set
            {
                this.rfOutputEnabled = value;
            }
        }

        /// <summary>
        /// No initializer is needed because a bool field starts false, which is what
        /// DefaultValue(false) expects. The same holds for highCrestEnabled, externalDelayEnabled
        /// and realtimeNoiseEnabled.
        /// </summary>
        private bool iqAdjustmentsEnabled;
		/// <See cref="SignalGenerator.IQAdjustmentsEnabled"/>
		[Category(categoryIQ)]
        [DisplayName("I/Q Adjustments")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
		[DefaultValue(false)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorI/QAdjustmentsDescr")]
        public override bool IQAdjustmentsEnabled
        {
            // RefreshProperties.All makes the grid re-read every property after this one changes,
            // even though the setter alters no other field.
            get 
			{ 
				return this.iqAdjustmentsEnabled;
            }
            set
            {
                this.iqAdjustmentsEnabled = value;
            }
        }

        /// <summary>
        /// A double field with no initializer starts at 0.0, matching DefaultValue(0.0). qOffset,
        /// iqGainBalance, quadratureAngleAdjustment, iqSkew, iqDelay and carrierToNoiseRatio rely
        /// on the same rule.
        /// </summary>
        private double iOffset;
		/// <See cref="SignalGenerator.IOffset"/>
		[Category(categoryIQ)]
        [DisplayName("I Offset")]
        [NumValue(00.0, 50.0, -50.0, 0.025, 3, true, true)]
		[System.ComponentModel.TypeConverter(typeof(PercentConverter))]
		[DefaultValue(0.0)]
		[Position(0x02)]
		[RtfDescription("SignalGeneratorIOffsetDescr")]
        public override double IOffset
        {
            get
            {
                return this.iOffset;
            }
            set
            {
                // IOffset and QOffset carry identical NumValue and PercentConverter attributes and
                // differ only in name, position and description key.
                this.iOffset = value;
            }
        }

        private double qOffset;
		/// <See cref="SignalGenerator.QOffset"/>
		[Category(categoryIQ)]
        [DisplayName("Q Offset")]
        [NumValue(00.0, 50.0, -50.0, 0.025, 3, true, true)]
        [System.ComponentModel.TypeConverter(typeof(PercentConverter))]
		[DefaultValue(0.0)]
		[Position(0x03)]
		[RtfDescription("SignalGeneratorQOffsetDescr")]
        public override double QOffset
        {
            get
            {
                return this.qOffset;
            }
            set
            {
                this.qOffset = value;
            }
        }

        /// <summary>
        /// Its converter is the private IQGainBalanceConverter declared at the end of this class, a
        /// DBConverter with three-place precision.
        /// </summary>
        private double iqGainBalance;
		/// <See cref="SignalGenerator.IQGainBalance"/>
		[Category(categoryIQ)]
        [DisplayName("I/Q Gain Balance")]
        [NumValue(0.0, 4.0, -4.0, 0.01, 2, true, true)]
        [System.ComponentModel.TypeConverter(typeof(IQGainBalanceConverter))]
		[DefaultValue(0.0)]
		[Position(0x04)]
		[RtfDescription("SignalGeneratorI/QGainBalanceDescr")]
        public override double IQGainBalance
        {
            get
            {
                return this.iqGainBalance;
            }
            set
            {
                // Stored as given with no range check. Of all the setters here, only
                // NoiseBandFactor limits its input.
                this.iqGainBalance = value;
            }
        }

        private double quadratureAngleAdjustment;
		/// <See cref="SignalGenerator.QuadratureAngleAdjustment"/>
		[Category(categoryIQ)]
        [DisplayName("Quadrature Angle Adjustment")]
        [NumValue(0.0, 10.0, -10.0, 0.01, 2, true, true)]
        [System.ComponentModel.TypeConverter(typeof(DegreeConverter))]
		[DefaultValue(0.0)]
		[Position(0x05)]
		[RtfDescription("SignalGeneratorQuadratureAngleAdjustmentDescr")]
        public override double QuadratureAngleAdjustment
        {
            get
            {
                return this.quadratureAngleAdjustment;
            }
            set
            {
                this.quadratureAngleAdjustment = value;
            }
        }

        /// <summary>
        /// With no initializer, the field starts at the zero member of IQTimingSkewPath, and
        /// DefaultValue(RF) agrees only while RF is that member. The same holds for every enum
        /// field below that lacks an initializer.
        /// </summary>
        private IQTimingSkewPath iqTimingSkewPath;
		/// <See cref="SignalGenerator.IQTimingSkewPath"/>
		[Category(categoryIQ)]
        [DisplayName("I/Q Timing Skew Path")]
		[DefaultValue(IQTimingSkewPath.RF)]
		[Position(0x06)]
		[RtfDescription("SignalGeneratorI/QTimingSkewPathDescr")]
        public override IQTimingSkewPath IQTimingSkewPath
        {
            get
            {
                return this.iqTimingSkewPath;
            }
            set
            {
                this.iqTimingSkewPath = value;
            }
        }

        /// <summary>
        /// This property and IQTimingSkewPath carry no TypeConverter, so the grid falls back to the
        /// standard enum converter and shows member names rather than EnumDescConverter
        /// descriptions.
        /// </summary>
        private IQCorrectionOptimizedPath iqCorrectionOptimizedPath;
		/// <See cref="SignalGenerator.IQCorrectionOptimizedPath"/>
		[Category(categoryIQ)]
        [DisplayName("I/Q Correction Optimized Path")]
		[DefaultValue(IQCorrectionOptimizedPath.RFOutput)]
		[Position(0x07)]
		[RtfDescription("SignalGeneratorI/QCorrectionOptimizationPathDescr")]
        public override IQCorrectionOptimizedPath IQCorrectionOptimizedPath
        {
            get
            {
                return this.iqCorrectionOptimizedPath;
            }
            set
            {
                this.iqCorrectionOptimizedPath = value;
            }
        }

        private double iqSkew;
		/// <See cref="SignalGenerator.IQSkew"/>
		[Category(categoryIQ)]
        [DisplayName("I/Q Skew")]
        [NumValue(0.0, 2.0E-8, -2.0E-8, 1.0E-12, 12, true, true)]
        [System.ComponentModel.TypeConverter(typeof(SGShortTimeConverter))]
		[DefaultValue(0.0)]
		[Position(0x08)]
		[RtfDescription("SignalGeneratorI/QSkewDescr")]
        public override double IQSkew
        {
            // IQSkew and IQDelay share SGShortTimeConverter. ExternalDelayTime uses a subclass of
            // it with a higher minimum precision.
            get
            {
                return this.iqSkew;
            }
            set
            {
                this.iqSkew = value;
            }
        }

        private double iqDelay;
		/// <See cref="SignalGenerator.IQDelay"/>
		[Category(categoryIQ)]
        [DisplayName("I/Q Delay")]
        [NumValue(0.0, 1.0, -1.0, 1E-12, 12, true, true)]
        [System.ComponentModel.TypeConverter(typeof(SGShortTimeConverter))]
		[DefaultValue(0.0)]
		[Position(0x09)]
		[RtfDescription("SignalGeneratorI/QDelayDescr")]
        public override double IQDelay
        {
            get
            {
                return this.iqDelay;
            }
            set
            {
                this.iqDelay = value;
            }
        }

        /// <summary>
        /// Starts true like rfOutputEnabled. Without the initializer the field would be false and
        /// disagree with DefaultValue(true).
        /// </summary>
        private bool alcEnabled = true;
		/// <See cref="SignalGenerator.AlcEnabled"/>
		[Category(categoryAlc)]
        [DisplayName("ALC")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
		[DefaultValue(true)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorALCDescr")]
        public override bool AlcEnabled
        {
            // Like IQAdjustmentsEnabled, this property asks the grid to refresh every property
            // after a change. The setter itself changes only alcEnabled.
            get
            {
                return this.alcEnabled;
            }
            set
            {
                this.alcEnabled = value;
            }
        }

        private AlcLoopBandwidth alcLoopBandwidth;
		/// <See cref="SignalGenerator.AlcLoopBandwidth"/>
		[Category(categoryAlc)]
        [DisplayName("ALC Bandwidth")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(AlcLoopBandwidth.BwAuto)]
		[Position(0x02)]
		[RtfDescription("SignalGeneratorALCBandwidthDescr")]
        public override AlcLoopBandwidth AlcLoopBandwidth
        {
            get
            {
                return this.alcLoopBandwidth;
            }
            set
            {
                this.alcLoopBandwidth = value;
            }
        }

        /// <summary>
        /// Unlike most enum fields here, this one is set explicitly. It therefore matches its
        /// DefaultValue whatever numeric value Fixed has.
        /// </summary>
        private PowerSearchReference powerSearchReference = PowerSearchReference.Fixed;
		/// <See cref="SignalGenerator.PowerSearchReference"/>
		[Category(categoryAlc)]
        [DisplayName("Power Search Reference")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(PowerSearchReference.Fixed)]
		[Position(0x07)]
		[RtfDescription("SignalGeneratorPowerSearchReferenceDescr")]
        public override PowerSearchReference PowerSearchReference
        {
            get
            {
                return this.powerSearchReference;
            }
            set
            {
                this.powerSearchReference = value;
            }
        }

        private RFDuringPowerSearch rfDuringPowerSearch;
		/// <See cref="SignalGenerator.RFDuringPowerSearch"/>
		[Category(categoryAlc)]
        [DisplayName("RF During Power Search")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(RFDuringPowerSearch.Normal)]
		[Position(0x08)]
		[RtfDescription("SignalGeneratorRFDuringPowerSearchDescr")]
        public override RFDuringPowerSearch RFDuringPowerSearch
        {
            get
            {
                return this.rfDuringPowerSearch;
            }
            set
            {
                this.rfDuringPowerSearch = value;
            }
        }

        /// <summary>
        /// 1E8 and the attribute's 100000000.0 are the same double, so the initializer and
        /// DefaultValue match although they are written differently.
        /// </summary>
        private double sampleClock = 1E8;
		/// <See cref="SignalGenerator.SampleClock"/>
		[Category(categoryArb)]
        [DisplayName("ARB Sample Clock")]
        [NumValue(1E8, 1.25E8, 1.0, 1.0, 0, true, true)]
        [System.ComponentModel.TypeConverter(typeof(SampleRateConverter))]
		[DefaultValue(100000000.0)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorARBSampleClockDescr")]
        public override double SampleClock
        {
            get
            {
                return this.sampleClock;
            }
            set
            {
                this.sampleClock = value;
            }
        }

        /// <summary>
        /// No TypeConverter is given, so VcoClock shows raw enum member names in the grid, while
        /// the filter and attenuation-mode properties below use EnumDescConverter.
        /// </summary>
        private VcoClock vcoClock;
		/// <See cref="SignalGenerator.VcoClock"/>
		[Category(categoryArb)]
        [DisplayName("VCO Clock")]
		[DefaultValue(VcoClock.Internal)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorVCOClockDescr")]
        public override VcoClock VcoClock
        {
            get
            {
                return this.vcoClock;
            }
            set
            {
                this.vcoClock = value;
            }
        }

        private double runtimeScaling = 70.0;
		/// <See cref="SignalGenerator.RuntimeScaling"/>
		[Category(categoryArb)]
        [DisplayName("Waveform Runtime Scaling")]
        [NumValue(70.0, 100.0, 1.0, 1.0, 0, true, true)]
        [System.ComponentModel.TypeConverter(typeof(PercentConverter))]
		[DefaultValue(70.0)]
		[Position(0x02)]
		[RtfDescription("SignalGeneratorWaveformRuntimeScalingDescr")]
        public override double RuntimeScaling
        {
            get
            {
                return this.runtimeScaling;
            }
            set
            {
                // Stored unchanged. The starting value 70.0 equals both the first NumValue
                // argument and DefaultValue(70.0).
                this.runtimeScaling = value;
            }
        }

        private IQModFilter iqModFilter;
		/// <See cref="SignalGenerator.IQModFilter"/>
		[Category(categoryArb)]
        [DisplayName("I/Q Modulation Filter")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(IQModFilter.Auto)]
		[Position(0x03)]
		[RtfDescription("SignalGeneratorI/QModulationFilterDescr")]
        public override IQModFilter IQModFilter
        {
            get
            {
                return this.iqModFilter;
            }
            set
            {
                this.iqModFilter = value;
            }
        }

        private IQOutputFilter iqOutputFilter;
		/// <See cref="SignalGenerator.IQOutputFilter"/>
		[Category(categoryArb)]
        [DisplayName("I/Q Output Filter")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(IQOutputFilter.Auto)]
		[Position(0x04)]
		[RtfDescription("SignalGeneratorI/QOutputFilterDescr")]
        public override IQOutputFilter IQOutputFilter
        {
            get
            {
                return this.iqOutputFilter;
            }
            set
            {
                this.iqOutputFilter = value;
            }
        }

        private IQModulationAttenuationMode iqModulationAttenuationMode;
		/// <See cref="SignalGenerator.IQModulationAttenuationMode"/>
		[Category(categoryArb)]
        [DisplayName("Modulation Attenuation Mode")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(IQModulationAttenuationMode.Auto)]
		[Position(0x05)]
		[RtfDescription("SignalGeneratorModulationAttenuationModeDescr")]
        public override IQModulationAttenuationMode IQModulationAttenuationMode
        {
            get
            {
                return this.iqModulationAttenuationMode;
            }
            set
            {
                this.iqModulationAttenuationMode = value;
            }
        }

        /// <summary>
        /// The int literal 6 converts to 6.0 on assignment, so it equals DefaultValue(6.0). The
        /// attribute itself is written as 6.0 so that it boxes a double.
        /// </summary>
        private double iqModulationAttenuation = 6;
		/// <See cref="SignalGenerator.IQModulationAttenuation"/>
		[Category(categoryArb)]
        [DisplayName("Modulation Attenuation")]
        [NumValue(6.0, 40.0, 0.0, 0.01, 2, true, true)]
        [System.ComponentModel.TypeConverter(typeof(DBConverter))]
		[DefaultValue(6.0)]
		[Position(0x06)]
		[RtfDescription("SignalGeneratorModulationAttenuationDescr")]
        public override double IQModulationAttenuation
        {
            get
            {
                return this.iqModulationAttenuation;
            }
            set
            {
                this.iqModulationAttenuation = value;
            }
        }

        private bool highCrestEnabled;
		/// <See cref="SignalGenerator.HighCrestEnabled"/>
		[Category(categoryArb)]
        [DisplayName("High Crest Mode")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
		[DefaultValue(false)]
		[Position(0x07)]
		[RtfDescription("SignalGeneratorHighCrestModeDescr")]
        public override bool HighCrestEnabled
        {
            get
            {
                return this.highCrestEnabled;
            }
            set
            {
                this.highCrestEnabled = value;
            }
        }

        /// <summary>
        /// Set explicitly to match DefaultValue(Internal). RefreshProperties.All makes the grid
        /// re-read every property when the reference changes, though ReferenceFrequency is not
        /// altered by this setter.
        /// </summary>
        private Reference arbReference = Reference.Internal;
		/// <See cref="SignalGenerator.ArbReference"/>
		[Category(categoryArb)]
        [DisplayName("ARB Reference")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
        [DefaultValue(Agilent.SignalStudio.Hardware.Reference.Internal)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[Position(0x0F)]
		[RtfDescription("SignalGeneratorARBReferenceDescr")]
        public override Reference ArbReference
        {
            get
            {
                return this.arbReference;
            }
            set
            {
                this.arbReference = value;
            }
        }

        /// <summary>
        /// 1E7 and the attribute's 1.0E7 are the same double, so the default check passes.
        /// </summary>
        private double referenceFrequency = 1E7;
		/// <See cref="SignalGenerator.ReferenceFrequency"/>
		[Category(categoryArb)]
        [DisplayName("Reference Frequency")]
        [NumValue(1E7, 1E8, 250000.0, 0.1, 1, true, true)]
        [System.ComponentModel.TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
		[DefaultValue(1.0E7)]
		[Position(0x10)]
		[RtfDescription("SignalGeneratorReferenceFrequencyDescr")]
        public override double ReferenceFrequency
        {
            get
            {
                return this.referenceFrequency;
            }
            set
            {
                this.referenceFrequency = value;
            }
        }

        /// <summary>
        /// The three routing properties share the MarkerRouting type and a None default but have
        /// separate fields, so setting one leaves the others unchanged.
        /// </summary>
        private MarkerRouting markerRoutingPulse;
		/// <See cref="SignalGenerator.MarkerRoutingPulse"/>
		[Category(categoryMarker)]
        [DisplayName("Pulse/RF Blanking")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(MarkerRouting.None)]
		[Position(0x08)]
		[RtfDescription("SignalGeneratorPulse/RFBlankingDescr")]
        public override MarkerRouting MarkerRoutingPulse
        {
            get
            {
                return this.markerRoutingPulse;
            }
            set
            {
                this.markerRoutingPulse = value;
            }
        }

        private MarkerRouting markerRoutingAlcHold;
		/// <See cref="SignalGenerator.MarkerRoutingAlcHold"/>
		[Category(categoryMarker)]
        [DisplayName("ALC Hold")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(MarkerRouting.None)]
		[Position(0x09)]
		[RtfDescription("SignalGeneratorALCHoldDescr")]
        public override MarkerRouting MarkerRoutingAlcHold
        {
            get
            {
                return this.markerRoutingAlcHold;
            }
            set
            {
                this.markerRoutingAlcHold = value;
            }
        }

        private MarkerRouting markerRoutingAlternateAmplitude;
		/// <See cref="SignalGenerator.MarkerRoutingAlternateAmplitude"/>
		[Category(categoryMarker)]
        [DisplayName("Alternate Amplitude")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(MarkerRouting.None)]
		[Position(0x0A)]
		[RtfDescription("SignalGeneratorAlternateAmplitudeDescr")]
        public override MarkerRouting MarkerRoutingAlternateAmplitude
        {
            get
            {
                return this.markerRoutingAlternateAmplitude;
            }
            set
            {
                this.markerRoutingAlternateAmplitude = value;
            }
        }

        /// <summary>
        /// The four marker polarity fields have no initializer and start at Polarity's zero member,
        /// which DefaultValue(Positive) expects to be Positive. externalSourcePolarity, by
        /// contrast, is set to Negative explicitly.
        /// </summary>
        private Polarity marker1Polarity;
 		/// <See cref="SignalGenerator.Marker1Polarity"/>
		[Category(categoryMarker)]
        [DisplayName("Marker1 Polarity")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(Polarity.Positive)]
		[Position(0x0B)]
		[RtfDescription("SignalGeneratorMarker1PolarityDescr")]
        public override Polarity Marker1Polarity
        {
            get
            {
                return this.marker1Polarity;
            }
            set
            {
                this.marker1Polarity = value;
            }
        }

        private Polarity marker2Polarity;
 		/// <See cref="SignalGenerator.Marker2Polarity"/>
		[Category(categoryMarker)]
        [DisplayName("Marker2 Polarity")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(Polarity.Positive)]
		[Position(0x0C)]
		[RtfDescription("SignalGeneratorMarker2PolarityDescr")]
        public override Polarity Marker2Polarity
        {
            get
            {
                return this.marker2Polarity;
            }
            set
            {
                this.marker2Polarity = value;
            }
        }

        private Polarity marker3Polarity;
 		/// <See cref="SignalGenerator.Marker3Polarity"/>
		[Category(categoryMarker)]
        [DisplayName("Marker3 Polarity")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(Polarity.Positive)]
		[Position(0x0D)]
		[RtfDescription("SignalGeneratorMarker3PolarityDescr")]
        public override Polarity Marker3Polarity
        {
            get
            {
                return this.marker3Polarity;
            }
            set
            {
                this.marker3Polarity = value;
            }
        }

        private Polarity marker4Polarity;
 		/// <See cref="SignalGenerator.Marker4Polarity"/>
		[Category(categoryMarker)]
        [DisplayName("Marker4 Polarity")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(Polarity.Positive)]
		[Position(0x0E)]
		[RtfDescription("SignalGeneratorMarker4PolarityDescr")]
        public override Polarity Marker4Polarity
        {
            get
            {
                return this.marker4Polarity;
            }
            set
            {
                this.marker4Polarity = value;
            }
        }

        /// <summary>
        /// TriggerType, TriggerSource and ExternalSource are stored independently. Choosing a
        /// non-external source does not clear ExternalSource or its polarity.
        /// </summary>
        private TriggerType triggerType;
		/// <See cref="SignalGenerator.TriggerType"/>
		[Category(categoryTrig)]
        [DisplayName("Trigger Type")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(TriggerType.Continuous)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorTriggerTypeDescr")]
        public override TriggerType TriggerType
        {
            get
            {
                return this.triggerType;
            }
            set
            {
                this.triggerType = value;
            }
        }

        private TriggerSource triggerSource;
		/// <See cref="SignalGenerator.TriggerSource"/>
		[Category(categoryTrig)]
        [DisplayName("Trigger Source")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(TriggerSource.External)]
		[Position(0x02)]
		[RtfDescription("SignalGeneratorTriggerSourceDescr")]
        public override TriggerSource TriggerSource
        {
            get
            {
                return this.triggerSource;
            }
            set
            {
                this.triggerSource = value;
            }
        }

        private ExternalSource externalSource;
		/// <See cref="SignalGenerator.ExternalSource"/>
		[Category(categoryTrig)]
        [DisplayName("External Source")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
		[DefaultValue(ExternalSource.PatternTriggerIn1)]
		[Position(0x03)]
		[RtfDescription("SignalGeneratorExternalSourceDescr")]
        public override ExternalSource ExternalSource
        {
            get
            {
                return this.externalSource;
            }
            set
            {
                // Stored as given, with no check against TriggerSource.
                this.externalSource = value;
            }
        }

		/// <summary>
		/// Unlike the marker polarities, this one starts at Negative, and its initializer has to
		/// stay in step with the attribute.
		/// </summary>
		private Polarity externalSourcePolarity = Polarity.Negative;
		/// <See cref="SignalGenerator.ExternalSourcePolarity"/>
		[Category(categoryTrig)]
		[DisplayName("External Polarity")]
		[System.ComponentModel.TypeConverter(typeof(EnumDescConverter))]
		[DefaultValue(Polarity.Negative)]
		[Position(0x04)]
		[RtfDescription("SignalGeneratorExternalPolarityDescr")]
		public override Polarity ExternalSourcePolarity
		{
			get
			{
				return this.externalSourcePolarity;    
			}
			set
			{
				this.externalSourcePolarity = value;    
			}
		}

        private bool externalDelayEnabled;
		/// <See cref="SignalGenerator.ExternalDelayEnabled"/>
		[Category(categoryTrig)]
        [DisplayName("External Delay")]
		[System.ComponentModel.TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.BoolOnOffDescConverter))]
		[DefaultValue(false)]
		[Position(0x05)]
		[RtfDescription("SignalGeneratorExternalDelayDescr")]
        public override bool ExternalDelayEnabled
        {
            get
            {
                return this.externalDelayEnabled;
            }
            set
            {
                this.externalDelayEnabled = value;
            }
        }

        /// <summary>
        /// The field starts at 0.001, the same literal as DefaultValue(0.001) and the first
        /// NumValue argument, so all three agree exactly.
        /// </summary>
        private double externalDelayTime = 0.001;
		/// <See cref="SignalGenerator.ExternalDelayTime"/>
		[Category(categoryTrig)]
        [DisplayName("External Delay Time")]
        [NumValue(0.001, 40.0, 1.0E-8, 1.0E-8, 2, true, true)]
        [System.ComponentModel.TypeConverter(typeof(ExternalDelayTimeConverter))]
		[DefaultValue(0.001)]
		[Position(0x06)]
		[RtfDescription("SignalGeneratorExternalDelayTimeDescr")]
        public override double ExternalDelayTime
        {
            get
            {
                return this.externalDelayTime;
            }
            set
            {
                // Stored even while ExternalDelayEnabled is false, because the two properties do
                // not read each other here.
                this.externalDelayTime = value;
            }
        }

		/// <summary>
		/// No initializer, so Continuous starts at its zero member, which DefaultValue(FreeRun)
		/// relies on.
		/// </summary>
		private Continuous continuous;
		/// <See cref="SignalGenerator.Continuous"/>
		[Category(categoryTrig)]
		[DisplayName("Continuous")]
		[System.ComponentModel.TypeConverter(typeof(EnumDescConverter))]
		[DefaultValue(Continuous.FreeRun)]
		[Position(0x07)]
		[RtfDescription("SignalGeneratorContinuousDescr")]
		public override Continuous Continuous
		{
			get
			{
				return this.continuous;   
			}
			set
			{
				this.continuous = value;    
			}
		}
		
		/// <summary>
		/// Set explicitly, so it matches DefaultValue(BufferedTrigger) whatever value that member
		/// has.
		/// </summary>
		private SingleTrigger singleTrigger = SingleTrigger.BufferedTrigger;
		/// <See cref="SignalGenerator.SingleTrigger"/>
		[Category(categoryTrig)]
		[DisplayName("Single")]
		[System.ComponentModel.TypeConverter(typeof(EnumDescConverter))]
		[DefaultValue(SingleTrigger.BufferedTrigger)]
		[Position(0x08)]
		[RtfDescription("SignalGeneratorSingleDescr")]
		public override SingleTrigger SingleTrigger
		{
			get
			{
				return this.singleTrigger;   
			}
			set
			{
				this.singleTrigger = value;    
			}
		}
		
		private SegmentAdvance segmentAdvance;
		/// <See cref="SignalGenerator.SegmentAdvance"/>
		[Category(categoryTrig)]
		[DisplayName("Segment Advance")]
		[System.ComponentModel.TypeConverter(typeof(EnumDescConverter))]
		[DefaultValue(SegmentAdvance.Continuous)]
		[Position(0x09)]
		[RtfDescription("SignalGeneratorSegmentAdvanceDescr")]
		public override SegmentAdvance SegmentAdvance
		{
			get
			{
				return this.segmentAdvance;   
			}
			set
			{
				this.segmentAdvance = value;    
			}
		}

		/// <summary>
		/// Like singleTrigger, gated is initialized explicitly to its DefaultValue member.
		/// </summary>
		private Gated gated = Gated.ActiveHigh;
		/// <See cref="SignalGenerator.Gated"/>
		[Category(categoryTrig)]
		[DisplayName("Gated")]
		[System.ComponentModel.TypeConverter(typeof(EnumDescConverter))]
		[DefaultValue(Gated.ActiveHigh)]
		[Position(0x0A)]
		[RtfDescription("SignalGeneratorGatedDescr")]
		public override Gated Gated
		{
			get
			{
				return this.gated;   
			}
			set
			{
				this.gated = value;    
			}
		}

		/// <summary>
		/// Turning this off does not reset CarrierToNoiseRatio or the bandwidth values below, which
		/// keep whatever was last set.
		/// </summary>
		private bool realtimeNoiseEnabled;
		/// <See cref="SignalGenerator.RealtimeNoiseEnabled"/>
		[Category(categoryNoise)]
		[DisplayName("Real-time Noise")]
		[System.ComponentModel.TypeConverter(typeof(BoolOnOffDescConverter))]
		[DefaultValue(false)]
		[Position(0x01)]
		[RtfDescription("SignalGeneratorReal-timeNoiseDescr")]
		public override bool RealtimeNoiseEnabled
		{
			get
			{
				return this.realtimeNoiseEnabled;   
			}
			set
			{
				this.realtimeNoiseEnabled = value;    
			}
		}

		private double carrierToNoiseRatio;
		/// <See cref="SignalGenerator.CarrierToNoiseRatio"/>
		[Category(categoryNoise)]
		[DisplayName("Carrier to Noise Ratio")]
		[NumValue(0.0, 100.0, -100.0, 0.01, 2, true, true)]
		[System.ComponentModel.TypeConverter(typeof(DBConverter))]
		[DefaultValue(0.0)]
		[Position(0x02)]
		[RtfDescription("SignalGeneratorCarriertoNoiseRatioDescr")]
		public override double CarrierToNoiseRatio
		{
			get
			{
				return this.carrierToNoiseRatio;   
			}
			set
			{
				this.carrierToNoiseRatio = value;    
			}
		}

		/// <summary>
		/// Starts at 1.0, matching the first NumValue argument and DefaultValue(1.0).
		/// </summary>
		private double carrierBandwidth = 1.0;
		/// <See cref="SignalGenerator.CarrierBandwidth"/>
		[Category(categoryNoise)]
		[DisplayName("Carrier Bandwidth")]
		[NumValue(1.0, 8.0E7, 1.0, 1.0, 1, true, true)]
		[System.ComponentModel.TypeConverter(typeof(SGFrequencyConverter))]
		[DefaultValue(1.0)]
		[Position(0x03)]
		[RtfDescription("SignalGeneratorCarrierBandwidthDescr")]
		public override double CarrierBandwidth
		{
			get
			{
				return this.carrierBandwidth;   
			}
			set
			{
				this.carrierBandwidth = value;    
			}
		}

		/// <summary>
		/// Field initializers bypass the setter, so this starting value must already lie between 1
		/// and 2 for the clamp's range to hold from construction; 1.0 does.
		/// </summary>
		private double noiseBandFactor = 1.0;
		/// <See cref="SignalGenerator.NoiseBandFactor"/>
		[Category(categoryNoise)]
		[DisplayName("Noise Bandwidth Factor")]
		[DefaultValue(1.0)]
		[Position(0x04)]
		[RtfDescription("SignalGeneratorNoiseBandwidthFactorDescr")]
		public override double NoiseBandFactor
		{
			// Returns the value as clamped by the setter, never the raw input.
			get
			{
				return this.noiseBandFactor;   
			}
			set
			{
				// Clamps instead of rejecting, so any assignment ends in the range 1 to 2. For
				// example 0.5 is stored as 1 and 3.7 as 2, and NaN fails both tests and is stored
				// unchanged. Unlike its neighbours this property carries no NumValue or converter,
				// so this setter is the only place the range is kept.
				if(value > 2)
					value = 2;
				// The lower bound is tested after the upper bound. Because the two bounds do not
				// overlap, the order does not change the result.
				if(value < 1)
					value = 1;

				// The clamped value is what gets stored. After setting 3.7, the getter returns 2,
				// so a caller comparing what it set with what it reads back will see a difference.
				this.noiseBandFactor = value;    
			}
		}


		/// <summary>
		/// No code here ties NoiseBandwidth to CarrierBandwidth or NoiseBandFactor. Each of the
		/// three is stored as set.
		/// </summary>
		private double noiseBandwidth = 1.0;
		/// <See cref="SignalGenerator.NoiseBandwidth"/>
		[Category(categoryNoise)]
		[DisplayName("Noise Bandwidth")]
		[NumValue(1.0, 1.0E8, 1.0, 1.0, 1, true, true)]
		[System.ComponentModel.TypeConverter(typeof(SGFrequencyConverter))]
		[DefaultValue(1.0)]
		[Position(0x05)]
		[RtfDescription("SignalGeneratorNoiseBandwidthDescr")]
		public override double NoiseBandwidth
		{
			get
			{
				return this.noiseBandwidth;   
			}
			set
			{
				this.noiseBandwidth = value;    
			}
		}

		/// <See cref="SignalGenerator.InstrumentModelNumber"/>
		[Category(categoryConfig)]
        [DisplayName("Instrument Model Number")]
        [System.ComponentModel.DefaultValue(InstrumentModelNumber.E4438C)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[RtfDescription("SignalGeneratorInstrumentModelNumberDescr")]
		public override InstrumentModelNumber InstrumentModelNumber
		{
			// The only property without a Position attribute. RefreshProperties.All makes the grid
			// re-read every property when the model changes.
			get
			{
				return this.instrumentModelNumber;    
			}
			set
			{
                // Stored as given, with no effect on any other property in this class.
                this.instrumentModelNumber = value;
			}
		}
		
		/// <summary>
		/// dB converter used only for IQGainBalance. It differs from DBConverter only in the
		/// precision set in its constructor.
		/// </summary>
		private class IQGainBalanceConverter : DBConverter
		{		
			/// <summary>
			/// The base DBConverter constructor has already run when this body executes, so the
			/// Precision change applies to the numeric member the base set up.
			/// </summary>
			public IQGainBalanceConverter()
			{
				// Raises the displayed precision of the inherited dB converter to three places.
				// The IQGainBalance attribute asks for 0.01 steps with two decimals, so the
				// converter shows one more digit than the step.
				numeric.Precision = 3;
			}
		}

		/// <summary>
		/// Short-time converter used only for ExternalDelayTime. Its steps go down to 1E-8 s, so
		/// eight digits of precision are needed to show one step.
		/// </summary>
		private class ExternalDelayTimeConverter : SGShortTimeConverter
		{
			/// <summary> Default constructor </summary>
			public ExternalDelayTimeConverter()
			{
				// The base converter's numeric control is only adjusted when it is an
				// SGShortTimeNumericControl. If it is of some other type, the cast yields null and
				// the converter keeps the base precision without throwing.
				SGShortTimeNumericControl control = numeric as SGShortTimeNumericControl;
				if(control != null)
					control.MinimumPreceisionPos = 8;
			}	
		}
	}
}
