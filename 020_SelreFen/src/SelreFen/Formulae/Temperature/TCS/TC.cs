using System;
using System.Collections.Generic;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// A standard thermocouple: EMF (mV, reference junction at 0 °C) from temperature (°C, ITS-90)
    /// by the NIST ITS-90 reference polynomials, and temperature from EMF by inverting them.
    /// </summary>
    public class TC : TemperatureSensor
    {
        /// <summary>
        /// Type K (NIST ITS-90), -270..1372 °C. Below 0 °C the first polynomial; from 0 °C the second
        /// plus the exponential term a0·exp(a1·(t − a2)²).
        /// </summary>
        public static readonly TC K = new TC("K", -270, 1372,
            new double[] { 0.0, 0.394501280250E-01, 0.236223735980E-04, -0.328589067840E-06, -0.499048287770E-08, -0.675090591730E-10,
                -0.574103274280E-12, -0.310888728940E-14, -0.104516093650E-16, -0.198892668780E-19, -0.163226974860E-22 },
            new double[] { -0.176004136860E-01, 0.389212049750E-01, 0.185587700320E-04, -0.994575928740E-07, 0.318409457190E-09,
                -0.560728448890E-12, 0.560750590590E-15, -0.320207200030E-18, 0.971511471520E-22, -0.121047212750E-25 },
            new double[] { 0.118597600000E+00, -0.118343200000E-03, 0.126968600000E+03 });

        private static readonly List<TC> innerTCs = new List<TC> { K };

        private readonly double[] below0;
        private readonly double[] above0;
        private readonly double[] exponential;

        private TC(string name, double tMin, double tMax, double[] below0, double[] above0, double[] exponential)
            : base(string.Empty, string.Empty, name, name, 0, 0, 0, tMin, tMax, (int)SignalManagement.SignalUnit.Degree, true)
        {
            this.below0 = below0;
            this.above0 = above0;
            this.exponential = exponential;
            this.EMin = ConvertToElectrical(tMin);
            this.EMax = ConvertToElectrical(tMax);
        }

        /// <summary>
        /// The standard thermocouples.
        /// </summary>
        public static List<TC> InnerTCs
        {
            get { return innerTCs; }
        }

        /// <summary>
        /// The thermocouple named name ("K", any case), or null.
        /// </summary>
        public static TC GetTCByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return innerTCs.Find(x => string.Equals(x.Name, name.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// EMF in mV at celsius; NaN for NaN.
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            if (double.IsNaN(celsius))
                return double.NaN;
            double[] c = celsius < 0 ? below0 : above0;
            double e = 0;
            for (int i = c.Length - 1; i >= 0; i--)
                e = e * celsius + c[i];
            if (celsius >= 0 && exponential != null)
                e += exponential[0] * Math.Exp(exponential[1] * Math.Pow(celsius - exponential[2], 2));
            return e;
        }

        /// <summary>
        /// Temperature in °C at mv, found by bisection on ConvertToElectrical over the type's range
        /// (the EMF rises with temperature there) to 1e-9 mV; beyond the range the nearest end.
        /// </summary>
        public override double ConvertToTemperature(double mv)
        {
            if (double.IsNaN(mv))
                return double.NaN;
            double lo = TMin, hi = TMax;
            for (int i = 0; i < 100 && hi - lo > 1e-9; i++)
            {
                double mid = (lo + hi) / 2;
                if (ConvertToElectrical(mid) < mv)
                    lo = mid;
                else
                    hi = mid;
            }
            return (lo + hi) / 2;
        }
    }
}
