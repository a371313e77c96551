/*
 * Trigger source choices External, Bus and Trigger Key, numbered 0 to 2, with display text.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum TriggerSource
    {
        [Description("External")]
        External,
        [Description("Bus")]
        Bus,
        [Description("Trigger Key")]
        TriggerKey,
    }
}
