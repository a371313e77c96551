/*
 * Stands in for the property accessors of a dynamic proxy around an instrument object. The
 * NameFilter-tagged methods replace the proxied calls: Address and TimeOutInMS go straight to
 * setup.Target, while other getters and setters work on a cache keyed by property name. The real
 * target is touched only when ImmediacyGet or ImmediacySet is true. A set raises BeforeDataChanged
 * and AfterDataChanged around the write, and numeric values are passed through a NumValueAttribute
 * kept for each property.
 */
using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	public class InstrumentInterceptor : IInstrumentInterceptor
	{
		/// <summary>
		/// Both flags start false, so reads and writes use only the cache until a caller turns them
		/// on.
		/// </summary>
		private bool immediacyGet = false;
		private bool immediacySet = false;
		/// <summary>
		/// Maps a property name to one NumValueAttribute instance, which each later numeric set of
		/// that property reuses; it is exposed through HashNameNumValue.
		/// </summary>
		private Hashtable hashNameNumValue = new Hashtable();
		/// <summary>
		/// Maps a property name to its last cached value, which is what the replaced getters
		/// return.
		/// </summary>
		private Hashtable hashNameValue = new Hashtable();
		private DataChangedEventHandler beforeChangeEvent;
		private DataChangedEventHandler afterChangeEvent;
		private IInstrumentSetup setup;

		public event DataChangedEventHandler BeforeDataChanged
		{
			add
			{
				this.beforeChangeEvent += value;
			}
			remove
			{
				this.beforeChangeEvent -= value;
			}
		}

		public event DataChangedEventHandler AfterDataChanged
		{
			add
			{
				this.afterChangeEvent += value;
			}
			remove
			{
				this.afterChangeEvent -= value;
			}
		}

		public virtual bool ImmediacyGet
		{
			get
			{
				return this.immediacyGet;
			}
			set
			{
				this.immediacyGet = value;
			}
		}

		public virtual bool ImmediacySet
		{
			get
			{
				return this.immediacySet;
			}
			set
			{
				this.immediacySet = value;
			}
		}

		public virtual Hashtable HashNameNumValue
		{
			get
			{
				return this.hashNameNumValue;
			}
		}

		public InstrumentInterceptor(IInstrumentSetup setup)
		{
			if(setup == null)
			{
				throw new ArgumentNullException("setup");
			}
			this.setup = setup;
		}

		#region Replace Method
		/// <summary>
		/// Address is read from setup.Target rather than from the cache.
		/// </summary>
		[NameFilter("get_Address$", EntryMode.Replace)]
		public string ReplaceGetAddress()
		{
			return setup.Target.Address;
		}

		[NameFilter("get_TimeOutInMS$", EntryMode.Replace)]
		public int ReplaceGetTimeOutInMS()
		{
			return this.setup.Target.TimeOutInMS;
		}

		[NameFilter("set_TimeOutInMS$", EntryMode.Replace)]
		public void ReplaceSetTimeOutInMS(int timeOut)
		{
			this.setup.Target.TimeOutInMS = timeOut;
		}

		/// <summary>
		/// The first read seeds the cache from GetDefaultValue. A null default returns null without
		/// caching, so the next read tries again. With ImmediacyGet on, the real getter runs on the
		/// target and its result replaces the cache entry; any exception is rethrown as
		/// InstrumentException.
		/// </summary>
		[NameFilter("get_", EntryMode.Replace)]
		public object RepalceGet(MethodContext context)
		{
			string propertyName = GetPropertyName(context);
			if(this.hashNameValue.Contains(propertyName) == false)
			{
				// The property and its attributes are looked up on the proxy's base type.
				object o = GetDefaultValue(context.Proxy.GetType().BaseType, propertyName);
				if(o != null)
				{
					this.hashNameValue.Add(propertyName, o);
				}
				else
				{
					return null;
				}
			}

			//Immediacy get the value
			if(ImmediacyGet == true)
			{
				try
				{
					this.hashNameValue[propertyName] = context.Method.Invoke(context.Target, context.Parameter);
				}
				catch(Exception e)
				{
					throw new InstrumentException(e.Message, e);
				}
			}

			return this.hashNameValue[propertyName];
		}

		[NameFilter("set_", EntryMode.Replace)]
		public void RepalceSet(MethodContext context)
		{			
			string propertyName = GetPropertyName(context);
			object value = context.Parameter[0];
			// oldValue is the previous cache entry, which is null if the property was never read
			// or set; the cache takes the new value before any handler runs.
			object oldValue = this.hashNameValue[propertyName];
			this.hashNameValue[propertyName] = value;

			Type type = context.Proxy.GetType().BaseType;
			PropertyInfo pi = type.GetProperty(propertyName);


			if(this.beforeChangeEvent != null)
			{
				DataChangedEventArgs e = new DataChangedEventArgs(propertyName, oldValue);
				// Handled starts equal to ImmediacySet. ImmediacySet reads false while the
				// handlers run and gets its prior value back in the finally block, even if a
				// handler throws.
				e.Handled = ImmediacySet;
				bool immediacy = ImmediacySet;
				ImmediacySet = false;
				try
				{
					this.beforeChangeEvent(context.Proxy, e);
				}
				finally
				{
					ImmediacySet = immediacy;
				}
			}

			//To set the property instrument's must to immediacy, user can custom beforeChangeEvent handler to set it
			if(ImmediacySet == true)
			{
				try
				{
					// The real setter runs first, and the cache then stores what the target
					// reports when read back, not the value passed in.
					context.Method.Invoke(context.Target, context.Parameter);
					object targetValue = pi.GetValue(context.Target, null);
					this.hashNameValue[propertyName] = targetValue;
				}
				catch(Exception e)
				{ 
					throw new InstrumentException(e.Message, e);
				}
			}
			else if(value is System.ValueType && value is System.Enum == false)
			{
				// TypeCode.SByte through Decimal spans the numeric codes. Boolean and Char are below
				// SByte, so bools and chars are cached as given.
				TypeCode code = Type.GetTypeCode(value.GetType());
				//it is a num
				if(TypeCode.SByte <= code && code <= TypeCode.Decimal)
				{
					NumValueAttribute attribute = this.hashNameNumValue[propertyName] as NumValueAttribute;
					if(attribute == null)
					{
						NumValueAttribute[] numValues = pi.GetCustomAttributes(typeof(NumValueAttribute), true) as NumValueAttribute[];
						if(numValues != null && numValues.Length > 0)
						{
							attribute = numValues[0];
						}
						else
						{
							attribute = new NumValueAttribute();
						}
						this.hashNameNumValue.Add(propertyName, attribute);
					}
					// The value is assigned to the attribute as a decimal, and the cache stores
					// whatever attribute.Value returns, converted back to the caller's type; an
					// int goes in as decimal and is cached as an int.
					attribute.Value = (decimal)Convert.ChangeType(value, typeof(decimal));
					this.hashNameValue[propertyName] = Convert.ChangeType(attribute.Value, value.GetType());
				}
			}


			if(this.afterChangeEvent != null)
			{
				// Same pattern as the before-change call, now with the cache already updated.
				DataChangedEventArgs e = new DataChangedEventArgs(propertyName, oldValue);
				e.Handled = ImmediacySet;
				bool immediacy = ImmediacySet;
				ImmediacySet = false;
				try
				{
					this.afterChangeEvent(context.Proxy, e);
				}
				finally
				{
					ImmediacySet = immediacy;
				}
			}
		}
		#endregion

		#region Support function
		static private string GetPropertyName(MethodContext context)
		{
			string name = context.Method.Name;
			// Drops the four-character "get_" or "set_" prefix, so "set_Frequency" gives
			// "Frequency".
			return name.Substring(4, name.Length - 4);
		}

		/// <summary>
		/// Tries in order: DefaultValueAttribute, then the NumValueAttribute Value converted to the
		/// property type, then an empty string for string properties, then a new instance for value
		/// types or types with a parameterless constructor, otherwise null. A property not found on
		/// the type throws ArgumentOutOfRangeException.
		/// </summary>
		static public object GetDefaultValue(Type type, string propertyName)
		{
			PropertyInfo pi = type.GetProperty(propertyName);
			if(pi != null)
			{
				DefaultValueAttribute[] defaultValues = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true) as DefaultValueAttribute[];
				if(defaultValues != null && defaultValues.Length > 0)
				{
					return defaultValues[0].Value;
				}
				NumValueAttribute[] numValues = pi.GetCustomAttributes(typeof(NumValueAttribute), true) as NumValueAttribute[];
				if(numValues != null && numValues.Length > 0)
				{
					return Convert.ChangeType(numValues[0].Value, pi.PropertyType);
				}

				if(pi.PropertyType == typeof(string))
				{
					return string.Empty;
				}
				else if(pi.PropertyType.GetConstructor(new Type[0]) != null || pi.PropertyType.IsValueType)
				{
					return Activator.CreateInstance(pi.PropertyType);					
				}
				
				return null;
			}

			throw new ArgumentOutOfRangeException("propertyName", "The property is not reflected");
		}
		#endregion
	}
}
