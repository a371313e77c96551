/*
 * Two skew paths, RF as 0 and BB as 1, without descriptions.
 */
namespace Agilent.SignalStudio.Hardware
{
    public enum IQTimingSkewPath
    {
        RF,
        BB
    }
}
