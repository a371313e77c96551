//---------------------------------------------------------------------
//
// File: "ChannelSettings.cs"
//
// Description:
//    Source device settings
//
//---------------------------------------------------------------------
using System;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// ChannelSettings is an obsolete class. The class provides backwards
	/// compatibility with programs using the older Baseband Studio API.
	/// </summary>
	/// <remarks>
	/// <para>Use the new ChannelSourceSettings instead.</para>
	/// </remarks>
	internal sealed class ChannelSettings
	{
		#region Private Fields

		/// <summary>
		/// Values are staged on a private channel, and the *Set flags record which ones Apply
		/// copies to the target.
		/// </summary>
		private readonly Channel channel = new MultipathFadingChannel();

		private bool carrierFrequencySet = false;

		private bool carrierPowerSet = false;

		private bool modulationBackoffSet = false;

		private bool dataRateSet = false;

		private bool symbolRateSet = false;

		private bool occupiedBandwidthSet = false;

		private bool frequencyBandSet = false;

		private bool frequencyChannelSet = false;

		private bool frequencyChannelsEnabledSet = false;

		private bool transmitterTypeSet = false;

		#endregion // Private Fields

		#region Constructors

		internal ChannelSettings()
		{}
		#endregion // Constructors

		#region Methods

		internal void Apply(Channel channel)
		{
			if (channel == null) {
				throw new ArgumentNullException("channel");
			}
			if (this.carrierFrequencySet)
				channel.CarrierFrequency = this.CarrierFrequency;
			if (this.carrierPowerSet) {
				// The stored power has this channel's offset removed and the target's offset
				// added. For example, 10 dBm with offset 2 and a target offset of 5 becomes 8 + 5
				// = 13 dBm.
				double cp = this.channel.CarrierPower - this.channel.PowerOffset;
				// With AWGN on, carrier plus noise power is set while the carrier-to-noise ratio
				// is kept fixed.
				if (channel.AwgnEnabled) {
					channel.SetCarrierPowerPlusNoisePower(
						cp + channel.PowerOffset,
						AwgnConstraint.CarrierToNoiseRatio);
				}
				else {
					channel.CarrierPower = cp + channel.PowerOffset;
				}
			}
			if (this.modulationBackoffSet)
				channel.ModulationBackoff = this.ModulationBackoff;
			if (this.dataRateSet)
				channel.DataRate = this.DataRate;
			if (this.symbolRateSet)
				channel.SymbolRate = this.SymbolRate;
			if (this.occupiedBandwidthSet)
				channel.OccupiedBandwidth = this.OccupiedBandwidth;

			// Band, channel and transmitter start from the target's own values, so fields that
			// were not set stay as they are when SetFrequency runs.
			FrequencyBand freqBand = channel.FrequencyBand;
			int freqCh = channel.FrequencyChannel;
			TransmitterType freqTx = channel.TransmitterType;
			if (this.frequencyBandSet)
				freqBand = this.FrequencyBand;
			if (this.frequencyChannelSet)
				freqCh = this.FrequencyChannel;
			if (this.transmitterTypeSet)
				freqTx = this.TransmitterType;

			// The carrier frequency is saved before SetFrequency, because SetFrequency can
			// overwrite it.
			double saveCarrierFrequency = channel.CarrierFrequency;
			if (this.frequencyBandSet || this.frequencyChannelSet || this.transmitterTypeSet)
				channel.SetFrequency(freqBand, freqCh, freqTx);
			// Unless enabling was explicitly requested, frequency channels are always disabled and
			// the saved carrier frequency is put back, even when nothing about frequency was set.
			if (this.frequencyChannelsEnabledSet && this.FrequencyChannelsEnabled) {
				channel.EnableFrequencyChannels();
			}
			else {
				channel.DisableFrequencyChannels();
				channel.CarrierFrequency = saveCarrierFrequency;
			}
		}

		#region ChannelProperties

		/// <summary>
		/// Gets or sets the carrier frequency.
		/// </summary>
		/// <value>carrier frequency (Hz)</value>
		public double CarrierFrequency
		{
			get {
				return this.channel.CarrierFrequency;
			}
			set {
				this.channel.CarrierFrequency = value;
				this.carrierFrequencySet = true;
			}
		}

		/// <summary>
		/// Gets or sets the carrier power.
		/// </summary>
		/// <value>carrier power (dB or dBm)</value>
		public double CarrierPower
		{
			get {
				return this.channel.CarrierPower;
			}
			set {
				this.channel.CarrierPower = value;
				this.carrierPowerSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the RMS modulation signal level as an offset from
		/// nominal carrier power.
		/// </summary>
		/// <value>modulation backoff (dB)</value>
		internal double ModulationBackoff
		{
			get
			{
				return this.channel.ModulationBackoff;
			}
			set
			{
				this.channel.ModulationBackoff = value;
				this.modulationBackoffSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the data rate.
		/// </summary>
		/// <value>data rate (samples/s)</value>
		public double DataRate
		{
			get {
				return this.channel.DataRate;
			}
			set {
				this.channel.DataRate = value;
				this.dataRateSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the symbol rate.
		/// </summary>
		/// <value>symbol rate (symbols/s)</value>
		public double SymbolRate
		{
			get {
				return this.channel.SymbolRate;
			}
			set {
				this.channel.SymbolRate = value;
				this.symbolRateSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the occupied bandwidth.
		/// </summary>
		/// <value>occupied bandwidth (Hz)</value>
		public double OccupiedBandwidth
		{
			get {
				return this.channel.OccupiedBandwidth;
			}
			set {
				this.channel.OccupiedBandwidth = value;
				this.occupiedBandwidthSet = true;
			}
		}

		/// <summary>
		/// Gets the frequency band.
		/// </summary>
		public FrequencyBand FrequencyBand
		{
			get {
				return this.channel.FrequencyBand;
			}
		}

		/// <summary>
		/// Gets the frequency channel.
		/// </summary>
		public int FrequencyChannel
		{
			get {
				return this.channel.FrequencyChannel;
			}
		}

		/// <summary>
		/// Indicates whether the frequency channels are in use.
		/// </summary>
		public bool FrequencyChannelsEnabled
		{
			get {
				return this.channel.FrequencyChannelsEnabled;
			}
		}

		/// <summary>
		/// Gets the transmitter type.
		/// </summary>
		public TransmitterType TransmitterType
		{
			get {
				return this.channel.TransmitterType;
			}
		}

		#endregion // ChannelProperties

		#region ChannelMethods

		/// <summary>
		/// Use the frequency channel numbers instead of the carrier frequency to select
		/// the carrier frequency. Frequency channels are only enabled for
		/// cdmaOne, CDMA2000, WCDMA, and TD-SCDMA.
		/// </summary>
		public void EnableFrequencyChannels()
		{
			this.channel.EnableFrequencyChannels();
			this.frequencyChannelsEnabledSet = true;
		}

		/// <summary>
		/// Use the carrier frequency instead of the frequency channel numbers to select
		/// the carrier frequency. This setting is the default.
		/// </summary>
		public void DisableFrequencyChannels()
		{
			this.channel.DisableFrequencyChannels();
			this.frequencyChannelsEnabledSet = true;
		}

		/// <summary>
		/// Convenience method that combines <see cref="Channel.FrequencyBand"/>,
		/// <see cref="Channel.FrequencyChannel"/>, <see cref="Channel.TransmitterType"/>,
		/// and <see cref="Channel.FrequencyChannelsEnabled"/>.
		/// </summary>
		/// <param name="band">a valid frequency band, frequency range is uplink or downlink</param>
		/// <param name="ch">frequency channel number</param>
		/// <param name="transmitter">base or mobile transmitter</param>
		/// <returns>carrier frequency from band, ch, transmitter formula (Hz)</returns>
		public double SetFrequency(FrequencyBand band, int ch, TransmitterType transmitter)
		{
			// All four frequency flags are set, so Apply replays band, channel and transmitter and
			// decides whether to enable or disable the channels.
			double retVal = this.channel.SetFrequency(band, ch, transmitter);
			this.frequencyBandSet = true;
			this.frequencyChannelSet = true;
			this.transmitterTypeSet = true;
			this.frequencyChannelsEnabledSet = true;
			return retVal;
		}

		#endregion // ChannelMethods

		#endregion // Methods

	}
}
