using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Represents a channel in a <see cref="FadingSimulation"/>.
	/// </summary>
	[Serializable()]
	public abstract class Channel : ISerializable
	{
		/// <summary>
		/// Resides in the channel specified by the frequency band and channel
		/// numbers, but does not reside in PassThru mode.
		/// </summary>
		private bool enabled = true;
                                      
		/// <summary>
		/// Resides in a fully functioning channel, otherwise resides in a channel
		/// in which all paths within the channel are disabled.
		/// </summary>
		private bool impairmentsEnabled = true;

		/// <summary>
		/// Resides in a channel that functions as a direct pass through channel.
		/// </summary>
		private bool passThru = false;

		/// <summary>
		/// Backing field for the FrequencyBand property.
		/// </summary>
		private FrequencyBand frequencyBand = FrequencyBand.USCellular;

		/// <summary>
		/// Backing field for the FrequencyChannel property.
		/// </summary>
		private int frequencyChannel = 1;

		/// <summary>
		/// Backing field for the FrequencyChannelsEnabled property.
		/// </summary>
		private bool frequencyChannelsEnabled = false;

		/// <summary>
		/// Backing field for the TransmitterType property.
		/// </summary>
		private TransmitterType transmitterType = TransmitterType.Base;

		/// <summary>
		/// Backing field for the DataRate property.
		/// </summary>
		private double dataRate = 100E6;

		/// <summary>
		/// Backing field for the CarrierFrequency property.
		/// </summary>
		private double carrierFrequency = 4E9;

		/// <summary>
		/// Backing field for the SymbolRate property.
		/// </summary>
		private double symbolRate = 1E6;

		/// <summary>
		/// Backing field for the OccupiedBandwidth property.
		/// </summary>
		private double occupiedBandwidth = 1.5E6;

		/// <summary>
		/// Backing field for the AutoCalculateFaderBandwidth property.
		/// </summary>
		private bool autoCalculateFaderBandwidth = true;

		/// <summary>
		/// Backing field for the AwgnEnabled property.
		/// </summary>
		private bool awgnEnabled;

		/// <summary>
		/// Backing field for the CarrierPower property.
		/// </summary>
		private double carrierPower;

		/// <summary>
		/// Backing field for the NoisePower property.
		/// </summary>
		private double noisePower;

		/// <summary>
		/// Backing field for the PowerOffset property.
		/// </summary>
		private double powerOffset;

		/// <summary>
		/// Stores the current row in the <see cref="FaderBandwidthTable"/>.
		/// </summary>
		private int faderBandwidthTableCurrentRow;

		/// <summary>
		/// Stores if the fader bandwidth table is in dual N5101A mode.
		/// </summary>
		private bool faderBandwidthTableDualN5101AModeEnabled;

		/// <summary>
		/// Object containing information about the various bandwidths the fader
		/// can be configured for.
		/// </summary>
		[NonSerialized()]
		private FaderBandwidthTable faderBandwidthTable;

		/// <summary>
		/// Determines if the channel will support Additive White Gaussian Noise.
		/// </summary>
		public abstract bool AwgnSupported
		{
			get;
		}

		/// <summary>
		/// The maximum number of <see cref="Path"/>s allowed in the channel.
		/// </summary>
		public abstract int MaxPaths
		{
			get;
		}

		/// <summary>
		/// The type that defines the paths in the channel.
		/// </summary>
		public abstract Type PathType
		{
			get;
		}

		/// <summary>
		/// Gets the collection of paths inside the channel.
		/// </summary>
		/// <returns>The collection of paths inside the channel.</returns>
		protected internal abstract PathCollection GetPathCollection();

		/// <summary>
		/// Gets or sets the enabled state of the <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para>The Enabled property corresponds to the CHAN:STAT ON|OFF
		/// SCPI command.</para>
		/// </remarks>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if (value != this.enabled)
				{
					this.enabled = value;
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the impairments enabled state of the <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para>The ImpairmentsEnabled property corresponds to the
		/// CHAN:IMP ON|OFF SCPI command.</para>
		/// <para>A channel which does not have impairments enabled must have 
		/// <see cref="Path.Enabled"/> set to <see langword="false"/> for all paths.</para>
		/// </remarks>
		public bool ImpairmentsEnabled
		{
			get
			{
				return this.impairmentsEnabled;
			}
			set
			{
				if (value != this.impairmentsEnabled)
				{
					this.impairmentsEnabled = value;
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the channel is in pass-through mode.
		/// </summary>
		/// <remarks>
		/// <para>A channel in pass-through will behave as if no
		/// channel exists at all.</para>
		/// <para>The PassThru property corresponds to the CHAN:PASS ON|OFF
		/// SCPI command.</para>
		/// </remarks>
		public bool PassThru
		{
			get
			{
				return this.passThru;
			}
			set
			{
				if (value != this.passThru)
				{
					this.passThru = value;
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data rate of the <see cref="Channel"/>.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value is not between 39MHz and 100MHz inclusive.
		/// </exception>
		/// <remarks>
		/// <para>The DataRate property corresponds to the
		/// SENSe:RMODulation:CARRier:BRATe SCPI command.</para>
		/// </remarks>
		public double DataRate
		{
			get
			{
				return this.dataRate;
			}
			set
			{
				if (value < 39E6 || value > 100E6 || Double.IsNaN(value))
				{
					const string message = "The data rate must be between 39 MHz and 100 MHz inclusive.";
					throw new ArgumentOutOfRangeException("DataRate", value,
						message);
				}

				// Check value against old value
				if (value != this.dataRate)
				{
					this.dataRate = value;
					this.RaiseModified();
				}

				// Give the fader bandwidth calculation one last chance to correct the
				// situation before passing out of this method to protect against the
				// case where the user previously set these values up.
				this.FaderBandwidthSync();
			}
		}

		/// <summary>
		/// Gets or sets the state of the <see cref="Channel"/>.
		/// </summary>
		/// <exception cref="InvalidEnumArgumentException">
		/// Trying to set a <see cref="ChannelState"/> that is not a valid channel state.
		/// </exception>
		/// <remarks>
		/// <para>The combination of Enabled and PassThru properties give the
		/// effective state of the <see cref="Channel"/>.</para>
		/// </remarks>
		/// <seealso cref="Enabled"/>
		/// <seealso cref="PassThru"/>
		public ChannelState State
		{
			get
			{
				ChannelState result = ChannelState.Off;
				if (this.Enabled)
				{
					if (this.PassThru)
					{
						result = ChannelState.PassThru;
					}
					else
					{
						result = ChannelState.On;
					}
				}
				return result;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ChannelState), value))
				{
					const string message = "Specified value is not defined in the ChannelState enumeration.";
					throw new InvalidEnumArgumentException(message);
				}
				// Enabled is set before PassThru, so each change raises its own notification.
				this.Enabled = value == ChannelState.Off ? false : true;
				this.PassThru = value == ChannelState.PassThru ? true : false;
			}
		}

		/// <summary>
		/// Gets or sets whether <see cref="Path"/> level AWGN calculations
		/// will be enabled on this channel.
		/// </summary>
		/// <remarks>
		/// <para>Setting AwgnEnabled to <see langword="false"/> disables AWGN
		/// calculations across all paths in this channel.</para>
		/// <para>
		/// The AwgnEnabled property corresponds to the CHANnel[:AWGN]:STATe
		/// SCPI command.
		/// </para>
		/// </remarks>
		/// <exception cref="NotSupportedException">
		/// Setting <c>AwgnEnabled</c> to <see langword="true"/> when <c>AwgnSupported</c>
		/// is <see langword="false"/>.
		/// </exception>
		public bool AwgnEnabled
		{
			get
			{
				return this.awgnEnabled;
			}
			set
			{
				if (value && !this.AwgnSupported)
				{
					const string message = "AWGN not supported by this channel.";
					throw new NotSupportedException(message);
				}

				// Check value against old value
				if (value != this.awgnEnabled)
				{
					this.awgnEnabled = value;
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the carrier transmission frequency in hertz.
		/// </summary>
		/// <remarks>
		/// <para>The value is restricted to 1 Hz to 44 GHz in accordance with the 
		/// specifications of the <see cref="N5102A"/> hardware.</para>
		/// <para>Modifying the carrier frequency will clear 
		/// <see cref="FrequencyChannelsEnabled"/>.</para>
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value is not between 1Hz and 44GHz.
		/// </exception>
		public double CarrierFrequency
		{
			get
			{
				return this.carrierFrequency;
			}
			set
			{
				if (value < Channel.MinCarrierFrequency || value > Channel.MaxCarrierFrequency ||
					Double.IsNaN(value))
				{
					const string message = "The carrier frequency must be between 1 and 44 GHz.";
					throw new ArgumentOutOfRangeException("CarrierFrequency", value,
						message);
				}

				// Note that the DisableFrequencyChannels call is placed unconditional so that
				// the state of frequencyChannelsEnabled (and hence the fed back frequency channel
				// combo box fields) will always be updated to disabled even if the user clicks on
				// the channel number combo box.
				this.DisableFrequencyChannels();

				// Check value against old value
				if (value != this.carrierFrequency)
				{
					this.carrierFrequency = value;
					this.OnFrequencyChanged();
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets the currently tracked frequency band designation of the
		/// <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para><c>FrequencyBand</c> is only update when <see cref="SetFrequency"/>
		/// is called.</para>
		/// </remarks>
		/// <seealso cref="SetFrequency"/>
		public FrequencyBand FrequencyBand
		{
			get
			{
				return this.frequencyBand;
			}
		}

		/// <summary>
		/// Gets the currently tracked frequency channel number of the 
		/// <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para><see cref="FrequencyChannel"/> is only update when 
		/// <see cref="SetFrequency"/> is called.</para>
		/// </remarks>
		/// <seealso cref="SetFrequency"/>
		public int FrequencyChannel
		{
			get
			{
				return this.frequencyChannel;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the channel number takes 
		/// precedence over the carrier frequency.
		/// </summary>
		/// <remarks>
		/// <c>SetFrequency</c> sets this property to <see langword="true"/>.
		/// </remarks>
		public bool FrequencyChannelsEnabled
		{
			get
			{
				return this.frequencyChannelsEnabled;
			}
		}

		/// <summary>
		/// Gets the currently tracked transmitter type of the
		/// <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para><c>TransmitterType</c> is only update when <see cref="SetFrequency"/>
		/// is called.</para>
		/// </remarks>
		/// <seealso cref="SetFrequency"/>
		public TransmitterType TransmitterType
		{
			get
			{
				return this.transmitterType;
			}
		}

		/// <summary>
		/// Gets or sets the average carrier power in decibels (dBm).
		/// </summary>
		/// <remarks>
		/// <para>The legal range of values for <see cref="CarrierPower"/> 
		/// depends on the value of <see cref="PowerOffset"/>. The effective
		/// range of values is given by 
		/// (<see cref="Channel.MinCarrierPower"/> + <see cref="PowerOffset"/>) to 
		/// (<see cref="Channel.MaxCarrierPower"/> + <see cref="PowerOffset"/>).</para>
		/// <para>C is a reference for the units dBC. dBC is used in the same way dBm
		/// is but has PowerOffset corrections applied.</para>
		/// <para>That is,<br />
		/// dBC = 10 * log10(<see cref="CarrierPower"/>/1)</para>
		/// <para>The property value dBm is adjusted when the power offset applies.
		/// The totals for C dBm, C+N dBm and Eb/No dB are not adjusted by the
		/// power offset. Other settings, which are relative to C, are internally 
		/// modified to compensate for the power offset.</para>
		/// <para>The CarrierPower property corresponds to the CHANnel[:AWGN]::CPOWer?dBm
		/// SCPI command.</para>
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Value is not in the legal range for <c>CarrierPower</c>.
		/// </exception>
		/// <seealso cref="PowerOffset"/>
		public double CarrierPower
		{
			get
			{
				return this.carrierPower + this.powerOffset;
			}
			set
			{
				// The field is stored without the offset. The allowed range is MinCarrierPower to
				// MaxCarrierPower after the offset is subtracted. For example, with an offset of
				// 10 the public range is -160 to 47 dBm.
				if (value < MinCarrierPower + powerOffset)
				{
					string message = "Value must be greater than or equal to " + 
						(MinCarrierPower + powerOffset) + " dBm.";
					throw new ArgumentOutOfRangeException("CarrierPower", value, message);
				}
				if (value > MaxCarrierPower  + powerOffset)
				{
					string message = "Value must be less than or equal to " + 
						(MaxCarrierPower + powerOffset) + " dBm.";
					throw new ArgumentOutOfRangeException("CarrierPower", value, message);
				}

				// Apply the power offset without notifying the user as we go
				value -= this.powerOffset;

				// Check value against old value
				if (value != this.carrierPower)
				{
					this.carrierPower = value;
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Additive White Gaussian Noise power in decibels (dBm). 
		/// </summary>
		/// <remarks>
		/// <para>The legal range of values for <see cref="NoisePower"/> 
		/// depends on the value of <see cref="PowerOffset"/>. The effective
		/// range of values is given by 
		/// (<see cref="Channel.MinNoisePower"/> + <see cref="PowerOffset"/>) to 
		/// (<see cref="Channel.MaxNoisePower"/> + <see cref="PowerOffset"/>).</para>
		/// <para>N is a reference for the units dBN. dBN is used in the same way dBm
		/// is but has PowerOffset corrections applied. That,
		/// dBN = 10 * log10(<see cref="NoisePower"/>/1)</para>
		/// <para>The property value dBm is adjusted when the power offset applies.
		/// The totals for C dBm, C+N dBm and Eb/No dB are not adjusted by the
		/// power offset. Other settings, which are relative to C, are internally 
		/// modified to compensate for the power offset.</para>
		/// <para>The NoisePower property corresponds to the 
		/// CHANnel[:AWGN]::NPOWer?dBm SCPI command.</para>
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Value is not in the legal range for <c>NoisePower</c>.
		/// </exception>
		/// <seealso cref="Channel.PowerOffset"/>
		public double NoisePower
		{
			get
			{
				return this.noisePower + this.powerOffset;
			}
			set
			{
				// As with the carrier, the limits apply to the stored value without the offset.
				if (value < MinNoisePower + powerOffset)
				{
					string message = "Value must be greater than or equal to " + 
						(MinNoisePower + powerOffset) + " dBm.";
					throw new ArgumentOutOfRangeException("NoisePower", value, message);
				}
				if (value > MaxNoisePower + powerOffset)
				{
					string message = "Value must be less than or equal to " + 
						(MaxNoisePower + powerOffset) + " dBm.";
					throw new ArgumentOutOfRangeException("NoisePower", value, message);
				}

				// Apply the power offset without notifying the user as we go
				value -= this.powerOffset;

				// Check value against old value
				if (value != this.noisePower)
				{
					this.noisePower = value;
					this.RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets the offset applied to decibel readings in the 
		/// <see cref="Channel"/> and the <see cref="Path"/>s it contains.
		/// </summary>
		/// <remarks>
		/// <para>Although the value of a power offset is passed between the 
		/// <see cref="FadingSimulation"/> and its child objects the amount
		/// of the value that propagates throughout the fading simulation
		/// will be determined by the current coupling mode. 
		/// See <see cref="FadingSimulation.PowerOffsetCoupling"/> for more 
		/// details on the effect of this property.</para>
		/// <para>The total powers P (dBm) and C+N (dBm) as well as 
		/// the Eb/No's are completely independent of 
		/// <see cref="Channel.PowerOffset"/>. See
		/// <see cref="FadingSimulation"/> notes for full documentation.
		/// </para>
		/// </remarks>
		/// <seealso cref="Channel.PowerOffset"/>
		public double PowerOffset
		{
			get
			{
				return this.powerOffset;
			}
		}

		internal bool HasNonZeroPowerOffset
		{
			get
			{
				return this.powerOffset != 0.0;
			}
		}

		/// <summary>
		/// Backing field for the ModulationBackoff property.
		/// </summary>
		[NonSerialized()]
		private double modulationBackoff = 1.0;

		/// <summary>
		/// Gets or sets the modulation backoff in linear scale.
		/// </summary>
		/// <remarks>
		/// <para>The modulation backoff represents the amount of dB the digital 
		/// modulator output within the signal has to reduce to avoid 
		/// physical clipping of the I and Q analog baseband signals.</para>
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		///   <para><c>value</c> is less than 1/sqrt(2).</para>
		///   <para>-or-</para>
		///   <para><c>value</c> is greater than 1000.</para>
		/// </exception>
		internal double ModulationBackoff
		{
			get
			{
				return this.modulationBackoff;
			}
			set
			{
				// 0.707106780 is 1/sqrt(2) rounded down, so values down to about 1/sqrt(2) are
				// accepted.
				if (value < 0.707106780 || value > 1000.0)
				{
					const string message = "The ModulationBackoff must be greater than or " +
						" equal to 1/sqrt(2) and less than or equal to 1000.";
					throw new ArgumentOutOfRangeException("ModulationBackoff", value,
						message);
				}

				// Check value against old value
				if (value != this.modulationBackoff)
				{
					this.modulationBackoff = value;
				}
			}
		}

        /// <summary>
        /// Gets or sets the symbol rate.  
        /// </summary>
        /// <remarks>
        /// <para>The symbol rate of the signal.</para> 
        /// <para>In the case of a single carrier system, the Symbol Rate 
        /// equals the bit rate.</para>
        /// </remarks>
        public double SymbolRate
        {
            get
            {
                return this.symbolRate;
            }
            set
            {
				if (value < MinSymbolRate || value > MaxSymbolRate ||
					Double.IsNaN(value))
				{
					const string message = "Symbol rate must be between 1 Hz and 100 MHz.";
					throw new ArgumentOutOfRangeException("SymbolRate", value, message);
				}

				// Check value against old value
				if (value != this.symbolRate)
				{
					this.symbolRate = value;
					this.RaiseModified();
				}

				// Adjust Fader Bandwidth in response to this change
				this.FaderBandwidthSync();
            }
        }

		/// <summary>
		/// Gets or sets the approximate total RF energy of the RF signal. 
		/// </summary>
		public double OccupiedBandwidth
		{
			get
			{
				return this.occupiedBandwidth;
			}
			set
			{
				if (value < MinOccupiedBandwidth || value > MaxOccupiedBandwidth ||
					Double.IsNaN(value))
				{
					const string message = "Occupied bandwidth must be between 1 Hz and 100 MHz.";
					throw new ArgumentOutOfRangeException("OccupiedBandwidth", value, message);
				}

				// Check value against old value
				if (value != this.occupiedBandwidth)
				{
					this.occupiedBandwidth = value;
					this.RaiseModified();
				}

				// Adjust Fader Bandwidth in response to this change
				this.FaderBandwidthSync();
			}
		}

		/// <summary>
		/// Gets or sets whether the hardware will calculate and set
		/// the fader bandwidth table row automatically.
		/// </summary>
		/// <remarks>
		/// <para>Automatic calculation is recommended.</para>
		/// <para>The AutoCalculateFaderBandwidth property corresponds to the 
		/// RADio:ARB:HARDware:FBANdwidth:AUTO? SCPI command.</para>
		/// </remarks>
		public bool AutoCalculateFaderBandwidth
		{
			get
			{
				return this.autoCalculateFaderBandwidth;
			}
			set
			{
				if (value != this.autoCalculateFaderBandwidth)
				{
					this.autoCalculateFaderBandwidth = value;
					this.RaiseModified();
				}

				// Adjust Fader Bandwidth in response to this change
				this.FaderBandwidthSync();
			}
		}

		/// <summary>
		/// Gets the fader bandwidth used by the hardware channel.
		/// </summary>
		/// <remarks>
		/// <para>To set the fader bandwidth see 
		/// <see cref="SetFaderBandwidth"/>.</para>
		/// </remarks>
		public double FaderBandwidth
		{
			get
			{
				// Reading this property can change CurrentRow and raise a change notification.
				this.FaderBandwidthSync();
				return this.FaderBandwidthTable.FaderBandwidth;
			}
		}

		/// <summary>
		/// Obtains an object containing information about the various bandwidths
		/// the fader can be configured for.
		/// </summary>
		public FaderBandwidthTable FaderBandwidthTable
		{
			get
			{
				// The table is not serialized. It is rebuilt on first use from the saved row and
				// mode, and listens for changes so that those fields stay current for the next
				// save.
				if (this.faderBandwidthTable == null)
				{
					this.faderBandwidthTable = new FaderBandwidthTable(this);
					this.faderBandwidthTable.CurrentRow =
						this.faderBandwidthTableCurrentRow;
					this.faderBandwidthTable.DualN5101AModeEnabled =
						this.faderBandwidthTableDualN5101AModeEnabled;
					this.faderBandwidthTable.CurrentRowChanged +=
						new EventHandler(this.FaderBandwidthTable_CurrentRowChanged);
					this.faderBandwidthTable.DualN5101AModeEnabledChanged +=
						new EventHandler(this.FaderBandwidthTable_DualN5101AModeEnabledChanged);
				}
				return this.faderBandwidthTable;
			}
		}

		/// <summary>
		/// Gets the maximum fader bandwidth achievable by the channel for the
		/// current valid configuration.
		/// </summary>
		public double MaxFaderBandwidth
		{
			get
			{
				return this.FaderBandwidthTable.MaxFaderBandwidth;
			}
		}

		private FadingSimulation fadingSimulation;
		/// <summary>
		/// Gets or sets the <see cref="FadingSimulation"/> that contains this 
		/// <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para>This method will remove the channel from its old fading 
		/// simulation's <see cref="ChannelCollection"/>
		/// and add it to the new fading simulation's channel collection if 
		/// the value is not null; if the fading simulation already contains 
		/// the channel then an exception will occur.</para>
		///</remarks>
		public FadingSimulation FadingSimulation
		{
			get
			{
				return this.fadingSimulation;
			}
			set
			{
				// The old simulation removes this channel before the new one adds it. The field is
				// set in between, so collection hooks that read FadingSimulation see the new
				// owner.
				if (!ReferenceEquals(value, this.fadingSimulation))
				{
					if (this.fadingSimulation != null)
					{
						this.fadingSimulation.Channels.Remove(this);
					}
					this.fadingSimulation = value;
					this.RaiseModified();
					if (this.fadingSimulation != null)
					{
						this.fadingSimulation.Channels.Add(this);
					}
				}
			}
		}

		/// <summary>
		/// Gets the width of the flat noise in hertz.
		/// </summary>
		/// <returns>The width of the flat noise in hertz.</returns>
		public double FlatNoiseBandwidth
		{
			get
			{
				return this.FaderBandwidth;
			}
		}

		/// <summary>
		/// The collection of paths inside the channel.
		/// </summary>
		public PathCollection Paths
		{
			get
			{
				return this.GetPathCollection();
			}
		}

		/// <summary>
		/// Gets the channel's collection of extended properties.
		/// </summary>
		public PropertyCollection ExtendedProperties
		{
			get
			{
				return this.extendedProperties;
			}
		}

		private PropertyCollection extendedProperties;

		/// <summary>
		/// Raised when the state of the channel changes in such a way that the
		/// ObjectSer is out of date.
		/// </summary>
		public event EventHandler ObjectSerializationStateChanged;

		/// <summary>
		/// Constructs an extended <see cref="Channel"/>.
		/// </summary>
		internal Channel()
		{
			this.extendedProperties =
				new PropertyCollection(this);
		}

		/// <summary>
		/// Reconstitutes a switched out instance.
		/// </summary>
		/// <param name="info">The object to be de-serialized.</param>
		/// <param name="context">The destination of the deserialization.</param>
		protected Channel(SerializationInfo info, StreamingContext context) : this() 
		{ 
			// Add the property names to a collection
			StringCollection valueNames = new StringCollection();
			{
				SerializationInfoEnumerator enumerator = info.GetEnumerator();
				{
					while (enumerator.MoveNext())
					{
						SerializationEntry entry = enumerator.Current;
						valueNames.Add(entry.Name);
					}
				}
			}

			string name = null;
			object value = null;

			// AutoCalculateFaderBandwidth
			name = "Channel+autoCalculateFaderBandwidth";
			if (valueNames.Contains(name))
			{
				this.autoCalculateFaderBandwidth = info.GetBoolean(name);
			}

			// AwgnEnabled
			name = "Channel+awgnEnabled";
			if (valueNames.Contains(name))
			{
				this.awgnEnabled = info.GetBoolean(name);
			}

			// CarrierFrequency
			name = "Channel+carrierFrequency";
			if (valueNames.Contains(name))
			{
				this.carrierFrequency = info.GetDouble(name);
			}

			// CarrierPower
			name = "Channel+carrierPower";
			if (valueNames.Contains(name))
			{
				this.carrierPower = info.GetDouble(name);
			}

			// DataRate
			name = "Channel+dataRate";
			if (valueNames.Contains(name))
			{
				this.dataRate = info.GetDouble(name);
			}

			// Enabled
			name = "Channel+enabled";
			if (valueNames.Contains(name))
			{
				this.enabled = info.GetBoolean(name);
			}

			// ExtendedProperties
			name = "Channel+extendedProperties";
			if (valueNames.Contains(name))
			{
				value = info.GetValue(name, typeof(PropertyCollection));
				this.extendedProperties = (PropertyCollection) value;
				// A deserialized collection may come without an owner, so it is attached to this
				// channel.
				if (this.extendedProperties.Owner == null)
				{
					this.extendedProperties.Owner = this;
				}
			}

			// FaderBandwidthTableCurrentRow
			name = "Channel+faderBandwidthTableCurrentRow";
			if (valueNames.Contains(name))
			{
				this.faderBandwidthTableCurrentRow = info.GetInt32(name);
			}
			
			// FaderBandwidthTableDualN5101AModeEnabled
			name = "Channel+faderBandwidthTableDualN5101AModeEnabled";
			if (valueNames.Contains(name))
			{
				this.faderBandwidthTableDualN5101AModeEnabled =
					info.GetBoolean(name);
			}

			// FadingSimulation
			name = "Channel+fadingSimulation";
			if (valueNames.Contains(name))
			{
				value = info.GetValue(name, typeof(FadingSimulation));
				this.fadingSimulation = (FadingSimulation) value;
			}

			// FrequencyBand
			name = "Channel+frequencyBand";
			if (valueNames.Contains(name))
			{
				this.frequencyBand = (FrequencyBand) info.GetInt32(name);
			}

			// FrequencyChannel
			name = "Channel+frequencyChannel";
			if (valueNames.Contains(name))
			{
				this.frequencyChannel = info.GetInt32(name);
			}
          
			// FrequencyChannelsEnabled
			name = "Channel+frequencyChannelsEnabled";
			if (valueNames.Contains(name))
			{
				this.frequencyChannelsEnabled = info.GetBoolean(name);
			}

			// ImpairmentsEnabled
			name = "Channel+impairmentsEnabled";
			if (valueNames.Contains(name))
			{
				this.impairmentsEnabled = info.GetBoolean(name);
			}

			// NoisePower
			name = "Channel+noisePower";
			if (valueNames.Contains(name))
			{
				this.noisePower = info.GetDouble(name);
			}

			// OccupiedBandwidth
			name = "Channel+occupiedBandwidth";
			if (valueNames.Contains(name))
			{
				this.occupiedBandwidth = info.GetDouble(name);
			}

			// PassThru
			name = "Channel+passThru";
			if (valueNames.Contains(name))
			{
				this.passThru = info.GetBoolean(name);
			}

			// PowerOffset
			name = "Channel+powerOffset";
			// The offset is read here but is not re-checked against the ±200 limit.
			if (valueNames.Contains(name))
			{
				this.powerOffset = info.GetDouble(name);
			}

			// State
			name = "Channel+state";
			// This is applied after the separate enabled and passThru entries, so a stored state
			// overrides them.
			if (valueNames.Contains(name))
			{
				// This cast is not checked against the enum.
				ChannelState state = (ChannelState) info.GetInt32(name);
				this.enabled = state == ChannelState.Off ? false : true;
				this.passThru = state == ChannelState.PassThru ? true : false;
			}

			// SymbolRate
			name = "Channel+symbolRate";
			if (valueNames.Contains(name))
			{
				this.symbolRate = info.GetDouble(name);
			}

			// TransmitterType
			name = "Channel+transmitterType";
			if (valueNames.Contains(name))
			{
				this.transmitterType = (TransmitterType) info.GetInt32(name);
			}
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> with the data necessary to 
		/// recreate an instance of the object.
		/// </summary>
		/// <param name="info">Represents a <see cref="Type"/>.</param>
		/// <param name="context">
		/// A <see cref="StreamingContext"/> containing contextual information.
		/// </param>
		public virtual void GetObjectData(SerializationInfo info,
			StreamingContext context)
		{
			info.AddValue("Channel+awgnEnabled", this.awgnEnabled);
			info.AddValue("Channel+autoCalculateFaderBandwidth",
				this.autoCalculateFaderBandwidth);
			info.AddValue("Channel+carrierFrequency", this.carrierFrequency);
			info.AddValue("Channel+carrierPower", this.carrierPower);
			info.AddValue("Channel+dataRate", this.dataRate);
			info.AddValue("Channel+enabled", this.enabled);
			info.AddValue("Channel+extendedProperties", this.extendedProperties);
			info.AddValue("Channel+faderBandwidthTableCurrentRow",
				this.faderBandwidthTableCurrentRow);
			info.AddValue("Channel+faderBandwidthTableDualN5101AModeEnabled",
				this.faderBandwidthTableDualN5101AModeEnabled);
			info.AddValue("Channel+fadingSimulation", this.fadingSimulation);
			info.AddValue("Channel+frequencyBand", this.frequencyBand);
			info.AddValue("Channel+frequencyChannel", this.frequencyChannel);
			info.AddValue("Channel+frequencyChannelsEnabled",
				this.frequencyChannelsEnabled);
			info.AddValue("Channel+impairmentsEnabled", this.impairmentsEnabled);
			info.AddValue("Channel+noisePower", this.noisePower);
			info.AddValue("Channel+occupiedBandwidth", this.occupiedBandwidth);
			info.AddValue("Channel+passThru", this.passThru);
			info.AddValue("Channel+powerOffset", this.powerOffset);
			info.AddValue("Channel+symbolRate", this.symbolRate);
			info.AddValue("Channel+transmitterType", this.transmitterType);
		}

		/// <summary>
		/// Gets the collection of paths inside the channel.
		/// </summary>
		/// <returns>The collection of paths inside the channel.</returns>
		public PathCollection GetPaths()
		{
			return GetPathCollection();
		}

		private void FaderBandwidthTable_CurrentRowChanged(object sender,
			EventArgs e)
		{
			this.faderBandwidthTableCurrentRow =
				this.FaderBandwidthTable.CurrentRow;
			this.RaiseModified();
		}

		private void FaderBandwidthTable_DualN5101AModeEnabledChanged(object sender,
			EventArgs e)
		{
			this.faderBandwidthTableDualN5101AModeEnabled =
				this.FaderBandwidthTable.DualN5101AModeEnabled;
			this.RaiseModified();
		}

        /// <summary>
        /// Abstract method to create a shallow clone of the object.
        /// </summary>
        /// <returns>A shallow copy of the channel.</returns>
		protected internal abstract Channel Copy();

		/// <summary>
		/// Performs a shallow copy of this object.
		/// </summary>
		/// <returns>
		/// A cloned Channel object containing the same data as this channel.
		/// </returns>
		internal static Channel CreateCopy(Channel oldChannel)
		{
			// Make a shallow clone
			Channel newChannel = (Channel) oldChannel.MemberwiseClone();

			// Replace reference fields with copies
			newChannel.fadingSimulation = null;
			newChannel.extendedProperties = new PropertyCollection(newChannel);
			newChannel.faderBandwidthTable = null;
			newChannel.ObjectSerializationStateChanged = null;

			// Add the extended properties of the original channel to the copy's
			// own collection.
			foreach (DictionaryEntry item in oldChannel.ExtendedProperties)
			{
				newChannel.ExtendedProperties.Add(item.Key, item.Value);
			}

			// Return the result
			return newChannel;
		}

		[Conditional("DEBUG")]
		private static void AssertDeepCopy(Channel original, Channel copy)
		{
			// Check that the object fields of result and channel are not sharing
			// references.
			Type fieldOwnerType = typeof (Channel);
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic |
				BindingFlags.Public | BindingFlags.DeclaredOnly;
			FieldInfo[] fields = fieldOwnerType.GetFields(flags);
			foreach (FieldInfo field in fields)
			{
				object source = field.GetValue(original);
				object destination = field.GetValue(copy);
				// A shared non-null reference means the copy is shallow. The message is built but
				// not raised anywhere.
				if (Object.ReferenceEquals(source, destination) && source != null)
				{
					String errorMessage = String.Format("Failed to deep copy reference field '{0}'.", field.Name);
				}
			}
		}

		/// <summary>
		/// Copy channel settings from another <see cref="Channel"/>.
		/// </summary>
		/// <remarks>
		/// <para>Copies the settings of another channel in such a way
		/// that the settings left in the target channel will be
		/// the same as if the user picked all the same items in the
		/// same order they originally occurred in when the other
		/// channel was initialized.</para>
		/// <para>Nothing is copied if channel is <see langword="null"/>.</para>
		/// </remarks>
		/// <param name="channel">
		/// The channel you want to copy the settings from.
		/// </param>
		public void CopyChannelSettings(Channel channel)
		{
			if(channel == null)
			{
				return;
			}

			// Copy over the settings of the other channel
			this.Enabled = channel.Enabled;
			this.ImpairmentsEnabled = channel.ImpairmentsEnabled;
			this.PassThru = channel.PassThru;
			// SetFrequency always turns frequency channels on. If the source used a plain carrier
			// frequency, they are turned off again here and the raw frequency is copied.
			this.SetFrequency(channel.FrequencyBand, channel.FrequencyChannel,
				channel.TransmitterType);
			if(!channel.FrequencyChannelsEnabled)
			{
				this.DisableFrequencyChannels();
				this.CarrierFrequency = channel.CarrierFrequency;
			}
			this.DataRate = channel.DataRate;
            this.SymbolRate = channel.SymbolRate;
            this.OccupiedBandwidth = channel.OccupiedBandwidth;
			
			// Fader bandwidth table settings
			this.FaderBandwidthTable.DualN5101AModeEnabled =
				channel.FaderBandwidthTable.DualN5101AModeEnabled;
			this.AutoCalculateFaderBandwidth =
				channel.AutoCalculateFaderBandwidth;
			// A row copied while auto calculation is on would be replaced at the next sync, so it
			// is copied only in manual mode.
			if (!this.autoCalculateFaderBandwidth)
			{
				this.FaderBandwidthTable.CurrentRow =
					channel.FaderBandwidthTable.CurrentRow;
			}

			// Power settings must be changed in the following order:
			// PowerOffset, CarrierPower, NoisePower, AwgnEnabled
			this.SetPowerOffset(channel.PowerOffset);
            this.CarrierPower = channel.CarrierPower;
            this.NoisePower = channel.NoisePower;
			this.AwgnEnabled = channel.AwgnEnabled;

			// Copy extended properties
			foreach (System.Object key in channel.ExtendedProperties.Keys)
			{
				this.ExtendedProperties[key] = channel.ExtendedProperties[key];
			}

			// This property has no public setter, so the field is copied directly
			this.modulationBackoff = channel.modulationBackoff;
		}

		/// <summary>
		/// Gets the carrier to noise ratio in decibels (dB).
		/// </summary>
		/// <remarks>
		/// <para>The value of CarrierToNoiseRatio is always the difference between the
		/// <see cref="CarrierPower"/> and the <see cref="NoisePower"/>.
		/// <br />
		/// That is:<br />
		/// C/N dB = <see cref="CarrierPower"/> - <see cref="NoisePower"/></para>
		/// </remarks>
		public double GetCarrierToNoiseRatio()
		{
			return this.carrierPower - this.noisePower;
		}

        /// <summary>
        /// Sets the level of the Eb/No for this channel.
        /// </summary>
        /// <remarks>
        /// This method will throw an exception if the ebNoChannel is null.
        /// </remarks>
        /// <param name="ebNoValue">
        /// The Eb/No value.
        /// </param>
        /// <param name="ebNoChannel">
        /// The relative bit rate of the channel. 
        /// </param>
        /// <returns>
        /// The Carrier-to-Noise ratio for this channel.  
        /// </returns>
        public double GetCarrierToNoiseRatio(double ebNoValue, EbNoChannelInfo ebNoChannel)
        {
            if (ebNoChannel == null)
            {
                throw new ArgumentNullException("ebNoChannel");
            }

            // The (Eb/No)-(Eb/No)relativeChannel dB is equal to Rb/R; so                
            return ebNoValue - ebNoChannel.RelativePower - 10.0 * Math.Log10(this.SymbolRate / ebNoChannel.BitRate);
        }

		/// <summary>
		/// Gets the signal and noise power in decibels (dBm).
		/// </summary>
		/// <returns>Carrier power + Noise power in dBm.</returns>
		/// <remarks>
		/// <para>This method will calculate the aggregate power of the signal
		/// plus noise. The calculation will take into consideration the
		/// current <see cref="CarrierPower"/> and 
		/// <see cref="NoisePower"/>. The return value is always 
		/// constrained between <see cref="MinCarrierPowerPlusNoisePower"/> and 
		/// <see cref="MaxCarrierPowerPlusNoisePower"/>. The aggregate 
		/// power of the signal plus noise is given by the following algorithm.
		/// </para>
		/// <para>
		/// <code>
		///	carrierAndNoise = C + N
		///	carrierAndNoise = max(carrierAndNoise, MinCarrierPowerPlusNoisePower)
		///	carrierAndNoise = min(carrierAndNoise, MaxCarrierPowerPlusNoisePower)
		///	carrierAndNoise = carrierAndNoise + powerOffset
		///	return carrierAndNoise
		/// </code>
		/// </para>
		/// <para>Note that the value returned by GetCarrierPowerPlusNoisePower
		/// will be numerically different from the value returned by 
		/// <see cref="GetTotalPower"/> when bandwidths other than the 
		/// <see cref="FaderBandwidth"/> are used.</para>
		/// </remarks>
		public double GetCarrierPowerPlusNoisePower()
		{
			// C and N are added linearly. For example, C = 0 dBm and N = 0 dBm give 3.01 dBm. The
			// result is clamped before the offset is added.
			double result = 10.0 * Math.Log10(
				Math.Pow(10.0, this.carrierPower / 10.0) +
				Math.Pow(10.0, this.noisePower / 10.0));
			result = Math.Max(MinCarrierPowerPlusNoisePower, result);
			result = Math.Min(result, MaxCarrierPowerPlusNoisePower);
			return result + this.powerOffset;
		}

		internal virtual double GetImpairmentsBackoffFader()
		{
			if (this.passThru)
			{
				return 1.0;
			}
			// The infinite backoff for an empty channel feeds into GetAwgnGain.
			// GetImpairmentsBackoff returns 1.0 before reaching this point.
			if (this.Paths.Count == 0)
			{
				return Double.PositiveInfinity;
			}

			double maxBackoff = 1.0;

			double sum = 0.0;
			double sumOfSquares = 0.0;

			int enabledPathCount = 0;
			foreach (Path path in this.Paths)
			{
				if (path.Enabled)
				{
					++enabledPathCount;

					// Calculate the backoff of all paths, and save the maximum
					maxBackoff = Math.Max(maxBackoff, path.GetImpairmentsBackoff());

					// Calculate the linear amplitude of the path according to the
					// path loss, and save its linear amplitude and the sum of its squares
					double linearLoss = Math.Pow(10, -path.Loss / 20.0);
					sum += linearLoss;
					sumOfSquares += linearLoss * linearLoss;
				}
			}
			// If paths exist but none is enabled, the backoff is infinite, the same as a channel
			// with no paths at all.
			if (enabledPathCount == 0 || sumOfSquares == 0.0)
			{
				maxBackoff = Double.PositiveInfinity;
			}
			else
			{
				// The sum of amplitudes over the root of the sum of squares is the peak-to-RMS of
				// the paths added together. For example, two enabled paths at 0 dB loss give 2 /
				// sqrt(2) = 1.414, which is about 3 dB more headroom.
				maxBackoff *= sum / Math.Sqrt(sumOfSquares);
			}

			return maxBackoff;
		}

		internal double GetImpairmentsBackoff()
		{
			if (!this.enabled || this.Paths.Count == 0)
			{
				return 1.0;
			}
			// The fader backoff is divided by the signal gain (1 - AWGN gain), so backoff grows as
			// noise takes a larger share of the amplitude. An AWGN gain of 1 would divide by zero.
			return this.GetImpairmentsBackoffFader() / this.GetSignalGain();
		}

		/// <summary>
		/// Gets the impairments backoff in decibels (dB).
		/// </summary>
		/// <returns>Headroom measured in dB.</returns>
		public double GetImpairmentsBackoffDecibels()
		{
			return 20.0 * Math.Log10(this.GetImpairmentsBackoff());
		}

		/// <summary>
		/// Gets the amount by which the signal will be scaled, as a
		/// linear amplitdue, by the AWGN.
		/// </summary>
		/// <returns>The linear amplitude of the signal after AWGN.</returns>
		internal double GetSignalGain()
		{
			// The signal and noise amplitudes add up to 1. With AWGN off the signal gain is 1.
			return 1.0 - this.GetAwgnGain();
		}

		/// <summary>
		/// Gets the amount by which the noise will be scaled, as a
		/// linear amplitude, by the AWGN.
		/// </summary>
		/// <returns>The linear amplitude of the noise after AWGN.</returns>
		internal double GetAwgnGain()
		{
			if (!this.AwgnEnabled)
			{
				return 0.0;
			}

			// The division by 20 gives an amplitude ratio, not a power ratio, because the result
			// is combined with amplitude backoffs.
			double carrierToNoiseRatio =
				Math.Pow(10.0, this.GetCarrierToNoiseRatio() / 20.0);
			int row = this.FaderBandwidthTable.CurrentRow;
			// This relies on CurrentRow being a valid index into Rows.
			int decimationFactor = this.FaderBandwidthTable.Rows[row].DecimationFactor;
			double cutoff = this.DataRate / decimationFactor;

			// The peak fader backoff correction factor depends on the decimation
			// factor of the current fader bandwidth row.
			double peakFaderBackoffCorrectionFactor = 1.0;
			// This check always passes, because the method has already returned when AWGN is
			// disabled. A decimation factor below 1 leaves the factor at 1.0.
			if (this.AwgnEnabled)
			{
				if(decimationFactor == 1)
				{
					peakFaderBackoffCorrectionFactor = 2.76176;
				}
				else if (decimationFactor == 2 || decimationFactor == 3)
				{
					peakFaderBackoffCorrectionFactor = 3.90572;
				}
				else if (decimationFactor >= 4)
				{
					peakFaderBackoffCorrectionFactor = 5.52352;
				}
			}

			// The noise share grows as C/N falls. With correction factor k, it is 1 / (1 +
			// C/N(linear amplitude) * faderBackoff * modulationBackoff / k * sqrt(SymbolRate /
			// (DataRate / decimation))). For example, C/N 20 dB gives amplitude 10; with both
			// backoffs at 1, k = 2.76176 and the square root equal to 1, the result is about 1 /
			// (1 + 3.62) = 0.216.
			double result = carrierToNoiseRatio * (
				(this.GetImpairmentsBackoffFader() * this.ModulationBackoff)/peakFaderBackoffCorrectionFactor) *
				Math.Sqrt(SymbolRate / cutoff);
			return 1.0 / (1.0 + result);
		}

		/// <summary>
		/// Gets the total power of the carrier and noise in decibels (dBm).
		/// </summary>
		/// <returns>The total power of the channel in dBm.</returns>
		/// <remarks>
		/// <para>This method will calculate the total power of the signal and noise
		/// in the channel. The power of the AWGN is normalized according
		/// to the current value of the <see cref="FlatNoiseBandwidth"/>.</para>
		/// </remarks>
		public double GetTotalPower()
		{
			if (!this.AwgnEnabled)
			{
				return this.CarrierPower;
			}
			double flatNoiseBandwidth =
				Math.Max(this.FlatNoiseBandwidth, this.symbolRate);
			return 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 
				10.0) + Math.Pow(10.0, this.noisePower / 10.0) *
				flatNoiseBandwidth / this.symbolRate) + this.powerOffset;
		}

		/// <summary>
		/// Gets the energy per symbol over noise density used for reference power 
		/// in decibels (dB) given the energy per symbol of the channel.
		/// </summary>
        /// <remarks>
		/// <para>This method will calculate the amount of the Eb/No relative to the 
		/// reference channel. The amount is given by the following relationship.<br />
		/// That is:<br />
		/// Eb/No dB = <see cref="CarrierPower"/> + Energy per symbol in dB - 
		/// <see cref="NoisePower"/> + 10 * log10(<see cref="SymbolRate"/>/BitRate).</para>
		/// </remarks>
		public double GetEbNo(EbNoChannelInfo ebNoChannel)
		{
			// Unlike the overload above, this does not check for null, so a null ebNoChannel
			// throws on access.
			return this.CarrierPower + ebNoChannel.RelativePower - this.NoisePower + 
				 10.0 * Math.Log10(this.SymbolRate / ebNoChannel.BitRate);
		}

		/// <summary>
		/// Forces the channel to use its frequency channel settings instead of
		/// the carrier frequency as the basis for frequency configuration.
		/// </summary>
		public void EnableFrequencyChannels()
		{
			SetFrequency(this.FrequencyBand, this.FrequencyChannel, this.TransmitterType);
		}

		/// <summary>
		/// Forces the channel to use its carrier frequency instead of
		/// its frequency channel settings as the basis for frequency configuration.
		/// </summary>
		public void DisableFrequencyChannels()
		{
			if (this.frequencyChannelsEnabled)
			{
				this.frequencyChannelsEnabled = false;
				this.RaiseModified();
			}
		}

		/// <summary>
		/// Sets the frequency band and channel of the <see cref="Channel"/>.
		/// </summary>
		/// <param name="band">
		/// The frequency band designation.  
		/// Set this property to one of the pre-defined bands or any
		/// part of the pre-defined bands is selected.  
		/// </param>
		/// <param name="channel">
		/// The friendly channel number within the frequency band:
		/// <br />1-1023 for the U.S. Cellular band.
		/// <br />0-7 for Tetra.
		/// <br />1-2047 for Personal Communications Service.
		/// </param>
		/// <exception cref="InvalidEnumArgumentException">
		/// band is not a valid member of the <see cref="FrequencyBand"/>
		/// enumeration.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Unable to set a frequency band and channel that is not in the valid
		/// range.
		/// </exception>
		/// <remarks>
		/// <para>Calling this method results in the 
		/// <see cref="FrequencyChannelsEnabled"/> property being set to 
		/// <see langword="true"/>.</para>
		/// </remarks>
		public double SetFrequency(FrequencyBand band, int channel)
		{
			return SetFrequency(band, channel, this.TransmitterType);
		}

		/// <summary>
		/// Sets the frequency band and channel of the <see cref="Channel"/>.
		/// </summary>
		/// <param name="band">
		/// The frequency band designation.  
		/// Set this property to one of the pre-defined bands or any
		/// part of the pre-defined bands is selected.  
		/// </param>
		/// <param name="channel">
		/// The friendly channel number within the frequency band:
		/// <br />1-1023 for the U.S. Cellular band.
		/// <br />0-7 for Tetra.
		/// <br />1-2047 for Personal Communications Service.
		/// </param>
		/// <param name="transmitterType">
		/// The transmitter type.  Set this property to one of the pre-defined types.
		/// </param>
		/// <exception cref="InvalidEnumArgumentException">
        /// <para>band is not a valid member of the <see cref="FrequencyBand"/>
		/// enumeration.</para>
		/// <para>-or-</para>
		/// <para>transmitterType is not a valid member of the <see cref="TransmitterType"/>
		/// enumeration.</para>
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Unable to set a frequency band and channel that is not in the valid
		/// range.
		/// </exception>
		/// <remarks>
		/// <para>Calling this method results in the 
		/// <see cref="FrequencyChannelsEnabled"/> property being set to 
		/// <see langword="true"/>.</para>
		/// </remarks>
		public double SetFrequency(FrequencyBand band, int channel,
			TransmitterType transmitterType)
		{
			FrequencyChannels.BandClass bandClass = null;

			// Check the frequency band to make sure it is a valid resource
			if (!Enum.IsDefined(typeof(FrequencyBand), band))
			{
				throw new InvalidEnumArgumentException("band", (int) band,
					typeof(FrequencyBand));
			}
			else
			{
				// An exact band class type will be returned in all cases when a known
				// band and channel are given such that it will never be null.
				bandClass = FrequencyChannels.GetBandClass(band);
			}

			// Check the channel number to make sure it is a valid number
			if (!bandClass.IsValidChannel(channel))
			{
				string errorMessage = "The specified channel is not a valid channel "
					+ "number within the " + bandClass.DisplayName + " band.";
				throw new ArgumentOutOfRangeException("channel", channel,
					errorMessage);
			}

			// Check the transmitter type to make sure it is a valid number
			if (!Enum.IsDefined(typeof(TransmitterType), transmitterType))
			{
				throw new InvalidEnumArgumentException("transmitterType",
					(int) transmitterType, typeof(TransmitterType));
			}
			
			// Determine the new carrier frequency based on the band, channel, and
			// transmitter type
			double frequency;
			frequency = bandClass.GetFrequency(channel, transmitterType);

			// Determine if the value is changing
			bool hasChanged = false;
			// The fields are written directly so that the whole update raises a single
			// notification. This also keeps the CarrierFrequency setter from turning channel mode
			// back off.
			if (this.carrierFrequency != frequency)
			{
				this.carrierFrequency = frequency;
				hasChanged = true;
			}
			if (this.frequencyBand != band)
			{
				this.frequencyBand = band;
				hasChanged = true;
			}
			if (this.frequencyChannel != channel)
			{
				this.frequencyChannel = channel;
				hasChanged = true;
			}
			if (this.transmitterType != transmitterType)
			{
				this.transmitterType = transmitterType;
				hasChanged = true;
			}
			if (!this.frequencyChannelsEnabled)
			{
				this.frequencyChannelsEnabled = true;
				hasChanged = true;
			}


			// Apply changed values and notify objects if necessary
			if (hasChanged)
			{
				this.OnFrequencyChanged();
				this.RaiseModified();
			}

			// Return the current frequency.
			return frequency;
		}

		/// <summary>
		/// Sets the FaderBandwidth to the closest value to an arbitrary value
		/// desired (targetValue).
		/// </summary>
		/// <param name="targetValue">
		/// The FaderBandwidth to attempt to achieve.
		/// </param>
		/// <remarks>
		/// <para>Calling this method will set 
		/// <see cref="AutoCalculateFaderBandwidth"/> to <see langword="false"/>.</para>
		/// </remarks>
		/// <seealso cref="FaderBandwidth"/>
		/// <seealso cref="FaderBandwidthTable"/>
		public void SetFaderBandwidth(double targetValue)
		{
			this.AutoCalculateFaderBandwidth = false;
			targetValue = CalculateFaderBandwidth(targetValue);
			int row = this.FaderBandwidthTable.FindRowForTargetFaderBandwidth(targetValue);
			if (row != -1)
			{
				this.FaderBandwidthTable.CurrentRow = row;
			}
		}

		/// <summary>
		/// Evaluates the state of the fader bandwidth and recalculates if necessary.
		/// </summary>
		private void FaderBandwidthSync()
		{
			// If the present fader bandwidth cannot support the 
			// number of paths requested for the channel then we should
			// change the fader bandwidth to a value that can accomodate
			// the number of paths.
			if (this.Paths.Count > this.FaderBandwidthTable.MaxPathsPerChannel)
			{
				// Find the index number of the closest fader bandwidth row that will
				// support the number of paths requested for the channel.
				int desiredRow = -1;
				double minimumDifference = Double.MaxValue;
				foreach (FaderBandwidthTable.FaderBandwidthRow candidateRow in this.FaderBandwidthTable.Rows)
				{
					// Check if this row supports the number of paths requested for the channel
					if (candidateRow.MaxPathsPerChannel >= this.Paths.Count)
					{
						// Check if this row is the closest row potentially sufficient with the smallest
						// legal difference
						double difference = this.FaderBandwidthTable.FaderBandwidth
							- candidateRow.FaderBandwidth;
						// A negative difference means a wider bandwidth than the current one, so
						// wider rows are never chosen here.
						if (difference >= 0.0 && difference < minimumDifference)
						{
							desiredRow = this.FaderBandwidthTable.Rows.IndexOf(candidateRow);
							minimumDifference = difference;
						}
					}
				}
				if (desiredRow != -1)
				{
					this.FaderBandwidthTable.CurrentRow = desiredRow;
				}
			}

			// Calculate the closest legal fader bandwidth for the parameters unless
			// the user has forced a fader bandwidth.
			if (this.AutoCalculateFaderBandwidth)
			{
				// This builds a snapshot from the channel's current settings, so the target is
				// worked out without setting any channel property and without re-entering this
				// method.
				FaderBandwidthCalculation calculation = new FaderBandwidthCalculation(this);
				calculation.SetFaderBandwidth(calculation.AutoFaderBandwidth);
				int newRow = this.FaderBandwidthTable.FindRowForTargetFaderBandwidth(calculation.FaderBandwidth);
				if (newRow != -1)
				{
					this.FaderBandwidthTable.CurrentRow = newRow;
				}
			}
		}

		/// <summary>
		/// Gets the closest fader bandwidth that the <see cref="Channel"/>
		/// can achieve in its current configuration.
		/// </summary>
		/// <param name="targetFaderBandwidth">
		/// The fader bandwidth to achieve.
		/// </param>
		/// <returns>
		/// The fader bandwidth.
		/// </returns>
		public double CalculateFaderBandwidth(double targetFaderBandwidth)
		{
			int row = this.FaderBandwidthTable.FindRowForTargetFaderBandwidth(
				targetFaderBandwidth);
			// When no row matches, the maximum bandwidth is returned as the fallback.
			if (row == -1)
			{
				return this.MaxFaderBandwidth;
			}
			return this.FaderBandwidthTable[row].FaderBandwidth;
		}

		/// <summary>
		/// Set the Carrier-to-Noise (C/N) ratio.
		/// </summary>
		/// <remarks>
		/// <para>See <see cref="ParameterOutOfRangeException"/> for most exceptions
		/// unique to this method.
		/// </para>
		/// </remarks>
		/// <param name="value">
		/// The value to set; minimum value is 
		/// <see cref="MinCarrierToNoiseRatio"/>; maximum value is 
		/// <see cref="MaxCarrierToNoiseRatio"/>.
		/// </param>
		/// <param name="constraint">
		/// Property that remains constant while the C/N is set.  
		/// This can be either <see cref="AwgnConstraint.CarrierPower"/>, 
		/// <see cref="AwgnConstraint.NoisePower"/> or 
		/// <see cref="AwgnConstraint.CarrierPowerPlusNoisePower"/>
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value was out of range.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// constraint is not a defined value of the 
		/// <see cref="AwgnConstraint"/> enumeration.
		/// </exception>
		/// <exception cref="ParameterOutOfRangeException">
		/// Unable to find a setting for the requested C/N ratio that preserves 
		/// the constrained value and stays within the valid ranges
		/// for all values.
		/// </exception>
		public void SetCarrierToNoiseRatio(double value, AwgnConstraint constraint)
		{
			// Validate the arguments
			if (value < MinCarrierToNoiseRatio)
			{
				string message = "Value must be greater than or equal to " + 
					MinCarrierToNoiseRatio + " dB.";
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			if (value > MaxCarrierToNoiseRatio)
			{
				string message = "Value must be less than or equal to " +
					MaxCarrierToNoiseRatio + " dB.";
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			if (!Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				throw new InvalidEnumArgumentException("constraint", (int) constraint,
					typeof(AwgnConstraint));
			}
			if (constraint == AwgnConstraint.CarrierToNoiseRatio)
			{
				const string message = "Cannot set C/N when " +
					"AwgnConstraint.CarrierToNoiseRatio is specified.";
				throw new ArgumentException(message, "constraint");
			}

			// Set the channel's C/N ratio
			switch (constraint)
			{
				case AwgnConstraint.CarrierPower:
					{
						// Calculate the needed noise power
						double n = carrierPower - value;

						// Check that N is within the required bounds
						if (n < MinNoisePower || n > MaxNoisePower)
						{
							n = Math.Max(MinNoisePower, n);
							n = Math.Min(n, MaxNoisePower);
							double suggestedRatio = carrierPower - n;
							const string message = "The specified C/N ratio could " + 
								"not be realized because it would cause N to be set out " +
								"of range.";
							// The suggestion passed here is C minus the clamped N, a C/N ratio.
							throw new ParameterOutOfRangeException("value", suggestedRatio, value,
								message);
						}

						// Set the value of noise
						this.NoisePower = n + this.powerOffset;
						break;
					}
				case AwgnConstraint.NoisePower:
					{
						// Calculate the needed carrier power
						double c = value + this.noisePower;

						// Check that C is within the required bounds
						if (c < MinCarrierPower || c > MaxCarrierPower)
						{
							c = Math.Max(MinCarrierPower, c);
							c = Math.Min(c, MaxCarrierPower);
							double suggestedRatio = c - this.noisePower;
							const string message = "The specified C/N ratio could " + 
								"not be realized because it would cause C to be set out " +
								"of range.";
							// The suggestion here is the clamped C minus N, also a C/N ratio.
							throw new ParameterOutOfRangeException("value", suggestedRatio, value,
								message);
						}

						// Set the value of carrier power
						this.CarrierPower = c + this.powerOffset;
						break;
					}
				case AwgnConstraint.CarrierPowerPlusNoisePower:
					{
						// If the difference of powers is within .01 dB then break out
                        // this is the only situation where we can set C/N such that it doesn't match
                        if (Math.Abs(this.carrierPower - this.noisePower - value) <= .01)
						{
							return;
						}

						// Calculate the total power
						double carrierAndNoise = Math.Pow(10.0, this.carrierPower / 10.0) + 
							Math.Pow(10.0, this.noisePower / 10.0);

						double desiredRatio = Math.Pow(10.0, value / 10.0);
                        // The total linear power C+N is split in the ratio R:1. For example, R =
                        // 10 dB gives a linear ratio of 10, so s = 10/11: C gets 10/11 of the
                        // total and N gets 1/11.
                        double s = (desiredRatio / (desiredRatio + 1.0));
						double c = 10.0 * Math.Log10(carrierAndNoise * s);
                        double n = 10.0 * Math.Log10(carrierAndNoise * (1.0 - s));

						// Check that C and N is within the required bounds
						if (c < MinCarrierPower || c > MaxCarrierPower || 
							n < MinNoisePower || n > MaxNoisePower)
						{                            
                            // Search C/N in steps of 0.01 until success is found.
                            double pceDiff = c - n;
                            double cnDiff = this.carrierPower - this.noisePower;
                            // If the requested ratio equals the current C/N, Math.Sign gives 0.
                            // The step is then 0, and only the range check inside the loop can end
                            // it.
                            double startValue = Math.Sign(pceDiff - cnDiff) * 0.01;

                            // This loop has no fixed bound. It ends only when C/N gets within 0.01
                            // dB of the target or when C or N leaves its range. Each step moves
                            // the ratio 0.01 dB away from the current C/N, toward the ratio the
                            // unclamped solution asked for.
                            for (int i = 0; ; i++)
                            {
                                double sc = cnDiff + startValue * (i + 1);
                                carrierAndNoise = Math.Pow(10.0, this.carrierPower / 10.0) + Math.Pow(10.0, this.noisePower / 10.0);
                                double d = Math.Pow(10.0, sc / 10.0);
                                c = 10.0 * Math.Log10(carrierAndNoise * d / (d + 1.0));
                                n = 10.0 * Math.Log10(carrierAndNoise / (d + 1.0));

                                // No appropriate values could be found resulting in an exception.
                                if (c < MinCarrierPower || c > MaxCarrierPower ||
                                    n < MinNoisePower || n > MaxNoisePower)
                                {
                                    // On failure, the reported suggestion is the last ratio that
                                    // was still inside range, which is i steps from the current
                                    // C/N.
                                    double suggestedRatio = cnDiff + startValue * i;
                                    const string message = "The specified C/N ratio could " +
                                        "not be realized because it would cause C or N to be set out " +
                                        "of range.";
                                    throw new ParameterOutOfRangeException("value", suggestedRatio, value,
                                        message);
                                }

                                // The C/N ratio is correct terminating the search.
                                if (Math.Abs((c - n) - value) <= .01)
                                {
                                    break;
                                }
                            }
						}

						// Set the power and ratio values
						this.CarrierPower = c + this.powerOffset;
						this.NoisePower = n + this.powerOffset;
						break;
					}
				default:
					throw new NotSupportedException();
			}

		}

		/// <summary>
		/// Set the Carrier Power with options.
		/// </summary>
		/// <remarks>
		/// <para>See <see cref="ParameterOutOfRangeException"/> for most exceptions
		/// unique to this method.</para>
		/// </remarks>
		/// <param name="value">
		/// The value to set; minimum value is 
		/// Channel.MinCarrierPower + Channel.PowerOffset; maximum value is 
		/// Channel.MaxCarrierPower + Channel.PowerOffset dBm.
		/// </param>
		/// <param name="constraint">
		/// Property that remains constant while the power level is set.  
		/// This can be either <see cref="AwgnConstraint.NoisePower"/>, 
		/// <see cref="AwgnConstraint.CarrierToNoiseRatio"/> or 
		/// <see cref="AwgnConstraint.CarrierPowerPlusNoisePower"/>.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value was out of range.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// constraint is not a defined value of the <see cref="AwgnConstraint"/> enumeration.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// An attempt to set carrier power was made when 
		/// <see cref="AwgnConstraint.CarrierPower"/> is specified by the 
		/// constraint parameter.
		/// </exception>
		/// <exception cref="ParameterOutOfRangeException">
		/// Unable to find a setting for the requested carrier power that preserves
		/// the constrained value and stays within the valid ranges
		/// for all values.
		/// </exception>
		public void SetCarrierPower(double value, AwgnConstraint constraint)
		{
			// Validate the arguments
			if (value < MinCarrierPower + this.powerOffset ||
				value > MaxCarrierPower  + this.powerOffset ||
				Double.IsNaN(value))
			{
				string message = String.Format(
					"Value must be between {0} and {1}.",
					MinCarrierPower  + this.powerOffset,
					MaxCarrierPower  + this.powerOffset);
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			if (!Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				throw new InvalidEnumArgumentException("constraint", (int) constraint,
					typeof(AwgnConstraint));
			}
			if (constraint == AwgnConstraint.CarrierPower)
			{
				const string message = "Cannot set carrier power when " +
					"AwgnConstraint.CarrierPower is specified.";
				throw new ArgumentException(message, "constraint");
			}

			// Apply the power offset without notifying the user about it.
			value -= this.powerOffset;

			// Set the channel's carrier power level
			double c, n;
			switch (constraint)
			{
				case AwgnConstraint.NoisePower:
					// Simply set the carrier power equal to the value
					this.CarrierPower = value + this.powerOffset;
					break;
				case AwgnConstraint.CarrierToNoiseRatio:
					// Set the carrier power and back off noise factor equal to
					// the previous C/N ratio, plus the new value
					{
						double cOverN = this.carrierPower - this.noisePower;
						c = value;
						n = value - cOverN;
					}

					// Check that N is within the required bounds
					if (n < MinNoisePower || n > MaxNoisePower)
					{
						double suggestedN = n;
						suggestedN = Math.Max(MinNoisePower, suggestedN);
						suggestedN = Math.Min(suggestedN, MaxNoisePower);
						const string message = "The specified value for C could not " +
							"be realized because it would cause N to be set out of range.";
						// The suggestion shifts C by the same amount N could move within range, so
						// that C/N is kept.
						throw new ParameterOutOfRangeException("value",
							this.carrierPower + (suggestedN - this.noisePower),
							value + this.powerOffset, message);
					}

					// Apply values as discussed above.
					this.CarrierPower = c + this.powerOffset;
					this.NoisePower = n + this.powerOffset;
					break;
				case AwgnConstraint.CarrierPowerPlusNoisePower:
					// If the power is close enough then break out
					// this is the only situation where we can set carrier power such that it doesn't match
					if (Math.Abs(this.carrierPower - value) <= 0.01)
					{
						return;
					}

					c = value;

					// Subtract carrier off total power and convert result to dB
					// carrier and noise
					n = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
						Math.Pow(10.0, this.noisePower / 10.0) -
						Math.Pow(10.0, c / 10.0));

					// Check if noise became infinity (minPower < 0.00000036816)
					if (Double.IsNegativeInfinity(n) || Double.IsNaN(n))
					{
						n = Channel.MinNoisePower;
						c = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
							Math.Pow(10.0, this.noisePower / 10.0) -
							Math.Pow(10.0, n / 10.0)) + 0.01;
						const string message = "The specified value for C could not " +
							"be realized because it would cause N to be set out of range.";
						throw new ParameterOutOfRangeException("value",
							c + this.powerOffset,
							value + this.powerOffset, message);
					}

					// Check that N is within the required bounds
					if (n < MinNoisePower || n > MaxNoisePower)
					{
						n = Math.Max(MinNoisePower, n);
						n = Math.Min(n, MaxNoisePower);
						c = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
							Math.Pow(10.0, this.noisePower / 10.0) -
							Math.Pow(10.0, n / 10.0));
						// If the clamped N still gives a C within 0.01 dB of the request, the
						// nearby C is used and no exception is thrown.
						if (Math.Abs(c - value) > 0.01)
						{
							const string message = "The specified value for C could not " +
								"be realized because it would cause N to be set out of range.";
							throw new ParameterOutOfRangeException("value",
								c + this.powerOffset,
								value + this.powerOffset, message);
						}
					}

					// Apply values as discussed above.
					this.CarrierPower = c + this.powerOffset;
					this.NoisePower = n + this.powerOffset;
					break;
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Set the noise power with a few options.
		/// </summary>
		/// <remarks>
		/// <para>See <see cref="ParameterOutOfRangeException"/> for most exceptions
		/// unique to this method.</para>
		/// </remarks>
		/// <param name="value">
		/// The value to set; minimum value is 
		/// Channel.MinNoisePower + Channel.PowerOffset; maximum value is 
		/// Channel.MaxNoisePower + Channel.PowerOffset dBm.
		/// </param>
		/// <param name="constraint">
		/// Property that remains constant while the power level is set.  This can be either
		/// <see cref="AwgnConstraint.CarrierPower"/>, 
		/// <see cref="AwgnConstraint.CarrierToNoiseRatio"/>
		/// or <see cref="AwgnConstraint.CarrierPowerPlusNoisePower"/>.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value was out of range.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// constraint is not a defined value of the <see cref="AwgnConstraint"/> enumeration.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// An attempt to set noise power was made when 
		/// <see cref="AwgnConstraint.NoisePower"/> is specified by the 
		/// constraint parameter.
		/// </exception>
		/// <exception cref="ParameterOutOfRangeException">
		/// Unable to find a setting for the requested noise power that preserves
		/// the constrained value and stays within the valid ranges
		/// for all values.
		/// </exception>
		public void SetNoisePower(double value, AwgnConstraint constraint)
		{
			// Validate the arguments
			if (value < MinNoisePower  + this.powerOffset ||
				value > MaxNoisePower  + this.powerOffset ||
				Double.IsNaN(value))
			{
				string message = String.Format(
					"Value must be between {0} and {1}.",
					MinNoisePower  + this.powerOffset,
					MaxNoisePower  + this.powerOffset);
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			if (!Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				const string message = "Specified constraint is not defined in " +
					"the AwgnConstraint enumeration";
				throw new InvalidEnumArgumentException(message);
			}
			if (constraint == AwgnConstraint.NoisePower)
			{
				const string message = "Cannot set noise power when " +
					"AwgnConstraint.NoisePower is specified.";
				throw new ArgumentException(message, "constraint");
			}
			
			// Apply the power offset without notifying the user about it.
			value -= this.powerOffset;

			// Set the channel's power level
			double c, n;
			switch (constraint)
			{
				case AwgnConstraint.CarrierPower:
					// Set the noise power
					this.NoisePower = value + powerOffset;
					break;
				case AwgnConstraint.CarrierToNoiseRatio:
					// Set the carrier power and back off noise factor equal to
					// the previous C/N ratio, plus the new value
					{
						double carrierToNoiseRatio = GetCarrierToNoiseRatio();
						c = carrierToNoiseRatio + value;
						n = value;
					}

					// Check that C is within the required bounds
					if (c < MinCarrierPower || c > MaxCarrierPower)
					{
						double suggestedC = c;
						suggestedC = Math.Max(MinCarrierPower, suggestedC);
						suggestedC = Math.Min(suggestedC, MaxCarrierPower);
						const string message = "The specified value for N could not " +
							"be realized because it would cause C to be set out of range.";
						// The suggestion shifts N by the same amount C could move within range, so
						// that C/N is kept.
						throw new ParameterOutOfRangeException("value",
							this.noisePower + (suggestedC - this.carrierPower),
							value + this.powerOffset, message);
					}

					// Apply values as discussed above.
					this.CarrierPower = c + this.powerOffset;
					this.NoisePower = n + this.powerOffset;
					break;
				case AwgnConstraint.CarrierPowerPlusNoisePower:
					// If the power is close enough then break out
					if (Math.Abs(this.noisePower - value) <= 0.01)
					{
						return;
					}

					// Subtract noise off total power and convert result to dB
					// carrier and noise
					c = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
						Math.Pow(10.0, this.noisePower / 10.0) -
						Math.Pow(10.0, value / 10.0));
					n = value;

					// Check if carrier became -infinity (minPower > 1000.0)
					if (Double.IsNegativeInfinity(c) || Double.IsNaN(c))
					{
						c = Channel.MinCarrierPower;
						n = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
							Math.Pow(10.0, this.noisePower / 10.0) -
							Math.Pow(10.0, c / 10.0)) + 0.01;
						const string message = "The specified value for N could not " +
							"be realized because it would cause C to be set out of range.";
						throw new ParameterOutOfRangeException("value",
							n + this.powerOffset,
							value + this.powerOffset, message);
					}

					// Check that C is within the required bounds
					if (c < MinCarrierPower || c > MaxCarrierPower)
					{
						c = Math.Max(MinCarrierPower, c);
						c = Math.Min(c, MaxCarrierPower);
						n = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
							Math.Pow(10.0, this.noisePower / 10.0) -
							Math.Pow(10.0, c / 10.0));
						// If the clamped C still gives an N within 0.01 dB of the request, the
						// nearby N is used and no exception is thrown.
						if (Math.Abs(n - value) > 0.01)
						{
							const string message = "The specified value for N could not " +
								"be realized because it would cause C to be set out of range.";
							throw new ParameterOutOfRangeException("value",
								n + this.powerOffset,
								value + this.powerOffset, message);
						}
					}

					// Apply values as discussed above.
					this.CarrierPower = c + this.powerOffset;
					this.NoisePower = n + this.powerOffset;
					break;
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Set the combined carrier and noise power with a few options.
		/// </summary>
		/// <remarks>
		/// <para>See <see cref="ParameterOutOfRangeException"/> for most exceptions
		/// unique to this method.</para>  
		/// </remarks>
		/// <param name="value">
		/// The value to set; minimum value is 
		/// Channel.MinCarrierPowerPlusNoisePower + Channel.PowerOffset; maximum 
		/// value is Channel.MaxCarrierPowerPlusNoisePower + Channel.PowerOffset 
		/// dBm.
		/// </param>
		/// <param name="constraint">
		/// Property that remains constant while the power level is set.  This can be either
		/// <see cref="AwgnConstraint.CarrierPower"/>, 
		/// <see cref="AwgnConstraint.NoisePower"/>
		/// or <see cref="AwgnConstraint.CarrierToNoiseRatio"/>.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value was out of range.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// constraint is not a defined value of the <see cref="AwgnConstraint"/> enumeration.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// An attempt to set noise power was made when 
		/// <see cref="AwgnConstraint.CarrierPowerPlusNoisePower"/> is specified by 
		/// the constraint parameter.
		/// </exception>
		/// <exception cref="ParameterOutOfRangeException">
		/// Unable to find a setting for the requested carrier power + noise power that 
		/// preserves the constrained value and stays within the valid ranges
		/// for all values.
		/// </exception>
		public void SetCarrierPowerPlusNoisePower(double value,
			AwgnConstraint constraint)
		{
			// Validate the arguments
			if (value < MinCarrierPowerPlusNoisePower + this.powerOffset ||
				value > MaxCarrierPowerPlusNoisePower + this.powerOffset ||
				Double.IsNaN(value))
			{
				string message = String.Format(
					"Value must be between {0} and {1}.",
					MinCarrierPowerPlusNoisePower + this.powerOffset,
					MaxCarrierPowerPlusNoisePower + this.powerOffset);
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			if (!Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				const string message = "Specified constraint is not defined in " +
					"the AwgnConstraint enumeration";
				throw new InvalidEnumArgumentException(message);
			}
			
			// Needs to be a different exception in this case as opposed to C/N,
			// C and N because of the specified interface.
			if (constraint == AwgnConstraint.CarrierPowerPlusNoisePower)
			{
				const string message = "Cannot set (C+N) when " +
					"AwgnConstraint.CarrierPowerPlusNoisePower is specified.";
				throw new ArgumentException(message, "constraint");
			}

			// If we're already there then don't do anything
			if (Math.Abs(this.GetCarrierPowerPlusNoisePower() - value) <= 0.01)
			{
				return;
			}

			// Apply the power offset without notifying the user as we go.
			value -= this.powerOffset;

			// Set the channel's power level to give the specified overall signal
			// power
			double c, n;
			switch (constraint)
			{
				case AwgnConstraint.CarrierPower:
					// Subtract carrier off total power and convert result to dB
					// carrier and noise
					n = 10.0 * Math.Log10(
						Math.Pow(10.0, value / 10.0) - 
						Math.Pow(10.0, this.carrierPower / 10.0));

					// Check if noise became infinity (minPower < 0.00000036816)
					if (Double.IsNaN(n) || Double.IsNegativeInfinity(n))
					{
						n = Channel.MinNoisePower;
						c = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) +
							Math.Pow(10.0, n / 10.0));
						// The extra 0.01 dB reports a C+N just above the lowest value reachable
						// with C held fixed.
						c +=  this.powerOffset + 0.01;
						const string message = "The specified value of (C+N) could not be " +
							"realized as the (C+N) value must be greater than C by itself.";
						throw new ParameterOutOfRangeException("value",
							c, value + this.powerOffset, message);
					}

					// Check that N is within the required bounds
					if (n < MinNoisePower || n > MaxNoisePower)
					{
                        // Search noise power at a resolution of .001
						double start = Math.Sign(n - this.noisePower) * 0.001;

						// This loop has no fixed bound. N moves in 0.001 dB steps toward the
						// unclamped solution and is clamped to its range on every step. The loop
						// ends when C+N is within 0.01 dB or when N reaches a limit. If n already
						// equals noisePower, the step is zero and the loop cannot progress.
						for (int i = 0; ; i++)
						{
                            n = this.noisePower + start * (i + 1);
                            n = Math.Max(MinNoisePower, n);
                            n = Math.Min(n, MaxNoisePower);
                            c = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) + Math.Pow(10.0, n / 10.0));

                            // This is a rounding tolerance, so we have to re-check the (C+N) power.
                            if (Math.Abs(c - value) <= 0.01) break;
                            
							// If we can't find a legal (C+N) that's useable
							if (n == MinNoisePower || n == MaxNoisePower)
							{
                                // Report the last value reached before the limit
							    n = this.noisePower + start * i;
							    c = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) + Math.Pow(10.0, n / 10.0)); 
							    c += this.powerOffset;

                                // When the last reachable value rounds to the current C+N, the
                                // exact current value is reported, so the caller sees a suggestion
                                // that matches what the channel already reads.
                                if(Math.Abs(c - GetCarrierPowerPlusNoisePower()) <= 0.01)
                                {
                                    c = GetCarrierPowerPlusNoisePower();
                                }

								const string message = "The specified value of (C+N) could not " +
									"be realized as it would cause N to be set out of range.";
								throw new ParameterOutOfRangeException("value", c,
									value + this.powerOffset, message);
							}
						}
					}

					// Apply the values as discussed above
					this.NoisePower = n + this.powerOffset;
					break;
				case AwgnConstraint.NoisePower:
					// Subtract noise off total power and convert result to dB
					// carrier and noise
					c = 10.0 * Math.Log10(Math.Pow(10.0, value / 10.0) - 
						Math.Pow(10.0, this.noisePower / 10.0));

					// Check if carrier became -infinity (minPower > 1000.0)
					if (Double.IsNaN(c) || Double.IsNegativeInfinity(c))
					{
						c = Channel.MinCarrierPower;
						n = 10.0 * Math.Log10(Math.Pow(10.0, c / 10.0) +
							Math.Pow(10.0, this.noisePower / 10.0));
						n += this.powerOffset + 0.01;
						const string message = "The specified value of (C+N) could not be " +
							"realized as the (C+N) value must be greater than N by itself.";
						throw new ParameterOutOfRangeException("value",
							n, value + this.powerOffset, message);
					}

					// Check that C is within the required bounds
					if (c < MinCarrierPower || c > MaxCarrierPower)
					{
                        // Search carrier power at a resolution of .001
						double start = Math.Sign(c - this.carrierPower) * 0.001;

						for (int i = 0; ; i++)
						{
							c = this.carrierPower + start * (i + 1);
                            c = Math.Max(MinCarrierPower, c);
                            c = Math.Min(c, MaxCarrierPower);
                            n = 10.0 * Math.Log10(Math.Pow(10.0, c / 10.0) + Math.Pow(10.0, this.noisePower / 10.0));

                            // This is a rounding tolerance, so we have to re-check the (C+N) power.
                            if (Math.Abs(n - value) <= 0.01) break;
                            
							// If we can't find a legal (C+N) that's useable due to CarrierPower limits
							if (c == MinCarrierPower || c == MaxCarrierPower)
							{
                                // Report the last value reached before the limit
                                c = this.carrierPower + start * i;
                                n = 10.0 * Math.Log10(Math.Pow(10.0, c / 10.0) + Math.Pow(10.0, this.noisePower / 10.0));
                                n += this.powerOffset;

                                if (Math.Abs(n - GetCarrierPowerPlusNoisePower()) <= 0.01)
                                {
                                    n = GetCarrierPowerPlusNoisePower();
                                }

								const string message = "The specified value of (C+N) could not " +
									"be realized as it would cause C to be set out of range.";
								throw new ParameterOutOfRangeException("value", n,
									value + this.powerOffset, message);
							}
						}
					}
					this.CarrierPower = c + this.powerOffset;
					break;
				case AwgnConstraint.CarrierToNoiseRatio:
				{
                    // Whenever there is one overall power constraint with a C/N ratio
                    // constraint (all used) this is the generalized solution.

					// original C/N value
                    double s = Math.Pow(10.0, (this.carrierPower - this.noisePower) / 10.0);
                    double desiredTotalPower = Math.Pow(10.0, value / 10.0);
                    // s is the current C/N in linear terms, and desiredTotalPower is the target
                    // total in linear terms. The total is split s:1 between C and N.
                    c = 10.0 * Math.Log10(s * desiredTotalPower / (s + 1.0));
                    n = 10.0 * Math.Log10(desiredTotalPower / (s + 1.0));

                    // startValue is used as the refernece value for the search and is proportional
                    // to the difference betwen the values of the c and n.  
                    double startValue = (c - carrierPower + (n - noisePower)) / 2.0;
					c = carrierPower + startValue;
					n = noisePower + startValue;

                    // Some value did not satisfy the criteria for one the following reasons
                    // - C was out of bounds
                    // - N was out of bounds
					if (c < MinCarrierPower || c > MaxCarrierPower ||
						n < MinNoisePower || n > MaxNoisePower)
					{
                        // The halfway proportional value of C and N produced a value where the 
                        // power value is outside the range.  Now, we have to search the space.  Iterate
                        // until the search is successful
                        double start = Math.Sign(startValue) * 0.001;

						for (int i = 0; ; i++)
						{ 
							startValue = start * (i + 1);
                            c = carrierPower + startValue;
                            n = noisePower + startValue;

                            // Only the first bound that is crossed gets corrected. The other value
                            // is shifted by the same amount so that C/N is kept.
                            if (c < MinCarrierPower)
                            {
                                c = MinCarrierPower;
                                startValue = c - carrierPower;
                                n = noisePower + startValue;
                            }
                            else if (c > MaxCarrierPower)
                            {
                                c = MaxCarrierPower;
                                startValue = c - carrierPower;
                                n = noisePower + startValue;
                            }
                            else if (n < MinNoisePower)
                            {
                                n = MinNoisePower;
                                startValue = n - noisePower;
                                c = carrierPower + startValue;
                            }
                            else if (n > MaxNoisePower)
                            {
                                n = MaxNoisePower;
                                startValue = n - noisePower;
                                c = carrierPower + startValue;
                            }

                            double testPower = 10.0 * Math.Log10(Math.Pow(10.0, c / 10.0) + Math.Pow(10.0, n / 10.0));

                            // The requested (C+N) has been reached within the tolerance.
                            if (Math.Abs(testPower - value) <= .01)
                            {
                                break;
                            }

                            // Once C or N hits one of its limits there is no remaining valid path
                            // to the requested overall power, so the search stops here.
                            if (c == MinCarrierPower || c == MaxCarrierPower || n == MinNoisePower || n == MaxNoisePower)
                            {
                                // Report the last value reached before the limit
                                startValue = start * i;
                                c = carrierPower + startValue;
                                n = noisePower + startValue;

                                testPower = 10.0 * Math.Log10(Math.Pow(10.0, c / 10.0) + Math.Pow(10.0, n / 10.0));
                                testPower += this.powerOffset;

                                if (Math.Abs(testPower - GetCarrierPowerPlusNoisePower()) <= 0.01)
                                {
                                    testPower = GetCarrierPowerPlusNoisePower();
                                }

								const string message = "The specified value of (C+N) could not " +
									"be realized as it would cause C or N to be set out of range.";
								throw new ParameterOutOfRangeException("value", testPower,
									value + this.powerOffset, message);
							}
						}
					}

					this.CarrierPower = c + this.powerOffset;
                    this.NoisePower = n + this.powerOffset;
					break;
				}
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Sets the <see cref="PowerOffset"/> of the channel.
		/// </summary>
		/// <param name="value">
		/// A value between -200.0 and 200.0 inclusive.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Value is not in the range [-200, 200].
		/// </exception>
		/// <remarks>
		/// <para>Power offsets are cumulative and constrained on output to a
		/// legal combination manner:</para>
		/// <para><list type="number">
		/// <item>
		/// <term>PowerOffset</term>
		/// <description>A range of [-200, 200] is constrained on output.</description>
		/// </item>
		/// <item>
		/// <term>C</term>
		/// <description>A range of [-170+PowerOffset, 37+PowerOffset] is constrained on output.</description>
		/// </item>
		/// <item>
		/// <term>N</term>
		/// <description>A range of [-170+PowerOffset, 37+PowerOffset] is constrained on output.</description>
		/// </item>
		/// <item>
		/// <term>P</term>
		/// <description>A range of [-170+PowerOffset, 37+PowerOffset] is constrained on output.</description>
		/// </item>
		/// <item>
		/// <term>Eb/No</term>
		/// <description>The Eb/No is directly proportional to the C/N and inversely proportional to the SymbolRate
		/// / BitRate ratio permitting a much wide range of change depending on the parameterization.</description>
		/// </item>
		/// </list>
		/// </para>
		/// <para>The SetPowerOffset method corresponds to the RADio:ARB:POFFset 
		/// SCPI command.</para>
		/// </remarks>
		public void SetPowerOffset(double value)
		{
			if (value < -200.0 ||
				value > 200.0 || Double.IsNaN(value))
			{
				const string message = "The PowerOffset must be in the range " + 
					"[-200, 200].";
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			// The power fields hold values without the offset, so changing the offset moves
			// CarrierPower and NoisePower by the same amount. The change is reported even when the
			// value is unchanged.
			this.powerOffset = value;
			this.RaiseModified();
		}

		/// <summary>
		/// Sets the total signal power in decibels (dBm).
		/// </summary>
		/// <param name="value">The power in decibels.</param>
		/// <param name="constraint">
		/// Property that remains constant while the power level is set.  This can be either
		/// AwgnConstraint.CarrierPower, AwgnConstraint.NoisePower
		/// or AwgnConstraint.CarrierToNoiseRatio.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value was out of range.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// constraint is not a defined value of the AwgnConstraint enumeration.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// An attempt to set total power was made when 
		/// <see cref="AwgnConstraint.CarrierPowerPlusNoisePower"/> is specified by 
		/// the constraint parameter.
		/// </exception>
		/// <exception cref="ParameterOutOfRangeException">
		/// Unable to find a setting for the total power that preserves
		/// the constrained value and stays within the valid ranges
		/// for all values.
		/// </exception> 
		public void SetTotalPower(double value, AwgnConstraint constraint)
		{
			// Determine  the maximum and minimum possible value 
			// for total power.
			double flatNoiseBandwidth =
				Math.Max(this.FlatNoiseBandwidth, this.symbolRate);
			// Noise is scaled by max(fader bandwidth, SymbolRate) / SymbolRate, so the limits
			// widen as the fader bandwidth grows. For example, a fader bandwidth of 1.6 times the
			// symbol rate adds about 2 dB to the noise term.
			double minimum = 10.0 * Math.Log10(
				Math.Pow(10.0, Channel.MinCarrierPower/ 10.0) + 
				Math.Pow(10.0, Channel.MinNoisePower / 10.0) *
				flatNoiseBandwidth / this.symbolRate);
			double maximum = 10.0 * Math.Log10(
				Math.Pow(10.0, Channel.MaxCarrierPower/ 10.0) + 
				Math.Pow(10.0, Channel.MaxNoisePower / 10.0) *
				flatNoiseBandwidth / this.symbolRate);
			minimum += this.powerOffset;
			maximum += this.powerOffset;

			// Check that value is within bounds.
			if (value < minimum || value > maximum || Double.IsNaN(value) ||
				Double.IsInfinity(value))
			{
				string message = String.Format(
					"Value must be between {0} and {1}.",
					minimum,
					maximum);
				throw new ArgumentOutOfRangeException("value", value, message);
			}

			// If AWGN is disabled then we can just set carrier power.
			if (!this.AwgnEnabled)
			{
				this.SetCarrierPower(value, constraint);
			}

			// Don't fix-up anything unless the method is not returning the
			// user parameter.  Rounding of cumulative values on the hardware
			// causes the non-matching of the values returned after the call
			// is completed.
			if (Math.Abs(this.GetTotalPower() - value) <= .01)
			{
				return;
			}

			// Check that constraint is valid
			if (!Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				const string message = "Specified constraint is not defined in " +
					"the AwgnConstraint enumeration";
				throw new InvalidEnumArgumentException(message);
			}
			if (constraint == AwgnConstraint.CarrierPowerPlusNoisePower)
			{
				const string message = "Cannot set total power when " +
					"AwgnConstraint.CarrierPowerPlusNoisePower is specified.";
				throw new ArgumentException(message, "constraint");
			}

			// Apply the power offset without notifying the user as we go.
			value -= this.powerOffset;

			// Set the channel's carrier and noise power.
			switch (constraint)
			{
				case AwgnConstraint.CarrierPower:
				{
					// Infinite case test
					double signalPower = Math.Pow(10.0, value / 10.0);
					double carrierPower = Math.Pow(10.0, this.carrierPower / 10.0);

					// Forumula: x = 10^(0.1y) - 10^(0.1z)(f) where f = (a/b)
					double noise = 10.0 * Math.Log10((signalPower - carrierPower) * (this.symbolRate / flatNoiseBandwidth));

					// Check if noise became infinity (minPower < 0.00000036816)
					if (Double.IsNegativeInfinity(noise) || Double.IsNaN(noise))
					{
						noise = Channel.MinNoisePower;

						double testPower = Math.Pow(10.0, this.carrierPower / 10.0) + 
							Math.Pow(10.0, noise / 10.0) * flatNoiseBandwidth / this.symbolRate;

						testPower = 10.0 * Math.Log10(testPower);
						testPower += this.powerOffset + 0.01;
						const string message = "The specified value could not " +
							"be realized because it would cause N to be set out " +
							"of range.";
						throw new ParameterOutOfRangeException("value",
							testPower, value + this.powerOffset, message);
					}
					if (noise < MinNoisePower || noise > MaxNoisePower)
					{
                        // Search noise power at a resolution of .001
                        double start = Math.Sign(noise - this.noisePower) * 0.001;

                        // This loop has no fixed bound. It runs in 0.001 dB steps until the
                        // tolerance is met or N reaches a limit.
                        for (int i = 0; ; i++)
                        {
                            noise = this.noisePower + start * (i + 1);
                            noise = Math.Max(MinNoisePower, noise);
                            noise = Math.Min(noise, MaxNoisePower);
                            // This 0.01 dB is added inside the tolerance check, so the search
                            // accepts a total that reads about 0.01 dB low.
                            double testPower = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) + Math.Pow(10.0, noise / 10.0) * flatNoiseBandwidth / this.symbolRate) + 0.01;

                            // This is a rounding tolerance, so we have to re-check the total power.
                            if (Math.Abs(testPower - value) <= .01) break;
                            
							// If we can't find a legal total power that's useable
							if (noise == MinNoisePower || noise == MaxNoisePower)
							{
                                // Report the last value reached before the limit
                                noise = this.noisePower + start * i;
                                testPower = 10.0 * Math.Log10(Math.Pow(10.0, this.carrierPower / 10.0) + Math.Pow(10.0, noise / 10.0) * flatNoiseBandwidth / this.symbolRate) + 0.01;
                                testPower += this.powerOffset;

                                if(Math.Abs(testPower - this.GetTotalPower()) <= .01)
                                {
                                    testPower = this.GetTotalPower();
                                }

								const string message = "The specified value of could not " +
									"be realized as it would cause N to be set out of range.";
								throw new ParameterOutOfRangeException("value",
									testPower, value + this.powerOffset, message);
							}
						}
					}
					this.NoisePower = noise + this.powerOffset;
					break;
				}
				case AwgnConstraint.NoisePower:
				{
					// Infinite case test
					double signalPower = Math.Pow(10.0, value / 10.0);
					double noisePower = Math.Pow(10.0, this.noisePower / 10.0);

					// Formula: x = 10^(0.1y) - 10^(0.1z)(f) where f = (a/b)
					double carrier = 10.0 * Math.Log10(
						signalPower - noisePower * (flatNoiseBandwidth / this.symbolRate) );

					// Check if carrier became -infinity (minPower > 1000.0)
					if (Double.IsNegativeInfinity(carrier) || Double.IsNaN(carrier))
					{
                        carrier = Channel.MinCarrierPower;

						double testPower = Math.Pow(10.0, carrier / 10.0) +
							Math.Pow(10.0, this.noisePower / 10.0) * flatNoiseBandwidth / this.symbolRate;

						testPower = 10.0 * Math.Log10(testPower);
						testPower += this.powerOffset + 0.01;
						const string message = "The specified value could not " +
							"be realized because it would cause C to be set out " +
							"of range.";
						throw new ParameterOutOfRangeException("value",
							testPower, value + this.powerOffset, message);
					}
					if (carrier < MinCarrierPower || carrier > MaxCarrierPower)
					{
                        // Search carrier power at a resolution of .001
                        double start = Math.Sign(carrier - this.carrierPower) * 0.001;

						// This loop has no fixed bound. It runs in 0.001 dB steps until the
						// tolerance is met or C reaches a limit.
						for (int i = 0; ; i++)
						{
							carrier = this.carrierPower + start * (i + 1);
                            carrier = Math.Max(MinCarrierPower, carrier);
                            carrier = Math.Min(carrier, MaxCarrierPower);
                            double testPower = 10.0 * Math.Log10(Math.Pow(10.0, carrier / 10.0) + Math.Pow(10.0, this.noisePower / 10.0) * flatNoiseBandwidth / this.symbolRate) + 0.01;

                            // This is a rounding tolerance, so we have to re-check the total power.
                            if (Math.Abs(testPower - value) <= .01) break;
                            
							// If we can't find a legal total power that's useable
							if (carrier == MinCarrierPower || carrier == MaxCarrierPower)
							{
                                // Report the last value reached before the limit
                                carrier = this.carrierPower + start * i;
                                testPower = 10.0 * Math.Log10(Math.Pow(10.0, carrier / 10.0) + Math.Pow(10.0, this.noisePower / 10.0) * flatNoiseBandwidth / this.symbolRate) + 0.01;
                                testPower += this.powerOffset;

                                if (Math.Abs(testPower - this.GetTotalPower()) <= .01)
                                {
                                    testPower = this.GetTotalPower();
                                }

								const string message = "The specified value of could not " +
									"be realized as it would cause C to be set out of range.";
								throw new ParameterOutOfRangeException("value",
									testPower, value + this.powerOffset, message);
							}
						}
					}
					this.CarrierPower = carrier + this.powerOffset;
					break;
				}
				case AwgnConstraint.CarrierToNoiseRatio:
				{
                    // The C/N ratio and total power constraint.
                    // Solution is adapted from C/N and C+N by using the ratio of the power
                    // sources to apply the C/N ratio.
                    double s = Math.Pow(10.0, (this.carrierPower - this.noisePower) / 10.0);
					double desiredTotalPower = Math.Pow(10.0, value / 10.0);

                    // This solves for C and N with C/N held at s, where noise counts
                    // bandwidth/SymbolRate times. Adding bandwidth/SymbolRate to s gives the share
                    // of the target total that goes to N.
                    double carrier = 10.0 * Math.Log10(s * desiredTotalPower / (s + flatNoiseBandwidth / this.symbolRate));
                    double noise = 10.0 * Math.Log10(desiredTotalPower / (s + flatNoiseBandwidth / this.symbolRate));

                    // startValue is used as the refernece value for the search and is proportional
                    // to the difference betwen the values of the c and n.  
                    double startValue = (carrier - carrierPower + (noise - noisePower)) / 2.0;
					carrier = carrierPower + startValue;
					noise = noisePower + startValue;

                    // Some value did not satisfy the criteria for one the following reasons
                    // - C was out of bounds
                    // - N was out of bounds
                    if (carrier < MinCarrierPower || carrier > MaxCarrierPower ||
						noise < MinNoisePower || noise > MaxNoisePower)
					{
                        // The halfway proportional value of C and N produced a value where the 
                        // power value is outside the range.  Now, we have to search the space.  Iterate
                        // until the search is successful
                        double start = Math.Sign(startValue) * 0.001;

						for (int i = 0; ; i++)
						{ 
                            startValue = start * (i + 1);
                            carrier = carrierPower + startValue;
                            noise = noisePower + startValue;

                            if (carrier < MinCarrierPower)
                            {
                                carrier = MinCarrierPower;
                                startValue = carrier - carrierPower;
                                noise = noisePower + startValue;
                            }
                            else if (carrier > MaxCarrierPower)
                            {
                                carrier = MaxCarrierPower;
                                startValue = carrier - carrierPower;
                                noise = noisePower + startValue;
                            }
                            else if (noise < MinNoisePower)
                            {
                                noise = MinNoisePower;
                                startValue = noise - noisePower;
                                carrier = carrierPower + startValue;
                            }
                            else if (noise > MaxNoisePower)
                            {
                                noise = MaxNoisePower;
                                startValue = noise - noisePower;
                                carrier = carrierPower + startValue;
                            }

                            double testPower = 10.0 * Math.Log10(Math.Pow(10.0, carrier / 10.0) + Math.Pow(10.0, noise / 10.0) * flatNoiseBandwidth / this.symbolRate);

                            // The requested total power has been reached within the tolerance.
							if (Math.Abs(testPower - value) <= .01)
							{
								break;
							}

                            // Once C or N hits one of its limits there is no remaining valid path
                            // to the requested overall power, so the search stops here.
                            if (carrier == MinCarrierPower || carrier == MaxCarrierPower || noise == MinNoisePower || noise == MaxNoisePower)
                            {
                                // Report the last value reached before the limit
                                startValue = start * i;
                                carrier = carrierPower + startValue;
                                noise = noisePower + startValue;

                                testPower = 10.0 * Math.Log10(Math.Pow(10.0, carrier / 10.0) + Math.Pow(10.0, noise / 10.0) * flatNoiseBandwidth / this.symbolRate);
                                testPower += this.powerOffset;

                                if (Math.Abs(testPower - this.GetTotalPower()) <= .01)
                                {
                                    testPower = this.GetTotalPower();
                                }

								const string message = "The specified value could not " +
									"be realized as it would cause C or N to be set out of range.";
								throw new ParameterOutOfRangeException("value", testPower,
									value + this.powerOffset, message);
							}
						}
					}
					this.CarrierPower = carrier + this.powerOffset;
					this.NoisePower = noise + this.powerOffset;
					break;

				}
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Sets the Eb/No value of the channel according to a reference channel and the constraint.
		/// </summary>        
		/// <param name="value">
		/// The desired Eb/No value of the channel.
		/// </param>
		/// <param name="channel">
		/// The Eb/No reference channel with a relative power in decibels and bit rate in bits/second.
		/// </param>
		/// <param name="constraint">
		/// Property that remains constant while the Eb/No is set.  
		/// This can be either <see cref="AwgnConstraint.CarrierPower"/>, 
		/// <see cref="AwgnConstraint.NoisePower"/> or 
		/// <see cref="AwgnConstraint.CarrierPowerPlusNoisePower"/>
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// value was out of range.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// constraint is not a defined value of the 
		/// <see cref="AwgnConstraint"/> enumeration.
		/// </exception>
		/// <exception cref="ParameterOutOfRangeException">
		/// Unable to find a setting for the requested C/N ratio as defined by the Eb/No value that 
		/// preserves the constrained value and stays within the valid ranges
		/// for all values.
		/// </exception>
		public void SetEbNo(double value, EbNoChannelInfo channel, AwgnConstraint constraint)
		{
			// Validate the arguments

            // Null check on the channel            
			if (channel == null)
			{
				throw new ArgumentNullException("channel");
			}

            // Check on the constraint for valid values
			if (!Enum.IsDefined(typeof(AwgnConstraint), constraint))
			{
				throw new InvalidEnumArgumentException("constraint", (int) constraint,
					typeof(AwgnConstraint));
			}

            // The C/N ratio cannot be held constant because it is the value being set.
			if (constraint == AwgnConstraint.CarrierToNoiseRatio)
			{
				const string message = "Cannot set Eb/No when " +
					"AwgnConstraint.CarrierToNoiseRatio is specified.";
				throw new ArgumentException(message, "constraint");
			}

            // If the value is already there, don't do anything
            if (Math.Abs(value - this.GetEbNo(channel)) <= 0.01)
            {
                return;
            }

            // Compute the min boundary of the Eb/No value to be used in 
            // the argument out of range check.
            // That is, (coMin) = MinCarrierToNoiseRatio + (Eb/No)-(Eb/No)relativeChannel dB + 10 log10 (Rb/R)
            double coMin = Channel.MinCarrierToNoiseRatio + channel.RelativePower + 10.0 * Math.Log10(this.symbolRate / channel.BitRate);

            // Compute the max boundary of the Eb/No value to be used in 
            // the argument out of range check.
            // That is, (coMax) = MaxCarrierToNoiseRatio + (Eb/No)-(Eb/No)relativeChannel dB + 10 log10 (Rb/R)
            double coMax = Channel.MaxCarrierToNoiseRatio + channel.RelativePower + 10.0 * Math.Log10(this.symbolRate / channel.BitRate);

            // Validate the Eb/No passed in
            if (value < coMin)
			{
				string message = "Value must be greater than or equal to " +
					coMin + " dB.";
				throw new ArgumentOutOfRangeException("value", value, message);
			}
			if (value > coMax)
			{
				string message = "Value must be less than or equal to " +
					coMax + " dB.";
				throw new ArgumentOutOfRangeException("value", value, message);
			}

            // Convert the Eb/No dB to the C/N dB
			double cOverN = value - channel.RelativePower - 10.0 * Math.Log10(this.symbolRate / channel.BitRate);

            // Set the C/N on the specified channel, converting any suggested value back to Eb/No.
            try
            {
                this.SetCarrierToNoiseRatio(cOverN, constraint);
            }
            catch(ParameterOutOfRangeException pore)
            {
                if (!pore.HasSuggestedValue || !(pore.SuggestedValue is Double))
                {
                    throw;
                }
                double suggestedRatio = (double)pore.SuggestedValue;
                // A suggested C/N from SetCarrierToNoiseRatio is converted back to Eb/No so the
                // caller gets a value in the units it asked for.
                double suggestedValue = suggestedRatio + channel.RelativePower + 10.0 * Math.Log10(this.symbolRate / channel.BitRate);
                const string message = "The specified Eb/No value could not " +
                    "be realized because it would cause C or N to be set out " +
                    "of range.";
                throw new ParameterOutOfRangeException("value", suggestedValue, value, message);
            }
		}
        
		/// <summary>
		/// Called when a <see cref="Path"/> is added to the channel.
		/// </summary>
		/// <param name="path">
		/// The <see cref="Path"/> that was added.
		/// </param>
        protected internal virtual void OnPathAdded(Path path)
        {
            this.FaderBandwidthSync();
        }

		/// <summary>
		/// Called when a <see cref="Path"/> is removed from the channel.
		/// </summary>
		/// <param name="path">
		/// The <see cref="Path"/> that was removed.
		/// </param>
        protected internal virtual void OnPathRemoved(Path path)
        {
            this.FaderBandwidthSync();
        }

		/// <summary>
		/// Raises an <see cref="ObjectSerializationStateChanged"/> event 
		/// to notify listeners that the state of the object has changed.
		/// </summary>
		[Obsolete("The RaiseObjectSerializationStateChangedEvent method has been obsolesced.")]
		protected void RaiseObjectSerializationStateChangedEvent()
		{
			if (this.ObjectSerializationStateChanged != null)
			{
				this.ObjectSerializationStateChanged(this, EventArgs.Empty);
			}
			this.RaiseModified();
		}

		/// <summary>
		/// Called after the carrier frequency of the channel has changed.
		/// </summary>
		internal virtual void OnFrequencyChanged()
		{
		}

		/// <summary>
		/// Indicates that some channel state has been changed.
		/// </summary>
		internal void RaiseModified()
		{
			// Inform a parent fading simulation that this channel has been modified
			if (this.fadingSimulation != null)
			{
				// The parent simulation is told about the change first, then direct listeners are
				// notified.
				this.fadingSimulation.RaiseModified();
			}

			// Notify any listeners that this channel has been modified
			if (this.ObjectSerializationStateChanged != null)
			{
				this.ObjectSerializationStateChanged(this, EventArgs.Empty);
			}
		}

		// Constant (constraint) properties

		/// <summary>
		/// The minimum arbitrary carrier frequency in hertz.
		/// </summary>
		internal static readonly double MinCarrierFrequency = 1.0;
	
		/// <summary>
		/// The maximum arbitrary carrier frequency in hertz.
		/// </summary>
		internal static readonly double MaxCarrierFrequency = 44.0e9;

		/// <summary>
		/// The minimum value of <see cref="SymbolRate"/>.
		/// </summary>
		internal static readonly double MinSymbolRate = 1.0;

		/// <summary>
		/// The maximum value of <see cref="SymbolRate"/>.
		/// </summary>
		internal static readonly double MaxSymbolRate = 100e6;

		/// <summary>
		/// The minimum value of <see cref="OccupiedBandwidth"/>.
		/// </summary>
		internal static readonly double MinOccupiedBandwidth = 1.0;

		/// <summary>
		/// The maximum value of <see cref="OccupiedBandwidth"/>.
		/// </summary>
		internal static readonly double MaxOccupiedBandwidth = 100e6;

		// Constant (calucuated) properties

		/// <summary>
		/// The minimum value in decibels allowed for <see cref="CarrierPower"/>
		/// when <see cref="PowerOffset"/> is 0.
		/// </summary>
		public static readonly double MinCarrierPower = -170.0;

		/// <summary>
		/// The maximum value in decibels allowed for <see cref="CarrierPower"/>
		/// when <see cref="PowerOffset"/> is 0.
		/// </summary>
		public static readonly double MaxCarrierPower = 37.0;

		/// <summary>
		/// The minimum value in decibels allowed for <see cref="NoisePower"/>
		/// when <see cref="PowerOffset"/> is 0.
		/// </summary>
		public static readonly double MinNoisePower = -170.0;

		/// <summary>
		/// The maximum value in decibels allowed for <see cref="NoisePower"/>
		/// when <see cref="PowerOffset"/> is 0.
		/// </summary>
		public static readonly double MaxNoisePower = 37.0;

		/// <summary>
		/// The minimum value of the <see cref="GetCarrierToNoiseRatio"/> method.
		/// </summary>
		public static readonly double MinCarrierToNoiseRatio =
			MinCarrierPower - MaxNoisePower;

		/// <summary>
		/// The maximum value of the <see cref="GetCarrierToNoiseRatio"/> method.
		/// </summary>
		public static readonly double MaxCarrierToNoiseRatio =
			MaxCarrierPower - MinNoisePower;

		/// <summary>
		/// The minimum value of the <see cref="GetCarrierPowerPlusNoisePower"/> method.
		/// </summary>
		public static readonly double MinCarrierPowerPlusNoisePower = -167.0;

		/// <summary>
		/// The maximum value of the <see cref="GetCarrierPowerPlusNoisePower"/> method.
		/// </summary>
		public static readonly double MaxCarrierPowerPlusNoisePower = 40.0;

		/// <summary>
		/// A helper class for ensuring that modifying fader bandwidth auto calculate related
		/// parameters can occur without affecting the channel immediately.
		/// </summary>
		public class FaderBandwidthCalculation
		{
			/// <summary>
			/// Creates a <see cref="FaderBandwidthCalculation"/> based on a particular <see cref="Channel"/>.
			/// </summary>
			/// <param name="channel">The <see cref="Channel"/> to base the fader bandwidth calculation on.</param>
			public FaderBandwidthCalculation(Channel channel)
			{
				if (channel == null) throw new ArgumentNullException("channel");
				this.channel = channel;
				autoCalculate = channel.AutoCalculateFaderBandwidth;
				// These values are snapshot at construction, so later changes to the channel are
				// not seen until a new instance is made.
				manualFaderBandwidth = channel.FaderBandwidthTable.FaderBandwidth;
				symbolRate = channel.SymbolRate;
				occupiedBandwidth = channel.OccupiedBandwidth;
			}

			/// <summary>
			/// Applies the local parameters to the target <see cref="Channel"/>.
			/// </summary>
			public void Apply()
			{
				// Set the symbol rate and occupied bandwidth before the fader bandwidth
				// so that the fader bandwidth setting is not overridden afterwards.
				channel.SymbolRate = SymbolRate;
				channel.OccupiedBandwidth = OccupiedBandwidth;
				if (AutoCalculate)
				{
					channel.AutoCalculateFaderBandwidth = true;
				}
				else
				{
					channel.SetFaderBandwidth(ManualFaderBandwidth);
				}
			}

			/// <summary>
			/// Gets the target channel of this <see cref="FaderBandwidthCalculation"/> object.
			/// </summary>
			public Channel Channel 
			{ 
				get { return this.channel; }
			}
            
			/// <summary>
			/// Gets or sets a value indicating whether to automatically calculate the closest fader bandwidth for the prescribed
			/// settings.
			/// </summary>
			public bool AutoCalculate
			{ 
				get { return this.autoCalculate;  }
				set { this.autoCalculate = value; }
			}

			/// <summary>
			/// Gets the fader bandwidth the hardware considers optimal for the present parameterization.
			/// This parameter is sometimes set by end user-applications or by automated testing applications.
			/// </summary>
			public double AutoFaderBandwidth
			{
				// The automatic target is the wider of 1.6 times the symbol rate and the occupied
				// bandwidth. For example, 10 MHz symbols and 12 MHz occupied bandwidth give 16
				// MHz.
				get { return Math.Max(1.6 * SymbolRate, OccupiedBandwidth); }
			}

			/// <summary>
			/// Gets or sets the F2A fader bandwidth as chosen by the user.
			/// </summary>
			public double ManualFaderBandwidth
			{
				get { return this.manualFaderBandwidth;  }
				set { this.manualFaderBandwidth = value; }
			}

			/// <summary>
			/// Gets or sets the symbol rate of the channel as parameterized by the user.  A change will
			/// change the F2A fader bandwidth when auto calculate is <see langword="true"/>.
			/// </summary>
			public double SymbolRate
			{ 
				get { return this.symbolRate    ; }
				set { this.symbolRate = value   ; }
			}

			/// <summary>
			/// Gets or sets the occupied bandwidth of the channel as parameterized by the user.  A change will
			/// change the F2A fader bandwidth when auto calculate is <see langword="true"/>.
			/// </summary>
			public double OccupiedBandwidth
			{ 
				get { return this.occupiedBandwidth;  }
				set { this.occupiedBandwidth = value; }
			}

			/// <summary>
			/// Gets the fader bandwidth the channel can achieve for the parameters
			/// of this calculation.
			/// </summary>
			public double FaderBandwidth
			{
				get
				{ 		
					// The result depends only on this object's values, but it is looked up through
					// the channel's current table.
					double target = AutoCalculate ? AutoFaderBandwidth : ManualFaderBandwidth;
					return channel.CalculateFaderBandwidth(target);
				}
			}

			/// <summary>
			/// Sets the F2A fader bandwidth to the closest value to an arbitrary value
			/// desired (targetValue).
			/// </summary>
			/// <param name="targetValue">
			/// The FaderBandwidth to attempt to achieve.
			/// </param>
			/// <remarks>
			/// <para>Calling this method will set 
			/// <see cref="AutoCalculate"/> to <see langword="false"/>.</para>
			/// </remarks>
			/// <seealso cref="Channel.FaderBandwidth"/>
			/// <seealso cref="Channel.FaderBandwidthTable"/>
			public void SetFaderBandwidth(double targetValue)
			{
				AutoCalculate = false;
				ManualFaderBandwidth = targetValue;
			}

			private Channel channel;
			private bool autoCalculate;
			private double manualFaderBandwidth;
			private double symbolRate;
			private double occupiedBandwidth;
		}
	}
}
