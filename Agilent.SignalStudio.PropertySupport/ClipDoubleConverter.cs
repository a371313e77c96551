using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Converter class for double type, which support the clipping function.
	/// </summary>
	public class ClipDoubleConverter : DoubleConverter
	{
		/// <summary>
		/// Remembers the last double passed to ConvertTo.
		/// </summary>
		private double validValue;

		/// <summary>
		/// Tries plain conversion, then an expression, then the last valid value.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			object target = null;
			try
			{
				target = base.ConvertFrom(context, culture, value);
			}
			catch
			{
			}
			if (target == null)
			{
				try
				{
					target = System.Convert.ToDouble(Parser.Instance.Compute(value as string));
				}
				catch
				{
				}
			}
			if (target == null)
			{
				target = validValue;
			}
			return target;
		}

		/// <summary>
		/// Converts the value to the destination type and remembers it as the last valid value.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
			{
				return base.ConvertTo(context, culture, validValue, destinationType);
			}
			try
			{
				validValue = (double)value;
				return base.ConvertTo(context, culture, value, destinationType);
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
