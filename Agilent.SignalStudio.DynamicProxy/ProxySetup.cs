using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Xsl;
using System.Reflection;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Defines the creator for anther class that will inherite DynamicSetup. It supports method to
	/// generate instance that is inherited from the type passed in the constructor.
	/// </summary>
	public class ProxySetup
	{		
		#region Constructor

		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		/// <param name="interceptor">Specifies the interceptor that implements the target type.</param>
		public ProxySetup(BaseInterceptor interceptor)
		{
			if(interceptor == null)
			{
				throw new System.ArgumentNullException("interceptor");
			}
			
			this.interceptor = interceptor;
			
			// For implementing some method in interceptor.
			this.interceptor.Setup = this;
		}
		#endregion Constructor

		#region Public Attribute
		/// <summary>
		/// Gets the interceptor for all created instances.
		/// </summary>
		public BaseInterceptor Interceptor
		{
			get
			{
				return this.interceptor;
			}
		}

		/// <summary>
		/// Gets or sets the object that to be converted as a proxy object first.
		/// </summary>
		public object RootTarget
		{
			get
			{
				return this.rootTarget;
			}
			set
			{
				this.rootTarget = value;
			}
		}

		/// <summary>
		/// Gets or sets the flag which determine whether or not the API mode is enable.
		/// </summary>
		public bool IsApiMode
		{
			get
			{
				return this.isApiMode;
			}
			set
			{
				this.isApiMode = value;
			}
		}
		#endregion Public Attribute



		#region Public Method

		public object GetProxy(object target)
		{
			if(target == null)
			{
				throw new System.ArgumentNullException("target");
			}

			// Objects that already expose an interceptor are treated as proxies and returned
			// unchanged, so a proxy is never wrapped twice.
			if(target is IInterceptorProvider)
			{
				return target;
			}



			// One proxy is cached per target, so repeated reads give the same proxy instance.
			object proxy = this.hashTarget[target]; 
			if(proxy == null)
			{
				proxy = generator.CreateInstance(target, this.interceptor);
				this.hashTarget[target] = proxy; 
			} 
			return proxy;
		}


		/// <summary>
		/// Removes(detaches) the specified object.
		/// </summary>
		/// <param name="target">
		/// Specifies the target corresponding to the proxy object to be removed.
		/// </param>
		public void Remove(object target)
		{
			if(target == null)
			{
				throw new System.ArgumentNullException("target");
			}


			IProxyTargetProvider pProvider = this.hashTarget[target] as IProxyTargetProvider;
			if(pProvider != null)
			{
				// Marks the proxy closed before dropping it, so any reference still held reads raw
				// target values.
				pProvider.ProxyClosed = true;
				this.hashTarget.Remove(target); 
			}
		}


		/// <summary>
		/// Removes(detaches) the specified object and all related proxy objects that be created.
		/// </summary>
		/// <param name="target">
		/// Specifies the target corresponding to the proxy object to be removed.
		/// </param>
		public void RecurseRemove(object target)
		{
			if(target == null)
			{
				return;
			}

			this.Remove(target);



			ICollection col = target as ICollection;
			if(col != null)
			{
				// Collections drop their cached proxy list or array, then each element is removed
				// in turn.
				this.Interceptor.HashArray.Remove(col);
				foreach(object item in col)
				{
					this.RecurseRemove(item);
				}
				return;
			}

			
			PropertyDescriptorCollection childCol = TypeDescriptor.GetProperties(target, true);
			
			foreach(PropertyDescriptor item in childCol)
			{
				// Value and string properties cannot hold proxied objects, so they are skipped.
				if(item.PropertyType.IsValueType || item.PropertyType == typeof(string))
				{
					continue;
				}

				PropertyDescriptorCollection col1 = item.GetChildProperties();
				if(col1.Count <= 0)
				{
					continue;
				}
				this.RecurseRemove(item.GetValue(target));
			}
		}

		#endregion Public Method


		#region Private Field
		private BaseInterceptor interceptor;

		private object rootTarget = null;
		private bool isApiMode = false;

		private Hashtable hashTarget = new Hashtable();
		// Method generator
		private ProxyGenerator generator = Dynamic.GetProxyGenerator();

		#endregion Private Field
	}
}
