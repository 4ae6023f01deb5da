/*
 * Defines the three temperature scales as fixed instances and converts values between Celsius and
 * each of them. Each unit stores a scale and an offset; absolute values use both, while
 * differences use only the scale. Parse and ParseName look a unit up by Id, Name or letter. The
 * static and extension overloads only forward to the instance methods, which do the arithmetic in
 * double.
 */
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A temperature scale, defined against Celsius by value = celsius * Scale + Offset.
    /// </summary>
    public class TemperatureUnit : Unit
    {
        public static readonly TemperatureUnit C = new TemperatureUnit(1001, "℃", "C", 1d, 0d);
        public static readonly TemperatureUnit F = new TemperatureUnit(1002, "℉", "F", 1.8d, 32d);
        public static readonly TemperatureUnit K = new TemperatureUnit(1003, "K", "K", 1d, 273.15d);

        /// <summary>
        /// Static fields are initialized in text order, so this array must stay below C, F and K;
        /// moved above them, it would hold three nulls.
        /// </summary>
        private static readonly TemperatureUnit[] all = { C, F, K };

        private readonly string _Letter;
        private readonly double _Scale;
        private readonly double _Offset;

        private TemperatureUnit(int id, string name, string letter, double scale, double offset)
            : base(id, name)
        {
            _Letter = letter;
            _Scale = scale;
            _Offset = offset;
        }

        /// <summary>
        /// The unit with this Id, or null when no temperature unit has it.
        /// </summary>
        public static TemperatureUnit Parse(int id)
        {
            foreach (TemperatureUnit unit in all)
            {
                if (unit.Id == id)
                    return unit;
            }
            return null;
        }

        /// <summary>
        /// Accepts the Name (℃), the letter with or without a degree sign (C, °C, in any case) or the
        /// Id as text; null when nothing matches.
        /// </summary>
        public static TemperatureUnit Parse(string text)
        {
            if (text == null)
                return null;
            string s = text.Trim();
            int id;
            // Text that parses as a number is taken only as an Id: "1002" gives F, while "5" gives
            // null without trying names or letters.
            if (int.TryParse(s, out id))
                return Parse(id);
            TemperatureUnit unit = ParseName(s);
            if (unit != null)
                return unit;
            // Strips a leading degree sign, so "°f" and "F" both match F's letter ignoring case;
            // "℉" was already matched by Name.
            s = s.TrimStart('°');
            foreach (TemperatureUnit u in all)
            {
                if (string.Equals(u._Letter, s, StringComparison.OrdinalIgnoreCase))
                    return u;
            }
            return null;
        }

        /// <summary>
        /// The unit whose Name is exactly name, or null.
        /// </summary>
        public static TemperatureUnit ParseName(string name)
        {
            foreach (TemperatureUnit unit in all)
            {
                // The Name comparison is exact and case-sensitive; Parse trims the text before
                // calling here, but ParseName itself does not.
                if (unit.Name == name)
                    return unit;
            }
            return null;
        }

        public double ConvertFromCelsius(double celsius)
        {
            // For F, 100 ℃ gives 100 × 1.8 + 32 = 212; for K, 0 ℃ gives 273.15.
            return celsius * _Scale + _Offset;
        }

        public float ConvertFromCelsius(float celsius)
        {
            // Widened to double for the arithmetic and narrowed once at the end.
            return (float)ConvertFromCelsius((double)celsius);
        }

        public double ConvertToCelsius(double value)
        {
            // The inverse of ConvertFromCelsius: 212 ℉ gives (212 − 32) / 1.8 = 100 ℃.
            return (value - _Offset) / _Scale;
        }

        public float ConvertToCelsius(float value)
        {
            return (float)ConvertToCelsius((double)value);
        }

        /// <summary>
        /// A difference carries no offset: 10 ℃ apart is 18 ℉ apart.
        /// </summary>
        public double ConvertDiffFromCelsius(double celsiusDiff)
        {
            return celsiusDiff * _Scale;
        }

        public float ConvertDiffFromCelsius(float celsiusDiff)
        {
            return (float)ConvertDiffFromCelsius((double)celsiusDiff);
        }

        public double ConvertDiffToCelsius(double diff)
        {
            // With F, an 18 degree difference gives 18 / 1.8 = 10 degrees Celsius of difference.
            return diff / _Scale;
        }

        public float ConvertDiffToCelsius(float diff)
        {
            return (float)ConvertDiffToCelsius((double)diff);
        }

        public static double ConvertFromCelsius(double celsius, TemperatureUnit unit)
        {
            // A null unit throws NullReferenceException here, as it does in every static and
            // extension overload.
            return unit.ConvertFromCelsius(celsius);
        }

        public static float ConvertFromCelsius(float celsius, TemperatureUnit unit)
        {
            return unit.ConvertFromCelsius(celsius);
        }

        public static double ConvertToCelsius(double value, TemperatureUnit unit)
        {
            return unit.ConvertToCelsius(value);
        }

        public static float ConvertToCelsius(float value, TemperatureUnit unit)
        {
            return unit.ConvertToCelsius(value);
        }

        public static double ConvertDiffFromCelsius(double celsiusDiff, TemperatureUnit unit)
        {
            return unit.ConvertDiffFromCelsius(celsiusDiff);
        }

        public static float ConvertDiffFromCelsius(float celsiusDiff, TemperatureUnit unit)
        {
            return unit.ConvertDiffFromCelsius(celsiusDiff);
        }

        public static double ConvertDiffToCelsius(double diff, TemperatureUnit unit)
        {
            return unit.ConvertDiffToCelsius(diff);
        }

        public static float ConvertDiffToCelsius(float diff, TemperatureUnit unit)
        {
            return unit.ConvertDiffToCelsius(diff);
        }
    }

    /// <summary>
    /// Lets a Celsius value convert itself: t.ConvertFromCelsius(unit).
    /// </summary>
    public static class TemperatureUnitExtensions
    {
        /// <summary>
        /// Gives the same result as the instance method, written as
        /// celsius.ConvertFromCelsius(unit): 37.0 with F gives about 98.6.
        /// </summary>
        public static double ConvertFromCelsius(this double celsius, TemperatureUnit unit)
        {
            return unit.ConvertFromCelsius(celsius);
        }

        public static float ConvertFromCelsius(this float celsius, TemperatureUnit unit)
        {
            return unit.ConvertFromCelsius(celsius);
        }
    }
}
