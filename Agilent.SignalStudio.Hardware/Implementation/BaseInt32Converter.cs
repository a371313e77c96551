/*
 * Converts between int values and grid text through the NumericControlBase a derived class stores
 * in numeric, so parsing and display follow its suffix and precision rules. ConvertFrom writes the
 * text into the control, validates it and reads back Value; ConvertTo sets Value and reads back
 * Text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    /// <summary>
    /// Int32 sibling of BaseDoubleConverter: text goes through the numeric control, so values may
    /// carry a unit suffix.
    /// </summary>
    public abstract class BaseInt32Converter : Int32Converter
    {
        protected NumericControlBase numeric;

        protected BaseInt32Converter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                numeric.Text = s;
                numeric.ValidateText();
                // The decimal-to-int cast truncates toward zero, so "1.9" gives 1. Text that
                // cannot be parsed returns the control's previous value.
                return (int)numeric.Value;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is int)
            {
                // With a suffix "k" of multiplier 1000 and precision 2, the value 2500 reads back
                // as "2.50 k".
                numeric.Value = (int)value;
                return numeric.Text;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
