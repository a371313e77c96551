namespace Agilent.SignalStudio.Hardware
{
    using System;

    public partial class SignalGenerator
    {
        /// <summary>
        /// Same rule as the model number property: N5162A counts as N5182A, any other text that
        /// names no member gives NA.
        /// </summary>
        public static InstrumentModelNumber ParseInstrumentModelNumber(string model)
        {
            if (model == "N5162A")
            {
                return InstrumentModelNumber.N5182A;
            }
            try
            {
                return (InstrumentModelNumber)Enum.Parse(typeof(InstrumentModelNumber), model, true);
            }
            catch
            {
                return InstrumentModelNumber.NA;
            }
        }
    }
}
