/*
 * Gate level choices, Active Low as 0 and Active High as 1, with display text.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum Gated
    {
        [Description("Active Low")]
        ActiveLow,
        [Description("Active High")]
        ActiveHigh,
    }
}
