/*
 * I/Q output filter choices, like IQModFilter but without the 2.1 MHz entry, so Bw40MHz is 1 here,
 * not 2.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum IQOutputFilter
    {
        [Description("Auto")]
        Auto,
        [Description("40 MHz")]
        Bw40MHz,
        [Description("Through")]
        Through
    }
}
