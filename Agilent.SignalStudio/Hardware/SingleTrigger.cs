/*
 * Retrigger behaviour in single trigger mode: no retrigger, buffered, or restart on trigger, with
 * ordinals 0 to 2.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum SingleTrigger
    {
        [Description("No Retrigger")]
        NoRetrigger,
        [Description("Buffered Trigger")]
        BufferedTrigger,
        [Description("Restart on Trigger")]
        RestartOnTrigger,
    }
}
