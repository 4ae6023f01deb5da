/*
 * Extends RTD with the Callendar-Van Dusen coefficients A, B and C of an industrial platinum RTD.
 * The public constructor passes empty id and sn strings, while the protected one lets derived
 * classes supply them.
 */
using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// An industrial platinum RTD of the Callendar-Van Dusen form, with its A, B and C.
    /// </summary>
    public class RTDIndustry : RTD
    {
        public RTDIndustry(string name, string officalName, double r0, double a, double b, double c, double eMin, double eMax,
            double tMin, double tMax, Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc)
            : this(string.Empty, string.Empty, name, officalName, r0, a, b, c, eMin, eMax, tMin, tMax, toTemperatureFunc, toResistanceFunc)
        {
        }

        /// <summary>
        /// Kept protected so only derived types set id and sn; A, B and C are stored after the base
        /// constructor has run.
        /// </summary>
        protected RTDIndustry(string id, string sn, string name, string officalName, double r0, double a, double b, double c, double eMin, double eMax,
            double tMin, double tMax, Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc)
            : base(id, sn, name, officalName, r0, eMin, eMax, tMin, tMax, toTemperatureFunc, toResistanceFunc)
        {
            this.A = a;
            this.B = b;
            this.C = c;
        }

        /// <summary>
        /// The private setters fix the coefficients once construction finishes.
        /// </summary>
        public double A { get; private set; }

        public double B { get; private set; }

        public double C { get; private set; }
    }
}
