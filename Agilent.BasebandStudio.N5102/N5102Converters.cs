/*
 * Converts between numbers and property-grid text, for unit-bearing doubles and for a fixed set of
 * enum choices. NumericUnitConverter does the text work, and each subclass only supplies a unit
 * list and, for percent, a scale. The enum converters pair display names from getUnits with the
 * values they offer, in the same order. A FrequencyConverter turns "2.5 MHz" into 2.5e6 and 2.5e6
 * back into "2.5 MHz".
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Converts doubles to and from text with a unit; each unit in getUnits() is getStep() times
    /// the one before. The shown number is the value times getScale(). Text that does not parse
    /// gives null, like TimeUnitConverter.
    /// </summary>
    public class NumericUnitConverter : TypeConverter
    {
        /// <summary>
        /// Index i of this list is the unit worth getStep() to the power i. The single empty unit
        /// makes the base class show and read bare numbers.
        /// </summary>
        public virtual String[] getUnits()
        {
            return new string[] { "" };
        }

        public virtual double getStep()
        {
            return 1000;
        }

        public virtual double getScale()
        {
            return 1;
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
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);

            // Surrounding blanks are dropped so that " 90 deg " still matches its unit.
            string vstr = ((string)value).Trim();
            string[] units = getUnits();
            double multiplier = 1;
            // The longest units come last, so "MHz" is matched before "Hz".
            for (int i = units.Length - 1; i >= 0; i--)
            {
                // The empty unit is skipped because every string ends with it. The match ignores
                // case, so "2.5 mhz" gives 2.5e6. Scanning from the end makes "kSa/s" win over
                // "Sa/s".
                if (units[i].Length > 0 && vstr.EndsWith(units[i], StringComparison.OrdinalIgnoreCase))
                {
                    vstr = vstr.Substring(0, vstr.Length - units[i].Length).Trim();
                    // This is the unit's index as a power of the step. "MHz" is index 2, so the
                    // multiplier is 1000^2 = 1e6.
                    multiplier = Math.Pow(getStep(), i);
                    break;
                }
            }

            double number;
            // NumberStyles.Float also takes exponents, so "1.5e3 kHz" gives 1.5e6. A null culture
            // falls back to the current culture.
            if (!double.TryParse(vstr, NumberStyles.Float, culture ?? CultureInfo.CurrentCulture, out number))
                return null;
            // For percent, "50 %" gives 50 * 1 / 100 = 0.5.
            return number * multiplier / getScale();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                string[] units = getUnits();
                // The scale is applied before choosing a unit, so the fraction 0.5 becomes 50 for
                // percent.
                double number = Convert.ToDouble(value) * getScale();
                int count = 0;
                // For example 12.5e6 with Hz units is shown as "12.5 MHz".
                while (count < units.Length - 1 && Math.Abs(number) >= getStep())
                {
                    number /= getStep();
                    count++;
                }
                // Rounding keeps at most 9 decimals in the text. Trim removes the trailing blank
                // left by the empty unit, so a plain converter shows "12345".
                return (Math.Round(number, 9).ToString(culture ?? CultureInfo.CurrentCulture) + " " + units[count]).Trim();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class FrequencyConverter : NumericUnitConverter
    {
        public override String[] getUnits()
        {
            // With step 1000, these names make 1, 1e3, 1e6 and 1e9 Hz the unit boundaries.
            return new string[] { "Hz", "kHz", "MHz", "GHz" };
        }
    }

    public class SampleRateConverter : NumericUnitConverter
    {
        public override String[] getUnits()
        {
            return new string[] { "Sa/s", "kSa/s", "MSa/s", "GSa/s" };
        }
    }

    /// <summary>
    /// The value is a fraction; it is shown in percent, so 1.0 is "100 %".
    /// </summary>
    public class PercentTypeConverter : NumericUnitConverter
    {
        public override String[] getUnits()
        {
            // The list has one unit, so no step is ever applied and only the scale of 100
            // converts.
            return new string[] { "%" };
        }

        public override double getScale()
        {
            return 100;
        }
    }

    public class DegreeTypeConverter : NumericUnitConverter
    {
        public override String[] getUnits()
        {
            // Degrees are shown one to one: "90 deg" reads as 90 and 90 shows as "90 deg".
            return new string[] { "deg" };
        }
    }

    public class ClockPhaseType : EnumConverter
    {
        public override String[] getUnits()
        {
            // These names line up with the four phases offered below.
            return new string[] { "0 deg", "90 deg", "180 deg", "270 deg" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new ClockPhaseEnum[] { ClockPhaseEnum._0, ClockPhaseEnum._90, ClockPhaseEnum._180, ClockPhaseEnum._270 });
        }
    }

    /// <summary>
    /// Offers 1, 2 and 4 clocks per sample; NA (serial) is only shown.
    /// </summary>
    public class CPS_TypeConverter : EnumConverter
    {
        public override String[] getUnits()
        {
            return new string[] { "1", "2", "4" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // These three values are the only ones offered.
            return new StandardValuesCollection(new ClocksPerSampleEnum[] { ClocksPerSampleEnum.One, ClocksPerSampleEnum.Two, ClocksPerSampleEnum.Four });
        }
    }

    public class N5102LogicTypeConverter : EnumConverter
    {
        public override String[] getUnits()
        {
            return new string[] { "LVDS", "LVTTL", "CMOS 3.3V", "CMOS 2.5V", "CMOS 1.8V", "CMOS 1.5V" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The six names match these six logic types in the same order.
            return new StandardValuesCollection(new N5102LogicType[] { N5102LogicType.LVDS, N5102LogicType.LVTTL,
                N5102LogicType.CMOS33, N5102LogicType.CMOS25, N5102LogicType.CMOS18, N5102LogicType.CMOS15 });
        }
    }

    public class N5102NumericFormatConverter : EnumConverter
    {
        public override String[] getUnits()
        {
            return new string[] { "Two's Complement", "Offset Binary" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new N5102NumericFormat[] { N5102NumericFormat.Twos_Complement, N5102NumericFormat.Offset_binary });
        }
    }

    public class N5102SerialSignalMappingConverter : EnumConverter
    {
        public override String[] getUnits()
        {
            return new string[] { "IQ to IQ", "IQ to Sample Interleaved IQ", "IQ to Bit Interleaved IQ" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new N5102SerialSignalMapping[] { N5102SerialSignalMapping.IQ_to_IQ,
                N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ, N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ });
        }
    }

    /// <summary>
    /// Output mappings; complex IF exists only for output.
    /// </summary>
    public class N5102ParallelSignalMappingConverter : EnumConverter
    {
        /// <summary>
        /// This list of names matches the four mappings offered below.
        /// </summary>
        public override String[] getUnits()
        {
            return new string[] { "IQ to IQ", "IQ to Interleaved IQ", "IQ to Interleaved QI", "IQ to Complex IF" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new N5102ParallelSignalMapping[] { N5102ParallelSignalMapping.IQ_to_IQ,
                N5102ParallelSignalMapping.IQ_to_Interleaved_IQ, N5102ParallelSignalMapping.IQ_to_Interleaved_QI,
                N5102ParallelSignalMapping.IQ_to_Complex_IF });
        }
    }

    public class N5102InputParallelSignalMappingConverter : EnumConverter
    {
        public override String[] getUnits()
        {
            return new string[] { "IQ to IQ", "IQ to Interleaved IQ", "IQ to Interleaved QI" };
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Unlike the output converter, this list leaves out IQ_to_Complex_IF.
            return new StandardValuesCollection(new N5102ParallelSignalMapping[] { N5102ParallelSignalMapping.IQ_to_IQ,
                N5102ParallelSignalMapping.IQ_to_Interleaved_IQ, N5102ParallelSignalMapping.IQ_to_Interleaved_QI });
        }
    }
}
