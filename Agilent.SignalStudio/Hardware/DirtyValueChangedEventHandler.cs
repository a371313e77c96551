/*
 * Parameterless delegate used by IHardwareSetup's DirtyValueChanged event.
 */
namespace Agilent.SignalStudio.Hardware
{
    public delegate void DirtyValueChangedEventHandler();
}
