/*
 * Generic polarity values, Positive 0 and Negative 1, without descriptions.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum Polarity
    {
        Positive,
        Negative,
    }
}
