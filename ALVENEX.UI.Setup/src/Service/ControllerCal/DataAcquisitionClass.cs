using System;
using System.Collections.Generic;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// A moving window of the latest samples of one temperature, for calibration points.
    /// </summary>
    public class DataAcquisitionClass
    {
        private readonly int digits;
        private readonly int windowSize;
        private readonly Queue<double> values = new Queue<double>();

        public DataAcquisitionClass(int digits, int windowSize)
        {
            this.digits = digits;
            this.windowSize = windowSize;
        }

        public void Add(double value)
        {
            if (double.IsNaN(value))
            {
                return;
            }
            values.Enqueue(value);
            while (values.Count > windowSize)
            {
                values.Dequeue();
            }
        }

        public bool IsCountEnough
        {
            get { return values.Count >= windowSize; }
        }

        /// <summary>
        /// The mean of the window, rounded to the digits given at construction.
        /// </summary>
        public double CurrentValue
        {
            get
            {
                if (values.Count == 0)
                {
                    return double.NaN;
                }
                double sum = 0;
                foreach (double v in values)
                {
                    sum += v;
                }
                return Math.Round(sum / values.Count, digits);
            }
        }

        /// <summary>
        /// Stable when the window spreads no more than the tolerance; with nearSetpoint the mean
        /// must also lie within the tolerance of the setpoint.
        /// </summary>
        public bool IsStable(double tolerance, bool nearSetpoint, float setpoint)
        {
            if (!IsCountEnough)
            {
                return false;
            }
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (double v in values)
            {
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            if (max - min > tolerance)
            {
                return false;
            }
            return !nearSetpoint || Math.Abs(CurrentValue - setpoint) <= tolerance;
        }

        public void Clear()
        {
            values.Clear();
        }
    }
}
