/*
 * Read model of an instrument's identity and capabilities: model checks, feature flags, limits and
 * memory size are read-only, and option lookups go by option number.
 */
namespace Agilent.SignalStudio.Hardware
{
    public interface IInstrumentOptions
    {
        /// <summary>
        /// The raw identity, option and firmware strings, together with the three N5106 fields, are
        /// the only settable members.
        /// </summary>
        string IdnString { get; set; }
        string OptString { get; set; }
        string FwVersionString { get; set; }

        int FwVersion { get; }
        bool IsFwVersionValid { get; }
        bool IsNewLiceseSupport { get; }
        string SerialNumber { get; }

        bool IsE4438C { get; }
        bool IsE8267D { get; }
        bool IsN5182A { get; }
        bool IsBento { get; }

        bool HasRealtimeNoise { get; }
        bool HasModFilter { get; }
        bool HasOutputFilter { get; }
        bool HasAltPower { get; }
        bool HasHighCrestMode { get; }

        bool HasHEC { get; }
        bool IsGateActiveCommand { get; }

        /// <summary>
        /// Option queries take the option number as a string; one returns a bool, the other two
        /// return text.
        /// </summary>
        bool IsOptionInstalled(string OptionNumber);
        string InstrumentName { get; }
        string GetOptionInstalledInfoString(string OptionNumber);
        string GetOptionInfo(string OptionNumber);

        decimal MaxMemorySizeInMBytes { get; }

        string MaxMemorySizeString { get; }

        /// <summary>
        /// Limits carry their units in their names: GHz for frequency, dBm for amplitude, MHz for
        /// the clock.
        /// </summary>
        decimal MaxFrequencyInGHz { get; }
        decimal MinFrequencyInGHz { get; }
        decimal MaxAmilitudeIndBm { get; }
        decimal MinAmilitudeIndBm { get; }

        decimal MaxBbgClockInMHz { get; }
        string N5106ConfigName { get; set; }
        string N5106ConfigType { get; set; }
        string N5106ArbCount { get; set; }

    }
}
