using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Fading.Gui
{
#if false // repeat of FrequencyUnit in EnumGlobals.cs, which builds
/// <summary> Defines unit type which can be used in <see cref="Frequency"/>. </summary>
	internal enum FrequencyUnit : int
	{
		/// <summary> 1 * 10^0 Hz </summary>
		Hertz = 0,
		/// <summary> 1 * 10^3 Hz </summary>
		KiloHertz,
		/// <summary> 1 * 10^6 Hz </summary>
		MegaHertz,
		/// <summary> 1 * 10^9 Hz </summary>
		GigaHertz
	}
#endif


	/// <summary>
	/// Holds a frequency that is always stored in hertz, together with the unit it is shown in.
	/// </summary>
	internal struct Frequency
	{
		double frequencyValue;
		FrequencyUnit unit;

		public double Value 
		{
			get 
			{
				return frequencyValue;
			}
			set 
			{
				frequencyValue = value;
			}
		}

		/// <summary>
		/// Converts between stored hertz and the current unit. For example, with the unit set to
		/// MegaHertz and Value 2500000, ValueInUnits is 2.5. Setting ValueInUnits to 3 stores
		/// 3000000.
		/// </summary>
		public double ValueInUnits 
		{
			get 
			{
				double val = frequencyValue;

				if (unit == FrequencyUnit.KiloHertz)
					val /= 1e3;

				if (unit == FrequencyUnit.MegaHertz)
					val /= 1e6;

				if (unit == FrequencyUnit.GigaHertz)
					val /= 1e9;

				return val;
			}
			set 
			{
				double val = value;

				if (unit == FrequencyUnit.KiloHertz)
					val *= 1e3;

				if (unit == FrequencyUnit.MegaHertz)
					val *= 1e6;

				if (unit == FrequencyUnit.GigaHertz)
					val *= 1e9;

				frequencyValue = val;
			}
		}

		public FrequencyUnit Unit 
		{
			get 
			{
				return unit;
			}
			// Changing the unit does not rescale the stored hertz, so ValueInUnits changes
			// instead. In the example above, switching to KiloHertz makes it 2500.
			set 
			{
				// IsDefined rejects integers cast to the enum that name no unit, such as
				// (FrequencyUnit)7.
				if (!System.Enum.IsDefined(typeof(FrequencyUnit), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("Unit", (int)value, typeof(FrequencyUnit));

				unit = value;
			}
		}
	
		/// <summary>
		/// A default-constructed struct skips this check and has the unit Hertz, the zero member.
		/// </summary>
		public Frequency(FrequencyUnit unit)
		{
			if (!System.Enum.IsDefined(typeof(FrequencyUnit), unit))
				throw new System.ComponentModel.InvalidEnumArgumentException("unit", (int)unit, typeof(FrequencyUnit));
			this.unit = unit;
			frequencyValue = 0;
		}

		public Frequency(FrequencyUnit unit, double val)
		{
			if (!System.Enum.IsDefined(typeof(FrequencyUnit), unit))
				throw new System.ComponentModel.InvalidEnumArgumentException("unit", (int)unit, typeof(FrequencyUnit));
			this.unit = unit;
			frequencyValue = val;
		}
		
	
		/// <summary>
		/// Every defined unit has a case, and any other value throws. The initial "??" is therefore
		/// never returned.
		/// </summary>
		public static string UnitString(FrequencyUnit unit)
		{
			string str = "??";
			switch(unit)
			{
				case FrequencyUnit.Hertz: 
					str = "Hz";
					break;
				case FrequencyUnit.KiloHertz:
					str = "kHz";
					break;
				case FrequencyUnit.MegaHertz: 
					str = "MHz";
					break;
				case FrequencyUnit.GigaHertz: 
					str = "GHz";
					break;
				default:
					throw new NotSupportedException("Specified frequency unit is not supported");
			}
			return str;
		}

		public string UnitString() 
		{
			return UnitString(this.Unit);
		}

		public override string ToString()
		{
			string str = this.UnitString();
			return this.ValueInUnits.ToString() + " " + str;
		}
		
		public string ToString(string format)
		{
			string str = this.UnitString();
			return this.ValueInUnits.ToString(format) + " " + str;
		}

	}   
}
