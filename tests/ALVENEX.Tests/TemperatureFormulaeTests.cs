/*
 * Compares the resistance-thermometer, thermocouple and SPRT conversions with reference-table
 * values, and checks that each inverse conversion undoes the forward one. The Assert.Equal
 * overloads with a double third argument allow that absolute tolerance. The ones with an integer
 * compare after rounding to that many decimal places.
 */
using SelreFen.Formulae.Temperature.CotPRTReferenceFunc;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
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
            // A CVD equation built from the 3850 coefficients with R0 of 100 must invert the table
            // resistance to -100 within 0.002.
            CVDEquation cvd = new CVDEquation(string.Empty, "SN1", "SN1", 100, RTD.PT3850_A, RTD.PT3850_B, RTD.PT3850_C);
            Assert.Equal(-100, cvd.ConvertToTemperature(60.2558), 0.002);
            // Assert.Same requires the lookup to return the shared instance, not a copy.
            Assert.Same(RTD.Ni1000_617, RTD.GetRTDByName("Ni1000(617)", false));
        }

        [Fact]
        public void Cu427WithItsOwnR0ReadsTheTemperatureItsResistanceStandsFor()
        {
            // As the sensor library and SCPI's LRTD build a listed type with another R0.
            RTD cu100 = new RTD(RTD.Cu10_427, 100, "Cu100(427)", "1", "SN1", true);
            // A Cu10 type rebuilt with R0 of 100 must round-trip to 4 decimals at 20, -100 and 200
            // °C.
            Assert.Equal(20, cu100.ConvertToTemperature(cu100.ConvertToElectrical(20)), 4);
            Assert.Equal(-100, cu100.ConvertToTemperature(cu100.ConvertToElectrical(-100)), 4);
            Assert.Equal(200, cu100.ConvertToTemperature(cu100.ConvertToElectrical(200)), 4);
        }

        [Fact]
        public void TypeKMatchesNistTable()
        {
            Assert.Equal(4.096, TC.K.ConvertToElectrical(100), 0.0006);
            Assert.Equal(41.276, TC.K.ConvertToElectrical(1000), 0.0006);
            Assert.Equal(-3.554, TC.K.ConvertToElectrical(-100), 0.0006);
            // The lowercase "k" is expected to find type K.
            Assert.Equal(1000, TC.GetTCByName("k").ConvertToTemperature(41.276), 0.02);
            // As TCChannel hands it: the EMF against a cold junction at 25 °C, and that junction.
            Assert.Equal(100, TC.K.ConvertToTemperature(new[] { 4.096 - 1.000, 25 }), 0.02);
        }

        [Fact]
        public void TypeSAndBMatchNistTable()
        {
            Assert.Equal(9.587, TC.S.ConvertToElectrical(1000), 0.0006);
            Assert.Equal(17.947, TC.S.ConvertToElectrical(1700), 0.0006);
            Assert.Equal(4.834, TC.GetTCByName("B").ConvertToElectrical(1000), 0.0006);
            Assert.Equal(1200, TC.S.ConvertToTemperature(11.951), 0.05);
        }

        [Fact]
        public void Its90ReferenceFunctionMatchesFixedPoints()
        {
            // At 0.01 °C the reference ratio is exactly 1. The other points check its values up
            // the range and below 0 °C to 7 decimals.
            Assert.Equal(1.0, ReferenceFunction.Wr(0.01), 7);
            Assert.Equal(1.89279768, ReferenceFunction.Wr(231.928), 7);
            Assert.Equal(2.56891730, ReferenceFunction.Wr(419.527), 7);
            Assert.Equal(0.21585975, ReferenceFunction.Wr(-189.3442), 7);
            Assert.Equal(-38.8344, ReferenceFunction.Temperature(0.84414211), 4);
            SPRT sprt = new SPRT(string.Empty, "SN1", "SN1", -189, 660, 25.5, 3.376, -2e-4, 1e-5, 0, 0, -1e-4, 2e-5,
                CotPRTSensorLR.Range4, CotPRTSensorHR.Range7);
            // Only the round trip is checked: the temperature computed back from the resistance
            // must match to 5 decimals, inside and below the range.
            Assert.Equal(419.527, sprt.ConvertToTemperature(sprt.ConvertToElectrical(419.527)), 5);
            Assert.Equal(-100, sprt.ConvertToTemperature(sprt.ConvertToElectrical(-100)), 5);
        }
    }
}
