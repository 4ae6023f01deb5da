using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreFen.Formulae.Temperature
{
    public static class Calculator
    {
        public static class CalculateLinearCalHelper
        {
            /// <summary>
            /// The correction at value, interpolated linearly between the two calibration points
            /// around it (keys are values, entries their corrections). Beyond the points the
            /// nearest segment is extended; a single point gives its correction everywhere.
            /// </summary>
            public static double GetLinearCalCorrectValue(double value, Dictionary<double, double> calData)
            {
                if (calData == null || calData.Count == 0)
                    return 0d;
                double[] keys = calData.Keys.OrderBy(k => k).ToArray();
                if (keys.Length == 1)
                    return calData[keys[0]];
                int i = 1;
                while (i < keys.Length - 1 && value > keys[i])
                    i++;
                double x0 = keys[i - 1], x1 = keys[i];
                double y0 = calData[x0], y1 = calData[x1];
                return y0 + (y1 - y0) * (value - x0) / (x1 - x0);
            }
        }
    }
}
