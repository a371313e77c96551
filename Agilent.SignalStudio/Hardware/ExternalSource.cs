/*
 * Two pattern trigger inputs, ordinals 0 and 1, though their Description text says In 1 and In 2.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum ExternalSource
    {
        [Description("Pattern Trigger In 1")]
        PatternTriggerIn1,
        [Description("Pattern Trigger In 2")]
        PatternTriggerIn2,
    }
}
