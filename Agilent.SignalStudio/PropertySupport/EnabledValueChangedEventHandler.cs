/*
 * Delegate for enabled-state changes, used by IHintEnabled's HintEnabledChanged event.
 */
namespace Agilent.SignalStudio.PropertySupport
{
    public delegate void EnabledValueChangedEventHandler(object sender, EnabledValueChangedEventArgs e);
}
