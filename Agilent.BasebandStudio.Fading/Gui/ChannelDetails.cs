using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SD = System.Drawing;

using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.Forms;
using Agilent.BasebandStudio.HwSystem;

using Agilent.BasebandStudio.Fading.Gui;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Holds one Channel and one Project at a time. Every refresh method sets handleEvents to false
	/// while it writes control values, and restores it afterwards.
	/// </summary>
	internal class ChannelDetails : UserControl
	{
		/// <summary>
		/// Set once, when the class is first initialised in this process. A standard config applied
		/// in this run is stamped with this value, so a stamp loaded from elsewhere cannot match
		/// it.
		/// </summary>
		private static readonly DateTime ClassInitTime = DateTime.Now;

		/// <summary>
		/// Binds a FrequencyBand to the band combo box. ValueMember "FrequencyBand" makes
		/// SelectedValue the enum value, and ToString supplies the text shown in the list.
		/// </summary>
		internal class FrequencyBandItem
		{
			private FrequencyBand frequencyBand;
			public FrequencyBand FrequencyBand
			{
				get { return frequencyBand; }
			}

			private FrequencyChannels.BandClass bandClass;
			public FrequencyChannels.BandClass BandClass
			{
				get { return bandClass; }
			}

			internal FrequencyBandItem(FrequencyBand band)
			{
				frequencyBand = band;
				// The band class is looked up once here and reused for every display of the item.
				bandClass = FrequencyChannels.GetBandClass(band);
			}

			public override string ToString()
			{
				return bandClass.DisplayName;
			}
		}

		/// <summary>
		/// Caches the sample rate, symbol rate and occupied bandwidth for one arb waveform under
		/// HKEY_CURRENT_USER. This lets a later upload of the same waveform skip the prompt.
		/// </summary>
		private class ArbWaveformInfo
		{
			private const string WaveformsSubKey = "Software\\Agilent\\Baseband Studio for Fading\\Waveforms";

			private readonly string subKey = null;
			private readonly string visaResourceName = null;
			private readonly string waveformName = null;

			private double sampleRate;
			public double SampleRate
			{
				get { return sampleRate; }
				set { sampleRate = value; }
			}

			private double symbolRate;
			public double SymbolRate
			{
				get { return symbolRate; }
				set { symbolRate = value; }
			}

			private double occupiedBandwidth;
			public double OccupiedBandwidth
			{
				get { return occupiedBandwidth; }
				set { occupiedBandwidth = value; }
			}

			public ArbWaveformInfo(string visaResourceName, string waveformName)
			{
				// Empty names are rejected because they would collapse the key path onto the
				// resource or parent key.
				if (visaResourceName == null ||
					waveformName == null)
				{
					throw new ArgumentNullException();
				}
				else if (visaResourceName == "" ||
					waveformName == "")
				{
					throw new ArgumentException();
				}

				this.visaResourceName = visaResourceName;
				this.waveformName = waveformName;

				// Each waveform gets its own key under its VISA resource. The same waveform name
				// on two instruments is stored separately.
				this.subKey = WaveformsSubKey + "\\" + visaResourceName + "\\" + waveformName;
			}

			/// <summary>
			/// Opens the key only to test that it exists, then closes it at once.
			/// </summary>
			public bool IsRegistered()
			{
				// Any registry error is treated as "not registered".
				bool isRegistered = false;
				try
				{
					Microsoft.Win32.RegistryKey waveformKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this.subKey);
					if (waveformKey != null)
					{
						isRegistered = true;
						waveformKey.Close();
					}
				}
				catch { }
				return isRegistered;
			}

			public bool ReadValuesFromRegistry()
			{
				bool success = false;
				Microsoft.Win32.RegistryKey subKeyObj = null;
				try
				{
					// A key that does not exist returns false here, before any value is parsed.
					if (IsRegistered())
					{
						subKeyObj = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);

						// Values are written with "R" so that parsing them back gives the same
						// doubles. A missing or non-numeric value throws, and the catch below
						// reports failure without changing any field.
						double sampleRateFromRegistry = double.Parse((string)subKeyObj.GetValue("SampleRate"));
						double symbolRateFromRegistry = double.Parse((string)subKeyObj.GetValue("SymbolRate"));
						double occupiedBandwidthFromRegistry = double.Parse((string)subKeyObj.GetValue("OccupiedBandwidth"));

						// Fields are assigned only after all three values parse, so a partial read
						// never leaves mixed old and new values.
						this.sampleRate = sampleRateFromRegistry;
						this.symbolRate = symbolRateFromRegistry;
						this.occupiedBandwidth = occupiedBandwidthFromRegistry;

						success = true;
					}
				}
				catch { }
				finally
				{
					if (subKeyObj != null)
					{
						subKeyObj.Close();
					}
				}
				return success;
			}

			/// <summary>
			/// Registry errors are swallowed, so a caller cannot tell whether the write succeeded.
			/// </summary>
			public void WriteValuesToRegistry()
			{
				Microsoft.Win32.RegistryKey subKeyObj = null;
				try
				{
					// CreateSubKey opens the key if it already exists, so repeated writes
					// overwrite the earlier values.
					subKeyObj = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(subKey);

					// The "R" format round-trips the double exactly, which the exact sample-rate
					// comparison during upload relies on.
					subKeyObj.SetValue("SampleRate", sampleRate.ToString("R"));
					subKeyObj.SetValue("SymbolRate", symbolRate.ToString("R"));
					subKeyObj.SetValue("OccupiedBandwidth", occupiedBandwidth.ToString("R"));
				}
				catch { }
				finally
				{
					if (subKeyObj != null)
					{
						subKeyObj.Close();
					}
				}
			}
		}

		/// <summary>
		/// ArrayList that may be enabled or disabled when the state of the ChannelEnabled checkbox control changes.
		/// </summary>
		private ArrayList controlListChannelEnabled = new ArrayList();

		/// <summary>
		/// ArrayList that may be enabled or disabled when the state of the ImpairmentsEnabled checkbox control changes.
		/// </summary>
		private ArrayList controlListImpairmentsEnabled = new ArrayList();

		/// <summary>
		/// ArrayList that may be enabled or disabled when the state of the AwgnEnabled checkbox control changes.
		/// </summary>
		private ArrayList controlListAwgnEnabled = new ArrayList();

		#region Static FrequencyBandItem Lists
		/// <summary>
		/// The full list holds every FrequencyBand value, in the order Enum.GetValues returns them.
		/// The three subsets decide the E5515C path count, the symbol-rate label and which list the
		/// combo shows.
		/// </summary>
		static private ArrayList frequencyBandItems;
		static private ArrayList cdma2000FrequencyBandItems;
		static private ArrayList wcdmaFrequencyBandItems;
		static private ArrayList gsmEdgeFrequencyBandItems;

		/// <summary>
		/// Builds the readonly ArrayLists of FrequencyBandItem.
		/// </summary>
		static ChannelDetails()
		{
			frequencyBandItems = new ArrayList();
			foreach (FrequencyBand frequencyBand in Enum.GetValues(typeof(FrequencyBand)))
			{
				// Each item computes its band class as it is added, so the lookup cost is paid
				// once per band for the whole process.
				frequencyBandItems.Add(new FrequencyBandItem(frequencyBand));
			}
			// These lists are shared by every instance and bound as combo data sources, so they
			// are wrapped read-only.
			frequencyBandItems = ArrayList.ReadOnly(frequencyBandItems);

			cdma2000FrequencyBandItems = new ArrayList();
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.USCellular));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.USPcs));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.JapanCdma));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.KoreanPcs));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Imt2000));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Nmt450));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Secondary800));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.CdmaBandClass7));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.CdmaBandClass14));
			cdma2000FrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.CdmaBandClass15));
			cdma2000FrequencyBandItems = ArrayList.ReadOnly(cdma2000FrequencyBandItems);

			wcdmaFrequencyBandItems = new ArrayList();
			wcdmaFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.UtraFddDLUarfcn));
			// The W-CDMA subset has a single band, so its combo list shows only that entry.
			wcdmaFrequencyBandItems = ArrayList.ReadOnly(wcdmaFrequencyBandItems);

			gsmEdgeFrequencyBandItems = new ArrayList();
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.PGsm900));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.EGsm900));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.RGsm900));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Dcs1800));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Pcs1900));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Gsm450));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Gsm480));
			gsmEdgeFrequencyBandItems.Add(new FrequencyBandItem(FrequencyBand.Gsm850));
			gsmEdgeFrequencyBandItems = ArrayList.ReadOnly(gsmEdgeFrequencyBandItems);
		}
		#endregion

		#region Properties
		private FadingSimulationProject project = null;
        public FadingSimulationProject Project
        {
            get
            {
                return project;
            }
            set
            {
                // The old project is unsubscribed before the new one is subscribed, so only the
                // current project raises HardwareUpdateConcluded here.
                if (project != null)
                {
                    project.HardwareUpdateConcluded -= Project_HardwareUpdateConcluded;
                }

                project = value;

                if (project != null)
                {
                    project.HardwareUpdateConcluded += Project_HardwareUpdateConcluded;
                }

                // The refresh also runs when the new value is null or the same object.
                UpdateChannelDetails();
            }
        }

		private Channel channel;
		public Channel Channel
		{
			get
			{
				return channel;
			}

			set
			{
				// The same unsubscribe-then-subscribe order as Project, so edits on a replaced
				// channel no longer mark the standard config as modified.
				if (channel != null)
				{
					channel.ObjectSerializationStateChanged -= Channel_ObjectSerializationStateChanged;
				}

				channel = value;

				if (channel != null)
				{
					channel.ObjectSerializationStateChanged += Channel_ObjectSerializationStateChanged;
				}

				UpdateChannelDetails();
			}
		}

		public int ChannelNumber
		{
			get
			{
				// Returns -1 with no channel or simulation. Otherwise the number is 1-based, so
				// the first channel is 1.
				int result = -1;
				if (this.Channel != null &&
					this.Channel.FadingSimulation != null)
				{
					result = this.Channel.FadingSimulation.Channels.IndexOf(this.Channel) + 1;
				}

				return result;
			}
		}

		/// <summary>
		/// Set only by UploadChannelSettings. Null means no format has been read, and the dialogs
		/// then show "None".
		/// </summary>
		private string basebandFormat = null;
		private string BasebandFormat
		{
			get
			{
				return basebandFormat;
			}
		}

		/// <summary>
		/// False when there is no project or no resource for the channel. The resource is looked up
		/// again on every read.
		/// </summary>
		private bool SourceIsBlackBox
		{
			get
			{
				bool result = false;

				if (Project != null)
				{
					ChannelResource channelResource = Project.GetResource(this.Channel);
					if (channelResource != null)
					{
						result = (channelResource.Source is BlackBox);
					}
				}

				return result;
			}
		}


		private bool SourceIsE5515C
		{
			get
			{
				bool result = false;

				if (Project != null)
				{
					ChannelResource channelResource = Project.GetResource(this.Channel);
					if (channelResource != null)
					{
						result = (channelResource.Source is E5515C);
					}
				}

				return result;
			}
		}

		/// <summary>
		/// The key is the class's full name plus a suffix, so every instance of this control reads
		/// and writes the same ExtendedProperties entry on a given channel.
		/// </summary>
		private readonly string StandardPathConfigKey = typeof(ChannelDetails).FullName + ".StandardPathConfig";
		private string StandardPathConfig
		{
			get
			{
				// Gives null when the entry is missing or is not a string.
				// UpdateStandardConfigurationTextBox shows null as "User Defined".
				return this.Channel.ExtendedProperties[this.StandardPathConfigKey] as string;
			}

			set
			{
				// A value is stored only when it differs from the current one.
				if (value != StandardPathConfig)
				{
					this.Channel.ExtendedProperties[this.StandardPathConfigKey] = value;
				}
			}
		}

		private readonly string StandardPathConfigModifiedKey = typeof(ChannelDetails).FullName + ".StandardPathConfigModified";
		private bool StandardPathConfigModified
		{
			get
			{
				// A missing or non-bool entry counts as modified. A channel that never had a
				// standard config applied therefore never reports itself unmodified.
				bool result = true;

				object obj = this.Channel.ExtendedProperties[StandardPathConfigModifiedKey];
				if (obj is bool)
				{
					result = (bool)obj;
				}

				return result;
			}

			set
			{
				if (value != StandardPathConfigModified)
				{
					this.Channel.ExtendedProperties[StandardPathConfigModifiedKey] = value;
				}
			}
		}

		private readonly string StandardPathConfigInitTimeKey = typeof(ChannelDetails).FullName + ".StandardPathConfigInitTime";
		private DateTime StandardPathConfigInitTime
		{
			get
			{
				// A missing or non-DateTime entry gives DateTime.MinValue, which cannot equal
				// ClassInitTime.
				DateTime result = DateTime.MinValue;

				object obj = this.Channel.ExtendedProperties[StandardPathConfigInitTimeKey];
				if (obj is DateTime)
				{
					result = (DateTime)obj;
				}

				return result;
			}

			set
			{
				if (value != StandardPathConfigInitTime)
				{
					this.Channel.ExtendedProperties[StandardPathConfigInitTimeKey] = value;
				}
			}
		}

		#endregion


		#region Constructor and Dispose

		/// <summary>
		/// True only while StandardChannelMenuItemClick is loading a config. It stops text-box
		/// redraws and stops edits from being counted as modifications.
		/// </summary>
		bool loadingStandardPathConfig = false;
		/// <summary>
		/// Starts false, so the control setup in the constructor, such as setting SelectedIndex,
		/// never writes into a channel. Handlers write to the channel only while it is true.
		/// </summary>
		bool handleEvents = false;
		/// <summary>
		/// Written by Project_HardwareUpdateConcluded. It decides whether
		/// UpdateAwgnFunctionsGroupBox queries the E5515C for Eb/Nt.
		/// </summary>
		bool awgnEnabledAtHardwareUpdateConcluded = false;

		public ChannelDetails()
		{
			this.InitializeComponent();
			// The entry limits come from static Channel limits, so they are set before any channel
			// is assigned.
			this.carrierFrequencyNumericControl.Minimum = (decimal)Channel.MinCarrierFrequency;
			this.carrierFrequencyNumericControl.Maximum = (decimal)Channel.MaxCarrierFrequency;
			this.symbolRateNumericControl.Minimum = (decimal)Channel.MinSymbolRate;
			this.symbolRateNumericControl.Maximum = (decimal)Channel.MaxSymbolRate;

			// The full list is bound at first. UpdateFrequencyControlValuesFromChannel later swaps
			// in a subset when the channel's band belongs to one.
			this.frequencyBandComboBox.DataSource = frequencyBandItems;
			this.frequencyBandComboBox.ValueMember = "FrequencyBand";
			this.frequencyBandComboBox.SelectedIndex = 0;

			// Formats hertz values with SI prefixes up to giga. It is used for the noise-power
			// reference text, the paths and bandwidth summary, and the message boxes.
			frequencyPrefixCollection = new SIPrefixCollection();
			frequencyPrefixCollection.Unit = "Hz";
			frequencyPrefixCollection.Add(SIPrefix.Zero);
			frequencyPrefixCollection.Add(SIPrefix.Kilo);
			frequencyPrefixCollection.Add(SIPrefix.Mega);
			frequencyPrefixCollection.Add(SIPrefix.Giga);

			// One context menu per control, reused on every press of the standard path config
			// button.
			standardChannelsContextMenu = new StandardChannelsContextMenu();
			standardChannelsContextMenu.StandardChannelMenuItemClick += new System.EventHandler(this.StandardChannelMenuItemClick);

			// These three lists drive UpdateControlsEnabled. Each deeper list is enabled only when
			// the level above it is on, so AWGN controls need channel, impairments and AWGN all
			// on.
			this.controlListAwgnEnabled.Add(this.awgnSettingsGroupBox);
			this.controlListAwgnEnabled.Add(this.awgnFunctionsGroupBox);

			this.controlListImpairmentsEnabled.Add(this.carrierPowerPlusNoisePowerLabel);
			this.controlListImpairmentsEnabled.Add(this.carrierPowerPlusNoisePowerNumericControl);
			this.controlListImpairmentsEnabled.Add(this.symbolRateLabel);
			this.controlListImpairmentsEnabled.Add(this.symbolRateNumericControl);
			this.controlListImpairmentsEnabled.Add(this.standardPathConfigButton);
			this.controlListImpairmentsEnabled.Add(this.standardConfigurationTextBox);
			this.controlListImpairmentsEnabled.Add(this.pathsBandwidthConfigButton);
			this.controlListImpairmentsEnabled.Add(this.pathsBandwidthConfigLabel);
			this.controlListImpairmentsEnabled.Add(this.pathsBandwidthConfigTextBox);
			this.controlListImpairmentsEnabled.Add(this.faderBandwidthButton);
			this.controlListImpairmentsEnabled.Add(this.faderBandwidthLabel);
			this.controlListImpairmentsEnabled.Add(this.faderBandwidthNumericControl);
			this.controlListImpairmentsEnabled.Add(this.awgnEnabledCheckBox);
			this.controlListImpairmentsEnabled.Add(this.pathsDataGrid);

			this.controlListChannelEnabled.Add(this.impairmentsEnabledCheckBox);
			this.controlListChannelEnabled.Add(this.carrierFrequencyLinkLabel);
			this.controlListChannelEnabled.Add(this.carrierFrequencyNumericControl);
			this.controlListChannelEnabled.Add(this.frequencyBandComboBox);
			this.controlListChannelEnabled.Add(this.frequencyChannelNumericEntryControl);
			this.controlListChannelEnabled.Add(this.carrierPowerLabel);
			this.controlListChannelEnabled.Add(this.carrierPowerNumericControl);
			this.controlListChannelEnabled.Add(this.powerOffsetLabel);
			this.controlListChannelEnabled.Add(this.powerOffsetNumericControl);
		}

		#endregion

		#region Channel Frequency

		private bool IsCdma2000FrequencyBand()
		{
			// A linear search of the cdma2000 subset, matched against the current channel's band.
			foreach (FrequencyBandItem item in cdma2000FrequencyBandItems)
			{
				if (item.FrequencyBand == this.Channel.FrequencyBand)
				{
					return true;
				}
			}

			return false;
		}

		private bool IsWcdmaFrequencyBand()
		{
			foreach (FrequencyBandItem item in wcdmaFrequencyBandItems)
			{
				if (item.FrequencyBand == this.Channel.FrequencyBand)
				{
					return true;
				}
			}

			return false;
		}

		private bool IsGsmEdgeFrequencyBand()
		{
			// Returns false with no channel, so callers such as UpdateAwgnFunctionsGroupBox can
			// use it before a channel is assigned.
			if (channel == null)
			{
				return false;
			}

			FrequencyBand band = channel.FrequencyBand;
			foreach (FrequencyBandItem item in gsmEdgeFrequencyBandItems)
			{
				if (item.FrequencyBand == band)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// MainForm.ChannelDetailsTabPage instances need to notify their parent that the
		/// underlying channel may have changed. This method allows us to trigger the event
		/// of MainForm.ChannelDetailsTabPage instances.
		/// </summary>
		private void RefreshOtherChannelDetailsTabPages()
		{
			// Has an effect only when this control sits directly in that tab-page type. In any
			// other parent it does nothing.
			if (this.Parent is MainForm.ChannelDetailsTabPage)
			{
				((MainForm.ChannelDetailsTabPage)this.Parent).RefreshOtherChannelDetailsTabPages();
			}
		}
		#endregion

		#region Fader Bandwidth
		/// <summary>
		/// Sets the bandwidth table's dual mode from the hardware system type. It does nothing when
		/// the channel has no resource. It runs before the symbol-rate and bandwidth dialogs so
		/// their tables match the hardware.
		/// </summary>
		private void SyncFaderBandwidthTableDualN5101AModeEnabled()
		{
			ChannelResource channelResource = Project.GetResource(this.Channel);
			if (channelResource != null)
			{
				Type channelHwSystemType = channelResource.HwSystem.GetType();

				// Dual mode is on only when the hardware system's type is exactly this class.
				// Subclasses do not match.
				bool dualN5101AModeEnabled = channelHwSystemType.Equals(
					typeof(Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_SigGen_HwSystem));

				if (this.Channel.FaderBandwidthTable.DualN5101AModeEnabled != dualN5101AModeEnabled)
				{
					this.Channel.FaderBandwidthTable.DualN5101AModeEnabled = dualN5101AModeEnabled;
					// A full refresh happens only when the mode actually changes.
					UpdateChannelDetails();
				}
			}
		}
		#endregion

		#region Upload Settings From Instrument
		/// <summary>
		/// Uploads the instrument's settings into the channel. The order is: sync dual mode; stop
		/// when there is no channel, no resource or simulated hardware; connect if needed; read and
		/// validate the baseband format; read symbol rate and occupied bandwidth; upload the rest;
		/// fill in unknown values; seed E5515C noise power. Exceptions are shown in a message box,
		/// and finally always resets the cursor and refreshes the control.
		/// </summary>
		public void UploadChannelSettings()
		{
			ChannelResource channelResource = Project.GetResource(this.Channel);
			SyncFaderBandwidthTableDualN5101AModeEnabled();

			if (this.Channel == null || channelResource == null)
			{
				return;
			}

			if (channelResource.IsSimulatedHardware) // Nothing to upload
			{
				return;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;

				// The symbol rate stays read-only when the instrument reports it. It is unlocked
				// below only when the instrument reports -1 for a value.
				this.symbolRateNumericControl.ReadOnly = true;
				// Cleared before anything is read, so later edits are not saved against a waveform
				// from an earlier upload.
				this.arbWaveformInfo = null;
				this.basebandFormat = null;

				// Get Baseband Format
				if (!channelResource.Source.IsConnected &&
					channelResource.Source.VisaResourceName != null)
				{
					channelResource.Source.Connect();
				}

				this.basebandFormat = channelResource.Source.BasebandFormat;

				string configurationProblems;
				bool isValidBasebandFormat = channelResource.Source.IsValidBasebandFormat(out configurationProblems);
				if (!isValidBasebandFormat)
				{
					string message = "Invalid Digital Baseband Format for Channel {0}.\r\nVISA Resource \"{1}\"\r\n{2}" +
						"\r\n\r\nPlease select a different Digital Baseband configuration and try again.";
					message = string.Format(message, ChannelNumber, channelResource.Source.VisaResourceName, configurationProblems);
					MessageBox.Show(this, message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// This return still passes through finally, which resets the cursor again and
					// refreshes the details.
					this.Cursor = Cursors.Arrow;
					return;
				}

				// A value of -1 from the source means the instrument did not report it. Each -1 is
				// filled in by the branches below.
				double symbolRate = channelResource.Source.SymbolRate;
				double occupiedBandwidth = channelResource.Source.OccupiedBandwidth;

				// Upload Remaining Source Settings
				Project.UploadSourceSettings(this.Channel);

				// Set the Symbol Rate and Occupied Bandwidth, prompt user if necessary.
				if (symbolRate == -1 || occupiedBandwidth == -1)
				{
					// True once both values are settled, which skips the prompt dialog.
					bool symbolRateOccupiedBandwidthSet = false;

					this.symbolRateNumericControl.ReadOnly = false;
					// This is the text shown in the prompt. The dual-arb branch replaces it with
					// the waveform name and sample rate.
					string basebandFormatString = "None";
					if (this.BasebandFormat != null)
					{
						basebandFormatString = this.BasebandFormat;
					}

					// Set Symbol Rate and Occupied Bandwidth to match instrument where possible.
					if (symbolRate > 0 && occupiedBandwidth == -1)
					{
						// Only the symbol rate is known, so occupied bandwidth is taken as 1.5
						// times that rate. Example: 3.84e6 gives 5.76e6.
						occupiedBandwidth = 1.5 * symbolRate;
						symbolRateOccupiedBandwidthSet = true;
					}
					else if (symbolRate == -1 && occupiedBandwidth > 0)
					{
						// For these formats the instrument reports no symbol rate. The values
						// already on the channel are kept, and the rate stays read-only.
						if (basebandFormat == "AWGN ARB" ||
							basebandFormat == "AWGN RT")
						{
							symbolRate = this.Channel.SymbolRate;
							occupiedBandwidth = this.Channel.OccupiedBandwidth;
							symbolRateOccupiedBandwidthSet = true;
							this.symbolRateNumericControl.ReadOnly = true;
						}
						else
						{
							// The inverse of the 1.5 rule. Example: 7.5e6 occupied bandwidth gives
							// a symbol rate of 5e6. The flag stays false, so the user is still
							// prompted.
							symbolRate = occupiedBandwidth / 1.5;
						}
					}
					else if (symbolRate == -1 && occupiedBandwidth == -1)
					{
						if (channelResource.Source is SignalGenerator)
						{
							SignalGenerator sigGen = (SignalGenerator)channelResource.Source;
							if (sigGen.DualArbEnabled)
							{
								string basebandResourceName = sigGen.VisaResourceName;
								string waveformName = sigGen.ArbWaveformName;
								double sampleRate = sigGen.ArbSampleRate;

								// Example: a sample rate of 5e7 is shown as 50 MHz.
								basebandFormatString = string.Format("Dual Arb\r\n{0}\r\n(Sample Rate = {1} MHz)",
									waveformName, sampleRate / 1e6);

								// The cache key pairs the generator's VISA resource name with the
								// waveform name.
								this.arbWaveformInfo = new ArbWaveformInfo(
									basebandResourceName, waveformName);

								bool arbWaveformInfoFromRegistry = this.arbWaveformInfo.ReadValuesFromRegistry();
								// Stored values are reused only when the stored sample rate
								// matches exactly. Any other sample rate means different waveform
								// data, so defaults are used and the user is prompted.
								if (arbWaveformInfoFromRegistry && arbWaveformInfo.SampleRate == sampleRate)
								{
									symbolRate = arbWaveformInfo.SymbolRate;
									occupiedBandwidth = arbWaveformInfo.OccupiedBandwidth;

									symbolRateOccupiedBandwidthSet = true;
								}
								else
								{
									this.arbWaveformInfo.SampleRate = sampleRate;
									// Defaults are derived from the arb sample rate. Example: 10e6
									// samples per second gives a symbol rate of 5e6 and an
									// occupied bandwidth of 7.5e6.
									this.arbWaveformInfo.SymbolRate = 0.5 * sampleRate;
									this.arbWaveformInfo.OccupiedBandwidth = 0.75 * sampleRate;

									symbolRate = arbWaveformInfo.SymbolRate;
									occupiedBandwidth = arbWaveformInfo.OccupiedBandwidth;
								}
							}
						}
						else
						{
							// A non-signal-generator source with nothing reported falls back to
							// the channel data rate. Example: 2e6 gives a symbol rate of 1e6 and
							// an occupied bandwidth of 2e6.
							symbolRate = 0.5 * this.Channel.DataRate;
							occupiedBandwidth = this.Channel.DataRate;
						}
					}

					// Prompt for Symbol Rate and Occupied Bandwidth
					if (!symbolRateOccupiedBandwidthSet)
					{
						// The dialog opens with the derived defaults. On Cancel those defaults are
						// still written to the channel below, but they are not saved to the
						// registry.
						UndefinedSymbolRateDialog promptForSymbolRate = new UndefinedSymbolRateDialog();
						promptForSymbolRate.BasebandFormat = basebandFormatString;
						promptForSymbolRate.FaderBandwidth = this.Channel.FaderBandwidth;
						promptForSymbolRate.SymbolRate = symbolRate;
						promptForSymbolRate.OccupiedBandwidth = occupiedBandwidth;
						promptForSymbolRate.Text = string.Format("Undefined Symbol Rate X # of Carriers (Ch {0})", this.ChannelNumber);
						DialogResult r = promptForSymbolRate.ShowDialog(this);
						if (r == DialogResult.OK)
						{
							symbolRate = promptForSymbolRate.SymbolRate;
							occupiedBandwidth = promptForSymbolRate.OccupiedBandwidth;

							// Saving what the user confirmed lets the same waveform on the same
							// resource skip this prompt next time, as long as its sample rate is
							// unchanged.
							if (this.arbWaveformInfo != null)
							{
								this.arbWaveformInfo.SymbolRate = symbolRate;
								this.arbWaveformInfo.OccupiedBandwidth = occupiedBandwidth;
								this.arbWaveformInfo.WriteValuesToRegistry();
							}
						}
					}

					// These are written in every branch where either value was -1, including after
					// the prompt was cancelled.
					this.Channel.SymbolRate = symbolRate;
					this.Channel.OccupiedBandwidth = occupiedBandwidth;
				}

				if (this.SourceIsE5515C)
				{
					// An E5515C source always has fader bandwidth auto-calculation turned on by an
					// upload.
					this.Channel.AutoCalculateFaderBandwidth = true;

					// Unlike the standard-config entries, this marker is stored as bool.TrueString
					// text, which is why it is read back with bool.Parse.
					string noisePowerDefaultSetKey = this.GetType().FullName + ".NoisePowerDefaultSet";
					object noisePowerDefaultSetEntry = this.Channel.ExtendedProperties[noisePowerDefaultSetKey];
					bool noisePowerDefaultSet = false;
					try
					{
						// The marker is stored as a string. A missing or unparsable entry leaves
						// the flag false.
						noisePowerDefaultSet = bool.Parse((string)noisePowerDefaultSetEntry);
					}
					catch { }

					// The noise power is seeded from the carrier power only on the first upload
					// for this channel. The marker written below stops later uploads from
					// overwriting a user value.
					if (noisePowerDefaultSet == false && this.Channel.NoisePower == 0)
					{
						this.Channel.NoisePower = this.Channel.CarrierPower;
					}

					this.Channel.ExtendedProperties[noisePowerDefaultSetKey] = bool.TrueString;
				}

			}
			catch (Exception ex)
			{
				// The exact type is compared, so subclasses of IOException do not cause a
				// disconnect.
				if (ex.GetType().Equals(typeof(IOException)))
				{
					channelResource.Source.Disconnect();
				}

				// The inner exception's message is appended only when it is non-empty, separated
				// by a blank line.
				string errorMessage =  ex.Message;
				if (ex.InnerException != null && ex.InnerException.Message != null && ex.InnerException.Message.Length > 0)
				{
					errorMessage += "\r\n\r\n" + ex.InnerException.Message;
				}
				errorMessage += "\r\n\r\nCheck to ensure that the device is connected and turned on.";

				string caption = "Upload Settings - Ch " + this.ChannelNumber.ToString();
				MessageBox.Show(this, errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.Cursor = Cursors.Arrow;
				// This refresh runs on every exit, including the early returns inside the try
				// block.
				UpdateChannelDetails();
			}
		}
		
		#endregion

		private void Channel_ObjectSerializationStateChanged(object sender, EventArgs e)
		{
			// Changes made while a standard config loads, or on a channel with no standard config,
			// are not counted as edits.
			if (this.loadingStandardPathConfig)
			{
				// Do not indicate that the Standard Config Has been modified
			}
			else if (this.StandardPathConfig == null)
			{
				// Do not indicate that the Standard Config Has been modified
			}
			else
			{
				this.StandardPathConfigModified = true;
				// After the flag is set, the box shows "User Defined" followed by the greyed name,
				// provided the config was stamped in this run.
				this.UpdateStandardConfigurationTextBox();
			}
		}

		#region UpdateChannelDetails

		/// <summary>
		/// Rebuilds the whole control from the channel. Callers include the Project and Channel
		/// setters, the end of an upload, and a dual-mode change. In order, it adjusts the E5515C
		/// path count, binds the grid, disables itself when there is no channel, writes the
		/// checkbox and layout state with events off, and then refreshes frequency, power, standard
		/// config, AWGN and dynamic fading.
		/// </summary>
		private void UpdateChannelDetails()
		{

			// E5515C: cdma2000 and GSM/EDGE use 48 paths, W-CDMA and other bands use 24 paths
			MultipathFadingChannel channel = this.Channel as MultipathFadingChannel;
			// For an E5515C source the path count is driven by the band: cdma2000 and GSM/EDGE use
			// 48, W-CDMA uses 24. Any other band is padded up to 24 but is never trimmed.
			if(SourceIsE5515C && channel != null)
			{
				int numberOfPathsCount = 24;
				bool recommendedConfiguration = true;
				if(IsCdma2000FrequencyBand())
				{numberOfPathsCount = 48;}
				else if(IsWcdmaFrequencyBand())
				{numberOfPathsCount = 24;}
				else if(IsGsmEdgeFrequencyBand())
				{numberOfPathsCount = 48; }
				else
				{recommendedConfiguration = false;}
				while(this.Channel.Paths.Count < numberOfPathsCount)
				{
					// Paths are added without asking. Only removing paths prompts the user.
					this.Channel.Paths.Add(new MultipathFadingPath());
				}
				if(recommendedConfiguration)
				{
						if(this.Channel.Paths.Count > numberOfPathsCount)
						{
							string message = string.Format("The recommended configuration is {0} paths.\r\n\r\n", numberOfPathsCount);

							// Example: 30 paths against a recommended 24 gives 6 to cut, and the
							// prompt reads "OK to delete paths 25 thru 30?".
							int numberOfPathsToBeCut = this.Channel.Paths.Count - numberOfPathsCount;
							if(numberOfPathsToBeCut == 1)
							{
								message += string.Format("OK to delete path {0}?", numberOfPathsCount + 1);
							}
							else
							{
								message += string.Format("OK to delete paths {0} thru {1}?", numberOfPathsCount + 1, this.Channel.Paths.Count);
							}

							string caption = string.Format("Channel {0}", ChannelNumber);
							DialogResult r = DialogResult.Yes; // = Yes when setting out of files

							// Channels marked FileNew are trimmed without asking. Any other
							// channel asks the user first.
							if ((string)channel.ExtendedProperties["FileNew"] != "True")
							{
								r = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							}
							if(r == DialogResult.Yes)
							{
								// Paths are removed from the end, so the paths that are kept keep
								// their indices.
								while(this.Channel.Paths.Count > numberOfPathsCount)
								{
									this.Channel.Paths.RemoveAt(this.Channel.Paths.Count - 1);
								}
							}
						}
				}
			}

			// The grid is given the channel before the null check, so a null channel also clears
			// the grid.
			this.pathsDataGrid.Channel = this.Channel;

			if (this.Channel == null)
			{
				// Disabling the user control greys out every child control at once.
				this.Enabled = false;
				return;
			}

			this.Enabled = true;

			//
			// Set control values from the Channel
			//
			handleEvents = false;
			try
			{
				this.channelEnabledCheckBox.Checked = this.Channel.Enabled;
				this.passThruCheckBox.Checked = this.Channel.PassThru;
				// The pass-through box is brought forward only while checked. Unchecked, it stays
				// behind the impairments box.
				if (this.passThruCheckBox.Checked)
				{
					passThruCheckBox.BringToFront();
				}
				else
				{
					passThruCheckBox.SendToBack();
				}

				this.impairmentsEnabledCheckBox.Checked = this.Channel.ImpairmentsEnabled;
				// These are reset to "(none)" and disabled first, so they stay that way when there
				// is no project or no resource.
				this.channelResourceTextBox.Text = "(none)";
				this.hardwareSystemDetailsButton.Enabled = false;
				if (Project != null)
				{
					ChannelResource channelResource = Project.GetResource(this.Channel);
					if (channelResource != null)
					{
						this.channelResourceTextBox.Text = channelResource.Name;
						this.hardwareSystemDetailsButton.Enabled = true;
					}
					else
					{
						this.hardwareSystemDetailsButton.Enabled = false;
					}
				}

				this.awgnEnabledCheckBox.Checked = this.Channel.AwgnEnabled;

				// Paths data grid bottom area is anchored. Adjust the top to avoid overlap.
				if (this.Channel.AwgnSupported)
				{
					// The grid's bottom edge is anchored, so only its top and height are set.
					// Without AWGN the grid moves up over the AWGN group and is brought to front.
					this.pathsDataGrid.Top = this.awgnSettingsGroupBox.Bottom + 8;
					this.pathsDataGrid.Height = this.Height - pathsDataGrid.Top;
				}
				else
				{
					this.pathsDataGrid.Top = this.awgnSettingsGroupBox.Top;
					this.pathsDataGrid.Height = this.Height - pathsDataGrid.Top;
					this.pathsDataGrid.BringToFront();
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				handleEvents = true;
			}

			// Set controls
			UpdateFrequencyControlValuesFromChannel();
			UpdatePowerNumericControlValuesFromChannel();

			// Standard configuration
			UpdateStandardConfigurationTextBox();

			// AWGNDetails
			UpdateAwgnFunctionsGroupBox();

			// Dynamic Fading
			UpdateDynamicFadingControls();
		}

		SIPrefixCollection frequencyPrefixCollection;
		StandardChannelsContextMenu standardChannelsContextMenu;

		private void UpdatePowerNumericControlValuesFromChannel()
		{
			// A black-box source makes all three power entries read-only. UpdateControlsEnabled
			// also disables their labels and the constraint buttons.
			bool isReadOnly = SourceIsBlackBox;
			this.carrierPowerPlusNoisePowerNumericControl.ReadOnly = isReadOnly;
			this.carrierPowerNumericControl.ReadOnly = isReadOnly;
			this.noisePowerNumericControl.ReadOnly = isReadOnly;

			// The label follows the checkbox rather than the channel. The AWGN handler sets the
			// channel first and then calls this method, so the two agree.
			if (awgnEnabledCheckBox.Checked)
			{
				this.carrierPowerPlusNoisePowerLabel.Text = "In Band RF Power (C+N)";
			}
			else
			{
				this.carrierPowerPlusNoisePowerLabel.Text = "In Band RF Power (C)";
			}

			handleEvents = false;
			try
			{
				this.carrierPowerLabel.Text = this.SourceIsE5515C ? "Cell Power (C)" : "Carrier Power (C)";

				this.carrierPowerNumericControl.Value = (decimal)this.Channel.CarrierPower;
				this.powerOffsetNumericControl.Value = (decimal)this.Channel.PowerOffset;
				if (this.Channel.AwgnEnabled)
				{
					// With AWGN on, the field shows carrier plus noise computed by the channel.
					// With AWGN off, it shows the bare carrier power.
					this.carrierPowerPlusNoisePowerNumericControl.Value = (decimal)this.Channel.GetCarrierPowerPlusNoisePower();
				}
				else
				{
					this.carrierPowerPlusNoisePowerNumericControl.Value = (decimal)this.Channel.CarrierPower;
				}
				this.noisePowerNumericControl.Value = (decimal)this.Channel.NoisePower;
				this.carrierToNoiseRatioNumericControl.Value = (decimal)this.Channel.GetCarrierToNoiseRatio();
			}
			catch
			{
				throw;
			}
			finally
			{
				handleEvents = true;
			}

			// Both OFFS labels are shown only while the channel has a non-zero power offset.
			this.carrierPowerPlusNoisePowerOffsetLabel.Visible = this.Channel.HasNonZeroPowerOffset;
			this.carrierPowerOffsetLabel.Visible = this.Channel.HasNonZeroPowerOffset;
			this.noisePowerOffsetTextBox.Clear();
			// The noise-power unit text uses the symbol rate, formatted with an SI prefix, as its
			// reference bandwidth.
			this.noisePowerOffsetTextBox.Text = "(dBm / " + this.frequencyPrefixCollection.Format(this.Channel.SymbolRate, "F3") + ")";
			if (this.Channel.HasNonZeroPowerOffset)
			{
				this.noisePowerOffsetTextBox.Text = "OFFS " + this.noisePowerOffsetTextBox.Text;
				// "OFFS" is four characters, so only that prefix is coloured red and the rest
				// keeps its normal colour.
				this.noisePowerOffsetTextBox.Select(0, 4);
				this.noisePowerOffsetTextBox.SelectionColor = Color.Red;
			}
		}

		/// <summary>
		/// The carrier-frequency entry and the band and channel entries never both enable.
		/// FrequencyChannelsEnabled picks one side, and a disabled channel turns off both.
		/// </summary>
		private void UpdateFrequencyControlsEnabled()
		{
			this.carrierFrequencyNumericControl.Enabled = this.Channel.Enabled &&
				!this.Channel.FrequencyChannelsEnabled;

			this.frequencyBandComboBox.Enabled = this.Channel.Enabled &&
				this.Channel.FrequencyChannelsEnabled;

			this.frequencyChannelNumericEntryControl.Enabled = this.Channel.Enabled &&
				this.Channel.FrequencyChannelsEnabled;
		}

		/// <summary>
		/// Writes the frequency, symbol rate and bandwidth controls from the channel. E5515C
		/// sources get band and channel entry with display-only bandwidth; other sources get a
		/// carrier-frequency entry with dialog buttons.
		/// </summary>
		private void UpdateFrequencyControlValuesFromChannel()
		{
			handleEvents = false;
			try
			{
				bool isE5515C = SourceIsE5515C;
				bool frequencyChannelsEnabled = this.Channel.FrequencyChannelsEnabled;

				this.carrierFrequencyLinkLabel.Text = isE5515C ? "Frequency" : "Carrier Frequency";
				this.carrierFrequencyNumericControl.Visible = !isE5515C;
				this.frequencyBandComboBox.Visible = isE5515C;
				this.frequencyChannelNumericEntryControl.Visible = isE5515C;
				
				UpdateFrequencyControlsEnabled();
				
				// The label is a clickable link in two cases: the source is not an E5515C and
				// frequency channels are on, or the source is an E5515C and frequency channels are
				// off. In the other two cases the link area is emptied, so LinkClicked cannot
				// fire.
				if (frequencyChannelsEnabled ^ isE5515C)
				{
					int length = this.carrierFrequencyLinkLabel.Text.Length;
					LinkArea linkArea = new LinkArea(0, length);
					this.carrierFrequencyLinkLabel.LinkArea = linkArea;
				}
				else
				{
					this.carrierFrequencyLinkLabel.LinkArea = new LinkArea(0, 0);
				}
				
				// The carrier frequency is written even when its entry is hidden for an E5515C
				// source.
				this.carrierFrequencyNumericControl.Value = (decimal)this.Channel.CarrierFrequency;

				// The order of these lists matters: the three subsets come first and the full list
				// comes last, as the search below relies on.
				ArrayList frequencyItemLists = new ArrayList();
				frequencyItemLists.Add(cdma2000FrequencyBandItems);
				frequencyItemLists.Add(wcdmaFrequencyBandItems);
				frequencyItemLists.Add(gsmEdgeFrequencyBandItems);
				frequencyItemLists.Add(frequencyBandItems);



				// The source is cleared first so that the null test below means "band not found
				// yet". The lists are searched from most specific to the full list. A band in a
				// standard subset therefore shows only that subset, and any other band shows the
				// full list.
				this.frequencyBandComboBox.DataSource = null;
				foreach (ArrayList itemList in frequencyItemLists)
				{
					foreach (FrequencyBandItem item in itemList)
					{
						if (item.FrequencyBand == this.Channel.FrequencyBand)
						{
							// Setting DataSource and SelectedItem raises SelectedIndexChanged,
							// which is ignored because handleEvents is false.
							this.frequencyBandComboBox.DataSource = itemList;
							this.frequencyBandComboBox.SelectedItem = item;

							// This break leaves only the inner loop. The DataSource test below
							// then leaves the outer loop.
							break;
						}
					}

					if (this.frequencyBandComboBox.DataSource != null)
					{
						break;
					}
				}
				this.frequencyChannelNumericEntryControl.Value = (decimal)this.Channel.FrequencyChannel;
				
				this.symbolRateNumericControl.Value = (decimal)this.Channel.SymbolRate;
				this.symbolRateLabel.Text = "Symbol (Chip) Rate x # of Carriers";
				if (isE5515C)
				{
					// On an E5515C, GSM/EDGE bands are labelled "Symbol Rate" and any other band
					// is labelled "Chip Rate".
					this.symbolRateLabel.Text = IsGsmEdgeFrequencyBand() ?
						"Symbol Rate" : "Chip Rate";
				}

				// For an E5515C, plain labels replace the buttons, so the path count and fader
				// bandwidth cannot be changed here.
				this.pathsBandwidthConfigLabel.Visible = isE5515C;
				this.pathsBandwidthConfigButton.Visible = !isE5515C;
				if (isE5515C)
				{
					this.pathsBandwidthConfigTextBox.Text = string.Format("{0} Paths at Bandwidth {1}",
						this.Channel.Paths.Count,
						this.frequencyPrefixCollection.Format(this.Channel.FaderBandwidth, "F3"));
				}
				else
				{
					// The displayed maximum is capped at 8e7 Hz, even when the channel reports a
					// higher value.
					double faderBandwidth = Math.Min(this.Channel.MaxFaderBandwidth, 8e7);
					this.pathsBandwidthConfigTextBox.Text = string.Format("{0} Paths at Max Bandwidth {1}",
						this.Channel.Paths.Count,
						this.frequencyPrefixCollection.Format(faderBandwidth, "F3"));
				}

				this.faderBandwidthLabel.Visible = isE5515C;
				this.faderBandwidthButton.Visible = !isE5515C;
				this.faderBandwidthNumericControl.Value = (decimal)this.Channel.FaderBandwidth;

				this.flatNoiseBandwidthNumericControl.Value = (decimal)this.Channel.FlatNoiseBandwidth;
				UpdateFlatNoiseBandwidthEquationLabelFromChannel();
			}
			catch
			{
				throw;
			}
			finally
			{
				handleEvents = true;
			}
		}

		private void UpdateFlatNoiseBandwidthEquationLabelFromChannel()
		{
			// The text is rebuilt from scratch on every call rather than appended to.
			this.flatNoiseBandwidthEquationLabel.Text = "(FlatNoiseBandwidth = FaderBandwidth = ";

			double ratio = double.PositiveInfinity;
			if (this.Channel.SymbolRate != 0)
			{
				// A zero symbol rate shows "Infinity" rather than dividing by zero. Example: a 5e6
				// flat noise bandwidth at a 3.84e6 symbol rate shows 1.3.
				ratio = this.Channel.FlatNoiseBandwidth / this.Channel.SymbolRate;
			}
			this.flatNoiseBandwidthEquationLabel.Text += ratio.ToString("G3") + " * SymbolRate)";
		}

		/// <summary>
		/// Gives three outcomes: plain "User Defined" with no config, the config name when
		/// unmodified, or "User Defined [name]" with the name greyed when it was modified in this
		/// run.
		/// </summary>
		private void UpdateStandardConfigurationTextBox()
		{
			// This returns early because the box is redrawn once when loading ends.
			if (loadingStandardPathConfig)
			{
				// This method may be called many time while standard path config is loading.
				// Do not spend time re-drawing the controls.
				// Let the path config setter call this method when it is finished.
				return;
			}

			// Standard config setting, [Standard Config] has been modified.
			// No standard config setting has been applied, e.g. "User-Defined"


			if (this.StandardPathConfig == null)
			{
				this.standardConfigurationTextBox.Text = "User Defined";
				return;
			}

			if (this.StandardPathConfigModified == false)
			{
				this.standardConfigurationTextBox.Text = this.StandardPathConfig;
				return;
			}

			// The bracketed config name appears only if it was applied during this process run,
			// because the stamp is compared with this run's class-load time. A stamp restored from
			// an earlier run never matches, so the box falls back to plain "User Defined".
			if (this.StandardPathConfigInitTime == ClassInitTime)
			{
				this.standardConfigurationTextBox.Text = "User Defined ";
				string formattedStandardPathConfig = "[" + this.StandardPathConfig + "]";

				// The selection start is taken before the bracketed name is appended, so it points
				// at the opening bracket.
				int selectionStart = this.standardConfigurationTextBox.TextLength;
				int selectionLength = formattedStandardPathConfig.Length;

				this.standardConfigurationTextBox.Text += formattedStandardPathConfig;
				this.standardConfigurationTextBox.Select(selectionStart, selectionLength);
				this.standardConfigurationTextBox.SelectionColor = SystemColors.GrayText;
				// Collapsing the selection keeps the greyed name from showing as selected text.
				this.standardConfigurationTextBox.Select(0, 0);
			}
			else
			{
				this.standardConfigurationTextBox.Text = "User Defined";
			}
		}

		/// <summary>
		/// Set only by an upload from a dual-arb signal generator. While it is non-null, accepted
		/// changes to symbol rate, occupied bandwidth and fader bandwidth are also saved to the
		/// registry.
		/// </summary>
		private ArbWaveformInfo arbWaveformInfo = null;

		private void UpdateAwgnFunctionsGroupBox()
		{
			// Eb/Nt is shown only for an E5515C outside the GSM/EDGE bands. GSM/EDGE keeps the
			// Eb/No settings button.
			bool isE5515C = this.SourceIsE5515C && !this.IsGsmEdgeFrequencyBand();

			this.ebNoSettingsButton.Visible = !isE5515C;
			this.ebNtLabel.Visible = isE5515C;
			this.ebNtTextBox.Visible = isE5515C;
			// Reset on every call, so the text stays "N/A" unless the query below runs.
			this.ebNtTextBox.Text = "N/A";

			// The instrument is queried only after a hardware update has concluded with the fader
			// on and AWGN enabled. GoToLocal then returns the instrument to its front panel.
			if (isE5515C && awgnEnabledAtHardwareUpdateConcluded)
			{
				// Read Eb/Nt from the E5515C, then return the instrument to local control.
				try
				{
					ChannelResource channelResource = this.Project.GetResource(this.Channel);
					// Any failure here, including a channel without a resource or a source that is
					// not an E5515C, shows "Unavailable".
					E5515C e5515C = (E5515C)channelResource.Source;

					double ebNt = e5515C.GetEbNt();
					e5515C.GoToLocal();

					if (Double.IsNaN(ebNt))
					{
						this.ebNtTextBox.Text = "---- dB";
					}
					else if (Math.Abs(ebNt) > 100.0)
					{
						this.ebNtTextBox.Text = string.Format("{0:E2} dB", ebNt);
					}
					else
					{
						this.ebNtTextBox.Text = string.Format("{0:F2} dB", ebNt);
					}
				}
				catch
				{
					this.ebNtTextBox.Text = "Unavailable";
				}
			}
		}

		/// <summary>
		/// Enables the group only for a multipath fading channel with both channel and impairments
		/// enabled. Pass-through is not considered here.
		/// </summary>
		private void UpdateDynamicFadingControls()
		{
			MultipathFadingChannel channel = this.Channel as MultipathFadingChannel;
			bool dynamicFadingEnabled = false;
			if (channel != null)
			{
				dynamicFadingEnabled = channel.DynamicFadingEnabled;
			}

			try
			{
				handleEvents = false;
				// Events are off so this programmatic check does not write back to the channel.
				this.dynamicFadingEnabledCheckBox.Checked = dynamicFadingEnabled;
			}
			finally
			{
				handleEvents = true;
			}

			bool enabled = this.Channel.Enabled 
				&& this.Channel.ImpairmentsEnabled
				&& channel != null;

			this.dynamicFadingGroupBox.Enabled = enabled;
		}

		#region Hardware Event Handlers
		
		/// <summary>
		/// Monitors the AwgnEnabled State after the project hardware update is processed.
		/// The awgnEnabledAtHardwareUpdateConcluded field is used to identify the case
		/// where Baseband Studio is in Local Control over an E5515C.
		/// </summary>
		private void Project_HardwareUpdateConcluded(object sender, EventArgs e)
		{
			// AWGN is treated as off whenever the fader is disabled, so no Eb/Nt query follows.
			if (Project.FaderEnabled)
			{
				this.awgnEnabledAtHardwareUpdateConcluded = this.Channel.AwgnEnabled;
			}
			else
			{
				this.awgnEnabledAtHardwareUpdateConcluded = false;
			}

            // Runtime output mode can be edited only while the fader is enabled.
            runtimeOutputModeButton.Enabled = Project.FaderEnabled;
            UpdateAwgnFunctionsGroupBox();
		}

		#endregion
		#endregion




		#region Designer Code
		
		#region Class State

		private System.Windows.Forms.Label symbolRateLabel;
		private System.Windows.Forms.CheckBox awgnEnabledCheckBox;
		private System.Windows.Forms.Label flatNoiseBandwidthLabel;
		private System.Windows.Forms.Label inBandNoisePowerLabel;
		private System.Windows.Forms.Label carrierToNoiseRatioLabel;
		private System.Windows.Forms.Label carrierPowerLabel;
		private System.Windows.Forms.Label ebNtLabel;
		private System.Windows.Forms.TextBox ebNtTextBox;
		private System.Windows.Forms.Button ebNoSettingsButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.GroupBox dynamicFadingGroupBox;
		private System.Windows.Forms.GroupBox awgnFunctionsGroupBox;
		private System.Windows.Forms.CheckBox passThruCheckBox;
		private System.Windows.Forms.CheckBox dynamicFadingEnabledCheckBox;
		private System.Windows.Forms.Button dynamicFadingLoadFileButton;
		private System.Windows.Forms.Button dynamicFadingOpenFileButton;
		private System.Windows.Forms.Button dynamicFadingExportButton;
		private System.Windows.Forms.Button dynamicFadingCreateTemplateButton;
		private System.Windows.Forms.Label carrierPowerPlusNoisePowerLabel;
		private System.Windows.Forms.Button setCarrierToNoiseRatioWithConstraintsButton;
		private System.Windows.Forms.Button setCarrierPowerWithConstraintsButton;
		private System.Windows.Forms.Button setNoisePowerWithConstraintsButton;
		private System.Windows.Forms.Button standardPathConfigButton;
		private System.Windows.Forms.TextBox channelResourceTextBox;
		private System.Windows.Forms.Label awgnEnabledLabel;
		private System.Windows.Forms.Button faderBandwidthButton;
		private System.Windows.Forms.GroupBox awgnSettingsGroupBox;
		private System.Windows.Forms.RichTextBox standardConfigurationTextBox;
		private System.Windows.Forms.Button pathsBandwidthConfigButton;
		private System.Windows.Forms.TextBox pathsBandwidthConfigTextBox;
		private System.Windows.Forms.Label flatNoiseBandwidthEquationLabel;
		private Forms.FrequencyNumericEntryControl symbolRateNumericControl;
		private Forms.FrequencyNumericEntryControl faderBandwidthNumericControl;
		private Forms.FrequencyNumericEntryControl flatNoiseBandwidthNumericControl;
		private Forms.FrequencyNumericEntryControl carrierFrequencyNumericControl;
		private Forms.NumericEntryControl carrierPowerNumericControl;
		private Forms.NumericEntryControl carrierToNoiseRatioNumericControl;
		private Forms.NumericEntryControl noisePowerNumericControl;
		private Forms.NumericEntryControl carrierPowerPlusNoisePowerNumericControl;
		private Forms.NumericEntryControl frequencyChannelNumericEntryControl;
		private Forms.NumericEntryControl powerOffsetNumericControl;
		private System.Windows.Forms.Label powerOffsetLabel;
		private System.Windows.Forms.Label carrierPowerPlusNoisePowerOffsetLabel;
		private System.Windows.Forms.Label carrierPowerOffsetLabel;
		private System.Windows.Forms.RichTextBox noisePowerOffsetTextBox;
		private System.Windows.Forms.Button hardwareSystemDetailsButton;
		private System.Windows.Forms.Button runtimeOutputModeButton;
		private System.Windows.Forms.TextBox runtimeOutputModeTextBox;
		private System.Windows.Forms.Label channelResourceLabel;
		private System.Windows.Forms.CheckBox impairmentsEnabledCheckBox;
		private System.Windows.Forms.CheckBox channelEnabledCheckBox;
		private PathsDataGrid pathsDataGrid;
		private System.Windows.Forms.ComboBox frequencyBandComboBox;
		private System.Windows.Forms.LinkLabel carrierFrequencyLinkLabel;
		private System.Windows.Forms.Label pathsBandwidthConfigLabel;
		private System.Windows.Forms.Label faderBandwidthLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		/// <summary>
		/// Child controls in Controls are disposed by the base class. The components container
		/// holds the tooltip.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.symbolRateLabel = new System.Windows.Forms.Label();
			this.awgnEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.flatNoiseBandwidthLabel = new System.Windows.Forms.Label();
			this.inBandNoisePowerLabel = new System.Windows.Forms.Label();
			this.carrierToNoiseRatioLabel = new System.Windows.Forms.Label();
			this.carrierPowerLabel = new System.Windows.Forms.Label();
			this.ebNoSettingsButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.dynamicFadingLoadFileButton = new System.Windows.Forms.Button();
			this.dynamicFadingOpenFileButton = new System.Windows.Forms.Button();
			this.dynamicFadingExportButton = new System.Windows.Forms.Button();
			this.dynamicFadingCreateTemplateButton = new System.Windows.Forms.Button();
			this.setCarrierToNoiseRatioWithConstraintsButton = new System.Windows.Forms.Button();
			this.setCarrierPowerWithConstraintsButton = new System.Windows.Forms.Button();
			this.setNoisePowerWithConstraintsButton = new System.Windows.Forms.Button();
			this.awgnSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.runtimeOutputModeTextBox = new System.Windows.Forms.TextBox();
			this.runtimeOutputModeButton = new System.Windows.Forms.Button();
			this.noisePowerOffsetTextBox = new System.Windows.Forms.RichTextBox();
			this.noisePowerNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.carrierToNoiseRatioNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.flatNoiseBandwidthEquationLabel = new System.Windows.Forms.Label();
			this.flatNoiseBandwidthNumericControl = new Agilent.BasebandStudio.Forms.FrequencyNumericEntryControl();
			this.awgnFunctionsGroupBox = new System.Windows.Forms.GroupBox();
			this.ebNtTextBox = new System.Windows.Forms.TextBox();
			this.ebNtLabel = new System.Windows.Forms.Label();
			this.standardPathConfigButton = new System.Windows.Forms.Button();
			this.pathsBandwidthConfigButton = new System.Windows.Forms.Button();
			this.channelResourceTextBox = new System.Windows.Forms.TextBox();
			this.faderBandwidthButton = new System.Windows.Forms.Button();
			this.carrierFrequencyNumericControl = new Agilent.BasebandStudio.Forms.FrequencyNumericEntryControl();
			this.carrierPowerPlusNoisePowerNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.carrierPowerNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.standardConfigurationTextBox = new System.Windows.Forms.RichTextBox();
			this.pathsBandwidthConfigTextBox = new System.Windows.Forms.TextBox();
			this.symbolRateNumericControl = new Agilent.BasebandStudio.Forms.FrequencyNumericEntryControl();
			this.faderBandwidthNumericControl = new Agilent.BasebandStudio.Forms.FrequencyNumericEntryControl();
			this.channelResourceLabel = new System.Windows.Forms.Label();
			this.impairmentsEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.channelEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.pathsDataGrid = new Agilent.BasebandStudio.Fading.Gui.PathsDataGrid();
			this.awgnEnabledLabel = new System.Windows.Forms.Label();
			this.frequencyBandComboBox = new System.Windows.Forms.ComboBox();
			this.carrierFrequencyLinkLabel = new System.Windows.Forms.LinkLabel();
			this.pathsBandwidthConfigLabel = new System.Windows.Forms.Label();
			this.faderBandwidthLabel = new System.Windows.Forms.Label();
			this.carrierPowerPlusNoisePowerLabel = new System.Windows.Forms.Label();
			this.passThruCheckBox = new System.Windows.Forms.CheckBox();
			this.frequencyChannelNumericEntryControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.dynamicFadingGroupBox = new System.Windows.Forms.GroupBox();
			this.dynamicFadingEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.powerOffsetNumericControl = new Agilent.BasebandStudio.Forms.NumericEntryControl();
			this.powerOffsetLabel = new System.Windows.Forms.Label();
			this.carrierPowerPlusNoisePowerOffsetLabel = new System.Windows.Forms.Label();
			this.carrierPowerOffsetLabel = new System.Windows.Forms.Label();
			this.hardwareSystemDetailsButton = new System.Windows.Forms.Button();
			this.awgnSettingsGroupBox.SuspendLayout();
			this.awgnFunctionsGroupBox.SuspendLayout();
			this.dynamicFadingGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// symbolRateLabel
			// 
			this.symbolRateLabel.Location = new System.Drawing.Point(16, 128);
			this.symbolRateLabel.Name = "symbolRateLabel";
			this.symbolRateLabel.Size = new System.Drawing.Size(184, 30);
			this.symbolRateLabel.TabIndex = 15;
			this.symbolRateLabel.Text = "Symbol (Chip) Rate x # of Carriers";
			// 
			// awgnEnabledCheckBox
			// 
			this.awgnEnabledCheckBox.Checked = true;
			this.awgnEnabledCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.awgnEnabledCheckBox.Location = new System.Drawing.Point(24, 160);
			this.awgnEnabledCheckBox.Name = "awgnEnabledCheckBox";
			this.awgnEnabledCheckBox.Size = new System.Drawing.Size(144, 16);
			this.awgnEnabledCheckBox.TabIndex = 18;
			this.awgnEnabledCheckBox.Text = "AWGN Enabled";
			this.awgnEnabledCheckBox.CheckedChanged += new System.EventHandler(this.awgnEnabledCheckBox_CheckedChanged);
			// 
			// flatNoiseBandwidthLabel
			// 
			this.flatNoiseBandwidthLabel.Location = new System.Drawing.Point(16, 24);
			this.flatNoiseBandwidthLabel.Name = "flatNoiseBandwidthLabel";
			this.flatNoiseBandwidthLabel.Size = new System.Drawing.Size(176, 23);
			this.flatNoiseBandwidthLabel.TabIndex = 0;
			this.flatNoiseBandwidthLabel.Text = "Flat Noise Bandwidth";
			// 
			// inBandNoisePowerLabel
			// 
			this.inBandNoisePowerLabel.Location = new System.Drawing.Point(16, 72);
			this.inBandNoisePowerLabel.Name = "inBandNoisePowerLabel";
			this.inBandNoisePowerLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.inBandNoisePowerLabel.Size = new System.Drawing.Size(176, 20);
			this.inBandNoisePowerLabel.TabIndex = 3;
			this.inBandNoisePowerLabel.Text = "Noise Power (N)";
			// 
			// carrierToNoiseRatioLabel
			// 
			this.carrierToNoiseRatioLabel.Location = new System.Drawing.Point(16, 96);
			this.carrierToNoiseRatioLabel.Name = "carrierToNoiseRatioLabel";
			this.carrierToNoiseRatioLabel.Size = new System.Drawing.Size(176, 20);
			this.carrierToNoiseRatioLabel.TabIndex = 6;
			this.carrierToNoiseRatioLabel.Text = "Carrier to Noise Ratio (C/N)";
			// 
			// carrierPowerLabel
			// 
			this.carrierPowerLabel.Location = new System.Drawing.Point(16, 80);
			this.carrierPowerLabel.Name = "carrierPowerLabel";
			this.carrierPowerLabel.Size = new System.Drawing.Size(184, 20);
			this.carrierPowerLabel.TabIndex = 10;
			this.carrierPowerLabel.Text = "Carrier Power (C)";
			// 
			// ebNoSettingsButton
			// 
			this.ebNoSettingsButton.Location = new System.Drawing.Point(16, 120);
			this.ebNoSettingsButton.Name = "ebNoSettingsButton";
			this.ebNoSettingsButton.Size = new System.Drawing.Size(168, 23);
			this.ebNoSettingsButton.TabIndex = 2;
			this.ebNoSettingsButton.Text = "Eb/No Settings...";
			this.toolTip.SetToolTip(this.ebNoSettingsButton, "Set Eb/No or Ec/No");
			this.ebNoSettingsButton.Click += new System.EventHandler(this.ebNoSettingsButton_Click);
			// 
			// dynamicFadingLoadFileButton
			// 
			this.dynamicFadingLoadFileButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dynamicFadingLoadFileButton.Location = new System.Drawing.Point(16, 96);
			this.dynamicFadingLoadFileButton.Name = "dynamicFadingLoadFileButton";
			this.dynamicFadingLoadFileButton.Size = new System.Drawing.Size(112, 23);
			this.dynamicFadingLoadFileButton.TabIndex = 3;
			this.dynamicFadingLoadFileButton.Text = "Load File";
			this.toolTip.SetToolTip(this.dynamicFadingLoadFileButton, "Open an existing dynamic fading Excel workbook and loads the dynamic fading setu" +
				"p into the current simulation");
			this.dynamicFadingLoadFileButton.Click += new System.EventHandler(this.dynamicFadingLoadFileButton_Click);
			// 
			// dynamicFadingOpenFileButton
			// 
			this.dynamicFadingOpenFileButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dynamicFadingOpenFileButton.Location = new System.Drawing.Point(16, 72);
			this.dynamicFadingOpenFileButton.Name = "dynamicFadingOpenFileButton";
			this.dynamicFadingOpenFileButton.Size = new System.Drawing.Size(112, 23);
			this.dynamicFadingOpenFileButton.TabIndex = 2;
			this.dynamicFadingOpenFileButton.Text = "Open File";
			this.toolTip.SetToolTip(this.dynamicFadingOpenFileButton, "Open an existing dynamic fading Excel workbook");
			this.dynamicFadingOpenFileButton.Click += new System.EventHandler(this.dynamicFadingOpenFileButton_Click);
			// 
			// dynamicFadingExportButton
			// 
			this.dynamicFadingExportButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dynamicFadingExportButton.Location = new System.Drawing.Point(16, 120);
			this.dynamicFadingExportButton.Name = "dynamicFadingExportButton";
			this.dynamicFadingExportButton.Size = new System.Drawing.Size(112, 23);
			this.dynamicFadingExportButton.TabIndex = 4;
			this.dynamicFadingExportButton.Text = "Edit (Export)";
			this.toolTip.SetToolTip(this.dynamicFadingExportButton, "Export the dynamic fading setup from the current simulation to an Excel workbook");
			this.dynamicFadingExportButton.Click += new System.EventHandler(this.dynamicFadingExportButton_Click);
			// 
			// dynamicFadingCreateTemplateButton
			// 
			this.dynamicFadingCreateTemplateButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dynamicFadingCreateTemplateButton.Location = new System.Drawing.Point(16, 48);
			this.dynamicFadingCreateTemplateButton.Name = "dynamicFadingCreateTemplateButton";
			this.dynamicFadingCreateTemplateButton.Size = new System.Drawing.Size(112, 23);
			this.dynamicFadingCreateTemplateButton.TabIndex = 1;
			this.dynamicFadingCreateTemplateButton.Text = "Create Template";
			this.toolTip.SetToolTip(this.dynamicFadingCreateTemplateButton, "Create a new dynamic fading Excel template for the current simulation");
			this.dynamicFadingCreateTemplateButton.Click += new System.EventHandler(this.dynamicFadingCreateTemplateButton_Click);
			// 
			// setCarrierToNoiseRatioWithConstraintsButton
			// 
			this.setCarrierToNoiseRatioWithConstraintsButton.Location = new System.Drawing.Point(16, 88);
			this.setCarrierToNoiseRatioWithConstraintsButton.Name = "setCarrierToNoiseRatioWithConstraintsButton";
			this.setCarrierToNoiseRatioWithConstraintsButton.Size = new System.Drawing.Size(168, 23);
			this.setCarrierToNoiseRatioWithConstraintsButton.TabIndex = 2;
			this.setCarrierToNoiseRatioWithConstraintsButton.Text = "Set C/N with constraints...";
			this.setCarrierToNoiseRatioWithConstraintsButton.Click += new System.EventHandler(this.setCarrierToNoiseRatioWithConstraintsButton_Click);
			// 
			// setCarrierPowerWithConstraintsButton
			// 
			this.setCarrierPowerWithConstraintsButton.Location = new System.Drawing.Point(16, 24);
			this.setCarrierPowerWithConstraintsButton.Name = "setCarrierPowerWithConstraintsButton";
			this.setCarrierPowerWithConstraintsButton.Size = new System.Drawing.Size(168, 23);
			this.setCarrierPowerWithConstraintsButton.TabIndex = 0;
			this.setCarrierPowerWithConstraintsButton.Text = "Set C with constraints...";
			this.setCarrierPowerWithConstraintsButton.Click += new System.EventHandler(this.setCarrierPowerWithConstraintsButton_Click);
			// 
			// setNoisePowerWithConstraintsButton
			// 
			this.setNoisePowerWithConstraintsButton.Location = new System.Drawing.Point(16, 56);
			this.setNoisePowerWithConstraintsButton.Name = "setNoisePowerWithConstraintsButton";
			this.setNoisePowerWithConstraintsButton.Size = new System.Drawing.Size(168, 23);
			this.setNoisePowerWithConstraintsButton.TabIndex = 1;
			this.setNoisePowerWithConstraintsButton.Text = "Set N with constraints...";
			this.setNoisePowerWithConstraintsButton.Click += new System.EventHandler(this.setNoisePowerWithConstraintsButton_Click);
			// 
			// awgnSettingsGroupBox
			// 
			this.awgnSettingsGroupBox.Controls.Add(this.runtimeOutputModeTextBox);
			this.awgnSettingsGroupBox.Controls.Add(this.runtimeOutputModeButton);
			this.awgnSettingsGroupBox.Controls.Add(this.noisePowerOffsetTextBox);
			this.awgnSettingsGroupBox.Controls.Add(this.noisePowerNumericControl);
			this.awgnSettingsGroupBox.Controls.Add(this.carrierToNoiseRatioNumericControl);
			this.awgnSettingsGroupBox.Controls.Add(this.flatNoiseBandwidthEquationLabel);
			this.awgnSettingsGroupBox.Controls.Add(this.inBandNoisePowerLabel);
			this.awgnSettingsGroupBox.Controls.Add(this.carrierToNoiseRatioLabel);
			this.awgnSettingsGroupBox.Controls.Add(this.flatNoiseBandwidthLabel);
			this.awgnSettingsGroupBox.Controls.Add(this.flatNoiseBandwidthNumericControl);
			this.awgnSettingsGroupBox.Location = new System.Drawing.Point(8, 160);
			this.awgnSettingsGroupBox.Name = "awgnSettingsGroupBox";
			this.awgnSettingsGroupBox.Size = new System.Drawing.Size(416, 152);
			this.awgnSettingsGroupBox.TabIndex = 19;
			this.awgnSettingsGroupBox.TabStop = false;
			// 
			// noisePowerOffsetTextBox
			// 
			this.noisePowerOffsetTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.noisePowerOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.noisePowerOffsetTextBox.Location = new System.Drawing.Point(280, 72);
            this.noisePowerOffsetTextBox.Multiline = false;
			this.noisePowerOffsetTextBox.Name = "noisePowerOffsetTextBox";
            this.noisePowerOffsetTextBox.ScrollBars = RichTextBoxScrollBars.None;
			this.noisePowerOffsetTextBox.Size = new System.Drawing.Size(134, 20);
			this.noisePowerOffsetTextBox.TabIndex = 5;
			this.noisePowerOffsetTextBox.TabStop = false;
			this.noisePowerOffsetTextBox.Text = "OFFS (dBm / 1 MHz)";
            this.noisePowerOffsetTextBox.WordWrap = false;
			// 
			// noisePowerNumericControl
			// 
			this.noisePowerNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.noisePowerNumericControl.DecimalPlaces = 2;
			this.noisePowerNumericControl.Location = new System.Drawing.Point(192, 72);
			this.noisePowerNumericControl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.noisePowerNumericControl.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.noisePowerNumericControl.Name = "noisePowerNumericControl";
			this.noisePowerNumericControl.ReadOnly = false;
			this.noisePowerNumericControl.ShowTrailingZeros = true;
			this.noisePowerNumericControl.Size = new System.Drawing.Size(88, 20);
			this.noisePowerNumericControl.TabIndex = 4;
			this.noisePowerNumericControl.Unit = "dBm";
			this.noisePowerNumericControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.noisePowerNumericControl.ValueChanged += new System.EventHandler(this.noisePowerNumericControl_ValueChanged);
			// 
			// carrierToNoiseRatioNumericControl
			// 
			this.carrierToNoiseRatioNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.carrierToNoiseRatioNumericControl.DecimalPlaces = 2;
			this.carrierToNoiseRatioNumericControl.Location = new System.Drawing.Point(192, 96);
			this.carrierToNoiseRatioNumericControl.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.carrierToNoiseRatioNumericControl.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
			this.carrierToNoiseRatioNumericControl.Name = "carrierToNoiseRatioNumericControl";
			this.carrierToNoiseRatioNumericControl.ReadOnly = false;
			this.carrierToNoiseRatioNumericControl.ShowTrailingZeros = true;
			this.carrierToNoiseRatioNumericControl.Size = new System.Drawing.Size(88, 20);
			this.carrierToNoiseRatioNumericControl.TabIndex = 7;
			this.carrierToNoiseRatioNumericControl.Unit = "dB";
			this.carrierToNoiseRatioNumericControl.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.carrierToNoiseRatioNumericControl.ValueChanged += new System.EventHandler(this.carrierToNoiseRatioNumericControl_ValueChanged);
			// 
			// flatNoiseBandwidthEquationLabel
			// 
			this.flatNoiseBandwidthEquationLabel.Location = new System.Drawing.Point(16, 48);
			this.flatNoiseBandwidthEquationLabel.Name = "flatNoiseBandwidthEquationLabel";
			this.flatNoiseBandwidthEquationLabel.Size = new System.Drawing.Size(376, 23);
			this.flatNoiseBandwidthEquationLabel.TabIndex = 2;
			this.flatNoiseBandwidthEquationLabel.Text = "(FlatNoiseBandwidth = FaderBandwidth = Infinity * SymbolRate)";
			// 
			// flatNoiseBandwidthNumericControl
			// 
			this.flatNoiseBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flatNoiseBandwidthNumericControl.DecimalPlaces = 3;
			this.flatNoiseBandwidthNumericControl.Location = new System.Drawing.Point(192, 24);
			this.flatNoiseBandwidthNumericControl.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.flatNoiseBandwidthNumericControl.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.flatNoiseBandwidthNumericControl.Name = "flatNoiseBandwidthNumericControl";
			this.flatNoiseBandwidthNumericControl.ReadOnly = true;
			this.flatNoiseBandwidthNumericControl.ShowTrailingZeros = false;
			this.flatNoiseBandwidthNumericControl.Size = new System.Drawing.Size(88, 20);
			this.flatNoiseBandwidthNumericControl.TabIndex = 1;
			this.flatNoiseBandwidthNumericControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			// 
			// awgnFunctionsGroupBox
			// 
			this.awgnFunctionsGroupBox.Controls.Add(this.ebNtTextBox);
			this.awgnFunctionsGroupBox.Controls.Add(this.ebNtLabel);
			this.awgnFunctionsGroupBox.Controls.Add(this.setNoisePowerWithConstraintsButton);
			this.awgnFunctionsGroupBox.Controls.Add(this.setCarrierPowerWithConstraintsButton);
			this.awgnFunctionsGroupBox.Controls.Add(this.setCarrierToNoiseRatioWithConstraintsButton);
			this.awgnFunctionsGroupBox.Controls.Add(this.ebNoSettingsButton);
			this.awgnFunctionsGroupBox.Location = new System.Drawing.Point(432, 160);
			this.awgnFunctionsGroupBox.Name = "awgnFunctionsGroupBox";
			this.awgnFunctionsGroupBox.Size = new System.Drawing.Size(200, 152);
			this.awgnFunctionsGroupBox.TabIndex = 29;
			this.awgnFunctionsGroupBox.TabStop = false;
			this.awgnFunctionsGroupBox.Text = "AWGN Functions";
			// 
			// ebNtTextBox
			// 
			this.ebNtTextBox.Location = new System.Drawing.Point(88, 120);
			this.ebNtTextBox.Name = "ebNtTextBox";
			this.ebNtTextBox.ReadOnly = true;
			this.ebNtTextBox.Size = new System.Drawing.Size(96, 20);
			this.ebNtTextBox.TabIndex = 4;
			this.ebNtTextBox.Text = "N/A";
			// 
			// ebNtLabel
			// 
			this.ebNtLabel.Location = new System.Drawing.Point(16, 120);
			this.ebNtLabel.Name = "ebNtLabel";
			this.ebNtLabel.Size = new System.Drawing.Size(168, 23);
			this.ebNtLabel.TabIndex = 3;
			this.ebNtLabel.Text = "Eb/Nt";
			// 
			// runtimeOutputModeTextBox
			// 
			this.runtimeOutputModeTextBox.Location = new System.Drawing.Point(192, 120);
			this.runtimeOutputModeTextBox.Name = "runtimeOutputModeTextBox";
			this.runtimeOutputModeTextBox.ReadOnly = true;
			this.runtimeOutputModeTextBox.Size = new System.Drawing.Size(88, 20);
			this.runtimeOutputModeTextBox.TabIndex = 9;
			this.runtimeOutputModeTextBox.Text = "Normal";
			// 
			// runtimeOutputModeButton
			// 
			this.runtimeOutputModeButton.Enabled = false;
			this.runtimeOutputModeButton.Location = new System.Drawing.Point(16, 120);
			this.runtimeOutputModeButton.Name = "runtimeOutputModeButton";
			this.runtimeOutputModeButton.Size = new System.Drawing.Size(168, 23);
			this.runtimeOutputModeButton.TabIndex = 8;
			this.runtimeOutputModeButton.Text = "Runtime Output Mode";
			this.runtimeOutputModeButton.Click += new System.EventHandler(this.runtimeOutputModeButton_Click);
			// 
			// standardPathConfigButton
			// 
			this.standardPathConfigButton.Location = new System.Drawing.Point(328, 40);
			this.standardPathConfigButton.Name = "standardPathConfigButton";
			this.standardPathConfigButton.Size = new System.Drawing.Size(184, 23);
			this.standardPathConfigButton.TabIndex = 23;
			this.standardPathConfigButton.Text = "Standard Path Config";
			this.standardPathConfigButton.Click += new System.EventHandler(this.standardPathConfigButton_Click);
			// 
			// pathsBandwidthConfigButton
			// 
			this.pathsBandwidthConfigButton.Location = new System.Drawing.Point(328, 72);
			this.pathsBandwidthConfigButton.Name = "pathsBandwidthConfigButton";
			this.pathsBandwidthConfigButton.Size = new System.Drawing.Size(184, 23);
			this.pathsBandwidthConfigButton.TabIndex = 25;
			this.pathsBandwidthConfigButton.Text = "Paths - Bandwidth Config...";
			this.pathsBandwidthConfigButton.Click += new System.EventHandler(this.pathsBandwidthConfigButton_Click);
			// 
			// channelResourceTextBox
			// 
			this.channelResourceTextBox.Location = new System.Drawing.Point(432, 8);
			this.channelResourceTextBox.Name = "channelResourceTextBox";
			this.channelResourceTextBox.ReadOnly = true;
			this.channelResourceTextBox.Size = new System.Drawing.Size(216, 20);
			this.channelResourceTextBox.TabIndex = 21;
			this.channelResourceTextBox.Text = "(none)";
			// 
			// faderBandwidthButton
			// 
			this.faderBandwidthButton.Location = new System.Drawing.Point(328, 104);
			this.faderBandwidthButton.Name = "faderBandwidthButton";
			this.faderBandwidthButton.Size = new System.Drawing.Size(184, 23);
			this.faderBandwidthButton.TabIndex = 27;
			this.faderBandwidthButton.Text = "Fader Bandwidth...";
			this.faderBandwidthButton.Click += new System.EventHandler(this.faderBandwidthButton_Click);
			// 
			// carrierFrequencyNumericControl
			// 
			this.carrierFrequencyNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.carrierFrequencyNumericControl.DecimalPlaces = 9;
			this.carrierFrequencyNumericControl.Location = new System.Drawing.Point(200, 32);
			this.carrierFrequencyNumericControl.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.carrierFrequencyNumericControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.carrierFrequencyNumericControl.Name = "carrierFrequencyNumericControl";
			this.carrierFrequencyNumericControl.ReadOnly = false;
			this.carrierFrequencyNumericControl.ShowTrailingZeros = false;
			this.carrierFrequencyNumericControl.Size = new System.Drawing.Size(88, 20);
			this.carrierFrequencyNumericControl.TabIndex = 4;
			this.carrierFrequencyNumericControl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.carrierFrequencyNumericControl.ValueChanged += new System.EventHandler(this.carrierFrequencyNumericControl_ValueChanged);
			// 
			// carrierPowerPlusNoisePowerNumericControl
			// 
			this.carrierPowerPlusNoisePowerNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.carrierPowerPlusNoisePowerNumericControl.DecimalPlaces = 2;
			this.carrierPowerPlusNoisePowerNumericControl.Location = new System.Drawing.Point(200, 56);
			this.carrierPowerPlusNoisePowerNumericControl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.carrierPowerPlusNoisePowerNumericControl.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.carrierPowerPlusNoisePowerNumericControl.Name = "carrierPowerPlusNoisePowerNumericControl";
			this.carrierPowerPlusNoisePowerNumericControl.ReadOnly = false;
			this.carrierPowerPlusNoisePowerNumericControl.ShowTrailingZeros = true;
			this.carrierPowerPlusNoisePowerNumericControl.Size = new System.Drawing.Size(88, 20);
			this.carrierPowerPlusNoisePowerNumericControl.TabIndex = 8;
			this.carrierPowerPlusNoisePowerNumericControl.Unit = "dBm";
			this.carrierPowerPlusNoisePowerNumericControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.carrierPowerPlusNoisePowerNumericControl.ValueChanged += new System.EventHandler(this.carrierPowerPlusNoisePowerNumericControl_ValueChanged);
			// 
			// carrierPowerNumericControl
			// 
			this.carrierPowerNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.carrierPowerNumericControl.DecimalPlaces = 2;
			this.carrierPowerNumericControl.Location = new System.Drawing.Point(200, 80);
			this.carrierPowerNumericControl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.carrierPowerNumericControl.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.carrierPowerNumericControl.Name = "carrierPowerNumericControl";
			this.carrierPowerNumericControl.ReadOnly = false;
			this.carrierPowerNumericControl.ShowTrailingZeros = true;
			this.carrierPowerNumericControl.Size = new System.Drawing.Size(88, 20);
			this.carrierPowerNumericControl.TabIndex = 11;
			this.carrierPowerNumericControl.Unit = "dBm";
			this.carrierPowerNumericControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.carrierPowerNumericControl.ValueChanged += new System.EventHandler(this.carrierPowerNumericControl_ValueChanged);
			// 
			// standardConfigurationTextBox
			// 
			this.standardConfigurationTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.standardConfigurationTextBox.Location = new System.Drawing.Point(520, 40);
            this.standardConfigurationTextBox.Multiline = false;
			this.standardConfigurationTextBox.Name = "standardConfigurationTextBox";
			this.standardConfigurationTextBox.ReadOnly = true;
			this.standardConfigurationTextBox.Size = new System.Drawing.Size(264, 20);
			this.standardConfigurationTextBox.TabIndex = 24;
			this.standardConfigurationTextBox.Text = "User Defined";
			// 
			// pathsBandwidthConfigTextBox
			// 
			this.pathsBandwidthConfigTextBox.Location = new System.Drawing.Point(520, 72);
			this.pathsBandwidthConfigTextBox.Name = "pathsBandwidthConfigTextBox";
			this.pathsBandwidthConfigTextBox.ReadOnly = true;
			this.pathsBandwidthConfigTextBox.Size = new System.Drawing.Size(264, 20);
			this.pathsBandwidthConfigTextBox.TabIndex = 26;
			this.pathsBandwidthConfigTextBox.Text = "12 Paths at Max Bandwidth 20 MHz";
			// 
			// symbolRateNumericControl
			// 
			this.symbolRateNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.symbolRateNumericControl.DecimalPlaces = 6;
			this.symbolRateNumericControl.Location = new System.Drawing.Point(200, 128);
			this.symbolRateNumericControl.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.symbolRateNumericControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.symbolRateNumericControl.Name = "symbolRateNumericControl";
			this.symbolRateNumericControl.ReadOnly = true;
			this.symbolRateNumericControl.ShowTrailingZeros = false;
			this.symbolRateNumericControl.Size = new System.Drawing.Size(88, 20);
			this.symbolRateNumericControl.TabIndex = 16;
			this.symbolRateNumericControl.Value = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.symbolRateNumericControl.ValueChanged += new System.EventHandler(this.symbolRateNumericControl_ValueChanged);
			// 
			// faderBandwidthNumericControl
			// 
			this.faderBandwidthNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.faderBandwidthNumericControl.DecimalPlaces = 3;
			this.faderBandwidthNumericControl.Location = new System.Drawing.Point(520, 104);
			this.faderBandwidthNumericControl.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.faderBandwidthNumericControl.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.faderBandwidthNumericControl.Name = "faderBandwidthNumericControl";
			this.faderBandwidthNumericControl.ReadOnly = true;
			this.faderBandwidthNumericControl.ShowTrailingZeros = false;
			this.faderBandwidthNumericControl.Size = new System.Drawing.Size(264, 20);
			this.faderBandwidthNumericControl.TabIndex = 28;
			this.faderBandwidthNumericControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			// 
			// channelResourceLabel
			// 
			this.channelResourceLabel.Location = new System.Drawing.Point(328, 8);
			this.channelResourceLabel.Name = "channelResourceLabel";
			this.channelResourceLabel.Size = new System.Drawing.Size(104, 32);
			this.channelResourceLabel.TabIndex = 20;
			this.channelResourceLabel.Text = "Channel Resource";
			// 
			// impairmentsEnabledCheckBox
			// 
			this.impairmentsEnabledCheckBox.Checked = true;
			this.impairmentsEnabledCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.impairmentsEnabledCheckBox.Location = new System.Drawing.Point(144, 8);
			this.impairmentsEnabledCheckBox.Name = "impairmentsEnabledCheckBox";
			this.impairmentsEnabledCheckBox.Size = new System.Drawing.Size(152, 16);
			this.impairmentsEnabledCheckBox.TabIndex = 1;
			this.impairmentsEnabledCheckBox.Text = "Impairments Enabled";
			this.impairmentsEnabledCheckBox.Click += new System.EventHandler(this.impairmentsEnabledCheckBox_Click);
			this.impairmentsEnabledCheckBox.CheckedChanged += new System.EventHandler(this.impairmentsEnabledCheckBox_CheckedChanged);
			// 
			// channelEnabledCheckBox
			// 
			this.channelEnabledCheckBox.Checked = true;
			this.channelEnabledCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.channelEnabledCheckBox.Location = new System.Drawing.Point(16, 8);
			this.channelEnabledCheckBox.Name = "channelEnabledCheckBox";
			this.channelEnabledCheckBox.Size = new System.Drawing.Size(128, 16);
			this.channelEnabledCheckBox.TabIndex = 0;
			this.channelEnabledCheckBox.Text = "Channel Enabled";
			this.channelEnabledCheckBox.CheckedChanged += new System.EventHandler(this.channelEnabledCheckBox_CheckedChanged);
			// 
			// pathsDataGrid
			// 
			this.pathsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.pathsDataGrid.Channel = null;
			this.pathsDataGrid.Location = new System.Drawing.Point(0, 320);
			this.pathsDataGrid.Name = "pathsDataGrid";
			this.pathsDataGrid.Size = new System.Drawing.Size(800, 280);
			this.pathsDataGrid.TabIndex = 31;
			// 
			// awgnEnabledLabel
			// 
			this.awgnEnabledLabel.Location = new System.Drawing.Point(16, 160);
			this.awgnEnabledLabel.Name = "awgnEnabledLabel";
			this.awgnEnabledLabel.Size = new System.Drawing.Size(128, 16);
			this.awgnEnabledLabel.TabIndex = 17;
			// 
			// frequencyBandComboBox
			// 
			this.frequencyBandComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.frequencyBandComboBox.DropDownWidth = 128;
			this.frequencyBandComboBox.Location = new System.Drawing.Point(96, 32);
			this.frequencyBandComboBox.Name = "frequencyBandComboBox";
			this.frequencyBandComboBox.Size = new System.Drawing.Size(128, 21);
			this.frequencyBandComboBox.TabIndex = 5;
			this.frequencyBandComboBox.SelectedIndexChanged += new System.EventHandler(this.frequencyBandComboBox_SelectedIndexChanged);
			// 
			// carrierFrequencyLinkLabel
			// 
			this.carrierFrequencyLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.carrierFrequencyLinkLabel.Location = new System.Drawing.Point(16, 32);
			this.carrierFrequencyLinkLabel.Name = "carrierFrequencyLinkLabel";
			this.carrierFrequencyLinkLabel.Size = new System.Drawing.Size(184, 23);
			this.carrierFrequencyLinkLabel.TabIndex = 3;
			this.carrierFrequencyLinkLabel.Text = "Frequency";
			this.carrierFrequencyLinkLabel.Click += new System.EventHandler(this.carrierFrequencyLinkLabel_Click);
			this.carrierFrequencyLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.carrierFrequencyLinkLabel_LinkClicked);
			// 
			// pathsBandwidthConfigLabel
			// 
			this.pathsBandwidthConfigLabel.Location = new System.Drawing.Point(328, 72);
			this.pathsBandwidthConfigLabel.Name = "pathsBandwidthConfigLabel";
			this.pathsBandwidthConfigLabel.Size = new System.Drawing.Size(184, 23);
			this.pathsBandwidthConfigLabel.TabIndex = 85;
			this.pathsBandwidthConfigLabel.Text = "Paths - Bandwidth Config";
			// 
			// faderBandwidthLabel
			// 
			this.faderBandwidthLabel.Location = new System.Drawing.Point(328, 104);
			this.faderBandwidthLabel.Name = "faderBandwidthLabel";
			this.faderBandwidthLabel.Size = new System.Drawing.Size(184, 23);
			this.faderBandwidthLabel.TabIndex = 86;
			this.faderBandwidthLabel.Text = "Fader Bandwidth";
			// 
			// carrierPowerPlusNoisePowerLabel
			// 
			this.carrierPowerPlusNoisePowerLabel.Location = new System.Drawing.Point(16, 56);
			this.carrierPowerPlusNoisePowerLabel.Name = "carrierPowerPlusNoisePowerLabel";
			this.carrierPowerPlusNoisePowerLabel.Size = new System.Drawing.Size(184, 20);
			this.carrierPowerPlusNoisePowerLabel.TabIndex = 7;
			this.carrierPowerPlusNoisePowerLabel.Text = "In Band RF Power (C+N)";
			// 
			// passThruCheckBox
			// 
			this.passThruCheckBox.Checked = true;
			this.passThruCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.passThruCheckBox.Location = new System.Drawing.Point(222, 8);
			this.passThruCheckBox.Name = "passThruCheckBox";
			this.passThruCheckBox.Size = new System.Drawing.Size(72, 16);
			this.passThruCheckBox.TabIndex = 2;
			this.passThruCheckBox.Text = "PassThru";
			this.passThruCheckBox.CheckedChanged += new System.EventHandler(this.passThruCheckBox_CheckedChanged);
			// 
			// frequencyChannelNumericEntryControl
			// 
			this.frequencyChannelNumericEntryControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.frequencyChannelNumericEntryControl.DecimalPlaces = 0;
			this.frequencyChannelNumericEntryControl.Location = new System.Drawing.Point(224, 32);
			this.frequencyChannelNumericEntryControl.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
			this.frequencyChannelNumericEntryControl.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.frequencyChannelNumericEntryControl.Name = "frequencyChannelNumericEntryControl";
			this.frequencyChannelNumericEntryControl.ReadOnly = false;
			this.frequencyChannelNumericEntryControl.ShowTrailingZeros = false;
			this.frequencyChannelNumericEntryControl.Size = new System.Drawing.Size(64, 20);
			this.frequencyChannelNumericEntryControl.TabIndex = 6;
			this.frequencyChannelNumericEntryControl.Unit = "";
			this.frequencyChannelNumericEntryControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.frequencyChannelNumericEntryControl.ValueChanged += new System.EventHandler(this.frequencyChannelNumericEntryControl_ValueChanged);
			// 
			// dynamicFadingGroupBox
			// 
			this.dynamicFadingGroupBox.Controls.Add(this.dynamicFadingLoadFileButton);
			this.dynamicFadingGroupBox.Controls.Add(this.dynamicFadingOpenFileButton);
			this.dynamicFadingGroupBox.Controls.Add(this.dynamicFadingExportButton);
			this.dynamicFadingGroupBox.Controls.Add(this.dynamicFadingCreateTemplateButton);
			this.dynamicFadingGroupBox.Controls.Add(this.dynamicFadingEnabledCheckBox);
			this.dynamicFadingGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dynamicFadingGroupBox.Location = new System.Drawing.Point(640, 160);
			this.dynamicFadingGroupBox.Name = "dynamicFadingGroupBox";
			this.dynamicFadingGroupBox.Size = new System.Drawing.Size(144, 152);
			this.dynamicFadingGroupBox.TabIndex = 30;
			this.dynamicFadingGroupBox.TabStop = false;
			this.dynamicFadingGroupBox.Text = "Dynamic Fading";
			// 
			// dynamicFadingEnabledCheckBox
			// 
			this.dynamicFadingEnabledCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dynamicFadingEnabledCheckBox.Location = new System.Drawing.Point(8, 16);
			this.dynamicFadingEnabledCheckBox.Name = "dynamicFadingEnabledCheckBox";
			this.dynamicFadingEnabledCheckBox.Size = new System.Drawing.Size(112, 24);
			this.dynamicFadingEnabledCheckBox.TabIndex = 0;
			this.dynamicFadingEnabledCheckBox.Text = "Enabled";
			this.dynamicFadingEnabledCheckBox.CheckedChanged += new System.EventHandler(this.dynamicFadingEnabledCheckBox_CheckedChanged);
			// 
			// powerOffsetNumericControl
			// 
			this.powerOffsetNumericControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.powerOffsetNumericControl.DecimalPlaces = 2;
			this.powerOffsetNumericControl.Location = new System.Drawing.Point(200, 104);
			this.powerOffsetNumericControl.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.powerOffsetNumericControl.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
			this.powerOffsetNumericControl.Name = "powerOffsetNumericControl";
			this.powerOffsetNumericControl.ReadOnly = false;
			this.powerOffsetNumericControl.ShowTrailingZeros = true;
			this.powerOffsetNumericControl.Size = new System.Drawing.Size(88, 20);
			this.powerOffsetNumericControl.TabIndex = 14;
			this.powerOffsetNumericControl.Unit = "dB";
			this.powerOffsetNumericControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.powerOffsetNumericControl.ValueChanged += new System.EventHandler(this.powerOffsetNumericControl_ValueChanged);
			// 
			// powerOffsetLabel
			// 
			this.powerOffsetLabel.Location = new System.Drawing.Point(16, 104);
			this.powerOffsetLabel.Name = "powerOffsetLabel";
			this.powerOffsetLabel.Size = new System.Drawing.Size(184, 20);
			this.powerOffsetLabel.TabIndex = 13;
			this.powerOffsetLabel.Text = "Power Offset";
			// 
			// carrierPowerPlusNoisePowerOffsetLabel
			// 
			this.carrierPowerPlusNoisePowerOffsetLabel.ForeColor = System.Drawing.Color.Red;
			this.carrierPowerPlusNoisePowerOffsetLabel.Location = new System.Drawing.Point(288, 56);
			this.carrierPowerPlusNoisePowerOffsetLabel.Name = "carrierPowerPlusNoisePowerOffsetLabel";
			this.carrierPowerPlusNoisePowerOffsetLabel.Size = new System.Drawing.Size(40, 20);
			this.carrierPowerPlusNoisePowerOffsetLabel.TabIndex = 9;
			this.carrierPowerPlusNoisePowerOffsetLabel.Text = "OFFS";
			// 
			// carrierPowerOffsetLabel
			// 
			this.carrierPowerOffsetLabel.ForeColor = System.Drawing.Color.Red;
			this.carrierPowerOffsetLabel.Location = new System.Drawing.Point(288, 80);
			this.carrierPowerOffsetLabel.Name = "carrierPowerOffsetLabel";
			this.carrierPowerOffsetLabel.Size = new System.Drawing.Size(40, 20);
			this.carrierPowerOffsetLabel.TabIndex = 12;
			this.carrierPowerOffsetLabel.Text = "OFFS";
			// 
			// hardwareSystemDetailsButton
			// 
			this.hardwareSystemDetailsButton.Location = new System.Drawing.Point(648, 8);
			this.hardwareSystemDetailsButton.Name = "hardwareSystemDetailsButton";
			this.hardwareSystemDetailsButton.Size = new System.Drawing.Size(136, 23);
			this.hardwareSystemDetailsButton.TabIndex = 22;
			this.hardwareSystemDetailsButton.Text = "Hardware Details ...";
			this.hardwareSystemDetailsButton.Click += new System.EventHandler(this.hardwareSystemDetailsButton_Click);
			// 
			// ChannelDetails
			// 
			this.Controls.Add(this.hardwareSystemDetailsButton);
			this.Controls.Add(this.carrierPowerOffsetLabel);
			this.Controls.Add(this.carrierPowerPlusNoisePowerOffsetLabel);
			this.Controls.Add(this.powerOffsetLabel);
			this.Controls.Add(this.frequencyChannelNumericEntryControl);
			this.Controls.Add(this.carrierPowerPlusNoisePowerLabel);
			this.Controls.Add(this.frequencyBandComboBox);
			this.Controls.Add(this.pathsDataGrid);
			this.Controls.Add(this.channelEnabledCheckBox);
			this.Controls.Add(this.impairmentsEnabledCheckBox);
			this.Controls.Add(this.channelResourceTextBox);
			this.Controls.Add(this.channelResourceLabel);
			this.Controls.Add(this.symbolRateNumericControl);
			this.Controls.Add(this.faderBandwidthNumericControl);
			this.Controls.Add(this.pathsBandwidthConfigTextBox);
			this.Controls.Add(this.standardConfigurationTextBox);
			this.Controls.Add(this.carrierPowerNumericControl);
			this.Controls.Add(this.carrierPowerPlusNoisePowerNumericControl);
			this.Controls.Add(this.carrierFrequencyNumericControl);
			this.Controls.Add(this.faderBandwidthButton);
			this.Controls.Add(this.pathsBandwidthConfigButton);
			this.Controls.Add(this.standardPathConfigButton);
			this.Controls.Add(this.carrierPowerLabel);
			this.Controls.Add(this.symbolRateLabel);
			this.Controls.Add(this.awgnEnabledCheckBox);
			this.Controls.Add(this.awgnFunctionsGroupBox);
			this.Controls.Add(this.awgnEnabledLabel);
			this.Controls.Add(this.awgnSettingsGroupBox);
			this.Controls.Add(this.carrierFrequencyLinkLabel);
			this.Controls.Add(this.pathsBandwidthConfigLabel);
			this.Controls.Add(this.faderBandwidthLabel);
			this.Controls.Add(this.passThruCheckBox);
			this.Controls.Add(this.dynamicFadingGroupBox);
			this.Controls.Add(this.powerOffsetNumericControl);
			this.Enabled = false;
			this.Name = "ChannelDetails";
			this.Size = new System.Drawing.Size(800, 600);
			this.awgnSettingsGroupBox.ResumeLayout(false);
			this.awgnFunctionsGroupBox.ResumeLayout(false);
			this.dynamicFadingGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion


		#region UpdateChannelDetails Update ChannelDetails
		/// <summary>
		/// Applies the three-level enabling rules. Example: with channel on, impairments on and
		/// pass-through on, the channel list is enabled while the impairment and AWGN lists are
		/// disabled.
		/// </summary>
		private void UpdateControlsEnabled()
		{
			bool channelEnabled = this.Channel.Enabled;
			// Pass-through disables every impairment control, even when impairments are checked.
			bool impairmentsEnabled = channelEnabled &&
				this.Channel.ImpairmentsEnabled &&
				!this.Channel.PassThru;
			bool awgnEnabled = this.Channel.AwgnEnabled && impairmentsEnabled;

			foreach (Control control in this.controlListChannelEnabled)
			{
				control.Enabled = channelEnabled;
			}

			foreach (Control control in this.controlListImpairmentsEnabled)
			{
				control.Enabled = impairmentsEnabled;
			}

			foreach (Control control in this.controlListAwgnEnabled)
			{
				control.Enabled = awgnEnabled;
			}
			// The frequency entries are also in the channel-enabled list. This call runs after the
			// loops and reapplies the split that depends on FrequencyChannelsEnabled.
			UpdateFrequencyControlsEnabled();
			UpdateDynamicFadingControls();

			// This runs after the list loops, so for a black-box source these controls stay
			// disabled whatever the channel state.
			if (SourceIsBlackBox)
			{
				this.carrierPowerPlusNoisePowerLabel.Enabled = false;
				this.carrierPowerLabel.Enabled = false;
				this.inBandNoisePowerLabel.Enabled = false;
				this.setCarrierPowerWithConstraintsButton.Enabled = false;
				this.setNoisePowerWithConstraintsButton.Enabled = false;
			}
		}

		/// <summary>
		/// The enabled state is refreshed even when handleEvents is false, so programmatic checks
		/// also update the dependent controls.
		/// </summary>
		private void channelEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (handleEvents)
			{
				this.Channel.Enabled = channelEnabledCheckBox.Checked;
			}
			UpdateControlsEnabled();
		}

		private void passThruCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (handleEvents)
			{
				this.Channel.PassThru = passThruCheckBox.Checked;
			}
			UpdateControlsEnabled();
		}

		private void impairmentsEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (handleEvents)
			{
				this.Channel.ImpairmentsEnabled = impairmentsEnabledCheckBox.Checked;
			}
			UpdateControlsEnabled();
		}

		/// <summary>
		/// This runs in addition to CheckedChanged, so the click also toggles impairments.
		/// </summary>
		private void impairmentsEnabledCheckBox_Click(object sender, EventArgs e)
		{
			Keys modifierKeys = Control.ModifierKeys;
			// Each flag tests only its own bit, so extra modifiers such as Alt do not stop the
			// match here.
			bool controlKey = (((modifierKeys) & Keys.Control) == Keys.Control);
			bool shiftKey = (((modifierKeys) & Keys.Shift) == Keys.Shift);
			// Ctrl+Shift while clicking raises the pass-through box, which is otherwise kept
			// behind other controls while unchecked.
			if (controlKey)
			{
				if (shiftKey)
				{
					passThruCheckBox.BringToFront();
				}
			}
		}

		private void carrierFrequencyLinkLabel_Click(object sender, System.EventArgs e)
		{
			Keys modifierKeys = Control.ModifierKeys;
			// This matches Ctrl alone. With Shift or Alt also held, nothing is shown.
			if (modifierKeys == Keys.Control)
			{
				string frequency = this.frequencyPrefixCollection.Format(this.Channel.CarrierFrequency);
				string message = string.Format("Carrier Frequency = {0}", frequency);
				string caption = string.Format("Channel {0}", ChannelNumber);
				MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Fires only while the link area is non-empty, as UpdateFrequencyControlValuesFromChannel
		/// sets it. Only the enabling branch reloads the paths grid.
		/// </summary>
		private void carrierFrequencyLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (this.Channel.FrequencyChannelsEnabled)
			{
				string message = "Frequency channels are enabled.\r\n\r\nWould you like to disable frequency channels?";
				string caption = string.Format("Channel {0}", ChannelNumber);
				DialogResult result = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					this.Channel.DisableFrequencyChannels();
					UpdateFrequencyControlValuesFromChannel();
				}
			}
			else
			{
				string message = "Frequency channels are disabled.\r\n\r\nWould you like to enable frequency channels?";
				string caption = string.Format("Channel {0}", ChannelNumber);
				DialogResult result = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					this.Channel.EnableFrequencyChannels();
					UpdateFrequencyControlValuesFromChannel();
					this.pathsDataGrid.Reload();
				}
			}
		}

		private void carrierFrequencyNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				// The grid is reloaded because it is refreshed from the channel after the carrier
				// frequency changes.
				this.Channel.CarrierFrequency = (double)this.carrierFrequencyNumericControl.Value;
				this.pathsDataGrid.Reload();
			}
		}


		/// <summary>
		/// Reads the selected band and the entered channel number, snaps an invalid channel to the
		/// nearest range edge, applies it, and writes the channel's resulting number back to the
		/// entry.
		/// </summary>
		private void SetFrequencyBandChannel()
		{
			// SelectedValue is the FrequencyBand enum value, because ValueMember is
			// "FrequencyBand".
			FrequencyBand frequencyBand = (FrequencyBand)this.frequencyBandComboBox.SelectedValue;
			FrequencyChannels.BandClass bandClass = FrequencyChannels.GetBandClass(frequencyBand);

			int frequencyBandChannel = (int)this.frequencyChannelNumericEntryControl.Value;
			if (bandClass.IsValidChannel(frequencyBandChannel) == false)
			{
				// Collects each range the entered channel falls outside, keyed by its distance
				// from the channel. SortedList keeps keys ascending, so index 0 is the nearest
				// range. When two ranges are equally far, the one added first wins. Example: with
				// ranges 1-799 and 1000-1323, entering 900 gives distances 101 and 100, so the
				// channel snaps to 1000.
				SortedList minList = new SortedList();
				foreach (FrequencyChannelRange range in bandClass.GetRanges())
				{
					if (frequencyBandChannel < range.MinValue)
					{
						int delta = range.MinValue - frequencyBandChannel;
						if (!minList.ContainsKey(delta)) minList.Add(delta, range);
					}
					else if (frequencyBandChannel > range.MaxValue)
					{
						int delta = frequencyBandChannel - range.MaxValue;
						if (!minList.ContainsKey(delta)) minList.Add(delta, range);
					}
				}
				if (minList.Count > 0)
				{
					FrequencyChannelRange range = (FrequencyChannelRange)minList.GetByIndex(0);
					// The chosen range lies wholly on one side of the channel, so the channel
					// snaps to its nearer edge.
					if (frequencyBandChannel < range.MinValue)
					{
						frequencyBandChannel = range.MinValue;
					}
					else if (frequencyBandChannel > range.MaxValue)
					{
						frequencyBandChannel = range.MaxValue;
					}
				}
			}
			// Re-checked because the snapped value can still be invalid, for example when no range
			// was collected. In that case the channel is left unchanged and the entry is reset
			// below.
			if (bandClass.IsValidChannel(frequencyBandChannel))
			{
				this.Channel.SetFrequency(frequencyBand, frequencyBandChannel);
			}

			// Events are suppressed while the entry is written back. Otherwise its ValueChanged
			// handler would call this method again.
			this.handleEvents = false;
			// The entry shows the channel's actual number, so an unapplied value is replaced by
			// the previous one.
			this.frequencyChannelNumericEntryControl.Value = (decimal)this.Channel.FrequencyChannel;
			this.handleEvents = true;

			this.pathsDataGrid.Reload();
		}

		private void frequencyBandComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Acts only on user selection. Rebinding DataSource and setting SelectedItem in code
			// also raise SelectedIndexChanged, and those must not change the channel.
			if (this.frequencyBandComboBox.Focused &&
				this.handleEvents)
			{
				SetFrequencyBandChannel();
			}
		}

		private void frequencyChannelNumericEntryControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.handleEvents)
			{
				SetFrequencyBandChannel();
			}
		}

		private void carrierPowerNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				// The value is clamped to the channel's static limits before it is assigned.
				double value = (double)carrierPowerNumericControl.Value;
				// The value is clamped to the channel limits before it is applied. The resync
				// below then shows the clamped value.
				value = Math.Max(Channel.MinCarrierPower, value);
				value = Math.Min(value, Channel.MaxCarrierPower);
				this.Channel.CarrierPower = value;
				// The resync writes the clamped value back into the entry with events off.
				UpdatePowerNumericControlValuesFromChannel();
			}
		}

		private void powerOffsetNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				try
				{
					// A rejected offset is reported. The resync below then puts the channel's
					// current offset back into the entry.
					this.Channel.SetPowerOffset((double)powerOffsetNumericControl.Value);
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				UpdatePowerNumericControlValuesFromChannel();
			}
		}

		private void noisePowerNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				double value = (double)noisePowerNumericControl.Value;
				value = Math.Max(Channel.MinNoisePower, value);
				value = Math.Min(value, Channel.MaxNoisePower);
				this.Channel.NoisePower = value;

				UpdatePowerNumericControlValuesFromChannel();
			}
		}

		private void carrierToNoiseRatioNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				double value = (double)carrierToNoiseRatioNumericControl.Value;
				value = Math.Max(Channel.MinCarrierToNoiseRatio, value);
				value = Math.Min(value, Channel.MaxCarrierToNoiseRatio);

				// C/N is set while carrier plus noise is held fixed.
				AwgnConstraint awgnConstraint = AwgnConstraint.CarrierPowerPlusNoisePower;

				try
				{
					// If C/N is out of range for the constraint, the suggested value is tried
					// once. A second failure is ignored, and the controls still resync in finally.
					this.Channel.SetCarrierToNoiseRatio(value, awgnConstraint);
				}
				catch (ParameterOutOfRangeException ex)
				{
					try
					{
						value = (double)ex.SuggestedValue;
						this.Channel.SetCarrierToNoiseRatio(value, awgnConstraint);
					}
					catch { }
				}
				finally
				{
					UpdatePowerNumericControlValuesFromChannel();
				}
			}
		}

		RuntimeOutputModeForm runtimeOutputModeForm = null;

		private void runtimeOutputModeButton_Click(object sender, EventArgs e)
		{
			// The index comes from the project's simulation, while ChannelNumber uses the
			// channel's own FadingSimulation.
			int index = project.Simulation.Channels.IndexOf(channel);
			this.runtimeOutputModeForm = new RuntimeOutputModeForm(this.project, index);
			this.runtimeOutputModeForm.RuntimeOutputModeChanged += HandleRuntimeOutputModeChanged;
			this.runtimeOutputModeForm.ShowDialog(this);
			// The change handler reads this field, so it is valid only while the modal dialog is
			// open.
			this.runtimeOutputModeForm = null;
		}

		private void HandleRuntimeOutputModeChanged(Object sender, EventArgs e)
		{
			// The sender is ignored, and the mode is read from the field that holds the open
			// dialog.
			this.runtimeOutputModeTextBox.Text = this.runtimeOutputModeForm.RuntimeOutputMode.ToString();
		}


		/// <summary>
		/// With AWGN on, this edits carrier plus noise. With AWGN off, it edits the carrier power
		/// alone, using the carrier-power limits.
		/// </summary>
		private void carrierPowerPlusNoisePowerNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				double value = (double)carrierPowerPlusNoisePowerNumericControl.Value;

				if (this.Channel.AwgnEnabled)
				{
					value = Math.Max(Channel.MinCarrierPowerPlusNoisePower, value);
					value = Math.Min(value, Channel.MaxCarrierPowerPlusNoisePower);
					AwgnConstraint awgnConstraint = AwgnConstraint.CarrierToNoiseRatio;

					try
					{
						// This follows the same retry pattern as C/N, holding C/N fixed.
						this.Channel.SetCarrierPowerPlusNoisePower(value, awgnConstraint);
					}
					catch (ParameterOutOfRangeException ex)
					{
						try
						{
							value = (double)ex.SuggestedValue;
							this.Channel.SetCarrierPowerPlusNoisePower(value, awgnConstraint);
						}
						catch { }
					}
					finally
					{
						UpdatePowerNumericControlValuesFromChannel();
					}
				}
				else
				{
					value = Math.Max(Channel.MinCarrierPower, value);
					value = Math.Min(value, Channel.MaxCarrierPower);
					this.Channel.CarrierPower = value;
					UpdatePowerNumericControlValuesFromChannel();
				}
			}
		}


		/// <summary>
		/// Handles a user edit of the symbol rate. Without auto-calculation, it may prompt to raise
		/// the fader bandwidth to 1.6 times the rate, or reject the rate. With auto-calculation, it
		/// applies the rate and warns when the maximum bandwidth is too small.
		/// </summary>
		private void symbolRateNumericControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				this.SyncFaderBandwidthTableDualN5101AModeEnabled();

				if (this.Channel.AutoCalculateFaderBandwidth == false)
				{
					double symbolRate = (double)this.symbolRateNumericControl.Value;
					// Example: a symbol rate of 5e6 needs 8e6 of fader bandwidth. The prompt
					// appears only when the current fader bandwidth is below that value.
					double faderBandwidth = 1.6 * symbolRate;
					if (faderBandwidth > this.Channel.FaderBandwidth)
					{
						double calculatedFaderBandwidth = this.Channel.CalculateFaderBandwidth(faderBandwidth);
						// CalculateFaderBandwidth can return less than was asked for when the path
						// count limits the bandwidth. In that case the symbol rate is rejected and
						// the controls are reloaded from the channel.
						if (calculatedFaderBandwidth >= faderBandwidth)
						{
							DialogResult r = MessageBox.Show(this,
								"You have entered a Symbol Rate X # of Carriers: " +
								this.symbolRateNumericControl.Text +
								".\r\n\r\nOk to increase Fader Bandwidth to " +
								frequencyPrefixCollection.Format(calculatedFaderBandwidth, "F3") +
								"?",
								"Setting Symbol Rate X # of Carriers",
								MessageBoxButtons.OKCancel,
								MessageBoxIcon.Warning);

							if (r == DialogResult.OK)
							{
								Channel.SetFaderBandwidth(calculatedFaderBandwidth);
							}
							else
							{
								// Cancel reloads the controls, which restores the channel's
								// previous symbol rate in the entry.
								UpdateFrequencyControlValuesFromChannel();
								return;
							}
						}
						else
						{
							// This message appears when the path count limits the bandwidth, and
							// the entry is reset to the channel's rate.
							MessageBox.Show(this,
								"You have entered a Symbol Rate x Numver of Carriers of " +
								this.symbolRateNumericControl.Text +
								".\r\nSince the Max Fader Bandwidth is less than (1.6 * Symbol Rate), it is recommended that you increase the Max Fader Bandwidth by reducing the number of paths.",
								"Setting Symbol Rate X Number of Carriers",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
							this.UpdateFrequencyControlValuesFromChannel();
							return;
						}
					}
				}
				else // autoCalculateFaderBandwidth == true
				{
					this.Channel.SymbolRate = (double)this.symbolRateNumericControl.Value;
					// The accepted rate is stored against the current arb waveform, so the next
					// upload of that waveform can reuse it.
					if (this.arbWaveformInfo != null)
					{
						this.arbWaveformInfo.SymbolRate = this.Channel.SymbolRate;
						this.arbWaveformInfo.WriteValuesToRegistry();
					}
					// With auto-calculation the rate is applied first. The warning is only
					// advisory, and the return skips the second assignment below.
					if (1.6 * this.Channel.SymbolRate > this.Channel.MaxFaderBandwidth)
					{
						MessageBox.Show(this,
							"Max Fader Bandwidth is less than 1.6 * SymbolRate.\r\nYou may want to increase the Fader Bandwidth by reducing the number of paths.",
							"Setting Symbol Rate X # of Carriers",
							MessageBoxButtons.OK,
							MessageBoxIcon.Information);
						this.UpdateFrequencyControlValuesFromChannel();
						return; // Processed by AutoCalculateFaderBandwidth
					}
				}
				// This is reached when auto-calculation is off and either no increase was needed
				// or the increase was accepted.
				this.Channel.SymbolRate = (double)this.symbolRateNumericControl.Value;
				// The accepted rate is stored against the current arb waveform, so the next
				// upload of that waveform can reuse it.
				if (this.arbWaveformInfo != null)
				{
					this.arbWaveformInfo.SymbolRate = this.Channel.SymbolRate;
					this.arbWaveformInfo.WriteValuesToRegistry();
				}
				this.UpdateFrequencyControlValuesFromChannel();
			}
		}

		/// <summary>
		/// The controls refresh after each apply and once more after the dialog closes.
		/// </summary>
		private void setCarrierPowerWithConstraintsButton_Click(object sender, System.EventArgs e)
		{
			CarrierPowerDialog dialog = new CarrierPowerDialog();
			dialog.Channel = this.Channel;
			dialog.SettingsApplied += new System.EventHandler(carrierPowerDialog_SettingsApplied);
			dialog.ShowDialog(this);

			UpdatePowerNumericControlValuesFromChannel();
		}

		private void carrierPowerDialog_SettingsApplied(object sender, System.EventArgs e)
		{
			UpdatePowerNumericControlValuesFromChannel();
		}

		private void setNoisePowerWithConstraintsButton_Click(object sender, System.EventArgs e)
		{
			NoisePowerDialog dialog = new NoisePowerDialog();
			dialog.Channel = this.Channel;
			dialog.SettingsApplied += new System.EventHandler(noisePowerDialog_SettingsApplied);
			dialog.ShowDialog(this);

			UpdatePowerNumericControlValuesFromChannel();
		}

		private void noisePowerDialog_SettingsApplied(object sender, System.EventArgs e)
		{
			UpdatePowerNumericControlValuesFromChannel();
		}

		private void setCarrierToNoiseRatioWithConstraintsButton_Click(object sender, System.EventArgs e)
		{
			CarrierToNoiseRatioDialog dialog = new CarrierToNoiseRatioDialog();
			dialog.Channel = this.Channel;
			dialog.SettingsApplied += new System.EventHandler(carrierToNoiseRatioDialog_SettingsApplied);
			// Here the power controls refresh only through SettingsApplied, not after the dialog
			// closes.
			dialog.ShowDialog(this);
		}

		private void carrierToNoiseRatioDialog_SettingsApplied(object sender, System.EventArgs e)
		{
			UpdatePowerNumericControlValuesFromChannel();
		}
		
		private void ebNoSettingsButton_Click(object sender, System.EventArgs e)
		{
			// The previous cursor is saved, so the wait cursor covers preparing the dialog and the
			// cursor is restored after the modal dialog closes.
			Cursor cursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			EbNoDialog ebNoDialog = new EbNoDialog();
			
			ebNoDialog.UpdateEbNoDialog(this.Project, this.Channel);

			ebNoDialog.SettingsApplied += new System.EventHandler(ebNoDialog_SettingsApplied);

			ebNoDialog.ShowDialog(this);
			this.Cursor = cursor;
		}

		private void ebNoDialog_SettingsApplied(object sender, System.EventArgs e)
		{
			UpdatePowerNumericControlValuesFromChannel();
		}


		private void hardwareSystemDetailsButton_Click(object sender, System.EventArgs e)
		{
			ChannelResource channelResource = Project.GetResource(this.Channel);
			if (channelResource == null)
			{
				return;
			}

			HwSystemDetailsForm form = null;
			// The dialog only shows the hardware system's details, and nothing here is refreshed
			// afterwards.
			form = new HwSystemDetailsForm(channelResource.HwSystem);

			form.ShowDialog(this);
		}

		#region Channel Model Drop Down Events

		private void standardPathConfigButton_Click(object sender, System.EventArgs e)
		{
			Button button = (Button)sender;
			// A keyboard-activated click has a mouse position outside the button, so the menu
			// opens at the button centre instead.
			Point point = button.PointToClient(Control.MousePosition);
			if (!button.ClientRectangle.Contains(point))
			{
				// Instead of popping up the menu if the click is outside the button,
				// just pop of the menu near the center of the button
				point.X = button.Width / 2;
				point.Y = button.Height / 2;
			}
			// Clicks on menu items come back through StandardChannelMenuItemClick.
			this.standardChannelsContextMenu.Show(button, point);
		}

		private void StandardChannelMenuItemClick(object sender, System.EventArgs e)
		{
			StandardChannelMenuItem item = (StandardChannelMenuItem)sender;
			try
			{
				// This flag suppresses the "modified" marking and the text-box redraws that the
				// channel changes below would otherwise trigger. Any failure is swallowed, and the
				// box is redrawn once in finally.
				loadingStandardPathConfig = true;
				this.LoadStandardPathConfig(item);
			}
			catch (System.Exception)
			{
			}
			finally
			{
				loadingStandardPathConfig = false;
				this.UpdateStandardConfigurationTextBox();
			}
		}

		/// <summary>
		/// Applies a standard config. In order, it may switch the simulation method, builds the
		/// standard channel, carries over dynamic fading, adjusts the path count, applies the fader
		/// bandwidth, and swaps the channel into the simulation list. Every Cancel returns before
		/// the list changes, but a method switch already accepted is kept.
		/// </summary>
		private void LoadStandardPathConfig(StandardChannelMenuItem item)
		{
			#region Switch Fading Simulation Settings

			// If a standard config requires another simulation method,
			// automate switching the simulation method before loading the standard config.
			if (item.SimulationMethodSpecified)
			{
				// The user is asked only when the method, or the spectral shape for that method,
				// differs from the current simulation. Cancel leaves everything unchanged.
				if ((project.Simulation.Method != item.SimulationMethod) ||
					(item.SimulationMethod == SimulationMethod.FilteredNoise && project.Simulation.SpectralShape != item.SpectralShape) ||
					(item.SimulationMethod == SimulationMethod.Jakes && project.Simulation.JakesSpectralShape != item.JakesSpectralShape))
				{
					// For any other method this stays null, so the prompt's second placeholder is
					// empty.
					string spectralShape = null;
					if (item.SimulationMethod == SimulationMethod.FilteredNoise)
					{
						spectralShape = item.SpectralShape.ToString();
					}
					else if (item.SimulationMethod == SimulationMethod.Jakes)
					{
						spectralShape = item.JakesSpectralShape.ToString();
					}

					string message = string.Format(
						"The selected channel model requires {0} {1}.\r\n\r\nOK to switch fading simulation to {0} {1}?",
						item.SimulationMethod.ToString(),
						spectralShape);
					
					DialogResult dialogResult = MessageBox.Show(
						this,
						message,
						"Standard Path Config",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question);

					if (dialogResult == DialogResult.Cancel)
					{
						return;
					}

					project.Simulation.Method = item.SimulationMethod;
					if (item.SimulationMethod == SimulationMethod.FilteredNoise)
					{
						project.Simulation.SpectralShape = item.SpectralShape;
					}
					else if (item.SimulationMethod == SimulationMethod.Jakes)
					{
						project.Simulation.JakesSpectralShape = item.JakesSpectralShape;
					}
				}
			}

			#endregion

			// Load Channel Settings
			StandardChannels.Ieee80216ChannelFrequency = this.Channel.CarrierFrequency;
			// The menu item exposes a static property whose getter returns a new standard Channel.
			Channel standardChannel = (Channel)item.PropertyInfo.GetValue(
				null, null);
			standardChannel.CopyChannelSettings(
				this.Channel);
			// The dual-mode flag is copied so the new channel's bandwidth table matches the
			// hardware, as SyncFaderBandwidthTableDualN5101AModeEnabled would set it.
			standardChannel.FaderBandwidthTable.DualN5101AModeEnabled =
				this.Channel.FaderBandwidthTable.DualN5101AModeEnabled;

			#region Load Dynamic Fading Table
			if (this.Channel is MultipathFadingChannel)
			{
				DynamicFadingTable dynamicFadingTable = ((MultipathFadingChannel)this.Channel).DynamicFading;
				// An existing dynamic fading table is carried over. For a channel type without
				// dynamic fading, the user must accept losing a non-empty table.
				if (standardChannel is MultipathFadingChannel)
				{
					((MultipathFadingChannel)standardChannel).DynamicFading = dynamicFadingTable;
				}
				else if (dynamicFadingTable.RowCount > 0)
				{
					string message = "The ";
					if (standardChannel is BirthDeathChannel)
					{
						message += "Birth-Death Channel Type ";
					}
					else if (standardChannel is MovingPropagationChannel)
					{
						message += "Moving Propagation Channel Type ";
					}
					else
					{
						message += "selected Channel Type ";
					}

					message += "does not support Dynamic Fading. All information in the Dynamic Fading Table will be lost.";

					DialogResult dialogResult = MessageBox.Show(
						this,
						message,
						"Standard Path Config",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Exclamation);

					if (dialogResult == DialogResult.Cancel)
					{
						return;
					}
				}
			}
			#endregion

			#region Adjust Number of Paths to Meet Configuration Requirements

			// There are three cases: both channels are multipath, only the standard channel is
			// multipath, or neither, in which case no path adjustment is made.
			if (this.Channel is MultipathFadingChannel &&
				standardChannel is MultipathFadingChannel)
			{
				// Append Paths
				if (this.Channel.Paths.Count < standardChannel.Paths.Count)
				{ // Warn the user that the required number of path is unavailable
					DialogResult dialogResult = MessageBox.Show(
						this,
						"The current channel does not have enough paths to set up the selected configuration.\r\n\r\nOK to increase the number of paths?",
						"Standard Path Config",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question);

					if (dialogResult == DialogResult.Cancel)
					{
						return;
					}
				}
				// The standard channel is padded up to the current path count, so applying a
				// config never reduces the number of paths.
				while (standardChannel.Paths.Count < this.Channel.Paths.Count)
				{
					standardChannel.Paths.Add(new MultipathFadingPath());
				}
			}
			else if (standardChannel is MultipathFadingChannel)
			{
				// If the current channel has more capacity than allowed by standardChannel,
				// see if the Paths/Bw Max-Max row can expand the number of paths.

				FaderBandwidthTable.FaderBandwidthRow[] rows =
					this.Channel.FaderBandwidthTable.GetMaxPathsMaxBandwidthRows();

				// If the standard model's maximum exceeds 8e7 Hz, the widest max-max row at or
				// below 8e7 is chosen, and paths are added up to that row's path count.
				if (standardChannel.MaxFaderBandwidth > 8e7)
				{
					double defaultMaxBandwidth = double.MinValue;
					FaderBandwidthTable.FaderBandwidthRow expandedRow = null;
					// Example: with rows at 4e7, 8e7 and 1.6e8 Hz, the 8e7 row is chosen and the
					// 1.6e8 row is skipped.
					foreach (FaderBandwidthTable.FaderBandwidthRow row in rows)
					{
						if (row.FaderBandwidth <= 8e7 &&
							defaultMaxBandwidth < row.FaderBandwidth)
						{
							expandedRow = row;
							defaultMaxBandwidth = row.FaderBandwidth;
						}
					}
					if (expandedRow != null)
					{
						while (standardChannel.Paths.Count < expandedRow.MaxPathsPerChannel)
						{
							standardChannel.Paths.Add(new MultipathFadingPath());
						}
					}
				}

				// OK continues with the standard channel's path count. The bandwidth table is not
				// changed here.
				if (this.Channel.FaderBandwidthTable.MaxPathsPerChannel < standardChannel.Paths.Count)
				{ // Warn the user that the required number of path is unavailable
					DialogResult dialogResult = MessageBox.Show(
						this,
						"The current Paths-Bandwidth configuration does not have enough paths capacity to set up the selected configuration.\r\n\r\nOK to decrease the Max Fader Bandwidth and increase the number of paths?",
						"Standard Path Config",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question);

					if (dialogResult == DialogResult.Cancel)
					{
						return;
					}
				}

				Channel fallBackChannel = StandardChannels.Default; // used if the standard channel has fewer paths
				int numPaths = standardChannel.Paths.Count;
				// The default channel's path count is used as a minimum only when the current
				// bandwidth table can hold that many paths.
				if (fallBackChannel.Paths.Count > this.Channel.FaderBandwidthTable.MaxPathsPerChannel)
				{
					// numPaths stays the same
				}
				else
				{
					// Example: with 6 standard paths, a default of 12 and room for 24 in the
					// table, the new channel gets 12 paths.
					numPaths = Math.Max(numPaths, fallBackChannel.Paths.Count);
				}

				while (standardChannel.Paths.Count < numPaths)
				{
					standardChannel.Paths.Add(new MultipathFadingPath());
				}
			}
			#endregion

			// A fixed fader bandwidth is reapplied from the current channel, rounded by
			// CalculateFaderBandwidth, so switching models keeps the bandwidth setting.
			if (standardChannel.AutoCalculateFaderBandwidth == false)
			{
				standardChannel.SetFaderBandwidth(standardChannel.CalculateFaderBandwidth(this.Channel.FaderBandwidth));
			}

			// Insert new channel into fading simulation in place of the old Channel.
			int insertIndex = this.Channel.FadingSimulation.Channels.IndexOf(
				this.Channel);
			// The old Channel object is replaced in the simulation list at the same index, so the
			// channel number is preserved.
			this.Channel.FadingSimulation.Channels[insertIndex] = standardChannel;
			// The setter runs UpdateChannelDetails while the loading flag is still set. The name
			// and stamp are therefore written before the text box is redrawn in finally.
			this.Channel = standardChannel; // causes the GUI to refresh
			this.StandardPathConfig = item.Name;
			this.StandardPathConfigModified = false;
			this.StandardPathConfigInitTime = ClassInitTime;
		}
		#endregion

		/// <summary>
		/// Opens the paths and bandwidth dialog. On OK it saves an editable occupied bandwidth and
		/// resizes the path list to the selected row, within the channel type's limit.
		/// </summary>
		private void pathsBandwidthConfigButton_Click(object sender, EventArgs e)
		{
			this.SyncFaderBandwidthTableDualN5101AModeEnabled();

			PathsBandwidthDialog dialog = new PathsBandwidthDialog();
			dialog.Project = this.Project;
			// "None" is shown when no upload has read a baseband format.
			dialog.BasebandFormat = this.BasebandFormat != null ? this.BasebandFormat : "None";
			dialog.OccupiedBandwidth = this.Channel.OccupiedBandwidth;
			dialog.OccupiedBandwidthReadOnly = this.symbolRateNumericControl.ReadOnly;
			dialog.FaderBandwidthTable = this.Channel.FaderBandwidthTable;

			DialogResult dialogResult = dialog.ShowDialog(this);
			if (dialogResult == DialogResult.OK)
			{
				// Occupied bandwidth is saved only when the dialog allowed it to be edited, which
				// follows the symbol rate's read-only state.
				if (!dialog.OccupiedBandwidthReadOnly)
				{
					this.Channel.OccupiedBandwidth = dialog.OccupiedBandwidth;
					if (this.arbWaveformInfo != null)
					{
						this.arbWaveformInfo.OccupiedBandwidth = dialog.OccupiedBandwidth;
						this.arbWaveformInfo.WriteValuesToRegistry();

					}
				}

				int newNumberOfPaths = dialog.SelectedRow.MaxPathsPerChannel;
				// This is clamped to the channel type's path limit, even when the selected row
				// allows more paths.
				newNumberOfPaths = Math.Min(newNumberOfPaths, this.Channel.MaxPaths);
				if (newNumberOfPaths > this.Channel.Paths.Count)
				{
					int appendCount = newNumberOfPaths - this.Channel.Paths.Count;
					// Example: a row allowing 24 paths, a MaxPaths of 12 and 6 current paths adds
					// 6 paths.
					for (int i = 0; i < appendCount; ++i)
					{
						// New paths are created with PathType's parameterless constructor, so they
						// match the channel's path type.
						this.Channel.Paths.Add((Path)this.Channel.PathType.GetConstructor(Type.EmptyTypes).Invoke(null));
					}
				}
				else if (newNumberOfPaths < this.Channel.Paths.Count)
				{
					// Paths are removed from the end, so the remaining paths keep their indices.
					while (this.Channel.Paths.Count > newNumberOfPaths)
					{
						this.Channel.Paths.RemoveAt(this.Channel.Paths.Count - 1);
					}
				}

				this.pathsDataGrid.Reload();
			}
			// The controls are refreshed even when the dialog is cancelled.
			this.UpdateFrequencyControlValuesFromChannel();
		}

		private void faderBandwidthButton_Click(object sender, EventArgs e)
		{
			this.SyncFaderBandwidthTableDualN5101AModeEnabled();

			FaderBandwidthDialog dialog = new FaderBandwidthDialog();
			dialog.Channel = this.Channel;
			// Both read-only flags follow the symbol-rate entry, which an upload unlocks only when
			// the instrument did not report a value.
			dialog.SymbolRateReadOnly = this.symbolRateNumericControl.ReadOnly;
			dialog.OccupiedBandwidthReadOnly = this.symbolRateNumericControl.ReadOnly;
			DialogResult dialogResult = dialog.ShowDialog(this);
			if (dialogResult == DialogResult.OK)
			{
				if (this.arbWaveformInfo != null)
				{
					// After OK, whatever values the dialog left on the channel are cached for the
					// current waveform.
					this.arbWaveformInfo.SymbolRate = this.Channel.SymbolRate;
					this.arbWaveformInfo.OccupiedBandwidth = this.Channel.OccupiedBandwidth;
					this.arbWaveformInfo.WriteValuesToRegistry();
				}
			}
			this.UpdateFrequencyControlValuesFromChannel();
		}

		private void awgnEnabledCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				// The label text depends on the checkbox state, so the power controls are
				// refreshed after the change.
				this.Channel.AwgnEnabled = awgnEnabledCheckBox.Checked;
				UpdatePowerNumericControlValuesFromChannel();
			}
			// The enabled state is refreshed even for programmatic changes made with events off.
			UpdateControlsEnabled();
		}

		private void dynamicFadingEnabledCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (handleEvents)
			{
				MultipathFadingChannel channel = null;
				channel = this.Channel as MultipathFadingChannel;
				// A check on a channel that is not multipath is ignored.
				// UpdateDynamicFadingControls disables the group for such channels.
				if (channel != null)
				{
					channel.DynamicFadingEnabled = dynamicFadingEnabledCheckBox.Checked;
				}
			}
		}

		private void dynamicFadingCreateTemplateButton_Click(object sender, EventArgs e)
		{
			try
			{
				// The full exception text is shown, including its stack trace.
				DynamicFadingExcelManager.CreateTemplate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString(), "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void dynamicFadingOpenFileButton_Click(object sender, EventArgs e)
		{
			try
			{
				DynamicFadingExcelManager.OpenFile();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString(), "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void dynamicFadingLoadFileButton_Click(object sender, EventArgs e)
		{
			try
			{
				DynamicFadingExcelManager.LoadFile();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString(), "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void dynamicFadingExportButton_Click(object sender, EventArgs e)
		{
			try
			{
				DynamicFadingExcelManager.Export();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString(), "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion
	}
}
