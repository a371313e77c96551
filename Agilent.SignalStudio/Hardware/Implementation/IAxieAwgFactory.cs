/*
 * Supplies instrument setups for an AWG from an address or navigator.
 */
namespace Agilent.SignalStudio.Hardware.Implementation {
    public interface IAxieAwgFactory {
        IInstrumentSetup GetAxieAwgSetup(string address);
        IInstrumentSetup GetAxieAwgSetup(M8190ANavigator awg);
    }
}
