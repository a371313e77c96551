using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// DesignPattern: Aspect-Oriented Programming.
	/// Hardware Communication Interceptor.
	/// </summary>
	public class InstrumentInterceptorPro : IInstrumentInterceptor
	{
		private DataChangedEventHandler beforeDataChanged;
		private DataChangedEventHandler afterDataChanged;
		private IInstrumentSetup setup;
		private object component;
		private object oldValue;

		#region Events

		///<summary>
		///Used to pass changes to data before UI handling.
		///Occurs when a property setting will cause a change or may cause a change in the data.
		///The DataNotifyHandlerEventArgs contains details about the event data/info.
		///</summary>
		public event DataChangedEventHandler BeforeDataChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				this.beforeDataChanged += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				this.beforeDataChanged -= value; 
			}
		}

		///<summary>
		///Used to pass changes to data changes after UI handling.
		///Occurs after a property setting will cause a change or want should cause a change in the data.
		///The DataNotifyHandlerEventArgs contains details about the event data/info.
		///</summary>
		public event DataChangedEventHandler AfterDataChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				this.afterDataChanged += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				this.afterDataChanged -= value; 
			}
		}

		#endregion

		#region Interface Properties

		///<summary>
		///Flag to determinte if immediate mode is ON when getting property values.
		///When true, get are automatically to hardware and not just to software.
		///</summary>
		public virtual bool ImmediacyGet
		{
			get
			{ 
				return immediacyGet; 
			}
			set
			{ 
				immediacyGet = value; 
			}
		}
		///<summary>
		///Flag to determinte if immediate mode is ON when setting property values.
		///When true, set are automatically to hardware and not just to software.
		///</summary>
		public virtual bool ImmediacySet
		{
			get
			{ 
				return immediacySet; 
			}
			set
			{ 
				immediacySet = value; 
			}
		}

		///<summary>
		///key name of a property, value is the NumValueAttribute of that property
		///</summary>
		public virtual Hashtable HashNameNumValue
		{
			get
			{ 
				return hashNameNumValue; 
			}
		}

		#endregion

		private bool immediacyGet = false;
		private bool immediacySet = false;
		private Hashtable hashNameNumValue = new Hashtable();

		private PropertyInfo memberProperty = null;		// For Set$, Get$, GetValue, SetValue
		private string memberName = string.Empty;		// For Invoke

		/// <summary>
		/// Instrument Interceptor Constructor.
		/// </summary>
		public InstrumentInterceptorPro (IInstrumentSetup setup)
		{
			if (setup == null)
				throw new ArgumentNullException("setup");
			
			this.setup = setup;
		}

		///<summary>
		///<para>Filtering to Send.</para>
		///</summary>
		[NameFilter("Send$", EntryMode.Post)]
		[System.Diagnostics.Conditional("DEBUG")]
		public void PostSend (MethodContext context)
		{
			Console.WriteLine(context.Parameter[0]);
		}

		///<summary>
		///<para>Filtering to PostQuery.</para>
		///</summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[NameFilter("Query$", EntryMode.Post)]
		public void PostQuery (MethodContext context)
		{
			Console.WriteLine(context.Parameter[0]);
		}

		#region Pre and Post Property Set

		/// <summary>
		/// PreProcess property "Set".
		/// </summary>
		[NameFilter("set_", EntryMode.Pre)]
		public void PreSet (MethodContext context)
		{
			MethodInfo methodInfo = context.Method;
			// The setter name carries a "set_" prefix of four characters; the rest is the property
			// name used for lookup, caching and event args.
			memberName = methodInfo.Name.Substring(4);

			// Only reached for a method named exactly "set_", which has no property to look up.
			if (memberName.Length <= 0)	return;

			// Pre-Coupling
			PreCouple(context, memberName);

			// component, memberProperty and oldValue are fields, so PostSet relies on PreSet for
			// the same call having run just before it; nested or concurrent sets overwrite them.
			component = context.Target;
			Type componentType = component.GetType();
			memberProperty = componentType.GetProperty(memberName);
			// The value is read before the set runs, so event handlers and PostCouple receive the
			// value being replaced.
			oldValue = memberProperty.GetValue(component, null);

			if (beforeDataChanged != null)
				beforeDataChanged(component, new DataChangedEventArgs(memberName, oldValue));
		}

		/// <summary>
		/// PostProcess property "Set".
		/// </summary>
		[NameFilter("set_", EntryMode.Post)]
		public void PostSet (MethodContext context)
		{
			//verify the parameter is a numerical value, if so then trigger range verification by setting the value again.
			object parameter = context.Parameter[0];

			// Enums are value types with an integral type code, so they are excluded here to keep
			// them out of numeric limiting.
			if(parameter is ValueType && !(parameter is Enum))
			{
				switch(Convert.GetTypeCode(parameter))
				{
					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.Int32:
					case TypeCode.Int64:
					case TypeCode.UInt16:
					case TypeCode.UInt32:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.Decimal:

						// A limit put in HashNameNumValue by name takes precedence over the
						// NumValueAttribute declared on the property.
						NumValueAttribute numValueFromTable = hashNameNumValue[memberName] as NumValueAttribute;
                        
						NumValueAttribute[] numValueArray = null;

						// The attribute lookup runs once per property name; a property with no
						// attribute is cached with a default NumValueAttribute, which has range
						// checking off.
						if (numValueFromTable == null)
						{
							// Read CustomAttributes from memberProperty.
							numValueArray = memberProperty.GetCustomAttributes(typeof(NumValueAttribute), true) as NumValueAttribute[];

							// Limiting.
							if (numValueArray != null && numValueArray.Length > 0) 
								numValueFromTable = numValueArray[0];
							else
								numValueFromTable = new NumValueAttribute();

							// Cache in HashNameNumValue.
							hashNameNumValue.Add(memberName, numValueFromTable);
						}
						// Assigning Value clamps and snaps the number when range checking is on;
						// the cached attribute is shared, so its Value tracks the last set.
						numValueFromTable.Value = (decimal) Convert.ChangeType(parameter, typeof(decimal));

						// The clamped decimal is converted back to the parameter's own type so
						// SetValue accepts it, for example 20.0M back to a double 20.0.
						object clampedValue = Convert.ChangeType(numValueFromTable.Value, parameter.GetType());
						// This goes through reflection on the target object, so it writes the
						// limited value without passing through this set interceptor again.
						memberProperty.SetValue(context.Target, clampedValue, null);
						break;
					default:
						break;
				}
			}

			// Post-Coupling
			PostCouple(context, memberName, oldValue);

			if (afterDataChanged != null)
				afterDataChanged(component, new DataChangedEventArgs(memberName, oldValue));
		}

		#endregion

		/// <summary>
		///	Pre-Coupling Process.
		/// </summary>
		/// <param name="context">current context.</param>
		/// <param name="memberName">property name.</param>
		protected virtual void PreCouple(MethodContext context, string memberName)
		{
		}
		
		/// <summary>
		///	Post-Coupling Process.
		/// </summary>
		/// <param name="context">current context.</param>
		/// <param name="memberName">property name.</param>
		protected virtual void PostCouple(MethodContext context, string memberName, object oldValue)
		{
		}
	}
}
