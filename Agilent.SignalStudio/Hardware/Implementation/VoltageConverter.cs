/*
 * Builds the converter's numeric control with units mV and V, scaled 0.001 and 1, and Precision
 * set to 0.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
    #region namespaces


    #endregion namespaces

    public class VoltageConverter : BaseDoubleConverter
    {
        public VoltageConverter()
        {
            this.numeric = new NumericControl(new string[] { "mV", "V" }, new decimal[] { 0.001M, 1M });
            numeric.Precision = 0;
        }
    }
}
