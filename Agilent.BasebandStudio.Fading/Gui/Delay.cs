using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Represents a delay value in a project store unit independent manner.
	/// </summary>
	internal struct Delay
	{
		private double delayValue;
		private DelayUnit unit;

		/// <summary>
		/// Gets or sets the delay value in project store units.
		/// </summary>
		public double Value
		{
			get
			{
				return delayValue;
			}
			set
			{
				delayValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the delay in given measurement unit.
		/// </summary>
		public double ValueInUnits
		{
			get
			{
				double valueInUnits = delayValue;
				// The unit checks are independent ifs and not else-if, so Seconds, or any unit not
				// listed, leaves the number unscaled.
				if (unit == DelayUnit.Milliseconds)
					valueInUnits = valueInUnits * 1e3;
				if (unit == DelayUnit.Microseconds)
					valueInUnits = valueInUnits * 1e6;
				if (unit == DelayUnit.Nanoseconds)
					valueInUnits = valueInUnits * 1e9;
				return valueInUnits;
			}
			set
			{
				double newValue = value;
				if (unit == DelayUnit.Milliseconds)
					newValue = newValue / 1e3;
				if (unit == DelayUnit.Microseconds)
					newValue = newValue / 1e6;
				if (unit == DelayUnit.Nanoseconds)
					newValue = newValue / 1e9;
				delayValue = newValue;
			}
		}

		/// <summary>
		/// Gets or sets the measurement unit
		/// </summary>
		/// <exception cref="InvalidEnumArgumentException">The specified unit is undefined.</exception>
		public DelayUnit Unit
		{
			get
			{
				return unit;
			}
			set
			{
				if (!Enum.IsDefined(typeof(DelayUnit), value))
					throw new InvalidEnumArgumentException("Unit", (int) value, typeof(DelayUnit));
				// Changing the unit never rescales the stored seconds, so only ValueInUnits
				// changes.
				unit = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Delay">Delay</see> structure with the specified measurement unit.
		/// </summary>
		/// <param name="unit">The measurement unit.</param>
		/// <exception cref="InvalidEnumArgumentException">The specified unit is undefined.</exception>
		public Delay(DelayUnit unit)
		{
			if (!Enum.IsDefined(typeof(DelayUnit), unit))
				throw new InvalidEnumArgumentException("unit", (int) unit, typeof(DelayUnit));
			this.unit = unit;
			this.delayValue = 0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Delay">Delay</see> structure with the specified measurement
		/// unit and initial value.
		/// </summary>
		/// <param name="unit">The measurement unit.</param>
		/// <param name="val">The initial value to use.</param>
		/// <exception cref="InvalidEnumArgumentException">The specified unit is undefined.</exception>
		public Delay(DelayUnit unit, double val)
		{
			if (!Enum.IsDefined(typeof(DelayUnit), unit))
				throw new InvalidEnumArgumentException("unit", (int) unit, typeof(DelayUnit));
			this.unit = unit;
			this.delayValue = val;
		}

		/// <summary>
		/// Returns a string representation of the <b>Delay</b> instance.
		/// </summary>
		/// <returns>A string representation of the instance.</returns>
		public override string ToString()
		{
			// For a unit with no case here, the null suffix makes the value print bare.
			string unitString = null;
			switch (Unit)
			{
				case DelayUnit.Milliseconds:
					unitString = " ms";
					break;
				case DelayUnit.Microseconds:
					unitString = " us";
					break;
				case DelayUnit.Nanoseconds:
					unitString = " ns";
					break;
			}
			return ValueInUnits.ToString() + unitString;
		}

        /// <summary>
		/// Returns a string representation of the <b>Delay</b> instance using the specified format.
		/// </summary>
		/// <returns>A string representation of the instance.</returns>
        /// <param name="format">The format.</param>
        public string ToString(string format)
        {
            string unitString = null;
			switch (Unit)
			{
				case DelayUnit.Milliseconds:
					unitString = " ms";
					break;
				case DelayUnit.Microseconds:
					unitString = " us";
					break;
				case DelayUnit.Nanoseconds:
					unitString = " ns";
					break;
			}
            return ValueInUnits.ToString(format) + unitString;
        }
	}
}
