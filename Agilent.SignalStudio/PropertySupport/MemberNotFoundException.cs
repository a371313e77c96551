using System;
using System.Runtime.Serialization;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Exception class for use when a call to 
	/// <see cref="Agilent.SignalStudio.PropertySupport.PropertyInspector.GetProperty(ISignalGenerator, string)"/> 
	/// and related can't find the proper member.
	/// </summary>
	[
	Serializable()
	]
	public class MemberNotFoundException : ArgumentException
	{
		#region Constructor(s)

		/// <summary>
		/// Default constructor.
		/// </summary>
		public MemberNotFoundException() : base(string.Empty)
		{}

		/// <summary>
		/// Constructor taking only a message string.
		/// </summary>
		public MemberNotFoundException(string message) : base(message, string.Empty)
		{}

		/// <summary>
		/// Constructor taking a message string and a parameter name.
		/// </summary>
		public MemberNotFoundException(string message, string paramName) : base(message, paramName)
		{}

		/// <summary>
		/// Constructor taking a message string and an inner exception.
		/// </summary>
		public MemberNotFoundException(string message, Exception innerException) : base(message, innerException)
		{}

		/// <summary>
		/// Protected constructor for serialization.
		/// </summary>
		protected MemberNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}
				
		#endregion Constructor(s)
	}
}
