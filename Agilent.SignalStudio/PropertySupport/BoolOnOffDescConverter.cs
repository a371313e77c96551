/*
 * Type converter that shows booleans as "On" and "Off". ConvertTo turns true into "On", and false
 * or a null value into "Off", whatever the destination type. ConvertFrom turns any string equal to
 * "ON", ignoring case, into true, and every other string, such as "", "yes" or "1", into false, so
 * it never throws on text. Other values and target types go to BooleanConverter.
 */
using System;
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.PropertySupport
{
    public class BoolOnOffDescConverter : BooleanConverter
    {
        #region Constructor
        public BoolOnOffDescConverter() : base() { }
        #endregion

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return "Off";
            }

            if ((value is Boolean) && destinationType == typeof(string))
            {
                if ((bool)value)
                {
                    return "On";
                }
                else
                {
                    return "Off";
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string sValue = value as string;
            if (sValue != null)
            {
                if (sValue.ToUpper() == "ON")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
