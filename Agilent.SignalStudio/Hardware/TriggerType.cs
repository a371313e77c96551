/*
 * Trigger types numbered 0 to 3; Continuous, Gated and SegmentAdvance share their names with other
 * enums in this namespace.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum TriggerType
    {
        [Description("Continuous")]
        Continuous,
        [Description("Single")]
        Single,
        [Description("Gated")]
        Gated,
        [Description("Segment Advance")]
        SegmentAdvance,
    }
}
