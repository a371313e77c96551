using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

using Agilent.SignalStudio.DynamicProxy;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Instrument Setup
	/// </summary>
	public sealed class InstrumentSetup : IInstrumentSetup
	{
		private UpdateInstrumentEventHandler beforeFromInstrument;
		private UpdateInstrumentEventHandler afterFromInstrument;
		private UpdateInstrumentEventHandler beforeToInstrument;
		private UpdateInstrumentEventHandler afterToInstrument;
		private Instrument		proxy;
		private IInstrumentInterceptor		interceptor;
		private Instrument		target;

		#region Events
		/// <summary>
		/// Occurs before from instrument.
		/// </summary>
		public event UpdateInstrumentEventHandler BeforeFromInstrument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ 
				this.beforeFromInstrument += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{ 
				this.beforeFromInstrument -= value;
			}
		}
		/// <summary>
		/// Occurs after from instrument.
		/// </summary>
		public event UpdateInstrumentEventHandler AfterFromInstrument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ 
				this.afterFromInstrument += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{ 
				this.afterFromInstrument -= value;
			}
		}
		/// <summary>
		/// Occurs before to instrument.
		/// </summary>
		public event UpdateInstrumentEventHandler BeforeToInstrument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ 
				this.beforeToInstrument += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{ 
				this.beforeToInstrument -= value;
			}
		}
		/// <summary>
		/// Occurs after to instrument.
		/// </summary>
		public event UpdateInstrumentEventHandler AfterToInstrument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ 
				this.afterToInstrument += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{ 
				this.afterToInstrument -= value;
			}
		}
		#endregion

		#region Interface Properties

		///<summary>Gets the proxy of the instrument.</summary>
		public Instrument Proxy
		{
			get{ return proxy; }
		}

		///<summary>Gets the interceptor of the instrument.</summary>
		public IInstrumentInterceptor Interceptor
		{
			get { return interceptor; }
		}

		///<summary>Gets the target of the instrument.</summary>
		public Instrument Target
		{
			get { return target; }
		}

		#endregion

		/// <summary>
		/// ImmediacySet.
		/// </summary>
		public bool ImmediacySet
		{
			get { return Interceptor.ImmediacySet; }
			set { Interceptor.ImmediacySet = value; }
		}

		/// <summary>
		/// ExcludedProperty.
		/// </summary>
		private string[] excludedProperty = new string[] 
			{
				"Address",
				"TimeOutInMS"
			};

		/// <summary>
		/// Instrument Setup Constructor.
		/// </summary>
		public InstrumentSetup(Instrument target)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			this.target = target;
			interceptor = new InstrumentInterceptor(this);

			ProxyGenerator proxyGenerator = Dynamic.GetProxyGenerator();
			string pn = "Runtime" + target.GetType().Name;
			Type proxyType = proxyGenerator.GetType(target.GetType(), interceptor.GetType(), pn);
			proxy = Activator.CreateInstance(proxyType, new Object[]{target, interceptor}) as Instrument;
		}

		/// <summary>
		/// Update value from instrument.
		/// </summary>
		public void UpdateFromInstrument()
		{
			string idn = string.Empty;
			// An empty or null identification reply is taken as no instrument, and nothing is
			// copied or raised.
			idn = target.Query("*idn?");

			if (idn != null && idn != string.Empty)
			{
				// Backup immediacySet flag.
				bool immediacySet = interceptor.ImmediacySet;
				// immediacySet = false to avoid set nonnecessary data to instrument.
				interceptor.ImmediacySet = false;

				// Retrieve all properties' InstrumentInfo.
				PropertyInfo[] pis = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance );
				ArrayList filterPi = FilterPropertyInfo(pis);

				// BeforeFromInstrument event.
				if (beforeFromInstrument != null)
					beforeFromInstrument(this, new UpdateInstrumentEventArgs(filterPi));

				// GetValue from Instrument and SetValue to Proxy.
				object val;
				try
				{
				foreach (PropertyInfo pi in filterPi)
				{
					if (pi.CanRead && pi.CanWrite)
					{
						// Each read comes from the target, the object holding the instrument
						// connection, while each write goes through the proxy so limits and
						// coupling apply.
						val = pi.GetValue(target, null);
						pi.SetValue(proxy, val, null);
					}
				}
				}
				finally
				{
					// Revert immediacySet flag, even if a getter or setter throws.
					interceptor.ImmediacySet = immediacySet;
				}

				// AfterFromInstrument event.
				if (afterFromInstrument != null)
					afterFromInstrument(this, new UpdateInstrumentEventArgs(filterPi));
			}
		}

		/// <summary>
		/// Update value to instrument.
		/// </summary>
		public void UpdateToInstrument()
		{
			string idn = string.Empty;
			idn = target.Query("*idn?");

			if (idn != null && idn != string.Empty)
			{	
				// Backup immediacyGet flag.
				bool immediacyGet = Interceptor.ImmediacyGet;
				// immediacyGet = false to avoid set nonnecessary data to instrument.
				Interceptor.ImmediacyGet = false;

				// Retrieve all properties' InstrumentInfo.
				PropertyInfo[] pis = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance );
				ArrayList filterPi = FilterPropertyInfo(pis);

				// BeforeToInstrument event.
				if (beforeToInstrument != null)
					beforeToInstrument(this, new UpdateInstrumentEventArgs(filterPi));

				// GetValue from Proxy and SetValue to Instrument.
				object val;
				try
				{
				foreach (PropertyInfo pi in filterPi)
				{
					// Settings marked inactive or read-only for the current model and mode are
					// never sent to the instrument.
					if (pi.CanRead && pi.CanWrite && 
						ActiveNote.GetValue(proxy, pi.Name) &&
						!ReadOnlyNote.GetValue(proxy, pi.Name))
					{
						// The value is read from the proxy and written to the target directly,
						// skipping interception on the target side.
						val = pi.GetValue(proxy, null);
						pi.SetValue(target, val, null);
					}
				}
				}
				finally
				{
					// Revert immediacyGet flag, even if a getter or setter throws.
					Interceptor.ImmediacyGet = immediacyGet;
				}
				
				// AfterToInstrument event.
				if (afterToInstrument != null)
					afterToInstrument(this, new UpdateInstrumentEventArgs(filterPi));
			}
		}
		
		/// <summary>
		/// Filter some properties, don't want to read them or set them.
		/// </summary>
		/// <param name="propertyInfo">all properties.</param>
		/// <returns>filtered properties.</returns>
		private ArrayList FilterPropertyInfo (PropertyInfo[] propertyInfo)
		{
			// Address and TimeOutInMS describe the connection itself, not instrument state, so
			// they are neither copied nor sent.
			ArrayList filterPropertyInfo = new ArrayList(propertyInfo.Length);
			bool isExcludedProperty;
			int i;

			foreach (PropertyInfo pi in propertyInfo)
			{
				isExcludedProperty = false;
				// Names are compared by exact, case-sensitive match.
				for (i = 0; i < excludedProperty.Length; i++)
				{
					if (excludedProperty[i] == pi.Name)
					{
						isExcludedProperty = true;
						break;
					}
				}

				if (!isExcludedProperty)
					filterPropertyInfo.Add(pi);
			}

			return filterPropertyInfo;
		}
	}
}
