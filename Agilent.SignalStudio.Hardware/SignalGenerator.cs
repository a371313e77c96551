using System;
using System.ComponentModel;

using Agilent.SignalStudio.PropertySupport;
using Agilent.SignalStudio.Hardware.Implementation;
using System.Text.RegularExpressions;
using DisplayNameAttribute = Agilent.SignalStudio.PropertySupport.DisplayNameAttribute;

namespace Agilent.SignalStudio.Hardware
{
    #region class SignalGenerator

    /// <summary>
    /// Property-grid view of a vector signal generator: every getter queries the instrument and
    /// every setter sends a command, so nothing is cached and each read or write is a round trip to
    /// the hardware.
    /// </summary>
    public class SignalGenerator : ScpiInstrument
    {

        /// <summary>
        /// The numeric prefixes on the category names make the grid sort the groups in this order,
        /// because categories are sorted alphabetically.
        /// </summary>
        private const string categoryConfig = "1. Configuration";
        /// <summary>
        /// These must be compile-time constants because attribute arguments such as Category(...)
        /// accept only constants.
        /// </summary>
        private const string categoryBasic = "2. Basic";
        private const string categoryIQ = "3. I/Q";
        private const string categoryAlc = "4. ALC";
        private const string categoryArb = "5. Dual ARB";
        private const string categoryMarker = "6. Dual ARB Marker Utilities";
        private const string categoryTrig = "7. Dual ARB Trigger";
        /// <summary>
        /// Ordering goes character by character, so a tenth group named "10. ..." would sort
        /// between "1. Configuration" and "2. Basic", while a ninth group with a "9." prefix would
        /// sort after this one.
        /// </summary>
        private const string categoryNoise = "8. Realtime Noise Setup";


        #region static utility functions for marker bytes
        /// <summary>
        /// Any value other than Marker1 through Marker4, including None, is sent as NONE.
        /// </summary>
        private static string MarkerEnumToScpi(MarkerRouting m)
        {
            // M1 to M4 are the same tokens MarkerScpiToEnum accepts, so a routing written through
            // a marker setter reads back unchanged.
            switch (m)
            {
                case MarkerRouting.Marker1: return "M1";
                case MarkerRouting.Marker2: return "M2";
                case MarkerRouting.Marker3: return "M3";
                case MarkerRouting.Marker4: return "M4";
                // NONE reads back as None through the default branch of MarkerScpiToEnum, so the
                // None setting round-trips as well.
                default: return "NONE";
            }

        }

        /// <summary>
        /// Unknown or unexpected replies map to None rather than throwing. The reply must not be
        /// null, since ToUpper is called on it.
        /// </summary>
        private static MarkerRouting MarkerScpiToEnum(string s)
        {
            // Uppercasing first makes the match case-insensitive, so a reply of "m3" maps to
            // Marker3.
            switch (s.ToUpper())
            {
                case "M1": return MarkerRouting.Marker1;
                case "M2": return MarkerRouting.Marker2;
                case "M3": return MarkerRouting.Marker3;
                case "M4": return MarkerRouting.Marker4;
                default: return MarkerRouting.None;
            }
        }

        /// <summary>
        /// Unrecognized values fall back to positive polarity.
        /// </summary>
        private static string PolarityEnumToScpi(Polarity m)
        {
            // Only the short forms POS and NEG are sent, while PolarityScpiToEnum also accepts the
            // long forms, so either reply style reads back correctly.
            switch (m)
            {
                case Polarity.Positive: return "POS";
                case Polarity.Negative: return "NEG";
                default: return "POS";
            }
        }

        /// <summary>
        /// Accepts both the short and the long reply forms. Anything unrecognized reads as
        /// Positive.
        /// </summary>
        private static Polarity PolarityScpiToEnum(string s)
        {
            // Because of the uppercasing, "neg", "Neg" and "NEGATIVE" all map to Negative.
            switch (s.ToUpper())
            {
                case "POS": return Polarity.Positive;
                case "POSITIVE": return Polarity.Positive;
                case "NEG": return Polarity.Negative;
                case "NEGATIVE": return Polarity.Negative;
                default: return Polarity.Positive;
            }
        }
        #endregion


        #region Base sg properties

        /// <summary>
        /// RefreshProperties.All asks a property grid to re-read every property after this one
        /// changes, which matters because several getters below branch on the model. The change
        /// handler in SignalGeneratorFactoryPro compares the changed member name with the exact
        /// text "InstrumentModelNumber", so renaming this property would stop it from recoupling
        /// ranges.
        /// </summary>
        [Category(categoryConfig), DisplayName("Instrument Model Number")]
        [DefaultValue(InstrumentModelNumber.E4438C), RefreshProperties(RefreshProperties.All)]
        [Description("Get the model of the instrument.")]
        public virtual InstrumentModelNumber InstrumentModelNumber
        {
            // The model is queried anew on every read, so each model-dependent property below
            // costs an extra round trip per access.
            get
            {
                // GetModel is the inherited model query; its text has to spell an enum member
                // name, compared without regard to case.
                string s = GetModel();
                // Stays null if Enum.Parse throws, which is what the null check below detects.
                object o = null;
                // Parse failures are swallowed, so an unrecognized model string yields NA instead
                // of an exception.
                try
                {
                    // Example: a reply of "e4438c" parses to E4438C because ignoreCase is true. A
                    // reply that is a bare number would parse to that underlying value even if no
                    // member has it, since Enum.Parse accepts numeric text.
                    o = Enum.Parse(typeof(InstrumentModelNumber), s, true);
                }
                catch { }
                // Enum.Parse never returns null, so this branch is taken only after the swallowed
                // exception.
                if (o == null) return InstrumentModelNumber.NA;

                return (InstrumentModelNumber)o;
            }
            // Read-only in practice: the empty setter lets the grid show the value without editing
            // the instrument.
            set { }
        }


        /// <summary>
        /// The description promises abbreviations such as 1g; turning that text into a number is
        /// the job of SGFrequencyConverter in the grid, and the property itself only receives and
        /// sends a plain double.
        /// </summary>
        [Category(categoryBasic), Position(1)]
        [DefaultValue(6e9)]
        [NumValue(6e9, 6e9, 100e3, .01, 2)]
        [Description("Range: for specified range values, see the signal generator's data sheet.\n" +
            "Set the signal generator’s output frequency. Use abbreviations for faster entry (example: 1g = 1.000000000000 GHz).\n")]
        [TypeConverter(typeof(SGFrequencyConverter))]
        public virtual double Frequency
        {
            get
            {
                // The query and the command share one header, with and without the trailing
                // question mark, the pattern every numeric property in this class follows.
                double value = QueryNumber("Freq?");
                return value;
            }
            set
            {
                // No range check is made here; whatever double reaches the setter is passed to
                // SendNumber as given.
                SendNumber("Freq", value);
            }
        }

        /// <summary>
        /// The dBm unit shown in the grid comes from DBmConverter only; the number sent to the
        /// instrument carries no unit suffix.
        /// </summary>
        [Category(categoryBasic), Position(2)]
        [DefaultValue(-30.0)]
        [NumValue(-30.0, 35.0, -136.0, 0.01, 2)]
        [Description("Range: for specified range values, see the signal generator's data sheet.\n" +
            "Set the signal generator’s output amplitude.\n")]
        [TypeConverter(typeof(DBmConverter))]
        public virtual double Amplitude
        {
            get
            {
                double value = QueryNumber(":pow?");
                return value;
            }
            set
            {
                SendNumber(":pow", value);
            }
        }

        [Category(categoryBasic), Position(3), DisplayName("RF Output")]
        [DefaultValue(true), TypeConverter(typeof(BoolOnOffDescConverter))]
        [Description("Double-click or use the drop-down menu to control the signal generator’s RF output state.")]
        public virtual bool RFOutputEnabled
        {
            get
            {
                // Compares the parsed reply exactly to 1, so any other number reads as off.
                bool result = QueryNumber(":OUTP?") == 1;
                return result;
            }
            set
            {
                // Sent as 1 or 0 through SendNumber, the same numeric form the getter compares
                // against.
                SendNumber(":OUTP", value ? 1 : 0);
            }
        }


        /// <summary>
        /// The offset, gain and skew setters below send their values whatever this flag says;
        /// whether they take effect is left to the instrument, and RefreshProperties.All makes the
        /// grid re-read them after a toggle.
        /// </summary>
        [Category(categoryIQ), DisplayName("I/Q Adjustments"), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false), TypeConverter(typeof(BoolOnOffDescConverter))]
        [Position(1)]
        [Description("Double-click or use the drop-down menu to turn the I/Q adjustments on or off.\n" +
            "   On - The values entered for I Offset, Q Offset, and Quadrature Skew are applied to the I and Q signals.\n" +
            "   Off - I/Q adjustment values are not applied to the I and Q signals.")]
        public virtual bool IQAdjustmentsEnabled
        {
            get
            {
                // Same exact comparison with 1 as RFOutputEnabled, so any other parsed reply reads
                // as off.
                bool result = QueryNumber(":sour:dm:iqad:stat?") == 1;
                return result;
            }
            set
            {
                // Written as 1 or 0 numerically, matching what the getter reads.
                SendNumber(":sour:dm:iqad:stat", value ? 1 : 0);
            }
        }

        /// <summary>
        /// The value is a percentage number, for example 12.5 for 12.5%, following the
        /// description's -50% to 50% range; PercentConverter only affects how the grid shows it.
        /// </summary>
        [Category(categoryIQ), DisplayName("I Offset")]
        [DefaultValue(0.0)]
        [NumValue(0.00, 50.0, -50.0, .001, 3)]
        [Description("Range: -50% to 50%.\n" +
            "Enter a DC offset value to apply to the I signal before the I/Q modulator. Use this offset to remove imperfections in the in-phase signal or to introduce calibrated impairments.\n" +
            "Set I/Q Adjustments to On to enable this parameter.")]
        [Position(2)]
        [TypeConverter(typeof(PercentConverter))]
        public virtual double IOffset
        {
            get
            {
                return QueryNumber("SOUR:DM:IQAD:IOFFset?");
            }
            set
            {
                // No clamping happens here; a value outside -50 to 50 is sent as given.
                SendNumber("SOUR:DM:IQAD:IOFFset", value);
            }
        }
        /// <summary>
        /// Mirrors IOffset exactly except for the QOFFset header.
        /// </summary>
        [Category(categoryIQ), DisplayName("Q Offset")]
        [DefaultValue(0.0)]
        [NumValue(0.00, 50.0, -50.0, .001, 3)]
        [Description("Range: -50% to 50%.\n" +
            "Enter a DC offset value to apply to the Q signal before the I/Q modulator. Use this offset to remove imperfections in the in-phase signal or to introduce calibrated impairments.\n" +
            "Set I/Q Adjustments to On to enable this parameter.")]
        [Position(3)]
        [TypeConverter(typeof(PercentConverter))]
        public virtual double QOffset
        {
            get
            {
                return QueryNumber("SOUR:DM:IQAD:QOFFset?");
            }
            set
            {
                SendNumber("SOUR:DM:IQAD:QOFFset", value);
            }
        }

        /// <summary>
        /// A dB value, following the description's -4 to 4 dB range, sent without a unit.
        /// </summary>
        [Category(categoryIQ), DisplayName("I/Q Gain Balance")]
        [DefaultValue(0.0)]
        [NumValue(0.0, 4.0, -4.0, .01, 2)]
        [Description("Range: -4 dB to 4 dB.\n" +
            "Enter a gain ratio, by which I gain exceeds Q gain.\n" +
            "Set I/Q Adjustments to On to enable this parameter.")]
        [Position(4)]
        [TypeConverter(typeof(DBConverter))]
        public virtual double IQGainBalance
        {
            get
            {
                return QueryNumber("SOUR:DM:IQAD:GAIN?");
            }
            set
            {
                SendNumber("SOUR:DM:IQAD:GAIN", value);
            }
        }

        /// <summary>
        /// This uses the QSKew header for the angle in degrees; IQSkew further down uses SKEW for
        /// the time delay, so the two headers must not be swapped.
        /// </summary>
        [Category(categoryIQ), DisplayName("Quadrature Angle Adjustment")]
        [DefaultValue(0.0)]
        [NumValue(0.0, 10.0, -10.0, .01, 2)]
        [Description("Range: -10 to 10 degrees.\n" +
            "Enter a value to adjust the Q phase angle.\n" +
            "When the quadrature skew is zero, the phase angle between the I and Q vectors is 90 degrees." +
            "Positive skew increases the angle from 90 degrees while negative skew decreases the angle from 90 degrees.\n" +
            "Set I/Q Adjustments to On to enable this parameter.")]
        [Position(5)]
        [TypeConverter(typeof(DegreeConverter))]
        public virtual double QuadratureAngleAdjustment
        {
            get
            {
                return QueryNumber("SOUR:DM:IQAD:QSKew?");
            }
            set
            {
                SendNumber("SOUR:DM:IQAD:QSKew", value);
            }
        }

        /// <summary>
        /// Both accessors read InstrumentModelNumber, so every read or write begins with a model
        /// query before any path command.
        /// </summary>
        [Category(categoryIQ), DisplayName("I/Q Timing Skew Path")]
        [DefaultValue(IQTimingSkewPath.RF)]
        [Description("Range: RF | BB")]
        [Position(6)]
        public virtual IQTimingSkewPath IQTimingSkewPath
        {
            // On N5182A this is not queried. RF is reported without contacting the instrument.
            get
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // The reply text must equal an enum member name apart from case; for example
                    // "bb" parses to BB.
                    string s = this.Query("SOUR:DM:IQAD:SKEW:PATH?");
                    // Throws if the reply is neither RF nor BB, because Enum.Parse has no fallback
                    // here.
                    return (IQTimingSkewPath)Enum.Parse(typeof(IQTimingSkewPath), s, true);
                }
                // if N5182A
                return IQTimingSkewPath.RF;
            }
            set
            {
                // On N5182A a write is silently ignored.
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string scpiCmd;
                    // Undefined enum values fall through to RF, the same value the getter reports
                    // on N5182A.
                    switch (value)
                    {
                        case IQTimingSkewPath.BB: scpiCmd = "BB"; break;
                        case IQTimingSkewPath.RF: scpiCmd = "RF"; break;
                        default: scpiCmd = "RF"; break;
                    }
                    // The command is the header, one space and the token, for example
                    // "SOUR:DM:IQAD:SKEW:PATH BB".
                    this.Send("SOUR:DM:IQAD:SKEW:PATH " + scpiCmd);
                }
            }
        }


        /// <summary>
        /// Gated the opposite way from IQTimingSkewPath: this setting is queried and written only
        /// on N5182A.
        /// </summary>
        [Category(categoryIQ), DisplayName("I/Q Correction Optimized Path")]
        [DefaultValue(IQCorrectionOptimizedPath.RFOutput)]
        [Description("Range: RF Output | External I/Q Output.\n" +
            "Enter a value to I/Q Correction optimization path. \nSet I/Q Adjustments to On to enable this parameter.")]
        [Position(7)]
        public virtual IQCorrectionOptimizedPath IQCorrectionOptimizedPath
        {
            // Only N5182A supports this setting. Other models always report RFOutput, and unknown
            // replies also fall back to RFOutput.
            get
            {
                if (this.InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    string s = this.Query("SOUR:DM:CORR:OPT?");
                    // Uppercasing lets "ext" or "rfo" match; a longer reply such as "EXTERNAL"
                    // matches neither case and falls through to RFOutput below.
                    switch (s.ToUpper())
                    {
                        case "EXT": return IQCorrectionOptimizedPath.ExternalIQOutput;
                        case "RFO": return IQCorrectionOptimizedPath.RFOutput;
                    }
                }
                return IQCorrectionOptimizedPath.RFOutput;
            }
            set
            {
                // Writes are dropped for every model except N5182A.
                if (this.InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    // This initial value is always overwritten by the switch below, so the command
                    // sends only EXT or RFO.
                    string s = "RF";
                    switch (value)
                    {
                        case IQCorrectionOptimizedPath.ExternalIQOutput: s = "EXT"; break;
                        case IQCorrectionOptimizedPath.RFOutput:
                        default: s = "RFO"; break;
                    }
                    // For ExternalIQOutput this sends "SOUR:DM:CORR:OPT EXT".
                    string scpi = "SOUR:DM:CORR:OPT " + s;
                    this.Send(scpi);
                }
            }
        }


        /// <summary>
        /// The property holds seconds: the description's ±20 ns appears in the attribute as ±20e-9,
        /// so 5 ns is stored and sent as 5e-9.
        /// </summary>
        [Category(categoryIQ), DisplayName("I/Q Skew")]
        [DefaultValue(0.0)]
        [NumValue(0.00, 20e-9, -20e-9, 1e-12, 12)]
        [Description("Range: -20.000 to 20.000 ns.\nSet the I/Q skew value, which is a time delay between I and Q.")]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [Position(8)]
        public virtual double IQSkew
        {
            get
            {
                // Reads the SKEW header, the time delay, not the QSKew angle.
                return QueryNumber("SOUR:DM:IQAD:SKEW?");
            }
            set
            {
                SendNumber("SOUR:DM:IQAD:SKEW", value);
            }
        }

        /// <summary>
        /// Held in seconds like IQSkew and shown through the same SGShortTimeConverter; the setter
        /// sends whatever value it receives.
        /// </summary>
        [Category(categoryIQ), DisplayName("I/Q Delay")]
        [DefaultValue(0.0)]
        [NumValue(0, 1.0, -1.0, 1e-12, 12)]
        [Description("Range: -2.000 to 2.000 s.\n" +
            "Set the absolute phase of both I and Q with respect to triggers and markers ( if Marker Events Track I/Q Delay is OFF ). A positive value makes I and Q later.")]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [Position(9)]
        public virtual double IQDelay
        {
            get
            {
                return QueryNumber("SOUR:DM:IQAD:DEL?");
            }
            set
            {
                SendNumber("SOUR:DM:IQAD:DEL", value);
            }
        }

        #endregion


        #region alc properties

        /// <summary>
        /// RefreshProperties.All makes the grid re-read the ALC group after a toggle, since the
        /// power search entries say they need ALC off.
        /// </summary>
        [Category(categoryAlc), DisplayName("ALC"), TypeConverter(typeof(BoolOnOffDescConverter))]
        [Description("Double-click or use the drop-down menu to enable or disable the automatic level control.\n" +
            "● On - The ALC circuit constantly monitors and controls the output power level.\n" +
            "● Off - No automatic leveling occurs.")]
        [Position(1), DefaultValue(true), RefreshProperties(RefreshProperties.All)]
        public virtual bool AlcEnabled
        {
            get
            {
                double result = QueryNumber(":SOUR:POWer:ALC:STATe?");
                // Exact comparison with 1, as for the other on/off flags read numerically.
                return result == 1;
            }
            set
            {
                // Writes the text ON or OFF while the getter reads a number, so reading back
                // depends on the instrument answering 1 or 0 for a state set with ON or OFF.
                Send(":SOUR:POWer:ALC:STATe " + (value ? "ON" : "OFF"));
            }
        }
        [Category(categoryAlc), DisplayName("ALC Loop Bandwidth")]
        [Position(2), DefaultValue(AlcLoopBandwidth.BwAuto), TypeConverter(typeof(EnumDescConverter))]
        [Description("Select the ALC loop bandwidth from the drop-down list. Choose Auto to let the signal generator automatically select the optimized bandwidth for the current signal setup.\n" +
            "For waveforms with varying amplitudes, a high crest factor, or both, set the ALC loop bandwidth to 100 Hz, which is the default bandwidth set when an ARB format is turned on. Limiting the loop bandwidth of the ALC circuit prevents the ALC from sampling the fast rising edges of high-crest pulsed waveforms.")]
        public virtual AlcLoopBandwidth AlcLoopBandwidth
        {
            get
            {

                // The auto flag is checked first, because the bandwidth query alone reports the
                // last manual value even while auto is active.
                double np = QueryNumber(":SOUR:POWer:ALC:BWIDth:AUTO?");
                // Example: a reply of 1 returns BwAuto at once and skips the second query; 0 goes
                // on to read the manual bandwidth.
                if (np == 1)
                {
                    return AlcLoopBandwidth.BwAuto;
                }
                // Any reply other than AUTO that is not numeric makes double.Parse throw
                // FormatException, which leaves the getter uncaught.
                string s = Query(":SOUR:POWer:ALC:BWIDth?");
                // Defensive check for a reply of AUTO. This return is reached only if the auto
                // query did not already return 1.
                if (s == "AUTO") return AlcLoopBandwidth.BwAuto;
                // The reply is parsed as a number, so a sign or exponent such as "1.000E+02" is accepted.
                int ip = (int)Math.Round(double.Parse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                // Example: a reply of "1.000E+03" parses to 1000.0, rounds to 1000 and returns
                // Bw1kHz.
                switch (ip)
                {
                    case 100: return AlcLoopBandwidth.Bw100Hz;
                    case 1000: return AlcLoopBandwidth.Bw1kHz;
                    case 10000: return AlcLoopBandwidth.Bw10kHz;
                    // Any bandwidth other than 100, 1000 or 10000 Hz reads as 100 kHz.
                    default: return AlcLoopBandwidth.Bw100kHz;
                }
            }
            set
            {
                // Auto is only a flag. No bandwidth value is sent, so the previous manual value
                // stays stored on the instrument.
                if (value == AlcLoopBandwidth.BwAuto)
                {
                    Send(":SOUR:POWer:ALC:BWIDth:AUTO ON");
                    return;
                }
                // Auto must be switched off before a fixed bandwidth is set, otherwise the
                // instrument would keep selecting the bandwidth itself.
                Send(":SOUR:POWer:ALC:BWIDth:AUTO OFF");
                int ip;
                // Bw100kHz and any undefined enum value both take the default and send 100000.
                switch (value)
                {
                    case AlcLoopBandwidth.Bw100Hz: ip = 100; break;
                    case AlcLoopBandwidth.Bw1kHz: ip = 1000; break;
                    case AlcLoopBandwidth.Bw10kHz: ip = 10000; break;
                    default: ip = 100000; break;
                }
                // The integer is appended as plain digits, for example ":SOUR:POWer:ALC:BWIDth
                // 1000" for Bw1kHz, so no culture-dependent decimal separator is involved.
                Send(":SOUR:POWer:ALC:BWIDth " + ip);
            }
        }
        [Category(categoryAlc), DisplayName("Power Search Reference")]
        [Position(7), DefaultValue(PowerSearchReference.Fixed), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select a fixed or modulation reference signal when doing a power search.\n" +
            "● Fixed - Power search uses a fixed 0.5 V reference.\n" +
            "● Modulation - Power search uses the RMS value of the current I/Q modulation as the reference." +
            "Set ALC to Off to enable this parameter.")]
        public virtual PowerSearchReference PowerSearchReference
        {
            get
            {
                // The reply is compared without uppercasing, unlike the enum-style getters
                // elsewhere, so a lower-case "fix" would read as Mod.
                string s = Query(":SOUR:POWer:ALC:SEARch:REFerence?");
                // Any reply other than exactly FIX is treated as Mod.
                if (s == "FIX") return PowerSearchReference.Fixed;
                else return PowerSearchReference.Mod;
            }
            set
            {
                // Anything other than Fixed, including undefined enum values, sends MOD.
                Send(":SOUR:POWer:ALC:SEARch:REFerence " + ((value == PowerSearchReference.Fixed) ? "FIX" : "MOD"));
            }
        }
        [Category(categoryAlc), DisplayName("RF During Power Search")]
        [Position(8), DefaultValue(RFDuringPowerSearch.Normal), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select the level of the output power control during a power search routine.\n" +
            "● Normal - Performs power searches without setting the internal step attenuator to its maximum setting. Glitches and power changes may be present during the search.\n" +
            "● Minimum - Sets the signal generator's step attenuator to its maximum setting during power search to protect sensitive circuits.\n" +
            "Set ALC to Off to enable this parameter.")]
        public virtual RFDuringPowerSearch RFDuringPowerSearch
        {
            get
            {
                // Read as raw text rather than through QueryNumber, so a reply such as "1.0" would
                // read as Normal.
                string s = Query(":SOUR:POWer:PROT?");
                // Only an exact "1" reads as Minimum. The setter sends ON or OFF, so this relies
                // on the instrument answering numerically.
                if (s == "1") return RFDuringPowerSearch.Minimum;
                else return RFDuringPowerSearch.Normal;
            }
            set
            {
                // Any value other than Minimum sends OFF.
                Send(":SOUR:POWer:PROT " + ((value == RFDuringPowerSearch.Minimum) ? "ON" : "OFF"));
            }
        }


        #endregion


        #region arb properties

        /// <summary>
        /// The value is in Hz, for example 100e6 for 100 MHz as in DefaultValue;
        /// RefreshProperties.All re-reads the grid after a change.
        /// </summary>
        [Category(categoryArb), DisplayName("ARB Sample Clock")]
        [Position(1), DefaultValue(100e6), RefreshProperties(RefreshProperties.All)]
        [Description(
            "Sets the signal generator's baseband sampling rate.\n" +
            "Range: 1Hz-100MHz. \n" +
            "Configured automatically to be consistent with the selected Oversampling Ratio/Sample Clock in Waveform Setup Node.")]
        [TypeConverter(typeof(SampleRateConverter))]
        [NumValue(100e6, 100e6, 1, 1, 0)]
        public virtual double SampleClock
        {
            get
            {
                double value = QueryNumber(":radio:arb:clock:srate?");
                return value;
            }
            set
            {
                // Sent without a range check; the description's 1 Hz to 100 MHz limit is not
                // enforced here.
                SendNumber(":radio:arb:clock:srate", value);
            }
        }

        /// <summary>
        /// Each get or set costs one options query before any VCO command, since IsOptionInstalled
        /// asks the instrument anew on every call.
        /// </summary>
        [Category(categoryArb), DisplayName("VCO Clock"), Position(1)]
        [DefaultValue(VcoClock.Internal)]
        [Description(
            "Enable the internal or external VCO clock. " +
            "The external VCO clock is connected to the rear panel BASEBAND GEN CLK IN.")]
        public virtual VcoClock VcoClock
        {
            get
            {
                // VCO clock source is only touched when option HEC appears in the option list.
                // Otherwise reads return Internal and writes do nothing.
                bool hec = IsOptionInstalled("HEC")[0];
                if (hec)
                {
                    string s = Query(":RAD:ARB:VCO:CLOCK:SOURCE?");
                    // Short and long replies are both accepted; anything else falls through to
                    // Internal below.
                    switch (s.ToUpper())
                    {
                        case "INT":
                        case "INTERNAL":
                            return VcoClock.Internal;
                        case "EXT":
                        case "EXTERNAL":
                            return VcoClock.External;
                    }
                }
                return VcoClock.Internal;
            }
            set
            {
                bool hec = IsOptionInstalled("HEC")[0];
                if (hec)
                {
                    string scpiCmd = ":RAD:ARB:VCO:CLOCK:SOURCE ";
                    switch (value)
                    {
                        case VcoClock.Internal:
                            scpiCmd += "INT";
                            break;
                        case VcoClock.External:
                            scpiCmd += "EXT";
                            break;
                    }
                    // The command is the header plus INT or EXT, for example
                    // ":RAD:ARB:VCO:CLOCK:SOURCE EXT".
                    Send(scpiCmd);
                }
            }
        }

        /// <summary>
        /// Returns one flag per requested option in the same order. The reply is split on commas
        /// only, so entries with surrounding spaces will not match.
        /// </summary>
        private bool[] IsOptionInstalled(params string []option)
        {
            // Entries start false, so an option missing from the reply stays false.
            bool[] installed = new bool[option.Length];
            // One options query covers all requested names, rather than one query per option.
            string reply = GetOptions();
            // Example: a reply of "UNV,HEC,654" with option "HEC" gives [true]; asking for "hec"
            // gives [false], because string equality here is ordinal and case-sensitive.
            string[] options = reply.Split(',');

            // Every reply entry is checked against every requested name, so a name requested twice
            // gets true in both slots, and an empty request still issues the options query and
            // returns an empty array.
            foreach (string iOption in options)
            {
                for (int i = 0; i < option.Length; i++)
                {
                    if (iOption == option[i])
                    {
                        installed[i] = true;
                    }
                }
            }
            return installed;
        }

        /// <summary>
        /// Held as a percentage number, 70 for 70% as in DefaultValue, not as a fraction such as
        /// 0.7.
        /// </summary>
        [Category(categoryArb), DisplayName("Runtime Scaling")]
        [Position(2), DefaultValue(70.0)]
        [Description("Range: 1%-100%.\nEnter a scaling value for the signal generator to apply to the waveform while it is playing. Use scaling to get the best dynamic range without overflowing the I and Q digital to analog converters.")]
        [NumValue(70, 100.0, 1.0, 1.0, 0)]
        [TypeConverter(typeof(PercentConverter))]
        public virtual double RuntimeScaling
        {
            get
            {
                double value = QueryNumber(":RAD:ARB:RSCaling?");
                return value;
            }
            set
            {
                // SendNumber receives the value unclamped.
                SendNumber(":RAD:ARB:RSCaling", value);
            }
        }

        [Category(categoryArb), DisplayName("I/Q Mod Filter")]
        [Position(3), DefaultValue(IQModFilter.Auto), TypeConverter(typeof(EnumDescConverter))]
        [Description("Select a filter for I/Q signals modulated onto the RF carrier. The bandwidth of the baseband signal should dictate the minimum reconstruction filter bandwidth you choose. Depending on the oversampling ratio and where the image frequencies appear, you may want to select a wider bandwidth.\n" +
            "● Auto: automatically selects a digital modulation filter\n" +
            "● 2.1 MHz: applies a 2.1 MHz baseband filter to the I/Q signals.\n" +
            "● 40 MHz: applies a 40 MHz baseband filter to the I/Q signals.\n" +
            "● Through: bypasses filtering. ")]
        public virtual IQModFilter IQModFilter
        {
            get
            {
                // N5182A skips both filter queries and always reads as Auto.
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // A reply of "1" means the filter is chosen automatically, and then the fixed
                    // filter query is skipped.
                    string s = Query(":RAD:ARB:IQ:MOD:FILTER:AUTO?"); // on off
                    // Only the exact text "1" counts; "ON" or "1.0" would go on to the fixed
                    // filter query.
                    if (s == "1") return IQModFilter.Auto;
                    s = Query(":RAD:ARB:IQ:MOD:FILTER?"); // 2.1 40 through
                    // Matches the instrument's formatted reply text exactly. Any other formatting
                    // or value reads as Through.
                    if (s == "2.100 MHz") return IQModFilter.Bw2_1MHz;
                    if (s == "40.000 MHz") return IQModFilter.Bw40MHz;
                    return IQModFilter.Through;
                }
                else // on 5182A
                    return IQModFilter.Auto;
            }
            set
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // Choosing Auto sends only the flag, so the last fixed filter stays stored on
                    // the instrument.
                    if (value == IQModFilter.Auto)
                    {
                        Send(":RAD:ARB:IQ:MOD:FILTER:AUTO ON");
                    }
                    else
                    {
                        string s = ":RAD:ARB:IQ:MOD:FILTER ";
                        switch (value)
                        {
                            // Appending a double uses the current culture's formatting, for
                            // example 2.1e6 becomes "2100000".
                            case IQModFilter.Bw2_1MHz: s += 2.1e6; break;
                            // Likewise 40e6 is appended as "40000000".
                            case IQModFilter.Bw40MHz: s += 40e6; break;
                            // Through and any undefined enum value send THR.
                            default: s += "THR"; break;

                        }
                        // Auto is switched off before the explicit filter is sent, otherwise the
                        // fixed filter would not take effect.
                        Send(":RAD:ARB:IQ:MOD:FILTER:AUTO OFF");
                        Send(s);
                    }
                }
            }
        }
        [Category(categoryArb), DisplayName("I/Q Output Filter")]
        [Position(4), DefaultValue(IQOutputFilter.Auto), TypeConverter(typeof(EnumDescConverter))]
        [Description("Select a filter or through path to be routed to the rear panel I/Q outputs.\n" +
            "● Auto: automatically selects an I/Q output filter.\n" +
            "● 40 MHz: applies a 40 MHz baseband filter.\n" +
            "● Through: bypasses filtering.")]
        public virtual IQOutputFilter IQOutputFilter
        {
            get
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string s = Query(":RAD:ARB:IQ:EXT:FILTER:AUTO?"); // on off
                    // Same flag-then-filter order as IQModFilter; a reply of "1" skips the filter
                    // query.
                    if (s == "1") return IQOutputFilter.Auto;
                    s = Query(":RAD:ARB:IQ:EXT:FILTER?"); // 40 M, through
                    // Only the exact "40.000 MHz" reply reads as 40 MHz. Everything else reads as
                    // Through.
                    if (s == "40.000 MHz") return IQOutputFilter.Bw40MHz;
                    return IQOutputFilter.Through;
                }
                else // on 5182A
                    return IQOutputFilter.Auto;
            }
            set
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    if (value == IQOutputFilter.Auto)
                    {
                        Send(":RAD:ARB:IQ:EXT:FILTER:AUTO ON");
                    }
                    else
                    {
                        string s = ":RAD:ARB:IQ:EXT:FILTER ";
                        switch (value)
                        {
                            // 40E6 is appended as "40000000"; this output filter offers no 2.1 MHz
                            // choice.
                            case IQOutputFilter.Bw40MHz: s += 40E6; break;
                            default: s += "THR"; break;
                        }
                        // Same order as the modulation filter: disable auto, then select the fixed
                        // filter.
                        Send(":RAD:ARB:IQ:EXT:FILTER:AUTO OFF");
                        Send(s);
                    }
                }
            }
        }

        [Category(categoryArb), DisplayName("Modulation Attenuation Mode")]
        [Position(5), DefaultValue(IQModulationAttenuationMode.Auto)]
        [TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Select the mode of the internal I/Q modulator.\n" +
            "● Manual: manually set the attenuation level of the I/Q modulator using the Modulation Atten parameter.\n" +
            "● Auto: the attenuation level automatically sets to a value for best performance based on the digital modulation settings.")]
        public virtual IQModulationAttenuationMode IQModulationAttenuationMode
        {
            get
            {
                string s = Query(":RAD:ARB:IQ:MOD:ATT:AUTO?");
                // Only "1" reads as Auto; any other reply, including "ON", reads as Manual.
                if (s == "1") return IQModulationAttenuationMode.Auto;
                return IQModulationAttenuationMode.Manual;
            }
            set
            {
                // Sends ON for Auto and OFF for anything else.
                Send(":RAD:ARB:IQ:MOD:ATT:AUTO " + (value == IQModulationAttenuationMode.Auto ? "ON" : "OFF"));
            }
        }

        [Category(categoryArb), DisplayName("Modulation Attenuation"), Position(6)]
        [DefaultValue(6.0)]
        [Description("Range: 0.00?40.00 dB.\n" +
            "Set the attenuation of the modulated I/Q signals through the signal generator RF path. Adjusting the attenuation may reduce signal distortion and improve the overall dynamic range." +
            "\nModulation Atten Mode to Manual to enable this parameter.")]
        [NumValue(6, 40.0, 0.0, 0.01, 2)]
        [TypeConverter(typeof(DBConverter))]
        public virtual double IQModulationAttenuation
        {
            get
            {
                // The getter reads the stored attenuation in either mode; only the setter checks
                // the mode.
                return QueryNumber(":RAD:ARB:IQ:MOD:ATT?");
            }
            set
            {
                // The value is sent only in manual mode. In auto mode the write is dropped without
                // error, and the mode costs an extra query.
                if (this.IQModulationAttenuationMode == IQModulationAttenuationMode.Manual)
                    SendNumber(":RAD:ARB:IQ:MOD:ATT", value);
            }
        }

        [Category(categoryArb), DisplayName("High Crest Mode")]
        [Position(7)]
        [DefaultValue(false)]
        [Description(
            "Double-click or use the drop-down menu to enable or disable the signal generator’s high crest mode.\n" +
            "● On: enables the high crest mode for externally applied signals with high crest factors. " +
            "High crest mode allows the signal generator to process these signals with less distortion. For crest factors higher than 4 dB, I/Q you should reduce drive levels by 1 dB for each dB above that level. High crest mode reduces the maximum output level and degrades power level accuracy.\n" +
            "● Off: disables the high crest mode.\t")]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        public virtual bool HighCrestEnabled
        {
            get
            {
                // Not queried on N5182A. It reads as off and writes are ignored.
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string s = Query(":RAD:ARB:HCR?");
                    // Raw text compared with "1", so any other spelling of an on state reads as
                    // off.
                    return s == "1";
                }
                else
                    return false;
            }
            set
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // Dropped on N5182A, where the getter also reports false.
                    Send(":RAD:ARB:HCR " + (value ? "ON" : "OFF"));
                }
            }
        }

        [Category(categoryArb), DisplayName("ARB Reference")]
        [Position(15)]
        [DefaultValue(Reference.Internal)]
        [TypeConverter(typeof(EnumDescConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [Description(
            "Double-click or use the drop-down menu to select the signal generator’s ARB reference source.\n" +
            "● Internal: the signal generator uses its internally generated 10 MHz signal as the reference source.\n" +
            "● External: the signal generator uses an external signal as the reference frequency for the baseband I/Q signal. See the signal generator’s user’s guide for information on external references.")]
        public virtual Reference ArbReference
        {
            get
            {
                // Unlike the setter, the getter queries on every model, N5182A included.
                string s = Query(":RAD:ARB:REF:SOUR?");
                switch (s.ToUpper())
                {
                    case "INT":
                    case "INTERNAL": return Reference.Internal;
                    case "EXT":
                    case "EXTERNAL": return Reference.External;
                    // Unknown replies read as Internal.
                    default: return Reference.Internal;
                }
            }
            set
            {
                // The command is built for every model but only sent when the model is not N5182A.
                string s = ":RAD:ARB:REF:SOUR ";
                switch (value)
                {
                    case Reference.Internal: s += "INT"; break;
                    case Reference.External: s += "EXT"; break;
                }
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    Send(s);
                }
            }
        }

        /// <summary>
        /// Held in Hz, 10e6 by default.
        /// </summary>
        [Category(categoryArb), DisplayName("Reference Frequency")]
        [Position(16)]
        [DefaultValue(10e6)]
        [NumValue(10e6, 100e6, 250000.0, 0.1, 1)]
        [Description(
            "Enter a frequency value when using an externally supplied reference signal. To use an external reference, set BBG Reference to External. See the signal generator’s user’s guide for information on external references.")]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        public virtual double ReferenceFrequency
        {
            get
            {
                // Read whatever the reference setting, so the stored external frequency shows even
                // while the reference is Internal.
                return QueryNumber(":RAD:ARB:REF:EXT:FREQ?");
            }
            set
            {
                // Written only while the ARB reference reads External. Otherwise the new value is
                // dropped.
                if (ArbReference == Reference.External)
                {
                    // The ArbReference read just above costs one extra query on every write.
                    SendNumber(":RAD:ARB:REF:EXT:FREQ", value);
                }
            }
        }

        #endregion


        #region marker properties
        /// <summary>
        /// Uses the shared marker helpers, so an unknown reply reads as None and None is written as
        /// NONE.
        /// </summary>
        [Category(categoryMarker), DisplayName("Pulse/RF Blanking")]
        [Position(8), DefaultValue(MarkerRouting.None), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select an RF Blanking function.\n" +
            "● None: disables RF blanking.\n" +
            "● Marker 1 through 4: selects a marker to activate RF blanking. This turns off the RF output signal during specific conditions determined by the marker. "
            )]
        public virtual MarkerRouting MarkerRoutingPulse
        {
            get
            {
                // The reply goes through MarkerScpiToEnum, which calls ToUpper and therefore needs
                // a non-null string.
                string s = Query(":RAD:ARB:MDES:PULS?");
                return MarkerScpiToEnum(s);
            }
            set
            {
                Send(":RAD:ARB:MDES:PULS " + MarkerEnumToScpi(value));
            }
        }



        /// <summary>
        /// Same routing pattern as Pulse/RF Blanking, differing only in the ALCH header.
        /// </summary>
        [Category(categoryMarker), DisplayName("ALC Hold")]
        [Position(9), DefaultValue(MarkerRouting.None), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select a marker for ALC Hold. Use ALC Hold when you have a waveform signal that has idle periods, or when the increased dynamic range with RF blanking is not desired.\n" +
            "● None: disables ALC Hold.\n" +
            "● Marker 1 through 4: assigns a marker for the ALC Hold function. When the specified marker polarity is positive and the marker signal is low (no marker points), ALC Hold is on, and output power leveling does not respond to changes to the signal amplitude. When the marker signal is high, the ALC samples the waveform points and uses the RMS average to set the ALC circuitry for the next ALC Hold period.")]
        public virtual MarkerRouting MarkerRoutingAlcHold
        {
            get
            {
                string s = Query(":RAD:ARB:MDES:ALCH?");
                return MarkerScpiToEnum(s);
            }
            set
            {
                Send(":RAD:ARB:MDES:ALCH " + MarkerEnumToScpi(value));
            }
        }
        /// <summary>
        /// Same pattern again with the AAMP header, plus an N5182A gate on both accessors.
        /// </summary>
        [Category(categoryMarker), DisplayName("Alternate Amplitude")]
        [Position(10), DefaultValue(MarkerRouting.None), TypeConverter(typeof(EnumDescConverter))]
        [Description("")]
        public virtual MarkerRouting MarkerRoutingAlternateAmplitude
        {
            get
            {
                // N5182A reads as None and ignores writes.
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string s = Query(":RAD:ARB:MDES:AAMP?");
                    return MarkerScpiToEnum(s);
                }
                else
                    return MarkerRouting.None;
            }
            set
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    Send(":RAD:ARB:MDES:AAMP " + MarkerEnumToScpi(value));
                }
            }
        }


        /// <summary>
        /// The four polarity properties share this shape and differ only in the MARKER1 to MARKER4
        /// header suffix and their Position.
        /// </summary>
        [Category(categoryMarker), DisplayName("Marker1 Polarity")]
        [Position(11), DefaultValue(Polarity.Positive), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select the polarity for Marker 1.\n" +
            "● Positive: the marker signal is high during the marker points.\n" +
            "● Negative: the marker signal is high during the period of no marker points.")]
        public virtual Polarity Marker1Polarity
        {
            get
            {
                string s = Query(":RAD:ARB:MPOL:MARKER1?");
                return PolarityScpiToEnum(s);
            }
            set
            {
                // Sends POS or NEG through PolarityEnumToScpi; an undefined enum value is written
                // as POS.
                Send(":RAD:ARB:MPOL:MARKER1 " + PolarityEnumToScpi(value));
            }
        }


        [Category(categoryMarker), DisplayName("Marker2 Polarity")]
        [Position(12), DefaultValue(Polarity.Positive), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select the polarity for Marker 2.\n" +
            "● Positive: the marker signal is high during the marker points.\n" +
            "● Negative: the marker signal is high during the period of no marker points.")]
        public virtual Polarity Marker2Polarity
        {
            get
            {
                string s = Query(":RAD:ARB:MPOL:MARKER2?");
                return PolarityScpiToEnum(s);
            }
            set
            {
                Send(":RAD:ARB:MPOL:MARKER2 " + PolarityEnumToScpi(value));
            }
        }


        [Category(categoryMarker), DisplayName("Marker3 Polarity")]
        [Position(13), DefaultValue(Polarity.Positive), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select the polarity for Marker 3.\n" +
            "● Positive: the marker signal is high during the marker points.\n" +
            "● Negative: the marker signal is high during the period of no marker points.")]
        public virtual Polarity Marker3Polarity
        {
            get
            {
                string s = Query(":RAD:ARB:MPOL:MARKER3?");
                return PolarityScpiToEnum(s);
            }
            set
            {
                Send(":RAD:ARB:MPOL:MARKER3 " + PolarityEnumToScpi(value));
            }
        }


        [Category(categoryMarker), DisplayName("Marker4 Polarity")]
        [Position(14), DefaultValue(Polarity.Positive), TypeConverter(typeof(EnumDescConverter))]
        [Description(
            "Double-click or use the drop-down menu to select the polarity for Marker 4.\n" +
            "● Positive: the marker signal is high during the marker points.\n" +
            "● Negative: the marker signal is high during the period of no marker points.")]
        public virtual Polarity Marker4Polarity
        {
            get
            {
                string s = Query(":RAD:ARB:MPOL:MARKER4?");
                return PolarityScpiToEnum(s);
            }
            set
            {
                Send(":RAD:ARB:MPOL:MARKER4 " + PolarityEnumToScpi(value));
            }
        }

        #endregion


        #region trigger properties
        [Category(categoryTrig), DisplayName("Trigger Type")]
        [Position(1)]
        [DefaultValue(TriggerType.Continuous)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual TriggerType TriggerType
        {
            get
            {
                string s = Query(":RAD:ARB:TRIG:TYPE?");
                // Short and long reply forms are both accepted. Unknown replies read as
                // Continuous.
                switch (s.ToUpper())
                {
                    case "SING":
                    case "SINGLE":
                        return TriggerType.Single;
                    case "GATE": return TriggerType.Gate;
                    case "SADV":
                    case "SADVANCE":
                        return TriggerType.SegmentAdvance;
                    case "CONT":
                    case "CONTINUOUS":
                    default:
                        return TriggerType.Continuous;
                }
            }
            set
            {
                // The initial CONT is always replaced by the switch, which itself falls back to
                // CONT for undefined enum values.
                string s = "CONT";
                switch (value)
                {
                    case TriggerType.Single: s = "SING"; break;
                    case TriggerType.Gate: s = "GATE"; break;
                    case TriggerType.SegmentAdvance: s = "SADV"; break;
                    case TriggerType.Continuous: s = "CONT"; break;
                    default: s = "CONT"; break;
                }
                // For SegmentAdvance this sends ":RAD:ARB:TRIG:TYPE SADV".
                string scpi = ":RAD:ARB:TRIG:TYPE " + s;
                Send(scpi);
            }
        }

        [Category(categoryTrig), DisplayName("Trigger Source")]
        [Position(2)]
        [DefaultValue(TriggerSource.External)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual TriggerSource TriggerSource
        {
            get
            {
                string s = Query(":RAD:ARB:TRIG:SOUR?");
                // Uppercasing lets "bus" or "key" match; EXT and any other reply read as External.
                switch (s.ToUpper())
                {
                    case "BUS": return TriggerSource.Bus;
                    case "KEY": return TriggerSource.TriggerKey;
                    case "EXT": return TriggerSource.External;
                    default: return TriggerSource.External;
                }
            }
            set
            {
                string s = "EXT";
                switch (value)
                {
                    case TriggerSource.Bus: s = "BUS"; break;
                    case TriggerSource.TriggerKey: s = "KEY"; break;
                    case TriggerSource.External: s = "EXT"; break;
                    default: s = "EXT"; break;
                }
                // For TriggerKey the command is ":RAD:ARB:TRIG:SOUR KEY".
                string scpi = ":RAD:ARB:TRIG:SOUR " + s;
                Send(scpi);
            }
        }

        [Category(categoryTrig), DisplayName("External Source")]
        [Position(3)]
        [DefaultValue(ExternalSource.PatternTriggerIn1)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual ExternalSource ExternalSource
        {
            get
            {
                // Unknown replies read as Pattern Trigger In1.
                string s = Query(":RAD:ARB:TRIG:EXT?");
                // Short and long names are both accepted for each pattern trigger input.
                switch (s.ToUpper())
                {
                    case "EPT2":
                    case "EPTRIGGER2":
                        return ExternalSource.PatternTriggerIn2;
                    case "EPT1":
                    case "EPTRIGGER1":
                    default:
                        return ExternalSource.PatternTriggerIn1;
                }
            }
            set
            {
                string s = "EPT1";
                switch (value)
                {
                    case ExternalSource.PatternTriggerIn2: s = "EPT2"; break;
                    case ExternalSource.PatternTriggerIn1: s = "EPT1"; break;
                    default: s = "EPT1"; break;
                }
                // For PatternTriggerIn2 this sends ":RAD:ARB:TRIG:EXT EPT2".
                string scpi = ":RAD:ARB:TRIG:EXT " + s;
                Send(scpi);
            }
        }

        [Category(categoryTrig), DisplayName("External Source Polarity")]
        [Position(4)]
        [DefaultValue(Polarity.Negative)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual Polarity ExternalSourcePolarity
        {
            get
            {
                // Unknown replies read as Positive, although the property's default is Negative.
                string s = Query(":RAD:ARB:TRIG:EXT:SLOP?");
                switch (s.ToUpper())
                {
                    case "NEG":
                    case "NEGATIVE":
                        return Polarity.Negative;
                    case "POS":
                    case "POSITIVE":
                    default:
                        return Polarity.Positive;
                }
            }
            set
            {
                string s = "POS";
                switch (value)
                {
                    case Polarity.Negative: s = "NEG"; break;
                    case Polarity.Positive: s = "POS"; break;
                    default: s = "POS"; break;
                }
                // For Negative the command is ":RAD:ARB:TRIG:EXT:SLOP NEG".
                string scpi = ":RAD:ARB:TRIG:EXT:SLOP " + s;
                Send(scpi);
            }
        }

        [Category(categoryTrig), DisplayName("External Delay")]
        [Position(5)]
        [DefaultValue(false)]
        [Description("")]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        public virtual bool ExternalDelayEnabled
        {
            get
            {
                string s = Query(":RAD:ARB:TRIG:EXT:DEL:STAT?");
                // Raw text compared with "1", as for the other on/off states read with Query.
                return s == "1";
            }
            set
            {
                string s = value ? "ON" : "OFF";
                // Written as ON or OFF text, while the getter expects the reply "1" for on.
                Send(":RAD:ARB:TRIG:EXT:DEL:STAT " + s);
            }
        }

        /// <summary>
        /// Held in seconds; the default 1.0e-3 is 1 ms.
        /// </summary>
        [Category(categoryTrig), DisplayName("External Delay Time")]
        [Position(6)]
        [DefaultValue(1.0e-3)]
        [Description("")]
        [TypeConverter(typeof(SGShortTimeConverter))]
        [NumValue(1.0e-3, 40.0, 1.0e-8, 1.0e-9, 2)]
        public virtual double ExternalDelayTime
        {
            get
            {
                return QueryNumber(":RAD:ARB:TRIG:EXT:DEL?");
            }
            set
            {
                // Sent whether or not ExternalDelayEnabled is on.
                SendNumber(":RAD:ARB:TRIG:EXT:DEL", value);
            }
        }

        [Category(categoryTrig), DisplayName("Continuous")]
        [Position(7)]
        [DefaultValue(Continuous.FreeRun)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual Continuous Continuous
        {
            get
            {
                string s = Query(":RAD:ARB:TRIG:TYPE:CONT?");
                // Short and long reply forms are accepted; FREE and anything unknown read as
                // FreeRun.
                switch (s.ToUpper())
                {
                    case "TRIG":
                    case "TRIGGER":
                        return Continuous.TriggerAndRun;
                    case "RES":
                    case "RESET":
                        return Continuous.ResetAndRun;
                    case "FREE":
                    default:
                        return Continuous.FreeRun;
                }
            }
            set
            {
                string s = "FREE";
                switch (value)
                {
                    case Continuous.TriggerAndRun: s = "TRIG"; break;
                    case Continuous.ResetAndRun: s = "RES"; break;
                    case Continuous.FreeRun: s = "FREE"; break;
                    default: s = "FREE"; break;
                }
                // For ResetAndRun this sends ":RAD:ARB:TRIG:TYPE:CONT RES".
                Send(":RAD:ARB:TRIG:TYPE:CONT " + s);
            }
        }

        [Category(categoryTrig), DisplayName("Single")]
        [Position(8)]
        [DefaultValue(SingleTrigger.BufferedTrigger)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual SingleTrigger SingleTrigger
        {
            get
            {
                // Maps the retrigger reply: OFF is NoRetrigger, IMM is RestartOnTrigger, and ON or
                // anything unknown is BufferedTrigger.
                string s = Query(":RAD:ARB:RETR?");
                switch (s.ToUpper())
                {
                    case "OFF": return SingleTrigger.NoRetrigger;
                    case "IMMEDIATE":
                    case "IMM":
                        return SingleTrigger.RestartOnTrigger;
                    case "ON":
                    default: return SingleTrigger.BufferedTrigger;
                }
            }
            set
            {
                string s = "ON";
                switch (value)
                {
                    case SingleTrigger.NoRetrigger: s = "OFF"; break;
                    case SingleTrigger.RestartOnTrigger: s = "IMM"; break;
                    case SingleTrigger.BufferedTrigger: s = "ON"; break;
                    default: s = "ON"; break;
                }
                // For RestartOnTrigger the command ends in IMM, the short form the getter also
                // accepts.
                Send(":RAD:ARB:RETR " + s);
            }
        }


        [Category(categoryTrig), DisplayName("Segment Advance")]
        [Position(9)]
        [DefaultValue(SegmentAdvance.Continuous)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual SegmentAdvance SegmentAdvance
        {
            get
            {
                string s = Query(":RAD:ARB:TRIG:TYPE:SADV?");
                // Only SING or SINGLE reads as Single; every other reply reads as Continuous.
                switch (s.ToUpper())
                {
                    case "SING":
                    case "SINGLE":
                        return SegmentAdvance.Single;
                    case "CONT":
                    case "CONTINUOUS":
                    default:
                        return SegmentAdvance.Continuous;
                }
            }
            set
            {
                string s = "CONT";
                switch (value)
                {
                    case SegmentAdvance.Single: s = "SING"; break;
                    case SegmentAdvance.Continuous: s = "CONT"; break;
                    default: s = "CONT"; break;
                }
                // For Single this sends ":RAD:ARB:TRIG:TYPE:SADV SING".
                Send(":RAD:ARB:TRIG:TYPE:SADV " + s);
            }
        }

        [Category(categoryTrig), DisplayName("Gate")]
        [Position(10)]
        [DefaultValue(Gated.ActiveHigh)]
        [Description("")]
        [TypeConverter(typeof(EnumDescConverter))]
        public virtual Gated Gated
        {
            get
            {
                string s = Query(":RAD:ARB:TRIG:TYPE:GATE:ACT?");
                // Starts as ActiveHigh, so any reply other than LOW reads as ActiveHigh.
                Gated result = Gated.ActiveHigh;
                switch (s.ToUpper())
                {
                    case "LOW":
                        result = Gated.ActiveLow;
                        break;
                    case "HIGH":
                        result = Gated.ActiveHigh;
                        break;
                }
                return result;
            }
            set
            {
                string s = "HIGH";
                switch (value)
                {
                    case Gated.ActiveLow: s = "LOW"; break;
                    case Gated.ActiveHigh: s = "HIGH"; break;
                    default: s = "HIGH"; break;
                }
                // For ActiveLow this sends ":RAD:ARB:TRIG:TYPE:GATE:ACT LOW".
                Send(":RAD:ARB:TRIG:TYPE:GATE:ACT " + s);
            }
        }
        #endregion



        #region noise

        [Category(categoryNoise), DisplayName("Realtime Noise")]
        [Position(1)]
        [DefaultValue(false)]
        [Description("")]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        public virtual bool RealtimeNoiseEnabled
        {
            get
            {
                string s = Query(":RAD:ARB:NOIS?");
                // Raw text compared with "1", so any other reply reads as off.
                return s == "1";
            }
            set
            {
                // Written as ON or OFF text.
                Send(":RAD:ARB:NOIS " + (value ? "ON" : "OFF"));
            }
        }

        [Category(categoryNoise), DisplayName("Carrier to Noise Ratio")]
        [Position(2)]
        [DefaultValue(0.0)]
        [Description("")]
        [NumValue(0, 100.00, -100.00, 0.01, 2)]
        [TypeConverter(typeof(DBConverter))]
        public virtual double CarrierToNoiseRatio
        {
            get
            {
                // A dB value, sent back without a range check.
                double result = QueryNumber(":RAD:ARB:NOIS:CN?");
                return result;
            }
            set
            {
                SendNumber(":RAD:ARB:NOIS:CN", value);
            }
        }

        [Category(categoryNoise), DisplayName("Carrier Bandwidth")]
        [Position(3)]
        [DefaultValue(1.0)]
        [Description("")]
        [NumValue(1.0, 80e6, 1.0, 1.0, 1)]
        [TypeConverter(typeof(SGFrequencyConverter))]
        public virtual double CarrierBandwidth
        {
            get
            {
                // Held in Hz, shown through SGFrequencyConverter like Frequency.
                double result = QueryNumber(":RAD:ARB:NOIS:CBW?");
                return result;
            }
            set
            {
                SendNumber(":RAD:ARB:NOIS:CBW", value);
            }
        }

        [Category(categoryNoise), DisplayName("Noise Band Factor")]
        [Position(4)]
        [DefaultValue(1.0)]
        [Description("")]
        [NumValue(1, 2, 1, 1, 0)]
        public virtual double NoiseBandFactor
        {
            get
            {
                // The band factor applies only when the model is not N5182A. N5182A reports 1 and
                // ignores writes.
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    double result = QueryNumber(":RAD:ARB:NOIS:BFAC?");
                    return result;
                }
                else
                    return 1;
            }
            set
            {
                if (this.InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    SendNumber(":RAD:ARB:NOIS:BFAC", value);
                }
            }
        }

        [Category(categoryNoise), DisplayName("Noise Bandwidth")]
        [Position(5)]
        [DefaultValue(1.0)]
        [Description("")]
        [NumValue(1.0, 100e6, 1.0, 1.0, 1)]
        [TypeConverter(typeof(SGFrequencyConverter))]
        public virtual double NoiseBandwidth
        {
            get
            {
                // The opposite gating to the band factor: noise bandwidth is used only on N5182A,
                // and other models report 1.0 and ignore writes.
                if (this.InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    double result = QueryNumber(":RAD:ARB:NOIS:BAND?");
                    return result;
                }
                else
                    return 1.0;
            }
            set
            {
                if (this.InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    SendNumber(":RAD:ARB:NOIS:BAND", value);
                }
            }
        }


        #endregion


        /// <summary>
        /// The address string is handed unchanged to ScpiInstrument; the helpers at the end test
        /// Address for null or empty before sending anything.
        /// </summary>
        public SignalGenerator(string address)
            : base(address)
        {

        }

        /// <summary>
        /// Takes a GPIB board number and an address on that board instead of an address string;
        /// both go to the base constructor.
        /// </summary>
        public SignalGenerator(int gpibBoardNumber, int gpibAddress)
            : base(gpibBoardNumber, gpibAddress)
        {

        }

        /// <summary>
        /// Targets the currently selected ARB waveform. Throws InvalidOperationException when none
        /// is selected, that is when the selected name is empty.
        /// </summary>
        public virtual void DownloadMarker(byte[] markerBytes)
        {
            // Checked before any instrument traffic, so a null array fails without a query.
            if (markerBytes == null)
                throw new ArgumentNullException("markerBytes");

            // Returns an empty string when nothing is selected, which the test below turns into
            // InvalidOperationException.
            string name = QuerySelectedFileName();
            if (name != null && name != String.Empty)
            {
                DownloadMarker(name, markerBytes);
            }
            else
            {
                throw new InvalidOperationException("waveform not selected");
            }
        }

        /// <summary>
        /// Writes the marker file that pairs with the named waveform. The byte array is trimmed or
        /// zero-padded to exactly one byte per waveform point.
        /// </summary>
        public virtual void DownloadMarker(string waveformName, byte[] markerBytes)
        {
            // Arguments are checked in this order, so a call with both arguments null reports
            // markerBytes.
            if (markerBytes == null)
                throw new ArgumentNullException("markerBytes");

            if (waveformName == null)
                throw new ArgumentNullException("waveformName");
            if (waveformName.Equals(String.Empty))
                throw new System.ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");


            // The point count is read from the instrument catalog, so the waveform must already be
            // in memory, otherwise this throws.
            int wfmPoints = QueryWaveformPoints(waveformName);
            // When the lengths already match neither branch runs and the array is sent as is.
            if (wfmPoints < markerBytes.Length)
            {
                // Example: a waveform of 1000 points with 1200 marker bytes keeps the first 1000
                // bytes, while 800 marker bytes gets 200 zero bytes appended.
                markerBytes = Function.SubArray(markerBytes, 0, wfmPoints);
            }
            else if (wfmPoints > markerBytes.Length)
            {
                // The appended array is zero-filled, so each padded point gets a zero marker byte.
                markerBytes = Function.Combine(markerBytes, new byte[wfmPoints - markerBytes.Length]);
            }

            // The block write uses the session directly rather than Send, so it is connected here
            // and closed afterwards.
            session.Connect();
            // A connection that Connect could not open is reported through IsConnected as
            // InstrumentNotConnectedException before any data is written.
            if (!session.IsConnected)
                throw new InstrumentNotConnectedException("Instrument not connected");

            // The marker file shares the waveform's name, under the mkr1 prefix instead of wfm1.
            string tx = ":mem:data '" + String.Format("mkr1:{0}", waveformName) + "', ";
            // Example: for waveform "test" the header is ":mem:data 'mkr1:test', " followed by the
            // marker bytes in WriteBlock's block form.
            session.WriteBlock(tx, markerBytes);

            // The session is not closed if WriteBlock throws.
            session.Close();

        }

        public virtual void DownloadMarkerBits(params byte[][] markerBits)
        {
            // A nameless call only works after a waveform has been selected, for example one
            // downloaded with select set to true.
            if (markerBits == null)
                throw new ArgumentNullException("markerBits");
            string name = QuerySelectedFileName();
            if (name != null && name != String.Empty)
            {
                // Hands the selected name to the named overload, which does all further
                // validation.
                DownloadMarkerBits(name, markerBits);
            }
            else
            {
                throw new System.InvalidOperationException("waveform not selected");
            }
        }

        /// <summary>
        /// Each element holds the bits for one marker. At least one element must be non-null, and
        /// null elements are allowed alongside it.
        /// </summary>
        public virtual void DownloadMarkerBits(string waveformName, params byte[][] markerBits)
        {
            if (markerBits == null)
                throw new ArgumentNullException("markerBits");
            // An empty array is rejected separately from one whose elements are all null; both
            // throw ArgumentOutOfRangeException.
            if (markerBits.Length == 0)
                throw new ArgumentOutOfRangeException("markerBits");

            // Example: { null, bits } passes this check, while { null, null } throws.
            bool hasAnyNonNullMarker = false;
            for (int i = 0; i < markerBits.Length; i++)
            {
                if (markerBits[i] != null)
                {
                    hasAnyNonNullMarker = true;
                    break;
                }
            }
            if (!hasAnyNonNullMarker)
            {
                throw new ArgumentOutOfRangeException("markerBits");
            }

            // The name is validated after the marker arrays, so bad marker input is reported
            // first.
            if (waveformName == null)
                throw new ArgumentNullException("waveformName");
            if (waveformName.Equals(String.Empty))
                throw new System.ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");

            // The separate per-marker arrays are merged into one byte per point before the
            // download.
            byte[] markers = Function.GetMarker(markerBits);
            // The merged bytes then go through the same fitting to the waveform's point count as
            // any other DownloadMarker call.
            DownloadMarker(waveformName, markers);
        }


        //useful function for poreprocessing markerbytes
        public virtual int QueryWaveformPoints(string waveformName)
        {
            // Lists the wfm1 catalog and finds the entry for this name. The name is inserted into
            // the pattern unescaped, so regex characters in it change the match.
            string reply = Query(":MMEMory:CATalog? 'wfm1'");

            // The leading escaped quote anchors the name to the start of a catalog entry, so
            // looking up "b" does not match an entry for "ab"; IgnoreCase lets an upper-case type
            // such as WFM1 match.
            Regex catalogRegex = new System.Text.RegularExpressions.Regex(@"\""" + waveformName + @",wfm1,(?<number>\d+)\""",
                                                                RegexOptions.IgnoreCase);
            // Value is the empty string when nothing matched, which the check below catches.
            string numStr = catalogRegex.Match(reply).Groups["number"].Value;
            if (numStr == null || numStr.Equals(String.Empty))
                throw new InvalidOperationException(waveformName + " not found in instrument memory");

            // Shifting right by 2 divides by 4, the bytes per sample used by Download, so a size
            // of 4000 gives 1000 points and 4002 also gives 1000, since the remainder is dropped.
            // int.Parse throws OverflowException for a size beyond int.MaxValue.
            int wfmPoints = int.Parse(numStr) >> 2;
            return wfmPoints;
        }

        /// <summary>
        /// query the currently selected file name
        /// </summary>
        /// <returns></returns>
        public virtual string QuerySelectedFileName()
        {
            // The reply is expected to carry the selected file in quotes with a wfm1 prefix.
            string s1 = Query(":RADio:ARB:WAVeform?");
            // Example: a reply of WFM1:test enclosed in double quotes yields test; the capture
            // stops at the next quote and IgnoreCase lets the upper-case prefix match.
            Regex catalogRegex = new System.Text.RegularExpressions.Regex(@"""wfm1:(?<name>[^""]+)", RegexOptions.IgnoreCase);
            // Returns an empty string, not null, when no waveform is selected or the reply does
            // not match.
            string currentWaveform = catalogRegex.Match(s1).Groups["name"].Value;
            return currentWaveform;
        }

        /// <summary>
        /// Download given latest normalized complex waveform, and set the waveform name selected
        /// </summary>
        /// <param name="waveformName">waveform name</param>
        /// <param name="waveform">latest normalized complex waveform</param>
        public virtual void Download(string waveformName, Complex[] waveform)
        {
            // Selects the waveform after writing it, so nameless marker downloads act on it next.
            Download(waveformName, waveform, true);
        }

        /// <summary>
        /// With select false the waveform is written but the current selection is kept, so nameless
        /// marker downloads still target the previously selected file.
        /// </summary>
        public virtual void Download(string waveformName, Complex[] waveform, bool select)
        {
            if (waveform == null)
                throw new ArgumentNullException("waveform");

            // Scales by the inverse of the peak returned by FindMax. A peak of 2.0 makes the scale
            // 0.5.
            double normalizationFactor = Instrument.FindMax(waveform);

            // 4 bytes per complex sample, so 100 samples produce 400 bytes.
            byte[] waveBytes = new byte[waveform.Length << 2];

            // Packs all samples into waveBytes using the reciprocal of the peak as the scale
            // factor.
            Function.ComplexToEsgWave(waveform, 0, waveBytes, 0, waveform.Length, 1 / normalizationFactor);

            // The byte overload enforces its 240-byte minimum, so a complex waveform needs at
            // least 60 samples.
            Download(waveformName, waveBytes, select); // download and select as desired
        }

        /// <summary>
        /// Download base waveBytes and select it programmatically
        /// Download does NOT filter out marker information. It assumes waveBytes are pure I/Q waveforms
        /// Actual waveform download is done by:
        /// 1. open session
        /// 2. :mem:data 'wfm1:default.arbname', waveBytes
        /// 3. close session
        /// 
        /// </summary>
        /// <param name="waveformName"></param>
        /// <param name="waveBytes"></param>
        public virtual void Download(string waveformName, byte[] waveBytes)
        {
            // The bytes must already be in the packed 4-bytes-per-sample form that the complex
            // overload produces.
            Download(waveformName, waveBytes, true);
        }

        public virtual void Download(string waveformName, byte[] waveBytes, bool select)
        {
            // Checked in the order bytes, length, name, so a short array with a null name reports
            // the length.
            if (waveBytes == null)
                throw new ArgumentNullException("waveBytes");
            // At 4 bytes per sample, 240 bytes is the 60-sample minimum given in the message.
            if (waveBytes.Length < 240)
                throw new ArgumentOutOfRangeException("waveBytes", "The waveform must have a mininum of 60 samples");
            if (waveformName == null)
                throw new ArgumentNullException("waveformName");
            if (waveformName.Equals(String.Empty))
                throw new System.ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");

            // Connect, block write, close. The selection is sent afterwards, after the session has
            // been closed.
            session.Connect();
            if (!session.IsConnected)
                throw new InstrumentNotConnectedException("Instrument not connected");

            // Example: for "test" the header is ":mem:data 'wfm1:test', ", followed by the bytes
            // in WriteBlock's block form.
            string tx = ":mem:data '" + String.Format("wfm1:{0}", waveformName) + "', ";
            session.WriteBlock(tx, waveBytes);

            session.Close();
            // For "test" the selection command is ":RAD:ARB:WAV 'WFM1:test'", with the prefix in
            // upper case.
            if (select)
            {
                // Selecting makes the new waveform the one that later marker downloads and
                // QuerySelectedFileName act on.
                Send(":RAD:ARB:WAV 'WFM1:" + waveformName + "'");
            }
        }

        /// <summary>
        /// Appends to an existing waveform file. Unlike Download, there is no minimum length check
        /// and the waveform is never selected.
        /// </summary>
        public virtual void DownloadAppend(string waveformName, byte[] waveBytes)
        {
            // Example: for "test" the header becomes ":mem:data:app 'wfm1:test', ".
            if (waveBytes == null)
                throw new ArgumentNullException("waveBytes");
            if (waveformName == null)
                throw new ArgumentNullException("waveformName");
            if (waveformName.Equals(String.Empty))
                throw new System.ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");

            session.Connect();
            // Same connection check as Download, raised before any bytes are written.
            if (!session.IsConnected)
                throw new InstrumentNotConnectedException("Instrument not connected");

            string tx = ":mem:data:app '" + String.Format("wfm1:{0}", waveformName) + "', ";
            session.WriteBlock(tx, waveBytes);

            // As in the other block writes, the session stays open if WriteBlock throws.
            session.Close();
        }

        /// <summary>
        /// Supplies the option list that IsOptionInstalled splits on commas, so the VCO clock
        /// properties depend on this reply's format.
        /// </summary>
        public override string GetOptions()
        {
            return Query(":DIAG:INFO:OPT?");
        }

        #region helpers

        public virtual void Preset()
        {
            // Skipped without error when no address is set. Each of these helpers then waits on
            // *OPC? so it returns only after the instrument finishes.
            if (this.Address != null && this.Address != String.Empty)
            {
                // Since no values are cached, every property read after a preset returns the
                // instrument's preset state.
                Send(":SYSTEM:PRESET");
                // The query waits for the reply to *OPC?, so the next command is not sent while
                // the preset is still running.
                Query("*OPC?");
            }
        }

        public virtual void Local()
        {
            if (this.Address != null && this.Address != String.Empty)
            {
                // Sent without the leading colon that the other helpers use.
                Send("SYSTEM:COMM:GTL");
                Query("*OPC?");
            }
        }

        public virtual void DoPowerSearchOnce()
        {
            if (this.Address != null && this.Address != String.Empty)
            {
                // The search follows the PowerSearchReference and RFDuringPowerSearch settings
                // described in the ALC group.
                Send(":POWer:ALC:SEARch ONCE");
                Query("*OPC?");
            }
        }

        public virtual void ExecuteDCCalibration()
        {
            if (this.Address != null && this.Address != String.Empty)
            {
                Send(":CAL:IQ:DC");
                Query("*OPC?");
            }
        }

        #endregion
    }

    #endregion



}
