using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Converts time values to and from strings with unit prefixes p, n, u, m, s.
    /// </summary>
    public class TimeUnitConverter:System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// The order matters: each step is 1000 times the one before, starting at 1e-12.
        /// </summary>
        public virtual String[] getUnits()
        {
            string[] units = {"p", "n", "u", "m", "s"};
            return units;
        }
        public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType) 
			{
				if (sourceType == typeof(string))
                {
					return true;
                }
				return base.CanConvertFrom(context,sourceType);
			}// CanConvertFrom method.

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(string))
                {
					return true;
                }
			return base.CanConvertTo(context, destinationType);
			}// CanConvertTo method.

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
			{
				if (value is String) 
				{
					
					// First, trim string, convert to correct case, and split the string into to
					//  "number" and "letters" pieces
					
					string vstr = ((string)value).Trim().ToUpper();

					//convert test string into number
					if (Microsoft.VisualBasic.Information.IsNumeric(vstr))
					{
						return Convert.ToDouble(vstr);
						
					}

					double scale = 1e-12;
					string[] units = getUnits();
					foreach( string unit in units )
					{
						// Matching is by substring in uppercase, so "M" also matches inside text
						// like "MS", and the first unit in the list wins.
						int pos = vstr.IndexOf(unit.ToUpper());
						if( pos > -1 )
						{
							string numstr = vstr.Substring(0, pos);
							if (Microsoft.VisualBasic.Information.IsNumeric(numstr))
							{
								double number = Convert.ToDouble(numstr);
								number*=scale;					
								return number;
							}
						}
						// Rounding stops floating-point drift as the scale multiplies up to 1.
						scale = Math.Round( scale * 1000, 12);
					}
					// Unparsable text returns null instead of throwing.
					return null;
				}
				else
					return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// This cast assumes a double before checking the destination type.
				double number = (double)value;
				int count = 0;

				// If you want to return a regular string, this will give you a nice English display
				if (destinationType == typeof(string))
				{
					string[] units = getUnits();
					int max_count=units.Length;  // the number of elements in units
					number *= 1e12;
					// For example, 2.5e-6 becomes 2500000 ps, then 2500 ns, then 2.5, shown as
					// "2.5 uS".
					while (number > 1000)
					{
						// count stops at the last index so the units lookup that follows stays in
						// range.
						if (count >= max_count - 1) break;
						number /= 1000;
						number = Math.Round(number, 12);
						count++;
					}
					string outstr = number.ToString() + " " + (units[count]);
					if (!(units[count]).Equals("s")) outstr += "S";
					return outstr;
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
            
    }
}
