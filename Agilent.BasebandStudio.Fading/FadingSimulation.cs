using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;



namespace Agilent.BasebandStudio.Fading
{
	/// <summary>Performs fading simulation.</summary>
	/// <remarks> Use the FadingSimulation to configure the fading settings for the channels and the correlation settings for the dual and N-channel correlations.
	/// 
	///			  <para>The FadingSimulation object does not know anything about the number of channels it should support. The channels are added by the FadingSimulationProject.
    ///			  Note that the FadingSimulation does not know about the resources.</para>
	///			  <para>Channels can be added and replaced at runtime.</para>
	/// </remarks>
    [Serializable()]
    public sealed class FadingSimulation : ISerializable
    {
		/// <summary>Returns a ChannelCollection object that contains the list of channels included in the simulation.</summary>
		public ChannelCollection Channels { get { return channels; } }

		public string Comments { get { return comments; } set { comments = value; } }

		/// <summary>
		/// Raises Modified only when the value actually changes.
		/// </summary>
		public bool IgnoreImplicitPhaseShiftDueToPathDelayWhenDynamicFading
		{
			get { return ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading; }
			set
			{
				if (value != ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading)
				{
					ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading = value;
					RaiseModified();
				}
			}
		}


		/// <summary>Gets or sets the method to use for fade performing the fading.</summary>
		public SimulationMethod Method
		{
			get { return method; }

			// The vehicle speed step below runs on every set, even when the method is unchanged
			// and no Modified event was raised.
			set
			{
				if (!Enum.IsDefined(typeof(SimulationMethod), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("Method", (int) value, typeof(SimulationMethod));

				if (method != value)
				{
					method = value;
					RaiseModified();
				}

                // Vehicle speed source determines whether or not this step needs to be executed
                foreach (Channel c in Channels)
                {
                    if (c is MultipathFadingChannel)
                    {
                        MultipathFadingChannel channel = (MultipathFadingChannel)c;
                        channel.SetAllPathsToMostRecentlySetVehicleSpeedIfNotJakes();
                    }
                }
			}
		}

		/// <summary>Gets or sets the Spectral Shape used when the FadingSimulation method is set to Correlate IQ or Filtered Noise.</summary>
		/// <remarks>The default value is 'DB6'.</remarks>
		public SpectralShape SpectralShape
		{
			get { return spectralShape; }

			set
			{
				if (!Enum.IsDefined(typeof(SpectralShape), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("SpectralShape", (int) value, typeof(SpectralShape));

				if (value != spectralShape)
				{
					 spectralShape = value;
					 RaiseModified();
				}
			}
		}


		/// <summary>Gets or sets the Jakes spectral shape.</summary>
		public JakesSpectralShape JakesSpectralShape
		{
			get { return jakesSpectralShape; }

			set
			{
				if (!Enum.IsDefined(typeof(JakesSpectralShape), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("JakesSpectralShape", (int) value, typeof(JakesSpectralShape));


				if (value != jakesSpectralShape)
				{
					 jakesSpectralShape = value;
					 RaiseModified();
				}
			}
		}


		/// <summary>Gets the Dual Channel Correlation settings.</summary>
		public DualChannelCorrelation DualChannelCorrelation { get { return dualChannelCorrelation; } }


		/// <summary>Gets the N Channel Correlation settings</summary>
		public NChannelCorrelation NChannelCorrelation { get { return nChannelCorrelation; } }

		/// <summary>
		/// Add throws once the collection holds this many channels.
		/// </summary>
		public static int MaxChannels { get { return SystemConfiguration.MaxChannels; } }
#region Serialized fields
		private string comments = "";
		private ChannelCollection channels;
		private SimulationMethod method = SimulationMethod.FilteredNoise;
		private SpectralShape spectralShape = Fading.SpectralShape.DB6;
		private JakesSpectralShape jakesSpectralShape = Fading.JakesSpectralShape.Classical;
		private DualChannelCorrelation dualChannelCorrelation;
		private NChannelCorrelation nChannelCorrelation;
		private bool ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading = true;
#endregion
        /// <summary>
        /// Each contained object receives this simulation as its owner.
        /// </summary>
        internal FadingSimulation()
        {
			channels              = new ChannelCollection(this);
			dualChannelCorrelation = new DualChannelCorrelation(this);
			nChannelCorrelation    = new NChannelCorrelation(this);
        }


		/// <summary>Constructs a new FadingSimulation instance using the specified serialization data and context.</summary>
		/// <param name="info">The serialization information used to initialize this instance.</param>
		/// <param name="context">The streaming context used to initialize this instance. Currently this value is not used and can be set to a null reference.</param>
		private FadingSimulation(SerializationInfo info, StreamingContext context)
		{
			// SerializationInfo has no test for whether a key exists, and a Get call on a missing
			// name throws. Collecting the names first lets the optional entries below be skipped.
			StringCollection names = new StringCollection();

			SerializationInfoEnumerator infoEnum = info.GetEnumerator();
			while (infoEnum.MoveNext()) { names.Add(infoEnum.Name); }

			comments               = info.GetString("comments");
			channels               = (ChannelCollection)         info.GetValue("channels",                     typeof(ChannelCollection));
			dualChannelCorrelation = (DualChannelCorrelation)    info.GetValue("dualChannelCorrelation",       typeof(DualChannelCorrelation));
			nChannelCorrelation    = (NChannelCorrelation)       info.GetValue("nChannelCorrelation",          typeof(NChannelCorrelation));

			// Enums are written as enum values and read back through GetInt32, which converts them
			// to their underlying integer.
			method                 = (SimulationMethod)          info.GetInt32("method");
			spectralShape          = (SpectralShape)             info.GetInt32("spectralShape");

			// If either optional key is missing, the field initializers have already set Classical
			// and true, and those values stay.
			if (names.Contains("jakesSpectralShape"))
				jakesSpectralShape = (JakesSpectralShape)        info.GetInt32("jakesSpectralShape");

			if (names.Contains("ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading"))
				ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading = info.GetBoolean("ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading");

		}


		#region ISerializable Members
		/// <summary>Populates a SerializationInfo with the data needed to serialize the target object.</summary>
		/// <param name="info">The SerializationInfo to populate with data.</param>
		/// <param name="context">The destination (see StreamingContext) for this serialization. This parameter can be a null reference (Nothing in Visual Basic).</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue                     ("comments",                                         comments);
			info.AddValue                     ("channels",                                         channels);
			info.AddValue                     ("dualChannelCorrelation",                           dualChannelCorrelation);
			info.AddValue                     ("nChannelCorrelation",                              nChannelCorrelation);
			info.AddValue                     ("method",                                           method);
			info.AddValue                     ("spectralShape",                                    spectralShape);
			info.AddValue                     ("jakesSpectralShape",                               jakesSpectralShape);
			info.AddValue                     ("ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading", ignoreImplicitPhaseShiftDueToPathDelayWhileDynamicFading);
		}
		#endregion


		/// <summary>Returns a deep copy of this object. Subordinate objects are copied as well.</summary>
		/// <returns>Returns a copy of this object.</returns>
		internal FadingSimulation Clone()
		{
			// MemberwiseClone copies the value fields and also the Modified delegate, so the clone
			// starts with the same subscribers.
			FadingSimulation fadingSimulation         = (FadingSimulation) this.MemberwiseClone();

			// Reference fields are replaced so the clone owns its channels and correlations. Each
			// Add binds a channel copy to the clone and raises the clone's Modified.
			fadingSimulation.channels                  = new ChannelCollection(fadingSimulation);
			foreach (Channel channel in Channels)
				fadingSimulation.channels.Add(channel.Copy());

			fadingSimulation.comments                  = string.Copy(comments);
			fadingSimulation.dualChannelCorrelation    = new DualChannelCorrelation(fadingSimulation, dualChannelCorrelation);
			fadingSimulation.nChannelCorrelation       = new NChannelCorrelation(fadingSimulation, nChannelCorrelation);

			return fadingSimulation;
		}


		/// <summary>Copies the settings of the specified channel to the position of the specified target channel.</summary>
		/// <param name="fromIndex">Zero-based index of the channel containing the settings to use.</param>
		/// <param name="toIndex">Zero-based index of the target channel.</param>
		public void CopyChannel(int fromIndex, int toIndex)
		{
			// Validate channel numbers here, since this is the method being called.
			if (fromIndex < 0 || fromIndex >= Channels.Count)
			{
				string message = "Index must be greater than or equal to zero or less than Count.";
				throw new ArgumentOutOfRangeException("fromIndex", fromIndex, message);
			}
			if (toIndex < 0 || toIndex >= Channels.Count)
			{
				string message = "Index must be greater than or equal to zero or less than Count.";
				throw new ArgumentOutOfRangeException("toIndex", toIndex, message);
			}


			Channels[toIndex] = Channels[fromIndex].Copy();
		}


		public void CopyChannelExcludingPower(int fromIndex, int toIndex)
		{
			// Validate channel numbers here, since this is the method being called.
			if (fromIndex < 0 || fromIndex >= Channels.Count)
			{
				string message = "Index must be greater than or equal to zero or less than Count.";
				throw new ArgumentOutOfRangeException("fromIndex", fromIndex, message);
			}
			if (toIndex < 0 || toIndex >= Channels.Count)
			{
				string message = "Index must be greater than or equal to zero or less than Count.";
				throw new ArgumentOutOfRangeException("toIndex", toIndex, message);
			}


			// The target keeps its own carrier and noise power; every other setting comes from the
			// source.
			Channel copy        = Channels[fromIndex].Copy();
			copy.CarrierPower   = Channels[toIndex].CarrierPower;
			copy.NoisePower     = Channels[toIndex].NoisePower;

			Channels[toIndex]   = copy;
		}

#region Event handling
		private void ContainedObject_ObjectSerializationStateChanged(object sender, EventArgs e) { RaiseModified(); }
		/// <summary>
		/// Vehicle speed is reapplied before Modified is raised, so handlers see the updated paths.
		/// </summary>
		private void    OnChannelAdded(Channel channel)
		{
            // Vehicle speed source determines whether or not this step needs to be executed
            if (channel is MultipathFadingChannel)
            {
                MultipathFadingChannel c = (MultipathFadingChannel)channel;
                c.SetAllPathsToMostRecentlySetVehicleSpeedIfNotJakes();
            }

			RaiseModified();
		}
		private void  OnChannelRemoved(Channel channel) { RaiseModified(); }


		internal event EventHandler Modified;
		internal void RaiseModified()
		{
			if (Modified != null)
				Modified(this, EventArgs.Empty);
		}
#endregion




		/// <summary>
		/// Every add, replace and remove goes through this collection. It keeps each channel's
		/// FadingSimulation back-reference in step and notifies the owner.
		/// </summary>
		[Serializable()]
		public class ChannelCollection : IList
		{
			private ArrayList list = new ArrayList(2);
			private FadingSimulation fadingSimulation;


			/// <summary>Gets the number of elements actually contained in the ChannelCollection.</summary>
			public int Count       { get { return list.Count;        } }
			public bool IsFixedSize    { get { return list.IsFixedSize;  } }
			public bool IsReadOnly     { get { return list.IsReadOnly;   } }
			public bool IsSynchronized { get { return list.IsSynchronized; } }
			public object SyncRoot     { get { return list.SyncRoot;     } }


			/// <summary>Gets or sets the element at the specified index.</summary>
			/// <param name="index">The zero-based index of the element to get.</param>
			public Channel this[int index]
			{
				get { return (Channel)list[index]; }

				set
				{
					// Null and channels already in the collection are ignored without an error, so
					// a channel never appears twice. The old channel is detached and reported
					// before the new one is attached.
					if (!Contains(value) && value != null && list[index] != value)
					{
						Channel oldChannel = (Channel) list[index];

						list[index]              = value;
						oldChannel.FadingSimulation = null;
						fadingSimulation.OnChannelRemoved(oldChannel);

						value.FadingSimulation      = fadingSimulation;
						fadingSimulation.OnChannelAdded(value);
					}
				}
			}
			/// <summary>
			/// A value that is not a Channel throws InvalidCastException.
			/// </summary>
			object IList.this[int index]
			{
				get { return this[index];                }
				set { this[index] = (Channel) value; }
			}


			public ChannelCollection(FadingSimulation owner) { fadingSimulation = owner; }


			public void Add(Channel channel)
			{
				// Null and duplicates are ignored without an error. Only a new channel that would
				// exceed MaxChannels throws, and then the list is left unchanged.
				if (!Contains(channel) && channel != null)
				{
					if (list.Count == MaxChannels)
					{
						string message = "FadingSimulation already contains a maximum of " + MaxChannels + " channels.";
						throw new InvalidOperationException(message);
					}

					list.Add(channel);

					channel.FadingSimulation = fadingSimulation;
					fadingSimulation.OnChannelAdded(channel);
				}
			}
			int IList.Add(object o)
			{
				Channel channel = (Channel) o;
				Add(channel);
				// Returns the existing index for a duplicate and -1 for null.
				return IndexOf(channel);
			}


			public void Clear()
			{
				// Takes a snapshot before clearing, so removal handlers already see an empty list.
				Channel[] channels = (Channel[]) list.ToArray(typeof(Channel));
				list.Clear();

				foreach (Channel channel in channels)
				{
					channel.FadingSimulation = null;
					fadingSimulation.OnChannelRemoved(channel);
				}
			}


			public bool Contains(Channel channel) { return list.Contains(channel); }
			bool IList.Contains(object o) { return Contains((Channel) o); }


			public void CopyTo(Array array, int index) { list.CopyTo(array, index); }


			public System.Collections.IEnumerator GetEnumerator() { return list.GetEnumerator(); }


			public int IndexOf(Channel channel) { return list.IndexOf(channel); }
			int IList.IndexOf(object o) { return IndexOf((Channel) o); }


			/// <summary>
			/// Channels can only be appended or replaced by index, never inserted.
			/// </summary>
			void IList.Insert(int index, object o)
			{
				throw new NotSupportedException();
			}


			/// <summary>
			/// Removing a channel that is not in the collection does nothing.
			/// </summary>
			public void Remove(Channel channel)
			{
				if (Contains(channel))
				{
					list.Remove(channel);
					channel.FadingSimulation = null;
					fadingSimulation.OnChannelRemoved(channel);
				}
			}
			void IList.Remove(object o) { Remove((Channel) o); }


			public void RemoveAt(int index)
			{
				Channel channel = (Channel) list[index];
				// An invalid index throws here, before any channel is detached.
				list.RemoveAt(index);
				channel.FadingSimulation = null;
				fadingSimulation.OnChannelRemoved(channel);
			}
		}
	}
}
