using System;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Marks a property whose value is a class edited by its own editor; ProxyTypeDescriptor
	/// swaps that editor out while the property is read-only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ClassPropertyAttribute : Attribute
	{
	}
}
