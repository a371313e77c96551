using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// See the description of this class.
	/// </summary>
	[Serializable]
	public class MultipathFadingChannel : Channel, ISerializable, IDeserializationCallback
	{
        #region Private Fields

        private const int SpeedOfLight = 299792458;
        private const double PureDopplerCrestFactor = 1.41254;
        private const double RayleighCrestFactor = 4.46684;
		private MultipathFadingPathCollection pathCollection;
		private bool dynamicFadingEnabled = false;
		private DynamicFadingTable dynamicFadingTable = new DynamicFadingTable();

		#endregion Private Fields

		#region Public Constructors


		/// <summary>
		/// Constructor.
		/// </summary>
		public MultipathFadingChannel()
		{
			pathCollection = new MultipathFadingPathCollection( this );
			dynamicFadingTable.Modified += new EventHandler( dynamicFadingTable_Modified );
		}

		#endregion Public Constructors

		#region Protected Constructors

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info">The other params.</param>
		/// <param name="context">To be completed.</param>
		protected MultipathFadingChannel( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			// determine serialization capabilities of MultipathFadingPath
			StringCollection serializationCapabilities = new StringCollection();
			// Collects the names actually stored, so that a stream lacking any of the fields below
			// still loads. A missing field keeps the default set by its field initializer.
			System.Collections.IEnumerator enumerator = info.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				SerializationEntry entry = ( SerializationEntry )enumerator.Current;
				serializationCapabilities.Add( entry.Name );
			}
			string name = null;
			object value = null;

			// dynamic fading
			name = "dynamicFadingEnabled";
			if ( serializationCapabilities.Contains( name ) )
			{
				dynamicFadingEnabled = info.GetBoolean( name );
			}
			name = "dynamicFadingTable";
			if ( serializationCapabilities.Contains( name ) )
			{
				value = info.GetValue( name, typeof( DynamicFadingTable ) );
				dynamicFadingTable = ( DynamicFadingTable )value;
			}

			// path collection
			name = "pathCollection";
			// If "pathCollection" is absent, pathCollection stays null, because the
			// deserialization constructor does not run the public constructor that creates it.
			if ( serializationCapabilities.Contains( name ) )
			{
				value = info.GetValue( name, typeof( MultipathFadingPathCollection ) );
				pathCollection = ( MultipathFadingPathCollection )value;
			}
		}

		#endregion Protected Constructors

		#region Public Properties


		/// <summary>
		/// See the description of this property.
		/// </summary>
		public override bool AwgnSupported
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// See the description of this property.
		/// </summary>
		public bool DynamicFadingEnabled
		{
			get
			{
				return dynamicFadingEnabled;
			}
			set
			{
				if( value != dynamicFadingEnabled )
				{
					dynamicFadingEnabled = value;
					RaiseModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the dynamic fading table.
		/// </summary>
		public DynamicFadingTable DynamicFading
		{
			get
			{
				return dynamicFadingTable;
			}
			set
			{
				// The table is never null through this setter, because the backoff and gain-sum
				// calculations read it without a null check.
				if( value == null )
				{
					const string MessageText = "Dynamic fading table cannot be null.";
					throw new ArgumentNullException( "value", MessageText );
				}

				// Assigning the same instance is a no-op and raises no Modified. Otherwise the
				// handler is moved from the old table to the new one, so that the old table no
				// longer notifies this channel.
				if( ! object.ReferenceEquals( value, dynamicFadingTable ) )
				{
					if( dynamicFadingTable != null )
					{
						dynamicFadingTable.Modified -= new EventHandler( dynamicFadingTable_Modified );
					}
					dynamicFadingTable = value;
					if( dynamicFadingTable != null )
					{
						dynamicFadingTable.Modified += new EventHandler( dynamicFadingTable_Modified );
					}
					RaiseModified();
				}
			}
		}

		/// <summary>
		/// See the description of this property.
		/// </summary>
		public MultipathFadingPathCollection Paths
		{
			get
			{
				return pathCollection;
			}
		}


		/// <summary>
		/// Gets the maximum number of supported fader paths.
		/// </summary>
		public override int MaxPaths
		{
			get
			{
				// The path limit doubles when the dual-module mode is enabled.
				if ( !FaderBandwidthTable.DualN5101AModeEnabled )
					return ( 48 );
				else
					return ( 96 );

			}
		}

		/// <summary>
		/// Gets the fading path type.
		/// </summary>
		public override Type PathType
		{
			get
			{
				return ( typeof( MultipathFadingPath ) );
			}
		}


		#endregion Public Properties

		#region Public Methods


		/// <summary>
		/// See the description of this member.
		/// </summary>
		/// <param name="sender">To be completed.</param>
		void IDeserializationCallback.OnDeserialization( object sender )
		{
			// Event subscriptions are not restored by deserialization, so table edits are rewired
			// here to raise Modified on the channel. This handler assumes the table is not null.
			dynamicFadingTable.Modified += new EventHandler( dynamicFadingTable_Modified );
		}

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="info">The info of the serialized object.</param>
		/// <param name="context">The context of the operation.</param>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "dynamicFadingEnabled", dynamicFadingEnabled );
			info.AddValue( "dynamicFadingTable", dynamicFadingTable );
			info.AddValue( "pathCollection", pathCollection );
		}

        #endregion Public Methods

        #region Protected Methods


        /// <summary>
        /// Creates a copy of this channel.
        /// </summary>
        protected internal override Channel Copy()
		{
			MultipathFadingChannel copy = ( MultipathFadingChannel ) Channel.CreateCopy( this );

			// The copy needs its own collection owned by itself, so that its paths do not refer
			// back to the original channel.
			copy.pathCollection = new MultipathFadingPathCollection( copy );
			copy.pathCollection.CopyFromInnerList( pathCollection );

			// The table is cloned so that edits to the copy do not touch the original, and the
			// handler is bound to the copy, not to this instance.
			copy.dynamicFadingTable = dynamicFadingTable.Clone();
			copy.dynamicFadingTable.Modified += new EventHandler( copy.dynamicFadingTable_Modified );

			return( copy );
		}


		/// <summary>
		/// See description of this member.
		/// </summary>
		/// <param name="original">To be completed.</param>
		/// <param name="copy">To be completed.</param>
		[Conditional( "DEBUG" )]
		private void AssertDeepCopy( Channel original, Channel copy )
		{
			// Reflects over fields declared on the runtime type only. Inherited fields are not
			// checked.
			Type type = GetType();
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

			foreach( System.Reflection.FieldInfo field in type.GetFields( flags ) )
			{
				object originalReference = field.GetValue( original );
				object copyReference = field.GetValue( copy );
				if( object.ReferenceEquals( originalReference, copyReference ) )
				{
					if( originalReference != null )
					{
						string message = string.Format(
							"Failed to deep copy reference field '{0}'.", field.Name );
					}
				}
			}
		}


		/// <summary>
		/// See the description of this member.
		/// </summary>
		/// <returns>To be completed.</returns>
		internal override double GetImpairmentsBackoffFader()
		{
			// get impairments backoff from base class
			double backoff = base.GetImpairmentsBackoffFader();

			// count number of active paths
			int pathCount = 0;
			foreach( MultipathFadingPath path in Paths )
			{
				if( path.Enabled )
				{
					pathCount++;
				}
			}

			// try advanced algorithm, if possible
			if( this.Enabled && ( pathCount > 0 ) && this.DynamicFadingEnabled && ( this.DynamicFading.RowCount > 0 ) )
			{
				backoff = GetImpairmentsBackoffFaderDynamic();
			}

			return( backoff );
		}

		private double GetImpairmentsBackoffFaderDynamic()
		{
			// Starts at 1.0 so that the backoff is never below unity, even when all path backoffs
			// are smaller.
			double backoff = 1.0;

			int pathCount = pathCollection.Count;
			bool[] pathEnabled = new bool[ pathCount ];
			double[] linearPathGain = new double[ pathCount ];

			// enumerate paths and get path gains
			for( int i = 0; i < pathCount; i++ )
			{
				MultipathFadingPath path = pathCollection[ i ];
				if( path.Enabled )
				{
					// update temporary objects
					backoff = Math.Max( backoff, path.GetImpairmentsBackoff() );
					pathEnabled[ i ] = true;
					// Converts the loss in dB to a linear amplitude: 6 dB gives 10^(-0.3), about
					// 0.501. Disabled paths stay at 0 and add nothing to the sums.
					linearPathGain[ i ] = Math.Pow( 10, -path.Loss / 20 );
				}
			}

			// derive required headroom and backoff for dynamic fading table
			double maxGainSum = 0;
			double signalPowerSum = 0;
			double backoffToPowerSum = 0;

			// Holds the dwell time of the previous row, and 0.01 is the value the first row gets
			// when its own dwell time is NaN.
			double previousDwellTime = 0.01;

			const double DbToAmplitude = 1.0 / 20.0;
			int tableRowCount = dynamicFadingTable.RowCount;
			double[] dwellTimes = dynamicFadingTable.GetInternalDwellTimes();
			double[,] pathLosses = dynamicFadingTable.GetInternalPathLosses();
			int maxTablePaths = DynamicFadingTable.MaxPaths;
			for( int row = 0; row < tableRowCount; row++ )
			{
				double gainSum = 0;
				double powerSum = 0;

				double dwellTime = dwellTimes[ row ];
				// A NaN dwell time inherits the previous row's value, which is carried in
				// previousDwellTime. The first row then falls back to the 0.01 seed.
				if( double.IsNaN( dwellTime ) )
				{
					// use previous dwell time
					dwellTime = previousDwellTime;
				}
				previousDwellTime = dwellTime;

				for( int path = 0; path < pathCount; path++ )
				{
					double gain = linearPathGain[ path ];
					// Only the first DynamicFadingTable.MaxPaths paths are driven by the table.
					// Paths beyond that, and disabled paths, keep their static gain, which is zero
					// for disabled paths.
					if( pathEnabled[ path ] && ( path < maxTablePaths ) )
					{
						double tableLoss = pathLosses[ row, path ];
						// A NaN table loss means "no change", so the path keeps its last gain,
						// from an earlier row or the static loss, and the carried gain is stored
						// back for the rows that follow.
						if( ! double.IsNaN( tableLoss ) )
						{
							gain = Math.Pow( 10, -tableLoss * DbToAmplitude );
							linearPathGain[ path ] = gain;
						}
					}

					gainSum += gain;
					powerSum += gain * gain;
				}

				maxGainSum = Math.Max( maxGainSum, gainSum );
				backoffToPowerSum += dwellTime * powerSum;
				signalPowerSum += dwellTime;
			}

            // Worked example, two rows with dwell times 1 and 3 and power sums 2 and 0.5:
            // signalPowerSum 4, backoffToPowerSum 3.5, so the scale is sqrt(4/3.5), about 1.07.
            // Headroom is the largest row gain sum times the worst per-path backoff, scaled by
            // this RMS-power ratio. If every weighted power sum is zero the division yields
            // infinity or NaN.
            double tableBackoff = maxGainSum * backoff * Math.Sqrt(signalPowerSum / backoffToPowerSum);
		
		
			return( tableBackoff );
		}

		/// Crest factors: Pure Doppler Method = 1.41254; Rayleigh Method = 4.46684
		/// <summary>
		/// Gets calculated maximum linear sum of gains of all enabled paths in a fading channel
		/// using either the static or the dynamic fading regime
		/// </summary>
		/// <returns> a double value representing the maximum linear sum of gains of all the paths</returns>
		internal double GetMaxLinearPathGainSum()
		{
			// variables
			double maxGainSum = 0, gainSum = 0;
			double pathGain = 0;
			int pathCount = pathCollection.Count;
			double[] linearPathGain = new double[pathCount];
			bool[] pathEnabled = new bool[pathCount];

			// 1. For Static Fading Regime - calculate the gainsum directly here and return it
			// for each path - calculate the path gain* in linear units
			for (int i = 0; i < pathCount; i++)
			{
				MultipathFadingPath path = pathCollection[i];
				if (path.Enabled)
				{
					pathEnabled[i] = true;
					pathGain = Math.Pow(10, -path.Loss / 20);
					linearPathGain[i] = pathGain;
					gainSum += pathGain;
				}
			}
			// In static fading regime, we calculate the maxgainsum here itself
			if (!(DynamicFadingEnabled && DynamicFading.RowCount > 0)) return gainSum;
			
			// 2.For Dynamic Fading regime - calculate the maximum gainsum and return it
			const double DbToAmplitude = 1.0 / 20.0;
			int tableRowCount = dynamicFadingTable.RowCount;
			double[,] pathLosses = dynamicFadingTable.GetInternalPathLosses();
			int maxTablePaths = DynamicFadingTable.MaxPaths;
			for (int row = 0; row < tableRowCount; row++)
			{
				// Rows are applied in order, and gains carry forward through NaN cells, so each
				// row's sum depends on the rows before it.
				gainSum = 0;
				for (int path = 0; path < pathCount; path++)
				{
					pathGain = linearPathGain[path];
					if (pathEnabled[path] && (path < maxTablePaths))
					{
						double tableLoss = pathLosses[row, path];
						if (!double.IsNaN(tableLoss))
						{
							pathGain = Math.Pow(10, -tableLoss * DbToAmplitude);
							linearPathGain[path] = pathGain;
						}
					}

					gainSum += pathGain;
				}
				maxGainSum = Math.Max(maxGainSum, gainSum);
			}
			return maxGainSum;
		}

		/// <summary>
		/// Gets the minimum mobile speed.
		/// </summary>
		/// <returns>The minimum mobile speed.</returns>
		public double GetMinVehicleSpeed()
		{
			// v = fd·c/fc, the standard Doppler relation. CarrierFrequency must be nonzero, and
			// the speed units follow those of the Doppler and carrier values.
			return( GetMinDopplerFrequency() * SpeedOfLight / CarrierFrequency );
		}

		/// <summary>
		/// Gets the maximum mobile speed.
		/// </summary>
		/// <returns>The maximum mobile speed.</returns>
		public double GetMaxVehicleSpeed()
		{
			return( GetMaxDopplerFrequency() * SpeedOfLight / CarrierFrequency );
		}

		/// <summary>
		/// Gets the minimum Doppler frequency shift.
		/// </summary>
		/// <returns>The minimum Doppler frequency shift.</returns>
		public double GetMinDopplerFrequency()
		{
			if( FadingSimulation == null )
			{
				const string MessageText = "Channel not assigned to fading simulation.";
				throw new InvalidOperationException( MessageText );
			}

            // The lower limit depends on the simulation method: 0.01 for Jakes and 0.3 for any
            // other method.
            if (FadingSimulation.Method == SimulationMethod.Jakes)
            {
                return (0.01);
            }
            else
            {
                return (0.3);
            }
		}

		/// <summary>
		/// Gets the maximum Doppler frequency shift.
		/// </summary>
		/// <returns>The maximum Doppler frequency shift.</returns>
		public double GetMaxDopplerFrequency()
		{
			if (FadingSimulation == null)
			{
                const string MessageText = "Channel not assigned to fading simulation.";
                throw new InvalidOperationException(MessageText);
			}

            double maxDopplerFrequency = 0;
			// The returned limit is chosen only by the data-rate threshold of 5E7, not by the
			// carrier frequency.
			if (DataRate < 5E7)
                maxDopplerFrequency = 1900;
			else
                maxDopplerFrequency = 2400;

            return maxDopplerFrequency;
        }

        /// <summary>
        /// Gets the minimum Rayleigh frequency shift.
		/// </summary>
		/// <returns>The minimum Rayleigh frequency shift.</returns>
		public double GetMinRayleighFrequencyShift()
		{
			if( FadingSimulation == null )
			{
				const string MessageText = "Channel not assigned to fading simulation.";
				throw new InvalidOperationException( MessageText );
			}

			if( FadingSimulation.Method == SimulationMethod.Jakes )
			{
                return (0.01);
			}
			else
				return (0.0);
        }

		/// <summary>
        /// Gets the maximum Rayleigh frequency shift.
		/// </summary>
		/// <returns>The maximum Rayleigh frequency shift.</returns>
		public double GetMaxRayleighFrequencyShift()
		{
			if (FadingSimulation == null)
			{
				const string MessageText = "Channel not assigned to fading simulation.";
				throw new InvalidOperationException(MessageText);
			}

            double maxFrequencyShift = 0;
			if (DataRate < 5E7)
                maxFrequencyShift = 1900;
			else
                maxFrequencyShift = 2400;
            
			// Only the Jakes method allows a nonzero Rayleigh shift range. Other methods get 0 as
			// both limits.
			if (FadingSimulation.Method == SimulationMethod.Jakes)
			{
                return (maxFrequencyShift);
			}
            else
            {
                return (0.0);
            }
		}

		/// <summary>
		/// See the description of this member.
		/// </summary>
		/// <returns>To be completed.</returns>
		protected internal override PathCollection GetPathCollection()
		{
			return( pathCollection );
		}

		/// <summary>
		/// See the description of this member.
		/// </summary>
		internal override void OnFrequencyChanged()
		{
			base.OnFrequencyChanged();

			// Each path is notified after the base class has handled the frequency change.
			foreach( MultipathFadingPath path in Paths )
			{
				path.ChannelFrequencyChanged();
			}
		}

		/// <summary>
		/// Raises the PathAdded event.
		/// </summary>
		/// <param name="path">The added path.</param>
		protected internal override void OnPathAdded( Path path )
		{
			base.OnPathAdded( path );

			// set new path to most recently set vehicle speed
			SetAllPathsToMostRecentlySetVehicleSpeedIfNotJakes();
		}

		/// <summary>
		/// See the description of this member.
		/// </summary>
		internal void SetAllPathsToMostRecentlySetVehicleSpeedIfNotJakes()
		{
			FadingSimulation fadingSim = FadingSimulation;
			// Speeds are propagated only when there is no simulation or it uses FilteredNoise. The
			// Jakes method leaves each path's speed as it is.
			if( ( fadingSim == null ) || ( fadingSim.Method == SimulationMethod.FilteredNoise ) )
			{
				MultipathFadingPath.SetAllPathsToMostRecentlySetVehicleSpeed( Paths );
			}
		}

		#endregion Protected Methods

		#region Event Handlers

		private void dynamicFadingTable_Modified( object sender, EventArgs e )
		{
			RaiseModified();
		}

		#endregion Event Handlers

	}
}
