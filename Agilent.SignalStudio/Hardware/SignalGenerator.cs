/*
 * Exposes a SCPI signal generator as a set of editable properties, grouped and ordered for a
 * property grid, plus methods for downloading waveforms and markers and for driving real-time
 * filter settings. No state is cached on the client side. Each getter sends a query and maps the
 * reply text or number to a value, and each setter builds a command string. Many members branch on
 * the model, which is read through *IDN? every time it is needed, so one property access can cost
 * several instrument round trips. The download methods validate their arguments, open the session,
 * write a binary block under a wfm1: or mkr1: name and close the session. Selecting a waveform and
 * writing its RMS header must follow the data write.
 */
namespace Agilent.SignalStudio.Hardware
{
    using System;
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using System.Xml.Serialization;
    using System.IO;

    using Agilent.BasebandStudio.Framework;
    using Agilent.SignalStudio.Hardware.Implementation;
    using Agilent.SignalStudio.PropertySupport;
    using DisplayNameAttribute = Agilent.SignalStudio.PropertySupport.DisplayNameAttribute;

    /// <summary>
    /// Class to control signal generator.
    /// </summary>
    public class SignalGenerator : ScpiInstrument
    {
        /// <summary>
        /// The numeric prefixes fix the category order when categories are sorted by name. For
        /// example, "2. Basic" sorts ahead of "3. I/Q" and "8. Real-time Noise Setup" comes last.
        /// </summary>
        const string categoryConfig = "1. Configuration";
        const string categoryBasic = "2. Basic";
        const string categoryIQ = "3. I/Q";
        const string categoryAlc = "4. ALC";
        const string categoryArb = "5. Dual ARB";
        const string categoryMarker = "6. Dual ARB Marker Utilities";
        const string categoryTrig = "7. Dual ARB Trigger";
        const string categoryNoise = "8. Real-time Noise Setup";

        #region Configuration

        /// <summary>
        /// DefaultValue E4438C is only the editor's default. The getter reports whatever the
        /// instrument answers. RefreshProperties.All makes a property grid re-read every property
        /// after a change, and each of those reads is a fresh query.
        /// </summary>
        [SRDescription("SignalGeneratorInstrumentModelNumberDescr")]
        [RefreshProperties(RefreshProperties.All)]
        [Category(categoryConfig)]
        [DisplayName("Instrument Model Number")]
        [DefaultValue(InstrumentModelNumber.E4438C)]
        public virtual InstrumentModelNumber InstrumentModelNumber
        {
            get
            {
                // The model is fetched on every read. The many properties that branch on the model
                // therefore cost an extra instrument query each.
                string instrumentModel = GetModel();

                // For a reply of "X,E4438C,Y,C.05.24", GetModel returns "E4438C" and this call
                // maps it to InstrumentModelNumber.E4438C. A reply with a single field gives an
                // empty model string, which ends as NA.
                return GetInstrumentType(instrumentModel);
            }

            // The setter is empty because the model is read from the instrument and cannot be
            // changed.
            set
            {
            }
        }
        /// <summary>
        /// Maps model text to the enum without talking to the instrument. Static and internal, so
        /// it can be called on any model string without an instance.
        /// </summary>
        internal static InstrumentModelNumber GetInstrumentType(string model)
        {
            // modelType stays null unless Enum.Parse succeeds, and that null is what selects NA
            // below.
            Object modelType = null;

            // The N5162A is handled as an N5182A, so every model-specific branch below treats the
            // two the same way.
            if (model == "N5162A")
            {
                // The comparison above is exact and case-sensitive, unlike the parse below.
                // "n5162a" therefore skips this branch and is left to Enum.Parse.
                return InstrumentModelNumber.N5182A;
            }

            // Any model string that does not parse to the enum, including an empty one, falls
            // through to NA rather than throwing.
            try
            {
                // With ignoreCase set to true, "e4438c" parses to E4438C. A null or empty model
                // makes Enum.Parse throw, and the empty catch swallows that.
                modelType = Enum.Parse(typeof(InstrumentModelNumber), model, true);
            }
            catch
            {
            }

            if (modelType == null)
            {
                return InstrumentModelNumber.NA;
            }
            else
            {
                // The boxed value from Enum.Parse is unboxed back to the enum here.
                return (InstrumentModelNumber)modelType;
            }
        }

        #endregion

        #region Basic

        /// <summary>
        /// Frequency in hertz is passed straight to the instrument. The setter applies no range
        /// check of its own, and every read is a new query.
        /// </summary>
        [TypeConverter(typeof(SGFrequencyConverter))]
        [SRDescription("SignalGeneratorFrequencyDescr")]
        [DefaultValue(6e9)]
        [Position(1)]
        [NumValue(6000000000, 6000000000, 100000, 0.01, 2)]
        [Category(categoryBasic)]
        public virtual double Frequency
        {
            get
            {
                // Parsing of the numeric reply is left to QueryNumber, so this property adds no
                // conversion of its own.
                return QueryNumber("Freq?");
            }

            set
            {
                SendNumber("Freq", value);
            }
        }

        [TypeConverter(typeof(DBmConverter))]
        [SRDescription("SignalGeneratorAmplitudeDescr")]
        [DefaultValue((double)-30)]
        [Position(2)]
        [NumValue(-30, 35, -136, 0.01, 2)]
        [Category(categoryBasic)]
        public virtual double Amplitude
        {
            get
            {
                // The power value is read and written as-is, in the units DBmConverter edits. No
                // scaling happens in this property.
                return QueryNumber(":pow?");
            }

            set
            {
                SendNumber(":pow", value);
            }
        }

        /// <summary>
        /// Shares Position 2 with Amplitude, so the two have the same ordering key within the Basic
        /// category.
        /// </summary>
        [SRDescription("Baseband Channel Assignment")]
        [DefaultValue(1)]
        [Position(2)]
        [NumValue(1, 4, 1, 1, 0)]
        [Category(categoryBasic)]
        [DisplayName("Baseband Channel Assignment")]
        public virtual int BasebandChannelAssignment
        {
            get
            {
                // This is fixed at 1 and is never sent to the instrument.
                return 1;
            }
            set
            {
            }
        }

        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [SRDescription("SignalGeneratorRFOutputEnabledDescr")]
        [DefaultValue(true)]
        [Position(3)]
        [Category(categoryBasic)]
        [DisplayName("RF Output")]
        public virtual bool RFOutputEnabled
        {
            get
            {
                // The reply is compared exactly with 1. A reply of 0, or any reply QueryNumber
                // turns into another number, reads as off.
                return QueryNumber(":OUTP?") == 1;
            }

            set
            {
                // The flag is written as 1 or 0, the same numeric form the getter compares
                // against.
                SendNumber(":OUTP", value ? 1 : 0);
            }
        }

        #endregion

        #region I/Q

        /// <summary>
        /// RefreshProperties.All asks a property grid to re-read the other properties after this
        /// one changes. Each of those reads goes back to the instrument.
        /// </summary>
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [SRDescription("SignalGeneratorIQAdjustmentsEnabledDescr")]
        [DefaultValue(false)]
        [DisplayName("I/Q Adjustments")]
        [Position(1)]
        [RefreshProperties(RefreshProperties.All)]
        [Category(categoryIQ)]
        public virtual bool IQAdjustmentsEnabled
        {
            get
            {
                // Only a numeric reply of exactly 1 reads as enabled. The setter writes 1 or 0.
                return QueryNumber(":sour:dm:iqad:stat?") == 1;
            }

            set
            {
                SendNumber(":sour:dm:iqad:stat", value ? 1 : 0);
            }
        }


        /// <summary>
        /// The offset is passed through unchanged. Any percent display handling belongs to
        /// PercentConverter, not to this property.
        /// </summary>
        [TypeConverter(typeof(PercentConverter))]
        [SRDescription("SignalGeneratorIOffsetDescr")]
        [DefaultValue((double)0)]
        [DisplayName("I Offset")]
        [Position(2)]
        [NumValue(0, 50, -50, 0.025, 3)]
        [Category(categoryIQ)]
       
        public virtual double IOffset
        {
            get
            {
                return QueryNumber("SOUR:DM:IQAD:IOFFset?");
            }

            set
			{
				SendNumber("SOUR:DM:IQAD:IOFFset", value);
			}
        }

        [TypeConverter(typeof(PercentConverter))]
        [SRDescription("SignalGeneratorQOffsetDescr")]
        [DefaultValue((double)0)]
        [DisplayName("Q Offset")]
        [Position(3)]
        [NumValue(0, 50, -50, 0.025, 3)]
        [Category(categoryIQ)]
        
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
        /// A private converter that changes nothing but the precision of the inherited numeric
        /// control, setting it to 3. Within the code shown, IQGainBalance is its only user.
        /// </summary>
        private class IQGainBalanceConverter : DBConverter
        {
            public IQGainBalanceConverter()
            {
                numeric.Precision = 3;
            }
        }

        [SRDescription("SignalGeneratorIQGainBalanceDescr")]
        [DefaultValue((double)0)]
        [DisplayName("I/Q Gain Balance")]
        [Position(4)]
        [TypeConverter(typeof(IQGainBalanceConverter))]
        [NumValue(0, 4, -4, 0.01, 2)]
        [Category(categoryIQ)]
       
        public virtual double IQGainBalance
        {
            get
            {
                // The gain balance value goes to and from the instrument unscaled. Only its
                // display precision differs from a plain DBConverter.
                return QueryNumber("SOUR:DM:IQAD:GAIN?");
            }

            set
            {
                SendNumber("SOUR:DM:IQAD:GAIN", value);
            }
        }

        [TypeConverter(typeof(DegreeConverter))]
        [SRDescription("SignalGeneratorQuadratureAngleAdjustmentDescr")]
        [DefaultValue((double)0)]
        [DisplayName("Quadrature Angle Adjustment")]
        [Position(5)]
        [NumValue(0, 10, -10, 0.01, 2)]
        [Category(categoryIQ)]       

        public virtual double QuadratureAngleAdjustment
        {
            get
            {
                // The quadrature angle is exchanged as a raw number. The setter applies no limit
                // of its own.
                return QueryNumber("SOUR:DM:IQAD:QSKew?");
            }

            set
            {
                SendNumber("SOUR:DM:IQAD:QSKew", value);
            }
        }

        [SRDescription("SignalGeneratorIQTimingSkewPathDescr")]
        [DefaultValue(IQTimingSkewPath.RF)]
        [DisplayName("I/Q Timing Skew Path")]
        [Position(6)]
        [Category(categoryIQ)]
        
        public virtual IQTimingSkewPath IQTimingSkewPath
        {
            get
            {
                // The N5182A has no skew-path command, so RF is reported and writes are dropped.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // The reply text goes straight to Enum.Parse with ignoreCase, so "bb" and "BB"
                    // both give BB.
                    string res = Query("SOUR:DM:IQAD:SKEW:PATH?");

                    // Enum.Parse throws if the instrument returns a token other than RF or BB.
                    return (IQTimingSkewPath)Enum.Parse(typeof(IQTimingSkewPath), res, true);
                }
                else
                {
                    return IQTimingSkewPath.RF;
                }
            }

            set
            {
                // The model is read again in the setter, so a write costs an *IDN? query before
                // the path command is sent.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string v;
                    // An undefined enum value falls to the default branch and sends RF, the same
                    // as IQTimingSkewPath.RF.
                    switch (value)
                    {
                        case IQTimingSkewPath.BB:
                            v = "BB";
                            break;
                        case IQTimingSkewPath.RF:
                        default:
                            v = "RF";
                            break;
                    }

                    Send("SOUR:DM:IQAD:SKEW:PATH " + v);
                }
            }
        }

        [SRDescription("SignalGeneratorIQCorrectionOptimizedPathDescr")]
        [DefaultValue(IQCorrectionOptimizedPath.RFOutput)]
        [DisplayName("I/Q Correction Optimized Path")]
        [Position(7)]
        [Category(categoryIQ)]
        
        public virtual IQCorrectionOptimizedPath IQCorrectionOptimizedPath
        {
            get
            {
                // The optimized-path command exists only on the N5182A. Other models always report
                // RFOutput.
                if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    string res = Query("SOUR:DM:CORR:OPT?");

                    // Upper-casing with the invariant culture lets "ext" match. "RFO" and every
                    // other reply, including an empty one, read as RFOutput.
                    switch (res.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "EXT":
                            return IQCorrectionOptimizedPath.ExternalIQOutput;
                        case "RFO":
                        default:
                            return IQCorrectionOptimizedPath.RFOutput;
                    }
                }
                else
                {
                    return IQCorrectionOptimizedPath.RFOutput;
                }
            }

            set
            {
                // This branch is the reverse of the skew-path property: only the N5182A receives
                // the command, and other models drop the write.
                if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    string cmd = "SOUR:DM:CORR:OPT ";

                    string v = "RF";
                    switch (value)
                    {
                        case IQCorrectionOptimizedPath.ExternalIQOutput:
                            v = "EXT";
                            break;
                        case IQCorrectionOptimizedPath.RFOutput:
                        default:
                            v = "RFO";
                            break;
                    }

                    // For ExternalIQOutput the command becomes "SOUR:DM:CORR:OPT EXT". Every other
                    // value sends RFO.
                    cmd += v;

                    Send(cmd);
                }
            }
        }

        [TypeConverter(typeof(SGShortTimeConverter))]
        [SRDescription("SignalGeneratorIQSkewDescr")]
        [DefaultValue((double)0)]
        [DisplayName("I/Q Skew")]
        [Position(8)]
        [NumValue(0, 20e-9, -20e-9, 1e-12, 12)]
        [Category(categoryIQ)]
        
        public virtual double IQSkew
        {
            get
            {
                // The skew is exchanged in seconds. SGShortTimeConverter handles only the editing
                // and display.
                return QueryNumber("SOUR:DM:IQAD:SKEW?");
            }

            set
            {
                SendNumber("SOUR:DM:IQAD:SKEW", value);
            }
        }

        /// <summary>
        /// Delay value from -1 to 1 seconds
        /// </summary>
        [TypeConverter(typeof(SGShortTimeConverter))]
        [SRDescription("SignalGeneratorIQDelayDescr")]
        [DefaultValue((double)0)]
        [DisplayName("I/Q Delay")]
        [Position(9)]
        [NumValue((double)0, (double) 1, (double) -1, (double)1e-12, 12)]
        [Category(categoryIQ)]
        
        public virtual double IQDelay
        {
            get
            {
                // The delay is read and written as a raw number in seconds. The setter applies no
                // limit of its own.
                return QueryNumber("SOUR:DM:IQAD:DEL?");
            }

            set
            {
                SendNumber("SOUR:DM:IQAD:DEL", value);
            }
        }

        #endregion

        #region ALC

        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [SRDescription("SignalGeneratorAlcEnabledDescr")]
        [DefaultValue(true)]
        [DisplayName("ALC")]
        [Position(1)]
        [RefreshProperties(RefreshProperties.All)]
        [Category(categoryAlc)]

        public virtual bool AlcEnabled
        {
            get
            {
                // The state is read back as a number but written as ON or OFF. Only a reply of
                // exactly 1 reads as enabled.
                double d = QueryNumber(":SOUR:POWer:ALC:STATe?");
                return d == 1;
            }
            set
            {
                Send(":SOUR:POWer:ALC:STATe " + ((value) ? "ON" : "OFF"));
            }
        }

        [SRDescription("SignalGeneratorAlcLoopBandwidthDescr")]
        [DefaultValue(AlcLoopBandwidth.BwAuto)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("ALC Bandwidth")]
        [Position(2)]
        [Category(categoryAlc)]
        
        public virtual AlcLoopBandwidth AlcLoopBandwidth
        {
            get
            {
                // The AUTO flag is checked first, because in auto mode the bandwidth query does
                // not map to a manual setting.
                double auto = QueryNumber(":SOUR:POWer:ALC:BWIDth:AUTO?");
                // In auto mode this returns after a single query. The manual bandwidth query below
                // runs only when AUTO reads back as something other than 1.
                if (auto == 1)
                {
                    return AlcLoopBandwidth.BwAuto;
                }
                else
                {
                    // Manual mode - check available bandwidths and return the corresponding enum value
                    string bw = Query(":SOUR:POWer:ALC:BWIDth?");
                    // The literal AUTO check guards the double.Parse below, which would throw
                    // FormatException on that text.
                    if (bw == "AUTO")
                        return AlcLoopBandwidth.BwAuto;

                    // The reply is parsed as a number, so a sign or exponent is accepted.
                    // Any unlisted value maps to 100 kHz.
                    int value = (int)Math.Round(double.Parse(bw, NumberStyles.Float, CultureInfo.InvariantCulture));
                    // For a reply of "1.0E+03", double.Parse gives 1000.0 and rounding gives 1000,
                    // which maps to Bw1kHz. For a reply of "1.5E+03", rounding gives 1500, which
                    // matches no case and reads as Bw100kHz.
                    switch (value)
                    {
                        case 100:
                            return AlcLoopBandwidth.Bw100Hz;
                        case 1000:
                            return AlcLoopBandwidth.Bw1kHz;
                        case 10000:
                            return AlcLoopBandwidth.Bw10kHz;
                        case 200:
                            return AlcLoopBandwidth.Bw200Hz;
                        case 2000:
                            return AlcLoopBandwidth.Bw2kHz;
                        case 20000:
                            return AlcLoopBandwidth.Bw20kHz;
                        default:
                            return AlcLoopBandwidth.Bw100kHz;
                    }
                }
            }
            set
            {
                // BwAuto sends only the AUTO ON command and leaves the last manual bandwidth value
                // alone.
                if (value == AlcLoopBandwidth.BwAuto)
                {
                    Send(":SOUR:POWer:ALC:BWIDth:AUTO ON");
                }
                else
                {
                    // Auto is turned off before the manual bandwidth is sent. Otherwise the
                    // instrument would keep choosing the bandwidth itself.
                    Send(":SOUR:POWer:ALC:BWIDth:AUTO OFF");
                    int valueInHz;
                    switch (value)
                    {
                        case AlcLoopBandwidth.Bw100Hz:
                            valueInHz = 100;
                            break;
                        case AlcLoopBandwidth.Bw1kHz:
                            valueInHz = 1000;
                            break;
                        case AlcLoopBandwidth.Bw10kHz:
                            valueInHz = 10000;
                            break;

                        case AlcLoopBandwidth.Bw200Hz:
                            valueInHz = 200;
                            break;

                        case AlcLoopBandwidth.Bw2kHz:
                            valueInHz = 2000;
                            break;

                        case AlcLoopBandwidth.Bw20kHz:
                            valueInHz = 20000;
                            break;

                        default:
                            valueInHz = 100000;
                            break;
                    }

                    // The int concatenates with no decimal or group separator. For Bw20kHz the
                    // command is ":SOUR:POWer:ALC:BWIDth 20000", and Bw100kHz or any unlisted
                    // value sends 100000.
                    Send(":SOUR:POWer:ALC:BWIDth " + valueInHz);
                }
            }
        }

        [SRDescription("SignalGeneratorPowerSearchReferenceDescr")]
        [DefaultValue(PowerSearchReference.Fixed)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Power Search Reference")]
        [Position(7)]
        [Category(categoryAlc)]
        
        public virtual PowerSearchReference PowerSearchReference
        {
            get
            {
                string res = Query(":SOUR:POWer:ALC:SEARch:REFerence?");
                // Only the exact, case-sensitive text "FIX" reads as Fixed. Any other reply, such
                // as "fix" or "MOD", reads as Mod.
                return res == "FIX" ? PowerSearchReference.Fixed : PowerSearchReference.Mod;
            }

            set
            {
                // Fixed sends FIX, and every other value, including an undefined one, sends MOD.
                Send(":SOUR:POWer:ALC:SEARch:REFerence " + (value == PowerSearchReference.Fixed ? "FIX" : "MOD"));
            }
        }

        [SRDescription("SignalGeneratorRFDuringPowerSearchDescr")]
        [DefaultValue(RFDuringPowerSearch.Normal)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("RF During Power Search")]
        [Position(8)]
        [Category(categoryAlc)]
       
        public virtual RFDuringPowerSearch RFDuringPowerSearch
        {
            get
            {
                string res = Query(":SOUR:POWer:PROT?");
                // Only the exact text "1" reads as Minimum. Any other reply, including "0" or an
                // empty string, reads as Normal.
                return res == "1" ? RFDuringPowerSearch.Minimum : RFDuringPowerSearch.Normal;
            }

            set
            {
                // Minimum is written as ON and Normal as OFF, while the getter expects the reply
                // "1" for Minimum.
                Send(":SOUR:POWer:PROT " + (value == RFDuringPowerSearch.Minimum ? "ON" : "OFF"));
            }
        }

        #endregion

        #region ARB

        /// <summary>
        /// RefreshProperties.All re-reads the other ARB properties after the sample clock changes,
        /// each with its own query.
        /// </summary>
        [SRDescription("SignalGeneratorSampleClockDescr")]
        [DefaultValue(100e6)]
        [TypeConverter(typeof(SampleRateConverter))]
        [DisplayName("ARB Sample Clock")]
        [Position(1)]
        [NumValue(100e6, 100e6, 1, 1, 0)]
        [Category(categoryArb)]
        [RefreshProperties(RefreshProperties.All)]
        public virtual double SampleClock
        {
            get
            {
                // The sample rate is exchanged in hertz without conversion.
                return QueryNumber(":radio:arb:clock:srate?");
            }
            set
            {
                SendNumber(":radio:arb:clock:srate", value);
            }
        }

        [SRDescription("SignalGeneratorVcoClockDescr")]
        [DefaultValue(VcoClock.Internal)]
        [Position(2)]
        [Category(categoryArb)]
        [DisplayName("VCO Clock")]
        public virtual VcoClock VcoClock
        {
            get
            {
                // Reading or writing the VCO clock source needs option HEC. Without it the setting
                // is internal and writes are ignored.
                bool[] res = IsOptionInstalled("HEC");
                // A one-name call returns a one-element array, so res[0] is the HEC result. Each
                // read also pays for the option query and the model queries inside GetOptions.
                bool isOptHECInstalled = res[0];
                if (isOptHECInstalled)
                {
                    string s = Query(":RAD:ARB:VCO:CLOCK:SOURCE?");
                    // Any reply other than EXT or EXTERNAL, in any letter case, reads as Internal,
                    // and that includes an empty reply.
                    switch (s.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "INT":
                        case "INTERNAL":
                        default:
                            return VcoClock.Internal;
                        case "EXT":
                        case "EXTERNAL":
                            return VcoClock.External;
                    }
                }
                else
                {
                    return VcoClock.Internal;
                }
            }

            set
            {
                // The setter repeats the option check, so a write costs the same queries as a read
                // before anything is sent.
                bool[] res = IsOptionInstalled("HEC");
                bool isOptHECInstalled = res[0];
                
                if (isOptHECInstalled)
                {
                    string cmd = ":RAD:ARB:VCO:CLOCK:SOURCE ";
                    switch (value)
                    {
                        case VcoClock.Internal:
                            cmd += "INT";
                            break;
                        case VcoClock.External:
                            cmd += "EXT";
                            break;
                    }

                    Send(cmd);
                }
            }
        }

        #region Option ID check

        /// <summary>
        /// Returns one flag per requested option, in argument order. For a reply "UNT,HEC,601" and
        /// the arguments ("HEC", "UNV"), the result is [true, false]. An empty argument list still
        /// queries the instrument and returns an empty array.
        /// </summary>
        private bool[] IsOptionInstalled(params string[] option)
        {
            bool[] b = new bool[option.Length];
            // GetOptions resolves to the override in this class, so the list comes from *OPT? or
            // from :DIAG:INFO:OPT?, depending on the model.
            string s = this.GetOptions();

            // Option codes are matched exactly after splitting on commas, so spaces or case
            // differences in the reply stop a match. Unmatched names stay false.
            string[] options = s.Split(',');

            foreach (string installedOption in options)
            {
                for (int j = 0; j < option.Length; j++)
                {
                    // A name passed twice sets both of its slots, and one installed option can
                    // satisfy several requested names.
                    if (installedOption == option[j])
                    {
                        b[j] = true;
                    }
                }
            }

            return b;
        }
        #endregion

        [SRDescription("SignalGeneratorRuntimeScalingDescr")]
        [DefaultValue((double)70)]
        [TypeConverter(typeof(PercentConverter))]
        [NumValue(70, 100, 1, 1, 0)]
        [DisplayName("Waveform Runtime Scaling")]
        [Position(2)]
        [Category(categoryArb)]
       
        public virtual double RuntimeScaling
        {
            get
            {
                // Percent value exchanged unchanged. This property sends nothing else alongside
                // it.
                return QueryNumber(":RAD:ARB:RSCaling?");
            }

            set
            {
                SendNumber(":RAD:ARB:RSCaling", value);
            }
        }

        [SRDescription("SignalGeneratorIQModFilterDescr")]
        [DefaultValue(IQModFilter.Auto)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("I/Q Modulation Filter")]
        [Position(3)]
        [Category(categoryArb)]
        
        public virtual IQModFilter IQModFilter
        {
            get
            {
                // On the N5182A the getter returns Auto without any filter query, and the setter
                // sends nothing.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // When auto is on, the manual filter setting is not queried at all.
                    string res = Query(":RAD:ARB:IQ:MOD:FILTER:AUTO?");

                    if (res == "1")
                    {
                        return IQModFilter.Auto;
                    }

                    res = Query(":RAD:ARB:IQ:MOD:FILTER?");
                    // Matching compares the instrument's formatted reply text exactly. Any other
                    // text, including a different formatting of the same value, is read as
                    // Through.
                    if (res == "2.100 MHz")
                    {
                        return IQModFilter.Bw2_1MHz;
                    }

                    if (res == "40.000 MHz")
                    {
                        return IQModFilter.Bw40MHz;
                    }

                    return IQModFilter.Through;
                }
                else
                {
                    return IQModFilter.Auto;
                }
            }

            set
            {
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    if (value == IQModFilter.Auto)
                    {
                        Send(":RAD:ARB:IQ:MOD:FILTER:AUTO ON");
                    }
                    else
                    {
                        string cmd = ":RAD:ARB:IQ:MOD:FILTER ";

                        switch (value)
                        {
                            case IQModFilter.Bw2_1MHz:
                                // In the invariant culture 2.1e6 formats as "2100000", giving
                                // ":RAD:ARB:IQ:MOD:FILTER 2100000". 40e6 gives "40000000".
                                cmd += 2.1e6.ToString(CultureInfo.InvariantCulture);
                                break;
                            case IQModFilter.Bw40MHz:
                                cmd += 40e6.ToString(CultureInfo.InvariantCulture);
                                break;
                            default:
                                // Through, and any value not listed, sends the THR token.
                                cmd += "THR";
                                break;
                        }

                        // Auto mode is switched off before the explicit filter is sent, so the
                        // instrument does not override the choice.
                        Send(":RAD:ARB:IQ:MOD:FILTER:AUTO OFF");
                        Send(cmd);
                    }
                }
            }
        }

        [SRDescription("SignalGeneratorIQOutputFilterDescr")]
        [DefaultValue(IQOutputFilter.Auto)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("I/Q Output Filter")]
        [Position(4)]
        [Category(categoryArb)]
        public virtual IQOutputFilter IQOutputFilter
        {
            get
            {
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // Same pattern as IQModFilter: auto is checked first, and the manual filter
                    // query runs only when auto is not "1".
                    string res = Query(":RAD:ARB:IQ:EXT:FILTER:AUTO?");

                    if (res == "1")
                    {
                        return IQOutputFilter.Auto;
                    }

                    res = Query(":RAD:ARB:IQ:EXT:FILTER?");
                    // Only the exact reply text "40.000 MHz" reads as Bw40MHz. Every other reply
                    // reads as Through.
                    if (res == "40.000 MHz")
                    {
                        return IQOutputFilter.Bw40MHz;
                    }

                    return IQOutputFilter.Through;
                }
                else
                {
                    return IQOutputFilter.Auto;
                }
            }

            set
            {
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    // Auto is re-sent only when it is not already on.
                    string res = Query(":RAD:ARB:IQ:EXT:FILTER:AUTO?");

                    if (value == IQOutputFilter.Auto)
                    {
                        if (res != "1")
                        {
                            Send(":RAD:ARB:IQ:EXT:FILTER:AUTO ON");
                        }

                        return;
                    }

                    string cmd = ":RAD:ARB:IQ:EXT:FILTER ";
                    // Every value other than Bw40MHz, including Through and undefined values,
                    // sends THR. For Bw40MHz the command ends in "40000000".
                    if (value == IQOutputFilter.Bw40MHz)
                    {
                        cmd += 40e6.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        cmd += "THR";
                    }

                    // Auto is switched off before the filter value is written. Unlike the Auto
                    // branch, this is sent without checking the auto state already read.
                    Send(":RAD:ARB:IQ:EXT:FILTER:AUTO OFF");
                    Send(cmd);
                }
            }
        }

        [SRDescription("SignalGeneratorIQModulationAttenuationModeDescr")]
        [DefaultValue(IQModulationAttenuationMode.Auto)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Modulation Attenuation Mode")]
        [Position(5)]
        [Category(categoryArb)]
        
        public virtual IQModulationAttenuationMode IQModulationAttenuationMode
        {
            get
            {
                string res = Query(":RAD:ARB:IQ:MOD:ATT:AUTO?");

                // Only the exact text "1" reads as Auto, so any other reply reads as Manual.
                return res == "1" ? IQModulationAttenuationMode.Auto : IQModulationAttenuationMode.Manual;
            }

            set
            {
                Send(":RAD:ARB:IQ:MOD:ATT:AUTO " + ((value == IQModulationAttenuationMode.Auto) ? "ON" : "OFF"));
            }
        }

        [SRDescription("SignalGeneratorIQModulationAttenuationDescr")]
        [DefaultValue((double)6)]
        [TypeConverter(typeof(DBConverter))]
        [DisplayName("Modulation Attenuation")]
        [Position(6)]
        [NumValue((double)6, (double)40, (double)0, (double)0.01, 2)]
        [Category(categoryArb)]
        
        public virtual double IQModulationAttenuation
        {
            get
            {
                // This setter sends only the attenuation value and never touches the AUTO state.
                // That is left to IQModulationAttenuationMode.
                return QueryNumber(":RAD:ARB:IQ:MOD:ATT?");
            }

            set
            {
                SendNumber(":RAD:ARB:IQ:MOD:ATT", value);
            }
        }

        [SRDescription("SignalGeneratorHighCrestEnabledDescr")]
        [DefaultValue(false)]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("High Crest Mode")]
        [Position(7)]
        [Category(categoryArb)]
        
        public virtual bool HighCrestEnabled
        {
            get
            {
                // The N5182A reports high crest as off without a query, and its writes are
                // dropped.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string res = Query(":RAD:ARB:HCR?");

                    // Only the exact reply text "1" reads as enabled.
                    return res == "1";
                }
                else
                {
                    return false;
                }
            }

            set
            {
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    Send(":RAD:ARB:HCR " + ((value) ? "ON" : "OFF"));
                }
            }
        }

        [SRDescription("SignalGeneratorArbReferenceDescr")]
        [DefaultValue(Reference.Internal)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("ARB Reference")]
        [Position(15)]
        [Category(categoryArb)]
        [RefreshProperties(RefreshProperties.All)]
        public virtual Reference ArbReference
        {
            get
            {
                string src = Query(":RAD:ARB:REF:SOUR?");

                switch (src.ToUpper(CultureInfo.InvariantCulture))
                {
                    // The default label sits ahead of INT but still returns Internal, so any
                    // unexpected reply reads as Internal.
                    default:
                    case "INT":
                    case "INTERNAL":
                        return Reference.Internal;
                    case "EXT":
                    case "EXTERNAL":
                        return Reference.External;
                }
            }

            set
            {
                string valueStr = ":RAD:ARB:REF:SOUR ";
                // Internal sends INT and External sends EXT. The value is sent only after the
                // model check below.
                switch (value)
                {
                    case Reference.Internal:
                        valueStr += "INT";
                        break;
                    case Reference.External:
                        valueStr += "EXT";
                        break;
                }

                // The command string is built for every model but sent only to models other than
                // the N5182A.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    Send(valueStr);
                }
            }
        }

        [SRDescription("SignalGeneratorReferenceFrequencyDescr")]
        [DefaultValue(10e6)]
        [TypeConverter(typeof(SGArbReferenceFrequencyConverter))]
        [DisplayName("Reference Frequency")]
        [Position(16)]
        [NumValue(10e6, 100e6, .25e6, .1, 1)]
        [Category(categoryArb)]
        
        public virtual double ReferenceFrequency
        {
            get
            {
                // The getter reads the external reference frequency whatever the current ARB
                // reference source is.
                return QueryNumber(":RAD:ARB:REF:EXT:FREQ?");
            }

            set
            {
                // The external reference frequency is written only when the ARB reference is
                // external. Otherwise the value is dropped, which costs an extra query.
                if (ArbReference == Reference.External)
                {
                    SendNumber(":RAD:ARB:REF:EXT:FREQ", value);
                }
            }
        }

        #endregion

        #region Dual ARB Marker Utilities

        /// <summary>
        /// MarkerRouting.None and any undefined value both map to NONE. The three marker-routing
        /// setters below share this helper.
        /// </summary>
        private static string MarkerEnumToScpi(MarkerRouting m)
        {
            switch (m)
            {
                case MarkerRouting.Marker1:
                    return "M1";
                case MarkerRouting.Marker2:
                    return "M2";
                case MarkerRouting.Marker3:
                    return "M3";
                case MarkerRouting.Marker4:
                    return "M4";
                default:
                    return "NONE";
            }
        }
        /// <summary>
        /// The inverse of MarkerEnumToScpi. Upper-casing with the invariant culture makes "m2" read
        /// as Marker2, and "NONE" or any other reply reads as None, so every enum value
        /// round-trips.
        /// </summary>
        private static MarkerRouting MarkerScpiToEnum(string s)
        {
            switch (s.ToUpper(CultureInfo.InvariantCulture))
            {
                case "M1":
                    return MarkerRouting.Marker1;
                case "M2":
                    return MarkerRouting.Marker2;
                case "M3":
                    return MarkerRouting.Marker3;
                case "M4":
                    return MarkerRouting.Marker4;
                default:
                    return MarkerRouting.None;
            }
        }

        [SRDescription("SignalGeneratorMarkerRoutingPulseDescr")]
        [DefaultValue(MarkerRouting.None)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Pulse/RF Blanking")]
        [Position(8)]
        [Category(categoryMarker)]
        
        public virtual MarkerRouting MarkerRoutingPulse
        {
            get
            {
                // No model check here, unlike MarkerRoutingAlternateAmplitude, so every model
                // receives the pulse routing query and command.
                string s = Query(":RAD:ARB:MDES:PULS?");
                return MarkerScpiToEnum(s);
            }

            set
            {
                Send(":RAD:ARB:MDES:PULS " + MarkerEnumToScpi(value));
            }
        }

        [SRDescription("SignalGeneratorMarkerRoutingAlcHoldDescr")]
        [DefaultValue(MarkerRouting.None)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("ALC Hold")]
        [Position(9)]
        [Category(categoryMarker)]
        
        public virtual MarkerRouting MarkerRoutingAlcHold
        {
            get
            {
                // Like the pulse routing, this runs for every model, with the marker mapping
                // shared through the two helpers.
                string s = Query(":RAD:ARB:MDES:ALCH?");
                return MarkerScpiToEnum(s);
            }

            set
            {
                Send(":RAD:ARB:MDES:ALCH " + MarkerEnumToScpi(value));
            }
        }

        [SRDescription("SignalGeneratorMarkerRoutingAlternateAmplitudeDescr")]
        [DefaultValue(MarkerRouting.None)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Alternate Amplitude")]
        [Position(10)]
        [Category(categoryMarker)]
        
        public virtual MarkerRouting MarkerRoutingAlternateAmplitude
        {
            get
            {
                // The alternate amplitude routing is queried only on models other than the N5182A.
                // The N5182A reports None, and its writes are dropped.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    string s = Query(":RAD:ARB:MDES:AAMP?");
                    return MarkerScpiToEnum(s);
                }
                else
                {
                    return MarkerRouting.None;
                }
            }

            set
            {
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    Send(":RAD:ARB:MDES:AAMP " + MarkerEnumToScpi(value));
                }
            }
        }

        /// <summary>
        /// Undefined values fall back to POS, the same token as Positive.
        /// </summary>
        private static string PolarityEnumToScpi(Polarity m)
        {
            switch (m)
            {
                case Polarity.Positive:
                    return "POS";
                case Polarity.Negative:
                    return "NEG";
                default:
                    return "POS";
            }
        }

        /// <summary>
        /// Short and long forms are both accepted after upper-casing. Any other reply, including an
        /// empty one, reads as Positive.
        /// </summary>
        private static Polarity PolarityScpiToEnum(string s)
        {
            switch (s.ToUpper(CultureInfo.InvariantCulture))
            {
                case "POS":
                case "POSITIVE":
                default:
                    return Polarity.Positive;
                case "NEG":
                case "NEGATIVE":
                    return Polarity.Negative;
            }
        }

        /// <summary>
        /// The four marker polarity properties differ only in their MARKERn suffix and position.
        /// All of them use the two polarity helpers above.
        /// </summary>
        [SRDescription("SignalGeneratorMarker1PolarityDescr")]
        [DefaultValue(Polarity.Positive)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Marker1 Polarity")]
        [Position(11)]
        [Category(categoryMarker)]
        
        public virtual Polarity Marker1Polarity
        {
            get
            {
                string s = Query(":RAD:ARB:MPOL:MARKER1?");
                return PolarityScpiToEnum(s);
            }

            set
            {
                Send(":RAD:ARB:MPOL:MARKER1 " + PolarityEnumToScpi(value));
            }
        }

        [SRDescription("SignalGeneratorMarker2PolarityDescr")]
        [DefaultValue(Polarity.Positive)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Marker2 Polarity")]
        [Position(12)]
        [Category(categoryMarker)]
       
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

        [SRDescription("SignalGeneratorMarker3PolarityDescr")]
        [DefaultValue(Polarity.Positive)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Marker3 Polarity")]
        [Position(13)]
        [Category(categoryMarker)]
        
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

        [SRDescription("SignalGeneratorMarker4PolarityDescr")]
        [DefaultValue(Polarity.Positive)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Marker4 Polarity")]
        [Position(14)]
        [Category(categoryMarker)]
        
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

        #region Dual ARB Trigger

        [SRDescription("SignalGeneratorTriggerTypeDescr")]
        [DefaultValue(TriggerType.Continuous)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Trigger Type")]
        [Position(1)]
        [Category(categoryTrig)]
       
        public virtual TriggerType TriggerType
        {
            get
            {
                string type = Query(":RAD:ARB:TRIG:TYPE?");

                // Both short and long reply forms are matched in any case. "sadvance" reads as
                // SegmentAdvance, and an unknown reply reads as Continuous.
                switch (type.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "SING":
                    case "SINGLE": return TriggerType.Single;
                   
                    case "GATE": return TriggerType.Gated;

                    case "SADV":
                    case "SADVANCE": return TriggerType.SegmentAdvance;

                    case "CONT":
                    case "CONTINUOUS":
                    default: return TriggerType.Continuous;
                }
            }

            set
            {
                // The initial CONT value is overwritten by every branch of the switch, and
                // undefined values also end as CONT.
                string v = "CONT";
                switch (value)
                {
                    case TriggerType.Single:
                        v = "SING";
                        break;
                    case TriggerType.Gated:
                        v = "GATE";
                        break;
                    case TriggerType.SegmentAdvance:
                        v = "SADV";
                        break;
                    case TriggerType.Continuous:
                    default:
                        v = "CONT";
                        break;
                }

                // Unlike the other trigger commands, this one uses the long RADio form without a
                // leading colon.
                string cmd = "RADio:ARB:TRIG:TYPE " + v;
                Send(cmd);
            }
        }

        [SRDescription("SignalGeneratorTriggerSourceDescr")]
        [DefaultValue(TriggerSource.External)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Trigger Source")]
        [Position(2)]
        [Category(categoryTrig)]
        
        public virtual TriggerSource TriggerSource
        {
            get
            {
                string src = Query(":RAD:ARB:TRIG:SOUR?");

                switch (src.ToUpper(CultureInfo.InvariantCulture))
                {
                    // The default label shares the EXT branch, so any unrecognised reply reads as
                    // External.
                    default:
                    case "EXT": return TriggerSource.External;
                    case "BUS": return TriggerSource.Bus;
                    case "KEY": return TriggerSource.TriggerKey;
                }
            }

            set
            {
                // Bus sends BUS and TriggerKey sends KEY. External and any undefined value send
                // EXT.
                string v = "EXT";
                switch (value)
                {
                    case TriggerSource.Bus:
                        v = "BUS";
                        break;
                    case TriggerSource.TriggerKey:
                        v = "KEY";
                        break;
                    case TriggerSource.External:
                    default:
                        v = "EXT";
                        break;
                }

                string cmd = ":RAD:ARB:TRIG:SOUR " + v;
                Send(cmd);
            }
        }

        [SRDescription("SignalGeneratorExternalSourceDescr")]
        [DefaultValue(ExternalSource.PatternTriggerIn1)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("External Source")]
        [Position(3)]
        [Category(categoryTrig)]
       
        public virtual ExternalSource ExternalSource
        {
            get
            {
                string src = Query(":RAD:ARB:TRIG:EXT?");

                // Only EPT2 or EPTRIGGER2 reads as input 2. Any other reply, including an empty
                // one, reads as input 1.
                switch (src.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "EPT1":
                    case "EPTRIGGER1":
                    default:
                        return ExternalSource.PatternTriggerIn1;
                    case "EPT2":
                    case "EPTRIGGER2":
                        return ExternalSource.PatternTriggerIn2;
                }
            }

            set
            {
                string v = "EPT1";
                switch (value)
                {
                    case ExternalSource.PatternTriggerIn2:
                        v = "EPT2";
                        break;
                    case ExternalSource.PatternTriggerIn1:
                    default:
                        v = "EPT1";
                        break;
                }

                string cmd = ":RAD:ARB:TRIG:EXT " + v;
                Send(cmd);
            }
        }

        [SRDescription("SignalGeneratorExternalSourcePolarityDescr")]
        [DefaultValue(Polarity.Negative)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("External Polarity")]
        [Position(4)]
        [Category(categoryTrig)]
       
        public virtual Polarity ExternalSourcePolarity
        {
            get
            {
                string pol = Query(":RAD:ARB:TRIG:EXT:SLOP?");
                // This repeats the PolarityScpiToEnum mapping inline for the trigger slope reply:
                // only NEG or NEGATIVE read as Negative.
                switch (pol.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "POS":
                    case "POSITIVE":
                    default:
                        return Polarity.Positive;
                    case "NEG":
                    case "NEGATIVE":
                        return Polarity.Negative;
                }
            }

            set
            {
                // Negative sends NEG, and Positive or any undefined value sends POS.
                string v = "POS";
                switch (value)
                {
                    case Polarity.Negative:
                        v = "NEG";
                        break;
                    case Polarity.Positive:
                    default:
                        v = "POS";
                        break;
                }

                string cmd = ":RAD:ARB:TRIG:EXT:SLOP " + v;
                Send(cmd);
            }
        }

        [SRDescription("SignalGeneratorExternalDelayEnabledDescr")]
        [DefaultValue(false)]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("External Delay")]
        [Position(5)]
        [Category(categoryTrig)]
        
        public virtual bool ExternalDelayEnabled
        {
            get
            {
                // The state is queried before the model, so every read costs the delay query plus
                // the model query.
                string delayStat = Query(":RAD:ARB:TRIG:EXT:DEL:STAT?"); ;

                // The N5182A reports the delay state as 1 or 0, while other models report a mode
                // word where TIME means enabled.
                if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    return delayStat == "1";
                }
                else
                {
                    return delayStat == "TIME";
                }
            }

            set
            {
                 // The setter sends ON or OFF for every model, with no model check.
                 Send(":RAD:ARB:TRIG:EXT:DEL:STAT " + ((value) ? "ON" : "OFF"));
            }
        }

        private class ExternalDelayTimeConverter : SGShortTimeConverter
        {
            public ExternalDelayTimeConverter()
            {
                SGShortTimeNumericControl s = numeric as SGShortTimeNumericControl;
                if (s != null)
                {
                    // The minimum precision position is raised for the delay-time editor, and
                    // applied only when the numeric control is the short-time kind.
                    s.MinimumPreceisionPos = 8;
                }
            }
        }

        [TypeConverter(typeof(ExternalDelayTimeConverter))]
        [SRDescription("SignalGeneratorExternalDelayTimeDescr")]
        [DefaultValue(0.001)]
        [DisplayName("External Delay Time")]
        [Position(6)]
        [NumValue(0.001, 40, 10e-9, 10e-9, 2)]
        [Category(categoryTrig)]
        
        public virtual double ExternalDelayTime
        {
            get
            {
                // The delay time is exchanged in seconds. ExternalDelayTimeConverter affects only
                // how it is edited.
                return QueryNumber(":RAD:ARB:TRIG:EXT:DEL?");
            }

            set
            {
                SendNumber(":RAD:ARB:TRIG:EXT:DEL", value);
            }
        }

        [SRDescription("SignalGeneratorContinuousDescr")]
        [DefaultValue(Continuous.FreeRun)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Continuous")]
        [Position(7)]
        [Category(categoryTrig)]
       
        public virtual Continuous Continuous
        {
            get
            {
                string ctype = Query(":RAD:ARB:TRIG:TYPE:CONT?");

                // FREE, TRIG and RES are matched with their long forms in any case. An unknown
                // reply reads as FreeRun.
                switch (ctype.ToUpper(CultureInfo.InvariantCulture))
                {
                    default: 
                    case "FREE": 
                        return Continuous.FreeRun;
                    case "TRIG": 
                    case "TRIGGER": 
                        return Continuous.TriggerAndRun;
                    case "RES": 
                    case "RESET":  
                        return Continuous.ResetAndRun;
                }
            }

            set
            {
                // TriggerAndRun sends TRIG and ResetAndRun sends RES. FreeRun and undefined values
                // send FREE.
                string v = "FREE";
                switch(value)
                {
                    case Continuous.TriggerAndRun:
                        v = "TRIG";
                        break;
                    case Continuous.ResetAndRun:
                        v = "RES";
                        break;
                    case Continuous.FreeRun:
                    default:
                        v = "FREE";
                        break;
                }

                string cmd = ":RAD:ARB:TRIG:TYPE:CONT " + v;
                 Send(cmd);
             }
        }

        [SRDescription("SignalGeneratorSingleTriggerDescr")]
        [DefaultValue(SingleTrigger.BufferedTrigger)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Single")]
        [Position(8)]
        [Category(categoryTrig)]
       
        public virtual SingleTrigger SingleTrigger
        {
            get
            {
                string retrig = Query(":RAD:ARB:RETR?");

                // ON reads as BufferedTrigger, OFF as NoRetrigger and IMM or IMMEDIATE as
                // RestartOnTrigger. Anything else reads as BufferedTrigger.
                switch (retrig.ToUpper(CultureInfo.InvariantCulture))
                {
                    default:
                    case "ON": 
                        return SingleTrigger.BufferedTrigger;
                    case "OFF": 
                        return SingleTrigger.NoRetrigger;
                    case "IMMEDIATE": 
                    case "IMM":                 
                        return SingleTrigger.RestartOnTrigger;
                }
            }

            set
            {
                // The setter is the exact inverse of the getter's short forms, so each defined
                // value round-trips.
                string v = "ON";
                switch (value)
                {
                    case SingleTrigger.NoRetrigger:
                        v = "OFF";
                        break;
                    case SingleTrigger.RestartOnTrigger :
                        v = "IMM";
                        break;
                    case SingleTrigger.BufferedTrigger:
                    default:
                        v = "ON";
                        break;
                }

                string cmd = ":RAD:ARB:RETR " + v;
                Send(cmd);
            }
        }

        [SRDescription("SignalGeneratorSegmentAdvanceDescr")]
        [DefaultValue(SegmentAdvance.Continuous)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Segment Advance")]
        [Position(9)]
        [Category(categoryTrig)]
        
        public virtual SegmentAdvance SegmentAdvance
        {
            get
            {
                string sa = Query(":RAD:ARB:TRIG:TYPE:SADV?");
                // Only SING or SINGLE read as Single. Every other reply reads as Continuous.
                switch (sa.ToUpper(CultureInfo.InvariantCulture))
                {
                    default:
                    case "CONT": 
                    case "CONTINUOUS":   
                        return SegmentAdvance.Continuous;

                    case "SING":
                    case "SINGLE": 
                        return SegmentAdvance.Single;
                }
            }

            set
            {
                string v = "CONT";
                switch (value)
                {
                    case SegmentAdvance.Single:
                        v = "SING";
                        break;
                    case SegmentAdvance.Continuous:
                    default:
                        v = "CONT";
                        break;
                }

                string cmd = ":RAD:ARB:TRIG:TYPE:SADV " + v;
                Send(cmd);
            }
        }

        [SRDescription("SignalGeneratorGatedDescr")]
        [DefaultValue(Gated.ActiveHigh)]
        [TypeConverter(typeof(EnumDescConverter))]
        [DisplayName("Gated")]
        [Position(10)]
        [Category(categoryTrig)]
        public virtual Gated Gated
        {
            get
            {
                string gated = Query(":RAD:ARB:TRIG:TYPE:GATE?");

                // Only LOW reads as ActiveLow. HIGH and every other reply read as ActiveHigh.
                switch (gated.ToUpper(CultureInfo.InvariantCulture))
                {
                    default:
                    case "HIGH": 
                        return Gated.ActiveHigh;
                    case "LOW":  
                        return Gated.ActiveLow;
                }
            }

            set
            {
                // ActiveLow sends LOW, and ActiveHigh or any undefined value sends HIGH.
                string v = "HIGH";
                switch (value)
                {
                    case Gated.ActiveLow:
                        v = "LOW";
                        break;

                    case Gated.ActiveHigh:
                    default:
                        v = "HIGH";
                        break;
                }

                string cmd = ":RAD:ARB:TRIG:TYPE:GATE " + v;
                Send(cmd);
            }
        }

        #endregion

        #region Real-time Noise Setup

        [SRDescription("SignalGeneratorRealtimeNoiseEnabledDescr")]
        [DefaultValue(false)]
        [TypeConverter(typeof(BoolOnOffDescConverter))]
        [DisplayName("Real-time Noise")]
        [Position(1)]
        [Category(categoryNoise)]
        
        public virtual bool RealtimeNoiseEnabled
        {
            get
            {
                string s = Query(":RAD:ARB:NOIS?");
                // Only the exact reply text "1" reads as enabled, while the setter writes ON or
                // OFF.
                return s == "1";
            }

            set
            {
                Send(":RAD:ARB:NOIS " + ((value) ? "ON" : "OFF"));
            }
        }

        [SRDescription("SignalGeneratorCarrierToNoiseRatioDescr")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(DBConverter))]
        [DisplayName("Carrier to Noise Ratio")]
        [Position(2)]
        [NumValue(0.0, 100.0, -100, 0.01, 2)]
        [Category(categoryNoise)]
       
        public virtual double CarrierToNoiseRatio
        {
            get
            {
                // The ratio is exchanged in dB without conversion.
                return QueryNumber(":RAD:ARB:NOIS:CN?");
            }

            set
            {
                SendNumber(":RAD:ARB:NOIS:CN", value);
            }
        }

        [SRDescription("SignalGeneratorCarrierBandwidthDescr")]
        [DefaultValue(1.0)]
        [TypeConverter(typeof(SGFrequencyConverter))]
        [DisplayName("Carrier Bandwidth")]
        [Position(3)]
        [NumValue(1, 80e6, 1, 1, 1)]
        [Category(categoryNoise)]
        
        public virtual double CarrierBandwidth
        {
            get
            {
                // The carrier bandwidth is exchanged in hertz and is not tied here to
                // NoiseBandwidth or NoiseBandFactor.
                return QueryNumber(":RAD:ARB:NOIS:CBW?");
            }

            set
            {
                SendNumber(":RAD:ARB:NOIS:CBW", value);
            }
        }

        [SRDescription("SignalGeneratorNoiseBandFactorDescr")]
        [DefaultValue((double)1)]
        [TypeConverter(typeof(ClipDoubleConverter))]
        [DisplayName("Noise Bandwidth Factor")]
        [Position(4)]
        [NumValue(1, 2, 1, 1, 0)]
        [Category(categoryNoise)]
        
        public virtual double NoiseBandFactor
        {
            get
            {
                // The band-factor command is used on models other than the N5182A, and the
                // absolute noise bandwidth command only on the N5182A. Each returns 1 where it
                // does not apply.
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    return QueryNumber(":RAD:ARB:NOIS:BFAC?");
                }
                else
                {
                    return 1;
                }
            }

            set
            {
                if (InstrumentModelNumber != InstrumentModelNumber.N5182A)
                {
                    SendNumber(":RAD:ARB:NOIS:BFAC", value);
                }
            }
        }
        
        [SRDescription("SignalGeneratorNoiseBandwidthDescr")]
        [DefaultValue((double)1)]
        [TypeConverter(typeof(SGFrequencyConverter))]
        [DisplayName("Noise Bandwidth")]
        [Position(5)]
        [NumValue(1, 100e6, 1, 1, 1)]
        [Category(categoryNoise)]
        
        public virtual double NoiseBandwidth
        {
            get
            {
                // Every read or write here costs a model query before anything else is sent, even
                // on models where the value is fixed at 1.
                if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    return QueryNumber(":RAD:ARB:NOIS:BAND?");
                }
                else
                {
                    return 1;
                }
            }

            set
            {
                if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    SendNumber(":RAD:ARB:NOIS:BAND", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// The empty address makes Preset, Local and the other address-guarded operations do
        /// nothing.
        /// </summary>
        public SignalGenerator() : this(string.Empty)
        {
            
        }

        /// <summary>
        /// Connection setup is left entirely to the base classes, and constructing the object sends
        /// nothing to the instrument.
        /// </summary>
        public SignalGenerator(string address) : base(address)
        {
        }

        /// <summary>
        /// Same as the address overload, but the target is given as a GPIB board number and bus
        /// address.
        /// </summary>
        public SignalGenerator(int gpibBoardNumber, int gpibAddress) : 
            base(gpibBoardNumber, gpibAddress)
        {
        }

        #region Marker bits
        /// <summary>
        /// Downloads marker bytes for the currently selected waveform. The marker data
        /// is truncated or padded with zeros to match the length of the waveform.
        /// </summary>
        public virtual void DownloadMarker(byte[] markerBytes)
        {
            if( markerBytes == null )
            {
                // The single-array overload resolves the currently selected waveform and then
                // delegates the length matching and download.
                throw new ArgumentNullException("markerBytes");
            }

            // Determine the waveform name of the currently selected waveform
            string name = QuerySelectedFileName();

            // Ok, the instrument may not have anything selected
            if( name != null && name != string.Empty )
            {
                // The call resolves to the overload taking a name and an array, which
                // length-matches the markers against that waveform.
                DownloadMarker(name,markerBytes);
            }
            else
            {
                // An empty selected name means the instrument has no waveform playing, so there is
                // nothing to attach markers to.
                throw new InvalidOperationException("Waveform not selected");
            }
        }

        /// <summary>
        /// Downloads marker bytes for the given waveform. The marker data is truncated
        /// or padded with zeros to match the length of the waveform.
        /// </summary>
        public virtual void DownloadMarker(string waveformName, byte[] markerBytes)
        {
            // The marker array is checked before the name, so a call with both null reports
            // markerBytes.
            if (markerBytes == null)
            {
                throw new ArgumentNullException("markerBytes");
            }
            if (waveformName == null)
            {
                throw new ArgumentNullException("waveformName");
            }
            // An empty name is rejected separately, because it could not form a valid mkr1: file
            // name.
            if (waveformName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");
            }

            // Verify the waveform is the expected length
            int points = QueryWaveformPoints(waveformName);

            // Verify the expected length is equal to the marker bits length
            // To do this we alter it either by truncating the length or adding
            // zero to the end of the marker data
            if (points < markerBytes.Length)
            {
                // The instrument expects fewer points then supplied. Lets truncate
                // the data
                markerBytes = Function.SubArray(markerBytes,0,points);
            }
            else if (points > markerBytes.Length)
            {
                // The instrument expects more data then supplied... Lets make the
                // marker the same length, but padd it with zeros on the end
                markerBytes = Function.Combine(markerBytes,
                    new byte[points-markerBytes.Length]);
            }

            // The session is opened explicitly for the binary block write and closed afterwards.
            // An exception from WriteBlock leaves it open, because there is no finally block.
            session.Connect();

            // Check to make sure the instrument is still connected.
            if (!session.IsConnected)
            {
                // The session is not closed before this throw.
                throw new InstrumentNotConnectedException("Instrument not connected");
            }

            // The marker file shares the waveform's name under the mkr1 prefix, which is how the
            // instrument pairs the two.
            string cmd = ":mem:data '" +
                string.Format(CultureInfo.InvariantCulture, "mkr1:{0}", waveformName) +
                "', ";
            // cmd holds only the header text, ending in "', ". The marker bytes are handed to
            // WriteBlock with it. For "ramp" the header is ":mem:data 'mkr1:ramp', ".
            session.WriteBlock(cmd, markerBytes);

            // The session is closed only on the success path.
            session.Close();
        }

        /// <summary>
        /// This method downloads given byte arrays as the marker bits of the currently selected waveform.
        /// Each array provided will be downloaded to a seperate marker for example, markerBits[0] will 
        /// be downloaded to Marker1, markerBits[1] will be downloaded to Marker2 and so forth. At least
        /// one array must not be null.
        /// </summary>
        public virtual void DownloadMarkerBits(params byte[][] markerBits)
        {
            // The overload taking only arrays resolves the selected waveform first, then delegates
            // all validation and packing to the named overload.
            if (markerBits == null)
            {
                throw new ArgumentNullException("markerBits");
            }

            // Determine the waveform name of the currently selected waveform
            string name = QuerySelectedFileName();

            // Ok, the instrument may not have anything selected
            if (name != null && name != string.Empty)
            {
                // With a string first argument, this binds to the named overload rather than back
                // to this method.
                DownloadMarkerBits(name, markerBits);
            }
            else
            {
                throw new InvalidOperationException("Waveform not selected");
            }
        }

        /// <summary>
        /// This method downloads given byte arrays as the marker bits of the supplied waveform.
        /// Each array provided will be downloaded to a seperate marker for example, markerBits[0] will 
        /// be downloaded to Marker1, markerBits[1] will be downloaded to Marker2 and so forth. At least
        /// one array must not be null.
        /// </summary>
        public virtual void DownloadMarkerBits(string waveformName, params byte[][] markerBits)
        {
            if (markerBits == null)
            {
                throw new ArgumentNullException("markerBits");
            }
            // Validation runs in this order: a null array, an empty array, all entries null, then
            // the name.
            if (markerBits.Length == 0)
            {
                throw new ArgumentOutOfRangeException("markerBits");
            }

            // Verify the array is not empty
            bool hasMarkerEntry = false;

            // Ensure each iteration in the array is valid
            for (int i = 0; i < markerBits.Length; i++)
            {
                // A null entry is allowed as long as another entry is set. For example, { null,
                // bits2 } passes this check.
                if (markerBits[i] != null)
                {
                    // The waveform is used, we should download it.
                    hasMarkerEntry = true;
                }
            }

            // ensure at least one marker bit is specified
            if (!hasMarkerEntry)
            {
                // Every entry was null, so there is nothing to download.
                throw new ArgumentOutOfRangeException("markerBits");
            }
            
            if (waveformName == null)
            {
                throw new ArgumentNullException("waveformName");
            }
            if (waveformName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");
            }

            // Calculate the marker bits
            byte[] markerBytes = Function.GetMarker(markerBits);

            // Download
            DownloadMarker(waveformName, markerBytes);
        }
        #endregion

        public virtual int QueryWaveformPoints(string waveformName)
        {
            // The catalog reply lists entries as "name,wfm1,size" in quotes. The regex escapes the
            // name so that characters in it are matched literally.
            string res = Query(":MMEMory:CATalog? 'wfm1'");

            // Regex.Escape turns a name such as "a.b" into "a\.b", so it matches only a literal
            // dot. IgnoreCase lets "RAMP,WFM1,4000" match a request for "ramp".
            Regex expr = new Regex(
                "\"" + Regex.Escape(waveformName) + ",wfm1,(?<number>\\d+)\"",
                RegexOptions.IgnoreCase);

            // A failed match returns an empty group value rather than null, so the empty check
            // below is the one that detects a missing waveform.
            string numberOfPoints = expr.Match(res).Groups["number"].Value;

            // A missing waveform shows up as an empty group value.
            if (numberOfPoints == null || numberOfPoints == string.Empty)
            {
                throw new InvalidOperationException(
                    waveformName + " not found in instrument memory");
            }

            // The catalog entry reports the waveform size in bytes; shifting right by 2 gives
            // samples, since each sample takes 4 bytes. For example, a reported size of 4000 gives
            // 1000 points, which is the length the marker data is truncated or padded to.
            int points = int.Parse(numberOfPoints, CultureInfo.InvariantCulture) >> 2;

            // The point count is the byte size divided by 4. A size too large for an int makes
            // int.Parse throw OverflowException.
            return points;
        }

        public virtual string  QuerySelectedFileName()
        {
            // The waveform query reply is searched for a wfm1: path, and no session handling is
            // needed because Query is used.
            string res = Query(":RADio:ARB:WAVeform?");

            // The name is taken from the first quoted wfm1: path in the reply. With no match, an
            // empty string is returned, which the marker download overloads treat as "no waveform
            // selected".
            Regex expr = new Regex(
                    "\"wfm1:(?<name>[^\"]+)",
                    RegexOptions.IgnoreCase);

            // For a reply of "\"WFM1:ramp\"", the pattern matches without regard to case and the
            // name group captures "ramp", stopping at the closing quote. The group value is an
            // empty string, never null, when nothing matches.
            string waveformName = expr.Match(res).Groups["name"].Value;

            return waveformName;
        }

        /// <summary>
        /// Defaults select to true, so the waveform is also played and its RMS header written.
        /// </summary>
        public virtual void Download(string waveformName, 
            Complex[] waveform)
        {
            // Select by default
            Download(waveformName, waveform, true);
        }

        /// <summary>
        /// The waveform is converted to bytes here. The length and name checks happen in the byte
        /// overload this delegates to.
        /// </summary>
        public virtual void Download(string waveformName, 
            Complex[] waveform, bool select)
        {
            if (waveform == null)
            {
                throw new ArgumentNullException("waveform");
            }

            // Find the peak power of the waveform
            // and use it to scale the data.
            double maxValue = Instrument.FindMax(waveform);
            
            // Each complex sample takes 4 bytes in the instrument format, so the buffer is four
            // times the sample count.
            byte[] waveBytes = new byte[waveform.Length * 4];

            // Scaling by 1/maxValue normalizes the data so the peak sample reaches full scale. An
            // all-zero waveform makes maxValue zero and the scale factor infinite.
            Function.ComplexToEsgWave(waveform, 0, waveBytes, 0,
                waveform.Length, 1/maxValue);
            
            // A 100-sample waveform gives 400 bytes. A waveform of fewer than 60 samples gives
            // fewer than 240 bytes and is rejected there.
            Download(waveformName, waveBytes, select);
        }

        /// <summary>
        /// Defaults select to true, like the Complex overload.
        /// </summary>
        public virtual void Download(string waveformName, byte[] waveBytes)
        {
            // Select by default
            Download(waveformName, waveBytes, true);
        }

        public virtual void Download(string waveformName, byte[] waveBytes, 
            bool select)
        {
            // Checks run in this order: a null array, the length minimum, a null name, then an
            // empty name. A 236-byte array, which is 59 samples, fails the length check.
            if (waveBytes == null)
            {
                throw new ArgumentNullException("waveBytes");
            }
            // 240 bytes at 4 bytes per sample is the 60-sample minimum named in the message.
            if (waveBytes.Length < 240)
            {
                throw new ArgumentOutOfRangeException("waveBytes", "The waveform must have a minimum of 60 samples");
            }
            if (waveformName == null)
            {
                throw new ArgumentNullException("waveformName");
            }
            if (waveformName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");
            }

            // The session is opened only after all argument checks pass, so invalid input never
            // touches the instrument.
            session.Connect();

            // Check to make sure the instrument is still connected.
            if (!session.IsConnected)
            {
                throw new InstrumentNotConnectedException("Instrument not connected");
            }

            // Unlike the marker and append paths, this format call uses the current culture.
            string cmd = ":mem:data '" +
                string.Format("wfm1:{0}", waveformName) +
                "', ";
            // For "ramp" the header text passed with the bytes is ":mem:data 'wfm1:ramp', ".
            session.WriteBlock(cmd, waveBytes);

            // The session is closed before the select commands below, which go through Send.
            session.Close();

            if (select)
            {
                // The RMS is computed from the bytes just downloaded and written into the waveform
                // header only when the waveform is selected. Appended data sent by DownloadAppend
                // does not update it.
                double rms = Function.CalculateRms(waveBytes, null, 0);
                // Selection must follow the data write, because the waveform file has to exist in
                // instrument memory before it can be played.
                Send(":SOURce:RADio:ARB:WAV 'WFM1:" + waveformName + "'");
                // The RMS is formatted with the invariant culture, so a period is the decimal
                // separator. The header command names the waveform without the wfm1: prefix.
                this.Send(":SOURce:RADio:ARB:HEADER:RMS '" 
                                + waveformName + "', " + rms.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Same argument checks as Download, without the length minimum, and there is no select
        /// step or RMS update.
        /// </summary>
        public virtual void DownloadAppend(string waveformName, byte[] waveBytes)
        {
             if (waveBytes == null)
            {
                throw new ArgumentNullException("waveBytes");
            }

            if (waveformName == null)
            {
                throw new ArgumentNullException("waveformName");
            }
            if (waveformName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("waveformName", "waveformName cannot be empty");
            }

          
            // Appending skips the 240-byte minimum check, because the data extends an existing
            // waveform.
            session.Connect();

            // Check to make sure the instrument is still connected.
            if (!session.IsConnected)
            {
                throw new InstrumentNotConnectedException("Instrument not connected");
            }
            
            // The :app form of the memory command adds the bytes to the named wfm1 file, and the
            // name is formatted with the invariant culture.
            string cmd = ":mem:data:app '" +
                string.Format(CultureInfo.InvariantCulture,"wfm1:{0}", waveformName) +
                "', ";
            session.WriteBlock(cmd, waveBytes);

            session.Close();
        }

        /// <summary>
        /// Each model check is an *IDN? query, and || short-circuits. An N5105A costs one model
        /// query before the option query, and every other model costs two.
        /// </summary>
        public override string GetOptions()
        {
            // The N5105A and N5106A answer the standard *OPT? query. Every other model uses the
            // diagnostic options query.
            if (InstrumentModelNumber == InstrumentModelNumber.N5105A ||
                InstrumentModelNumber == InstrumentModelNumber.N5106A)
            {
                return Query( "*OPT?" );
            }

            return Query( ":DIAG:INFO:OPT?" );
        }

        public virtual void Preset()
        {
            // Without an address there is no instrument to talk to, so the operation is silently
            // skipped.
            if (Address != null && Address != string.Empty)
            {
                // Preset the instrument
                Send(":SYSTEM:PRESET");

                // Wait for the operation to complete
                Query("*OPC?");
            }
        }

        /// <summary>
        /// Same empty-address guard as Preset, but no *OPC? wait follows the go-to-local command.
        /// </summary>
        public virtual void Local()
        {
            if (Address != null && Address != string.Empty)
            {
                // This hands the front panel back to local control.
                Send("SYSTEM:COMM:GTL");
            }
            
        }

        /// <summary>
        /// Skipped entirely when the address is empty, like the other address-guarded operations.
        /// </summary>
        public virtual void DoPowerSearchOnce()
        {
            if (Address != null && Address != string.Empty)
            {
                // The single power search is followed by *OPC? so the call returns only after the
                // search completes.
                Send(":POWer:ALC:SEARch ONCE");
                Query("*OPC?");
            }
        }

        /// <summary>
        /// The same empty-address guard applies, and the *OPC? wait follows the calibration
        /// command.
        /// </summary>
        public virtual void ExecuteDCCalibration()
        {
            if (Address != null && Address != string.Empty)
            {
                // The DC calibration may take some time, and *OPC? holds the caller until it has
                // finished.
                Send(":CAL:IQ:DC");
                Query("*OPC?");
            }
        }

        /// <summary>
        /// Along with the *IDN? read below, each model check is another *IDN? query. An E4438C
        /// costs two queries before the filter command, an N5182A three and other models three
        /// before reporting.
        /// </summary>
        public virtual void RealtimeFilterEnabled(bool flag)
        {
            if (Address != null && Address != string.Empty)
            {
                string s = Query("*IDN?");
                string firmwareRev = string.Empty;

                // A null or empty *IDN? reply makes the method return without reporting anything.
                if (s != null && s != string.Empty)
                {
                    // The firmware revision is read as the fourth comma-separated field of the
                    // *IDN? reply. A reply with fewer than four fields throws
                    // IndexOutOfRangeException.
                    firmwareRev = s.Split(',')[3].Trim();
                }
                else
                {
                    return;
                }

                // The first branch that matches the model decides which revision floor applies.
                // The floor for the E4438C is "C.05.24".
                if (InstrumentModelNumber == InstrumentModelNumber.E4438C)
                {
                    // This is an ordinal string comparison of the revision codes, not a numeric
                    // one. It gives the right order only while both strings share the same letter
                    // prefix and digit widths.
                    if (string.Compare(firmwareRev,"C.05.24") < 0)
                    {
                        // For a revision of "C.05.1", the first differing character, 1 against 2,
                        // makes the comparison negative, so the error is reported and no filter
                        // command is sent.
                        Agilent.BasebandStudio.Framework.ErrorSink.Report("The firmware version must be greater than OR eaqual to C.05.24 to support real-time filter.");
                        return;
                    }
                }
                else if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    // The two-argument string.Compare uses the current culture's rules. Against
                    // "A.01.51", a revision of "A.01.60" compares positive at the 6 against 5 and
                    // passes.
                    if (string.Compare(firmwareRev, "A.01.51") < 0)
                    {
                        Agilent.BasebandStudio.Framework.ErrorSink.Report("The firmware version must be greater than OR eaqual to A.01.51 to support real-time filter.");
                        return;
                    }
                }
                else
                {
                    // Any model other than E4438C or N5182A, including NA, is reported as
                    // unsupported and no filter command is sent.
                    Agilent.BasebandStudio.Framework.ErrorSink.Report("PSG or PSB does not support real-time filter now!");
                    return;
                }	

                if (flag)
                {
                    // ON or OFF goes to the real-time filter command only after the model and
                    // firmware checks pass.
                    Send(":RAD:ARB:FILT ON");
                }
                else
                {
                    Send(":RAD:ARB:FILT OFF");
                }
				
                // Waiting on *OPC? blocks until the instrument has applied the filter change, so
                // later commands see the new state.
                Query("*OPC?");
            }
        }

        /// <summary>
        /// Runs the same address guard, *IDN? parse and model and firmware gate as
        /// RealtimeFilterEnabled before sending anything.
        /// </summary>
        public virtual void RealtimeFilterType(string filterType)
        {
            if (Address != null && Address != string.Empty)
            {
                string s = Query("*IDN?");
                string firmwareRev = string.Empty;

                if (s != null && s != string.Empty)
                {
                    // The fourth comma-separated field is the revision, as in
                    // RealtimeFilterEnabled.
                    firmwareRev = s.Split(',')[3].Trim();
                }
                else
                {
                    return;
                }

                if (InstrumentModelNumber == InstrumentModelNumber.E4438C)
                {
                    // The same firmware gate as RealtimeFilterEnabled applies here. It queries
                    // *IDN? on every call.
                    if (string.Compare(firmwareRev, "C.05.24") < 0)
                    {
                        Agilent.BasebandStudio.Framework.ErrorSink.Report("The firmware version must be greater than OR eaqual to C.05.24 to support real-time filter.");
                        return;
                    }
                }
                else if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    // Same floor as RealtimeFilterEnabled: an N5182A revision below "A.01.51" is
                    // reported and the type is not sent.
                    if (string.Compare(firmwareRev, "A.01.51") < 0)
                    {
                        Agilent.BasebandStudio.Framework.ErrorSink.Report("The firmware version must be greater than OR eaqual to A.01.51 to support real-time filter.");
                        return;
                    }
                }
                else
                {
                    Agilent.BasebandStudio.Framework.ErrorSink.Report("PSG or PSB does not support real-time filter now!");
                    return;
                }	

                // The filter type string is sent unchanged, so it must already be a token the
                // instrument accepts.
                string cmd = ":RAD:ARB:FILT:TYPE " + filterType;
                // A null filterType concatenates as an empty string, so the command then ends
                // after the space.
                Send(cmd);

                Query("*OPC?");
            }
        }

        /// <summary>
        /// Gated exactly like the other real-time filter methods. Only the value sent and its
        /// formatting differ.
        /// </summary>
        public virtual void RealTimeFilterAlpha(decimal alpha)
        {
            if (Address != null && Address != string.Empty)
            {
                string s = Query("*IDN?");
                string firmwareRev = string.Empty;

                if (s != null && s != string.Empty)
                {
                    // The revision comes from the fourth *IDN? field. Fewer fields throw
                    // IndexOutOfRangeException here as well.
                    firmwareRev = s.Split(',')[3].Trim();
                }
                else
                {
                    return;
                }

                if (InstrumentModelNumber == InstrumentModelNumber.E4438C)
                {
                    if (string.Compare(firmwareRev, "C.05.24") < 0)
                    {
                        Agilent.BasebandStudio.Framework.ErrorSink.Report("The firmware version must be greater than OR eaqual to C.05.24 to support real-time filter.");
                        return;
                    }
                }
                else if (InstrumentModelNumber == InstrumentModelNumber.N5182A)
                {
                    if (string.Compare(firmwareRev, "A.01.51") < 0)
                    {
                        Agilent.BasebandStudio.Framework.ErrorSink.Report("The firmware version must be greater than OR eaqual to A.01.51 to support real-time filter.");
                        return;
                    }
                }
                else
                {
                    Agilent.BasebandStudio.Framework.ErrorSink.Report("PSG or PSB does not support real-time filter now!");
                    return;
                }	

                // The invariant culture keeps a period as the decimal separator whatever the
                // desktop locale.
                string cmd = ":RAD:ARB:FILT:ALPHa " + System.Convert.ToString(alpha, CultureInfo.InvariantCulture);
                // Decimal keeps its scale when formatted, so 0.35m sends "0.35" and 0.350m sends
                // "0.350".
                Send(cmd);

                // *OPC? holds the caller until the instrument has applied the new alpha.
                Query("*OPC?");
            }
        }
    }
}
