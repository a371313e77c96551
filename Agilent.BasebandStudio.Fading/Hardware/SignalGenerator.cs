/*
 * Drives a vector signal generator with SCPI text commands in two roles of a fading channel: as
 * the source, whose baseband goes out over the LVDS digital bus, and as the sink, whose DACs take
 * their input from the external digital bus and whose RF output level is set. Both roles share one
 * ChannelOrchestrator in channelOrch, which calls the Handle* hooks around enabling and disabling,
 * the digital-bus and sync-trigger steps, UploadChannelSettings to copy the source's settings into
 * a ChannelSettings, and Apply and RestoreSettings on the sink. Two settings snapshots are kept.
 * One is taken before fading is enabled and one once it runs. UploadChannelSettings passes the
 * second and a fresh snapshot to ApplyDiffs on the first, and RestoreSettings writes that first
 * snapshot back. The class also reads instrument properties, drains the error queue, checks model
 * and firmware, and collects per-channel power and rate for CDMA2000 and WCDMA Eb/No use.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections.Specialized;

namespace Agilent.BasebandStudio.Fading.Hardware
{
	/// <summary>
	/// Container for SherlockESG hardware settings and operations.
	/// </summary>
	internal class SignalGenerator : InstrumentBase, ISourceOrchestrator, ISink, ISinkOrchestrator
	{
		/// <summary>
		/// Model numbers accepted by EnsureValidIdentificationResponse; matched exactly against the
		/// trimmed second field of the *IDN? reply.
		/// </summary>
		private static readonly ArrayList SupportedModels;
		/// <summary>
		/// Shared by the source and sink roles; most handlers dereference it without a null check,
		/// so it must be set before the orchestrator calls them.
		/// </summary>
		private ChannelOrchestrator channelOrch;
        /// <summary>
        /// Uplink timing offset as read on the first enabling; later updates subtract latency from
        /// this value rather than from an already shifted one, and HandleChannelDisabling writes it
        /// back.
        /// </summary>
        private int iSourceOrchRealTimeWcdmaUplinkInitialTimingOffset;
        /// <summary>
        /// Snapshot taken by the sink role when fading first enables; RestoreSettings writes it
        /// back to the instrument.
        /// </summary>
        private SaveRestorePropertyCollection faderEnablingSaveRestoreProperties;
        /// <summary>
        /// Snapshot taken by the sink role once fading is in operation; UploadChannelSettings
        /// compares it with the current settings.
        /// </summary>
        private SaveRestorePropertyCollection faderEnabledSaveRestoreProperties;

		#region Construction, destruction, finalization
		/// <summary>
		/// The list is wrapped read-only after filling, so no later code can add or remove accepted
		/// models.
		/// </summary>
		static SignalGenerator()
		{
			SupportedModels = new ArrayList();

			SupportedModels.Add("E4438C");
			SupportedModels.Add("E8267C");
			SupportedModels.Add("E8267D");

			SupportedModels = ArrayList.ReadOnly(SupportedModels);
		}

		/// <summary>
		/// Creates neither a connection nor the two snapshot collections; the sink handlers and
		/// UploadChannelSettings need the collections that the other constructor creates.
		/// </summary>
		internal SignalGenerator()
		{ }

		/// <summary>
		/// Creates the two snapshot collections empty; the sink HandleChannelEnabling and
		/// HandleChannelEnabled fill them.
		/// </summary>
		internal SignalGenerator(string visaResourceName)
			: base(visaResourceName)
		{
			faderEnablingSaveRestoreProperties = new SaveRestorePropertyCollection();
			faderEnabledSaveRestoreProperties = new SaveRestorePropertyCollection();

		}
		#endregion Construction, destruction, finalization

		#region Constants and Fields

		/// <summary>
		/// RF output level Apply last wrote, already rounded to 0.01; UploadCarrierPower compares
		/// the instrument's current power with it to tell whether the user changed the power since.
		/// </summary>
		internal double AppliedRFPower = 0;
		/// <summary>
		/// Carrier power last reported into ChannelSettings; NaN means nothing has been uploaded
		/// yet, and Apply seeds it from RFPower in that case.
		/// </summary>
		internal double UploadedRFPower = Double.NaN;
		/// <summary>
		/// AWGN state of the channel at the last Apply; UploadCarrierPower uses a change in it to
		/// resend the last uploaded power.
		/// </summary>
		internal bool AppliedAwgn = false;
		/// <summary>
		/// Lets EnableAlcSearches and DisableAlcSearches send their command only on a real change;
		/// starts false, so the first DisableAlcSearches call always sends.
		/// </summary>
		private bool alcSearchesDisabled = false;
		#endregion Constants and Fields

		#region Private methods

		/// <summary>
		/// Null when no orchestrator is attached; Apply and the uplink branch of the source
		/// HandleChannelEnabling dereference it, so they need an orchestrator.
		/// </summary>
		private Channel Channel
		{
			get
			{
				Channel channel = null;

				if (channelOrch != null)
				{
					channel = channelOrch.Channel;
				}

				return channel;
			}
		}

		#endregion Private methods

		#region ISourceOrchestrator Members

		/// <summary>
		/// Two sync stages when an ARB or TDMA format is running, one otherwise;
		/// DigitalBusSyncTriggering acts on stage indices 0 and 1 to match.
		/// </summary>
		int ISourceOrchestrator.DigitalBusSyncTriggerCount
		{
			get
			{
				int count = 1;

				if (AnyArbEnabled || AnyTdmaEnabled)
				{
					count = 2;
				}

				return count;
			}
		}

		double ISourceOrchestrator.DigitalBusClockRate
		{
			get
			{
				return DigitalBusClockRate;
			}
		}

		/// <summary>
		/// Writes the same field as the sink-side property, so setting either role's orchestrator
		/// sets both.
		/// </summary>
		ChannelOrchestrator ISourceOrchestrator.ChannelOrchestrator
		{
			get
			{
				return channelOrch;
			}
			set
			{
				if (value != channelOrch)
				{
					channelOrch = value;
				}
			}
		}

		/// <summary>
		/// The status message is shown here only when this generator is not also the sink, because
		/// the sink HandleChannelEnabling shows the same messages; a HardwareEnabled channel means
		/// an update rather than a first enable.
		/// </summary>
		void ISourceOrchestrator.HandleChannelEnabling()
		{
			if (object.ReferenceEquals(channelOrch.Sink, this) == false)
			{
				if (channelOrch.HardwareEnabled == false)
				{
					DisplayStatusWindowMessage("FADER ENABLING");
				}
				else
				{
					DisplayStatusWindowMessage("FADER UPDATING");
				}
			}

            // For the real-time WCDMA uplink format, the frame timing offset is moved earlier by
            // the fader latency in chips so the faded signal stays aligned.
            if (this.BasebandFormat == "RT WCDMA UL")
            {
                if (channelOrch.HardwareEnabled == false)
                {
                    // Read only while the hardware is not yet enabled, so an update keeps the
                    // original offset instead of capturing an already compensated one.
                    iSourceOrchRealTimeWcdmaUplinkInitialTimingOffset = this.QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TOFFset?");
                }

                // TimingOffset
                double fLatencyInSeconds = this.Channel.FaderBandwidthTable.ApproximateLatency;
                double fChipRate = this.QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:CRATe?");
                // Example: 50 µs latency at 3.84e6 chips/s rounds to 192 chips; with an original
                // offset of 10 the command sends -182.
                int iLatencyInChips = (int)Math.Round(fLatencyInSeconds * fChipRate);

                this.Send(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TOFFset {0:D}", iSourceOrchRealTimeWcdmaUplinkInitialTimingOffset - iLatencyInChips);
            }
		}

		/// <summary>
		/// Runs after fading is running; for the real-time uplink format a SINGle sync mode is
		/// passed through CONTinuous and set back to SINGle.
		/// </summary>
		void ISourceOrchestrator.HandleChannelEnabled()
		{
            if (this.BasebandFormat == "RT WCDMA UL")
            {
                string operationalMode = this.Query(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:SYNC:MODE?");
                // The reply is compared by prefix, so both the short and the long form of the mode
                // name match.
                if (operationalMode.StartsWith("SING"))
                {
                    Send(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:SYNC:MODE CONTinuous");
                    Send(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:SYNC:MODE SINGle");
                }
            }

			// Status text is left to the sink handler when this generator is also the sink.
			if (object.ReferenceEquals(channelOrch.Sink, this) == false)
			{
				DisplayStatusWindowMessage("FADER IN OPERATION");
			}
		}

		/// <summary>
		/// Writes back the offset saved at the first enabling before fading stops, undoing the
		/// latency shift.
		/// </summary>
		void ISourceOrchestrator.HandleChannelDisabling()
		{
			if (object.ReferenceEquals(channelOrch.Sink, this) == false)
			{
				DisplayStatusWindowMessage("FADER DISABLING");
			}

            if (this.BasebandFormat == "RT WCDMA UL")
            {
                // TimingOffset
                this.Send(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TOFFset {0:D}", iSourceOrchRealTimeWcdmaUplinkInitialTimingOffset);
            }
		}

		/// <summary>
		/// Clears the status window and returns the front panel to local control, unless the sink
		/// handler on this same instrument does it.
		/// </summary>
		void ISourceOrchestrator.HandleChannelDisabled()
		{
			if (object.ReferenceEquals(channelOrch.Sink, this) == false)
			{
				DisplayStatusWindowMessage("");
				GoToLocal();
			}
		}
        
		/// <summary>
		/// Checks model and firmware first (throws on failure), then the baseband format; both
		/// failures go through ThrowNewFaderException.
		/// </summary>
		void ISourceOrchestrator.EnsureFaderCapable()
		{
			EnsureValidIdentificationResponse();

			string errorMessage;
			if (IsValidBasebandFormat(out errorMessage) == false)
			{
				ThrowNewFaderException(errorMessage);
			}
		}
        
		/// <summary>
		/// Turns on LVDS output of samples with markers off, then blocks on *OPC? until the
		/// instrument has processed the three commands.
		/// </summary>
		void ISourceOrchestrator.EnableDigitalBus()
		{
			Send(":DIAGnostic:BBG:LVDS:OUTPut:MARKers 0");
			Send(":DIAGnostic:BBG:LVDS:OUTPut:TYPE SAMPles");
			Send(":DIAGnostic:BBG:LVDS:OUTPut:STATe ON");

			OperationComplete();
		}

		/// <summary>
		/// Stage 0 sets a running TDMA format to trigger continuously from the LVDS external input
		/// and turns on MCSYnc from LVDS; stage 1 does the trigger setup for a running ARB format,
		/// or sends TDMA diagnostic writes when only TDMA runs.
		/// </summary>
		void ISourceOrchestrator.DigitalBusSyncTriggering(int triggerIndex)
		{
			switch (triggerIndex)
			{
				case 0:
					if (AnyTdmaEnabled)
					{
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce EXT");
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:DELay:STATe OFF");
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:SLOPe POSitive");
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:SOURce LVDS");
						Send(":SOURce:RADio:CURRent:TRIGger:TYPE CONTinuous");
						Send(":SOURce:RADio:CURRent:TRIGger:TYPE:CONTinuous:TYPE TRIGger");
					}
					// MCSYnc from LVDS with positive polarity is turned on in stage 0 whatever
					// format is running; DigitalBusSyncTriggered turns it off again.
					Send(":DIAG:BBG:MCSYnc:SOURce LVDS");
					Send(":DIAG:BBG:MCSYnc:POLarity POSitive");
					Send(":DIAG:BBG:MCSYnc:STATe ON");
					if (AnyTdmaEnabled)
					{
						Send(":DIAG:BBG:MON \"WW A6000040 002D\"");  // Disable synchro and evaluate the main memory area
						Send(":DIAG:BBG:MON \"ww A608003A 0\"");	// More manipulations on the RAM area to enable master/slaves mode
					}
					// Waits up to StreamingSwitchTimeout (two minutes) for the instrument to
					// finish, instead of the default I/O timeout.
					OperationComplete(StreamingSwitchTimeout);
					break;

				case 1:
					// ARB takes precedence: when both ARB and TDMA report enabled, only the ARB
					// branch runs in stage 1.
					if (AnyArbEnabled)
					{
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce EXT");
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:DELay:STATe OFF");
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:SLOPe POSitive");
						Send(":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:SOURce LVDS");
						Send(":SOURce:RADio:CURRent:TRIGger:TYPE CONTinuous");
						Send(":SOURce:RADio:CURRent:TRIGger:TYPE:CONTinuous:TYPE TRIGger");
						Send(":DIAG:BBG:MON \"WW A6383010 3\"");
					}
					else if (AnyTdmaEnabled)
					{
						Send(":DIAG:BBG:MON \"WW A6000040 0225\"");
						Send(":DIAG:BBG:MON \"ww A608003A 1\"");
						Send(":DIAG:BBG:MON \"ww A6000050 10\"");
						Send(":DIAG:BBG:MON \"ww A6000050 20\"");
					}
					OperationComplete(StreamingSwitchTimeout);
					break;
			}                
		}

		/// <summary>
		/// Follow-up after a sync stage fired; only stage 0 has one, and any other index does
		/// nothing.
		/// </summary>
		void ISourceOrchestrator.DigitalBusSyncTriggered(int triggerIndex)
		{
			switch (triggerIndex)
			{
				case 0:
					{
						Send(":DIAG:BBG:MCSYnc:STATe OFF");
						if (AnyArbEnabled)
						{
							Send(":DIAG:BBG:MON \"WW A6000040 0225\"");
						}
					}
					break;
			}
		}

		/// <summary>
		/// Turns LVDS output off and waits on *OPC? so the bus is down before the caller continues.
		/// </summary>
		void ISourceOrchestrator.DisableDigitalBus()
		{
			Send(":DIAGnostic:BBG:LVDS:OUTPut:STATe OFF");
			OperationComplete();
		}

		/// <summary>
		/// Fills ChannelSettings from the instrument after checking model, firmware and format,
		/// folds settings changes into the pre-enable snapshot, and hands the panel back to local
		/// control when fading is not yet running.
		/// </summary>
		void ISourceOrchestrator.UploadChannelSettings(ChannelSettings settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			EnsureValidIdentificationResponse();

			// validate baseband format
			string faderError = null;
			if (IsValidBasebandFormat(out faderError))
			{
				// Each property is its own query; they are read up front so the settings below
				// come from one pass over the instrument.
				string basebandFormat = BasebandFormat;
				double carrierFrequency = CarrierFrequency;
				double digitalBusClockRate = DigitalBusClockRate;
				double symbolRate = SymbolRate;
				double occupiedBandwidth = OccupiedBandwidth;

				// May leave CarrierPower untouched; see UploadCarrierPower for when it writes.
				UploadCarrierPower(settings);
				settings.CarrierFrequency = carrierFrequency;
				// The backoff is measured only before the hardware is enabled;
				// GetModulationBackoff can take minutes, so updates keep the earlier value.
				if ((channelOrch != null) && !channelOrch.HardwareEnabled)
				{
					settings.ModulationBackoff = GetModulationBackoff();
				}
				settings.DataRate = digitalBusClockRate;

				// AWGN formats report bandwidth only; it is used as the symbol rate and widened by
				// 1.25, so 5 MHz gives a 5 MHz symbol rate and 6.25 MHz occupied bandwidth.
				if ((basebandFormat == "AWGN ARB") || (basebandFormat == "AWGN RT"))
				{
					settings.SymbolRate = occupiedBandwidth;
					settings.OccupiedBandwidth = 1.25 * occupiedBandwidth;
				}
				else
				{
					// A reply of -1 means the instrument does not know the value, so the existing
					// setting is kept.
					if (symbolRate != -1)
					{
						settings.SymbolRate = symbolRate;
					}

					if (occupiedBandwidth != -1)
					{
						settings.OccupiedBandwidth = occupiedBandwidth;
					}
				}
			}
			else
			{
				// An invalid format here throws InvalidOperationException, not the FaderException
				// path used by EnsureFaderCapable.
				throw new InvalidOperationException(faderError);
			}

            // Compares the snapshot taken once fading ran with the current settings and applies
            // the differences to the pre-enable snapshot that RestoreSettings writes back.
            SaveRestorePropertyCollection precheckSaveRestoreProperties = faderEnabledSaveRestoreProperties;
            SaveRestorePropertyCollection newSaveRestoreProperties = new SignalGenerator.SaveRestorePropertyCollection();
            newSaveRestoreProperties.Save(this);
            faderEnablingSaveRestoreProperties.ApplyDiffs(precheckSaveRestoreProperties, newSaveRestoreProperties);

			// Local control is returned only when fading is not running; while it runs, the
			// instrument stays under remote control.
			if (channelOrch == null || !channelOrch.HardwareEnabled)
			{
				GoToLocal();
			}
		}

		/// <summary>
		/// While fading runs, the instrument's power reflects Apply's output level, so a difference
		/// from AppliedRFPower means the user changed it; otherwise the current power is taken
		/// directly.
		/// </summary>
		internal void UploadCarrierPower(ChannelSettings settings)
		{
			double channelRFPower = RFPower;

			if ((channelOrch != null) && channelOrch.HardwareEnabled)
			{
				// Example: Apply wrote -10.00 and the instrument now reads -8.50; the 1.50
				// difference exceeds 0.02, so -8.50 becomes the new carrier power.
				if (Math.Abs(AppliedRFPower - channelRFPower) > 0.02)
				{
					settings.CarrierPower = channelRFPower;
					UploadedRFPower = channelRFPower;
				}
				else if (AppliedAwgn != channelOrch.Channel.AwgnEnabled)
				{
					if (!Double.IsNaN(UploadedRFPower))
					{
						settings.CarrierPower = UploadedRFPower;
					}
				}
			}
			else
			{
				// Before the hardware is enabled, the instrument's power is the user's carrier
				// power as it stands.
				settings.CarrierPower = channelRFPower;
				UploadedRFPower = channelRFPower;
			}
		}
		#endregion ISourceOrchestrator Members

		#region ISinkOrchestrator Members

		/// <summary>
		/// Writes the same field as the source-side property.
		/// </summary>
		ChannelOrchestrator ISinkOrchestrator.ChannelOrchestrator
		{
			get
			{
				return channelOrch;
			}
			set
			{
				if (value != channelOrch)
				{
					channelOrch = value;
				}
			}
		}

		/// <summary>
		/// Saves the pre-enable snapshot only on the first enable, so an update does not overwrite
		/// it with fading-time settings; ALC searches are turned off in both cases.
		/// </summary>
		void ISinkOrchestrator.HandleChannelEnabling()
		{
			if (channelOrch.HardwareEnabled == false)
			{
				DisplayStatusWindowMessage("FADER ENABLING");
				faderEnablingSaveRestoreProperties.Save(this);
			}
			else
			{
				DisplayStatusWindowMessage("FADER UPDATING");
			}

			DisableAlcSearches();
		}

		/// <summary>
		/// Snapshot taken after enabling; UploadChannelSettings compares later settings against it.
		/// </summary>
		void ISinkOrchestrator.HandleChannelEnabled()
		{
			DisplayStatusWindowMessage("FADER IN OPERATION");
            faderEnabledSaveRestoreProperties.Save(this);
		}

		/// <summary>
		/// Holds the ALC first, then fixes the DAC input to I = Q = 0; HandleChannelDisabled undoes
		/// these in reverse order.
		/// </summary>
		void ISinkOrchestrator.HandleChannelDisabling()
		{
			DisplayStatusWindowMessage("FADER DISABLING");

			AlcHold = true;
			SetFixedDigitalIQ(true, 0, 0);
		}

		/// <summary>
		/// Releases the fixed I/Q, the ALC hold and the search lock, runs one power search if ALC
		/// is off, then clears status and returns to local control.
		/// </summary>
		void ISinkOrchestrator.HandleChannelDisabled()
		{
			SetFixedDigitalIQ(false, 0, 0);
			AlcHold = false;
			EnableAlcSearches();
			if (!AlcEnabled)
			{
				Send(":SOURce:POWer:ALC:SEARch ONCE");
			}

			DisplayStatusWindowMessage("");
			GoToLocal();
		}

		/// <summary>
		/// The sink role checks model and firmware only; the baseband format is checked on the
		/// source side.
		/// </summary>
		void ISinkOrchestrator.EnsureFaderCapable()
		{
			EnsureValidIdentificationResponse();
		}

		/// <summary>
		/// Switches the DAC input to the external digital bus and waits for completion;
		/// DisableDigitalBus switches it back to NORMal.
		/// </summary>
		void ISinkOrchestrator.EnableDigitalBus()
		{
			Send(":DIAGnostic:BBG:DACS:INPut EDIGitalbus");
			OperationComplete();
		}

		private static double GetImpairmentsBackoff(Channel channel)
		{
			double impairmentsBackoff = channel.GetImpairmentsBackoff();
			if (!channel.ImpairmentsEnabled)
			{
				impairmentsBackoff = 1.41254;  // scenario file expects the hardware to set it at this value
			}

			return impairmentsBackoff;
		}

		/// <summary>
		/// Sets frequency, IQ attenuation and RF level from the channel, runs an IQ amplitude
		/// calibration with a single ALC search, then holds the ALC and reports any instrument
		/// errors through the orchestrator.
		/// </summary>
		void ISinkOrchestrator.Apply()
		{
			// Drains the error queue first, so the errors reported at the end come from this call
			// only.
			GetErrors();

			SetRFOutputFrequency(Channel.CarrierFrequency);

			// Auto attenuation is switched on so the query returns the value the instrument itself
			// would choose.
			Send(":SOURce:RADio:CURRent:IQ:MODulation:ATTen:AUTO 1");
			double considerImpairmentsAttenuation = QueryDouble(":SOURce:RADio:CURRent:IQ:MODulation:ATTen?");

			// add attenuation to avoid possibility of 'IQ over-range' message
			double impairmentsBackoff = Channel.GetImpairmentsBackoff();
			// Example: auto value 10 dB and backoff factor 2 give 6.02 dB; attenuation sent is
			// 3.98 and iqModAttenuationDb is 6.02. With an auto value of 4 dB, attenuation clamps
			// to 0 and iqModAttenuationDb is 4.
			double impairmentsBackoffDecibels = 20 * Math.Log10(impairmentsBackoff);
			double attenuation = Math.Max(considerImpairmentsAttenuation - impairmentsBackoffDecibels, 0);
			double iqModAttenuationDb = considerImpairmentsAttenuation - attenuation;

			Send(":SOURce:RADio:CURRent:IQ:MODulation:ATTen {0:F2}", attenuation);

			if (Double.IsNaN(UploadedRFPower))
			{
				// initialize UploadedRFPower if necessary
				UploadedRFPower = RFPower;
			}

			// rfpower
			double signalGeneratorRFPower = Channel.CarrierPower - Channel.PowerOffset + impairmentsBackoffDecibels - iqModAttenuationDb;
			// Rounded to 0.01 dB; the same rounded value is stored in AppliedRFPower, which
			// UploadCarrierPower later compares with a 0.02 tolerance.
			signalGeneratorRFPower = Math.Round(signalGeneratorRFPower, 2);
			SetRFOutputLevel(signalGeneratorRFPower);
			AppliedRFPower = signalGeneratorRFPower;
			AppliedAwgn = Channel.AwgnEnabled;

			// ALC loop off for fading; the calibration below runs a single search instead, and the
			// ALC is then held.
			AlcEnabled = false;
			// The calibration is skipped only when SlimerDevelopment is set and the hardware is
			// already enabled; a first enable always calibrates.
			if (!DiagnosticSettings.SlimerDevelopment ||
				(!channelOrch.HardwareEnabled)
				)
			{
				AlcHold = false;
				EnableAlcSearches();

				// iq amplitude calibration routine
				double modulationBackoff = Channel.ModulationBackoff;
				// Example: 6.02 dB gives a peak of 0.5; with ModulationBackoff 2 that is 0.25 ×
				// 32768 = 8192, divided by √2 is 5792.6, floored to 5792.
				double iqPeakVoltage = Math.Pow(10, -iqModAttenuationDb / 20);  // peak voltage
				double iqrms = Math.Floor((((iqPeakVoltage / modulationBackoff) * 32768) / Math.Sqrt(2)));  // rms relative to 32768
				// The current DAC input is saved so the search can run on NORMal input and the
				// input can be put back afterwards.
				string fixationResetValue = Query(":DIAGnostic:BBG:DACS:INPut?");
				Send(":DIAGnostic:BBG:ICAL {0:F0}", iqrms);
				Send(":DIAGnostic:BBG:QCAL {0:F0}", iqrms);
				Send(":DIAGnostic:BBG:FCAL 1");
				Send(":DIAGnostic:BBG:DACS:INPut NORMal");
				Send(":SOURce:POWer:ALC:SEARch:REFerence MOD");
				Send(":SOURce:POWer:ALC:SEARch ONCE");
				Send(":DIAGnostic:BBG:DACS:INPut " + fixationResetValue);
				Send(":DIAGnostic:BBG:FCAL 0");

				// Searches are locked again so later level changes do not start automatic searches
				// while fading runs.
				DisableAlcSearches();

				// Waits for the search to finish before the ALC is held, using the two-minute
				// timeout.
				OperationComplete(StreamingSwitchTimeout);

				AlcHold = true;
			}

			// peak sync
			Send(":DIAGnostic:BBG:BPULse:BLANk ON");

			// check for errors
			foreach (Error error in GetErrors())
			{
				// Each error is passed on as code and quoted message, for example -222 and x
				// become -222,"x".
				RaiseError(String.Format("{0:D},\"{1}\"", error.Code, error.Message));
			}
		}

		/// <summary>
		/// Converts the instrument's frequency limits into user terms, clamps the request to them
		/// with an error, and sends it back in instrument terms.
		/// </summary>
		private void SetRFOutputFrequency(double frequencyHz)
		{
			double frequencyMultiplier = QueryDouble(":FREQuency:MULTiplier?");
			double frequencyOffset = QueryDouble(":FREQuency:OFFSet?");
			double frequencyMinimum = QueryDouble(":FREQuency:CW? MIN");
			double frequencyMaximum = QueryDouble(":FREQuency:CW? MAX");

			// Example: multiplier 2, offset 1 MHz, instrument maximum 6 GHz gives a user maximum
			// of (6e9 − 1e6) / 2 = 2.9995 GHz.
			frequencyMinimum = (frequencyMinimum - frequencyOffset) / frequencyMultiplier;
			frequencyMaximum = (frequencyMaximum - frequencyOffset) / frequencyMultiplier;

			// A clipped value is reported through RaiseError but still sent; without an
			// orchestrator the report is dropped.
			if (frequencyHz < frequencyMinimum)
			{
				frequencyHz = frequencyMinimum;
				string message = string.Format("Value clipped to lower limit. The carrier frequency must be greater than or equal to {0:E}.", frequencyMinimum);
				RaiseError(message);
			}
			else if (frequencyHz > frequencyMaximum)
			{
				frequencyHz = frequencyMaximum;
				string message = string.Format("Value clipped to upper limit. The carrier frequency must be less than or equal to {0:E}.", frequencyMaximum);
				RaiseError(message);
			}

			// Round-trip format keeps all digits of the computed frequency.
			Send(":FREQuency:CW {0:R}", frequencyHz * frequencyMultiplier + frequencyOffset);
		}

		/// <summary>
		/// Same scheme for power in dB: limits are shifted by the output offset and an active
		/// reference, the level is clamped with an error, and the shift is undone when sending.
		/// </summary>
		private void SetRFOutputLevel(double amplitudeDecibels)
		{
			double outputLevelOffset = QueryDouble(":POWer:OFFSet?");
			double referenceLevelOffset = 0.0;

			if (QueryInt32(":POWer:REFerence:STATe?") != 0)
			{
				referenceLevelOffset = QueryDouble(":POWer:REFerence?");
			}

			double amplitudeMinimum = QueryDouble(":POWer? MIN");
			double amplitudeMaximum = QueryDouble(":POWer? MAX");

			// Example: instrument minimum -136, offset 3, reference off gives a user minimum of
			// -139; a request of -140 is clipped to -139 and sent as -136.
			amplitudeMinimum = amplitudeMinimum - outputLevelOffset + referenceLevelOffset;
			amplitudeMaximum = amplitudeMaximum - outputLevelOffset + referenceLevelOffset;

			if (amplitudeDecibels < amplitudeMinimum)
			{
				amplitudeDecibels = amplitudeMinimum;
				string message = String.Format("RF power clipped to {0:F2} dBm. Please raise the power settings.", amplitudeDecibels);
				RaiseError(message);
			}
			else if (amplitudeDecibels > amplitudeMaximum)
			{
				amplitudeDecibels = amplitudeMaximum;
				string message = String.Format("RF power clipped to {0:F2} dBm. Please lower the power settings.", amplitudeDecibels);
				RaiseError(message);
			}

			Send(":POWer {0:E}", amplitudeDecibels + outputLevelOffset - referenceLevelOffset);
		}

		/// <summary>
		/// Turns off the blanking Apply turned on and writes back the pre-enable snapshot.
		/// </summary>
		void ISinkOrchestrator.RestoreSettings()
		{
			Send(":DIAGnostic:BBG:BPULse:BLANk OFF");
            faderEnablingSaveRestoreProperties.Restore(this);
		}

		void ISinkOrchestrator.DisableDigitalBus()
		{
			Send(":DIAGnostic:BBG:DACS:INPut NORMal");
			OperationComplete();
		}
		#endregion ISinkOrchestrator Members

		#region Public Interface

		/// <summary>
		/// Determines whether ALC is in use.
		/// </summary>
		public bool AlcEnabled
		{
			// Any nonzero state reads as enabled.
			get
			{
				return (QueryInt32(":SOURce:POWer:ALC:STATe?") == 0) ? false : true;
			}
			set
			{
				Send(":SOURce:POWer:ALC:STATe " + (value ? 1 : 0));
			}
		}

		/// <summary>
		/// Inverted latch: a value of 0 means the ALC is held. The latch is selected before every
		/// read and write, so whatever latch was selected before does not matter.
		/// </summary>
		internal bool AlcHold
		{
			get
			{
				Send(":DIAGnostic:CPU:LATCh:SELect \"LBOUT: L_HOLD_ALC\"");
				return (QueryInt32(":DIAGnostic:CPU:LATCh:VALue?") == 0) ? true : false;
			}

			set
			{
				Send(":DIAGnostic:CPU:LATCh:SELect \"LBOUT: L_HOLD_ALC\"");
				Send(":DIAGnostic:CPU:LATCh:VALue {0}", value ? 0 : 1);
			}
		}

		internal void SetFixedDigitalIQ(bool fix, Int16 i, Int16 q)
		{
			if (fix)
			{
				Send(":DIAGnostic:BBG:ICAL {0:D}", i);
				Send(":DIAGnostic:BBG:QCAL {0:D}", q);
			}
			Send(":DIAGnostic:BBG:FCAL {0:D}", fix ? 1 : 0);
		}

		/// <summary>
		/// Determines whether the ARB baseband generator is on or off.
		/// </summary>
		public bool AnyArbEnabled
		{
			// True when the current radio reports an ARB type; selects the ARB paths in the
			// sync-trigger stages.
			get
			{
				return (QueryInt32(":SOURce:RADio:CURRent:TYPE:ARB?") == 0) ? false : true;
			}
		}

		/// <summary>
		/// True when the current radio reports a TDMA type; selects the TDMA paths in the
		/// sync-trigger stages.
		/// </summary>
		private bool AnyTdmaEnabled
		{
			get
			{
				return (QueryInt32(":SOURce:RADio:CURRent:TYPE:TDMA?") == 0) ? false : true;
			}
		}

		/// <summary>
		/// Determines whether the dual ARB waveform memory (Option UND) is on or off.
		/// </summary>
		public bool DualArbEnabled
		{
			get
			{
				return (QueryInt32(":SOURce:RADio:ARB:STATe?") == 0) ? false : true;
			}
		}

		/// <summary>
		/// Gets or sets the ARB waveform file name.
		/// </summary>
		public string ArbWaveformName
		{
			get
			{
				// Quotes in the reply are removed; the setter adds them back around the name.
				string queryResult = Query(":SOURce:RADio:ARB:WAVeform?");
				return queryResult.Replace("\"", null);
			}
			set
			{
				Send(String.Format(":SOURce:RADio:ARB:WAVeform \"{0}\"", value));
			}
		}

		/// <summary>
		/// Gets or sets the sample clock rate for the ARB
		/// </summary>
		public double ArbSampleRate
		{
			get
			{
				return QueryDouble(":SOURce:RADio:ARB:SCLock:RATE?");
			}
			set
			{
				// Example: 0.5 or 1.5e8 throws before anything is sent; 1 and 100000000 themselves
				// are accepted.
				if (value < 1 || value > 100000000)
				{
					const string Message = "The ARB sample clock rate must be between 1 Hz and 100 MHz.";
					throw new ArgumentOutOfRangeException("ArbSampleRate", value, Message);
				}

				// Invariant culture keeps a period as decimal separator whatever the local
				// culture.
				Send(":SOURce:RADio:ARB:SCLock:RATE " + value.ToString(NumberFormatInfo.InvariantInfo));
			}        
		}

		/// <summary>
		/// Gets the active baseband format.
		/// </summary>
		public override string BasebandFormat
		{
			get
			{
				// A reply of NONE (baseband off) becomes null, which IsValidBasebandFormat and
				// GetModulationBackoff test for.
				string basebandFormat=Query(":SOURce:RADio:FORMat?");
				basebandFormat = basebandFormat.Replace("\"", null);
				basebandFormat = (basebandFormat == "NONE") ? null : basebandFormat;

				return basebandFormat;
			}
		}

		/// <summary>
		/// Gets the symbol rate for the current format.
		/// </summary>
		/// <remarks>
		/// Returns -1 when not known to the signal generator.
		/// </remarks>
		public override double SymbolRate
		{
			get
			{
				return QueryDouble(":SOURce:RADio:CURRent:SRATe?");
			}
		}

		/// <summary>
		/// Gets the occupied bandwidth for the current format.
		/// </summary>
		/// <remarks>
		/// Returns -1 when not known to the signal generator.
		/// </remarks>
		public override double OccupiedBandwidth
		{
			get
			{
				return QueryDouble(":DIAGnostic:BBG:FADer:OCCupied:BANDwidth?");
			}
		}

		/// <summary>
		/// Gets the reference clock rate for the instrument's internal fading adjustments.
		/// </summary>
		/// <remarks>
		/// Returns -1 when not known to the signal generator.
		/// </remarks>
		public override double DigitalBusClockRate
		{
			get
			{
				return QueryDouble(":DIAGnostic:BBG:LVDS:OUTPut:CLOCk:RATE?");
			}
		}

		/// <summary>
		/// Gets or sets the carrier frequency.
		/// </summary>
		public override double CarrierFrequency
		{
			get
			{
				// Reverses the setter's mapping: instrument 2.001 GHz with multiplier 2 and offset
				// 1 MHz reads as 1 GHz.
				double carrierFreqency = QueryDouble(":FREQuency:CW?");
				double frequencyMultiplier = QueryDouble(":FREQuency:MULTiplier?");
				double frequencyOffset = QueryDouble(":FREQuency:OFFSet?");

				return (carrierFreqency - frequencyOffset) / frequencyMultiplier;
			}
			set
			{
				double frequencyMultiplier = QueryDouble(":FREQuency:MULTiplier?");
				double frequencyOffset = QueryDouble(":FREQuency:OFFSet?");

				Send(":FREQuency:CW {0:R}", value * frequencyMultiplier + frequencyOffset);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the model of signal generator supports an RF output.
		/// </summary>
		public override bool RFOutputSupported
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the RF power of the carrier signal.
		/// </summary>
		public override double RFPower
		{
			get
			{
				// Reverses the offset and reference applied by the setter: instrument -7 with
				// offset 3 and reference off reads as -10.
				double outputLevelValue = QueryDouble(":POWer?");
				double outputLevelOffset = QueryDouble(":POWer:OFFSet?");
				double referenceValue = 0;

				if (QueryInt32(":POWer:REFerence:STATe?") != 0)
				{
					referenceValue = QueryDouble(":POWer:REFerence?");
				}

				return outputLevelValue - outputLevelOffset + referenceValue;
			}
			set
			{
				double outputLevelOffset = QueryDouble(":POWer:OFFSet?");
				double referenceValue = 0;

				if (QueryInt32(":POWer:REFerence:STATe?") != 0)
				{
					referenceValue = QueryDouble(":POWer:REFerence?");
				}

				Send(":POWer {0:E}", value + outputLevelOffset - referenceValue);
			}
		}

		/// <summary>
		/// Retrieves all errors stored on the instrument.
		/// </summary>
		/// <returns>The errors stored on the instrument, oldest first.</returns>
		public override Error[] GetErrors()
		{
			// Reads errors one at a time until GetNextError returns null, so the queue is empty
			// afterwards; a reply that does not parse throws and stops the loop.
			ArrayList errors = new ArrayList();

			Error error = null;
			while ((error = GetNextError()) != null)
			{
				errors.Add(error);
			}

			return (Error[])errors.ToArray(typeof(Error));
		}

		/// <summary>
		/// Retrieves information about the oldest error stored on the instrument.
		/// </summary>
		/// <returns>An <see cref="Error"/> object containing information about the oldest error stored on the instrument, or null if there are no errors.</returns>
		public Error GetNextError()
		{
			Error result = null;

			WriteLine(":SYSTem:ERRor:NEXT?");
			string queryResult = ReadLine();

			// Matches a signed code and a quoted message at the end of the reply; +0,"No error"
			// gives code 0.
			Regex resultRegex = new Regex(@"([+-]\d+),""(.*)""$");
			Match resultMatch = resultRegex.Match(queryResult);

			if (resultMatch.Success)
			{
				int code = int.Parse(resultMatch.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
				string message = resultMatch.Groups[2].Value;
				// Code 0 means the queue is empty and is returned as null, which ends the loop in
				// GetErrors.
				if (code != 0)
				{
					result = new Error(code, message);
				}
			}
			else
			{
				// Any reply without the code,"message" shape throws rather than being skipped.
				throw new InvalidOperationException("Could not parse error message");
			}

			return result;
		}

		/// <summary>
		/// Reads data from the instruments's internal identification register.
		/// </summary>
		/// <returns>Data read from the instruments's internal identification register.</returns>
		public override string GetIdentification()
		{
			return Query("*IDN?");
		}

		/// <summary>
		/// 120000 ms, two minutes; used for *OPC? waits after sync and ALC steps that may take
		/// long.
		/// </summary>
		private const int StreamingSwitchTimeout = 120000;  // millisec

		/// <summary>
		/// Gives front-panel control back to the user; sent when fading ends or, before it runs,
		/// after settings are uploaded.
		/// </summary>
		internal void GoToLocal()
		{
			Send(":SYSTem:COMMunicate:GTLocal");
		}

		/// <summary>
		/// Determines whether the instruments's current baseband format is supported for fading.
		/// </summary>
		/// <param name="errorMessage">Describes why the format is invalid if IsValidBasebandFormat returns false.</param>
		/// <returns>True if the format is supported for fading; otherwise, false.</returns>
		public override bool IsValidBasebandFormat(out string errorMessage)
		{
			// Fails when the baseband is off, when custom ARB streams from the external digital
			// bus, or for the real-time GPS format.
			bool isValid = true;
			errorMessage = "";

			string basebandFormat = BasebandFormat;

			if (basebandFormat == null)
			{
				errorMessage = "The instrument's baseband subsystem is currently off.  A baseband signal must be present for fading.";
				isValid = false;
			}
			else
			{
				bool customArbEnabled = (QueryInt32("SOURce:RADio:CUSTom:STATe?") != 0) ? true : false;
				bool isCustomArbStreaming = Query("SOURce:RADio:CUSTom:DATA?").StartsWith("EDIG");
				// Both conditions are needed: custom ARB on alone, or streaming data selected
				// alone, is not rejected.
				if (customArbEnabled && isCustomArbStreaming)
				{
					errorMessage = "The current baseband format is not a valid configuration for fading. The current configuration is one used for Baseband Studio for Streaming and is not valid for fading.";
					isValid = false;
				}

                // Runs after the streaming check, so if both fail only this message is kept.
                if (basebandFormat.Equals("RT GPS"))
                {
                    errorMessage = "Fading is not supported for the GPS format.";
                    isValid = false;
                }
			}

			return isValid;

		}

		/// <summary>
		/// *OPC? blocks until pending commands are done, within the normal I/O timeout.
		/// </summary>
		internal void OperationComplete()
		{
			Query("*OPC?");
		}

		/// <summary>
		/// Same wait with a longer timeout; only IOException is caught and rethrown, and the
		/// original timeout is restored in every case.
		/// </summary>
		internal void OperationComplete(int timeoutMilliseconds)
		{
			// use timeout exception as an indicator of whether
			// operation is complete
			WriteLine("*OPC?");

			Exception caught = null;

			int originalTimeout = Timeout;
			try
			{
				Timeout = timeoutMilliseconds;
				ReadLine();
			}
			catch (IOException e)
			{
				caught = e;
			}
			finally
			{
				Timeout = originalTimeout;
			}

			if (caught != null)
			{
				throw caught;
			}
		}

		/// <summary>
		/// Returns EbNo information for each dedicated channel configured
		/// on the instrument.
		/// </summary>
		public override EbNoChannelInfo[] GetEbNoChannels()
		{
			// The option list decides which formats may be queried; a format whose option is
			// absent is treated as off without asking the instrument.
			string optionNumbers = Query(":DIAGnostic:CPU:INFOrmation:OPTions?");
			StringCollection options = new StringCollection();
			options.AddRange(optionNumbers.Split(','));

			bool wcdmaEnabled = false;
			bool cdma2000Enabled = false;

			if (options.Contains("400"))
			{
				wcdmaEnabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:STATe?") != 0) ? true : false;
			}

			if (options.Contains("401"))
			{
				cdma2000Enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:STATe?") != 0) ? true : false;
			}

			// CDMA2000 wins when both formats are on.
			if (cdma2000Enabled)
			{
				string linkMode = Query(":SOURce:RADio:CDMA2000:BBG:LMODe?");
				// Any reply other than FORW is handled as reverse link.
				if (linkMode == "FORW")
				{
					return GetCdma2000ForwardLinkEbNoChannels();
				}
				else  // iLinkMode == "REV"
				{
					return GetCdma2000ReverseLinkEbNoChannels();
				}
			}
			else if (wcdmaEnabled)
			{
				string linkDirection = Query(":SOURce:RADio:WCDMa:TGPP:BBG:LINK?");
				if (linkDirection == "DOWN")
				{
					return GetWcdmaDownlinkEbNoChannels();
				}
				else  // iLinkDirection == "UP"
				{
					return GetWcdmaUplinkEbNoChannels();
				}
			}
			else
			{
				return new EbNoChannelInfo[0];
			}

		}

		/// <summary>
		/// Each channel's state, power and rate are queried even when it is off, and only enabled
		/// channels are added, in this fixed order.
		/// </summary>
		private EbNoChannelInfo[] GetCdma2000ForwardLinkEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			// Power adjust is set to SCALe before powers are read.
			Send(":SOURce:RADio:CDMA2000:BBG:FORWard:PADJust SCALe");

			bool enabled;

			EbNoChannel channel = EbNoChannel.ForwardFundamentalChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:FFCH:STATe?") != 0) ? true : false;
			double powerFFCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FFCH:POWer?");
			double rateFFCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FFCH:RATE?");
			bool isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerFFCH, rateFFCH, isChipRate));
			}

			channel = EbNoChannel.ForwardOrthogonalChannelNoiseSimulator;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:OCNS:STATe?") != 0) ? true : false;
			double powerOCNS = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:OCNS:POWer?");
			// Fixed rate used here, not queried from the instrument.
			double rateOCNS = 19200;
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerOCNS, rateOCNS, isChipRate));
			}

			channel = EbNoChannel.ForwardPagingChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:FPCH:STATe?") != 0) ? true : false;
			double powerFPCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FPCH:POWer?");
			double rateFPCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FPCH:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerFPCH, rateFPCH, isChipRate));
			}

			channel = EbNoChannel.ForwardPilotChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:FPICh:STATe?") != 0) ? true : false;
			double powerFPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FPICh:POWer?");
			// The pilot entry carries the chip rate instead of a data rate, marked by isChipRate.
			double rateFPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:CHIPrate?");
			isChipRate = true;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerFPICh, rateFPICh, isChipRate));
			}

			channel = EbNoChannel.ForwardQuickPagingChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:QPCH:STATe?") != 0) ? true : false;
			double powerQPCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:QPCH:POWer?");
			double rateQPCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:QPCH:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerQPCH, rateQPCH, isChipRate));
			}

			channel = EbNoChannel.ForwardSupplementalChannel1;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:FSCH1:STATe?") != 0) ? true : false;
			double powerFSCH1 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FSCH1:POWer?");
			double rateFSCH1 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FSCH1:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerFSCH1, rateFSCH1, isChipRate));
			}

			channel = EbNoChannel.ForwardSupplementalChannel2;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:FSCH2:STATe?") != 0) ? true : false;
			double powerFSCH2 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FSCH2:POWer?");
			double rateFSCH2 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FSCH2:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerFSCH2, rateFSCH2, isChipRate));
			}

			channel = EbNoChannel.ForwardSynchChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:FORWard:FSYNc:STATe?") != 0) ? true : false;
			double powerFSYNc = QueryDouble(":SOURce:RADio:CDMA2000:BBG:FORWard:FSYNc:POWer?");
			// Fixed rate used here, not queried from the instrument.
			double rateFSYNc = 1200;
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerFSYNc, rateFSYNc, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		/// <summary>
		/// Sets reverse-link power adjust to SCALe, then picks the radio-configuration reader from
		/// the LMODe reply; unmatched replies give an empty array.
		/// </summary>
		private EbNoChannelInfo[] GetCdma2000ReverseLinkEbNoChannels()
		{
			Send(":SOURce:RADio:CDMA2000:BBG:REVerse:PADJust SCALe");

			string radioConfig = Query(":SOURce:RADio:CDMA2000:BBG:LMODe?");

			switch (radioConfig)
			{
				case "RT12":
					return GetCdma2000ReverseLinkRadioConfig12TrafficEbNoChannels();

				case "RA12":
					return GetCdma2000ReverseLinkRadioConfig12AccessEbNoChannels();

				case "RT34":
					return GetCdma2000ReverseLinkRadioConfig34TrafficEbNoChannels();

				case "RE34":
					return GetCdma2000ReverseLinkRadioConfig34EnhancedAccessEbNoChannels();

				case "RC34":
					return GetCdma2000ReverseLinkRadioConfig34CommonControlEbNoChannels();

				default:
					return new EbNoChannelInfo[0];
			}
		}

		/// <summary>
		/// Only the access channel is read in this configuration.
		/// </summary>
		private EbNoChannelInfo[] GetCdma2000ReverseLinkRadioConfig12AccessEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			bool enabled;

			EbNoChannel channel = EbNoChannel.ReverseAccessChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:ACCess:RACH:STATe?") != 0) ? true : false;
			double powerRACH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:ACCess:RACH:POWer?");
			double rateRACH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:ACCess:RACH:RATE?");
			bool isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRACH, rateRACH, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		private EbNoChannelInfo[] GetCdma2000ReverseLinkRadioConfig12TrafficEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			bool enabled;

			EbNoChannel channel = EbNoChannel.ReverseFundamentalChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:TRAFfic:RFCH:STATe?") != 0) ? true : false;
			double powerRFCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:TRAFfic:RFCH:POWer?");
			double rateRFCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:TRAFfic:RFCH:RATE?");
			bool isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRFCH, rateRFCH, isChipRate));
			}

			channel = EbNoChannel.ReverseSupplementalChannel1;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:TRAFfic:RSCH1:STATe?") != 0) ? true : false;
			double powerRSCH1 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:TRAFfic:RSCH1:POWer?");
			double rateRSCH1 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC12:TRAFfic:RSCH1:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRSCH1, rateRSCH1, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		/// <summary>
		/// Pilot entries carry the reverse-link chip rate with isChipRate set.
		/// </summary>
		private EbNoChannelInfo[] GetCdma2000ReverseLinkRadioConfig34CommonControlEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			bool enabled;

			EbNoChannel channel = EbNoChannel.ReverseCommonControlChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:CCONtrol:RCCCh:STATe?") != 0) ? true : false;
			double powerRCCCh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:CCONtrol:RCCCh:POWer?");
			double rateRCCCh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:CCONtrol:RCCCh:RATE?");
			bool isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRCCCh, rateRCCCh, isChipRate));
			}

			channel = EbNoChannel.ReversePilotChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:CCONtrol:RPICh:STATe?") != 0) ? true : false;
			double powerRPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:CCONtrol:RPICh:POWer?");
			double rateRPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:CHIPrate?");
			isChipRate = true;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRPICh, rateRPICh, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		private EbNoChannelInfo[] GetCdma2000ReverseLinkRadioConfig34EnhancedAccessEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			bool enabled;

			EbNoChannel channel = EbNoChannel.ReverseEnhancedAccessChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:EACCess:REACh:STATe?") != 0) ? true : false;
			double powerREACh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:EACCess:REACh:POWer?");
			double rateREACh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:EACCess:REACh:RATE?");
			bool isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerREACh, rateREACh, isChipRate));
			}

			channel = EbNoChannel.ReversePilotChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:EACCess:RPICh:STATe?") != 0) ? true : false;
			double powerRPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:EACCess:RPICh:POWer?");
			double rateRPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:CHIPrate?");
			isChipRate = true;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRPICh, rateRPICh, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		private EbNoChannelInfo[] GetCdma2000ReverseLinkRadioConfig34TrafficEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			bool enabled;

			EbNoChannel channel = EbNoChannel.ReverseDedicatedControlChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RDCCh:STATe?") != 0) ? true : false;
			double powerRDCCh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RDCCh:POWer?");
			double rateRDCCh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RDCCh:RATE?");
			bool isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRDCCh, rateRDCCh, isChipRate));
			}

			channel = EbNoChannel.ReverseFundamentalChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RFCH:STATe?") != 0) ? true : false;
			double powerRFCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RFCH:POWer?");
			double rateRFCH = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RFCH:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRFCH, rateRFCH, isChipRate));
			}

			channel = EbNoChannel.ReversePilotChannel;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RPICh:STATe?") != 0) ? true : false;
			double powerRPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RPICh:POWer?");
			double rateRPICh = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:CHIPrate?");
			isChipRate = true;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRPICh, rateRPICh, isChipRate));
			}

			channel = EbNoChannel.ReverseSupplementalChannel1;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RSCH1:STATe?") != 0) ? true : false;
			double powerRSCH1 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RSCH1:POWer?");
			double rateRSCH1 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RSCH1:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRSCH1, rateRSCH1, isChipRate));
			}

			channel = EbNoChannel.ReverseSupplementalChannel2;
			enabled = (QueryInt32(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RSCH2:STATe?") != 0) ? true : false;
			double powerRSCH2 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RSCH2:POWer?");
			double rateRSCH2 = QueryDouble(":SOURce:RADio:CDMA2000:BBG:REVerse:RC34:TRAFfic:RSCH2:RATE?");
			isChipRate = false;

			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerRSCH2, rateRSCH2, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		/// <summary>
		/// One chip rate is queried once and used for every downlink channel, all marked as chip
		/// rate.
		/// </summary>
		private EbNoChannelInfo[] GetWcdmaDownlinkEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			bool enabled;

			double rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:CRATe?");
			// Power adjust is set to SCALe before powers are read.
			Send(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:PADJust SCALe");

			EbNoChannel channel = EbNoChannel.DownlinkCommonPagingIndicatorChannel;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:CPICh:STATe?") != 0) ? true : false;
			double powerCPICh = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:CPICh:POWer?");
			bool isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerCPICh, rate, isChipRate));
			};

			channel = EbNoChannel.DownlinkDedicatedPhysicalChannel1;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:DPCH1:STATe?") != 0) ? true : false;
			double powerDPCH1 = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:DPCH1:POWer?");
			isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerDPCH1, rate, isChipRate));
			}

			channel = EbNoChannel.DownlinkDedicatedPhysicalChannel2;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:DPCH2:STATe?") != 0) ? true : false;
			double powerDPCH2 = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:DPCH2:POWer?");
			isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerDPCH2, rate, isChipRate));
			}

			channel = EbNoChannel.DownlinkPagingIndicatorChannel;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:PICH:STATe?") != 0) ? true : false;
			double powerPICh = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:PICH:POWer?");
			isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerPICh, rate, isChipRate));
			}

			channel = EbNoChannel.DownlinkPrimaryCommonControlPhysicalChannel;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:PCCPch:STATe?") != 0) ? true : false;
			double powerPCCPch = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:DLINk:PCCPch:POWer?");
			isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, powerPCCPch, rate, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		/// <summary>
		/// Control and data channels report rate and power with isChipRate set; the six transport
		/// channels report bit rate and zero power.
		/// </summary>
		private EbNoChannelInfo[] GetWcdmaUplinkEbNoChannels()
		{
			ArrayList ebNoChannels = new ArrayList(8);
			Send(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:PADJust SCALe");

			bool enabled;

			EbNoChannel channel = EbNoChannel.UplinkDedicatedPhysicalControlChannel;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:DPCCh:STATe?") != 0) ? true : false;
			double power = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:DPCCh:POWer?");
			double rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:DPCCh:RATE?");
			bool isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedPhysicalDataChannel;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:DPDCh:STATe?") != 0) ? true : false;
			power = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:DPDCh:POWer?");
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:DPDCh:RATE?");
			isChipRate = true;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedTransportChannel1;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH1:STATe?") != 0) ? true : false;
			power = 0;  // there's not power control for on DTCHs, but they still appear in these query/response pairs
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH1:BRATe?");
			isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedTransportChannel2;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH2:STATe?") != 0) ? true : false;
			power = 0;
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH2:BRATe?");
			isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedTransportChannel3;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH3:STATe?") != 0) ? true : false;
			power = 0;
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH3:BRATe?");
			isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedTransportChannel4;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH4:STATe?") != 0) ? true : false;
			power = 0;
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH4:BRATe?");
			isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedTransportChannel5;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH5:STATe?") != 0) ? true : false;
			power = 0;
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH5:BRATe?");
			isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			channel = EbNoChannel.UplinkDedicatedTransportChannel6;
			enabled = (QueryInt32(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH6:STATe?") != 0) ? true : false;
			power = 0;
			rate = QueryDouble(":SOURce:RADio:WCDMa:TGPP:BBG:ULINk:TGRoup1:DCH6:BRATe?");
			isChipRate = false;
			if (enabled)
			{
				ebNoChannels.Add(new EbNoChannelInfo(channel, power, rate, isChipRate));
			}

			return (EbNoChannelInfo[])ebNoChannels.ToArray(typeof(EbNoChannelInfo));
		}

		#endregion Public Interface

		#region Private Interface

		/// <summary>
		/// The text is placed inside quotes as given.
		/// </summary>
		internal void DisplayMessage(string message)
		{
			Send(":DISPlay:MESSage \"{0}\"", message);
		}

		internal void DisplayStatusWindowMessage(string message)
		{
			Send(":DISPlay:STATus:WINDow:MESSage \"{0}\"", message);
		}

		/// <summary>
		/// Parses *IDN? as comma-separated fields, takes the model from field 1 and firmware from
		/// field 3, and throws through ThrowNewFaderException on an unsupported model or firmware
		/// that is too old.
		/// </summary>
		private void EnsureValidIdentificationResponse()
		{
			string responseIdn = Query("*IDN?");

			// exepcted *IDN? response example:
			// "<manufacturer>,E8267D,STC,C.04.10.24"
			// mfgname, E8267D, serial number, firmware revision
			string[] response = responseIdn.Split(',');

			string modelNumber = response[1].Trim();
			string firmwareRevision = response[3].Trim();

			// validate ESG model
			if (SupportedModels.Contains(modelNumber) == false)
			{
				// Example for a rejected model: the message ends with the three accepted models
				// joined by ", " and a final period.
				string errorMessage = string.Format("Unsupported model number '{0}' for instrument at \"{1}\". Only the following models are supported:  ", modelNumber, VisaResourceName);
				for (int index = 0; index < SupportedModels.Count; index++)
				{
					if (index > 0)
					{
						errorMessage += ", ";
					}

					errorMessage += SupportedModels[index];
				}
				errorMessage += ".";

				ThrowNewFaderException(errorMessage);
			}

			// regex to extract major and minor version numbers from Fxxxxxx.x.xx
			// example: C.04.30
			Regex regex = new Regex(@"[A-Z]+\.(?<major>\d+)\.(?<minor>\d+)");
			// Example: C.04.30 gives major 4 and minor 30, so Version 4.30, which passes the 4.10
			// check.
			Match match = regex.Match(firmwareRevision);
			int firmwareRevisionMajorVersion = int.Parse((match.Groups["major"]).Value);
			int firmwareRevisionMinorVersion = int.Parse((match.Groups["minor"]).Value);
			Version firmwareVersion = new Version(firmwareRevisionMajorVersion, firmwareRevisionMinorVersion);
			// All models need at least 4.10; the one model the inner branch singles out may go
			// down to 3.78, so C.03.80 passes for it and fails for the others.
			if (firmwareVersion < new Version(4, 10))
			{
				if (modelNumber != "E8267C")
				{
					ThrowNewFaderException("Firmware revision C.04.10 or later is required.");
				}
				else
				{
					// ESG "E8267B" is being resold under a new model name "E8267C"
					if (firmwareVersion < new Version(3, 78))
					{
						ThrowNewFaderException("Firmware revision C.03.78 or later is required.");
					}
				}
			}
		}

		/// <summary>
		/// Retrieves the modulation backoff by issuing ':DIAGnostic:BBG:RMS?' and computing the peak-to-average from the
		/// rms of the I and Q components of the modulation.
		/// </summary>
		protected internal override double GetModulationBackoff()
		{
			// Returns -1 when the baseband is off; otherwise the reciprocal of the second field of
			// the RMS reply. The timeout is raised for the query and restored in every case.
			double modulationBackoff = -1.0;

			int originalTimeout = Timeout;
			try
			{
				Timeout = 420000; // 7 minutes ... computing ':DIAGnostic:BBG:RMS?' can take over 6 minutes depending on the radio configuration.
				if (this.BasebandFormat != null)
				{
					string modulationRmsResponse = Query(":DIAGnostic:BBG:RMS?");
					// Example: a reply whose second field is 0.5 gives 2.
					modulationBackoff = double.Parse(modulationRmsResponse.Split(',')[1],
						NumberStyles.Float, NumberFormatInfo.InvariantInfo);
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				Timeout = originalTimeout;
			}

			return 1 / modulationBackoff;
		}

		/// <summary>
		/// Sends only when searches were locked, so repeated calls are harmless.
		/// </summary>
		private void EnableAlcSearches()
		{
			if (alcSearchesDisabled)
			{
				Send(":DIAGnostic:POWer:ALC:SEARch:ENABle ON");
				alcSearchesDisabled = false;
			}
		}

		/// <summary>
		/// Sends only when searches were unlocked.
		/// </summary>
		private void DisableAlcSearches()
		{
			if (!alcSearchesDisabled)
			{
				Send(":DIAGnostic:POWer:ALC:SEARch:ENABle OFF");
				alcSearchesDisabled = true;
			}
		}

		/// <summary>
		/// Routes the error through the orchestrator when one is attached, otherwise throws
		/// FaderException directly.
		/// </summary>
		private void ThrowNewFaderException(string message)
		{
			if (channelOrch != null)
			{
				channelOrch.ThrowNewFaderException(message);
				return;
			}

			throw new FaderException(message);
		}

		/// <summary>
		/// Without an orchestrator the message is dropped.
		/// </summary>
		private void RaiseError(string message)
		{
			if (channelOrch != null)
			{
				channelOrch.RaiseError(message);
			}
		}

		private void RaiseWarning(string message)
		{
			if (channelOrch != null)
			{
				channelOrch.RaiseWarning(message);
			}
		}

		#endregion Private Interface

		#region Nested Types
		/// <summary>
		/// Settings snapshot for this instrument: each entry pairs a name with the query that reads
		/// that setting. The sink handlers fill instances with Save, and RestoreSettings writes
		/// them back with Restore.
		/// </summary>
		private class SaveRestorePropertyCollection : Agilent.BasebandStudio.Fading.Instrument.SaveRestorePropertyCollection
		{
			internal SaveRestorePropertyCollection()
			{
				// Covers IQ attenuation, RF power, ALC state and search reference, and the trigger
				// settings the sync stages change.
				this.Add("IQ Mod Atten All", ":SOURce:RADio:CURRent:IQ:MOD:ATT?");
				this.Add("IQ Mod Atten Auto-Optimize All", ":SOURce:RADio:CURRent:IQ:MOD:ATT:AUTO?");
				this.Add("RFPower", ":SOURce:POWer:LEVel:IMMediate:AMPLitude?");
				this.Add("AlcEnabled", ":SOURce:POWer:ALC:STATe?");
				this.Add("AlcSearchReference", ":SOURce:POWer:ALC:SEARch:REFerence?");
				this.Add("ExternalTriggerDelay", ":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:DELay:STATe?");
				this.Add("ExternalTriggerSlope", ":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:SLOPe?");
				this.Add("ExternalTriggerSource", ":SOURce:RADio:CURRent:TRIGger:SOURce:EXTernal:SOURce?");
				this.Add("TriggerSource", ":SOURce:RADio:CURRent:TRIGger:SOURce?");
				this.Add("TriggerMode", ":SOURce:RADio:CURRent:TRIGger:TYPE?");
				this.Add("TriggerContinuousMode", ":SOURce:RADio:CURRent:TRIGger:TYPE:CONTinuous:TYPE?");
			}
		}
		#endregion
	}
}
