/*
 * Bandwidth choices for the ALC loop, tied to their Description text through EnumDescConverter.
 * Ordinals are not sorted by frequency: 200 Hz is 5, after 100 kHz at 4.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum AlcLoopBandwidth
    {
        [Description("Auto")]
        BwAuto,
        [Description("100 Hz")]
        Bw100Hz,
        [Description("1 kHz")]
        Bw1kHz,
        [Description("10 kHz")]
        Bw10kHz,
        [Description("100 kHz")]
        Bw100kHz,
        [Description("200 Hz")]
        Bw200Hz,
        [Description("2 kHz")]
        Bw2kHz,
        [Description("20 kHz")]
        Bw20kHz,
    }
}
