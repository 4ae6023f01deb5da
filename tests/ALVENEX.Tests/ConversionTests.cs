/*
 * Pins down the conversion library's helpers for formatting numbers, parsing text and ordering
 * bytes. Wherever a decimal separator appears, the expected text is built with ToString("F…"), so
 * the checks hold in any culture.
 */
using SelreFen.Conversion;
using Xunit;

namespace ALVENEX.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void FormatsWithFixedDecimals()
        {
            Assert.Equal(150.0.ToString("F2"), TextConverter.Format(150, 2));
            Assert.Equal(23.5.ToString("F4"), 23.5.Format(4));
            Assert.Equal(24.1.ToString("F2"), TextConverter.Format(24.1, 2, false));
            // 0.125 is exact in binary, so matching the text of 0.13 shows that rounding goes half
            // away from zero. The 2.5 to "3" case below shows the same rule.
            Assert.Equal(0.13.ToString("F2"), TextConverter.Format(0.125, 2));
            Assert.Equal("3", TextConverter.Format(2.5, 0));
            Assert.Equal("-----", TextConverter.FormatEx(double.NaN, 5, 2, '-'));
        }

        [Fact]
        public void ParsesAndCountsDigits()
        {
            double value;
            // Joins " 12" with the culture's decimal separator and "5". Leading blanks are
            // accepted and the text parses as 12.5.
            Assert.True(TextConverter.TryParse(" 12" + 0.5.ToString().Substring(1), out value));
            Assert.Equal(12.5, value);
            Assert.False(TextConverter.TryParse("12a", out value));
            // A failed parse leaves NaN in the output value rather than zero.
            Assert.True(double.IsNaN(value));
            Assert.True(TextConverter.IsInteger("04"));
            Assert.False(TextConverter.IsInteger(""));
            Assert.False(TextConverter.IsNumber("abc"));
            // Counts the digits of the integer part: 1500 has 4, zero counts as 1, and the sign of
            // -20 is not counted.
            Assert.Equal(4, TextConverter.Integerbits(1500));
            Assert.Equal(1, TextConverter.Integerbits(0));
            Assert.Equal(2, TextConverter.Integerbits(-20));
        }

        [Fact]
        public void DoubleToFloatClampsToFloatRange()
        {
            // Doubles outside the float range clamp to the largest finite float instead of
            // becoming infinity.
            Assert.Equal(float.MaxValue, NumericConverter.DoubleToFloat(1e300));
            Assert.Equal(-float.MaxValue, NumericConverter.DoubleToFloat(-1e300));
            Assert.Equal(1.5f, NumericConverter.DoubleToFloat(1.5));
        }

        [Fact]
        public void BitConverterHonoursByteOrder()
        {
            // 1f has the IEEE 754 bit pattern 0x3F800000. Passing false puts the most significant
            // byte first, and passing true reverses the order.
            Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, IBitConverter.GetBytes(1f, false));
            Assert.Equal(new byte[] { 0, 0, 0x80, 0x3F }, IBitConverter.GetBytes(1f, true));
            byte[] frame = { 0xAA, 0x12, 0x34, 0x56, 0x78 };
            // Reading from offset 1 skips the first byte. Big-endian over four bytes gives
            // 0x12345678, and little-endian over two bytes gives 0x3412.
            Assert.Equal(0x12345678u, IBitConverter.ToUInt32(frame, 1, false));
            Assert.Equal((ushort)0x3412, IBitConverter.ToUInt16(frame, 1, true));
        }
    }
}
