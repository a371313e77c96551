/*
 * I/Q modulation filter choices: Auto, 2.1 MHz, 40 MHz or Through; Bw2_1MHz uses an underscore for
 * the decimal point.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum IQModFilter
    {
        [Description("Auto")]
        Auto,
        [Description("2.1 MHz")]
        Bw2_1MHz,
        [Description("40 MHz")]
        Bw40MHz,
        [Description("Through")]
        Through,
    }
}
