/*
 * Run modes for continuous triggering, each paired with display text, such as TriggerAndRun with
 * "Trigger & Run".
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum Continuous
    {
        [Description("Free Run")]
        FreeRun,
        [Description("Trigger & Run")]
        TriggerAndRun,
        [Description("Reset & Run")]
        ResetAndRun,
    }
}
