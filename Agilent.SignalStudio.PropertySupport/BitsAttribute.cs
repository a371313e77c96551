using System;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Number of bits a field or property takes in the stream packed by BitsBase.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class BitsAttribute : Attribute
	{
		private readonly int count;

		public int Count { get { return count; } }

		public BitsAttribute(int count)
		{ this.count = count; }
	}
}
