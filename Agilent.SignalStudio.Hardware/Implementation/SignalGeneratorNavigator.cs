/*
 * Holds signal generator settings for a property grid, overriding SignalGenerator's properties so
 * that each getter and setter only reads or writes a private backing field, with no range check
 * and no instrument I/O in this class. The attributes drive the grid. Category puts each row in
 * one of eight sections, and the "1." to "8." prefixes make the grid's alphabetical category sort
 * match that order. DisplayName and Description label each row, and TypeConverter turns values
 * into text and back. DefaultValue marks the reset value, and RefreshProperties makes the grid
 * re-read every row after a switch changes. The constructors only forward an address, or a GPIB
 * board and address, to the base class. C# runs field initializers before the base constructor, so
 * every starting value below is already set when it executes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.SignalStudio;
using Agilent.SignalStudio.Hardware;
using Agilent.SignalStudio.Reflection;
using Agilent.SignalStudio.PropertySupport;
using Agilent.BasebandStudio.Visa;
using DisplayNameAttribute = Agilent.SignalStudio.PropertySupport.DisplayNameAttribute;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    /// <summary>
    /// This class inherits SignalGenerator that is the general class to virtually present a SignalGenerator.
    /// It holds the signal generator settings shown in the property grid.
    /// </summary>
    public class SignalGeneratorNavigator : SignalGenerator
    {

        /// <summary>
        /// Configuration category
        /// </summary>
        private const string categoryConfig = "1. Configuration";

        /// <summary>
        /// Default_constructor 
        /// </summary>
        public SignalGeneratorNavigator()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Constructor for the hardware navigator
        /// </summary>
        public SignalGeneratorNavigator(string address)
            : base(address)
        {
        }

        /// <summary>
        /// Constructor for the hardware navigator
        /// </summary>
        public SignalGeneratorNavigator(int gpibBoardNumber, int gpibAddress)
            : base(gpibBoardNumber, gpibAddress)
        {
        }

        /// <summary>
        /// Basic category
        /// </summary>
        private const string categoryBasic = "2. Basic";

        /// <summary>
        /// The instrument model number
        /// </summary>
        private InstrumentModelNumber instrumentModelNumber =InstrumentModelNumber.E4438C;
        /// <summary>
        /// Both System.ComponentModel and PropertySupport define a DisplayNameAttribute and both
        /// are imported, so the alias above makes [DisplayName] bind to the PropertySupport one.
        /// RefreshProperties.All makes the grid re-query every row after this value changes. The
        /// field starts at E4438C, which matches DefaultValue, so the grid shows it unbolded until
        /// it is changed.
        /// </summary>
        [DisplayName("Instrument Model Number")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Get the model of the instrument.")]
        [Category(categoryConfig)]
        [DefaultValue(InstrumentModelNumber.E4438C)]
        public override InstrumentModelNumber InstrumentModelNumber { get { return instrumentModelNumber; } set { instrumentModelNumber = value; } }
        
        /// <summary>
        /// The frequency
        /// </summary>
        private double frequency = 6000000000;

        /// <summary>
        /// DefaultValue is written 6000000000.0 so that it boxes as a double. The bare literal
        /// 6000000000 is a long, would box as a long and would never compare equal to the double
        /// property, so the row would always look modified. The NumValue arguments follow the
        /// pattern seen where a description states a range (I Offset: 0.0, 50.0, -50.0 for -50% to
        /// 50%): starting value, upper limit, lower limit, step, decimals. Here 6e9 is both the
        /// start and the upper limit, and 100000 is the lower limit.
        /// </summary>
        [Description("Range: for specified range values, see the signal generator's data sheet.\nSet the signal generator’s output frequency. Use abbreviations for faster entry (example: 1g = 1.000000000000 GHz).\n")]
        [Position(1)]
        [Category(categoryBasic)]
        [NumValue(6000000000, 6000000000, 100000, 0.01, 2, true, true)]
        [TypeConverter(typeof(SGFrequencyConverter))]
        [DefaultValue(6000000000.0)]
        public override double Frequency { get { return frequency; } set { frequency = value; } }
        
        /// <summary>
        /// The amplitude
        /// </summary>
        private double amplitude = -30;
        /// <summary>
        /// DBmConverter handles the text form. By the NumValue pattern, the span is -136 to 35 in
        /// 0.01 steps with two decimals, starting at -30. The field's integer literal -30 is
        /// widened to -30.0, so it equals the double DefaultValue.
        /// </summary>
        [Category(categoryBasic)]
        [TypeConverter(typeof(DBmConverter))]
        [Position(2)]
        [Description("Range: for specified range values, see the signal generator's data sheet.\nSet the signal generator’s output amplitude.\n")]
        [NumValue(-30.0, 35.0, -136.0, 0.01, 2, true, true)]
        [DefaultValue(-30.0)]
        public override double Amplitude { get { return amplitude; } set { amplitude = value; } }

        /// <summary>
        /// RF output enabled
        /// </summary>
        private bool rfOutputEnabled = true;
        /// <summary>
        /// BoolOnOffDescConverter is used by all six bool properties in this class: RF output, I/Q
        /// adjustments, ALC, high crest, external delay and realtime noise. The double-click toggle
        /// in the description relies on the grid cycling through a converter's standard values.
        /// </summary>
        [Category(categoryBasic)]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("RF Output")]
        [Position(3)]
        [Description("Double-click or use the drop-down menu to control the signal generator’s RF output state.")]
        [DefaultValue(true)]
        public override bool RFOutputEnabled { get { return rfOutputEnabled; } set { rfOutputEnabled = value; } }

        /// <summary>
        /// I/Q category
        /// </summary>
        private const string categoryIQ = "3. I/Q";

        /// <summary>
        /// I/Q adjustments enabled
        /// </summary>
        private bool iqAdjustmentsEnabled = false;
        /// <summary>
        /// This is the switch that the descriptions of I Offset, Q Offset, I/Q Gain Balance,
        /// Quadrature Angle Adjustment and I/Q Correction Optimized Path name.
        /// RefreshProperties.All makes the grid rebuild its rows after a toggle. The setter stores
        /// only this flag and leaves those other fields untouched.
        /// </summary>
        [Category(categoryIQ)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Double-click or use the drop-down menu to turn the I/Q adjustments on or off.\n   On - The values entered for I Offset, Q Offset, and Quadrature Skew are applied to the I and Q signals.\n   Off - I/Q adjustment values are not applied to the I and Q signals.")]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("I/Q Adjustments")]
        [Position(1)]
        [DefaultValue(false)]
        public override bool IQAdjustmentsEnabled { get { return iqAdjustmentsEnabled; } set { iqAdjustmentsEnabled = value; } }
 
        /// <summary>
        /// I offset
        /// </summary>
        private double iOffset = 0.0;

        /// <summary>
        /// The value is stored as a percentage number, not a fraction, so 25 means 25%. The
        /// NumValue limits 50.0 and -50.0 match the stated -50% to 50% range, with a 0.001 step and
        /// three decimals. PercentConverter handles the text, and the setter itself accepts any
        /// double.
        /// </summary>
        [Category(categoryIQ)]
        [TypeConverter(typeof(PercentConverter))]
        [DisplayName("I Offset")]
        [Position(2)]
        [Description("Range: -50% to 50%.\nEnter a DC offset value to apply to the I signal before the I/Q modulator. Use this offset to remove imperfections in the in-phase signal or to introduce calibrated impairments.\nSet I/Q Adjustments to On to enable this parameter.")]
        [NumValue(0.0, 50.0, -50.0, 0.001, 3, true, true)]
        [DefaultValue(0.0)]
        public override double IOffset { get { return iOffset; } set { iOffset = value; } }

        /// <summary>
        /// This backing field for QOffset starts at 0.0, like every I/Q adjustment field here,
        /// which applies no offset.
        /// </summary>
        private double qOffset = 0.0;

        /// <summary>
        /// This is the Q-channel twin of I Offset, with the same PercentConverter, the same ±50
        /// limits and the same 0.001 resolution, so the two rows edit alike.
        /// </summary>
        [Category(categoryIQ)]
        [TypeConverter(typeof(PercentConverter))]
        [DisplayName("Q Offset")]
        [Position(3)]
        [Description("Range: -50% to 50%.\nEnter a DC offset value to apply to the Q signal before the I/Q modulator. Use this offset to remove imperfections in the in-phase signal or to introduce calibrated impairments.\nSet I/Q Adjustments to On to enable this parameter.")]
        [NumValue(0.0, 50.0, -50.0, 0.001, 3, true, true)]
        [DefaultValue(0.0)]
        public override double QOffset { get { return qOffset; } set { qOffset = value; } }

        private double iqGainBalance = 0.0;

        [Category(categoryIQ)]
        [TypeConverter(typeof(DBConverter))]
        [DisplayName("I/Q Gain Balance")]
        [Position(4)]
        [Description("Range: -4 dB to 4 dB.\nEnter a gain ratio, by which I gain exceeds Q gain.\nSet I/Q Adjustments to On to enable this parameter.")]
        [NumValue(0.0, 4.0, -4.0, 0.01, 2, true, true)]
        [DefaultValue(0.0)]
        public override double IQGainBalance { get { return iqGainBalance; } set { iqGainBalance = value; } }

        /// <summary>
        /// The value is held in degrees relative to the 90° I/Q angle. Following the description's
        /// rule, 0.0 keeps 90°, +5 widens it to 95° and -5 narrows it to 85°.
        /// </summary>
        private double quadratureAngleAdjustment = 0.0;

        /// <summary>
        /// DegreeConverter handles the text form. The NumValue limits of 10.0 and -10.0 match the
        /// stated -10 to 10 degree range, with two decimals.
        /// </summary>
        [Category(categoryIQ)]
        [TypeConverter(typeof(DegreeConverter))]
        [DisplayName("Quadrature Angle Adjustment")]
        [Position(5)]
        [Description("Range: -10 to 10 degrees.\nEnter a value to adjust the Q phase angle.\nWhen the quadrature skew is zero, the phase angle between the I and Q vectors is 90 degrees.Positive skew increases the angle from 90 degrees while negative skew decreases the angle from 90 degrees.\nSet I/Q Adjustments to On to enable this parameter.")]
        [NumValue(0.0, 10.0, -10.0, 0.01, 2, true, true)]
        [DefaultValue(0.0)]
        public override double QuadratureAngleAdjustment { get { return quadratureAngleAdjustment; } set { quadratureAngleAdjustment = value; } }

        /// <summary>
        /// The description lists RF and BB as the choices, and RF is the starting value and the
        /// default.
        /// </summary>
        private IQTimingSkewPath iqTimingSkewPath = IQTimingSkewPath.RF;

        /// <summary>
        /// With no TypeConverter attribute, the grid uses the standard enum converter for this row
        /// instead of EnumDescConverter, which most enum rows here use.
        /// </summary>
        [Category(categoryIQ)]
        [Description("Range: RF | BB")]
        [DisplayName("I/Q Timing Skew Path")]
        [Position(6)]
        [DefaultValue(IQTimingSkewPath.RF)]
        public override IQTimingSkewPath IQTimingSkewPath { get { return iqTimingSkewPath; } set { iqTimingSkewPath = value; } }

        /// <summary>
        /// The value starts at RFOutput. The description names External I/Q Output as the other
        /// choice.
        /// </summary>
        private IQCorrectionOptimizedPath iqCorrectionOptimizedPath = IQCorrectionOptimizedPath.RFOutput;

        /// <summary>
        /// This row also has no TypeConverter, so the standard enum converter lists the values. Its
        /// description ties it to the I/Q Adjustments switch.
        /// </summary>
        [Category(categoryIQ)]
        [DisplayName("I/Q Correction Optimized Path")]
        [Position(7)]
        [Description("Range: RF Output | External I/Q Output.\nEnter a value to I/Q Correction optimization path. \nSet I/Q Adjustments to On to enable this parameter.")]
        [DefaultValue(IQCorrectionOptimizedPath.RFOutput)]
        public override IQCorrectionOptimizedPath IQCorrectionOptimizedPath { get { return iqCorrectionOptimizedPath; } set { iqCorrectionOptimizedPath = value; } }

        /// <summary>
        /// The value is held in seconds. The 20 ns limit appears as 20E-09 below, so a 1.5 ns skew
        /// is stored as 1.5E-09.
        /// </summary>
        private double iqSkew = 0.0;

        /// <summary>
        /// SGShortTimeConverter shows the seconds value as a short time. NumValue allows ±20E-09
        /// with a 1E-12 step and 12 decimals, so the last decimal place in seconds is one
        /// picosecond.
        /// </summary>
        [Category(categoryIQ)]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [DisplayName("I/Q Skew")]
        [Position(8)]
        [Description("Range: -20.000 to 20.000 ns.\nSet the I/Q skew value, which is a time delay between I and Q.")]
        [NumValue(0.0, 20E-09, -20E-09, 1E-12, 12, true, true)]
        [DefaultValue(0.0)]
        public override double IQSkew { get { return iqSkew; } set { iqSkew = value; } }

        private double iqDelay = 0.0;

        /// <summary>
        /// This row shares SGShortTimeConverter and the 1E-12 step, with 12 decimals, with I/Q
        /// Skew, so both time rows edit at picosecond resolution.
        /// </summary>
        [Category(categoryIQ)]
        [DisplayName("I/Q Delay")]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [Position(9)]
        [Description("Range: -2.000 to 2.000 s.\nSet the absolute phase of both I and Q with respect to triggers and markers ( if Marker Events Track I/Q Delay is OFF ). A positive value makes I and Q later.")]
        [NumValue(0.0, 1.0, -1.0, 1E-12, 12, true, true)]
        [DefaultValue(0.0)]
        public override double IQDelay { get { return iqDelay; } set { iqDelay = value; } }

 
        /// <summary>
        /// ALC category
        /// </summary>
        private const string categoryALC = "4. ALC";

        /// <summary>
        /// ALC enabled
        /// </summary>
        private bool alcEnabled = true;
        /// <summary>
        /// RefreshProperties.All makes the grid re-read all rows after a toggle. The two power
        /// search rows below state that they need ALC Off, so they depend on this switch, while
        /// this setter changes only its own field.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category(categoryALC)]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("ALC")]
        [Position(1)]
        [Description("Double-click or use the drop-down menu to enable or disable the automatic level control.\n● On - The ALC circuit constantly monitors and controls the output power level.\n● Off - No automatic leveling occurs.")]
        [DefaultValue(true)]
        public override bool AlcEnabled { get { return alcEnabled; } set { alcEnabled = value; } }
 
        /// <summary>
        /// ALC loop bandwidth
        /// </summary>
        private AlcLoopBandwidth alcLoopBandwidth = AlcLoopBandwidth.BwAuto;
        /// <summary>
        /// EnumDescConverter supplies the drop-down. BwAuto is both the starting value and the
        /// default, and it is the Auto entry that the description refers to.
        /// </summary>
        [Category(categoryALC)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("ALC Loop Bandwidth")]
        [Position(2)]
        [Description("Select the ALC loop bandwidth from the drop-down list. Choose Auto to let the signal generator automatically select the optimized bandwidth for the current signal setup.\nFor waveforms with varying amplitudes, a high crest factor, or both, set the ALC loop bandwidth to 100 Hz, which is the default bandwidth set when an ARB format is turned on. Limiting the loop bandwidth of the ALC circuit prevents the ALC from sampling the fast rising edges of high-crest pulsed waveforms.")]
        [DefaultValue(AlcLoopBandwidth.BwAuto)]
        public override AlcLoopBandwidth AlcLoopBandwidth { get { return alcLoopBandwidth; } set { alcLoopBandwidth = value; } }

        /// <summary>
        /// Power search reference
        /// </summary>
        private PowerSearchReference powerSearchReference = PowerSearchReference.Fixed;
        /// <summary>
        /// According to its description, this applies only with ALC Off. Fixed, the default, uses
        /// the fixed reference, and Modulation uses the RMS of the current I/Q modulation.
        /// </summary>
        [Category(categoryALC)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Power Search Reference")]
        [Position(7)]
        [Description("Double-click or use the drop-down menu to select a fixed or modulation reference signal when doing a power search.\n● Fixed - Power search uses a fixed 0.5 V reference.\n● Modulation - Power search uses the RMS value of the current I/Q modulation as the reference.Set ALC to Off to enable this parameter.")]
        [DefaultValue(PowerSearchReference.Fixed)]
        public override PowerSearchReference PowerSearchReference { get { return powerSearchReference; } set { powerSearchReference = value; } }

        /// <summary>
        /// RF during power search
        /// </summary>
        private RFDuringPowerSearch rfDuringPowerSearch = RFDuringPowerSearch.Normal;
        /// <summary>
        /// Like Power Search Reference, this setting depends on ALC being Off. Normal, the starting
        /// value, leaves the step attenuator alone, while Minimum drives it to maximum during the
        /// search.
        /// </summary>
        [Category(categoryALC)]
        [Description("Double-click or use the drop-down menu to select the level of the output power control during a power search routine.\n● Normal - Performs power searches without setting the internal step attenuator to its maximum setting. Glitches and power changes may be present during the search.\n● Minimum - Sets the signal generator's step attenuator to its maximum setting during power search to protect sensitive circuits.\nSet ALC to Off to enable this parameter.")]
        [DefaultValue(RFDuringPowerSearch.Normal)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("RF During Power Search")]
        [Position(8)]
        public override RFDuringPowerSearch RFDuringPowerSearch { get { return rfDuringPowerSearch; } set { rfDuringPowerSearch = value; } }
 
        /// <summary>
        /// Dual ARB category
        /// </summary>
        private const string categoryDual_ARB = "5. Dual ARB";

        /// <summary>
        /// sample_Clock
        /// </summary>
        private double sampleClock = 100000000.0;

        /// <summary>
        /// The value is held in hertz. 100000000.0 is the 100 MHz top of the stated 1 Hz to 100 MHz
        /// range, and NumValue uses 1.0 as both the lower limit and the step, with zero decimals,
        /// so only whole hertz are offered. The setter only stores the value, and the syncing with
        /// the waveform setup that the text mentions is not done in this class.
        /// </summary>
        [Category(categoryDual_ARB)]
        [Description("Sets the signal generator's baseband sampling rate.\nRange: 1Hz-100MHz. \nConfigured automatically to be consistent with the selected Oversampling Ratio/Sample Clock in Waveform Setup Node.")]
        [DisplayName("ARB Sample Clock")]
        [Position(1)]
        [TypeConverter(typeof(SampleRateConverter))]
        [NumValue(100000000.0, 100000000.0, 1.0, 1.0, 0, true, true)]
        [DefaultValue(100000000.0)]
        public override double SampleClock { get { return sampleClock; } set { sampleClock = value; } }

        /// <summary>
        /// VCO clock
        /// </summary>
        private VcoClock vcoClock = VcoClock.Internal;
        /// <summary>
        /// There is no TypeConverter, so the standard enum converter lists the Internal and
        /// External choices that the description refers to.
        /// </summary>
        [Position(1)]
        [Category(categoryDual_ARB)]
        [DisplayName("VCO Clock")]
        [Description("Enable the internal or external VCO clock. The external VCO clock is connected to the rear panel BASEBAND GEN CLK IN.")]
        [DefaultValue(VcoClock.Internal)]
        public override VcoClock VcoClock { get { return vcoClock; } set { vcoClock = value; } }

        /// <summary>
        /// This is a percentage number, where 70 means 70%. The integer literal is widened to 70.0,
        /// which equals the double DefaultValue(70.0) below.
        /// </summary>
        private double runtimeScaling = 70;
        [Position(2)]
        [DefaultValue(70.0)]
        [Category(categoryDual_ARB)]
        [DisplayName("Runtime Scaling")]
        [Description("Range: 1%-100%.\nEnter a scaling value for the signal generator to apply to the waveform while it is playing. Use scaling to get the best dynamic range without overflowing the I and Q digital to analog converters.")]
        [TypeConverter(typeof(PercentConverter))]
        [NumValue(70.0, 100.0, 1.0, 1.0, 0, true, true)]
        public override double RuntimeScaling { get { return runtimeScaling; } set { runtimeScaling = value; } }

        /// <summary>
        /// I/Q modulation filter
        /// </summary>
        private IQModFilter iqModFilter = IQModFilter.Auto;
        /// <summary>
        /// EnumDescConverter supplies the drop-down, and the description lists Auto, 2.1 MHz, 40
        /// MHz and Through. This filter acts on the I/Q signals modulated onto the RF carrier.
        /// </summary>
        [Description("Select a filter for I/Q signals modulated onto the RF carrier. The bandwidth of the baseband signal should dictate the minimum reconstruction filter bandwidth you choose. Depending on the oversampling ratio and where the image frequencies appear, you may want to select a wider bandwidth.\n● Auto: automatically selects a digital modulation filter\n● 2.1 MHz: applies a 2.1 MHz baseband filter to the I/Q signals.\n● 40 MHz: applies a 40 MHz baseband filter to the I/Q signals.\n● Through: bypasses filtering. ")]
        [DefaultValue(IQModFilter.Auto)]
        [Position(3)]
        [Category(categoryDual_ARB)]
        [DisplayName("I/Q Mod Filter")]
        [TypeConverter(typeof(EnumDescConverter))]
        public override IQModFilter IQModFilter { get { return iqModFilter; } set { iqModFilter = value; } }

        /// <summary>
        /// I/Q output filter
        /// </summary>
        private IQOutputFilter iqOutputFilter = IQOutputFilter.Auto;
        /// <summary>
        /// This filter governs the rear-panel I/Q outputs and is separate from I/Q Mod Filter. Its
        /// description offers Auto, 40 MHz and Through, with no 2.1 MHz entry.
        /// </summary>
        [Position(4)]
        [DefaultValue(IQOutputFilter.Auto)]
        [Category(categoryDual_ARB)]
        [Description("Select a filter or through path to be routed to the rear panel I/Q outputs.\n● Auto: automatically selects an I/Q output filter.\n● 40 MHz: applies a 40 MHz baseband filter.\n● Through: bypasses filtering.")]
        [DisplayName("I/Q Output Filter")]
        [TypeConverter(typeof(EnumDescConverter))]
        public override IQOutputFilter IQOutputFilter { get { return iqOutputFilter; } set { iqOutputFilter = value; } }

        /// <summary>
        /// I/Q modulation attenuation mode
        /// </summary>
        private IQModulationAttenuationMode iqModulationAttenuationMode = IQModulationAttenuationMode.Auto;
        /// <summary>
        /// Manual is the mode in which the Modulation Attenuation row below is meant to apply. This
        /// property has no RefreshProperties attribute, so the grid is not asked to re-read other
        /// rows when it changes.
        /// </summary>
        [Category(categoryDual_ARB)]
        [Position(5)]
        [Description("Select the mode of the internal I/Q modulator.\n● Manual: manually set the attenuation level of the I/Q modulator using the Modulation Atten parameter.\n● Auto: the attenuation level automatically sets to a value for best performance based on the digital modulation settings.")]
        [DefaultValue(IQModulationAttenuationMode.Auto)]
        [DisplayName("Modulation Attenuation Mode")]
        [TypeConverter(typeof(EnumDescConverter))]
        public override IQModulationAttenuationMode IQModulationAttenuationMode { get { return iqModulationAttenuationMode; } set { iqModulationAttenuationMode = value; } }

        /// <summary>
        /// I/Q modulation attenuation
        /// </summary>
        private double iqModulationAttenuation = 0;

        /// <summary>
        /// The value is held in dB through DBConverter. The NumValue limits of 40.0 and 0.0, with
        /// 0.01 steps and two decimals, match the stated 0 to 40 dB span.
        /// </summary>
        [Category(categoryDual_ARB)]
        [TypeConverter(typeof(DBConverter))]
        [DisplayName("Modulation Attenuation")]
        [Position(6)]
        [Description("Range: 0.00?40.00 dB.\nSet the attenuation of the modulated I/Q signals through the signal generator RF path. Adjusting the attenuation may reduce signal distortion and improve the overall dynamic range.\nModulation Atten Mode to Manual to enable this parameter.")]
        [NumValue(6.0, 40.0, 0.0, 0.01, 2, true, true)]
        [DefaultValue(6.0)]
        public override double IQModulationAttenuation { get { return iqModulationAttenuation; } set { iqModulationAttenuation = value; } }

        /// <summary>
        /// High crest enabled
        /// </summary>
        private bool highCrestEnabled = false;
        /// <summary>
        /// The value starts Off. By the rule in the description, each dB of crest factor above 4 dB
        /// calls for 1 dB less I/Q drive, so a 7 dB crest factor means lowering the drive by 3 dB.
        /// </summary>
        [Position(7)]
        [DefaultValue(false)]
        [Category(categoryDual_ARB)]
        [Description("Double-click or use the drop-down menu to enable or disable the signal generator’s high crest mode.\n● On: enables the high crest mode for externally applied signals with high crest factors. High crest mode allows the signal generator to process these signals with less distortion. For crest factors higher than 4 dB, I/Q you should reduce drive levels by 1 dB for each dB above that level. High crest mode reduces the maximum output level and degrades power level accuracy.\n● Off: disables the high crest mode.\t")]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("High Crest Mode")]
        public override bool HighCrestEnabled { get { return highCrestEnabled; } set { highCrestEnabled = value; } }

        /// <summary>
        /// The value starts at Internal. This field and ReferenceFrequency work as a pair, and the
        /// frequency matters when the source is External.
        /// </summary>
        private Reference arbReference = Reference.Internal;
        /// <summary>
        /// RefreshProperties.All makes the grid re-read every row after a change, so the Reference
        /// Frequency row below can follow this choice.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category(categoryDual_ARB)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("ARB Reference")]
        [Position(15)]
        [Description("Double-click or use the drop-down menu to select the signal generator’s ARB reference source.\n● Internal: the signal generator uses its internally generated 10 MHz signal as the reference source.\n● External: the signal generator uses an external signal as the reference frequency for the baseband I/Q signal. See the signal generator’s user’s guide for information on external references.")]
        [DefaultValue(Reference.Internal)]
        public override Reference ArbReference { get { return arbReference; } set { arbReference = value; } }

        /// <summary>
        /// reference frequency
        /// </summary>
        private double referenceFrequency = 10000000.0;
        /// <summary>
        /// The value is held in hertz, and 10000000.0 is the 10 MHz value the ARB Reference
        /// description gives for the internal source. NumValue allows 250000.0 (250 kHz) to
        /// 100000000.0 (100 MHz) with 0.1 steps and one decimal. SGArbReferenceFrequencyConverter
        /// is used by no other property in this class.
        /// </summary>
        [Position(16)]
        [DisplayName("Reference Frequency")]
        [Category(categoryDual_ARB)]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [DefaultValue(10000000.0)]
        [Description("Enter a frequency value when using an externally supplied reference signal. To use an external reference, set BBG Reference to External. See the signal generator’s user’s guide for information on external references.")]
        [NumValue(10000000.0, 100000000.0, 250000.0, 0.1, 1, true, true)]
        public override double ReferenceFrequency { get { return referenceFrequency; } set { referenceFrequency = value; } }
 
        /// <summary>
        /// Dual ARB marker utilities category
        /// </summary>
        private const string categoryDual_ARB_Marker_Utilities = "6. Dual ARB Marker Utilities";

        /// <summary>
        /// marker routing pulse
        /// </summary>
        private MarkerRouting markerRoutingPulse = MarkerRouting.None;
        /// <summary>
        /// This is one of three routing properties typed MarkerRouting. None disables the function,
        /// and markers 1 to 4 can drive it. Nothing in this class stops one marker being assigned
        /// to pulse, ALC hold and alternate amplitude at once.
        /// </summary>
        [Category(categoryDual_ARB_Marker_Utilities)]
        [DisplayName("Pulse/RF Blanking")]
        [Position(8)]
        [Description("Double-click or use the drop-down menu to select an RF Blanking function.\n● None: disables RF blanking.\n● Marker 1 through 4: selects a marker to activate RF blanking. This turns off the RF output signal during specific conditions determined by the marker. ")]
        [DefaultValue(MarkerRouting.None)]
        [TypeConverter(typeof(EnumDescConverter))]
        public override MarkerRouting MarkerRoutingPulse { get { return markerRoutingPulse; } set { markerRoutingPulse = value; } }

        /// <summary>
        /// marker routing ALC hold
        /// </summary>
        private MarkerRouting markerRoutingAlcHold = MarkerRouting.None;
        /// <summary>
        /// With Positive polarity, a low marker signal holds the ALC and a high one lets it sample.
        /// The matching Marker N Polarity row flips which level counts as marker points, so the two
        /// settings must be read together.
        /// </summary>
        [Position(9)]
        [Category(categoryDual_ARB_Marker_Utilities)]
        [DisplayName("ALC Hold")]
        [DefaultValue(MarkerRouting.None)]
        [Description("Double-click or use the drop-down menu to select a marker for ALC Hold. Use ALC Hold when you have a waveform signal that has idle periods, or when the increased dynamic range with RF blanking is not desired.\n● None: disables ALC Hold.\n● Marker 1 through 4: assigns a marker for the ALC Hold function. When the specified marker polarity is positive and the marker signal is low (no marker points), ALC Hold is on, and output power leveling does not respond to changes to the signal amplitude. When the marker signal is high, the ALC samples the waveform points and uses the RMS average to set the ALC circuitry for the next ALC Hold period.")]
        [TypeConverter(typeof(EnumDescConverter))]
        public override MarkerRouting MarkerRoutingAlcHold { get { return markerRoutingAlcHold; } set { markerRoutingAlcHold = value; } }
 
        /// <summary>
        /// marker routing alt amplitude
        /// </summary>
        private MarkerRouting markerRoutingAlternateAmplitude = MarkerRouting.None;
        /// <summary>
        /// This row offers the same MarkerRouting choices as the two above. Its empty description
        /// leaves the grid's help pane showing only the display name.
        /// </summary>
        [Position(10)]
        [Category(categoryDual_ARB_Marker_Utilities)]
        [DisplayName("Alternate Amplitude")]
        [TypeConverter(typeof(EnumDescConverter))]
        [DefaultValue(MarkerRouting.None)]
        [Description("")]
        public override MarkerRouting MarkerRoutingAlternateAmplitude { get { return markerRoutingAlternateAmplitude; } set { markerRoutingAlternateAmplitude = value; } }

        /// <summary>
        /// marker1 polarity
        /// </summary>
        private Polarity marker1Polarity = Polarity.Positive;
        /// <summary>
        /// Positive drives the marker signal high during marker points, and Negative drives it high
        /// between them. Each of the four markers has its own Polarity field, and all of them start
        /// at Positive.
        /// </summary>
        [Description("Double-click or use the drop-down menu to select the polarity for Marker 1.\n● Positive: the marker signal is high during the marker points.\n● Negative: the marker signal is high during the period of no marker points.")]
        [Category(categoryDual_ARB_Marker_Utilities)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Marker1 Polarity")]
        [Position(11)]
        [DefaultValue(Polarity.Positive)]
        public override Polarity Marker1Polarity { get { return marker1Polarity; } set { marker1Polarity = value; } }

        /// <summary>
        /// marker2 polarity
        /// </summary>
        private Polarity marker2Polarity = Polarity.Positive;
        /// <summary>
        /// This is the marker 2 counterpart of Marker 1 Polarity, differing only in field, display
        /// name and Position.
        /// </summary>
        [Position(12)]
        [Description("Double-click or use the drop-down menu to select the polarity for Marker 2.\n● Positive: the marker signal is high during the marker points.\n● Negative: the marker signal is high during the period of no marker points.")]
        [DefaultValue(Polarity.Positive)]
        [Category(categoryDual_ARB_Marker_Utilities)]
        [DisplayName("Marker2 Polarity")]
        [TypeConverter(typeof(EnumDescConverter))]
        public override Polarity Marker2Polarity { get { return marker2Polarity; } set { marker2Polarity = value; } }
 
        /// <summary>
        /// marker3 polarity
        /// </summary>
        private Polarity marker3Polarity = Polarity.Positive;
        /// <summary>
        /// This is the marker 3 counterpart. Its attributes are listed in a different order from
        /// its neighbours', but attribute order has no effect on how the grid reads them.
        /// </summary>
        [Position(13)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Marker3 Polarity")]
        [DefaultValue(Polarity.Positive)]
        [Description("Double-click or use the drop-down menu to select the polarity for Marker 3.\n● Positive: the marker signal is high during the marker points.\n● Negative: the marker signal is high during the period of no marker points.")]
        [Category(categoryDual_ARB_Marker_Utilities)]
        public override Polarity Marker3Polarity { get { return marker3Polarity; } set { marker3Polarity = value; } }
 
        /// <summary>
        /// marker4 polarity
        /// </summary>
        private Polarity marker4Polarity = Polarity.Positive;
        /// <summary>
        /// This is the marker 4 counterpart and the last row of the marker utilities section, at
        /// Position 14.
        /// </summary>
        [Category(categoryDual_ARB_Marker_Utilities)]
        [DisplayName("Marker4 Polarity")]
        [TypeConverter(typeof(EnumDescConverter))]
        [Position(14)]
        [DefaultValue(Polarity.Positive)]
        [Description("Double-click or use the drop-down menu to select the polarity for Marker 4.\n● Positive: the marker signal is high during the marker points.\n● Negative: the marker signal is high during the period of no marker points.")]
        public override Polarity Marker4Polarity { get { return marker4Polarity; } set { marker4Polarity = value; } }

        /// <summary>
        /// Dual ARB trigger category
        /// </summary>
        private const string categoryDual_ARB_Trigger = "7. Dual ARB Trigger";

        /// <summary>
        /// Trigger Type
        /// </summary>
        private TriggerType triggerType = TriggerType.Continuous;
          /// <summary>
          /// The value starts at Continuous. Every row in this trigger section has an empty
          /// description, so the help pane shows only the display name.
          /// </summary>
          [Description("")]
         [Category(categoryDual_ARB_Trigger)]
        [DisplayName("Trigger Type")]
        [TypeConverter(typeof(EnumDescConverter))]
        [Position(1)]
        [DefaultValue(TriggerType.Continuous)]
        public override TriggerType TriggerType { get { return triggerType; } set { triggerType = value; } }

        /// <summary>
        /// Trigger source
        /// </summary>
        private TriggerSource triggerSource = TriggerSource.External;
        /// <summary>
        /// The value starts at External. The External Source and External Source Polarity rows
        /// below describe that external input.
        /// </summary>
        [Category(categoryDual_ARB_Trigger)]
        [DisplayName("Trigger Source")]
        [TypeConverter(typeof(EnumDescConverter))]
        [Description("")]
        [Position(2)]
        [DefaultValue(TriggerSource.External)]
        public override TriggerSource TriggerSource { get { return triggerSource; } set { triggerSource = value; } }

        /// <summary>
        /// External source
        /// </summary>
        private ExternalSource externalSource = ExternalSource.PatternTriggerIn1;

         /// <summary>
         /// PatternTriggerIn1 is the starting input, and EnumDescConverter supplies the list of
         /// inputs in the drop-down.
         /// </summary>
         [Description("")]
        [DefaultValue(ExternalSource.PatternTriggerIn1)]
        [Category(categoryDual_ARB_Trigger)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("External Source")]
        [Position(3)]
        public override ExternalSource ExternalSource { get { return externalSource; } set { externalSource = value; } }
              
        /// <summary>
        /// External source polarity
        /// </summary>
        private Polarity externalSourcePolarity = Polarity.Negative;
        /// <summary>
        /// This row reuses the Polarity enum from the marker rows but starts at Negative, whereas
        /// all four markers start at Positive. DefaultValue matches, so Negative shows unbolded.
        /// </summary>
        [Category(categoryDual_ARB_Trigger)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("External Source Polarity")]
        [Position(4)]
        [DefaultValue(Polarity.Negative)]
        [Description("")]
        public override Polarity ExternalSourcePolarity { get { return externalSourcePolarity; } set { externalSourcePolarity = value; } }

        /// <summary>
        /// external delay on
        /// </summary>
        private bool externalDelayEnabled = false;
        /// <summary>
        /// The value starts Off. The delay time below is a separate field and keeps its value while
        /// this switch is off.
        /// </summary>
        [Category(categoryDual_ARB_Trigger)]
        [DefaultValue(false)]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("External Delay")]
        [Position(5)]
        [Description("")]
        public override bool ExternalDelayEnabled { get { return externalDelayEnabled; } set { externalDelayEnabled = value; } }
 
        
        /// <summary>
        /// external delay time
        /// </summary>
        private double externalDelayTime = 0.001;

         /// <summary>
         /// The value is held in seconds, so 0.001 is 1 ms. The NumValue limits run from 1E-08 (10
         /// ns) up to 40.0 s, and SGShortTimeConverter handles the time text as it does for I/Q
         /// Skew.
         /// </summary>
         [Description("")]
        [Category(categoryDual_ARB_Trigger)]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [DisplayName("External Delay Time")]
        [Position(6)]
        [DefaultValue(0.001)]
        [NumValue(0.001, 40.0, 1E-08, 1E-09, 2, true, true)]
        public override double ExternalDelayTime { get { return externalDelayTime; } set { externalDelayTime = value; } }

        
        /// <summary>
        /// continuous_mode
        /// </summary>
        private Continuous continuous = Continuous.FreeRun;
         /// <summary>
         /// The value starts at FreeRun. Continuous, Single, Segment Advance and Gate each keep
         /// their own field, so every one holds its value whichever Trigger Type is selected.
         /// </summary>
         [Description("")]
        [DefaultValue(Continuous.FreeRun)]
        [Category(categoryDual_ARB_Trigger)]
        [DisplayName("Continuous")]
        [Position(7)]
        [TypeConverter(typeof(EnumDescConverter))]
        public override Continuous Continuous { get { return continuous; } set { continuous = value; } }

        /// <summary>
        /// single_mode
        /// </summary>
        private SingleTrigger singleTrigger = SingleTrigger.BufferedTrigger;
          /// <summary>
          /// BufferedTrigger is the starting value, and the field keeps it while Trigger Type is
          /// something other than single.
          /// </summary>
          [Description("")]
        [Category(categoryDual_ARB_Trigger)]
        [DefaultValue(SingleTrigger.BufferedTrigger)]
        [Position(8)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Single")]
        public override SingleTrigger SingleTrigger { get { return singleTrigger; } set { singleTrigger = value; } }

        /// <summary>
        /// segment_Advance_mode
        /// </summary>
        private SegmentAdvance segmentAdvance = SegmentAdvance.Continuous;
        /// <summary>
        /// The value starts at a member named Continuous, a name the TriggerType enum also has, but
        /// SegmentAdvance and TriggerType are distinct enum types stored in separate fields.
        /// </summary>
        [TypeConverter(typeof(EnumDescConverter))]
        [Description("")]
        [DisplayName("Segment Advance")]
        [Position(9)]
        [DefaultValue(SegmentAdvance.Continuous)]
        [Category(categoryDual_ARB_Trigger)]
        public override SegmentAdvance SegmentAdvance { get { return segmentAdvance; } set { segmentAdvance = value; } }

        /// <summary>
        /// Gated Mode
        /// </summary>
        private Gated gated = Gated.ActiveHigh;
        /// <summary>
        /// ActiveHigh is the starting value. This is the last row of the trigger section, at
        /// Position 10.
        /// </summary>
        [DefaultValue(Gated.ActiveHigh)]
        [DisplayName("Gate")]
        [Position(10)]
        [TypeConverter(typeof(EnumDescConverter))]
        [Category(categoryDual_ARB_Trigger)]
        [Description("")]
        public override Gated Gated { get { return gated; } set { gated = value; } }

        /// <summary>
        /// Realtime noise setup category
        /// </summary>
        private const string categoryRealTime_Noise_Setup = "8. Realtime Noise Setup";

        /// <summary>
        /// Realtime Noise On/Off
        /// </summary>
        private bool realtimeNoiseEnabled = false;
        /// <summary>
        /// The value starts Off. Listing set before get in the accessor has no effect in C#. The
        /// noise rows below keep their values whether this switch is on or off.
        /// </summary>
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("Realtime Noise")]
        [Position(1)]
        [DefaultValue(false)]
        [Description("")]
        [Category(categoryRealTime_Noise_Setup)]
        public override bool RealtimeNoiseEnabled { set { realtimeNoiseEnabled = value; } get { return realtimeNoiseEnabled; } }
 
        /// <summary>
        /// Carrier to noise ratio
        /// </summary>
        private double carrierToNoiseRatio = 0;

        /// <summary>
        /// The value is held in dB through DBConverter, and NumValue allows -100.0 to 100.0 in 0.01
        /// steps. At 0.0 dB, carrier and noise power are equal.
        /// </summary>
        [Category(categoryRealTime_Noise_Setup)]
        [NumValue(0.0, 100.0, -100.0, 0.01, 2, true, true)]
        [TypeConverter(typeof(DBConverter))]
        [DisplayName("Carrier to Noise Ratio")]
        [Position(2)]
        [DefaultValue(0.0)]
        [Description("")]
        public override double CarrierToNoiseRatio { set { carrierToNoiseRatio = value; } get { return carrierToNoiseRatio; } }

        /// <summary>
        /// Carrier bandwidth
        /// </summary>
        private double carrierBandwidth = 1.0;
        /// <summary>
        /// The value is held in hertz through SGFrequencyConverter. NumValue runs from 1.0 up to
        /// 80000000.0 (80 MHz) in 1 Hz steps, and the starting value 1.0 is also the lower limit.
        /// </summary>
        [Category(categoryRealTime_Noise_Setup)]
        [TypeConverter(typeof(SGFrequencyConverter))]
        [DisplayName("Carrier Bandwidth")]
        [Position(3)]
        [DefaultValue(1.0)]
        [NumValue(1.0, 80000000.0, 1.0, 1.0, 1, true, true)]
        [Description("")]
        public override double CarrierBandwidth { set { carrierBandwidth = value; } get { return carrierBandwidth; } }

        private double noiseBandFactor;
         /// <summary>
         /// There is no TypeConverter and no NumValue, so the grid edits this double through its
         /// standard numeric converter and this class sets no limits on it.
         /// </summary>
         [Description("")]
        [DefaultValue(1.0)]
        [Category(categoryRealTime_Noise_Setup)]
        [DisplayName("Noise Band Factor")]
        [Position(4)]
        public override double NoiseBandFactor { get { return noiseBandFactor; } set { noiseBandFactor = value; } }

        /// <summary>
        /// Noise bandwidth
        /// </summary>
        private double noiseBandwidth = 1.0;
        /// <summary>
        /// This row uses SGFrequencyConverter like Carrier Bandwidth but has no NumValue. It starts
        /// at 1.0, the same as its DefaultValue.
        /// </summary>
        [Description("")]
        [Position(5)]
        [DefaultValue(1.0)]
        [Category(categoryRealTime_Noise_Setup)]
        [DisplayName("Noise Bandwidth")]
        [TypeConverter(typeof(SGFrequencyConverter))]
        public override double NoiseBandwidth { get { return noiseBandwidth; } set { noiseBandwidth = value; } }
    }
}
