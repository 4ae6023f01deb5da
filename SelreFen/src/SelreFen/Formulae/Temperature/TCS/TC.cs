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
        public static readonly TC K = new TC("K", -270, 1372, new double[] { 0, 1372 },
            new double[][]
            {
                new double[] { 0.0, 0.394501280250E-01, 0.236223735980E-04, -0.328589067840E-06, -0.499048287770E-08, -0.675090591730E-10,
                    -0.574103274280E-12, -0.310888728940E-14, -0.104516093650E-16, -0.198892668780E-19, -0.163226974860E-22 },
                new double[] { -0.176004136860E-01, 0.389212049750E-01, 0.185587700320E-04, -0.994575928740E-07, 0.318409457190E-09,
                    -0.560728448890E-12, 0.560750590590E-15, -0.320207200030E-18, 0.971511471520E-22, -0.121047212750E-25 }
            },
            new double[] { 0.118597600000E+00, -0.118343200000E-03, 0.126968600000E+03 });

        /// <summary>
        /// Type R (NIST ITS-90), -50..1768.1 °C in three ranges split at 1064.18 and 1664.5 °C.
        /// </summary>
        public static readonly TC R = new TC("R", -50, 1768.1, new double[] { 1064.18, 1664.5, 1768.1 },
            new double[][]
            {
                new double[] { 0.0, 0.528961729765E-02, 0.139166589782E-04, -0.238855693017E-07, 0.356916001063E-10, -0.462347666298E-13,
                    0.500777441034E-16, -0.373105886191E-19, 0.157716482367E-22, -0.281038625251E-26 },
                new double[] { 0.295157925316E+01, -0.252061251332E-02, 0.159564501865E-04, -0.764085947576E-08, 0.205305291024E-11,
                    -0.293359668173E-15 },
                new double[] { 0.152232118209E+03, -0.268819888545E+00, 0.171280280471E-03, -0.345895706453E-07, -0.934633971046E-14 }
            },
            null);

        /// <summary>
        /// Type S (NIST ITS-90), -50..1768.1 °C in three ranges split at 1064.18 and 1664.5 °C.
        /// </summary>
        public static readonly TC S = new TC("S", -50, 1768.1, new double[] { 1064.18, 1664.5, 1768.1 },
            new double[][]
            {
                new double[] { 0.0, 0.540313308631E-02, 0.125934289740E-04, -0.232477968689E-07, 0.322028823036E-10, -0.331465196389E-13,
                    0.255744251786E-16, -0.125068871393E-19, 0.271443176145E-23 },
                new double[] { 0.132900444085E+01, 0.334509311344E-02, 0.654805192818E-05, -0.164856259209E-08, 0.129989605174E-13 },
                new double[] { 0.146628232636E+03, -0.258430516752E+00, 0.163693574641E-03, -0.330439046987E-07, -0.943223690612E-14 }
            },
            null);

        /// <summary>
        /// Type B (NIST ITS-90), 0..1820 °C in two ranges split at 630.615 °C. Its EMF falls slightly
        /// from 0 to about 21 °C (minimum -0.0026 mV), where the inverse is not unique.
        /// </summary>
        public static readonly TC B = new TC("B", 0, 1820, new double[] { 630.615, 1820 },
            new double[][]
            {
                new double[] { 0.0, -0.246508183460E-03, 0.590404211710E-05, -0.132579316360E-08, 0.156682919010E-11, -0.169445292400E-14,
                    0.629903470940E-18 },
                new double[] { -0.389381686210E+01, 0.285717474700E-01, -0.848851047850E-04, 0.157852801640E-06, -0.168353448640E-09,
                    0.111097940130E-12, -0.445154310330E-16, 0.989756408210E-20, -0.937913302890E-24 }
            },
            null);

        private static readonly List<TC> innerTCs = new List<TC> { K, R, S, B };

        private readonly double[] upperLimits;
        private readonly double[][] polynomials;
        private readonly double[] exponential;

        /// <summary>
        /// Polynomial i serves temperatures up to upperLimits[i] (the last one also beyond);
        /// exponential, when given, adds a0·exp(a1·(t − a2)²) from 0 °C.
        /// </summary>
        private TC(string name, double tMin, double tMax, double[] upperLimits, double[][] polynomials, double[] exponential)
            : base(string.Empty, string.Empty, name, name, 0, 0, 0, tMin, tMax, (int)SignalManagement.SignalUnit.Degree, true)
        {
            this.upperLimits = upperLimits;
            this.polynomials = polynomials;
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
        /// The thermocouple named name ("K", "R", "S" or "B", any case), or null.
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
            int segment = 0;
            while (segment < upperLimits.Length - 1 && celsius > upperLimits[segment])
                segment++;
            double[] c = polynomials[segment];
            double e = 0;
            for (int i = c.Length - 1; i >= 0; i--)
                e = e * celsius + c[i];
            if (celsius >= 0 && exponential != null)
                e += exponential[0] * Math.Exp(exponential[1] * Math.Pow(celsius - exponential[2], 2));
            return e;
        }

        /// <summary>
        /// Temperature in °C at electrical[0] mV measured against a cold junction at electrical[1] °C
        /// (0 °C when not given): the junction's EMF is added before the EMF is inverted.
        /// </summary>
        public override double ConvertToTemperature(params double[] electrical)
        {
            return ConvertToTemperature(electrical.Length > 1 ? electrical[0] + ConvertToElectrical(electrical[1]) : electrical[0]);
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
