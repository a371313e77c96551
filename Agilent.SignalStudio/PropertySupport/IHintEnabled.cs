/*
 * Read-write hint enabled flag with a HintEnabledChanged event.
 */
namespace Agilent.SignalStudio.PropertySupport
{
    public interface IHintEnabled
    {
        bool HintEnabled { get; set; }

        event EnabledValueChangedEventHandler HintEnabledChanged;
    }
}
