//---------------------------------------------------------------------
//
// File: "ChannelSourceSettings.cs"
//
// Description:
//    Source device settings
//
//---------------------------------------------------------------------

using System;
using System.IO;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Settings corresponding to a source device such as a signal generator.
	/// </summary>
	/// <remarks>
	/// ChannelSourceSettings is an obsolete class. The class provides backwards
	/// compatibility with programs using the older Baseband Studio API.
	/// </remarks>
	public class ChannelSourceSettings
	{
		#region Private Fields

		private double digitalBusClockRate;

		private double symbolRate;

		private double occupiedBandwidth;

		private bool rfOutputSupported;

		private double rfPower;

		private double carrierFrequency;

		#endregion // Private Fields

		#region Life Cycle

		internal ChannelSourceSettings(Instrument source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// Connects if needed; the connection is left open unless an IOException occurs while
			// reading.
			if (!source.IsConnected)
				source.Connect();

			try
			{
				// Only IOException closes the connection before rethrowing; other exceptions leave
				// it connected.
				source.GetIdentification();
				this.digitalBusClockRate = source.DigitalBusClockRate;
				this.symbolRate = source.SymbolRate;
				this.occupiedBandwidth = source.OccupiedBandwidth;
				this.rfOutputSupported = source.RFOutputSupported;
				// Frequency and power are read only when RF output exists; otherwise they stay 0
				// and their getters throw.
				if (this.rfOutputSupported)
				{
					this.carrierFrequency = source.CarrierFrequency;
					this.rfPower = source.RFPower;
				}

			}
			catch (IOException)
			{
				// close resource and rethrow
				source.Disconnect();
				throw;
			}
		}

		internal ChannelSourceSettings(Channel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel");
			}
			this.carrierFrequency = channel.CarrierFrequency;
			this.digitalBusClockRate = channel.DataRate;
			this.occupiedBandwidth = channel.OccupiedBandwidth;
			// A channel snapshot always reports RF output as supported.
			this.rfOutputSupported = true;
			this.rfPower = channel.CarrierPower;
			this.symbolRate = channel.SymbolRate;
		}
		#endregion // Life Cycle

		#region Public Properties

		/// <summary>
		/// Read-only <see cref="double">double</see>.
		/// Carrier frequency applied to the source device.
		/// </summary>
		/// <remarks>units are (Hz)</remarks>
		public double CarrierFrequency
		{
			get
			{
				if (!this.rfOutputSupported)
					throw new InvalidOperationException("RF output not supported.");
				return this.carrierFrequency;
			}
		}

		/// <summary>
		/// Read-only <see cref="double">double</see>.
		/// Data rate is adjusted in a relative fashion with the
		/// <see cref="Channel.SymbolRate">symbol rate</see> so the
		/// bandwidth expansion is “OBW” in discrete mode or the ratio
		/// of the <see cref="Channel.DopplerRate">doppler rate</see> to
		/// the <see cref="Channel.DopplerFrequency">doppler rate</see> is
		/// “OBW” for continuous mode.
		/// </summary>
		/// <remarks>units field is (samples/s)</remarks>
		public double DigitalBusClockRate
		{
			get { return this.digitalBusClockRate; }
		}

		/// <summary>
		/// Read/Write <see cref="Double">double</see>.
		/// For various modulations and standard bandwidths ("SB"), this
		/// is a scaling factor for data rate.
		/// </summary>
		/// <remarks>
		/// Units are (Hz).
		/// For example, cdmaOne has signal bandwidth of 1.23 MHz and
		/// a 30 kHz standard spectral bandwidth.
		/// </remarks>
		public double OccupiedBandwidth
		{
			get { return this.occupiedBandwidth; }
			set { this.occupiedBandwidth = value; }
		}

		/// <summary>
		/// Read-only <see cref="Boolean">bool</see>. Indicates whether the source device
		/// allows output of the Fading Simulation waveforms with RF forms.
		/// </summary>
		/// <remarks>Read-only.</remarks>
		/// <seealso cref="RFPower">RFPower method</seealso>
		/// <seealso cref="CarrierFrequency">CarrierFrequency method</seealso>
		public bool RFOutputSupported
		{
			get { return this.rfOutputSupported; }
		}

		/// <summary>
		/// Read-only <see cref="Double">double</see>.
		/// The setting corresponds to the source carrier output power (dBm) that allows an
		/// accurate (dB) modulation gain or attenuation to be applied.
		///
		/// Units field is (dB).
		/// </summary>
		/// <remarks>Returns level as double floating-point number in dB.</remarks>
		public double RFPower
		{
			get {
				if (!this.rfOutputSupported)
					throw new InvalidOperationException("RF output not supported.");
				return this.rfPower;
			}
		}

		/// <summary>
		/// Read/Write <see cref="Double">double</see>
		/// Symbol rate is part of the Fading Simulation instrument HSD setup
		/// that computes simulation parameters when connected with a similarly
		/// enabled hardware sink that reports the required sample rate and
		/// oversampling mode to the Fading Simulation instrument.
		/// </summary>
		/// <remarks>units are (symbols/s)</remarks>
		public double SymbolRate
		{
			get { return this.symbolRate; }
			set { this.symbolRate = value; }
		}

		#endregion // Public Properties

		#region Methods

		internal void Apply(Channel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel");
			}
			channel.DataRate = this.DigitalBusClockRate;
			// Values below 1.0, including 0 from an instrument that does not report them, leave
			// the channel's current value in place.
			if (this.SymbolRate >= 1.0)
			{
				channel.SymbolRate = this.SymbolRate;
			}
			if (this.OccupiedBandwidth >= 1.0)
			{
				channel.OccupiedBandwidth = this.OccupiedBandwidth;
			}
			// Without RF output the channel's carrier frequency and power are left untouched.
			if (this.RFOutputSupported)
				channel.CarrierFrequency = this.CarrierFrequency;
			if (this.RFOutputSupported)
			{
				if (channel.AwgnEnabled)
				{
					channel.SetCarrierPowerPlusNoisePower(
						this.RFPower,
						AwgnConstraint.CarrierToNoiseRatio);
				}
				else
				{
					channel.SetCarrierPower(
						this.RFPower,
						AwgnConstraint.CarrierToNoiseRatio);
				}
			}
		}
		#endregion // Methods
	}

}
