using System.Text;
using SelreFen.CRC;
using Xunit;

namespace ALVENEX.Tests
{
    public class CRCTests
    {
        /// <summary>
        /// Each coding against the published check value of the nine bytes "123456789".
        /// </summary>
        [Theory]
        [InlineData(CRCCoding.BigEndianCoding, 0x29B1u)]
        [InlineData(CRCCoding.FULL_BITS, 0x31C3u)]
        [InlineData(CRCCoding.GB, 0x4B37u)]
        [InlineData(CRCCoding.BTS, 0x906Eu)]
        [InlineData(CRCCoding.CRC32, 0xCBF43926u)]
        public void CodingsGiveTheirCheckValues(CRCCoding coding, uint check)
        {
            Assert.Equal(check, new CRCEntity(coding).Sum(Encoding.ASCII.GetBytes("123456789")));
        }
    }
}
