/*
 * Defines the low temperature dry block variant of a controller feature. The constructor sets its
 * fixed limits and rates. A static constructor loads the calibration point lists from a JSON
 * profile, or writes defaults there, and all instances share that data. TempFieldSetpoints and
 * PVSetpoints merge the stored points with the host range bounds converted to Celsius, then drop
 * points outside those bounds and outside the controller inner range. ResetTempCalSetpoints
 * replaces the temperature field points and saves them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Settings;
namespace ALVENEX.Module.Controller.Features
{
    public class LowControllerFeature:ControllerFeature
    {
        static readonly string LowConfigFilePath = string.Format("{0}\\LowControllerFeature.Json", Core.FilePath.Profiles);

        /// <summary>
        /// Shared by every instance; ResetTempCalSetpoints changes it for all of them.
        /// </summary>
        static TempFieldCalibrationInfo tempCalInfo = null;
        public override double OutputPower
        {
            get
            {
                return _controller.Livedata.NetPower;
            }
        }
        public override double PVOverRangeTemperatureLower
        {
            get
            {
                return -52;
            }
        }
        public override double PVOverRangeTemperatureUpper
        {
            get
            {
                // Uses RangeHigh directly, without the Celsius conversion applied in the setpoint
                // methods.
                return ALVENEXHost.RangeHigh+5.0f;
            }
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        internal LowControllerFeature()
            :base(ALVENEX.Module.Controller.ControllerType.LowTemperatureDryBlock)
        {
            // Stability and tolerance limits come from DefaultConfig's low-temperature entries,
            // while rates and dwell times are fixed here.
            StableWarningLimit = DefaultConfig.L_WarnLimit;
            StabilityLowLimit = DefaultConfig.L_StableLowLimit;
            StabilityHightLimit = DefaultConfig.L_StableHighLimit;
            TargetToleranceLowerLimit = DefaultConfig.L_TargetToleranceLow;
            TargetToleranceUpperLimit = DefaultConfig.L_TargetToleranceHigh;

            MaxControlRate = 20.0f;
            MinControlRate = 0.01f;
            TempFieldDDTR = 0.25f;
            TempFieldTolerance = 0.01f;
            TempFieldDwellMinutes = 4;
            ControllerCalDwellMinutes = 10;
        }
        static LowControllerFeature()
        {
            try
            {
                // A missing file is turned into an exception so it takes the same fallback path as
                // a load failure.
                if(File.Exists(LowConfigFilePath))
                tempCalInfo = TempFieldCalibrationInfo.Load(LowConfigFilePath);
                else 
                    throw new Exception();
            }
            catch
            {
                tempCalInfo = new TempFieldCalibrationInfo();
                tempCalInfo.PVCalpoints = new float[] { -38, 0, 50, 100, 155, };
                tempCalInfo.TempFieldFacCalpoints = new float[] { -38,-30, 0, 50, 100, 155 };
                // Indices 0 and 5 point at the first and last of the six field points, -38 and
                // 155.
                tempCalInfo.TempFieldFacDDIndex = new int[] { 0,5 };
                // Saving the defaults means the next start finds and loads this file.
                tempCalInfo.Save(LowConfigFilePath);
            }
        }

        public override float[] TempFieldSetpoints()
        {
            // Works on a separate list so adding and removing points never alters the stored
            // calibration array.
            float[] storedPoints = new float[tempCalInfo.TempFieldFacCalpoints.Length];
            Array.Copy(tempCalInfo.TempFieldFacCalpoints, storedPoints, tempCalInfo.TempFieldFacCalpoints.Length);
            List<float> points = storedPoints.ToList();
            var un = ALVENEXHost.RangeUnit;
            var min = un.ConvertToCelsius( ALVENEXHost.RangeLow);
            if (!float.IsNaN(min) && !float.IsInfinity(min))
            {
                // The lower bound is added only when it lies strictly inside the stored span. For
                // example, -20 is added, but -45 is not added and filters nothing out, since every
                // stored point is above it.
                if (!points.Contains(min) && (min > points.Min()) && (min < points.Max()))
                {
                    points.Add(min);
                }
            }
            else
            {
                // A NaN or infinite lower bound is replaced by the entity's inner LRV, so the
                // filter below then applies that limit instead.
                min = Controller.Entity.InnerLRV;
            }
            var max = un.ConvertToCelsius(ALVENEXHost.RangeHigh);
            if (!float.IsNaN(max) && !float.IsInfinity(max))
            {
                // Unlike the lower bound, the upper bound is added even when it lies beyond the
                // stored points.
                if (!points.Contains(max))
                {
                    points.Add(max);
                }
            }
            else
            {
                max = Controller.Entity.InnerURV;
            }
            // Loops over a copy so that removing from points does not break the enumeration.
            float[] pointsCopy = new float[points.Count];
            Array.Copy(points.ToArray(), pointsCopy, pointsCopy.Length);
            // Removes each point below min, above max, or outside the controller's inner range.
            // Iterating the copy means each duplicate entry gets its own removal. For example,
            // stored points -38, -30, 0, 50, 100, 155 with a range of -20 to 140 give -20, 0, 50,
            // 100, 140.
            foreach (float d in pointsCopy)
            {
                if (!float.IsNaN(min) && !float.IsInfinity(min))
                {
                    if (d < min)
                    {
                        points.Remove(d);
                        continue;
                    }
                }
                if (!float.IsNaN(max) && !float.IsInfinity(max))
                {
                    if (d > max)
                    {
                        points.Remove(d);
                        continue;
                    }
                }
                if (d < _controller.InnerLRV || d > _controller.InnerURV)
                {
                    points.Remove(d);
                }
            }
            // Sorting is needed because the added bounds were appended at the end.
            points.Sort();
            return points.ToArray();
        }

        public override float[] PVSetpoints()
        {
            // AddRange copies the stored PV points, so this list can be edited freely. The bound
            // handling and filtering then follow the same rules as TempFieldSetpoints.
            List<float> _pv = new List<float>();
            _pv.AddRange(tempCalInfo.PVCalpoints);
            var un = ALVENEXHost.RangeUnit;
            var min = un.ConvertToCelsius(ALVENEXHost.RangeLow);
            if (!float.IsNaN(min) && !float.IsInfinity(min))
            {
                if (!_pv.Contains(min) && (min > _pv.Min()) && (min < _pv.Max()))
                {
                    _pv.Add(min);
                }
            }
            else
            {
                min = Controller.Entity.InnerLRV;
            }
            var max = un.ConvertToCelsius(ALVENEXHost.RangeHigh);
            if (!float.IsNaN(max) && !float.IsInfinity(max))
            {
                if (!_pv.Contains(max))
                {
                    _pv.Add(max);
                }
            }
            else
            {
                max = Controller.Entity.InnerURV;
            }
            float[] pv = new float[_pv.Count];
            Array.Copy(_pv.ToArray(), pv, pv.Length);
            foreach (float p in pv)
            {
                if (!float.IsNaN(min) && !float.IsInfinity(min))
                {
                    if (p < min)
                    {
                        _pv.Remove(p);
                        continue;
                    }
                }
                if (!float.IsNaN(max) && !float.IsInfinity(max))
                {
                    if (p > max)
                    {
                        _pv.Remove(p);
                        continue;
                    }
                }
                if (p < _controller.InnerLRV || p > _controller.InnerURV)
                {
                    _pv.Remove(p);
                }
            }
            _pv.Sort();
            return _pv.ToArray();
        }

        public override void ResetTempCalSetpoints(float[] setpoints, int[] facDDIndexs)
        {
            // Keeps the caller's arrays by reference, so later changes the caller makes to them
            // show up in TempFieldSetpoints. The file is rewritten immediately.
            tempCalInfo.TempFieldFacCalpoints = setpoints;
            tempCalInfo.TempFieldFacDDIndex = facDDIndexs;
            tempCalInfo.Save(LowConfigFilePath);
        }
    }
}
