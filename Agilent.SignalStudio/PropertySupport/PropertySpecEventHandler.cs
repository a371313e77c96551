/*
 * Delegate taking a sender and PropertySpecEventArgs for property spec events.
 */
namespace Agilent.SignalStudio.PropertySupport
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
