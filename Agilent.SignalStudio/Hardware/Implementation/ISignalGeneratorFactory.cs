/*
 * Builds an IInstrumentSetup from either an address string or an existing SignalGenerator.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
    public interface ISignalGeneratorFactory
    {
        IInstrumentSetup GetSignalGeneratorSetup(string address);
        IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator);
    }
}
