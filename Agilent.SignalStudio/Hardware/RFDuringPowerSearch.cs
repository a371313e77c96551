/*
 * RF setting during power search: Normal 0 or Minimum 1, with display text.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum RFDuringPowerSearch
    {
        [Description("Normal")]
        Normal,
        [Description("Minimum")]
        Minimum,
    }
}
