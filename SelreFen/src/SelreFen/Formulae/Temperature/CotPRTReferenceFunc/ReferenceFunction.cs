using System;

namespace SelreFen.Formulae.Temperature.CotPRTReferenceFunc
{
    /// <summary>
    /// The ITS-90 reference function W_r(T90) of platinum resistance thermometers and its inverse
    /// (temperatures in °C).
    /// </summary>
    public static class ReferenceFunction
    {
        private static readonly double[] A = { -2.13534729, 3.18324720, -1.80143597, 0.71727204, 0.50344027, -0.61899395, -0.05332322,
            0.28021362, 0.10715224, -0.29302865, 0.04459872, 0.11868632, -0.05248134 };
        private static readonly double[] B = { 0.183324722, 0.240975303, 0.209108771, 0.190439972, 0.142648498, 0.077993465, 0.012475611,
            -0.032267127, -0.075291522, -0.056470670, 0.076201285, 0.123893204, -0.029201193, -0.091173542, 0.001317696, 0.026025526 };
        private static readonly double[] C = { 2.78157254, 1.64650916, -0.13714390, -0.00649767, -0.00234444, 0.00511868, 0.00187982,
            -0.00204472, -0.00046122, 0.00045724 };
        private static readonly double[] D = { 439.932854, 472.418020, 37.684494, 7.472018, 2.920828, 0.005184, -0.963864, -0.188732,
            0.191203, 0.049025 };

        /// <summary>
        /// W_r at celsius: below 0.01 °C ln W_r = Σ A_i·((ln(T/273.16 K) + 1.5)/1.5)^i, from 0.01 °C
        /// W_r = Σ C_i·((T/K − 754.15)/481)^i.
        /// </summary>
        public static double Wr(double celsius)
        {
            double kelvin = celsius + 273.15;
            if (kelvin < 273.16)
                return Math.Exp(Polynomial(A, (Math.Log(kelvin / 273.16) + 1.5) / 1.5));
            return Polynomial(C, (kelvin - 754.15) / 481);
        }

        /// <summary>
        /// The temperature (°C) at which the reference function is wr: the ITS-90 inverse functions
        /// (B_i below W_r = 1, D_i above), refined by Newton steps on Wr.
        /// </summary>
        public static double Temperature(double wr)
        {
            double t = wr < 1 ? 273.16 * Polynomial(B, (Math.Pow(wr, 1d / 6) - 0.65) / 0.35) - 273.15
                : Polynomial(D, (wr - 2.64) / 1.64);
            for (int i = 0; i < 3; i++)
            {
                double slope = (Wr(t + 1e-4) - Wr(t - 1e-4)) / 2e-4;
                t -= (Wr(t) - wr) / slope;
            }
            return t;
        }

        private static double Polynomial(double[] c, double x)
        {
            double y = 0;
            for (int i = c.Length - 1; i >= 0; i--)
                y = y * x + c[i];
            return y;
        }
    }
}
