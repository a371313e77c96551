/*
 * Contract for a setup that links an Instrument proxy, its target and an interceptor. It has calls
 * to update from or to the instrument, each paired with before and after events.
 */
using System.Windows.Forms;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    /// <summary>
    /// Handlers get the setup that raised the event, so one handler can serve several setups.
    /// </summary>
    public delegate void UpdateInstrumentEventHandler(IInstrumentSetup sender, UpdateInstrumentEventArgs e);

    public interface IInstrumentSetup
    {
        void UpdateFromInstrument();
        void UpdateToInstrument();

        event UpdateInstrumentEventHandler BeforeFromInstrument;
        event UpdateInstrumentEventHandler AfterFromInstrument;
        event UpdateInstrumentEventHandler BeforeToInstrument;
        event UpdateInstrumentEventHandler AfterToInstrument;

        Instrument Proxy { get; }
        IInstrumentInterceptor Interceptor { get; }
        Instrument Target { get; }
    }
}
