/*
 * Instrument models with display text: N5182A shows as "N5162A/N5182A" and N5106A as "PXB". NA,
 * last at 6, has no Description.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum InstrumentModelNumber
    {
        [Description("E4438C")]
        E4438C,
        [Description("E8267D")]
        E8267D,
        [Description("N5162A/N5182A")]
        N5182A,
        [Description("N5105A")]
        N5105A,
        [Description("PXB")]
        N5106A,
        [Description("M8190A")]
        M8190A,
        NA
    }
}
