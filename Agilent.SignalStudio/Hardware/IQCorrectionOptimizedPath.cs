/*
 * Output path that I/Q correction is optimized for: RF Output or Ext I/Q Output.
 */
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware
{
    [TypeConverter(typeof(EnumDescConverter))]
    public enum IQCorrectionOptimizedPath
    {
        [Description("RF Output")]
        RFOutput,
        [Description("Ext I/Q Output")]
        ExternalIQOutput
    }
}
