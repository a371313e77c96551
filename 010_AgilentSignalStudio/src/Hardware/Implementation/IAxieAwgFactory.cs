namespace Agilent.SignalStudio.Hardware.Implementation {
    /// <summary>
    /// Creates a setup object for an AXIe AWG, either from an address or from an existing
    /// M8190ANavigator.
    /// </summary>
    public interface IAxieAwgFactory {
        Agilent.SignalStudio.Hardware.IInstrumentSetup GetAxieAwgSetup(string address);
        Agilent.SignalStudio.Hardware.IInstrumentSetup GetAxieAwgSetup(M8190ANavigator awg);
    }
}
