using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Types;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Tools
{
    /// <summary>
    /// Helpers of the task screens.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// The standards of a run: one for each channel of the calibrator it used.
        /// </summary>
        public static List<TStandard> GetTaskStandardInfo(BaseChannel[] channels)
        {
            var standards = new List<TStandard>();
            foreach (var channel in channels)
                if (channel != null) standards.Add(new TStandard(ALVENEXHost.SerialNumber, channel.RangeText));
            return standards;
        }
    
        /// <summary>
        /// The name of the next new task or instrument: the trailing number counted up with its width kept
        /// ("RTD-009" gives "RTD-010"); a name without one gets "1" appended.
        /// </summary>
        public static string GenerateNameIncreasedByNumber(string name)
        {
            name = name ?? string.Empty;
            int start = name.Length;
            while (start > 0 && char.IsDigit(name[start - 1]))
                start--;
            if (start == name.Length)
                return name + "1";
            string digits = name.Substring(start);
            return name.Substring(0, start) + (long.Parse(digits) + 1).ToString().PadLeft(digits.Length, '0');
        }

        /// <summary>
        /// The test points of saved setpoints, each rounded to decimals.
        /// </summary>
        public static List<TPoint> GetCalPoints(this double[] setpoints, int decimals)
        {
            List<TPoint> points = new List<TPoint>();
            if (setpoints != null)
                foreach (double setpoint in setpoints)
                    points.Add(new TPoint(Guid.NewGuid(), new TValue(setpoint, decimals)));
            return points;
        }

        /// <summary>
        /// The setpoints of test points, as they are saved.
        /// </summary>
        public static double[] GetSetpointsArray(this List<TPoint> points)
        {
            return points == null ? new double[0] : points.ConvertAll(x => (double)x.SetValue).ToArray();
        }

        /// <summary>
        /// The setpoints of test points as text, joined by separator.
        /// </summary>
        public static string ConvertToText(List<TPoint> points, string separator)
        {
            return points == null ? string.Empty : string.Join(separator, points.ConvertAll(x => x.SetValue.ToString()).ToArray());
        }
    }
}
