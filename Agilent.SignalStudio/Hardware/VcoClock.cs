/*
 * VCO clock source, Internal 0 or External 1, without descriptions.
 */
namespace Agilent.SignalStudio.Hardware
{
    public enum VcoClock
    {
        Internal,
        External
    }
}
