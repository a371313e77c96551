/*
 * Attribute that gives a property or field an integer position for PropertyGrid ordering; two
 * instances are equal when their values match, and 0, the value the parameterless constructor
 * uses, counts as the default attribute.
 */
using System;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// 	Auto-sort/compare capability of position, so don't explicitly call PropertyDescriptorCollection.Sort();
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class PositionAttribute : Attribute
	{
		public static readonly PositionAttribute Default = new PositionAttribute();

		private readonly int value;

		/// <summary> Gets position/order in PropertyGrid. </summary>
		public int Value { get { return this.value; } }

		public PositionAttribute()
			: this(0)
		{ }

		public PositionAttribute(int value)
		{ this.value = value; }

		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}

			PositionAttribute att = obj as PositionAttribute;

			// A null argument or one that is not a PositionAttribute is never equal; two separate
			// instances that both hold 3 are equal.
			return (att != null) && (att.value == value);
		}

		public override int GetHashCode()
		{ return base.GetHashCode(); }

		public override bool IsDefaultAttribute()
		{ return value == Default.value; }

	}
}
