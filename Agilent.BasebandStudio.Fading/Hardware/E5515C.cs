using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Agilent.BasebandStudio.Fading;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.Hardware
{
	/// <summary>
	/// Implements the functions of a 
	/// <see cref="Agilent.BasebandStudio.Fading.ISourceOrchestrator"/> and an 
	/// <see cref="Agilent.BasebandStudio.Fading.ISinkOrchestrator"/>
	/// for the E5515C.  Provides access to the E5515C's 
	/// functions in support of multipath fading.
	/// </summary>
	/// <remarks>
	/// 	<seealso cref="Agilent.BasebandStudio.Fading.ISourceOrchestrator"/>
	/// 	<seealso cref="Agilent.BasebandStudio.Fading.ISinkOrchestrator"/>
	/// </remarks>
	internal class E5515C : InstrumentBase, ISourceOrchestrator, ISink, ISinkOrchestrator
	{
		#region Fields

		private static bool skipRevisionChecking = false;

		/// <summary>
		/// A table mapping query results to enumerations.
		/// </summary>
		private static readonly Hashtable queryResultsToFrequencyBands = new Hashtable();

		/// <summary>
		/// A table mapping enumerations to settings.
		/// </summary>
		private static readonly Hashtable frequencyBandsToSettings = new Hashtable();

		/// <summary>
		/// The GPIB-TL session.
		/// </summary>
		private uint gtlSession;

		/// <summary>
		/// A flag indicating whether the GPIB-TL session is open.
		/// </summary>
		private bool gtlSessionIsOpen;

		/// <summary>
		/// The GPIB-TL default resource manager.
		/// </summary>
		private uint gtlDefaultRM;

		private ChannelOrchestrator channelOrch;

		private string iSinkOperatingMode;

		private string iSinkBasebandFormat;

		/// <summary>
		/// A flag indicating whether open loop calibration data is valid or not.
		/// </summary>
		private bool openLoopCalibrationDataValid = false;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates a new E5515C source instrument controller object that 
		/// represents instrument with address 'hpib7::18::inst0'.
		/// </summary>
		internal E5515C() : base()
		{ }

		/// <summary>
		/// Creates a new E5515C source instrument controller object that
		/// represents instrument with address 'hpib&lt;gpib board 
		/// number&gt;::&lt;gpib address&gt;::inst0'.
		/// </summary>
		internal E5515C(string visaResourceName) : base(visaResourceName)
		{ }

		/// <summary>
		/// Populates both band tables. The Add calls throw on a duplicate key, which would make the
		/// type unusable.
		/// </summary>
		static E5515C()
		{
			queryResultsToFrequencyBands.Add("IMT2000", FrequencyBand.Imt2000);
			queryResultsToFrequencyBands.Add("JCDM", FrequencyBand.JapanCdma);
			queryResultsToFrequencyBands.Add("KPCS", FrequencyBand.KoreanPcs);
			queryResultsToFrequencyBands.Add("NMT450", FrequencyBand.Nmt450);
			queryResultsToFrequencyBands.Add("SEC800", FrequencyBand.Secondary800);
			queryResultsToFrequencyBands.Add("USC", FrequencyBand.USCellular);
			queryResultsToFrequencyBands.Add("USPC", FrequencyBand.USPcs);
			queryResultsToFrequencyBands.Add("CELL700", FrequencyBand.CdmaBandClass7);
			queryResultsToFrequencyBands.Add("USPC1900", FrequencyBand.CdmaBandClass14);
			queryResultsToFrequencyBands.Add("AWS", FrequencyBand.CdmaBandClass15);
			queryResultsToFrequencyBands.Add("PGSM", FrequencyBand.PGsm900);
			queryResultsToFrequencyBands.Add("EGSM", FrequencyBand.EGsm900);
			queryResultsToFrequencyBands.Add("RGSM", FrequencyBand.RGsm900);
			queryResultsToFrequencyBands.Add("DCS", FrequencyBand.Dcs1800);
			queryResultsToFrequencyBands.Add("PCS", FrequencyBand.Pcs1900);
			queryResultsToFrequencyBands.Add("GSM450", FrequencyBand.Gsm450);
			queryResultsToFrequencyBands.Add("GSM480", FrequencyBand.Gsm480);
			queryResultsToFrequencyBands.Add("GSM750", FrequencyBand.Gsm750);
			queryResultsToFrequencyBands.Add("GSM850", FrequencyBand.Gsm850);
			queryResultsToFrequencyBands.Add("TGSM810", FrequencyBand.TGsm810);

			frequencyBandsToSettings.Add(FrequencyBand.Imt2000, "IMT2000");
			frequencyBandsToSettings.Add(FrequencyBand.JapanCdma, "JCDMa");
			frequencyBandsToSettings.Add(FrequencyBand.KoreanPcs, "KPCS");
			frequencyBandsToSettings.Add(FrequencyBand.Nmt450, "NMT450");
			frequencyBandsToSettings.Add(FrequencyBand.Secondary800, "SECondary800");
			frequencyBandsToSettings.Add(FrequencyBand.USCellular, "USCellular");
			frequencyBandsToSettings.Add(FrequencyBand.USPcs, "USPCs");
			frequencyBandsToSettings.Add(FrequencyBand.CdmaBandClass7, "CELLular700");
			frequencyBandsToSettings.Add(FrequencyBand.CdmaBandClass14, "USPCs1900");
			frequencyBandsToSettings.Add(FrequencyBand.CdmaBandClass15, "AWService");
			frequencyBandsToSettings.Add(FrequencyBand.PGsm900, "PGSM");
			frequencyBandsToSettings.Add(FrequencyBand.EGsm900, "EGSM");
			frequencyBandsToSettings.Add(FrequencyBand.RGsm900, "RGSM");
			frequencyBandsToSettings.Add(FrequencyBand.Dcs1800, "DCS");
			frequencyBandsToSettings.Add(FrequencyBand.Pcs1900, "PCS");
			frequencyBandsToSettings.Add(FrequencyBand.Gsm450, "GSM450");
			frequencyBandsToSettings.Add(FrequencyBand.Gsm480, "GSM480");
			frequencyBandsToSettings.Add(FrequencyBand.Gsm750, "GSM750");
			frequencyBandsToSettings.Add(FrequencyBand.Gsm850, "GSM850");
			frequencyBandsToSettings.Add(FrequencyBand.TGsm810, "TGSM810");

			// A missing or unparsable setting leaves revision checking on. Parse and lookup
			// failures are swallowed on purpose.
			try
			{
				NameValueCollection appSettings = ConfigurationSettings.AppSettings;
				const string appSettingsKey = "E5515C.SkipRevisionChecking";
				// Boolean.Parse throws on a missing key (null), and that exception is caught
				// below.
				skipRevisionChecking = Boolean.Parse(appSettings[appSettingsKey]);
			}
			catch
			{ }
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the channel of the ChannelOrchestrator.
		/// </summary>
		private Channel Channel
		{
			get
			{
				Channel channel = null;
				if (channelOrch != null) channel = channelOrch.Channel;
				return channel;
			}
		}

		/// <summary>
		/// Gets a flag indicating whether Automatic Level Control (AlC) 
		/// is enabled.
		/// </summary>
		private bool AlcEnabled
		{
			get
			{
				bool enabled;
				string value = Query("CALL:CELL:POWer:ALC?");
				if (value.StartsWith("CLOS"))
					enabled = true;
				else if (value.StartsWith("OPEN"))
					enabled = false;
				else
					throw new IOException("Unidentified ALC loop mode.");
				return enabled;
			}
			set
			{
				string command = "CALL:CELL:POWer:ALC " +
					(value ? "CLOS" : "OPEN");
				Send(command);
			}
		}

		/// <summary>
		/// Gets and sets the digital impairments backoff as the instrument 
		/// reports and accepts it.
		/// </summary>
		private double ImpairmentsBackoff
		{
			get
			{
				return this.QueryDouble("DBUS:IBACkoff?");
			}
			set
			{
				const string format = "DBUS:IBACkoff {0:E}";
				Send(format, value);
			}
		}

		/// <summary>
		/// Gets the baseband format, e.g. "IS-2000" or "WCDMA".
		/// </summary>
		/// <value>The baseband format.</value>
		public override string BasebandFormat
		{
			get
			{
				string query = "SYSTem:APPLication:FORMat:NAME?";
				string result = Query(query).Replace("\"", "");
				return result;
			}
		}

		/// <summary>
		/// Returns a flag indicating whether the specified value is cdma2000.
		/// </summary>
		private static bool Is2000(string basebandFormat)
		{
			bool value = false;
			if(basebandFormat == "IS-2000/IS-95/AMPS")
				value = true;
			return value;
		}

		/// <summary>
		/// Returns a flag indicating whether the specified value is IS-856.
		/// </summary>
		private static bool Is856(string basebandFormat)
		{
			bool value = false;
			if(basebandFormat == "IS-856")
				value = true;
			return value;
		}

		/// <summary>
		/// Returns a flag indicating whether the specified value is WCDMA.
		/// </summary>
		private static bool IsWCDMA(string basebandFormat)
		{
			bool value = false;
			if(basebandFormat == "WCDMA")
				value = true;
			return value;
		}

		/// <summary>
		/// Returns a flag indicating whether the specified value is GSM/GPRS.
		/// </summary>
		private static bool IsGsmGprs(string basebandFormat)
		{
			bool value = false;
			if(basebandFormat == "GSM/GPRS")
				value = true;
			return value; 
		}

		/// <summary>
		/// Gets the symbol rate setting (measured in chips per second).
		/// </summary>
		/// <value>The symbol rate.</value>
		public override double SymbolRate
		{
			get
			{
				double rate = this.QueryDouble("DBUS:STATus:SRATe?");
				// 9.91E37 is the instrument's "not a number" response. It and NaN are both
				// reported as -1.
				if (Double.IsNaN(rate) || rate == 9.91E37)
					rate = -1;
				return rate;
			}
		}

		/// <summary>
		/// Gets the current setting of the occupied bandwidth (in Hertz), 
		/// which is a function of the format currently in use.
		/// </summary>
		/// <value>The occupied bandwidth.</value>
		public override double OccupiedBandwidth
		{
			get
			{
				double bandwidth = this.QueryDouble("DBUS:STATus:MBWidth?");
				if (Double.IsNaN(bandwidth) || bandwidth == 9.91E37)
					bandwidth = -1;
				return bandwidth;
			}
		}

		/// <summary>
		/// Gets the clock rate of the digital bus in bits per second.
		/// </summary>
		/// <value>The digital bus clock rate in bits per second.</value>
		public override double DigitalBusClockRate
		{
			get
			{
				return this.QueryDouble("DBUS:STATus:CRATe?");
			}
		}

		/// <summary>
		/// Gets and sets frequency band.
		/// </summary>
		private FrequencyBand FrequencyBand
		{
			get
			{
				// -1 stands for an unrecognised band. It is returned when the instrument's reply
				// is not in the lookup table.
				FrequencyBand frequencyBand = (FrequencyBand)(-1);
				string basebandFormat = this.BasebandFormat;
				// WCDMA has no band query here. It is always reported as the UARFCN band, and
				// setting any other band throws.
				if (IsWCDMA(basebandFormat))
				{
					frequencyBand = FrequencyBand.UtraFddDLUarfcn;
				}
				else
				{
					string query = "CALL:BAND?";
					if (IsGsmGprs(basebandFormat))
						query = "CALL:CHAN:BAND?";
					string queryResult = this.Query(query);
					if (queryResultsToFrequencyBands.ContainsKey(queryResult))
						frequencyBand = (FrequencyBand)queryResultsToFrequencyBands[queryResult];
				}
				return frequencyBand;
			}
			set
			{
				if (!Enum.IsDefined(typeof(FrequencyBand), value))
					throw new InvalidEnumArgumentException("FrequencyBand", (int)value, typeof(FrequencyBand));

				string basebandFormat = this.BasebandFormat;
				if (IsWCDMA(basebandFormat))
				{
					if (value == FrequencyBand.UtraFddDLUarfcn)
						return;
					string message = String.Format(CultureInfo.InvariantCulture,
						"The frequency band {0} is not supported for WCDMA. Only UTRA FDD DL UARFCN is supported for WCDMA format.",
						value.ToString());
					throw new ArgumentException(message);
				}
				// The table holds the long command forms, and the query table holds the short
				// reply forms of the same bands. New bands must be added to both.
				object setting = frequencyBandsToSettings[value];
				if (setting != null)
				{
					string query = "CALL:BAND ";
					if (IsGsmGprs(basebandFormat))
						query = "CALL:CHAN:BAND ";
					Send(query + setting.ToString());
				}
				else
				{
					string message = String.Format(CultureInfo.InvariantCulture, "Unsupported frequency band '{0}' for format '{1}'.",
						value.ToString(), basebandFormat);
					throw new ArgumentException(message);
				}
			}
		}

		/// <summary>
		/// Gets and sets the currently selected frequency channel.
		/// </summary>
		private int FrequencyChannel
		{
			get
			{
				int channelNumber = 0;
				if (IsGsmGprs(this.BasebandFormat))
					channelNumber = this.QueryInt32("CALL:CHAN:ARFCN?");
				else
					channelNumber = this.QueryInt32("CALL:CHANnel?");
				return channelNumber;
			}
			set
			{
				if (IsGsmGprs(this.BasebandFormat))
					Send("CALL:CHAN:ARFCN {0:D}", value);
				else
					Send("CALL:CHANnel {0:D}", value);
			}
		}

		/// <summary>
		/// Gets and sets the carrier frequency in Hertz.
		/// </summary>
		/// <remarks>
		/// The E5515C does not support setting radio frequency 
		/// directly. The carrier frequency is set indirectly via the
		/// FrequencyBand and Channel properties.
		/// </remarks>
		public override double CarrierFrequency
		{
			get
			{
				FrequencyChannels.BandClass bandClass = FrequencyChannels
					.GetBandClass(this.FrequencyBand);
				return bandClass.GetFrequency(this.FrequencyChannel, TransmitterType.Base);
			}
			set
			{
				string message = "The E5515C does not support setting arbitrary frequency in Hz.";
				throw new NotSupportedException(message);
			}
		}

		/// <summary>
		/// Returns a flag indicating whether or not the RFOutput can be disabled.
		/// </summary>
		public override bool RFOutputSupported
		{
			get {	return true; }
		}

		/// <summary>
		/// Gets and sets the carrier signal power in dBm.
		/// Returns the carrier signal's power, measured in dBm.
		/// </summary>
		/// <exception cref="T:Agilent.BasebandStudio.N5101A.IOException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="T:Agilent.BasebandStudio.N5101A.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="T:Agilent.BasebandStudio.N5101A.InstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		public override double RFPower
		{
			get { return this.QueryDouble("CALL:CELL:POWer?"); }
			set {
				const string format = "CALL:CELL:POWer {0:E}";
				Send(format, value);
			}
		}

		#endregion Properties

		#region Methods

		#region Client
		/// <summary>
		/// Connects to the device's GPIB interface using the GPIB/VISA address 
		/// or satellite hardware resource name specified in the class's constructor.
		/// <para>Opens the GPIB-TL interface.</para>
		/// </summary>
		/// <remarks>
		/// <seealso cref="Client.Connect()"/>
		/// <seealso cref="Client.Disconnect()"/>
		/// <seealso cref="Agilent.BasebandStudio.Visa.VisaInterop"/>
		/// </remarks>
		/// <exception cref="T:Agilent.BasebandStudio.Visa.VisaException">
		/// A runtime VISA error occurred.
		/// </exception>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientInstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.LockoutException">
		/// The active application, e.g. some other program such as the front panel of the source 
		/// instrument, has explicitly locked access over the instrument.
		/// </exception>
		public override void Connect()
		{
			base.Connect();
			// The GPIB-TL session is separate from the base session and is used only for the Go To
			// Local control.
			int viStatus = VisaInterop.OpenDefaultRM(out gtlDefaultRM);
			VisaSession.CheckStatus(viStatus);
			try
			{
				viStatus = VisaInterop.Open(gtlDefaultRM, this.VisaResourceName, 
					VisaAccessMode.NoLock, 0, out gtlSession);
				VisaSession.CheckStatus(viStatus);
				gtlSessionIsOpen = true;
			}
			catch
			{
				// Releases the resource manager if opening the session fails, so a failed Connect
				// leaves no handle open.
				VisaInterop.Close(gtlDefaultRM);
				throw;
			}
		}

		/// <summary>
		/// Disconnects from the device's interface.
		/// <para>Closes the GPIB-TL interface.</para>
		/// </summary>
		/// <remarks>
		/// <seealso cref="Client.Connect()"/>
		/// <seealso cref="Client.Disconnect()"/>
		/// <seealso cref="Agilent.BasebandStudio.Visa.VisaInterop"/>
		/// </remarks>
		/// <exception cref="T:Agilent.BasebandStudio.Visa.VisaException">
		/// A runtime VISA error occurred.
		/// </exception>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		public override void Disconnect()
		{
			base.Disconnect();
			// Both handles are closed only when the session opened. The close status codes are not
			// checked.
			if (gtlSessionIsOpen)
			{
				VisaInterop.Close(this.gtlSession);
				VisaInterop.Close(this.gtlDefaultRM);
				gtlSessionIsOpen = false;
			}
		}
		#endregion

		/// <summary>
		/// Displays the specified message in the status bar at the bottom of
		/// the source instrument's display.
		/// </summary>
		/// <param name="message">The message string.</param>
		internal void DisplayStatusMessage(string message)
		{
			const string format = "DBUS:STATus:BBSTudio \"{0}\"";
			Send(format, message);
		}

		/// <summary>
		/// Determines whether or not the specified instance of 
		/// the source orchestrator is capable of supporting noise 
		/// and fading.
		/// </summary>
		/// <exception cref="Agilent.BasebandStudio.Fading.FaderException">
		/// The specified instance is not supported.
		/// </exception>
		private void EnsureFaderCapable()
		{
            string identification = Query("*IDN?");
            string option = Query("*OPT?");

            // Don't support source instrument with model number( < E5515C?).  
            if (!Regex.IsMatch(identification, "E5515[C-Z]"))
            {
                string message = String.Format("Unsupported model number. " +
                    "Source instrument, \"{0}\", is not of type E5515C (or later chassis). " +
                    "Please revalidate the hardware configuration.", this.VisaResourceName);
                this.ThrowNewFaderException(message);
            }
            // Required options.
            StringCollection requiredOptions = new StringCollection();
            requiredOptions.Add("003 Flexible Radio Link");
            requiredOptions.Add("004 Digital Bus");

            // Each reported option string must match a required entry exactly to remove it.
            // Whatever is left is missing.
            foreach (string actualOption in option.Split(','))
                requiredOptions.Remove(actualOption);

            // Don't support an E5515C without the required options (003 and/or 004).
            if (requiredOptions.Count > 0)
            {
                string message = "Required options not installed. The following " +
                    "options are required in order to support the fader:  ";

                // How many options missing?
                if (requiredOptions.Count == 1)
                {
                    message = message.Replace("options are", "option is");
                    message = message.Replace("options", "option");
                }

                for (int i = 0; i < requiredOptions.Count; i++)
                {
                    message += requiredOptions[i];
                    if (i < requiredOptions.Count - 1)
                        message += ", ";
                    else
                        message += ".";
                }

                this.ThrowNewFaderException(message);
            }

            #region SKIP REVISION CHECKING
            // The configuration switch bypasses only the revision check. Model and option checks
            // still apply.
            if (skipRevisionChecking) return;
            #endregion

            // Don't support an E5515C with an unapproved, known revision.
            string supportErrorMessage = null;
            bool supported = E5515CSupportedApplications.EnsureSupportsFader(this, ref supportErrorMessage);
            if (! supported)
                this.ThrowNewFaderException(supportErrorMessage);
		}

		/// <summary>
		/// Disables the instrument's internal AWGN.
		/// </summary>
		private void DisableInternalAwgn()
		{
			// In AVCT or CW operating modes, or with GSM/GPRS, the internal AWGN is left alone.
			// These mode fields are captured by the sink's HandleChannelEnabling and
			// HandleChannelDisabling handlers.
			if (this.iSinkOperatingMode == "AVCT")
				return;
			else if (this.iSinkOperatingMode == "CW")
				return;
			else if (IsGsmGprs(this.iSinkBasebandFormat))
				return;
			if (this.QueryInt32("CALL:AWGNoise:POWer:STATe?") != 0)
			{
				Send("CALL:AWGNoise:POWer:STATe OFF");
				string message = "The source instrument's internal AWGN has been disabled. "
					+ "To add noise, please use the fader's AWGN as this noise source will "
					+ "be summed in after fading.";
				this.RaiseWarning(message);
			}
		}

		/// <summary>
		/// Disables the second cell.
		/// </summary>
		private void DisableCell2()
		{
			if (this.iSinkOperatingMode == "AVCT")
				return;
			else if (this.iSinkOperatingMode == "CW")
				return;
			else if (Is2000(this.iSinkBasebandFormat) || IsWCDMA(this.iSinkBasebandFormat))
			{
				if (this.QueryInt32("CALL:CELL2:POWer:STATe?") != 0)
				{
					Send("CALL:CELL2:POWer:STATe OFF");
					string message = "Cell 2 has been disabled. Cell 2 is not supported for fading.";
					this.RaiseWarning(message);
				}
			}
		}

		/// <summary>
		/// Enables external AWGN with the specified total noise power.
		/// </summary>
		/// <param name="value">The total noise power, in dBm.</param>
		private void EnableExternalAwgn(double value)
		{
			// In GSM/GPRS or CW mode no external AWGN command is sent at all.
			if (IsGsmGprs(this.iSinkBasebandFormat) || this.iSinkOperatingMode == "CW")
				return;
			const string format = "CALL:AWGNoise:EXTernal:POWer:SAMPlitude {0:E}";
			Send(format, value);
		}

		/// <summary>
		/// Disables the use of external AWGN.
		/// </summary>
		private void DisableExternalAwgn()
		{
			if (IsGsmGprs(this.iSinkBasebandFormat) || this.iSinkOperatingMode == "CW")
				return;
			this.Send("CALL:AWGNoise:EXTernal:POWer:STATe OFF");
		}

		/// <summary>
		/// Gets the value of the downlink Eb/Nt or NaN if the current format 
		/// does not support it (GW, GPRS, etc.).
		/// </summary>
		internal double GetEbNt()
		{
			double value = Double.NaN;
			string basebandFormat = this.BasebandFormat;
			if (Is2000(basebandFormat) || Is856(basebandFormat))
			{
				value = this.QueryDouble("CALL:STATus:TRAFfic:CELL:EBNTotal?");
				if (value == 9.91E37)
					value = Double.NaN;
			}
			return value;
		}

		/// <summary>Returns a summary of all the errors currently in the source instrument's error queue.</summary>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientInstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		public override Instrument.Error[] GetErrors()
		{
			ArrayList list = new ArrayList();
			// Reads until the instrument returns error code 0, which also empties its queue.
			for (Instrument.Error error = this.GetNextError(); error != null; error = this.GetNextError())
				list.Add(error);
			return (Instrument.Error[])list.ToArray(typeof(Instrument.Error));		
		}

		/// <summary>Returns the next error in the source instrument's error queue.</summary>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientInstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		internal Instrument.Error GetNextError()
		{
			Instrument.Error error = null;
			this.WriteLine("SYSTem:ERRor?");
			string result = this.ReadLine();
			// Expects a reply such as -100,"Command error". A reply with no quoted message throws
			// rather than ending the loop.
			Regex regex = new Regex(@"([+-]\d+),""(.*)""$");
			Match match = regex.Match(result); 
			if (match.Success)
			{
				int code = Int32.Parse(match.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
				string message = match.Groups[2].Value;
				// Code 0 means the queue is empty and is returned as null.
				if (code != 0) error = new Instrument.Error(code, message);
			}
			else
			{
				throw new InvalidOperationException("Could not parse error message");
			}
			return error;
		}

		/// <summary>Returns a string that identifies the source instrument.</summary>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientInstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		public override string GetIdentification()
		{
			return Query("*IDN?");
		}

		/// <summary>
		/// Gets the modulation backoff of the source.
		/// </summary>
		/// <value>A value between 0 (source only) and 1 (digital impairments only).</value>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientInstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		protected internal override double GetModulationBackoff()
		{
			double backoffDB = this.QueryDouble("DBUS:STATus:MBACkoff?");
			// The instrument reports backoff in dB with 3.0103 dB (10·log10(2)) not included. That
			// amount is subtracted before converting with 10^(dB/20). For example, a reported
			// -3.0103 becomes -6.0206 dB, which gives a linear ratio of 0.5.
			backoffDB -= 3.0102999566398119521373889472449; // add back -3 dB (in Log10 units)
			return Math.Pow(10.0, backoffDB / 20.0);
		}

		/// <summary> aka GpibControlREN aka viGpibControlREN </summary>
		[DllImport("agvisa32.dll", EntryPoint="viGpibControlREN")]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int GpibControlREN(uint vi, GpibRENMode mode);
		private enum GpibRENMode : ushort
		{
			DEASSERT = 0 ,
			ASSERT = 1 ,
			GTL_AND_DEASSERT = 2 ,
			ASSERT_AND_ADDRESS = 3 ,
			LLO = 4 ,
			ADDRESS_AND_LLO = 5 ,
			GTL = 6 ,
		}

		/// <summary>
		/// Sends a "Go To Local" signal on the GPIB bus.
		/// </summary>
		internal void GoToLocal()
		{
			int viStatus = GpibControlREN(this.gtlSession, GpibRENMode.GTL);
			VisaSession.CheckStatus(viStatus);
		}

		/// <summary>
		/// Returns a flag indicating whether the current baseband format is 
		/// cdma2000, IS-856, WCDMA, or GSM/GPRS.
		/// </summary>
		public override bool IsValidBasebandFormat(out string errorMessage)
		{
			errorMessage = null;
			string basebandFormat = this.BasebandFormat;
			if (Is2000(basebandFormat))
				return true;
			if (IsWCDMA(basebandFormat))
				return true;
			if (Is856(basebandFormat))
				return true;
			if (IsGsmGprs(basebandFormat))
				return true;
			errorMessage = "Unsupported format. "
				+ "Please switch to IS-2000, IS-856, WCDMA, or GSM/GPRS format.";
			return false;
		}

		/// <summary>Waits until all pending operations are complete.</summary>
		/// <exception cref="T:Agilent.BasebandStudio.Fading.Hardware.ClientException">
		/// There was an error performing the operation, e.g. the instrument was not connected.
		///       -or-
		/// The instrument returned an error in response to a query.
		///       -or-
		/// A value supplied in response to a query could not be parsed.
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.UnexpectedResultException">
		/// The result of the query was empty (as when the instrument stalls and eventually times out).
		/// </exception>
		/// <exception cref="Agilent.BasebandStudio.Fading.Hardware.ClientInstrumentNotFoundException">
		/// No instrument was found at the specific address.
		/// </exception>
		internal void OperationComplete()
		{
			Query("*OPC?");
		}

		/// <summary>
		/// Sends the appropriately scaled loss of each path in the given channel
		/// to the attention of the source instrument.
		/// </summary>
		private void SendPathLevels(Channel channel)
		{
			if (channel == null)
				throw new ArgumentNullException("channel");
			// With no paths nothing is sent, and the instrument keeps its previous levels.
			if (channel.Paths.Count == 0)
				return;

			// Store losses in an array.
			double[] pathLosses = new double[channel.Paths.Count];
			int index = 0;
			foreach (Path path in channel.Paths)
			{
				if (path.Enabled == true)
				{
					pathLosses[index] = path.Loss;
					index++;
				}
			}

			// Sort the array of losses in ascending order.
			Array.Sort(pathLosses, 0, index);

			// Convert to linear units and calculate the sum of linear path losses. 
			double sum = 0;
			// At most 12 levels are sent. Losses are sorted ascending first, so the 12 lowest-loss
			// (strongest) paths are the ones kept.
			int length = Math.Min(index, 12);
			for (int i = 0; i < length; i++)
			{
				// Loss in dB is converted to linear amplitude, 10^(-loss/20). A 6 dB loss gives
				// about 0.501 and a 0 dB loss gives 1.
				pathLosses[i] = Math.Pow(10.0, (-pathLosses[i] / 20.0));
				sum += pathLosses[i];
			}

			// Communicate a list of scaled, linear loss values to source instrument.
			string command = String.Format("DBUS:MPATh:LEVels {0}", length);
			for (int i = 0; i < length; i++)
			{
				// Each level is sent as its share of the summed amplitudes, so the levels sent add
				// up to 1. For losses of 0 and 6 dB the shares are about 0.666 and 0.334. If every
				// path is disabled, length is 0 and only the count is sent.
				double percent = (pathLosses[i] / sum);
				command += String.Format(NumberFormatInfo.InvariantInfo, ", {0:F7}", percent);
			}
			Send(command);
		}

		private void RaiseError(string message)
		{
			if (channelOrch != null)
				channelOrch.RaiseError(message);
		}

		private void RaiseWarning(string message)
		{
			if (channelOrch != null)
				channelOrch.RaiseWarning(message);
		}

		private void ThrowNewFaderException(string message)
		{
			if (channelOrch != null)
				channelOrch.ThrowNewFaderException(message);
		}

		#endregion Methods
		#region ISourceOrchestrator

		int ISourceOrchestrator.DigitalBusSyncTriggerCount
		{
			get { return 0; }
		}

		double ISourceOrchestrator.DigitalBusClockRate
		{
			get { return this.DigitalBusClockRate; }
		}

		ChannelOrchestrator ISourceOrchestrator.ChannelOrchestrator
		{
			get { return channelOrch; }
			set
			{
				if (!Object.ReferenceEquals(value, channelOrch))
					channelOrch = value;
			}
		}

		void ISourceOrchestrator.HandleChannelEnabling()
		{
			// When this instrument is also the sink, the sink handlers show the status messages
			// instead, so the source handlers stay silent to avoid writing them twice.
			if (!Object.ReferenceEquals(channelOrch.Sink, this))
			{
				if (!channelOrch.HardwareEnabled)
					DisplayStatusMessage("Fader Enabling");
				else
					DisplayStatusMessage("Fader Updating");
			}
		}

		void ISourceOrchestrator.HandleChannelEnabled()
		{
			if (!Object.ReferenceEquals(channelOrch.Sink, this))
			{
				DisplayStatusMessage("");
				this.GoToLocal();
			}
		}

		void ISourceOrchestrator.HandleChannelDisabling()
		{
			if (!Object.ReferenceEquals(channelOrch.Sink, this))
			{
				DisplayStatusMessage("Fader Disabling");
			}
		}

		void ISourceOrchestrator.HandleChannelDisabled()
		{
			if (!Object.ReferenceEquals(channelOrch.Sink, this))
			{
				DisplayStatusMessage("");
				this.GoToLocal();
			}
		}

		void ISourceOrchestrator.EnsureFaderCapable()
		{
			EnsureFaderCapable();
		}

		void ISourceOrchestrator.EnableDigitalBus()
		{
			string path = Query("DBUS:PATH:CONTrol?");
			// Any path reply beginning with "TO" counts as already routed to the bus, so nothing
			// is sent.
			if (! path.StartsWith("TO"))
			{
				Send("DBUS:PATH:CONTrol TOUTput");
				OperationComplete();
			}
		}

		void ISourceOrchestrator.DigitalBusSyncTriggering(int triggerIndex)
		{
		}

		void ISourceOrchestrator.DigitalBusSyncTriggered(int triggerIndex)
		{
		}

		void ISourceOrchestrator.DisableDigitalBus()
		{
			Send("DBUS:PATH:CONTrol INTernal");
			OperationComplete();
		}

		void ISourceOrchestrator.UploadChannelSettings(ChannelSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
            string identification = GetIdentification();

            // Don't support source instrument with model number( < E5515C?).  
            if (!Regex.IsMatch(identification, "E5515[C-Z]"))
            {
                string message = String.Format("Unsupported model number. " +
                    "Source instrument, \"{0}\", is not of type E5515C (or later chassis). " +
                    "Please revalidate the hardware configuration.", this.VisaResourceName);
                this.ThrowNewFaderException(message);
            }
			string errorMessage;
			if (IsValidBasebandFormat(out errorMessage))
			{
				settings.CarrierPower = this.RFPower;
				string operatingMode = this.Query("CALL:CELL:OPERating:MODE?");
				// In CW mode the frequency is read directly in Hz. In D2KT it comes from band and
				// channel only while downlink auto is on.
				if (operatingMode == "CW")
				{
					settings.CarrierFrequency = this.QueryDouble("CALL:CELL:RFGenerator:FREQuency?");
				}
				else if(operatingMode == "D2KT")
				{
					bool downlinkAuto = (0 != this.QueryInt32("CALL:CELL:CONTrol:DOWNlink:FREQuency:AUTO?"));
					if (downlinkAuto)
					{
						settings.SetFrequency(this.FrequencyBand, this.FrequencyChannel, TransmitterType.Base);
						settings.EnableFrequencyChannels();
					}
					else
					{
						settings.CarrierFrequency = this.QueryDouble("CALL:CELL:RFGenerator:FREQuency?");
						settings.DisableFrequencyChannels();
					}
				}
				else
				{
					settings.SetFrequency(this.FrequencyBand, this.FrequencyChannel, TransmitterType.Base);
					settings.EnableFrequencyChannels();
				}
				settings.ModulationBackoff = this.GetModulationBackoff();
				settings.DataRate = this.DigitalBusClockRate;
				settings.SymbolRate = this.SymbolRate;
				settings.OccupiedBandwidth = this.OccupiedBandwidth;
			}
			else
			{
				throw new InvalidOperationException(errorMessage);
			}
			// Returns the instrument to front-panel control once the settings have been read.
			this.GoToLocal();
		}

		#endregion // ISourceOrchestrator
		#region ISinkOrchestrator

		ChannelOrchestrator ISinkOrchestrator.ChannelOrchestrator
		{
			get { return channelOrch; }
			set
			{
				if (! Object.ReferenceEquals(value, channelOrch))
					channelOrch = value;
			}
		}

		void ISinkOrchestrator.HandleChannelEnabling()
		{
			// Captures mode and format for the Apply, AWGN and cell-2 helpers, which read these
			// fields instead of querying the instrument again.
			iSinkOperatingMode = Query("CALL:CELL:OPERating:MODE?");
			iSinkBasebandFormat = this.BasebandFormat;
			if (!channelOrch.HardwareEnabled)
				DisplayStatusMessage("Fader Enabling");
			else
				DisplayStatusMessage("Fader Updating");
		}

		void ISinkOrchestrator.HandleChannelEnabled()
		{
			this.DisplayStatusMessage("Impairments " +
				(this.Channel.ImpairmentsEnabled ? "On" : "Off"));
			this.GoToLocal();
		}

		void ISinkOrchestrator.HandleChannelDisabling()
		{
			iSinkOperatingMode = Query("CALL:CELL:OPERating:MODE?");
			iSinkBasebandFormat = this.BasebandFormat;
			DisplayStatusMessage("Fader Disabling");
			// The call or session is ended before the fader is disabled, except in CW mode where
			// none exists. IS-856 uses session close and the other formats use call end.
			if (iSinkOperatingMode != "CW")
			{
				if (Is856(iSinkBasebandFormat))
				{
					Send("CALL:SCLose");
				}
				else
				{ 
					Send("CALL:END");
				}
			}
		}

		void ISinkOrchestrator.HandleChannelDisabled()
		{
			DisplayStatusMessage("");
			this.GoToLocal();
		}

		void ISinkOrchestrator.EnsureFaderCapable()
		{
			EnsureFaderCapable();
		}

		void ISinkOrchestrator.EnableDigitalBus()
		{
			Send("DBUS:PATH:CONTrol TOINput");
			OperationComplete();
		}

		void ISinkOrchestrator.Apply()
		{
			// Calibration status is queried only until it has once been seen valid. After that the
			// cached flag skips the query for the life of this object.
			if (! openLoopCalibrationDataValid)
			{
				string data = Query("PL13:CALibration:DATA:STATus? \"VCOLDCOE\"");
				if (data == "VALID_DATA")
				{
					openLoopCalibrationDataValid = true;
				}
				else
				{
					string message = "Invalid calibration data. "+
						"The Open Loop ALC Calibration must be performed "+
						"prior to enabling the fader.";
					// ThrowNewFaderException does nothing when no orchestrator is attached, so
					// with no orchestrator execution continues past this point.
					this.ThrowNewFaderException(message);
				}
			}
			if (IsGsmGprs(this.iSinkBasebandFormat))
			{
				if (this.iSinkOperatingMode == "CW" || this.iSinkOperatingMode == "OFF" || this.iSinkOperatingMode == "GFDT")
				{
					string message = "Unsupported Operating Mode. Please set the Operating "
						+ "Mode to one of the following: Active Cell, GSM BCH, GSM BCH+TCH, "
						+ "GPRS BCH, GPRS BCH+PDTCH, GPRS BCH+TCH+PDTCH, EGPRS BCH, "
						+ "EGPRS BCH+PDTCH, EGPRS BCH+TCH+PDTCH.";
					this.RaiseWarning(message);
				}
			}
			else if(iSinkOperatingMode != "CALL" && iSinkOperatingMode != "D2KT")
			{
				string message = "Unsupported Operating Mode. "+
					"The Operating Mode should be set to Active Cell when used with the fader.";
				this.RaiseWarning(message);
			}
			// Drains the instrument's error queue so that the errors collected at the end of Apply
			// come only from the commands sent here.
			GetErrors();
			if(this.Channel is MultipathFadingChannel && this.Channel.Paths.Count > 0)
			{
				MultipathFadingPath path = (MultipathFadingPath)this.Channel.Paths[0];
				// Only path 0 is checked, and only for a multipath fading channel. A nonzero delay
				// produces a warning and does not stop the apply.
				if(path.Delay != 0d)
				{
					string message = "The delay for path at index 0 must be set to zero seconds "
						+ "to reduce transients between fading profiles.";
					FaderError error = new FaderError(ErrorLevel.Warning, message, this.Channel, path);
					if(this.channelOrch != null)
						this.channelOrch.ErrorListener.ErrorOccurred(error);
				}
			}
			DisableInternalAwgn();
			DisableCell2();

			//Compensate for bus timing difference
			double latency = Channel.FaderBandwidthTable.ApproximateLatency;
			// The fader's approximate latency is reduced by a fixed bus timing difference that
			// depends on the format. WCDMA takes no reduction here, so its full latency goes to
			// the WCDMA branch below.
			if (Is2000(iSinkBasebandFormat) || Is856(iSinkBasebandFormat))
				latency -= 7.3287480e-7;
			else if (IsGsmGprs(iSinkBasebandFormat))
				latency -= 6.778903480480337e-7;
			// Delays are expressed in digital-bus clock periods: latency in seconds times the
			// channel data rate. For example, 2e-6 s of remaining latency at 3.84e6 bits per
			// second gives about 7.68 periods.
			double latencyTPlus = latency * Channel.DataRate;
			double tx = latencyTPlus;
			double rx = 0d;
			
			// For WCDMA the compensation moves from the transmit side to the receive side: receive
			// takes three quarters of the transmit figure less 24 and transmit becomes zero. For
			// example, tx = 100 gives rx = 75 - 24 = 51 and tx = 0. The result can be negative
			// when tx is below 32.
			if(IsWCDMA(iSinkBasebandFormat))
			{
				//Compensate for additional delays caused by filter applications
				rx	= 0.75 * tx;
				tx = 0d;
				rx -=24d;
			}
			

			Send("DBUS:PATH:DELay:TX:EXTernal {0:E}", tx);
			Send("DBUS:PATH:DELay:RX:EXTernal {0:E}", rx);


			// The ALC loop is opened during fading. RestoreSettings closes it again.
			AlcEnabled = false;

			// Set center frequency of cell.
			if (iSinkOperatingMode == "CW")
			{
				Send("CALL:CELL:RFGenerator:FREQuency {0:R}", Channel.CarrierFrequency);
			}
			else if (iSinkOperatingMode == "D2KT")
			{
				// Band and channel are written only when they differ from the instrument's current
				// values. A failure becomes a warning, so the apply continues on the old
				// frequency.
				if(Channel.FrequencyChannelsEnabled)
				{
					Send("CALL:CELL:CONTrol:DOWNlink:FREQuency:AUTO ON");
					try
					{
						if (this.FrequencyBand != this.Channel.FrequencyBand)
							this.FrequencyBand = this.Channel.FrequencyBand;
						if (this.FrequencyChannel != this.Channel.FrequencyChannel)
							this.FrequencyChannel = this.Channel.FrequencyChannel;					
					}
					catch(Exception error)
					{
						RaiseWarning(error.Message);
					}
				}
				else
				{
					Send("CALL:CELL:CONTrol:DOWNlink:FREQuency:AUTO OFF");
					Send("CALL:CELL:RFGenerator:FREQuency {0:R}", Channel.CarrierFrequency);
				}
			}
			else
			{
				if(Channel.FrequencyChannelsEnabled)
				{
					try
					{
						if (this.FrequencyBand != this.Channel.FrequencyBand)
							this.FrequencyBand = this.Channel.FrequencyBand;
						if (this.FrequencyChannel != this.Channel.FrequencyChannel)
							this.FrequencyChannel = this.Channel.FrequencyChannel;
					}
					catch(Exception error)
					{
						RaiseWarning(error.Message);
					}
				}
				else
				{
					// Outside CW and D2KT modes the instrument takes frequency only by band and
					// channel, so a Hz-only channel cannot be applied and only produces a warning.
					string message = "The E5515C does not support setting carrier "
						+ "frequency directly in Hz. Please select a frequency band and channel.";
					RaiseWarning(message);
				}
			}


			DisableExternalAwgn();
			// Backoff is zeroed before power and noise are written and is only restored once they
			// are set. Any change to this order must keep the backoff at zero while RFPower and
			// the noise amplitude are sent.
			ImpairmentsBackoff = 0;		//Set the modulation backoff ratio to zero
			// Both carrier and noise power have the channel's power offset removed, so the
			// instrument outputs levels that the fader's gain brings back to the requested values.
			RFPower = Channel.CarrierPower - Channel.PowerOffset;
			if (Channel.Enabled && Channel.ImpairmentsEnabled && Channel.AwgnEnabled)
			{
				double adjustedNoisePower = Channel.NoisePower - Channel.PowerOffset;
				EnableExternalAwgn(adjustedNoisePower);
			}
			//Put the modulation backoff back in place
			ImpairmentsBackoff = 20.0 * Math.Log10(Channel.GetImpairmentsBackoff());
			SendPathLevels(Channel);
			// Accumulate and convert errors to FaderException
			Instrument.Error[] errors = this.GetErrors();
			foreach (Instrument.Error error in errors)
				RaiseError(String.Format("{0:D},\"{1}\"", error.Code, error.Message));
		}

		void ISinkOrchestrator.RestoreSettings()
		{
			AlcEnabled = true;
			ImpairmentsBackoff = 0;
			DisableExternalAwgn();
			// Restores a single path at full level, the state that Apply replaced with the
			// channel's path list.
			Send("DBUS:MPATh:LEVels 1,1");
			Send("DBUS:PATH:DELay:RX:EXTernal 0");
			Send("DBUS:PATH:DELay:TX:EXTernal 0");
		}

		void ISinkOrchestrator.DisableDigitalBus()
		{
			string path = Query("DBUS:PATH:CONTrol?");
			// Only input-side routes (TOI or TOQ) are switched back to TOUTput. Other paths are
			// left as they are.
			if (path.StartsWith("TOI") || path.StartsWith("TOQ"))
			{
				Send("DBUS:PATH:CONTrol TOUTput");
				OperationComplete();
			}
		}

		#endregion // ISinkOrchestrator
	}
}
