/*
 * Clock source choices; the upper-case names alias Internal and External.
 */
namespace Agilent.BasebandStudio.N5102
{
    public enum N5102ClockSource
    {
        Internal,
        External,
        Device,
        INTERNAL = Internal,
        EXTERNAL = External
    }
}
