using System;
using System.Globalization;
using SelreFen.IO.Profile;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A date and time shown in the format the user chose: the order of day, month and year
    /// (DateFormat), the separator between them (DateSeparator) and a 24 or 12 hour clock.
    /// </summary>
    public class DateTimeEx
    {
        /// <summary>
        /// The separators the user can choose from.
        /// </summary>
        public static readonly char[] DateSeparators = { '-', '/', '.' };

        private static string dateFormat = "yyyy/MM/dd";
        private static char dateSeparator = '-';
        private static bool is24HourFormat = true;
        private static iProfile profile = null;

        private const string Section = "DateTime";

        private DateTime _DateTime;

        public DateTimeEx()
            : this(DateTime.MinValue)
        {
        }

        public DateTimeEx(DateTime dateTime)
        {
            _DateTime = dateTime;
        }

        public DateTimeEx(int year, int month, int day)
            : this(new DateTime(year, month, day))
        {
        }

        public DateTimeEx(int year, int month, int day, int hour, int minute, int second)
            : this(new DateTime(year, month, day, hour, minute, second))
        {
        }

        /// <summary>
        /// The time of the program's clock (see SystemClock.SetSystemTime).
        /// </summary>
        public static DateTimeEx Now
        {
            get { return new DateTimeEx(SystemClock.Now); }
        }

        /// <summary>
        /// The order of year, month and day, written with '/' where the separator goes, e.g.
        /// "dd/MM/yyyy".
        /// </summary>
        public static string DateFormat
        {
            get { return dateFormat; }
            set
            {
                dateFormat = value;
                Save("DateFormat", value);
            }
        }

        public static char DateSeparator
        {
            get { return dateSeparator; }
            set
            {
                dateSeparator = value;
                Save("DateSeparator", value);
            }
        }

        /// <summary>
        /// DateFormat with the chosen separator: "yyyy-MM-dd" for "yyyy/MM/dd" and '-'.
        /// </summary>
        public static string FinalDateFormat
        {
            get { return dateFormat.Replace('/', dateSeparator); }
        }

        public static bool Is24HourFormat
        {
            get { return is24HourFormat; }
            set
            {
                is24HourFormat = value;
                Save("Is24HourFormat", value);
            }
        }

        /// <summary>
        /// The profile the formats are kept in (section DateTime): setting it reads them from there,
        /// and every later change is written back.
        /// </summary>
        public static iProfile Profile
        {
            get { return profile; }
            set
            {
                profile = value;
                if (profile == null)
                    return;
                dateFormat = profile.GetValue(Section, "DateFormat", dateFormat);
                string separator = profile.GetValue(Section, "DateSeparator", dateSeparator.ToString());
                if (separator.Length == 1 && Array.IndexOf(DateSeparators, separator[0]) >= 0)
                    dateSeparator = separator[0];
                bool is24Hour;
                if (bool.TryParse(profile.GetValue(Section, "Is24HourFormat", string.Empty), out is24Hour))
                    is24HourFormat = is24Hour;
            }
        }

        private static void Save(string key, object value)
        {
            if (profile != null)
                profile.SetValue(Section, key, value);
        }

        public DateTime DateTime
        {
            get { return _DateTime; }
        }

        public DateTime Date
        {
            get { return _DateTime.Date; }
        }

        public int Year
        {
            get { return _DateTime.Year; }
        }

        public int Month
        {
            get { return _DateTime.Month; }
        }

        public int Day
        {
            get { return _DateTime.Day; }
        }

        public int Hour
        {
            get { return _DateTime.Hour; }
        }

        public int Minute
        {
            get { return _DateTime.Minute; }
        }

        public int Second
        {
            get { return _DateTime.Second; }
        }

        public string ToDateString()
        {
            return ToDateString(_DateTime);
        }

        public string ToTimeString()
        {
            return ToTimeString(_DateTime);
        }

        public string ToDateTimeString(string separator)
        {
            return ToDateTimeString(_DateTime, separator);
        }

        public override string ToString()
        {
            return ToDateTimeString(" ");
        }

        public static string ToDateString(DateTime dateTime)
        {
            // The separator is quoted so that no culture replaces it.
            string format = dateFormat.Replace("/", "'" + dateSeparator + "'");
            return dateTime.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "14:05:09" on a 24 hour clock, "02:05:09 PM" on a 12 hour clock.
        /// </summary>
        public static string ToTimeString(DateTime dateTime)
        {
            return dateTime.ToString(is24HourFormat ? "HH:mm:ss" : "hh:mm:ss tt", CultureInfo.InvariantCulture);
        }

        public static string ToDateTimeString(DateTime dateTime, string separator)
        {
            return ToDateString(dateTime) + separator + ToTimeString(dateTime);
        }

        public static implicit operator DateTime(DateTimeEx value)
        {
            return value._DateTime;
        }

        public static implicit operator DateTimeEx(DateTime value)
        {
            return new DateTimeEx(value);
        }
    }

    /// <summary>
    /// The DateTimeEx formats on a plain DateTime.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static string ToDateString(this DateTime dateTime)
        {
            return DateTimeEx.ToDateString(dateTime);
        }

        public static string ToDateTimeString(this DateTime dateTime, string separator)
        {
            return DateTimeEx.ToDateTimeString(dateTime, separator);
        }
    }
}
