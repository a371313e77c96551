/*
 * Builds one channel orchestrator per project resource, binds the simulation's channels to them by
 * index, checks the mix of hardware, and then switches the fader hardware on or off. SetupHardware
 * is the entry point. When enabling, it runs InitializeHardwareOrchestrationLayer, then
 * EnsureValidConfigurationToEnableFader, then EnableFader, which drives sources, the N5101A
 * translator and sinks in a fixed order. Every reported problem goes to the project and into
 * errorList, which is cleared on each SetupHardware call. The faderEnabled flag is mirrored into
 * the resources' lock and announced through FaderEnabledChanged.
 */
using System;
using System.Collections;
using Agilent.BasebandStudio;

namespace Agilent.BasebandStudio.Fading.Hardware {
	/// <summary>
	/// Manage hardware interface and work to get it configured.
	/// </summary>
	internal sealed partial class HardwareOrchestrator : IFaderErrorListener {
		#region Fields.
		/// <summary>
		/// Changed only through SetFaderEnabled, so the resource lock and the change event stay in
		/// step with it.
		/// </summary>
		bool faderEnabled = false;
	
		/// <summary>
		/// Holds ChannelOrchestrator items in the same order as Project.Resources, so index i pairs
		/// with Simulation.Channels[i].
		/// </summary>
		ArrayList channelOrchestrators = new ArrayList();
	
		readonly FadingSimulationProject project;
		readonly N5101AFadingSimulationTranslator n5101ATranslatorForEsgPsg;
		readonly N5101AFadingSimulationTranslator n5101ATranslatorForE5515C;
		N5101AFadingSimulationTranslator n5101ATranslator;
		/// <summary>
		/// Errors reported during the current SetupHardware call; RaiseError(Exception) checks it
		/// to avoid reporting the same error twice.
		/// </summary>
		ArrayList errorList = new ArrayList();
		/// <summary>
		/// Maps a resource UniqueID to the last data rate enabled on it (a boxed double); a change
		/// forces the translator's initialization table to be cleared.
		/// </summary>
		Hashtable dataRates = new Hashtable();
		#endregion Fields.
		#region Constructors.
		/// <summary>
		/// Both translators are built up front, and initialization later picks one of them; until
		/// then the ESG/PSG one is active.
		/// </summary>
		internal HardwareOrchestrator(FadingSimulationProject project) {
			if(project == null) {
				throw new ArgumentNullException("project");
			}
			this.project = project;
			n5101ATranslatorForEsgPsg = new N5101AFadingSimulationTranslator(project);
			n5101ATranslatorForE5515C = new N5101AFadingSimulationTranslator8960(project);
			n5101ATranslator = n5101ATranslatorForEsgPsg;
		}
		#endregion Constructors.
		#region Properties.
		internal event System.EventHandler FaderEnabledChanged;
		internal bool FaderEnabled {
			get {
				return faderEnabled;
			}
		}
		internal FadingSimulationProject Project {
			get {
				return project;
			}
		}
		N5101AFadingSimulationTranslator N5101ATranslator {
			get {
				return n5101ATranslator;
			}
		}
		#endregion Properties.
		#region Methods.
		/// <summary>
		/// Rebuilds the orchestrators and picks the translator only when the fader is off or a
		/// reinitialize is requested, so orchestrators that already have hardware enabled keep
		/// their state while the fader is running.
		/// </summary>
		void InitializeHardwareOrchestrationLayer() {
			if((!FaderEnabled) || Project.SystemConfiguration.ReinitializeHardware) {
				channelOrchestrators.Clear();
	
				foreach(ChannelResource resource in Project.Resources) {
					channelOrchestrators.Add(new ChannelOrchestrator(resource, this));
				}
	
				// Figure out what N5101ATranslator we should use.
				N5101AFaderU2Config u2Config = N5101AFaderU2Config.E4438C;
				// The first resource whose source is an E5515C or a BlackBox decides the
				// configuration; if neither appears, the E4438C default stays.
				foreach(ChannelResource resource in Project.Resources) {
					if(resource.Source is E5515C) {
						u2Config = N5101AFaderU2Config.E5515C;
						break;
					} else if(resource.Source is BlackBox) {
						u2Config = BlackBox.GetN5101AFaderU2Config();
						break;
					}
				}
				// Spoof u2config if using license tool and opening a vsg project file
				if(DiagnosticSettings.SlimerDevelopment) u2Config = N5101AFaderU2Config.E5515C;

				switch(u2Config) {
					case N5101AFaderU2Config.E4438C:
						n5101ATranslator = n5101ATranslatorForEsgPsg;
						break;
					case N5101AFaderU2Config.E5515C:
						n5101ATranslator = n5101ATranslatorForE5515C;
						break;
					default:
						n5101ATranslator = n5101ATranslatorForEsgPsg;
						break;
				}
				// Direct input is turned on if any resource's source is an N5102A.
				N5101ATranslator.DsimInput = false;
				foreach(ChannelResource resource in Project.Resources) {
					if(resource.Source is N5102A) {
						N5101ATranslator.DsimInput = true;
						break;
					}
				}
			}
	
			// Handle hardware initialization.
			if(Project.SystemConfiguration.ReinitializeHardware) {
				N5101ATranslator.ClearInitializationTable();
			}
	
			// Every orchestrator is unbound first, so one without a matching channel ends up with
			// a null Channel and is treated as disabled.
			foreach(ChannelOrchestrator ch in channelOrchestrators) {
				ch.Channel = null;
			}
	
			if(Project.Simulation != null) {
				for(int i = 0; i < Project.Simulation.Channels.Count; i++) {
					Channel channel = Project.Simulation.Channels[i];
					ChannelOrchestrator thisOrchestrator = null;
					// With 2 resources and 3 channels, channel 2 has no orchestrator; that is an
					// error only if that channel is enabled.
					if(i < channelOrchestrators.Count) {
						thisOrchestrator = (ChannelOrchestrator) channelOrchestrators[i];
					}
					if(thisOrchestrator != null) {
						thisOrchestrator.Channel = channel;
					} else {
						if(channel.Enabled) {
							string msg = "Invalid fading channel resource. Please select a valid resource or disable the channel.";
							ThrowNewFaderException(msg, channel);
						}
					}
				}
			}
			// Reached only if nothing above threw, so a failed pass leaves the reinitialize
			// request set for the next call.
			Project.SystemConfiguration.ReinitializeHardware = false;
		}
		/// <summary>
		/// Throws on the first invalid condition it finds: mixed hardware families, an enabled
		/// channel whose own check fails, or a correlation setup that does not fit.
		/// </summary>
		void EnsureValidConfigurationToEnableFader() {
			string message;
	
			// Each slot is a 0/1 flag, not a count. For example, one SignalGenerator plus one
			// E5515C gives flags 0,1,1, a sum of 2, and the mixed-hardware error.
			int[] validResourceCount = new int[3];	// 0 for blackbox, 1 for hardware!, 2 for E5515C
			foreach(ChannelResource resource in Project.Resources) {
				if(resource.Source is BlackBox) {
					validResourceCount[0] = 1;
				} else if(resource.Source is SignalGenerator) {
					validResourceCount[1] = 1;
				} else if(resource.Source is E5515C) {
					validResourceCount[2] = 1;
				}
			}
	
			int sum = 0;
			for(int i=0; i<validResourceCount.Length; i++) {
				sum += validResourceCount[i];
			}
			if(sum > 1) {
				message = "Mixed hardware systems not supported:\r\n";
				foreach(ChannelResource resource in Project.Resources) {
					message += "\r\n" + resource.HwSystem.SystemDescription;
				}
				ThrowNewFaderException(message, null);
			}
	
			foreach(ChannelOrchestrator ch in channelOrchestrators) {
				if((ch.Channel != null) && ch.Channel.Enabled) {
					ch.EnsureValidSetupToEnableChannel();
				}
			}
	
			// Correlation not supported with different baseband formats.
			bool checkChannelCorrelation = false;
			if(Project.Simulation != null) {
				checkChannelCorrelation |= Project.Simulation.DualChannelCorrelation.Enabled;
				checkChannelCorrelation |= Project.Simulation.NChannelCorrelation.Enabled;
			}
			// Correlation is checked only when dual or N-channel correlation is on, and only
			// across channels that are enabled.
			if(checkChannelCorrelation) {
				ArrayList correlationInfos = new ArrayList();
				foreach(ChannelOrchestrator ch in channelOrchestrators) {
					if((ch.Channel != null) && ch.Channel.Enabled) {
						CorrelationInfo cInfo = new CorrelationInfo();
						cInfo.SourceType = ch.Source.GetType();
						cInfo.Channel = ch.Channel;
						if(ch.Source is SignalGenerator) {
							SignalGenerator sg = (SignalGenerator) ch.Source;
							cInfo.BasebandFormat = sg.BasebandFormat;
							if(cInfo.BasebandFormat != "RT TD-SCDMA TSM") {
								cInfo.Supported = true;
							}
						} else if(ch.Source is E5515C) {
							E5515C sg = (E5515C) ch.Source;
							cInfo.BasebandFormat = sg.BasebandFormat;
							cInfo.Supported = true;
						}
						correlationInfos.Add(cInfo);
					}
				}
				// Every entry is compared with the first one, and ThrowNewFaderException stops at
				// the first mismatch. A source that is neither a SignalGenerator nor an E5515C
				// leaves Supported false and a null format.
				if(correlationInfos.Count > 1) {
					CorrelationInfo firstcInfo = (CorrelationInfo) correlationInfos[0];
					Type firstType = firstcInfo.SourceType;
					string firstFormat = firstcInfo.BasebandFormat;
					foreach(CorrelationInfo cInfo in correlationInfos) {
						if(firstType != cInfo.SourceType) {
							message = "Multichannel correlation does not work with different source types.";
							ThrowNewFaderException(message, null);
						}
						if(firstFormat != cInfo.BasebandFormat) {
							message = "Multichannel correlation does not work with different source baseband formats.";
							ThrowNewFaderException(message, null);
						}
						if(cInfo.Supported == false) {
							message = "Multichannel correlation not supported with the \"" + cInfo.BasebandFormat + "\" baseband format.";
							ThrowNewFaderException(message, cInfo.Channel);
						}
					}
				}
			}
		}
		/// <summary>
		/// One enabled channel's source type, baseband format and whether correlation is allowed
		/// for it.
		/// </summary>
		struct CorrelationInfo {
			internal bool Supported; 
			internal string BasebandFormat; 
			internal Type SourceType;
			internal Channel Channel;
		}
	
		/// <summary>
		/// The order matters: channel preparation, source buses and data-rate tracking, translator
		/// initialization, power-search setup, translator enable, sink buses, sync triggers, and
		/// only then the HardwareEnabled flags.
		/// </summary>
		void EnableChannels(IList channelOrchestratorList) {
			SignalGenerator sg;
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				sg = ch.Resource.Source as SignalGenerator;
				// faderEnabled still holds the state from before this enable, so the backoff is
				// kept only for a SignalGenerator with an ARB on while the fader was already
				// running.
				if(sg == null || !sg.AnyArbEnabled || !faderEnabled) {
					ch.Channel.ModulationBackoff = ch.Resource.Source.GetModulationBackoff();
				}
				ch.ChannelEnabling();
			}
	
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				ch.Source.EnableDigitalBus();
				string uid = ch.Resource.UniqueID;
				double newDataRate = ch.Channel.DataRate;
				// The first enable on a UniqueID stores the rate without clearing. A later change,
				// for example from 1e6 to 2e6, clears the table before InitializeChannels runs.
				if(uid != null) {
					object oldDataRate = dataRates[uid];
					if(oldDataRate is double) {
						double oldDataRateDbl = (double) oldDataRate;
						if(newDataRate != oldDataRateDbl) {
							N5101ATranslator.ClearInitializationTable();
						}
					}
					dataRates[uid] = newDataRate;
				}
			}
			N5101ATranslator.InitializeChannels();
	
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				// This is an exact type comparison, so only sources whose runtime type is exactly
				// E5515C skip the power-search setup.
				if(!ch.Resource.Source.GetType().Equals(typeof(E5515C))) {
					N5101ATranslator.ConfigureChannelForPowerSearchEther689(ch.Channel);
				}
			}
			N5101ATranslator.EnableChannels();
	
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				ch.Sink.EnableDigitalBus();
				ch.Sink.Apply();
			}
			// Sent after every sink has applied its settings, so the triggers reach buses that are
			// all enabled.
			SendDigitalBusSyncTriggers(channelOrchestratorList);
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				ch.HardwareEnabled = true;
				ch.ChannelEnabled();
			}
		}
		/// <summary>
		/// Tears down in roughly the reverse order of EnableChannels. Each step catches and reports
		/// its own failure, so one failing channel does not stop the rest from being disabled.
		/// </summary>
		void DisableChannels(IList channelOrchestratorList) {
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				try {
					ch.ChannelDisabling();
				} catch(Exception ex) {
					RaiseError(new FaderException(ex.Message, ch.Channel));
				}
			}
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				try {
					N5101ATranslator.DisableChannel(ch.Resource.N5101AResource);
					ch.Sink.RestoreSettings();
				} catch(Exception ex) {
					RaiseError(new FaderException(ex.Message, ch.Channel));
				} finally {
					// The sink bus is turned off even when the translator disable or the restore
					// fails.
					ch.Sink.DisableDigitalBus();
	
				}
			}
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				try {
					ch.Source.DisableDigitalBus();
				} catch(Exception ex) {
					RaiseError(new FaderException(ex.Message, ch.Channel));
				}
			}
	
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				try {
					ch.HardwareEnabled = false;
					ch.ChannelDisabled();
				} catch(Exception ex) {
					RaiseError(new FaderException(ex.Message, ch.Channel));
				}
			}
		}
		/// <summary>
		/// Orchestrators with no channel or a disabled channel, but hardware still on, are switched
		/// off before the enabled set is brought up.
		/// </summary>
		void EnableFader() {
			ArrayList toBeEnabledChannels = new ArrayList();
			ArrayList toBeDisabled = new ArrayList();
			foreach(ChannelOrchestrator ch in channelOrchestrators) {
				if((ch.Channel != null) && ch.Channel.Enabled) {
					toBeEnabledChannels.Add(ch);
				} else {
					if(ch.HardwareEnabled) {
						toBeDisabled.Add(ch);
					}
				}
			}
			if(toBeEnabledChannels.Count == 0) {
				string msg = "At least one channel must be enabled.";
				// This is thrown directly, not through ThrowNewFaderException, so it is recorded
				// only when SetupHardware's catch passes it to RaiseError.
				throw new FaderException(msg);
			}
			DisableChannels(toBeDisabled);
			EnableChannels(toBeEnabledChannels);
			SetFaderEnabled(true);
		}
		void DisableFader() {
			ArrayList toBeDisabled = new ArrayList();
			foreach(ChannelOrchestrator ch in channelOrchestrators) {
				if(ch.HardwareEnabled) {
					toBeDisabled.Add(ch);
				}
			}
			DisableChannels(toBeDisabled);
			SetFaderEnabled(false);
		}
		internal string GetFpgaVersion(Channel channel) {
			return N5101ATranslator.getFpgaVersion();
		}
	
		/// <summary>
		/// Provide developer access to  the N5101ATranslator's "AdvancedDataSource"
		/// without exposing much of anything else to the end user.
		/// </summary>
		internal object[] N5101ASecretSauce(int action, params object[] args) {
			return N5101ATranslator.SecretSauce(action, args);
		}
		/// <summary>
		/// The checks run in order: fader enabled, index in range, defined enum value, and hardware
		/// enabled for that channel.
		/// </summary>
		internal void SetRuntimeOutputMode(int channelIndex, OutputMode outputMode) {
			string msg = null;
			if(!faderEnabled) {
				msg = "The fader is currently disabled.";
				throw new System.InvalidOperationException(msg);
			}
			if(channelIndex < 0 || channelIndex >= channelOrchestrators.Count) {
				msg = "The specified channel index is out of range.";
				throw new System.ArgumentOutOfRangeException("channelIndex", channelIndex, msg);
			}
			if(!Enum.IsDefined(typeof(OutputMode), outputMode)) {
				throw new System.ComponentModel.InvalidEnumArgumentException("outputMode", (int) outputMode, typeof(OutputMode));
			}
			ChannelOrchestrator ch = null;
			ch = (ChannelOrchestrator) channelOrchestrators[channelIndex];
			if(ch.HardwareEnabled == false) {
				msg = "The fader hardware is not enabled for the specified channel.";
				throw new System.InvalidOperationException(msg);
			}
			// The mode is applied to both N5101A resources of the channel.
			N5101ATranslator.SetOutputMode(ch.Resource.N5101AResource, outputMode);
			N5101ATranslator.SetOutputMode(ch.Resource.SecondN5101AResource, outputMode);
		}
		#region Private support methods.
		/// <summary>
		/// Does nothing if the value is unchanged, so the event fires only on a real transition.
		/// </summary>
		void SetFaderEnabled(bool value) {
			if(value != faderEnabled) {
				faderEnabled = value;
				Project.Resources.FaderEnabledLock = faderEnabled;
				if(FaderEnabledChanged != null) {
					FaderEnabledChanged(this, EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// On enable, initialization and validation run outside the try, so their failures
		/// propagate without a DisableFader. A failure in EnableFader disables every orchestrator
		/// marked HardwareEnabled, including ones just enabled, and is then rethrown.
		/// </summary>
		internal void SetupHardware(bool faderEnabled) {
			errorList.Clear();
			if(faderEnabled) {
				InitializeHardwareOrchestrationLayer();
				EnsureValidConfigurationToEnableFader();
				try {
					EnableFader();
				} catch(Exception e) {
					RaiseError(e);
					DisableFader();
					throw;
				}
			} else {
				try {
					DisableFader();
				} catch(Exception e) {
					RaiseError(e);
					throw;
				}
			}
		}
		/// <summary>
		/// A null exception is ignored. An error matching a recorded one on level, message, channel
		/// and path is neither raised nor stored again.
		/// </summary>
		void RaiseError(Exception ex) {
			if(ex == null) {
				return;
			}
			FaderError error = null;
			if(ex is FaderException) {
				FaderException fe = (FaderException) ex;
				error = new FaderError(ErrorLevel.Error, fe.Message, fe.Channel, fe.Path);
			} else {
				error = new FaderError(ErrorLevel.Error, ex.Message, null, null);
			}
			if(error != null) {
				bool isDuplicate = false;
				// Duplicate errors come from failing on mismatched sample rates for multi-channel sweeps.
				foreach(FaderError dupcheck in errorList) {
					if(error.ErrorLevel == dupcheck.ErrorLevel &&
						error.ErrorMessage == dupcheck.ErrorMessage &&
						error.Channel == dupcheck.Channel &&
						error.Path == dupcheck.Path) {
						isDuplicate = true;
					}
				}
				if(!isDuplicate) {
					Project.RaiseError(error);
					errorList.Add(error);
				}
			}
		}
		/// <summary>
		/// Unlike RaiseError(Exception), this and the helpers below record without a duplicate
		/// check.
		/// </summary>
		void RaiseError(string message, Channel channel, Path path) {
			FaderError error = new FaderError(ErrorLevel.Error, message, channel, path);
			Project.RaiseError(error);
			errorList.Add(error);
		}
		void RaiseWarning(string message, Channel channel, Path path) {
			FaderError error = new FaderError(ErrorLevel.Warning, message, channel, path);
			Project.RaiseError(error);
			errorList.Add(error);
		}
		void IFaderErrorListener.ErrorOccurred(FaderError error) {
			Project.RaiseError(error);
			errorList.Add(error);
		}
		/// <summary>
		/// Reports and records the error before throwing, so callers see it even if the exception
		/// is caught higher up.
		/// </summary>
		void ThrowNewFaderException(string message, Channel channel) {
			FaderError error = new FaderError(ErrorLevel.Error, message, channel);
			Project.RaiseError(error);
			errorList.Add(error);
			throw new FaderException(error);
		}
		void ThrowNewFaderException(string message, Channel channel, Path path) {
			FaderError error = new FaderError(ErrorLevel.Error, message, channel, path);
			Project.RaiseError(error);
			errorList.Add(error);
			throw new FaderException(error);
		}
		#endregion Private support methods.
		#endregion Methods.
	}
}
