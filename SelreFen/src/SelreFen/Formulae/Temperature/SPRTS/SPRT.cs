using System;
using SelreFen.Formulae.Temperature.CotPRTReferenceFunc;

namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// A standard platinum resistance thermometer calibrated on ITS-90: W = R/Rtp, and
    /// W − ΔW(W) = W_r(T90), with ΔW the deviation function of its low (LRType: a4, b4) or high
    /// (HRType: a, b, c, d, W660_323) range.
    /// </summary>
    public class SPRT : TemperatureSensor
    {
        public SPRT(string id, string sn, string name, double tMin, double tMax, double rtp, double w660_323, double a, double b,
            double c, double d, double a4, double b4, CotPRTSensorLR lrType, CotPRTSensorHR hrType)
            : base(id, sn, name, name, 0, 0, (int)SignalManagement.SignalUnit.Ohm, tMin, tMax, (int)SignalManagement.SignalUnit.Degree, true)
        {
            this.Rtp = rtp;
            this.W660_323 = w660_323;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.a4 = a4;
            this.b4 = b4;
            this.LRType = lrType;
            this.HRType = hrType;
            this.EMin = ConvertToElectrical(tMin);
            this.EMax = ConvertToElectrical(tMax);
        }

        /// <summary>
        /// Resistance (ohm) at the triple point of water.
        /// </summary>
        public double Rtp { get; private set; }

        /// <summary>
        /// W at the aluminium point, 660.323 °C (for the d term of range 6).
        /// </summary>
        public double W660_323 { get; private set; }

        public double a { get; private set; }

        public double b { get; private set; }

        public double c { get; private set; }

        public double d { get; private set; }

        public double a4 { get; private set; }

        public double b4 { get; private set; }

        public CotPRTSensorLR LRType { get; private set; }

        public CotPRTSensorHR HRType { get; private set; }

        /// <summary>
        /// ΔW at the resistance ratio w.
        /// </summary>
        public double Deviation(double w)
        {
            double x = w - 1;
            if (w < 1)
                return LRType == CotPRTSensorLR.Range5 ? a4 * x + b4 * x * x : a4 * x + b4 * x * Math.Log(w);
            double dw = a * x + b * x * x + c * x * x * x;
            if (HRType == CotPRTSensorHR.Range6 && w > W660_323)
                dw += d * (w - W660_323) * (w - W660_323);
            return dw;
        }

        public override double ConvertToTemperature(double ohm)
        {
            if (double.IsNaN(ohm) || Rtp <= 0)
                return double.NaN;
            double w = ohm / Rtp;
            return ReferenceFunction.Temperature(w - Deviation(w));
        }

        /// <summary>
        /// Resistance (ohm) at celsius: W solved from W = W_r + ΔW(W) by iteration.
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            if (double.IsNaN(celsius))
                return double.NaN;
            double wr = ReferenceFunction.Wr(celsius);
            double w = wr;
            for (int i = 0; i < 20; i++)
                w = wr + Deviation(w);
            return w * Rtp;
        }
    }
}
