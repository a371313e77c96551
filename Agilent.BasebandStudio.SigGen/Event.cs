using System;

namespace Agilent.BasebandStudio.SigGen
{
	/// <summary>
	/// Delegate for initiating an event when the property value changes and is of type Int.
	/// <param name="sender">The object raising the event.</param>
	/// <param name="e">An SigGenStatusArgs containing event data.</param>
	/// </summary>
	public delegate void SigGenValueChangedEventHandler(object sender, SigGenStatusArgs e);
}
