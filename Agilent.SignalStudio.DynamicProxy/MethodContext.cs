using System;
using System.Reflection;



namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Each method within interceptor contains this class as paramter. It can record the context.
	/// </summary>
	public class MethodContext
	{
		#region Constructor

		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		/// <param name="target">Specifies the target object.</param>
		/// <param name="method">Specifies the method of the target.</param>
		/// <param name="parameter">Specifies the parameters passed to the method.</param>
		/// <param name="returnValue">Specifies the value returned by the method.</param>
		/// <param name="proxy">Specifies the proxy object.</param>
		public MethodContext(object target, MethodInfo method, object[] parameter, object returnValue, object proxy)
		{
			this.target = target;
			this.method = method;
			this.parameter = parameter;
			this.returnValue = returnValue;
			this.proxy = proxy;
		}

		#endregion Constructor

		#region Public Attribute
		/// <summary>
		/// Gets the target object for this method context.
		/// </summary>
		public object Target
		{
			get
			{
				return this.target;
			}
		}
		/// <summary>
		/// Gets the method info for this method context.
		/// </summary>
		public MethodInfo Method
		{
			get
			{
				return this.method;
			}
		}
		/// <summary>
		/// Gets the parameters that pass to the method.
		/// </summary>
		public object[] Parameter
		{
			get
			{
				return this.parameter;
			}
		}
		/// <summary>
		/// Gets the value that this method return.
		/// </summary>
		public object ReturnValue
		{
			get
			{
				return this.returnValue;
			}
		}

		/// <summary>
		/// Gets the proxy object for this method context.
		/// </summary>
		public object Proxy
		{
			get
			{
				return this.proxy;
			}
		}
		
		#endregion Public Attribute



		#region Private Variable
		private object target;
		private MethodInfo method;
		private object[] parameter;
		private object returnValue;
		private object proxy;
		#endregion Private Variable

	}
}
