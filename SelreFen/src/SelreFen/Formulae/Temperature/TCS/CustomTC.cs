using System;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// A thermocouple of a standard type whose temperature is corrected by the polynomial
    /// A·t³ + B·t² + C·t + D of the type's temperature t (a custom TC fitted from temperature
    /// pairs, or only the offset D); with all four zero it is the standard type, corrected only by
    /// its CaliData points.
    /// </summary>
    public class CustomTC : TemperatureSensor
    {
        private readonly TC baseTC;
        private readonly double a;
        private readonly double b;
        private readonly double c;
        private readonly double d;

        public CustomTC(TC baseTC, string id, string sn, string name, double a, double b, double c, double d)
            : base(id, sn, name, baseTC.OfficalName, baseTC.EMin, baseTC.EMax, baseTC.ElectricalUnit, baseTC.TMin, baseTC.TMax, baseTC.TemperatureUnitId, true)
        {
            this.baseTC = baseTC;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
        }

        private double Correction(double t)
        {
            return ((a * t + b) * t + c) * t + d;
        }

        public override double ConvertToTemperature(double mv)
        {
            double t = baseTC.ConvertToTemperature(mv);
            return t + Correction(t);
        }

        /// <summary>
        /// The EMF at the type's temperature t where t + correction(t) is celsius, found by fixed
        /// point (the correction changes slowly with t).
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            if (double.IsNaN(celsius))
                return double.NaN;
            double t = celsius;
            for (int i = 0; i < 50; i++)
            {
                double next = celsius - Correction(t);
                if (Math.Abs(next - t) < 1e-9)
                    break;
                t = next;
            }
            return baseTC.ConvertToElectrical(t);
        }
    }
}
