using System;
using System.Runtime.CompilerServices;

using Agilent.SignalStudio.DynamicProxy;

using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Instrument Setup
	/// </summary>
	public sealed class InstrumentSetupPro : IInstrumentSetup
	{
		private Instrument		proxy;
		private IInstrumentInterceptor		interceptor;
		private Instrument		target;
		private UpdateInstrumentEventHandler beforeFromInstrument;
		private UpdateInstrumentEventHandler afterFromInstrument;
		private UpdateInstrumentEventHandler beforeToInstrument;
		private UpdateInstrumentEventHandler afterToInstrument;

		#region Interface Properties

		/// <summary>
		/// Gets the proxy of the instrument.
		/// </summary>
		public Instrument Proxy
		{
			get{ return proxy; }
		}

		/// <summary>
		/// Gets the interceptor of the instrument.
		/// </summary>
		public IInstrumentInterceptor Interceptor
		{
			get { return interceptor; }
		}

		/// <summary>
		/// Gets the target of the instrument.</summary>
		public Instrument Target
		{
			get { return target; }
		}

		#endregion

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

		#region Construct

		/// <summary>
		/// Instrument Setup Constructor.
		/// </summary>
		public InstrumentSetupPro(Instrument target)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			this.target = target;
			interceptor = new InstrumentInterceptorPro(this);

			ProxyGenerator proxyGenerator = Dynamic.GetProxyGenerator();
			// The generated type name differs from the "Runtime" prefix InstrumentSetup uses,
			// which keeps proxies made by both setups apart.
			string pn = "RuntimeProxy"+ target.GetType().Name;
			Type proxyType = proxyGenerator.GetType(target.GetType(), interceptor.GetType(), pn);
			proxy = Activator.CreateInstance(proxyType, new Object[]{target, interceptor}) as Instrument;
		}
		#endregion

		#region Update To/From Instrument

		/// <summary>
		/// Update value from instrument.
		/// </summary>
		public void UpdateFromInstrument()
		{
			// BeforeFromInstrument event.
			if (beforeFromInstrument != null)
				beforeFromInstrument(this, new UpdateInstrumentEventArgs(null));

			// AfterFromInstrument event.
			if (afterFromInstrument != null)
				afterFromInstrument(this, new UpdateInstrumentEventArgs(null));
		}

		/// <summary>
		/// Update value to instrument.
		/// </summary>
		public void UpdateToInstrument()
		{
			// BeforeToInstrument event.
			if (beforeToInstrument != null)
				beforeToInstrument(this, new UpdateInstrumentEventArgs(null));

			// AfterToInstrument event.
			if (afterToInstrument != null)
				afterToInstrument(this, new UpdateInstrumentEventArgs(null));
		}
		
		#endregion
	}
}
