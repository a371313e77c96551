/*
 * Pairs an Instrument proxy with its target and interceptor, offers syncing in either direction,
 * and declares Before and After events for each direction.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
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
