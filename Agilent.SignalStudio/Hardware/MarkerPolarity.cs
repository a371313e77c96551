/*
 * Marker polarity, Positive 0 or Negative 1, without Description attributes.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum MarkerPolarity
    {
        Positive,
        Negative
    }
}
