using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// Converter class for byte type, which support the clipping function.
    /// </summary>
    public class ClipByteConverter : System.ComponentModel.ByteConverter
    {
        /// <summary>
        /// Remembers the last byte passed to ConvertTo; starts at 0 before any value is shown.
        /// </summary>
        private byte validValue;

        /// <summary>
        /// Converts the given value to a byte, falling back to the last valid value 
        /// when the input cannot be converted.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">CultureInfo</param>
        /// <param name="value">byte or string</param>
        /// <returns>poly-property value with the byte or string type</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Tries plain conversion, then an expression, then the last valid value, so this never
            // throws and never returns null.
            object target = null;

            //1. Check whether user inputs the byte number.
            try
            {
                target = base.ConvertFrom(context, culture, value);
            }
            catch
            {

            }

            //2. Check whether user inputs the expression.
            if (target == null)
            {
                try
                {
                    string s = value as string;
                    // Convert.ToByte fails outside 0 to 255, so an out-of-range result falls back
                    // to the last valid value.
                    target = System.Convert.ToByte(Parser.Instance.Compute(s));

                }
                catch
                {

                }
            }

            //3. If user inputs an illegal value, the last valid value is used.
            if (target == null)
            {

                target = validValue;
            }

            return target;
        }
        /// <summary>
        /// Converts the value to the destination type and remembers it as the last valid value.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">CultureInfo</param>
        /// <param name="value">poly-property value with the byte or string type</param>
        /// <param name="destinationType">Type for the return value</param>
        /// <returns>string</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                // A value that is not a boxed byte fails the cast and shows as an empty string
                // without updating the last valid value.
                validValue = (byte)value;
                return base.ConvertTo(context, culture, value, destinationType);
            }
            catch
            {

                return string.Empty;

            }
        }

    }

}
