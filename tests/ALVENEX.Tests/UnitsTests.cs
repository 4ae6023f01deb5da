/*
 * Checks the unit and time helpers: temperature conversion and parsing, TValue arithmetic that
 * tracks decimal places, DateTimeEx round-trips and formatting, and restoring a saved time zone
 * from a profile. The time-zone test saves to a temporary profile file, then initializes again
 * from it, and resets the static SystemTimeZone in finally because that value is shared by the
 * whole process.
 */
using System;
using System.IO;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using Xunit;

namespace ALVENEX.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void TemperatureScalesConvertThroughCelsius()
        {
            Assert.Equal(212d, TemperatureUnit.ConvertFromCelsius(100d, TemperatureUnit.F), 9);
            Assert.Equal(373.15d, TemperatureUnit.K.ConvertFromCelsius(100d), 9);
            // At -40 both scales give the same number, so the extension-method form is checked
            // where the offset and the scale factor cancel out.
            Assert.Equal(-40d, (-40d).ConvertFromCelsius(TemperatureUnit.F), 9);
            Assert.Equal(100d, Units.Convert(212d, TemperatureUnit.F, Units.GetUnitById(1001)), 9);
            // A difference is only scaled and gets no offset: 10 × 9/5 = 18, not 50.
            Assert.Equal(18f, TemperatureUnit.ConvertDiffFromCelsius(10f, TemperatureUnit.F), 4);
            Assert.Same(TemperatureUnit.F, TemperatureUnit.Parse("°f"));
            Assert.Null(TemperatureUnit.Parse(9999));
        }

        [Fact]
        public void TValueArithmeticKeepsTheFinerDecimals()
        {
            TValue sum = new TValue(1.5, 1) + new TValue(2.25, 2);
            Assert.Equal(3.75, (double)sum, 9);
            // The operands carry 1 and 2 decimals, and the sum keeps the larger count, 2, so it
            // prints as "3.75".
            Assert.Equal(2, sum.Decimals);
            Assert.Equal("3.75", sum.ToString());
            Assert.True((TValue)"null" == TValue.Undefined);
            // The trailing zero counts, so "1.50" has 2 decimals, not 1.
            Assert.Equal(2, ((TValue)"1.50").Decimals);
        }

        [Fact]
        public void DateTimeExRoundTripsAndFormats()
        {
            DateTime dt = new DateTime(2024, 2, 29, 14, 5, 9);
            DateTimeEx ex = dt;
            Assert.Equal(dt, (DateTime)ex);
            DateTimeEx.DateSeparator = '.';
            Assert.Equal("2024.02.29 14:05:09", ex.ToDateTimeString(" "));
            // DateSeparator is static, so it is set back to '-' for the code that runs after this
            // test.
            DateTimeEx.DateSeparator = '-';
        }

        [Fact]
        public void ClockShowsLocalTimeInTheSavedTimeZone()
        {
            string file = Path.GetTempFileName();
            iTimeZoneInfo original = TimeZoneEx.SystemTimeZone;
            iTimeZoneInfo shanghai = iTimeZoneInfo.TimeZoneInfoList.Find(z => z.Id == "Asia/Shanghai");
            try
            {
                TimeZoneEx.Initialize(new iProfile(file), false);
                TimeZoneEx.SystemTimeZone = shanghai;
                TimeZoneEx.SaveProfile();
                TimeZoneEx.SystemTimeZone = original;
                // Before this call SystemTimeZone has been reset, so the assertion below passes
                // only if this call reads the saved zone back from the file.
                TimeZoneEx.Initialize(new iProfile(file), true);

                Assert.Same(shanghai, TimeZoneEx.SystemTimeZone);
                // Now should be UTC+8 in that zone. The check allows for rounding to one decimal
                // place.
                Assert.Equal(8d, (DateTimeEx.Now.DateTime - DateTime.UtcNow).TotalHours, 1);
            }
            finally
            {
                TimeZoneEx.SystemTimeZone = original;
                File.Delete(file);
            }
        }
    }
}
