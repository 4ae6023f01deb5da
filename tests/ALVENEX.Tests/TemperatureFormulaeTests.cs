using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using Xunit;

namespace ALVENEX.Tests
{
    public class TemperatureFormulaeTests
    {
        [Fact]
        public void Pt100MatchesIec60751Table()
        {
            Assert.Equal(138.5055, RTD.Pt100_385.ConvertToElectrical(100), 0.0006);
            Assert.Equal(60.2558, RTD.Pt100_385.ConvertToElectrical(-100), 0.0006);
            CVDEquation cvd = new CVDEquation(string.Empty, "SN1", "SN1", 100, RTD.PT3850_A, RTD.PT3850_B, RTD.PT3850_C);
            Assert.Equal(-100, cvd.ConvertToTemperature(60.2558), 0.002);
            Assert.Same(RTD.Ni1000_617, RTD.GetRTDByName("Ni1000(617)", false));
        }

        [Fact]
        public void TypeKMatchesNistTable()
        {
            Assert.Equal(4.096, TC.K.ConvertToElectrical(100), 0.0006);
            Assert.Equal(41.276, TC.K.ConvertToElectrical(1000), 0.0006);
            Assert.Equal(-3.554, TC.K.ConvertToElectrical(-100), 0.0006);
            Assert.Equal(1000, TC.GetTCByName("k").ConvertToTemperature(41.276), 0.02);
        }
    }
}
