/*
 * Exposes one DigitalInputSignalAttributes object as four property-grid entries: baseband format,
 * symbol rate, occupied bandwidth and modulation backoff. The constructor registers each entry as
 * a PropertySpec with a default value and, for the numbers, a type converter. The grid then calls
 * OnGetValue and OnSetValue, which match the entry name and read or write the matching property of
 * the wrapped object. Numeric setters clamp values to the limits that the attributes class
 * defines. The nested converter turns backoff values to and from text carrying a dB unit.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Fading.Hardware;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Presents a DigitalInputSignalAttributes in a property grid, reading and writing the object
	/// directly, so edits take effect at once.
	/// </summary>
	class DigitalInputSignalAttributes_PropertyBag : PropertyBag
	{
		/// <summary>
		/// Each name serves as the label shown in the grid and as the key that both switches match
		/// on, so renaming one here changes both sides together.
		/// </summary>
		private const string BasebandFormatName = "Baseband Format";
		private const string SymbolRateName = "Symbol Rate";
		private const string OccupiedBandwidthName = "Occupied Bandwidth";
		private const string ModulationBackoffName = "Modulation Backoff (MBO)";
		private const string BasebandFormatDescription = "The name of the baseband format.";
		private const string SymbolRateDescription = "The symbol rate (or chip rate) defines the bandwidth over which the noise power spectral density is integrated when setting C/N, SNR, or Eb/No";
		private const string OccupiedBandwidthDescription = "The total bandwidth required to carry the energy of the filtered modulated symbols in the unfaded signal. This is generally equal to (SymbolRate)*(1 + alpha) where alpha is the filter factor. Some filters do not define alpha but an equivalent occupied bandwidth may be calculated. In order to avoid distortion and aliasing, the fader bandwidth must be greater than or equal to the occupied bandwidth.";
		private const string ModulationBackoffDescription = "Modulation Backoff (MBO) is defined as 20log|1/RMS| where RMS is the normalized root-mean-square of the unfaded I/Q signal. The normalization is with respect to DAC full scale which is 32768 for the 16-bit two’s complement DAC. An accurate MBO value is necessary in order to correctly set up the SNR (C/N ratio).";

		/// <summary>
		/// Set once by the constructor, which refuses null, so the get and set handlers use it
		/// without checks.
		/// </summary>
		DigitalInputSignalAttributes signalAttributes = null;

		public DigitalInputSignalAttributes_PropertyBag(DigitalInputSignalAttributes signalAttributes)
		{
			if(signalAttributes == null)
			{
				throw new ArgumentNullException("signalAttributes");
			}

			this.signalAttributes = signalAttributes;

			string category = "Digital Input Signal Attributes";
			this.Properties.Add(new PropertySpec(BasebandFormatName, typeof(string), category, BasebandFormatDescription, "Unspecified"));
			// Defaults are 1 MHz symbol rate and 1.5 MHz occupied bandwidth, which matches a
			// filter factor of 0.5 in the description's formula.
			this.Properties.Add(new PropertySpec(SymbolRateName, typeof(double), category, SymbolRateDescription, 1e6, null, typeof(FrequencyConverter)));
			this.Properties.Add(new PropertySpec(OccupiedBandwidthName, typeof(double), category, OccupiedBandwidthDescription, 1.5e6, null, typeof(FrequencyConverter)));
			this.Properties.Add(new PropertySpec(ModulationBackoffName, typeof(double), category, ModulationBackoffDescription, 0.0, null, typeof(DecibelTypeConverter)));
		}

		protected override void OnGetValue(PropertySpecEventArgs e)
		{
			// Matching is by exact name string, so a property added with any other name falls to
			// the default branch.
			switch(e.Property.Name)
			{
				case(BasebandFormatName):
					e.Value = signalAttributes.BasebandFormat;
					break;

				case(SymbolRateName):
					e.Value = signalAttributes.SymbolRate;
					break;

				case(OccupiedBandwidthName):
					e.Value = signalAttributes.OccupiedBandwidth;
					break;

				case(ModulationBackoffName):
					e.Value = signalAttributes.ModulationBackoffDecibels;
					break;

				default:
					// Names not listed above are passed to the base class handler.
					base.OnGetValue(e);
					break;
			}
		}

		/// <summary>
		/// Numeric edits are made positive and clamped to the attribute limits, so out-of-range
		/// input is corrected quietly instead of rejected.
		/// </summary>
		protected override void OnSetValue(PropertySpecEventArgs e)
		{
			double dvalue;

			switch(e.Property.Name)
			{
				case(BasebandFormatName):
					signalAttributes.BasebandFormat = (string) e.Value;
					break;

				case(SymbolRateName):
					// The cast relies on e.Value arriving as a double, the type registered for
					// this entry in the constructor.
					dvalue = (double) e.Value;
					dvalue = Math.Abs(dvalue);
					// Abs runs before the clamp, so -2e6 first becomes 2e6 and is then held
					// between MinSymbolRate and MaxSymbolRate; a value past either limit is
					// replaced by that limit.
					dvalue = Math.Max(DigitalInputSignalAttributes.MinSymbolRate, dvalue);
					dvalue = Math.Min(dvalue, DigitalInputSignalAttributes.MaxSymbolRate);
					signalAttributes.SymbolRate = dvalue;
					break;

				case(OccupiedBandwidthName):
					dvalue = (double) e.Value;
					dvalue = Math.Abs(dvalue);
					// Clamped on its own limits only, independently of the current symbol rate.
					dvalue = Math.Max(DigitalInputSignalAttributes.MinOccupiedBandwidth, dvalue);
					dvalue = Math.Min(dvalue, DigitalInputSignalAttributes.MaxOccupiedBandwidth);
					signalAttributes.OccupiedBandwidth = dvalue;
					break;

				case(ModulationBackoffName):
					dvalue = (double) e.Value;
					// Backoff is stored as a positive number, so entering -6 dB keeps 6 dB.
					dvalue = Math.Abs(dvalue);
					dvalue = Math.Max(DigitalInputSignalAttributes.MinModulationBackoffDecibels, dvalue);
					dvalue = Math.Min(dvalue, DigitalInputSignalAttributes.MaxModulationBackoffDecibels);
					signalAttributes.ModulationBackoffDecibels = dvalue;
					break;

				default:
					base.OnSetValue(e);
					break;
			}
		}

		/// <summary>
		/// Used only by the backoff entry; it adds string conversion in both directions and leaves
		/// every other conversion to the base TypeConverter.
		/// </summary>
		internal class DecibelTypeConverter : TypeConverter 
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if(sourceType == typeof(string))
				{
					return true;
				}

				return base.CanConvertFrom(context, sourceType);
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if(destinationType == typeof(string))
				{
					return true;
				}
		
				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
			{
				// Accepts text such as " 6.5 db" by upper-casing and removing the unit before
				// parsing.
				string textValue = value as string;
				if(textValue != null)
				{
					textValue = textValue.Trim().ToUpper();
					textValue = textValue.Replace("DB", "");
					double doubleValue;
					
					try 
					{
						doubleValue = Convert.ToDouble(textValue);
					}
					catch 
					{
						// Unparsable text becomes null instead of an exception, and the (double)
						// cast in OnSetValue will then fail.
						return null;
					}
					return doubleValue;
				}
				// Non-string input goes to the base converter, which throws NotSupportedException
				// for types it cannot convert.
				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if(destinationType == typeof(string))
				{
					// Formats with the current culture, for example 6.5 gives "6.5 dB", which
					// ConvertFrom can read back.
					return string.Format("{0} dB", (double) value);
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
