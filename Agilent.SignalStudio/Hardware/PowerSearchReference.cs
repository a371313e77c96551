/*
 * Power search reference: Mod displays as "Modulation", Fixed as "Fixed".
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum PowerSearchReference
    {
        [Description("Modulation")]
        Mod,
        [Description("Fixed")]
        Fixed,
    }
}
