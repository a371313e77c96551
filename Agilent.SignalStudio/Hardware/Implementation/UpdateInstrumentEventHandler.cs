/*
 * Delegate for IInstrumentSetup sync events; the sender is typed as the setup.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
    public delegate void UpdateInstrumentEventHandler(IInstrumentSetup sender, UpdateInstrumentEventArgs e);
}
