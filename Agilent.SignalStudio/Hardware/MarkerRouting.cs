/*
 * Marker routing choices; None is 0, so each MarkerN member's ordinal equals its marker number,
 * for example Marker3 is 3.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum MarkerRouting
    {
        [Description("None")]
        None,
        [Description("Marker 1")]
        Marker1,
        [Description("Marker 2")]
        Marker2,
        [Description("Marker 3")]
        Marker3,
        [Description("Marker 4")]
        Marker4,
    }
}
