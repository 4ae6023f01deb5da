using System;

namespace SelreFen.Formulae.Temperature.NTCS
{
    /// <summary>
    /// A thermistor given by its resistance Rn (ohm) at Tn (°C) and its B value (K):
    /// R = Rn·exp(B·(1/T − 1/Tn)), T in kelvin.
    /// </summary>
    public class NTC : TemperatureSensor
    {
        public NTC(string id, string sn, string name, string officalName, int temperatureUnitId, double tMin, double tMax,
            double rn, double tn, double b)
            : base(id, sn, name, officalName, 0, 0, (int)SignalManagement.SignalUnit.Ohm, tMin, tMax, temperatureUnitId, true)
        {
            this.Rn = rn;
            this.Tn = tn;
            this.B = b;
            // The resistance falls as the temperature rises.
            this.EMin = ConvertToElectrical(tMax);
            this.EMax = ConvertToElectrical(tMin);
        }

        public double Rn { get; private set; }

        public double Tn { get; private set; }

        public double B { get; private set; }

        public override double ConvertToTemperature(double ohm)
        {
            if (double.IsNaN(ohm) || ohm <= 0)
                return double.NaN;
            return 1 / (1 / (Tn + 273.15) + Math.Log(ohm / Rn) / B) - 273.15;
        }

        public override double ConvertToElectrical(double celsius)
        {
            if (double.IsNaN(celsius))
                return double.NaN;
            return Rn * Math.Exp(B * (1 / (celsius + 273.15) - 1 / (Tn + 273.15)));
        }
    }
}
