/*
 * Wraps a SCPI instrument connection for a two-channel arbitrary waveform generator. Each
 * instrument setting is a property whose getter sends a query and parses the reply and whose
 * setter formats and sends a command, so reading or writing one is a live round trip with no
 * cached state. Text replies become enum values by prefix matching, and each property falls back
 * to a fixed value for text it does not recognize. UpdateModelToInstrument and
 * UpdateModelFromInstrument copy a navigator's settings to or from the hardware through these
 * properties in a set order, and both do nothing unless the navigator's model passes IsAxieAwg.
 * Small helpers read the model from identification replies and convert between direct-mode bit
 * depths and DAC width modes.
 */
namespace Agilent.SignalStudio.Hardware
{
    using System;
    using System.Linq;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using Agilent.SignalStudio;

    /// <summary>
    /// Class to Read and Write Axie AWG parameters.
    /// </summary>
    public class AxieAwg : ScpiInstrument 
    {
        /// <summary>
        /// Configuration category in property grid.
        /// </summary>
        private const string categoryConfig = "1. Configuration";

        /// <summary>
        /// Initializes a new instance of the <see cref="AxieAwg"/> class.
        /// </summary>
        public AxieAwg() : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxieAwg"/> class using LAN name.
        /// </summary>
        /// <param name="address">information sample is:: TCPIP0::10.1.22.253</param>
        public AxieAwg(string address) : base(address)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxieAwg"/> class using GPIB interface.
        /// </summary>
        /// <param name="gpibBoardNumber">The gpib board number.</param>
        /// <param name="gpibAddress">The gpib address.</param>
        public AxieAwg(int gpibBoardNumber, int gpibAddress) : base(gpibBoardNumber, gpibAddress)
        {
        }

        /// <summary>
        /// Gets or sets the default timeout in milliseconds.
        /// </summary>
        /// <value>The default timeout in milliseconds.</value>
        public override int TimeOutInMS
        {
            get { return base.TimeOutInMS; }
            set { base.TimeOutInMS = 6000; }
        }

        /// <summary>
        /// Get external options.
        /// </summary>
        /// <returns>external options</returns>
        public virtual string GetExternalOptions()
        {
            // Stays empty for any model outside the two prefixes checked below, so callers get an
            // empty string rather than an error for other models.
            string externalOption = string.Empty;
            string model = GetModel();
            // Ordinal prefix tests are case-sensitive, so M8190A and any M8195 variant qualify but
            // lower-case model text does not.
            if (model.StartsWith("M8190", StringComparison.Ordinal) || model.StartsWith("M8195", StringComparison.Ordinal))
            {
                // Trim removes double-quote characters only at the two ends of the reply, and
                // Replace drops every space inside it, so a quoted reply of ABC, DEF comes back as
                // ABC,DEF.
                externalOption = Query(":SYSTem:LICense:EXTended:LIST?").Trim(new char[] { '"' }).Replace(" ", "");
            }

            return externalOption;
        }

        /// <summary>
        /// IDN?
        /// </summary>
        /// <returns>instrument model name</returns>
        public virtual string GetModelInstrument()
        {
            // The identification reply is a comma-separated list with the model as its second
            // field; for a reply of Maker,M8190A,12345,1.0 the method returns M8190A, with
            // surrounding whitespace trimmed.
            string idn = this.Query("*IDN?");
            // An empty or null reply returns an empty string before the split, but a non-empty
            // reply with no comma makes index 1 throw IndexOutOfRangeException.
            if (string.IsNullOrEmpty(idn))
            {
                return string.Empty;
            }

            return idn.Split(new char[] { ',' })[1].Trim();
        }

        /// <summary>
        /// Gets or sets the instrument model number.
        /// </summary>
        [Category(categoryConfig)]
        [DefaultValue(InstrumentModelNumber.M8190A)]
        public virtual InstrumentModelNumber InstrumentModelNumber
        {
            get
            {
                // Each read asks the connected instrument for its model and maps it, so the value
                // follows the hardware rather than anything assigned to the property.
                string modelStr = this.GetModel();
                return GetInstrumentType(modelStr);
            }

            set
            {
                // do nothing.
            }
        }

        /// <summary>
        /// Get Instrument model type
        /// </summary>
        /// <param name="model">Instrument model number.</param>
        /// <returns>InstrumentModelNumber value.</returns>
        public static InstrumentModelNumber GetInstrumentType(string model)
        {
            // Null or empty text maps to NA before any comparison, which also keeps the StartsWith
            // call below from running on null.
            if (String.IsNullOrEmpty(model))
            {
                return InstrumentModelNumber.NA;
            }

            // To temprorily support M8195 which is recognized as AxieAwgM81946.
            if (model == "M8190A" || model.StartsWith("M8195", StringComparison.Ordinal))
            {
                return InstrumentModelNumber.M8190A;
            }

            InstrumentModelNumber model_type = InstrumentModelNumber.NA;
            try
            {
                // The parse is case-sensitive because ignoreCase is false, so the text must match
                // a member name exactly and M8190a fails. A failed parse throws ArgumentException,
                // and the empty catch leaves the NA already held in model_type as the result.
                model_type = (InstrumentModelNumber)Enum.Parse(typeof(InstrumentModelNumber), model, false);
            }
            catch (ArgumentException)
            {
            }

            return model_type;
        }

        /// <summary>
        /// Abort
        /// </summary>
        public virtual void Abort()
        {
            // Both channels are aborted, channel 1 first, with no completion wait between or after
            // the two commands.
            this.Send(":ABOR1");
            this.Send(":ABOR2");
        }

        /// <summary>
        /// Abort
        /// </summary>
        /// <param name="channel">channel number.</param>
        public virtual void Abort(int channel)
        {
            // A channel number other than 1 or 2 sends nothing and raises no error.
            if (channel == 1)
            {
                this.Send(":ABOR1");
            }
            else if (channel == 2)
            {
                this.Send(":ABOR2");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether instrument couple state.
        /// </summary>
        /// <value>
        /// <c>true</c> if instrument couple state is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool InstrumentCoupleState
        {
            get
            {
                // The reply is read as a number and only exactly 1 counts as coupled; 0 or any
                // other value reads as false.
                double coupleState = this.QueryNumber(":INST:COUP:STAT?");
                return coupleState == 1 ? true : false;
            }

            set
            {
                // The value is sent as the ON or OFF keyword rather than as 1 or 0.
                this.Send(":INST:COUP:STAT " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets the this.ReferenceSource.
        /// </summary>
        /// <value>The this.ReferenceSource.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgReferenceSource ReferenceSource
        {
            get
            {
                // extern | Internal | axi
                string strSource = this.Query(":ROSC:SOUR?");
                // Matching is by prefix, so both short replies such as EXT and long forms
                // beginning with EXT map the same way. An empty reply, or one with none of the
                // three prefixes, falls through to External.
                if (strSource.StartsWith("EXT"))
                {
                    return AxieAwgReferenceSource.External;
                }

                if (strSource.StartsWith("INT"))
                {
                    return AxieAwgReferenceSource.Internal;
                }

                if (strSource.StartsWith("AXI"))
                {
                    return AxieAwgReferenceSource.Axi;
                }

                return AxieAwgReferenceSource.External;
            }

            set
            {
                // Enum values other than the three handled here send no command, leaving the
                // instrument's reference source unchanged.
                if (value == AxieAwgReferenceSource.Axi)
                {
                    this.Send(":ROSC:SOUR AXI");
                }
                else if (value == AxieAwgReferenceSource.External)
                {
                    this.Send(":ROSC:SOUR EXT");
                }
                else if (value == AxieAwgReferenceSource.Internal)
                {
                    this.Send(":ROSC:SOUR INT");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.ReferenceFrequency.
        /// </summary>
        /// <value>The this.ReferenceFrequency.</value>
        [DefaultValue(10e6)]
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double ReferenceFrequency
        {
            get
            {
                // The number comes back as QueryNumber parses it, with no unit conversion; the
                // DefaultValue attribute is metadata only, and the getter still queries the
                // instrument.
                return this.QueryNumber(":ROSC:FREQ?");
            }

            set
            {
                // The command text keeps its trailing space and the number is handed to SendNumber
                // separately, so this setter does no formatting of its own.
                this.SendNumber(":ROSC:FREQ ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.FrequencyRaster.
        /// </summary>
        /// <value>The this.FrequencyRaster.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double FrequencyRaster
        {
            get
            {
                // Unlike most commands in this class, the raster commands are written without a
                // leading colon.
                return this.QueryNumber("FREQuency:RASTer?");
            }

            set
            {
                this.SendNumber("FREQuency:RASTer ", value);
            }
        }

        /// <summary>
        /// Gets or sets External frequency raster.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double ExternalFrequencyRaster
        {
            get
            {
                // The external raster is read and written on its own; neither raster property
                // reads or changes the other.
                return this.QueryNumber("FREQuency:RASTer:EXTernal?");
            }

            set
            {
                this.SendNumber("FREQuency:RASTer:EXTernal ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.FrequencyRasterSource1.
        /// </summary>
        /// <value>The this.FrequencyRasterSource1.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgChannelClockSource FrequencyRasterSource1
        {
            get
            {
                // extern | internal
                string strSource = this.Query(":FREQuency:RASTer:SOURce1?");
                // An empty or unrecognized reply reads as Internal, whereas ReferenceSource falls
                // back to External.
                if (strSource.StartsWith("EXT"))
                {
                    return AxieAwgChannelClockSource.External;
                }

                if (strSource.StartsWith("INT"))
                {
                    return AxieAwgChannelClockSource.Internal;
                }

                return AxieAwgChannelClockSource.Internal;
            }

            set
            {
                // Only Internal and External produce a command; any other enum value is ignored
                // without an error.
                if (value == AxieAwgChannelClockSource.Internal)
                {
                    this.Send(":FREQuency:RASTer:SOURce1 INT");
                }
                else if (value == AxieAwgChannelClockSource.External)
                {
                    this.Send(":FREQuency:RASTer:SOURce1 EXT");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.FrequencyRasterSource2.
        /// </summary>
        /// <value>The this.FrequencyRasterSource2.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgChannelClockSource FrequencyRasterSource2
        {
            get
            {
                // extern | internal
                string strSource = this.Query(":FREQuency:RASTer:SOURce2?");
                // Source 2 uses the same EXT/INT prefix rules as source 1, with Internal as the
                // fallback.
                if (strSource.StartsWith("EXT"))
                {
                    return AxieAwgChannelClockSource.External;
                }

                if (strSource.StartsWith("INT"))
                {
                    return AxieAwgChannelClockSource.Internal;
                }

                return AxieAwgChannelClockSource.Internal;
            }

            set
            {
                if (value == AxieAwgChannelClockSource.Internal)
                {
                    this.Send(":FREQuency:RASTer:SOURce2 INT");
                }
                else if (value == AxieAwgChannelClockSource.External)
                {
                    this.Send(":FREQuency:RASTer:SOURce2 EXT");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.OutputSampleClockSource.
        /// </summary>
        /// <value>The this.OutputSampleClockSource.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgChannelClockSource OutputSampleClockSource
        {
            get
            {
                // extern | internal
                string strSource = this.Query(":OUTP:SCLK:SOUR?");
                // The output sample clock source uses the same EXT/INT prefix mapping, again with
                // Internal as the fallback.
                if (strSource.StartsWith("EXT"))
                {
                    return AxieAwgChannelClockSource.External;
                }

                if (strSource.StartsWith("INT"))
                {
                    return AxieAwgChannelClockSource.Internal;
                }

                return AxieAwgChannelClockSource.Internal;
            }

            set
            {
                if (value == AxieAwgChannelClockSource.Internal)
                {
                    this.Send(":OUTP:SCLK:SOUR INT");
                }
                else if (value == AxieAwgChannelClockSource.External)
                {
                    this.Send(":OUTP:SCLK:SOUR EXT");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this.Output1Enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this.Output1Enabled is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool Output1Enabled
        {
            get
            {
                // Only a numeric reply of exactly 1 reports the output as enabled; any other
                // number reads as disabled.
                double outputEnabled = this.QueryNumber(":OUTP1?");
                return outputEnabled == 1 ? true : false;
            }

            set
            {
                // UpdateModelToInstrument uses this setter to switch the output off before it
                // changes the coupling state and again near its end to restore the navigator's
                // choice.
                this.Send(":OUTP1 " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this.Output2Enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this.Output2Enabled is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool Output2Enabled
        {
            get
            {
                // Channel 2 follows the same rule as channel 1: only a reply of exactly 1 reads as
                // enabled.
                double outputEnabled = this.QueryNumber(":OUTP2?");
                return outputEnabled == 1 ? true : false;
            }

            set
            {
                this.Send(":OUTP2 " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this.Output1ComplementEnabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this.Output1ComplementEnabled is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool Output1ComplementEnabled
        {
            get
            {
                // The complement output has its own ON/OFF command, separate from Output1Enabled,
                // and it reads as enabled only for a reply of exactly 1.
                double outputEnabled = this.QueryNumber(":OUTP1:COMPlement?");
                return outputEnabled == 1 ? true : false;
            }

            set
            {
                this.Send(":OUTP1:COMPlement " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this.Output2ComplementEnabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this.Output2ComplementEnabled is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool Output2ComplementEnabled
        {
            get
            {
                double outputEnabled = this.QueryNumber(":OUTP2:COMPlement?");
                return outputEnabled == 1 ? true : false;
            }

            set
            {
                this.Send(":OUTP2:COMPlement " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets the this.Output1Route.
        /// </summary>
        /// <value>The this.Output1Route.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgOutputRoute Output1Route
        {
            get
            {
                // dac | ac | dc
                string strSource = this.Query(":OUTPut1:ROUTe?");
                // DAC maps to Direct. None of the three prefixes DAC, AC and DC begins another, so
                // the test order does not change the result, and an unknown reply reads as Direct.
                if (strSource.StartsWith("DAC"))
                {
                    return AxieAwgOutputRoute.Direct;
                }

                if (strSource.StartsWith("AC"))
                {
                    return AxieAwgOutputRoute.AC;
                }

                if (strSource.StartsWith("DC"))
                {
                    return AxieAwgOutputRoute.DC;
                }

                return AxieAwgOutputRoute.Direct;
            }

            set
            {
                // Direct is sent as the DAC keyword, the same prefix the getter maps back to
                // Direct, so a write followed by a read returns the same value.
                if (value == AxieAwgOutputRoute.Direct)
                {
                    this.Send(":OUTPut1:ROUTe DAC");
                }
                else if (value == AxieAwgOutputRoute.AC)
                {
                    this.Send(":OUTPut1:ROUTe AC");
                }
                else if (value == AxieAwgOutputRoute.DC)
                {
                    this.Send(":OUTPut1:ROUTe DC");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.Output2Route.
        /// </summary>
        /// <value>The this.Output2Route.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgOutputRoute Output2Route
        {
            get
            {
                // dac | ac | dc
                string strSource = this.Query(":OUTPut2:ROUTe?");
                // Channel 2 applies the same DAC/AC/DC prefix mapping, with Direct as the
                // fallback.
                if (strSource.StartsWith("DAC"))
                {
                    return AxieAwgOutputRoute.Direct;
                }

                if (strSource.StartsWith("AC"))
                {
                    return AxieAwgOutputRoute.AC;
                }

                if (strSource.StartsWith("DC"))
                {
                    return AxieAwgOutputRoute.DC;
                }

                return AxieAwgOutputRoute.Direct;
            }

            set
            {
                if (value == AxieAwgOutputRoute.Direct)
                {
                    this.Send(":OUTPut2:ROUTe DAC");
                }
                else if (value == AxieAwgOutputRoute.AC)
                {
                    this.Send(":OUTPut2:ROUTe AC");
                }
                else if (value == AxieAwgOutputRoute.DC)
                {
                    this.Send(":OUTPut2:ROUTe DC");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.Dac1Format.
        /// </summary>
        /// <value>The this.Dac1Format.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgDacFormat Dac1Format
        {
            get
            {
                // DNRZ | NRZ | RZ | DOUBlet
                string strFormat = this.Query("DAC1:FORM?");
                // None of the four prefixes DNRZ, DOUB, NRZ and RZ begins another (RZ is not a
                // prefix of NRZ), so each recognized reply maps to exactly one format. An unknown
                // reply reads as DNRZ.
                if (strFormat.StartsWith("DNRZ"))
                {
                    return AxieAwgDacFormat.DNRZ;
                }

                if (strFormat.StartsWith("DOUB"))
                {
                    return AxieAwgDacFormat.Doublet;
                }

                if (strFormat.StartsWith("NRZ"))
                {
                    return AxieAwgDacFormat.NRZ;
                }

                if (strFormat.StartsWith("RZ"))
                {
                    return AxieAwgDacFormat.RZ;
                }

                return AxieAwgDacFormat.DNRZ;
            }

            set
            {
                // Doublet is sent in its long form DOUBlet, which the getter recognizes by its
                // first four letters.
                if (value == AxieAwgDacFormat.DNRZ)
                {
                    this.Send("DAC1:FORM DNRZ");
                }
                else if (value == AxieAwgDacFormat.Doublet)
                {
                    this.Send("DAC1:FORM DOUBlet");
                }
                else if (value == AxieAwgDacFormat.NRZ)
                {
                    this.Send("DAC1:FORM NRZ");
                }
                else if (value == AxieAwgDacFormat.RZ)
                {
                    this.Send("DAC1:FORM RZ");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.Dac2Format.
        /// </summary>
        /// <value>The this.Dac2Format.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgDacFormat Dac2Format
        {
            get
            {
                // DNRZ | NRZ | RZ | DOUBlet
                string strFormat = this.Query("DAC2:FORM?");
                if (strFormat.StartsWith("DNRZ"))
                {
                    return AxieAwgDacFormat.DNRZ;
                }

                if (strFormat.StartsWith("DOUB"))
                {
                    return AxieAwgDacFormat.Doublet;
                }

                if (strFormat.StartsWith("NRZ"))
                {
                    return AxieAwgDacFormat.NRZ;
                }

                if (strFormat.StartsWith("RZ"))
                {
                    return AxieAwgDacFormat.RZ;
                }

                return AxieAwgDacFormat.DNRZ;
            }

            set
            {
                if (value == AxieAwgDacFormat.DNRZ)
                {
                    this.Send("DAC2:FORM DNRZ");
                }
                else if (value == AxieAwgDacFormat.Doublet)
                {
                    this.Send("DAC2:FORM DOUBlet");
                }
                else if (value == AxieAwgDacFormat.NRZ)
                {
                    this.Send("DAC2:FORM NRZ");
                }
                else if (value == AxieAwgDacFormat.RZ)
                {
                    this.Send("DAC2:FORM RZ");
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.Dac1Voltage.
        /// </summary>
        /// <value>The this.Dac1Voltage.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Dac1Voltage
        {
            get
            {
                // These amplitude and offset properties always address the DAC subsystem, whereas
                // the two Update methods build the prefix from the output route (DAC, AC or DC).
                return this.QueryNumber(":DAC1:VOLTage:AMPLitude?");
            }

            set
            {
                this.SendNumber(":DAC1:VOLTage:AMPLitude ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.Dac2Voltage.
        /// </summary>
        /// <value>The this.Dac2Voltage.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Dac2Voltage
        {
            get
            {
                return this.QueryNumber(":DAC2:VOLTage:AMPLitude?");
            }

            set
            {
                this.SendNumber(":DAC2:VOLTage:AMPLitude ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.Dac1VoltageOffset.
        /// </summary>
        /// <value>The this.Dac1VoltageOffset.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Dac1VoltageOffset
        {
            get
            {
                return this.QueryNumber(":DAC1:VOLT:OFFS?");
            }

            set
            {
                this.SendNumber(":DAC1:VOLT:OFFS ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.Dac2VoltageOffset.
        /// </summary>
        /// <value>The this.Dac2VoltageOffset.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Dac2VoltageOffset
        {
            get
            {
                return this.QueryNumber(":DAC2:VOLT:OFFS?");
            }

            set
            {
                this.SendNumber(":DAC2:VOLT:OFFS ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.Output1DiffOffset.
        /// </summary>
        /// <value>The this.Output1DiffOffset.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Output1DiffOffset
        {
            get
            {
                // The differential offset is passed through as a plain number in both directions,
                // with no clamping.
                return this.QueryNumber(":OUTP1:DIOF?");
            }

            set
            {
                this.SendNumber(":OUTP1:DIOF ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.Output2DiffOffset.
        /// </summary>
        /// <value>The this.Output2DiffOffset.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Output2DiffOffset
        {
            get
            {
                return this.QueryNumber(":OUTP2:DIOF?");
            }

            set
            {
                this.SendNumber(":OUTP2:DIOF ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.ArmDelay1.
        /// </summary>
        /// <value>The this.ArmDelay1.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double ArmDelay1
        {
            get
            {
                return this.QueryNumber(":ARM:DEL1?");
            }

            set
            {
                // The setter first asks the instrument for the largest allowed delay and lowers
                // the value to it when needed: with a maximum of 10e-9, a request for 25e-9 sends
                // 10e-9. No lower limit is checked, and every assignment costs an extra query.
                double maxValue = this.QueryNumber(":ARM:DEL1? max");
                if (value > maxValue)
                {
                    value = maxValue;
                }

                this.SendNumber(":ARM:DEL1 ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.ArmDelay2.
        /// </summary>
        /// <value>The this.ArmDelay2.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double ArmDelay2
        {
            get
            {
                return this.QueryNumber(":ARM:DEL2?");
            }

            set
            {
                // Channel 2 uses the same upper clamp as ArmDelay1, against its own queried
                // maximum.
                double maxValue = this.QueryNumber(":ARM:DEL2? max");
                if (value > maxValue)
                {
                    value = maxValue;
                }

                this.SendNumber(":ARM:DEL2 ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.ArmCoarseDelay1.
        /// </summary>
        /// <value>The this.ArmCoarseDelay1.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double ArmCoarseDelay1
        {
            get
            {
                return this.QueryNumber(":ARM:CDEL1?");
            }

            set
            {
                // The coarse delay is clamped against its own maximum query, separate from the
                // fine delay's limit; a value at or below the maximum is sent unchanged.
                double maxValue = this.QueryNumber(":ARM:CDEL1? max");
                if (value > maxValue)
                {
                    value = maxValue;
                }

                this.SendNumber(":ARM:CDEL1 ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.ArmCoarseDelay2.
        /// </summary>
        /// <value>The this.ArmCoarseDelay2.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double ArmCoarseDelay2
        {
            get
            {
                return this.QueryNumber(":ARM:CDEL2?");
            }

            set
            {
                // Channel 2's coarse delay uses the same upper clamp against its own maximum.
                double maxValue = this.QueryNumber(":ARM:CDEL2? max");
                if (value > maxValue)
                {
                    value = maxValue;
                }

                this.SendNumber(":ARM:CDEL2 ", value);
            }
        }

        /// <summary>
        /// Gets or sets the trace1 interplator mode.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgOutputDacWidth Trace1DWidth
        {
            get
            {
                // Prefixes are tested from WPR through INTX48, and no listed prefix begins
                // another. An unrecognized reply reads as WPRecision, the same width
                // OutputDirectModeToOutputDacWidth returns by default.
                string trace1DWidthString = this.Query(":TRAC1:DWID?");
                if (trace1DWidthString.StartsWith("WPR"))
                {
                    return AxieAwgOutputDacWidth.WPRecision;
                }
                else if (trace1DWidthString.StartsWith("WSP"))
                {
                    return AxieAwgOutputDacWidth.WSPeed;
                }
                else if (trace1DWidthString.StartsWith("INTX3"))
                {
                    return AxieAwgOutputDacWidth.INTX3;
                }
                else if (trace1DWidthString.StartsWith("INTX12"))
                {
                    return AxieAwgOutputDacWidth.INTX12;
                }
                else if (trace1DWidthString.StartsWith("INTX24"))
                {
                    return AxieAwgOutputDacWidth.INTX24;
                }
                else if (trace1DWidthString.StartsWith("INTX48"))
                {
                    return AxieAwgOutputDacWidth.INTX48;
                }
                else
                {
                    return AxieAwgOutputDacWidth.WPRecision;
                }
            }

            set
            {
                // Each enum value sends its long-form keyword; values outside the six listed send
                // nothing.
                if (value == AxieAwgOutputDacWidth.WPRecision)
                {
                    this.Send(":TRAC1:DWID WPRecision");
                }
                else if (value == AxieAwgOutputDacWidth.WSPeed)
                {
                    this.Send(":TRAC1:DWID WSPeed");
                }
                else if (value == AxieAwgOutputDacWidth.INTX3)
                {
                    this.Send(":TRAC1:DWID INTX3");
                }
                else if (value == AxieAwgOutputDacWidth.INTX12)
                {
                    this.Send(":TRAC1:DWID INTX12");
                }
                else if (value == AxieAwgOutputDacWidth.INTX24)
                {
                    this.Send(":TRAC1:DWID INTX24");
                }
                else if (value == AxieAwgOutputDacWidth.INTX48)
                {
                    this.Send(":TRAC1:DWID INTX48");
                }
            }
        }

        /// <summary>
        /// Gets or sets the trace2 interplator mode.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual AxieAwgOutputDacWidth Trace2DWidth
        {
            get
            {
                // Trace 2 uses the same prefix table and WPRecision fallback as trace 1.
                string trace2DWidthString = this.Query(":TRAC2:DWID?");
                if (trace2DWidthString.StartsWith("WPR"))
                {
                    return AxieAwgOutputDacWidth.WPRecision;
                }
                else if (trace2DWidthString.StartsWith("WSP"))
                {
                    return AxieAwgOutputDacWidth.WSPeed;
                }
                else if (trace2DWidthString.StartsWith("INTX3"))
                {
                    return AxieAwgOutputDacWidth.INTX3;
                }
                else if (trace2DWidthString.StartsWith("INTX12"))
                {
                    return AxieAwgOutputDacWidth.INTX12;
                }
                else if (trace2DWidthString.StartsWith("INTX24"))
                {
                    return AxieAwgOutputDacWidth.INTX24;
                }
                else if (trace2DWidthString.StartsWith("INTX48"))
                {
                    return AxieAwgOutputDacWidth.INTX48;
                }
                else
                {
                    return AxieAwgOutputDacWidth.WPRecision;
                }
            }

            set
            {
                if (value == AxieAwgOutputDacWidth.WPRecision)
                {
                    this.Send(":TRAC2:DWID WPRecision");
                }
                else if (value == AxieAwgOutputDacWidth.WSPeed)
                {
                    this.Send(":TRAC2:DWID WSPeed");
                }
                else if (value == AxieAwgOutputDacWidth.INTX3)
                {
                    this.Send(":TRAC2:DWID INTX3");
                }
                else if (value == AxieAwgOutputDacWidth.INTX12)
                {
                    this.Send(":TRAC2:DWID INTX12");
                }
                else if (value == AxieAwgOutputDacWidth.INTX24)
                {
                    this.Send(":TRAC2:DWID INTX24");
                }
                else if (value == AxieAwgOutputDacWidth.INTX48)
                {
                    this.Send(":TRAC2:DWID INTX48");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this.Arm1ReducedNoiseFloor.
        /// </summary>
        /// <value>
        /// <c>true</c> if this.Arm1ReducedNoiseFloor is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool Arm1ReducedNoiseFloor
        {
            get
            {
                // The reduced noise floor reads true only for a numeric reply of exactly 1.
                double outputEnabled = this.QueryNumber(":ARM:RNO1?");
                return outputEnabled == 1 ? true : false;
            }

            set
            {
                // UpdateModelToInstrument writes this flag before the arm delays, and it skips a
                // channel's delays when the navigator's flag for that channel is on.
                this.Send(":ARM:RNO1 " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this.Arm2ReducedNoiseFloor.
        /// </summary>
        /// <value>
        /// <c>true</c> if this.Arm2ReducedNoiseFloor is turned ON; otherwise, <c>false</c>.
        /// </value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual bool Arm2ReducedNoiseFloor
        {
            get
            {
                double outputEnabled = this.QueryNumber(":ARM:RNO2?");
                return outputEnabled == 1 ? true : false;
            }

            set
            {
                this.Send(":ARM:RNO2 " + (value ? "ON" : "OFF"));
            }
        }

        /// <summary>
        /// Gets or sets the this.Carrier1Frequency.
        /// </summary>
        /// <value>The this.Carrier1Frequency.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Carrier1Frequency
        {
            get
            {
                // <Hz>,<relative>
                string strFreq = this.Query(":CARR1:FREQ?");
                string[] strFreqParts = strFreq.Split(new char[] { ',' });
                // The reply carries two comma-separated numbers, whole hertz and a fractional
                // part, and the property value is their sum. A reply without a comma makes
                // indexing the second part throw IndexOutOfRangeException.
                double sum = double.Parse(strFreqParts[0], CultureInfo.InvariantCulture) + double.Parse(strFreqParts[1], CultureInfo.InvariantCulture);
                return sum;
            }

            set
            {
                // based on the resolution:: relative|default = 0.01111
                long absolutePart = (long)value;
                // The value splits into whole hertz and the remaining fraction: 2500000000.25
                // gives 2500000000 and 0.25 and is sent as :CARR1:FREQ 2500000000,0.25.
                double relativePart = value - absolutePart;

                // A whole-number value such as 1000000 has a zero fraction and is sent alone, as
                // :CARR1:FREQ 1000000.
                if (relativePart == 0)
                {
                    this.Send(":CARR1:FREQ " + value);
                }
                else
                {
                    // The fraction is formatted with the invariant culture so it is always written
                    // with a period, and the whole part is a long with no decimal separator. The
                    // cast truncates toward zero, so -3.5 splits into -3 and -0.5.
                    this.Send(":CARR1:FREQ " + absolutePart + "," + relativePart.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.Carrier2Frequency.
        /// </summary>
        /// <value>The this.Carrier2Frequency.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double Carrier2Frequency
        {
            get
            {
                // <Hz>,<relative>
                string strFreq = this.Query(":CARR2:FREQ?");
                string[] strFreqParts = strFreq.Split(new char[] { ',' });
                // For a reply of 1000000000,0.5 the result is 1000000000.5; the reply format and
                // the effect of a missing comma are the same as for Carrier1Frequency.
                double sum = double.Parse(strFreqParts[0], CultureInfo.InvariantCulture) + double.Parse(strFreqParts[1], CultureInfo.InvariantCulture);
                return sum;
            }

            set
            {
                // based on the resolution:: relative|default = 0.01111
                long absolutePart = (long)value;
                // Channel 2 splits the value the same way as channel 1: 1.2e9 exactly has a zero
                // fraction and is sent in the single-value form.
                double relativePart = value - absolutePart;

                if (relativePart == 0)
                {
                    this.Send(":CARR2:FREQ " + value);
                }
                else
                {
                    this.Send(":CARR2:FREQ " + absolutePart + "," + relativePart.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Gets or sets the this.CarrierScale1.
        /// </summary>
        /// <value>The this.CarrierScale1.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double CarrierScale1
        {
            get
            {
                // The carrier scale is passed through unchanged in both directions, with no
                // clamping.
                return this.QueryNumber(":CARR1:SCAL?");
            }

            set
            {
                this.SendNumber(":CARR1:SCAL ", value);
            }
        }

        /// <summary>
        /// Gets or sets the this.CarrierScale2.
        /// </summary>
        /// <value>The this.CarrierScale2.</value>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public virtual double CarrierScale2
        {
            get
            {
                return this.QueryNumber(":CARR2:SCAL?");
            }

            set
            {
                this.SendNumber(":CARR2:SCAL ", value);
            }
        }

        /// <summary>
        /// Determines whether the specified model number is axie awg.
        /// </summary>
        /// <param name="modelNumber">The model number.</param>
        /// <returns>
        /// Value of <c>true</c> indicates that the specified model number is axie awg; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAxieAwg(string modelNumber)
        {
            // Only the exact text M8190A, or any text starting with M8195, qualifies, matching the
            // special case in GetInstrumentType. A null argument fails the equality test and then
            // throws on StartsWith.
            return modelNumber == "M8190A" || modelNumber.StartsWith("M8195", StringComparison.Ordinal);
        }

        /// <summary>
        /// Updates the model to instrument.
        /// </summary>
        /// <param name="model">The model.</param>
        public virtual void UpdateModelToInstrument(Implementation.AxieAwgNavigator model)
        {
            // A null navigator returns before any instrument traffic.
            if (model == null)
            {
                return;
            }

            AxieAwg hw = this;
            // The navigator's model number is turned into text and checked with IsAxieAwg; a model
            // that fails returns here and leaves the instrument untouched.
            bool isAxieAwg = AxieAwg.IsAxieAwg(model.InstrumentModelNumber.ToString());
            if (!isAxieAwg)
            {
                return;
            }

            // Running waveforms are aborted first, for the navigator's active channel or both
            // channels; an active-channel value outside the three handled sends no abort.
            if (model.ActiveChannel == AxieAwgActiveChannel.Both)
            {
                hw.Abort();
            }
            else if (model.ActiveChannel == AxieAwgActiveChannel.Ch1)
            {
                hw.Abort(1);
            }
            else if (model.ActiveChannel == AxieAwgActiveChannel.Ch2)
            {
                hw.Abort(2);
            }

            // Disable output before change the couple state. Otherwise, there is a delay when change the state.
            hw.Output1Enabled = false;
            hw.Output2Enabled = false;

            // Coupling is written only after both outputs have been switched off above.
            hw.InstrumentCoupleState = model.InstrumentCoupleState;

            // *OPC? returns only once the instrument has finished its pending operations, so the
            // coupling change completes before the clock sources are written. This wait passes
            // 5000, compared with 1000 for the waits after each raster source.
            this.Query("*OPC?", 5000);

            // Raster source 2 is written before source 1, each followed by its own *OPC? wait, and
            // UpdateModelFromInstrument reads them back in the same order.
            hw.FrequencyRasterSource2 = model.FrequencyRasterSource2;
            this.Query("*OPC?", 1000);
            hw.FrequencyRasterSource1 = model.FrequencyRasterSource1;
            this.Query("*OPC?", 1000);

            // The sample clock source, reference frequency and reference source are sent back to
            // back with no completion wait, the frequency before the source.
            hw.OutputSampleClockSource = model.OutputSampleClockSource;
            hw.ReferenceFrequency = model.ReferenceFrequency;
            hw.ReferenceSource = model.ReferenceSource;

            // In direct mode the DAC width comes from the direct bit mode (Bits12 to WSPeed,
            // anything else to WPRecision) and no carrier settings are sent; in any other mode the
            // navigator's trace width, carrier frequency and carrier scale are written.
            if (model.Ch1OutputMode == AxieAwgOutputMode.Direct)
            {
                hw.Trace1DWidth = this.OutputDirectModeToOutputDacWidth(model.Ch1DirectOutputMode);
                hw.Trace2DWidth = this.OutputDirectModeToOutputDacWidth(model.Ch1DirectOutputMode);
            }
            else
            {
                hw.Trace1DWidth = model.Trace1DWidth;
                hw.Carrier1Frequency = model.Carrier1Frequency;
                hw.CarrierScale1 = model.CarrierScale1;
            }

            // Both branches of this block write Trace2DWidth, so the trace 2 width left on the
            // instrument is the one set here, after the channel 1 block.
            if (model.Ch2OutputMode == AxieAwgOutputMode.Direct)
            {
                hw.Trace2DWidth = this.OutputDirectModeToOutputDacWidth(model.Ch2DirectOutputMode);
            }
            else
            {
                hw.Trace2DWidth = model.Trace2DWidth;
                hw.Carrier2Frequency = model.Carrier2Frequency;
                hw.CarrierScale2 = model.CarrierScale2;
            }
                        
            // set the format first to make the range on Dac1Voltage and Dac1VoltageOffset to the right one.
            string strFormat = " NRZ";
            // strFormat starts as NRZ and strDacType as DAC, so a channel 1 format or route
            // outside the switch cases keeps these starting texts.
            string strDacType = ":DAC";
            switch (model.Dac1Format)
            {
                case AxieAwgDacFormat.DNRZ:
                    {
                        strFormat = " DNRZ";
                        break;
                    }

                case AxieAwgDacFormat.NRZ:
                    {
                        strFormat = " NRZ";
                        break;
                    }

                case AxieAwgDacFormat.RZ:
                    {
                        strFormat = " RZ";
                        break;
                    }

                case AxieAwgDacFormat.Doublet:
                    {
                        strFormat = " DOUBlet";
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            // The route picks the subsystem prefix: with Output1Route AC and Dac1Format RZ the
            // commands are :AC1:FORM RZ, then :AC1:VOLTage:AMPLitude and :AC1:VOLT:OFFS with the
            // navigator's amplitude and offset.
            switch (model.Output1Route)
            {
                case AxieAwgOutputRoute.Direct:
                    {
                        strDacType = ":DAC";
                        break;
                    }

                case AxieAwgOutputRoute.AC:
                    {
                        strDacType = ":AC";
                        break;
                    }

                case AxieAwgOutputRoute.DC:
                    {
                        strDacType = ":DC";
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            // The format is sent before amplitude and offset, and all three go to the route's
            // subsystem, although Output1Route itself is written only near the end of the method.
            this.Send(strDacType + "1:FORM" + strFormat);
            this.SendNumber(strDacType + "1:VOLTage:AMPLitude ", model.Dac1Voltage);
            this.SendNumber(strDacType + "1:VOLT:OFFS ", model.Dac1VoltageOffset);

            // The same two variables are reused for channel 2, so a Dac2Format or Output2Route
            // outside the cases keeps the text chosen for channel 1 rather than the starting
            // values.
            switch (model.Dac2Format)
            {
                case AxieAwgDacFormat.DNRZ:
                    {
                        strFormat = " DNRZ";
                        break;
                    }

                case AxieAwgDacFormat.NRZ:
                    {
                        strFormat = " NRZ";
                        break;
                    }

                case AxieAwgDacFormat.RZ:
                    {
                        strFormat = " RZ";
                        break;
                    }

                case AxieAwgDacFormat.Doublet:
                    {
                        strFormat = " DOUBlet";
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            switch (model.Output2Route)
            {
                case AxieAwgOutputRoute.Direct:
                    {
                        strDacType = ":DAC";
                        break;
                    }

                case AxieAwgOutputRoute.AC:
                    {
                        strDacType = ":AC";
                        break;
                    }

                case AxieAwgOutputRoute.DC:
                    {
                        strDacType = ":DC";
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            // With Output2Route DC and Dac2Format Doublet the commands are :DC2:FORM DOUBlet, then
            // :DC2:VOLTage:AMPLitude and :DC2:VOLT:OFFS.
            this.Send(strDacType + "2:FORM" + strFormat);
            this.SendNumber(strDacType + "2:VOLTage:AMPLitude ", model.Dac2Voltage);
            this.SendNumber(strDacType + "2:VOLT:OFFS ", model.Dac2VoltageOffset);
            
            // The noise-floor flags are written before the delays, but the delay block below tests
            // the navigator's flags rather than a readback from the instrument.
            hw.Output1DiffOffset = model.Output1DiffOffset;
            hw.Output2DiffOffset = model.Output2DiffOffset;
            hw.Arm1ReducedNoiseFloor = model.Arm1ReducedNoiseFloor;
            hw.Arm2ReducedNoiseFloor = model.Arm2ReducedNoiseFloor;

            // A channel's arm delays are sent only when its reduced noise floor is off; with it
            // on, the instrument keeps whatever delays it already had. Each delay setter clamps to
            // the instrument's queried maximum.
            if (!model.Arm1ReducedNoiseFloor)
            {
                hw.ArmDelay1 = model.ArmDelay1;
                hw.ArmCoarseDelay1 = model.ArmCoarseDelay1;
            }

            if (!model.Arm2ReducedNoiseFloor)
            {
                hw.ArmDelay2 = model.ArmDelay2;
                hw.ArmCoarseDelay2 = model.ArmCoarseDelay2;
            }

            // Routes and output states come last, so the outputs switched off at the start stay
            // off until every other setting has been written; complement outputs are set after the
            // normal outputs.
            hw.Output1Route = model.Output1Route;
            hw.Output2Route = model.Output2Route;
            hw.Output1Enabled = model.Output1Enabled;
            hw.Output2Enabled = model.Output2Enabled;
            hw.Output1ComplementEnabled = model.Output1ComplementEnabled;
            hw.Output2ComplementEnabled = model.Output2ComplementEnabled;

            // Both raster values are written at the very end, after the raster sources chosen
            // earlier.
            hw.FrequencyRaster = model.FrequencyRaster;
            hw.ExternalFrequencyRaster = model.ExternalFrequencyRaster;
        }

        /// <summary>
        /// Updates the model from instrument.
        /// </summary>
        /// <param name="model">The model.</param>
        public virtual void UpdateModelFromInstrument(Implementation.AxieAwgNavigator model)
        {
            // A null navigator returns without sending any query.
            if (model == null)
            {
                return;
            }

            AxieAwg hw = this;
            // Models that fail IsAxieAwg skip the whole read, leaving the navigator as it was.
            bool isAxieAwg = AxieAwg.IsAxieAwg(model.InstrumentModelNumber.ToString());

            if (!isAxieAwg)
            {
                return;
            }

            // Unlike the write path, nothing is aborted or switched off before the state is read.
            model.InstrumentCoupleState = hw.InstrumentCoupleState;

            // The *OPC? waits follow the same order and values as the write path, although only
            // queries are made here.
            this.Query("*OPC?", 5000);

            model.FrequencyRasterSource2 = hw.FrequencyRasterSource2;
            this.Query("*OPC?", 1000);
            model.FrequencyRasterSource1 = hw.FrequencyRasterSource1;
            this.Query("*OPC?", 1000);

            model.OutputSampleClockSource = hw.OutputSampleClockSource;
            model.ReferenceFrequency = hw.ReferenceFrequency;
            model.ReferenceSource = hw.ReferenceSource;

            // Only trace 1's width is read. When it is an interpolated mode, both interpolated
            // modes and both trace widths in the navigator are set from it; a reply of INTX24, for
            // example, sets both modes to INTx24 and both widths to INTX24. For WPRecision or
            // WSPeed these navigator values are left as they were.
            AxieAwgOutputDacWidth trace1DWidth = hw.Trace1DWidth;
            if (trace1DWidth != AxieAwgOutputDacWidth.WPRecision && trace1DWidth != AxieAwgOutputDacWidth.WSPeed)
            {
                switch (trace1DWidth)
                {
                    case AxieAwgOutputDacWidth.INTX3:
                        model.InterpolatedMode1 = InterpolatedMode.INTx3;
                        model.InterpolatedMode2 = InterpolatedMode.INTx3;
                        break;
                    case AxieAwgOutputDacWidth.INTX12:
                        model.InterpolatedMode1 = InterpolatedMode.INTx12;
                        model.InterpolatedMode2 = InterpolatedMode.INTx12;
                        break;
                    case AxieAwgOutputDacWidth.INTX24:
                        model.InterpolatedMode1 = InterpolatedMode.INTx24;
                        model.InterpolatedMode2 = InterpolatedMode.INTx24;
                        break;
                    case AxieAwgOutputDacWidth.INTX48:
                        model.InterpolatedMode1 = InterpolatedMode.INTx48;
                        model.InterpolatedMode2 = InterpolatedMode.INTx48;
                        break;
                }

                model.Trace1DWidth = trace1DWidth;
                model.Trace2DWidth = trace1DWidth;
            }

            // Carrier frequency and scale are read for both channels whatever the output mode, and
            // each frequency getter needs a two-part reply from the instrument.
            model.Carrier1Frequency = hw.Carrier1Frequency;
            model.CarrierScale1 = hw.CarrierScale1;

            model.Carrier2Frequency = hw.Carrier2Frequency;
            model.CarrierScale2 = hw.CarrierScale2;

            model.Output1DiffOffset = hw.Output1DiffOffset;
            model.Output2DiffOffset = hw.Output2DiffOffset;
            // The noise-floor flags and all four arm delays are read unconditionally, whereas the
            // write path skips a channel's delays when its reduced noise floor is on.
            model.Arm1ReducedNoiseFloor = hw.Arm1ReducedNoiseFloor;
            model.Arm2ReducedNoiseFloor = hw.Arm2ReducedNoiseFloor;
            model.ArmDelay1 = hw.ArmDelay1;
            model.ArmCoarseDelay1 = hw.ArmCoarseDelay1;

            model.ArmDelay2 = hw.ArmDelay2;
            model.ArmCoarseDelay2 = hw.ArmCoarseDelay2;

            // The routes are read first because they choose the subsystem prefix for the DAC
            // format and level queries that follow.
            model.Output1Route = hw.Output1Route;
            model.Output2Route = hw.Output2Route;

            // type starts as DAC, so a route value outside the three cases keeps that prefix.
            string type = ":DAC";
            switch (model.Output1Route)
            {
                case AxieAwgOutputRoute.Direct:
                    type = ":DAC";
                    break;
                case AxieAwgOutputRoute.AC:
                    type = ":AC";
                    break;
                case AxieAwgOutputRoute.DC:
                    type = ":DC";
                    break;
            }

            // An unrecognized format reply leaves the navigator's Dac1Format unchanged, whereas
            // the Dac1Format property getter would fall back to DNRZ.
            string dac_format_query = this.Query(type + "1:FORM?");
            if (dac_format_query.StartsWith("DNRZ"))
            {
                model.Dac1Format = AxieAwgDacFormat.DNRZ;
            }
            else if (dac_format_query.StartsWith("DOUB"))
            {
                model.Dac1Format = AxieAwgDacFormat.Doublet;
            }
            else if (dac_format_query.StartsWith("NRZ"))
            {
                model.Dac1Format = AxieAwgDacFormat.NRZ;
            }
            else if (dac_format_query.StartsWith("RZ"))
            {
                model.Dac1Format = AxieAwgDacFormat.RZ;
            }

            // Amplitude and offset are read from the same route subsystem as the format, for
            // example :AC1:VOLTage:AMPLitude? when the route is AC.
            model.Dac1Voltage = this.QueryNumber(type + "1:VOLTage:AMPLitude?");
            model.Dac1VoltageOffset = this.QueryNumber(type + "1:VOLT:OFFS?");

            // type carries over from channel 1, so a channel 2 route outside the cases reuses
            // channel 1's prefix.
            switch (model.Output2Route)
            {
                case AxieAwgOutputRoute.Direct:
                    type = ":DAC";
                    break;
                case AxieAwgOutputRoute.AC:
                    type = ":AC";
                    break;
                case AxieAwgOutputRoute.DC:
                    type = ":DC";
                    break;
            }

            // Channel 2 uses the same prefix mapping as channel 1, and an unknown reply keeps the
            // navigator's Dac2Format.
            dac_format_query = this.Query(type + "2:FORM?");
            if (dac_format_query.StartsWith("DNRZ"))
            {
                model.Dac2Format = AxieAwgDacFormat.DNRZ;
            }
            else if (dac_format_query.StartsWith("DOUB"))
            {
                model.Dac2Format = AxieAwgDacFormat.Doublet;
            }
            else if (dac_format_query.StartsWith("NRZ"))
            {
                model.Dac2Format = AxieAwgDacFormat.NRZ;
            }
            else if (dac_format_query.StartsWith("RZ"))
            {
                model.Dac2Format = AxieAwgDacFormat.RZ;
            }

            model.Dac2Voltage = this.QueryNumber(type + "2:VOLTage:AMPLitude?");
            model.Dac2VoltageOffset = this.QueryNumber(type + "2:VOLT:OFFS?");
            
            // Output and complement states and the raster values are read last, in the same order
            // the write path sends them.
            model.Output1Enabled = hw.Output1Enabled;
            model.Output2Enabled = hw.Output2Enabled;
            model.Output1ComplementEnabled = hw.Output1ComplementEnabled;
            model.Output2ComplementEnabled = hw.Output2ComplementEnabled;

            model.FrequencyRaster = hw.FrequencyRaster;
            model.ExternalFrequencyRaster = hw.ExternalFrequencyRaster;
        }

        /// <summary>
        /// Gets the running status.
        /// </summary>
        /// <returns>run status</returns>
        public virtual int GetRunningStatus()
        {
            // The condition register reply is captured first, then *OPC? is sent, and only then is
            // the captured reply parsed.
            string data = this.Query("STAT:OPER:RUN:COND?");
            this.Query("*OPC?");
            // int.Parse uses the current culture and throws FormatException for a reply that is
            // not a whole number, such as an empty string or 1.0.
            return int.Parse(data);
        }

        /// <summary>
        /// Enables the channel running.
        /// </summary>
        /// <param name="channel">The channel.</param>
        public virtual void EnableChannelRunning(int channel)
        {
            // Channels 1 and 2 each start with their own immediate-initiate command, followed by
            // an *OPC? wait that passes 15000; any other channel number sends nothing.
            if (channel == 1)
            {
                this.Send(":INIT:IMM1");
                this.Query("*OPC?", 15000);
            }

            if (channel == 2)
            {
                this.Send(":INIT:IMM2");
                this.Query("*OPC?", 15000);
            }
        }

        /// <summary>
        /// Outputs the directmode to output dac width.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>AxieAwgOutputDacWidth value.</returns>
        public virtual AxieAwgOutputDacWidth OutputDirectModeToOutputDacWidth(AxieAwgOutputDirectMode mode)
        {
            // Bits12 maps to WSPeed, and Bits14 or any other value maps to WPRecision.
            // OutputDacWidthToOutputDirectMode reverses this, so Bits12 and Bits14 survive a round
            // trip.
            if (mode == AxieAwgOutputDirectMode.Bits12)
            {
                return AxieAwgOutputDacWidth.WSPeed;
            }

            if (mode == AxieAwgOutputDirectMode.Bits14)
            {
                return AxieAwgOutputDacWidth.WPRecision;
            }

            return AxieAwgOutputDacWidth.WPRecision;
        }

        /// <summary>
        /// Outputs the dac width to output direct mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>AxieAwgOutputDirectMode value.</returns>
        public virtual AxieAwgOutputDirectMode OutputDacWidthToOutputDirectMode(AxieAwgOutputDacWidth mode)
        {
            // WPRecision gives Bits14 and WSPeed gives Bits12. The interpolated widths INTX3
            // through INTX48 all give Bits14, so converting them back yields WPRecision rather
            // than the original width.
            if (mode == AxieAwgOutputDacWidth.WPRecision)
            {
                return AxieAwgOutputDirectMode.Bits14;
            }
            else if (mode == AxieAwgOutputDacWidth.WSPeed)
            {
                return AxieAwgOutputDirectMode.Bits12;
            }
            else
            {
                return AxieAwgOutputDirectMode.Bits14;
            }
        }
    }
}
