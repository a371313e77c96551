/*
 * Property-grid type converters for signal generator settings, each built on MyEnumConverter and
 * pairing a getUnits list of texts with a list of values given in the same position order.
 * StateTypeConverter2 converts boolean settings itself: it finds a text in getUnits and returns
 * the value at the same index of getNames. DoPowerSearchTypeConverter reuses that lookup with
 * other texts. The remaining converters leave text conversion to the base class, cast its result
 * to their setting's enum type, and offer the enum members as the standard values.
 */
namespace Agilent.BasebandStudio.SigGen.GUI.Component
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using System;

	/// <summary>
	/// Maps the texts Off/On to false/true for boolean settings. getUnits and getNames must keep
	/// the same length and matching order, because ConvertFrom reads one array with an index found
	/// in the other.
	/// </summary>
	public class StateTypeConverter2 : MyEnumConverter
	{
        public override string[] getUnits()
        {
            String[] units = new String[]{"Off", "On"};
            return units;
        }
        /// <summary>
        /// Not virtual, so a subclass that overrides only getUnits still converts to false and
        /// true; this list also supplies GetStandardValues.
        /// </summary>
        public object[] getNames()
        {
            object[] names = new object[]{false, true};
            return names;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                String[] units = getUnits();
                object[] names = getNames();
                for(int i = 0; i < units.Length; i++)
                {
                    // The match is exact and case-sensitive: "On" returns true, but "on" falls
                    // through to the base conversion.
                    if (units[i].Equals(value.ToString()))
                    {
                        return names[i];
                    }
                }
            }
            // Non-string input, and strings that match no unit, are left to the base converter.
            return base.ConvertFrom (context, culture, value);
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The standard values are the booleans themselves, not the unit texts.
            object [] items = getNames();
            StandardValuesCollection values = 
                new StandardValuesCollection (items);
            return values; 
        }
	}
    /// <summary>
    /// Keeps the inherited boolean mapping with new texts, so "Done" converts to false and
    /// "Execute" to true.
    /// </summary>
    public class DoPowerSearchTypeConverter : StateTypeConverter2
    {
        public override String[] getUnits()
        {
            String[] units = new String[]{"Done","Execute"};
            return units;
        }
    }

    public class PolarityTypeConverter : MyEnumConverter
    {
        public override string[] getUnits()
        {
            String[] units = new String[]{"Positive", "Negative"};
            return units;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // The cast throws if the base conversion returns something other than a Polarity.
            Polarity o = (Polarity)base.ConvertFrom (context, culture, value);
            return o;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Same order as getUnits: position 0 is Positive and position 1 is Negative.
            Polarity [] items = new Polarity[]{Polarity.Positive,Polarity.Negative};
            StandardValuesCollection values = 
                new StandardValuesCollection (items);
            return values; 
        }
    }
    public class MarkerSelectionTypeConverter : MyEnumConverter
    {
        public override string[] getUnits()
        {
            // Off followed by Marker1 to Marker4, in the same order as the enum list in
            // GetStandardValues.
            String[] units = new String[]{"Off", "Marker1", "Marker2", "Marker3", "Marker4"};
            return units;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            MarkerSelection o = (MarkerSelection)base.ConvertFrom (context, culture, value);
            return o;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            MarkerSelection [] items = 
                new MarkerSelection[]
            {
                MarkerSelection.Off,
                MarkerSelection.Marker1,
                MarkerSelection.Marker2,
                MarkerSelection.Marker3,
                MarkerSelection.Marker4									
            };

            StandardValuesCollection values = 
                new StandardValuesCollection (items);
            return values; 
        }
    }

    public class ModulationFilterConverter : MyEnumConverter
    {
        public override String[] getUnits()
        {
            // "40 MHz" pairs with FortyMHz and "Through" with Through, by position.
            String[] units = new String[]{"40 MHz", "Through"};
            return units;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            Agilent.BasebandStudio.SigGen.SigGen_ModulationFilterType o = (Agilent.BasebandStudio.SigGen.SigGen_ModulationFilterType)base.ConvertFrom (context, culture, value);
            return o;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Agilent.BasebandStudio.SigGen.SigGen_ModulationFilterType [] items =
                new Agilent.BasebandStudio.SigGen.SigGen_ModulationFilterType[]
                {
                    Agilent.BasebandStudio.SigGen.SigGen_ModulationFilterType.FortyMHz,
                    Agilent.BasebandStudio.SigGen.SigGen_ModulationFilterType.Through
                };
            StandardValuesCollection values = 
                new StandardValuesCollection (items);
            return values; 
        }
    }

    public class ALCBandwidthConverter : MyEnumConverter
    {
        public override String[] getUnits()
        {
            // Position 0 is Auto, and positions 1 to 4 rise by decades from 100 Hz to 100 kHz,
            // matching the enum list in GetStandardValues.
            String[] units = new String[]{"Auto", "100.00 Hz", "1.00 kHz", "10.00 kHz", "100.00 kHz"};
            return units;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType o = (Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType)base.ConvertFrom (context, culture, value);
            return o;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType [] items =
                new Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType[]
                {
                    Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType.Auto,
                    Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType.OneHundredHz,
                    Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType.OneKHz,
                    Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType.TenKHz,
                    Agilent.BasebandStudio.SigGen.SigGen_ALCBandwidthType.OneHundredKHz
                };
            StandardValuesCollection values = 
                new StandardValuesCollection (items);
            return values; 
        }
    }
}
