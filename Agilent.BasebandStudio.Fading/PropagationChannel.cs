namespace Agilent.BasebandStudio.Fading
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Reflection;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Collections.Generic;	
	using System.Xml.Serialization;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	using Agilent.BasebandStudio;

	public sealed class FrequencyChannels
	{
		private static readonly  Hashtable  bandClasses = new Hashtable();

		static FrequencyChannels()
		{
			bandClasses[FrequencyBand.USCellular] = new BandClass(FrequencyBand.USCellular, "US Cellular", SubBand.FromMHz(   1, 799,  870.0,  825.0, 0.03,    0), SubBand.FromMHz(991, 1023,  870.0,  825.0, 0.03, 1023), SubBand.FromMHz(1024, 1323,  860.04, 815.04, 0.03, 1024));
			bandClasses[FrequencyBand.USPcs]      = new BandClass(FrequencyBand.USPcs     , "US PCS"     , SubBand.FromMHz(   0, 1199, 1930.0, 1850.0, 0.05,    0));
			bandClasses[FrequencyBand.JapanCdma]  = new BandClass(FrequencyBand.JapanCdma , "Japan CDMA" , SubBand.FromMHz(   1,  799,  860.0,  915.0, 0.0125,  0), SubBand.FromMHz( 801, 1039, 843.0,  898.0, 0.0125,  800), SubBand.FromMHz(1041, 1199, 832.0,  887.0, 0.0125, 1040), SubBand.FromMHz(1201, 1600, 838.0,  893.0, 0.0125, 1200));
			bandClasses[FrequencyBand.KoreanPcs]  = new BandClass(FrequencyBand.KoreanPcs , "Korean PCS" , SubBand.FromMHz(   0,  599, 1840.0, 1750.0, 0.05,    0));
			bandClasses[FrequencyBand.Nmt450]     = new BandClass(FrequencyBand.Nmt450    , "NMT-450"    , SubBand.FromMHz(   1,  400,  460.0,  450.0, 0.025,   1), SubBand.FromMHz( 472,  871,  420.0,  410.0, 0.025, 472), SubBand.FromMHz(1039, 1473,  461.01, 451.01, 0.02, 1024), SubBand.FromMHz(1536, 1715,  489.0,  479.0, 0.025, 1536), SubBand.FromMHz(1792, 2016,  489.0,  479.0, 0.02, 1792));
			bandClasses[FrequencyBand.Imt2000]    = new BandClass(FrequencyBand.Imt2000   , "IMT-2000"   , SubBand.FromMHz(   0, 1199, 2110.0, 1920.0, 0.05,    0));
			bandClasses[FrequencyBand.CdmaBandClass7]  = new BandClass(FrequencyBand.CdmaBandClass7  , "Cellular 700"  , SubBand.FromMHz(   0,  359,  746.0,  776.0, 0.05,    0));
			bandClasses[FrequencyBand.ChinaCellular]   = new BandClass(FrequencyBand.ChinaCellular   , "China Cellular" , SubBand.FromMHz(   0,  699,  925.0,  880.0, 0.05,    0));
			bandClasses[FrequencyBand.Secondary800]    = new BandClass(FrequencyBand.Secondary800    , "Secondary 800"   , SubBand.FromMHz(   0,  719,  851.0,  806.0, 0.025,   0), SubBand.FromMHz( 720,  919,  935.0,  896.0, 0.025, 720));
			bandClasses[FrequencyBand.CdmaBandClass14] = new BandClass(FrequencyBand.CdmaBandClass14 , "US PCS 1.9 GHz" , SubBand.FromMHz(   0, 1299, 1930.0, 1850.0, 0.05,    0));
			bandClasses[FrequencyBand.CdmaBandClass15] = new BandClass(FrequencyBand.CdmaBandClass15 , "AWS"           , SubBand.FromMHz(   0,  899, 2110.0, 1710.0, 0.05,    0));
			bandClasses[FrequencyBand.UtraFddDLUarfcn] = new BandClass(FrequencyBand.UtraFddDLUarfcn , "UTRA FDD DL UARFCN" ,
			                                                            SubBand.FromMHz(   412,  687, 1850.1, 1850.1, 0.2, 0), 
			                                                            SubBand.FromMHz(  1007, 1087,  670.1,  670.1, 0.2, 0), 
			                                                            SubBand.FromMHz(  1162, 1513, 1575.0, 1575.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  1537, 1738, 1805.0, 1805.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  1887, 2087, 1735.1, 1735.1, 0.2, 0), 
			                                                            SubBand.FromMHz(  2237, 2563, 2175.0, 2175.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  2587, 2912, 2105.1, 2105.1, 0.2, 0), 
			                                                            SubBand.FromMHz(  2937, 3088,  340.0,  340.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  3112, 3388, 1490.0, 1490.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  3412, 3687, 1430.1, 1430.1, 0.2, 0), 
			                                                            SubBand.FromMHz(  3712, 3812,  736.0,  736.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  4320, 4495,    0.0,    0.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  4600, 4825,    0.0,    0.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  9000, 9425,    0.0,    0.0, 0.2, 0), 
			                                                            SubBand.FromMHz(  9625, 9975,    0.0,    0.0, 0.2, 0), 
			                                                            SubBand.FromMHz( 10525, 10875,   0.0,   0.0, 0.2, 0)
			                                                           );
			bandClasses[FrequencyBand.PGsm900]      = new BandClass(FrequencyBand.PGsm900    , "P-GSM 900", SubBand.FromMHz(    1, 124, 935.0, 890.0, 0.2, 0)                         ); 
			bandClasses[FrequencyBand.EGsm900]      = new BandClass(FrequencyBand.EGsm900    , "E-GSM 900", SubBand.FromMHz(    0, 124, 935.0, 890.0, 0.2, 0), SubBand.FromMHz(975, 1023, 935, 890, 0.2, 1024) ); 
			bandClasses[FrequencyBand.RGsm900]      = new BandClass(FrequencyBand.RGsm900    , "R-GSM 900", SubBand.FromMHz(0,   124, 935.0, 890.0, 0.2, 0), SubBand.FromMHz(955, 1023, 935, 890, 0.2, 1024) ); 
			bandClasses[FrequencyBand.Dcs1800]      = new BandClass(FrequencyBand.Dcs1800    , "DCS 1800" , SubBand.FromMHz(  512,  885, 1805.2, 1710.2, 0.2, 512)                      );
			bandClasses[FrequencyBand.Pcs1900]      = new BandClass(FrequencyBand.Pcs1900    , "PCS 1900" , SubBand.FromMHz(  512,  810, 1930.2, 1850.2, 0.2, 512)                      );  
			bandClasses[FrequencyBand.Gsm450]       = new BandClass(FrequencyBand.Gsm450     , "GSM 450"  , SubBand.FromMHz(  259,  293,460.6,   450.6, 0.2, 259)                       );
			bandClasses[FrequencyBand.Gsm480]       = new BandClass(FrequencyBand.Gsm480     , "GSM 480"  , SubBand.FromMHz(  306,  340,489.0,   479.0, 0.2, 306)                       );
			bandClasses[FrequencyBand.Gsm750]       = new BandClass(FrequencyBand.Gsm750     , "GSM 750"  , SubBand.FromMHz(  438,  511,777.2,   747.2, 0.2, 438)                       );
			bandClasses[FrequencyBand.Gsm850]       = new BandClass(FrequencyBand.Gsm850     , "GSM 850"  , SubBand.FromMHz(  128,  251,869.2,   824.2, 0.2, 128)                       );
			bandClasses[FrequencyBand.TGsm810]      = new BandClass(FrequencyBand.TGsm810    , "T-GSM 810", SubBand.FromMHz(  350,  425, 851.0,  806.0, 0.2, 350)                       );

			foreach(FrequencyBand band in Enum.GetValues(typeof(FrequencyBand)))
			{
				Debug.Assert(bandClasses[band] != null, "No BandClass object defined for frequency band value '" + band + "'.");
			}
		}


		/// <summary>Returns the <see cref="BandClass"/> with the specified <see cref="FrequencyBand"/>.</summary>
		/// <param name="frequencyBand">A <see cref="FrequencyBand"/> enumeration value naming a specific frequency band.</param>
		/// <returns>The <see cref="BandClass"/> with the specified <paramref name="frequencyBand"/>.</returns>
		/// <exception cref="InvalidEnumArgumentException">
		/// <paramref name="frequencyBand"/> is not a member of the <see cref="FrequencyBand"/> enumeration.
		/// </exception>
		public static BandClass GetBandClass(FrequencyBand frequencyBand)
		{
			if (! Enum.IsDefined (typeof(FrequencyBand), frequencyBand))
			{
				throw new InvalidEnumArgumentException("frequencyBand", (int)frequencyBand, typeof(FrequencyBand));
			}
			return (BandClass)bandClasses[frequencyBand];
		}

		
		private FrequencyChannels()
		{
		}

		public sealed class BandClass
		{
			private readonly FrequencyBand frequencyBand;
			private readonly string displayName;
			private readonly SubBand[] subBands;


			/// <summary>Gets a <see cref="FrequencyBand"/> enumeration value naming this band class.</summary>
			/// <value>A <see cref="FrequencyBand"/> enumeration value.</value>
			public FrequencyBand FrequencyBand { get { return this.frequencyBand; } }
			
			
			/// <summary>Gets human-readable string that describes this band class.</summary>
			/// <value>A human-readable string.</value>
			public string DisplayName { get { return this.displayName; } }

			
			internal BandClass(FrequencyBand frequencyBand, string displayName, params SubBand[] subBands)
			{
				if (!Enum.IsDefined(typeof(FrequencyBand), frequencyBand))
				{
					throw new InvalidEnumArgumentException("frequencyBand", (int)frequencyBand, typeof(FrequencyBand));

				}

				if (subBands == null)
				{
					throw new ArgumentNullException("subBands");
				}
				if (subBands.Length == 0)
				{
					string arg = "The SubBand array is of length zero.";
					throw new ArgumentException(arg, "subBands");
				}
				foreach (SubBand subBand in subBands)
				{
					if (subBand == null)
					{
						string arg = "The SubBand array must not contain null references.";
						throw new ArgumentException(arg, "subBands");
					}
				}
				for (int n = 0; n < subBands.Length-1; n++)
				{
					if (Array.IndexOf(subBands, subBands[n], n + 1) != -1)
					{
						string arg = "The SubBand array must not contain duplicate references.";
						throw new ArgumentException(arg, "subBands");
					}
				}
				
				foreach (SubBand band1 in subBands)
				{
					foreach (SubBand band2 in subBands)
					{
						if ( (band1 != band2) && band1.Range.OverlapsWith(band2.Range) )
						{
							const string arg = "The SubBand array must not contain overlapping frequency channel ranges.";
							throw new ArgumentException(arg);
						}
					}
				}
				this.frequencyBand = frequencyBand;
				this.displayName = displayName;
				this.subBands = subBands;
			}

			
			/// <summary>Calculates the center frequency for the specified channel and transmitter type.</summary>
			/// <param name="channel">A valid channel number.</param>
			/// <param name="transmitterType">The transmitter/receiver timeslot type.</param>
			/// <returns>The center frequency for the specified channel number, in units of Hertz.</returns>
			public double GetFrequency(int channel, TransmitterType transmitterType)
			{
				SubBand subBand = GetSubBand(channel);
				if (subBand == null)
				{
					string msg = "Invalid channel number.";
					if ( (DisplayName != null) && (DisplayName.Length > 0) )
					{
						msg += " The channel number '" + channel + "' is not valid for the " + DisplayName + " band class.";
					}
					throw new ArgumentOutOfRangeException("channel", msg);
				}
				return subBand.GetFrequency(channel, transmitterType);
			}
			
			/// <summary>Returns the <see cref="SubBand"/> object for the specified channel number.</summary>
			/// <param name="channel">A channel number.</param>
			/// <returns>
			/// The <see cref="SubBand"/> object for the specified channel, or a null reference if
			/// <paramref name="channel"/> is not within the range of channel numbers for this <see cref="BandClass"/>.
			/// </returns>
			internal SubBand GetSubBand(int channel)
			{
				foreach (SubBand subBand in subBands)
				{
					if (subBand.Range.Contains(channel))
					{
						return subBand;
					}
				}
				return null;
			}

			public FrequencyChannelRange[] GetRanges()
			{
				FrequencyChannelRange[] array = new FrequencyChannelRange[subBands.Length];
				for (int index = 0; index < array.Length; index++)
				{
					array[index] = subBands[index].Range;
				}
				return array;
			}

			public bool IsValidChannel(int channel)
			{
				foreach (SubBand subBand in this.subBands)
				{
					if (subBand.Range.Contains(channel))
					{
						return true;
					}
				}
				return false;
			}
		}

		
		internal class SubBand
		{
			private readonly double baseFrequencyOffset, mobileFrequencyOffset;
			private readonly double frequencyRaster;
			private readonly int channelOffset;
			private readonly FrequencyChannelRange range;

		
			internal FrequencyChannelRange Range { get { return this.range; } }

			/// <summary>
			/// Constructs the <see cref="SubBand" />.
			/// </summary>
			/// <param name="minChannel">Minimum channel number defined for this sub-band.</param>
			/// <param name="maxChannel">Maximum channel number defined for this sub-band.</param>
			/// <param name="baseFrequencyOffset">Base station frequency offset.</param>
			/// <param name="mobileFrequencyOffset">Mobile station frequency offset.</param>
			/// <param name="frequencyRaster">Channel raster.</param>
			/// <param name="channelOffset">Offset between the channel number and the number of frequency raster steps.</param>
			internal SubBand(int minChannel, int maxChannel, double baseFrequencyOffset, double mobileFrequencyOffset, double frequencyRaster, int channelOffset)
			{
				if (maxChannel < minChannel)
				{
					throw new ArgumentException("maxChannel cannot be less than minChannel");
				}
				this.range = new FrequencyChannelRange(minChannel, maxChannel);
				this.baseFrequencyOffset = baseFrequencyOffset;
				this.mobileFrequencyOffset = mobileFrequencyOffset;
				this.frequencyRaster = frequencyRaster;
				this.channelOffset = channelOffset;
			}


			internal static SubBand FromMHz(int minChannel, int maxChannel, double baseFrequencyOffset, double mobileFrequencyOffset, double frequencyRaster, int channelOffset)
			{
				return new SubBand(minChannel, maxChannel, baseFrequencyOffset*1000000, mobileFrequencyOffset*1000000, frequencyRaster*1000000, channelOffset);
			}


			/// <summary>
			/// Obtains the corresponding frequency for a channel number.
			/// </summary>
			/// <param name="channel">
			/// Channel number for which the frequency is wanted, must be within the range for this sub-band.
			/// </param>
			/// <param name="transmitter">
			/// The TransmitterType of the channel. The Transmitter Type can have the value of
			/// <b><c>TransmitterType.Base</c></b> or <b><c>TransmitterType.Mobile</c></b>.
			/// </param>
			/// <returns>The frequency of the channel.</returns>
			/// <exception cref="ArgumentOutOfRangeException">
			/// <paramref name="channel"/> is not within the range for this sub-band.
			/// </exception>
			/// <exception cref="InvalidEnumArgumentException">
			/// <paramref name="transmitter"/> is not a valid value.
			/// </exception>
			internal double GetFrequency(int channel, TransmitterType transmitter)
			{
				if (!this.Range.Contains(channel))
				{
					string message = "Invalid channel number. The channel number must be greater than or equal to " +
						this.Range.MinValue + " and less than or equal to " + this.Range.MaxValue + ".";
					throw new ArgumentOutOfRangeException("channel", channel, message);
				}

				if (!Enum.IsDefined(typeof(TransmitterType), transmitter) )
				{
					string message = "The specified transmitter type is not one of the values defined by the TransmitterType enumeration.";
					throw new InvalidEnumArgumentException(message);
				}

				double offset = 0;
				switch (transmitter)
				{
					case TransmitterType.Base:
						offset = this.baseFrequencyOffset;
						break;
					case TransmitterType.Mobile:
						offset = this.mobileFrequencyOffset;
						break;
				}
				return offset + this.frequencyRaster * (channel - this.channelOffset);
			}
		}
	}



	/// <summary>Represents an error that occurs during Fading execution.</summary>
	public class InstrumentException : ApplicationException
	{
		/// <summary>
		/// Initializes a new instance of the InstrumentException class with a specified error message.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		public InstrumentException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the InstrumentException class with a specified error 
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If 
		/// the <paramref name="innerException"/> parameter is not a null reference, the current exception 
		/// is raised in a catch block that handles the inner exception.</param>
		public InstrumentException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}


	public class LicenseException : ApplicationException
	{


		/// <summary>
		/// Initializes a new instance of the LicenseException class with a specified error message.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		public LicenseException(string message) : base(message)
		{
		}
	}



	/// <summary>
	/// A channel with one or more propagation paths.
	/// </summary>
	[Serializable]
	public class MovingPropagationChannel : Channel, ISerializable																
	{
		private MovingPropagationPathCollection pathCollection;																				


		public override bool AwgnSupported
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>Gets the collection of paths.</summary>
		/// <value>The collection of paths.</value>
		public MovingPropagationPathCollection Paths { get { return this.pathCollection; } }

		public override int MaxPaths { get { return 2; } }
		public override Type PathType { get { return typeof(MovingPropagationPath); } }

		/// <summary>Initializes a new instance of the <b>Channel</b> class.</summary>
		public MovingPropagationChannel()
		{
			this.pathCollection = new MovingPropagationPathCollection(this);
		}


		protected MovingPropagationChannel(SerializationInfo info, StreamingContext context) : base(info,context)
		{

			StringCollection members = new StringCollection();	

			foreach (SerializationEntry entry in info)
			{
				members.Add (entry.Name);
			}
			
			string name = null;
			object storedvalue = null;
			
			name = "pathCollection";
			if (members.Contains(name))
			{
				storedvalue = info.GetValue (name, typeof(MovingPropagationPathCollection));
				this.pathCollection = (MovingPropagationPathCollection)storedvalue;
			}	

		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// This method name will be called when there is a demand for serialization
			base.GetObjectData(info, context);
			info.AddValue ("pathCollection", pathCollection);
		}


		protected internal override Channel Copy()
		{
			MovingPropagationChannel copy = (MovingPropagationChannel)CreateCopy(this);
			copy.pathCollection = new MovingPropagationPathCollection(copy);
			for(int i=copy.Paths.Count-1; i>=0; i--)
			{
				copy.Paths[i].CopyFrom(this.Paths[i]);
			}
#if DEBUG
			AssertDeepCopy(this, copy);
#endif
			return copy;
		}

		[Conditional("DEBUG")]
		private void AssertDeepCopy(Channel original, Channel copy)
		{
			Type classType = this.GetType();
			const BindingFlags instanceFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			FieldInfo[] fields = classType.GetFields(instanceFlags);
			foreach (FieldInfo field in fields)
			{
				object o1 = field.GetValue(original);
				object o2 = field.GetValue(copy);
				if (object.ReferenceEquals(o1, o2) && (o1 != null) )
				{
					string msg = string.Format("Failed to deep copy reference field '{0}'.", field.Name);
				}
			}
		}


		protected internal override PathCollection GetPathCollection()
		{
			return this.pathCollection;
		}

	}
	
	
	
	/// <summary>Represents a single propagation path within a <see cref="Channel"/> object.</summary>
	[Serializable]
	public class MovingPropagationPath : Path, IEditableObject, ISerializable
	{
		private double offset;
		private double variation;
		private double period = 10;

		/// <summary>Gets or sets the offset parameter.</summary>
		/// <value>A channel delay value, in seconds. The value must be between 0 and 10us.</value>
		public double Offset
		{
			set
			{
				if (value < 0.0 || value > 10e-6)
				{
					const string arg = "The delay offset must be between 0 and 10 μs.";
					throw new ArgumentOutOfRangeException("Offset", value, arg);
				}
				if (value != this.offset)
				{
					this.offset = value;
					RaiseOffsetChanged();
				}
			}
			get
			{
				return this.offset;
			}
		}
		
		/// <summary>Gets or sets the variation parameter.</summary>
		/// <value>A variation value, in seconds. The value must be between 0 and 10us.</value>
		public double Variation
		{
			set
			{
				if (value < 0.0 || value > 10e-6)
				{
					const string arg = "The delay variation must be between 0 and 10 μs.";
					throw new ArgumentOutOfRangeException ("Variation", value, arg);
				}

				if (value != this.variation)
				{
					if (base.Index == 0)
					{
						throw new InvalidOperationException("Cannot set the Variation property for static path at index 0.");
					}
					else
					{
						this.variation = value;
						RaiseVariationChanged();
					}
				}
			}
			get
			{
				return this.variation;
			}
		}

		/// <summary>Gets or sets the Period parameter.</summary>
		/// <value>A Period value, in seconds. The value must be between 1 and 1000s.</value>
		public double Period
		{
			set
			{
				if (value < 1.0 || value > 1000.0)
				{
					const string arg = "The delay period must be between 1 and 1000 s.";
					throw new ArgumentOutOfRangeException ("Period", value, arg);
				}

				if (value != this.period)
				{
					if (base.Index == 0)
					{
						throw new InvalidOperationException("Cannot set the Period property for static path at index 0.");
					}
					else
					{
						this.period = value;
						RaisePeriodChanged();
						if (base.Channel != null)
						{
							foreach (MovingPropagationPath path in base.Channel.Paths)
							{
								if (path != this)
								{
									path.period = this.period;
									path.RaisePeriodChanged();
								}
							}
						}
					}
				}
			}
			get
			{
				return this.period;
			}
		}



		/// <summary>Initialises a new instance of the <b>MovingPropagationPath</b> class.</summary>
		public MovingPropagationPath()
		{
		}

		protected MovingPropagationPath(SerializationInfo info, StreamingContext context) : base(info,context)
		{

			StringCollection members = new StringCollection();	

			foreach (SerializationEntry entry in info)
			{
				members.Add (entry.Name);
			}
			
			string name = null;
			
			name = "offset";
			if (members.Contains(name))
			{
				this.offset = info.GetDouble(name);
			}

			name = "variation";
			if (members.Contains(name))
			{
				this.variation = info.GetDouble(name);
			}			

			name = "period";
			if (members.Contains(name))
			{
				this.period = info.GetDouble(name);
			}			
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// This method name will be called when there is a demand for serialization
			base.GetObjectData(info, context);
			info.AddValue ("offset", this.offset);
			info.AddValue ("variation", this.variation);
			info.AddValue ("period", this.period);
		}

		internal void CopyFrom(MovingPropagationPath path)
		{
			if (path == null)
			{
				return;
			}
			this.Enabled = path.Enabled;			
			this.Loss = path.Loss;
			this.Offset = path.Offset;
			this.Period = path.Period;
			this.Variation = path.Variation;
		}
		
		/// <summary>Creates a new object that is a deep copy of the current instance.</summary>
		/// <returns>A copy of the Path object.</returns>
		protected internal override Path Copy()
		{
			MovingPropagationPath copy = new MovingPropagationPath();
			copy.CopyFrom(this);
			return copy;
		}

		
		protected internal override double GetImpairmentsBackoff()
		{
			if (this.Enabled)
			{
				return 1.41254;
			}
			else
			{
				return 1.0;
			}
		}

		#region Event Handlers

		private EventHandler iOffsetChanged;
		/// <summary>Occurs when <see cref="MovingPropagationPath.Offset"/> property is changed.</summary>
		public event EventHandler OffsetChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.iOffsetChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.iOffsetChanged -= value; }
		}

		private void RaiseOffsetChanged()
		{
			if (this.iOffsetChanged != null)
			{
				this.iOffsetChanged(this, EventArgs.Empty);
			}
			RaiseModified();
		}


		
		
		private EventHandler iPeriodChanged;
		/// <summary>Occurs when <see cref="MovingPropagationPath.Period"/> property is changed.</summary>
		public event EventHandler PeriodChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.iPeriodChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.iPeriodChanged -= value; }
		}

		private void RaisePeriodChanged()
		{
			if (this.iPeriodChanged != null)
			{
				this.iPeriodChanged(this, EventArgs.Empty);
			}
			RaiseModified();
		}

		
		private EventHandler iVariationChanged;
		/// <summary>Occurs when <see cref="MovingPropagationPath.Variation"/> property is changed.</summary>
		public event EventHandler VariationChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.iVariationChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.iVariationChanged -= value; }
		}

		private void RaiseVariationChanged()
		{
			if (this.iVariationChanged != null)
			{
				this.iVariationChanged(this, EventArgs.Empty);
			}
			RaiseModified();
		}

		#endregion//Event Handlers



		#region Implementation of IEditableObject
		private bool iEditableObjectTransactionActive;
		private object iEditableObjectSavedState;

		void IEditableObject.BeginEdit()
		{
			if (!this.iEditableObjectTransactionActive)
			{
				this.iEditableObjectTransactionActive = true;
				this.iEditableObjectSavedState = base.MemberwiseClone();
			}
		}


		void IEditableObject.CancelEdit()
		{
			if (this.iEditableObjectTransactionActive)
			{
				this.iEditableObjectTransactionActive = false;
				this.CopyFrom((MovingPropagationPath)this.iEditableObjectSavedState);
				this.iEditableObjectSavedState = null;
				if (base.Channel != null)
				{
					base.Channel.Paths.EditCanceled(this);
				}
			}
		}


		void IEditableObject.EndEdit()
		{
			if (this.iEditableObjectTransactionActive)
			{
				this.iEditableObjectTransactionActive = false;
				this.iEditableObjectSavedState = null;
				if (base.Channel != null)
				{
					base.Channel.Paths.EditEnded(this);
				}
			}
		}
		#endregion//Implementation of IEditableObject
	}
	
	
	/// <summary>
	/// Fixed, read-only collection of two <see cref="MovingPropagationPath"/> objects, defining the
	/// propagation paths of a <see cref="MovingPropagationChannel"/>.
	/// </summary>
	[Serializable]
	public class MovingPropagationPathCollection : PathCollection, IList
	{
		/// <summary>Gets a value indicating whether the <b>MovingPropagationPathCollection</b> has a fixed size.</summary>
		/// <value>This property always returns true.</value>
		bool IList.IsFixedSize
		{
			get { return true;}
		}
		/// <summary>Gets a value indicating whether the <b>MovingPropagationPathCollection</b> is read-only.</summary>
		/// <value>This property always returns true.</value>
		bool IList.IsReadOnly
		{
			get { return true; }
		}

		/// <summary>Gets the <b>MovingPropagationPath</b> object at the specified index.</summary>
		/// <value>The object at the specified index.</value>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero.
		/// -or-
		/// <paramref name="index"/> is equal to or greater than <see cref="MovingPropagationPathCollection.Count">
		/// MovingPropagationPathCollection.Count</see>.
		/// </exception>
		/// <exception cref="NotSupportedException">
		/// Attempting to <i>set</i> the <b>MovingPropagationPath</b> object at the specified index.
		/// </exception>
		public new MovingPropagationPath this[int index]
		{
			set
			{
				base[index] = value;
			}
			get
			{
				return (MovingPropagationPath)(base[index]);
			}
		}

		
		internal MovingPropagationPathCollection (MovingPropagationChannel owner) : base(owner)
		{
			MovingPropagationPath path1 = new MovingPropagationPath();
			MovingPropagationPath path2 = new MovingPropagationPath();


			// configure paths
			path1.Enabled = true;
			path1.Loss = 0.0;
			path1.Offset = 0.0;
			path1.Variation = 0.0;
			path1.Period = 157.07963267948966;			
			base.InnerList.Add(path1);
			
			path2.Enabled = true;
			path2.Loss = 0.0;
			path2.Offset = 1e-6;
			path2.Variation = 5e-6;
			path2.Period = 157.07963267948966;
			base.InnerList.Add(path2);

			for (int i = 0; i < base.Count; i++)
			{
				Path path = this[i];
				path.SetItemInPathCollection(this, i);
			}

		}

		
		private MovingPropagationPathCollection(SerializationInfo info, StreamingContext context) : base(info,context)
		{
		}

		
		#region Implementation of IList
		
		/// <summary>Removes all elements from the <b>PathCollection</b>.</summary>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		protected override void OnClear()
		{
			throw new NotSupportedException("Collection is read-only.");
		}

		/// <summary>Inserts an element into the <b>PathCollection</b> at the specified index.</summary>
		/// <param name="index">The index at which <paramref name="value"/> should be inserted.</param>
		/// <param name="value">The <b>Path</b> to insert.</param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		protected override void OnInsert(int index, object value)
		{
			throw new NotSupportedException("Collection is read-only.");
		}

		/// <summary>Removes an element from the <b>PathCollection</b>.</summary>
		/// <param name="index">The index at which <paramref name="value"/> is being removed.</param>
		/// <param name="value">The <b>Path</b> to remove.</param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		protected override void OnRemove(int index, object value)
		{
			throw new NotSupportedException("Collection is read-only.");
		}
		
		/// <summary>Sets the value of an element at the specified index in the <b>PathCollection</b>.</summary>
		/// <param name="index">The zero-based index at which oldValue can be located.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			throw new NotSupportedException("Collection is read-only.");
		}
		#endregion//Implementation of IList
	}

}
