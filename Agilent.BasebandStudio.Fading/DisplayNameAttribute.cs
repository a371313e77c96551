//---------------------------------------------------------------------
//
// File: "DisplayNameAttribute.cs"
//
// Description:
//    DisplayName attribute
//
//---------------------------------------------------------------------
using System;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Provides a friendly name for Fading Studio classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter, Inherited = false,
		AllowMultiple = false )]
	[Serializable]
	public class DisplayNameAttribute : Attribute
	{

		private readonly string displayNameValue;

		/// <summary>
		///Gets the display name of Fading Studio classes.
		/// </summary>
		public string DisplayName
		{
			get {
				return this.displayNameValue;
			}
		}

		/// <summary>
		/// Creates an instance of the DisplayNameAttribute class.
		/// </summary>
		/// <param name="name">The display name of Fading Studio classes.</param>
		public DisplayNameAttribute(string name)
		{
			this.displayNameValue = name;
		}
	}
}
