/*
 * Reference source choices; External comes first at 0 and Internal is 1.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum Reference
    {
        [Description("External")]
        External,
        [Description("Internal")]
        Internal
    }
}
