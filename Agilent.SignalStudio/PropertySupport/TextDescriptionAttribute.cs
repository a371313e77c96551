/*
 * Marks any code element with a text description, exposed through a virtual property and used as
 * the basis for equality and hashing.
 */
using System;

namespace Agilent.SignalStudio.PropertySupport
{
	[AttributeUsage(AttributeTargets.All)]
	public class TextDescriptionAttribute : Attribute
	{
		#region Fields

		string description;
		#endregion

		/// <summary>
		/// Equals and GetHashCode read this property rather than the field, so an override changes
		/// how instances compare.
		/// </summary>
		public virtual string Description
		{
			get
			{
				return DescriptionValue;
			}
		}

		protected string DescriptionValue
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		public TextDescriptionAttribute()
			: this(string.Empty)
		{
		}

		public TextDescriptionAttribute(string description)
		{
			this.description = description;
		}

		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}

			TextDescriptionAttribute other = (obj as TextDescriptionAttribute);

			// Any TextDescriptionAttribute, including a derived type, is equal when its
			// Description string matches.
			return other != null && other.Description == Description;
		}

		public override int GetHashCode()
		{
			return Description.GetHashCode();
		}
	}
}
