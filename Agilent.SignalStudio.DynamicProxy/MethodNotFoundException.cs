/*
 * Defines an ArgumentException subtype for a method that cannot be found; its constructors pass
 * the message, parameter name, inner exception or serialized state to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// The specified method is not be found.
	/// </summary>
	[Serializable]
	public class MethodNotFoundException : ArgumentException
	{

		public MethodNotFoundException(string message, string paramName): base(message,paramName)
		{
		}
		/// <summary>
		/// Passes an empty parameter name, so ParamName is empty rather than null.
		/// </summary>
		public MethodNotFoundException(string message): base(message,string.Empty)
		{
		}

		public MethodNotFoundException(): base(string.Empty)
		{
		}
		public MethodNotFoundException(string message, Exception innerException): base(message,innerException)
		{
		}
		protected MethodNotFoundException(SerializationInfo info, StreamingContext context): base(info,context)
		{
		}

	}
}
