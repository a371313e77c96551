/*
 * Builds instrument setups for signal generators, either from an address string or from an
 * existing SignalGenerator.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
	public interface ISignalGeneratorFactory
	{
		IInstrumentSetup GetSignalGeneratorSetup(string address);
		IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator);
	}
}
