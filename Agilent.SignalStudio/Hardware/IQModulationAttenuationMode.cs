/*
 * Attenuation mode, Auto 0 or Manual 1, without display descriptions.
 */
namespace Agilent.SignalStudio.Hardware
{
    public enum IQModulationAttenuationMode
    {
        Auto,
        Manual
    }
}
