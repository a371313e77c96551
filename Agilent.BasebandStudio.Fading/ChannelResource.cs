//---------------------------------------------------------------------
//
// File: "ChannelResource.cs"
//
// Description:
//    Fading Channel Resources and Configurations
//
//---------------------------------------------------------------------
using System;
using System.Windows.Forms;

using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Fading.HwSystem;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Creates a channel resource identity object from a user-defined hardware
	/// system.
	/// </summary>
	/// <remarks>
	/// The item corresponds to the dashed line on the left side of the
	/// Fading Studio user interface, with the exception that only one
	/// hardware system can be specified. For multipath fading channels,
	/// N510x signal generator and N514xD flexible digital interface,
	/// two separate items are required in the dashed line because they
	/// are two separate hardware systems.
	/// </remarks>
	public sealed class ChannelResource
	{
		#region Private Fields

		private string uniqueID;

		private Base_HwSystem hwSystem;

		private N5101AResource n5101AResource;

		private N5101AResource secondN5101AResource;

		private VisaDeviceResource visaDeviceResource;

		private Instrument source;

		private ISink sink;

		private ResourceList resources = new ResourceList();
	
		#endregion // Private Fields

		#region Life Cycle

		/// <summary>
		/// A null system is replaced by a default one, so every constructor leaves hwSystem,
		/// uniqueID, source and sink assigned.
		/// </summary>
		internal ChannelResource(N5101A_SigGen_HwSystem hwSystem)
		{
			if (hwSystem == null)
				hwSystem = new N5101A_SigGen_HwSystem();
			this.hwSystem = hwSystem;
			this.uniqueID = hwSystem.Name;

			// Only non-null devices go into the lock list, so Lock, Unlock and HasConflict cover
			// just the devices this system actually has.
			n5101AResource = hwSystem.N5101A;  // N5101AResource
			visaDeviceResource = hwSystem.VisaResource;

			this.resources = new ResourceList();
			if (n5101AResource != null)
				this.resources.Add(n5101AResource);
			if (visaDeviceResource != null)
				this.resources.Add(this.visaDeviceResource);

			this.source = new Hardware.SignalGenerator(hwSystem.VisaResourceName);
			// The signal generator acts as both source and sink; the cast requires the instrument
			// type to implement ISink.
			this.sink = (ISink)source;
		}

		/// <summary>
		/// Create an E5515C channel resource
		/// </summary>
		internal ChannelResource(N5101A_E5515C_HwSystem hwSystem)
		{
			if (hwSystem == null)
			{
				hwSystem = new N5101A_E5515C_HwSystem();
			}
			this.hwSystem = hwSystem;
			this.uniqueID = hwSystem.Name;

			this.n5101AResource = hwSystem.N5101A;  // N5101AResource
			this.visaDeviceResource = hwSystem.VisaResource;

			this.resources = new ResourceList();
			if (n5101AResource != null)
			{
				this.resources.Add(this.n5101AResource);
			}
			if (this.visaDeviceResource != null)
			{
				this.resources.Add(this.visaDeviceResource);
			}

			// The E5515C instrument serves as both source and sink, so the cast to ISink must hold
			// for that type.
			this.source = new Hardware.E5515C(hwSystem.VisaResourceName);
			this.sink = (ISink)source;
		}

		internal ChannelResource(N5101A_BlackBox_HwSystem hwSystem)
		{
			if (hwSystem == null)
			{
				hwSystem = new N5101A_BlackBox_HwSystem();
			}
			this.hwSystem = hwSystem;

			uniqueID = hwSystem.Name;

			this.n5101AResource = hwSystem.N5101A;  // N5101AResource
			// This system has no VISA device, so the lock list holds at most the N5101A.
			this.visaDeviceResource = null;

			this.resources = new ResourceList();
			if (n5101AResource != null)
			{
				this.resources.Add(this.n5101AResource);
			}

			// The instrument is built from the whole hardware system, not from a VISA resource
			// name, and is also used as the sink.
			this.source = new Hardware.BlackBox(hwSystem);
			this.sink = (ISink)source;
		}

		internal ChannelResource(DualN5101A_SigGen_HwSystem hwSystem)
		{
			if (hwSystem == null)
			{
				hwSystem = new DualN5101A_SigGen_HwSystem();
			}
			this.hwSystem = hwSystem;
			this.uniqueID = hwSystem.Name;

			n5101AResource = hwSystem.N5101A;	// N5101AResource
			// The second N5101A is added to the lock list, so locking this channel also reserves
			// it against other applications.
			secondN5101AResource = hwSystem.SecondN5101A;
			visaDeviceResource = hwSystem.VisaResource;

			this.resources = new ResourceList();
			if (n5101AResource != null)
				this.resources.Add(n5101AResource);
			if (secondN5101AResource != null)
				this.resources.Add(this.secondN5101AResource);
			if (visaDeviceResource != null)
				this.resources.Add(this.visaDeviceResource);

			this.source = new Hardware.SignalGenerator(hwSystem.VisaResourceName);
			this.sink = (ISink)source;
		}

		internal ChannelResource(DigitalInput_SigGen_HwSystem hwSystem)
		{
			if (hwSystem == null)
			{
				hwSystem = new DigitalInput_SigGen_HwSystem();
			}
			this.hwSystem = hwSystem;
			this.uniqueID = hwSystem.Name;

			this.n5101AResource = hwSystem.N5101A;	// N5101AResource
			this.secondN5101AResource = hwSystem.SecondN5101A;
			this.visaDeviceResource = hwSystem.VisaResource;

			this.resources = new ResourceList();
			if (n5101AResource != null)
				this.resources.Add(n5101AResource);
			if (secondN5101AResource != null)
				this.resources.Add(this.secondN5101AResource);
			if (visaDeviceResource != null)
				this.resources.Add(this.visaDeviceResource);

			// The data direction is set on the control before the N5102A is created, so the new
			// instrument sees the direction for this setup.
			hwSystem.N5102Control.DataDirection = N5102.N5102DataDirection.SignalGeneratorToFadingChannel;

			// For digital input the generator is the sink and the N5102A, fed from it, is the
			// source; this is the reverse of the digital output setup.
			this.sink = new Hardware.SignalGenerator(hwSystem.VisaResourceName);

			Hardware.N5102A n5102 = new Hardware.N5102A(
				this.secondN5101AResource, hwSystem.N5102Control, null, (Instrument)this.sink);
			// The N5102A source takes its input signal attributes from the hardware system.
			n5102.InputSignalAttributes = hwSystem.SignalAttributes;

			this.source = n5102;
		}

		internal ChannelResource(DigitalOutput_SigGen_HwSystem hwSystem)
		{
			if (hwSystem == null)
			{
				hwSystem = new DigitalOutput_SigGen_HwSystem();
			}
			this.hwSystem = hwSystem;
			this.uniqueID = hwSystem.Name;

			this.n5101AResource = hwSystem.N5101A;	// N5101AResource
			this.secondN5101AResource = hwSystem.SecondN5101A;
			this.visaDeviceResource = hwSystem.VisaResource;

			this.resources = new ResourceList();
			if (n5101AResource != null)
				this.resources.Add(n5101AResource);
			if (secondN5101AResource != null)
				this.resources.Add(this.secondN5101AResource);
			if (visaDeviceResource != null)
				this.resources.Add(this.visaDeviceResource);

			// The direction is the reverse of the digital input setup, so the generator is the
			// source and the N5102A is the sink.
			hwSystem.N5102Control.DataDirection = N5102.N5102DataDirection.FadingChannelToSignalGenerator;

			this.source = new Hardware.SignalGenerator(hwSystem.VisaResourceName);

			// The N5102A sink is given the generator as its upstream instrument and has no
			// downstream instrument.
			this.sink = new Hardware.N5102A(this.secondN5101AResource, hwSystem.N5102Control, this.source, null);
		}

		#endregion // Life Cycle
		internal Base_HwSystem HwSystem
		{
			get { return this.hwSystem; }
		}

		#region Properties

		/// <summary>
		/// Sets the unique identity name of the channel resource. Read/Write <see cref="string"/>.
		/// </summary>
		/// <remarks>
		/// This item can be re-named at run time by code, however this will not
		/// undo the changes made in the Fading Studio system configuration (.xml)
		/// file.
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		/// If <see cref="Name"/> is set to a null reference.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If <see cref="Name"/> is set to another channel items name.
		/// </exception>
		/// <seealso cref="Description"/>
		public string Name
		{
			get { return this.hwSystem.Name; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("Name");

				// Setting the current name again skips the uniqueness check and does not raise
				// UniqueIDChanged.
				if (value != hwSystem.Name)
				{
					// Uniqueness is checked against every configured resource except this
					// instance; a match throws before anything is renamed.
					foreach (ChannelResource resource in
						ChannelResource.GetChannelResources())
					{
						if ((!Object.ReferenceEquals(this, resource))
						&& value == resource.Name)
						{
							string message = string.Format(
								"The name '{0}' is not unique. Please use a different name.",
								value);
							throw new ArgumentException(message, "Name");
						}
					}

					// The system name and uniqueID are changed together, and listeners are
					// notified only after both are updated.
					hwSystem.Name = value;
					this.uniqueID = value;
					this.RaiseUniqueIDChangedEvent();
				}
			}
		}

		/// <summary>
		/// Displays a generic description of the hardware system. Read-only.
		/// </summary>
		/// <seealso cref="Name"/>
		public string Description
		{
			get { return hwSystem.SystemDescription; }
		}

		internal bool IsSimulatedHardware
		{
			get { return this.hwSystem.IsSimulation; }
		}

		internal N5101AResource N5101AResource
		{
			get { return this.n5101AResource; }
		}

		internal N5101AResource SecondN5101AResource
		{
			get { return this.secondN5101AResource; }
		}

		/// <summary>
		/// Displays a Fading Studio <see cref="Instrument"/>
		/// object controlling the source device. Read-only.
		/// </summary>
		/// <remarks>
		/// This can be used to pass the source device to fading studio
		/// objects. For example, the user can define the following:
		/// <para>
		/// <code>
		///		// waveformSource is the source instrument
		///		<see cref="Channel"/> channelFading = new MultipathFadingChannel();
		///		<see cref="WaveformSourceSettings"/> settings = new <see cref="WaveformSourceSettings.WaveformSourceSettings">WaveformSourceSettings</see>(waveformSource);
		///		settings.<see cref="WaveformSourceSettings.Connect">Connect</see>();
		///		settings.<see cref="WaveformSourceSettings.Apply">Apply</see>(channelFading);
		///		channelFading.<see cref="Channel.Calculate">Calculate</see>();
		/// </code>
		/// </para>
		/// </remarks>
		public Instrument Source
		{
			get { return this.source; }
		}

		/// <summary>
		/// Displays the Fading Studio <see cref="Instrument"/>
		/// object controlling the sink device. Read-only.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Not all channel resources will have an appropriate sink device. When no
		/// sink device is available, this property will have a null reference.
		/// </para>
		/// <para>
		/// This can be used to pass the sink device to fading studio objects.
		/// For example, the user can define the following:
		/// <code>
		///		<see cref="Channel"/> channelFading = new MultipathFadingChannel();
		///		<see cref="Instrument"/> waveformSink = (<see cref="Instrument"/>)[<see cref="ChannelResource"/>].Sink;
		///		<see cref="FadingSimulationSinkSettings"/> settings = new FadingSimulationSinkSettings(waveformSink);
		///		settings.Connect();
		///		settings.ApplySink();
		///		channelFading.Calculate();
		/// </code>
		/// </para>
		/// </remarks>
		public object Sink
		{
			get { return this.sink; }
		}

		internal string UniqueID
		{
			get { return this.uniqueID; }
		}

		#endregion // Properties

		#region ChannelResourceCollection

		/// <summary>
		/// Reads the system configuration file and creates an array of fading
		/// channel resources corresponding to the hardware device items in the
		/// system.
		/// </summary>
		/// <returns>Returns an array of <see cref="ChannelResource"/> items.</returns>
		/// <remarks>
		/// The item corresponds to the dashed line on the left side of the
		/// Fading Studio user interface, with the exception that only one
		/// system hardware device can be specified. For multipath fading
		/// channels, N510x signal generator and N514xD flexible digital
		/// interface, two separate items are required in the dashed line
		/// because they are two separate hardware devices.
		/// </remarks>
		public static ChannelResource[] GetChannelResources()
		{
			return SystemConfigurationManager.GetChannelResources();
		}

		internal static ChannelResource CreateInstance(Base_HwSystem hwSystem)
		{
			if (hwSystem == null)
			{
				throw new ArgumentNullException("hwSystem");
			}

			// Matching uses exact type equality, so a subclass of a supported system type falls
			// through to the ArgumentException.
			if  (hwSystem.GetType().Equals(typeof(N5101A_SigGen_HwSystem)))
			{
				return new ChannelResource((N5101A_SigGen_HwSystem)hwSystem);
			}
			else if (hwSystem.GetType().Equals(typeof(N5101A_E5515C_HwSystem)))
			{
				return new ChannelResource((N5101A_E5515C_HwSystem)hwSystem);
			}
			else if (hwSystem.GetType().Equals(typeof(N5101A_BlackBox_HwSystem)))
			{
				return new ChannelResource((N5101A_BlackBox_HwSystem)hwSystem);
			}
			else if (hwSystem.GetType().Equals(typeof(DigitalInput_SigGen_HwSystem)))
			{
				return new ChannelResource((DigitalInput_SigGen_HwSystem)hwSystem);
			}
			else if (hwSystem.GetType().Equals(typeof(DigitalOutput_SigGen_HwSystem)))
			{
				return new ChannelResource((DigitalOutput_SigGen_HwSystem)hwSystem);
			}
			else if (hwSystem.GetType().Equals(typeof(DualN5101A_SigGen_HwSystem)))
			{
				return new ChannelResource((DualN5101A_SigGen_HwSystem)hwSystem);
			}
			else
			{
				throw new ArgumentException("Unsupported hardware system type.");
			}
		}

		internal event EventHandler UniqueIDChanged;

		private void RaiseUniqueIDChangedEvent()
		{
			if (this.UniqueIDChanged != null)
				this.UniqueIDChanged(this, EventArgs.Empty);
		}

		#endregion // ChannelResourceCollection

		#region Methods

		/// <summary>
		/// Locks the resource.
		/// </summary>
		/// <param name="timeout">Time to wait for the lock.</param>
		/// <exception cref="ApplicationException">Check the message string...</exception>
		public void EnsureLocked(TimeSpan timeout)
		{
			this.EnsureLocked(timeout, false);
		}

		internal void EnsureLocked(TimeSpan timeout, bool releaseAndRetry)
		{
			// The first attempt waits for up to the full timeout.
			bool locked = this.Lock(timeout);
			if (!locked)
			{
				if (releaseAndRetry)
				{
					// With releaseAndRetry set, any hold on this resource list is released and the
					// lock is tried once more with no wait.
					this.Unlock();
					locked = this.Lock(TimeSpan.Zero);
				}
			}
			if (!locked)
			{
				// The same exception is thrown whether or not a retry was made, so callers cannot
				// tell the two failures apart.
				string message = "The Fading Channel Resource is in use by another process."
					+ "\r\nResource:  \"" + this.Description + "\""
					+ "\r\n\r\nPlease check to make sure no other applications are using the resource and try again.";
				throw new ApplicationException(message);
			}
		}

		/// <summary>
		/// Gets an exclusive lock on the resource, scoped to the application level.
		/// </summary>
		/// <param name="timeout"><see cref="TimeSpan"/>
		/// object to specify the time to wait.</param>
		/// <returns>
		/// Returns true if successful; otherwise returns false.
		/// </returns>
		/// <remarks>
		/// Only one application can have a lock on the resource at a time.
		/// The lock is completely independent from the <see cref="Instrument.IsConnected"/> property.
		/// <para>
		/// This is designed to avoid interference with other applications
		/// that may be accessing the same resource. Be sure to release
		/// the lock with the <see cref="Unlock"/> method when your application
		/// is done using the resource.
		/// </para>
		/// </remarks>
		/// <seealso cref="Unlock"/>
		public bool Lock(TimeSpan timeout)
		{
			// All devices in the list are acquired together; an empty list is passed on as it is.
			return Resource.Acquire(this.resources, timeout);
		}

		/// <summary>
		/// Releases the lock on the resource
		/// </summary>
		/// <seealso cref="Lock"/>
		public void Unlock()
		{
			Resource.Release(this.resources);
		}

		/// <summary>
		/// Compare resource addresses
		/// </summary>
		/// <param name="resource">The resource to compare with</param>
		/// <returns>The truth value of whether the two channel resource have the same address</returns>
		/// <remarks>
		/// If any of the resources have the same address, then the method will return true.
		/// </remarks>
		public bool HasConflict(ChannelResource resource)
		{
			if (resource == null)
				return false;

			// This compares every pair of devices, so any one shared address counts as a conflict,
			// and a channel with no devices never conflicts.
			foreach (Resource res1 in this.resources)
			{
				foreach (Resource res2 in resource.resources)
				{
					if (res1.Address.Equals(res2.Address))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Indicates whether the channel resource is valid
		/// </summary>
		/// <param name="message">Receives the error message, or a null reference if valid.</param>
		/// <returns>The truth value of whether all required hardware devices exist.
		/// If it's invalid, the message parameter will reflect a generic error message
		/// about which hardware devices were not found.
		/// </returns>
		/// <remarks>
		/// For GUI usage. Checks that the N5101A device is present.
		/// </remarks>
		public bool IsValid(out string message)
		{
			message = null;
			bool res = true;

			// Only the first N5101A is checked; a missing second N5101A or VISA device does not
			// make the resource invalid.
			if (this.N5101AResource == null)
			{
				res = false;
				message = "The N5101A device is not found.";
			}

			return res;
		}

		#endregion // Methods
	}
}
