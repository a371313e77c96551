using System;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Determines the way of determining using the attribute or name for the method to match.
	/// </summary>
	public enum Mark
	{
		/// <summary>
		/// Using the target defined by user to determine the method
		/// </summary>
		Target,
		/// <summary>
		/// Using the name of method.
		/// </summary>
		Name,
		/// <summary>
		/// Using the attribute of the method.
		/// </summary>
		Attribute
	}
}
