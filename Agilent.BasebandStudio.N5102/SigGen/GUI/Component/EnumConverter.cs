using System;
using System.ComponentModel;
using System.Globalization;

// Compiled into Agilent.BasebandStudio.SigGen too (symbol SIGGEN), as the MyEnumConverter of its namespace.
#if SIGGEN
namespace Agilent.BasebandStudio.SigGen.GUI.Component
#else
namespace Agilent.BasebandStudio.N5102
#endif
{
    /// <summary>
    /// Base of the list converters: the label getUnits()[i] stands for GetStandardValues()[i],
    /// so both lists keep the same order. A label that is not in the list is refused.
    /// </summary>
    public class
#if SIGGEN
        MyEnumConverter
#else
        EnumConverter
#endif
        : TypeConverter
    {
        public virtual String[] getUnits()
        {
            return new string[0];
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                String[] units = getUnits();
                StandardValuesCollection values = GetStandardValues(context);
                for (int i = 0; i < units.Length && i < values.Count; i++)
                {
                    if (units[i].Equals(((string)value).Trim()))
                        return values[i];
                }
                throw new ArgumentException("'" + value + "' is not a valid value.");
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                String[] units = getUnits();
                StandardValuesCollection values = GetStandardValues(context);
                for (int i = 0; i < units.Length && i < values.Count; i++)
                {
                    if (values[i].Equals(value))
                        return units[i];
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
