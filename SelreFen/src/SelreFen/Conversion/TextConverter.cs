using System;
using System.Globalization;

namespace SelreFen.Conversion
{
    /// <summary>
    /// Number text for display and entry, in the current culture.
    /// </summary>
    public static class TextConverter
    {
        /// <summary>
        /// The value with exactly the given number of decimals (0 to 15), rounded half away from
        /// zero: Format(23.5, 4) is "23.5000".
        /// </summary>
        public static string Format(this double value, int decimals)
        {
            return Format(value, decimals, true);
        }

        /// <summary>
        /// As Format(value, decimals). The text keeps its trailing zeros whether or not
        /// isDecimalsTextFixed is set ("24.10" for 24.1 with two decimals).
        /// </summary>
        public static string Format(this double value, int decimals, bool isDecimalsTextFixed)
        {
            decimals = Math.Max(0, Math.Min(15, decimals));
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value.ToString(CultureInfo.CurrentCulture);
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// As Format(double, decimals) for a float reading.
        /// </summary>
        public static string Format(this float value, int decimals)
        {
            return Format((double)value, decimals, true);
        }

        public static string Format(this float value, int decimals, bool isDecimalsTextFixed)
        {
            return Format((double)value, decimals, isDecimalsTextFixed);
        }

        /// <summary>
        /// As Format(value, decimals); a value that is not a number (NaN, infinity) shows as
        /// digits placeholder characters, e.g. "-----".
        /// </summary>
        public static string FormatEx(double value, int digits, int decimals, char placeholder)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return new string(placeholder, digits);
            return Format(value, decimals);
        }

        /// <summary>
        /// Parses a number typed in the current culture; false and NaN for anything else.
        /// </summary>
        public static bool TryParse(string text, out double value)
        {
            if (text != null && double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                return true;
            value = double.NaN;
            return false;
        }

        public static bool IsNumber(string text)
        {
            double value;
            return TryParse(text, out value);
        }

        /// <summary>
        /// True for an optionally signed run of decimal digits ("12", "-3"), false otherwise.
        /// </summary>
        public static bool IsInteger(string text)
        {
            long value;
            return text != null && long.TryParse(text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Count of decimal digits in the integer part: 0 to 9 give 1, 1500 gives 4, -20 gives 2.
        /// </summary>
        public static int Integerbits(long value)
        {
            int n = 1;
            for (ulong v = value < 0 ? (ulong)(-(value + 1)) + 1 : (ulong)value; v >= 10; v /= 10)
                n++;
            return n;
        }
    }
}
