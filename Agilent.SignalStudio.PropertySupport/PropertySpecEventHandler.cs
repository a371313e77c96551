/*
 * Declares the callback signature that PropertySpec.ItemChanged subscribers must match.
 */
namespace Agilent.SignalStudio.PropertySupport
{
	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
