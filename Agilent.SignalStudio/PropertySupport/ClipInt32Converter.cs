using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Converter class for int type, which support the clipping function.
	/// </summary>
    public class ClipInt32Converter : Int32Converter
    {
		/// <summary>
		/// Remembers the last int passed to ConvertTo; starts at 0 before any value is shown.
		/// </summary>
		private int validValue;

		/// <summary>
		/// Converts the given value to an int, falling back to the last valid value 
		/// when the input cannot be converted.
		/// </summary>
		/// <param name="context">ITypeDescriptorContext</param>
		/// <param name="culture">CultureInfo</param>
		/// <param name="value">int or string</param>
		/// <returns>poly-property value with the int or string type</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Tries plain conversion, then an expression, then the last valid value, so this never
            // throws and never returns null.
            object target = null;

            //1. Check whether user inputs the int number.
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
                    // Results outside the int range throw and fall back; fractional results are
                    // rounded by Convert.ToInt32.
                    target = System.Convert.ToInt32(Parser.Instance.Compute(s));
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
		/// <param name="value">poly-property value with the int or string type</param>
		/// <param name="destinationType">Type for the return value</param>
		/// <returns>string</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Null shows the last valid value instead of failing the cast.
            if (value == null)
            {
                return base.ConvertTo(context, culture, validValue,destinationType);
            }
            else
            {
                try
                {
                    // Only a boxed int updates the last valid value; any other type gives an empty
                    // string.
                    validValue = (int)value;
                    return base.ConvertTo(context, culture, value, destinationType);
                }
                catch
                {

                    return string.Empty;

                }
            }
        }

    }
}
