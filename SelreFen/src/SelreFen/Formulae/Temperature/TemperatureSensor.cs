using System;
using System.Collections.Generic;

namespace SelreFen.Formulae.Temperature
{
    /// <summary>
    /// A temperature sensor: converts its electrical signal (EMin..EMax) to a temperature
    /// (TMin..TMax, °C) and back, optionally corrected by calibration data.
    /// </summary>
    public abstract class TemperatureSensor
    {
        /// <summary>
        /// The ranges a sensor (found by its Name) is set to at start-up.
        /// </summary>
        public class TemperatureSensorInitialRangeInfos
        {
            public TemperatureSensor Sensor { get; set; }
            public double EMin { get; set; }
            public double EMax { get; set; }
            public double TMin { get; set; }
            public double TMax { get; set; }
        }

        protected TemperatureSensor()
        {
        }

        protected TemperatureSensor(string id, string sn, string name, string officalName, double eMin, double eMax, int electricalUnit,
            double tMin, double tMax, int temperatureUnitId, bool isTemperatureConvertible)
        {
            this.Id = id;
            this.Sn = sn;
            this.Name = name;
            this.OfficalName = officalName;
            this.EMin = eMin;
            this.EMax = eMax;
            this.ElectricalUnit = electricalUnit;
            this.TMin = tMin;
            this.TMax = tMax;
            this.TemperatureUnitId = temperatureUnitId;
            this.IsTemperatureConvertible = isTemperatureConvertible;
        }

        public string Id { get; protected set; }

        public string Sn { get; protected set; }

        public string Name { get; protected set; }

        public string OfficalName { get; protected set; }

        public double EMin { get; set; }

        public double EMax { get; set; }

        public int ElectricalUnit { get; protected set; }

        public double TMin { get; set; }

        public double TMax { get; set; }

        public int TemperatureUnitId { get; protected set; }

        /// <summary>
        /// False for a plain resistor, whose signal is shown as it is.
        /// </summary>
        public bool IsTemperatureConvertible { get; protected set; }

        /// <summary>
        /// Calibration points: indicated temperature to its correction (indicated minus true).
        /// </summary>
        public Dictionary<double, double> CaliData { get; set; }

        /// <summary>
        /// The sensor library record (SelreFen.SensorLib.TemperatureSensorInfo) this sensor was built
        /// from, or null.
        /// </summary>
        public object BindingSensorInfo { get; set; }

        public abstract double ConvertToTemperature(double electrical);

        public abstract double ConvertToElectrical(double celsius);

        /// <summary>
        /// Returns the uncorrected temperature; afterCali is it minus the calibration correction.
        /// </summary>
        public virtual double ConvertToTemperature(double electrical, out double afterCali)
        {
            double t = ConvertToTemperature(electrical);
            if (double.IsNaN(t) || CaliData == null || CaliData.Count == 0)
                afterCali = t;
            else
                afterCali = t - Calculator.CalculateLinearCalHelper.GetLinearCalCorrectValue(t, CaliData);
            return t;
        }

        public virtual double ConvertToTemperature(params double[] electrical)
        {
            return ConvertToTemperature(electrical[0]);
        }

        public virtual double ConvertToTemperature(out double afterCali, params double[] electrical)
        {
            return ConvertToTemperature(electrical[0], out afterCali);
        }

        public virtual double ConvertToElectrical(params double[] celsius)
        {
            return ConvertToElectrical(celsius[0]);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
