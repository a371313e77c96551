/*
 * A speed value paired with a display unit. The speed is always stored in meters per second, and
 * the unit only governs how ValueInUnits reads and writes it and which suffix ToString prints. The
 * static helpers convert between m/s, km/h and mph, and the two properties call them in either
 * direction. Both constructors and the Unit setter reject undefined SpeedUnit values.
 */
using System;
using System.ComponentModel;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.Gui
{
    /// <summary>
    /// Summary description for Speed.
    /// </summary>
    internal struct Speed
    {
        private const double MetersPerKilometer = 1000.0;
        private const double SecondsPerHour = 3600.0;
        /// <summary>
        /// A mile is taken as exactly 1609 m (1.609 km), so mph results are approximate.
        /// </summary>
        private const double MetersPerMile = 1609.0;
        private const double KilometersPerMile = 1.609;

        /// <summary>
        /// Held in meters per second whatever unit is set.
        /// </summary>
        private double speedValue;
        private SpeedUnit unit;

        /// <summary>
        /// Reads and writes the raw meters-per-second value, with no unit conversion.
        /// </summary>
        public double Value
        {
            get
            {
                return speedValue;
            }
            set
            {
                speedValue = value;
            }
        }

        /// <summary>
        /// Converts on every access. With km/h, a stored 10 m/s reads as 10*3600/1000 = 36, and
        /// setting 36 stores 10 m/s again.
        /// </summary>
        public double ValueInUnits
        {
            get
            {
                double valueInUnits = speedValue;
                switch (unit)
                {
                    case SpeedUnit.KilometersPerHour:
                        valueInUnits = MetersPerSecondToKilometersPerHour(valueInUnits);
                        break;

                    case SpeedUnit.MilesPerHour:
                        valueInUnits = MetersPerSecondToMilesPerHour(valueInUnits);
                        break;

                    case SpeedUnit.MetersPerSecond:
                        // no value conversion needed.
                        break;
                }
                return valueInUnits;
            }
            set
            {
                double newValue = value;
                switch (unit)
                {
                    case SpeedUnit.KilometersPerHour:
                        newValue = KilometersPerHourToMetersPerSecond(newValue);
                        break;

                    case SpeedUnit.MilesPerHour:
                        newValue = MilesPerHourToMetersPerSecond(newValue);
                        break;

                    case SpeedUnit.MetersPerSecond:
                        // no value conversion needed.
                        break;
                }
                speedValue = newValue;
            }
        }

        /// <summary>
        /// Changing the unit keeps the stored speed and changes only how ValueInUnits reads it. For
        /// example, 10 m/s switched to mph reads 10*3600/1609, about 22.37.
        /// </summary>
        public SpeedUnit Unit
        {
            get
            {
                return unit;
            }
            set
            {
                if (!(Enum.IsDefined(typeof(SpeedUnit), value))) throw new InvalidEnumArgumentException("Unit", (int) value, typeof(SpeedUnit));
                unit = value;
            }
        }

        /// <summary>
        /// default(Speed) and the implicit parameterless constructor skip this check and leave unit
        /// at its zero value.
        /// </summary>
        public Speed(SpeedUnit unit)
        {
            if (!(Enum.IsDefined(typeof(SpeedUnit), unit))) throw new InvalidEnumArgumentException("unit", (int) unit, typeof(SpeedUnit));
            this.unit = unit;
            speedValue = 0.0; // Default to 0.0 speed.
        }

        /// <summary>
        /// val is taken as meters per second, not in the given unit.
        /// </summary>
        public Speed(SpeedUnit unit, double val)
        {
            if (!(Enum.IsDefined(typeof(SpeedUnit), unit))) throw new InvalidEnumArgumentException("unit", (int) unit, typeof(SpeedUnit));
            this.unit = unit;
            speedValue = val;
        }

        public static double MetersPerSecondToKilometersPerHour(double val)
        {
            return val * SecondsPerHour/MetersPerKilometer;
        }

        public static double MetersPerSecondToMilesPerHour(double val)
        {
            return val * SecondsPerHour/MetersPerMile;
        }

        public static double KilometersPerHourToMetersPerSecond(double val)
        {
            return val * MetersPerKilometer/SecondsPerHour;
        }

        /// <summary>
        /// Converts directly by 1.609, which agrees with going through m/s: 100 km/h gives about
        /// 62.15 mph either way.
        /// </summary>
        public static double KilometersPerHourToMilesPerHour(double val)
        {
            return val/KilometersPerMile;
        }

        public static double MilesPerHourToMetersPerSecond(double val)
        {
            return val * MetersPerMile/SecondsPerHour;
        }

        public static double MilesPerHourToKilometersPerHour(double val)
        {
            return val * KilometersPerMile;
        }

        /// <summary>
        /// Uses the default number format. A unit outside the three cases leaves unitString null,
        /// which concatenates as empty.
        /// </summary>
        public override string ToString()
        {
            string unitString = null;
            switch (Unit)
            {
                case SpeedUnit.MetersPerSecond:
                    unitString = "m/s";
                    break;

                case SpeedUnit.KilometersPerHour:
                    unitString = "km/h";
                    break;

                case SpeedUnit.MilesPerHour:
                    unitString = "mph";
                    break;
            }
            return ValueInUnits + " " + unitString;
        }

        /// <summary>
        /// Passes format to double.ToString; for example, "F1" shows 22.371 as 22.4 before the
        /// unit.
        /// </summary>
        public string ToString(string format)
        {
            string unitString = null;
            switch (Unit)
            {
                case SpeedUnit.MetersPerSecond:
                    unitString = "m/s";
                    break;

                case SpeedUnit.KilometersPerHour:
                    unitString = "km/h";
                    break;

                case SpeedUnit.MilesPerHour:
                    unitString = "mph";
                    break;
            }
            return ValueInUnits.ToString(format) + " " + unitString;
        }
    }
}
