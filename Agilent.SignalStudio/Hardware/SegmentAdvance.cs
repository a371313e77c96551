/*
 * Segment advance modes, Continuous 0 and Single 1, each with matching display text.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum SegmentAdvance
    {
        [Description("Continuous")]
        Continuous,
        [Description("Single")]
        Single
    }
}
