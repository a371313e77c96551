/*
 * Declares the handler signature for events whose data is a PropertySpecEventArgs.
 */
namespace Agilent.BasebandStudio.SigGen.GUI.Component
{
	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
