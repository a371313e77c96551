/*
 * Two polarity values, Positive 0 and Negative 1, without Description attributes.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum ExternalSourcePolarity
    {
        Positive,
        Negative
    }
}
