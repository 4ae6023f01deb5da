/*
 * Holds summary values for a span of samples (lists of minima and maxima, sum, count and average)
 * together with two tolerances. It answers whether the span is stable and whether it has reached a
 * target. Setters are internal, so code in the same assembly fills the values. Until then Average
 * and Sum are NaN and the lists are empty, so both checks return false for finite tolerances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALVENEX.Core.Stability
{
    /// <summary>
    /// 统计信息
    /// </summary>
    public class StatisticInfo
    {
        /// <summary>
        /// 时间段内的最小值
        /// </summary>
        public List<float> Min { get { return _Min; } internal set { _Min = value; } }

        /// <summary>
        /// 时间段内的最大值
        /// </summary>
        public List<float> Max { get { return _Max; } internal set { _Max = value; } }

        /// <summary>
        /// 总和
        /// </summary>
        public double Sum { get { return _Sum; } internal set { _Sum = value; } }

        /// <summary>
        /// 个数
        /// </summary>
        public int Count { get { return _Count; } internal set { _Count = value; } }

        /// <summary>
        /// 平均值
        /// </summary>
        public float Average { get { return _Average; } internal set { _Average = value; } }

        /// <summary>
        /// 峰-峰值
        /// </summary>
        public float PeakToPeak
        {
            get
            {
                // Smallest recorded maximum minus largest recorded minimum; for example, Max {5,
                // 7} and Min {1, 2} give 5 - 2 = 3. Empty lists give positive infinity, so
                // IsStabled fails.
                if (Max.Count == 0 || Min.Count == 0) return float.PositiveInfinity;
                else return Max.Min() - Min.Max();
            }
        }

        /// <summary>
        /// 稳定性
        /// </summary>
        public double Stability { get; internal set; }

        /// <summary>
        /// Half-width of the band around the target used by the IsTargetArrived overload that takes
        /// no deviation.
        /// </summary>
        public double TargetDeviation { get; internal set; }

        private List<float> _Min = new List<float>();

        private List<float> _Max = new List<float>();

        /// <summary>
        /// 总和
        /// </summary>
        private double _Sum = double.NaN;

        /// <summary>
        /// 个数
        /// </summary>
        private int _Count = 0;

        /// <summary>
        /// 平均值
        /// </summary>
        private float _Average = float.NaN;

        /// <param name="stability">稳定性，峰-峰值的容差[单位：待定]</param>
        /// <param name="targetDeviation">到达条件判断，到达目标值的容差[单位：待定]</param>
        internal StatisticInfo(double stability, double targetDeviation)
        {
            Stability = stability;
            TargetDeviation = targetDeviation;
        }

        /// <summary>
        /// Leaves Stability and TargetDeviation at 0.
        /// </summary>
        internal StatisticInfo() { }

        /// <summary>
        /// 判断稳定性
        /// </summary>
        /// <returns></returns>
        public bool IsStabled()
        {
            // Signs are dropped on both sides, so a negative tolerance acts like its absolute
            // value.
            return Math.Abs(PeakToPeak) <= Math.Abs(Stability);
        }
        /// <summary>
        /// 判断稳定性
        /// </summary>
        /// <returns></returns>
        public bool IsStabled(double stability)
        {
            return Math.Abs(PeakToPeak) <= Math.Abs(stability);
        }

        /// <summary>
        /// 判断是否到达目标
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool IsTargetArrived(double target)
        {
            // The band is inclusive: with target 100 and TargetDeviation 2, averages from 98
            // through 102 pass. A NaN average never passes.
            return Average >= target - TargetDeviation && Average <= target + TargetDeviation;
        }
        /// <summary>
        /// 判断是否到达目标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        public bool IsTargetArrived(double target, double deviation)
        {
            return Average >= target - deviation && Average <= target + deviation;
        }

        /// <summary>
        /// 获取极大值
        /// </summary>
        /// <returns></returns>
        public float GetMaxValue()
        {
            // Returns the largest value in Max, or NaN when the list is null or empty, which makes
            // tolerance comparisons against it fail.
            if (Max != null && Max.Count > 0)
            {
                return Max.Max();
            }
            return float.NaN;
        }
        /// <summary>
        /// 获取极小值
        /// </summary>
        /// <returns></returns>
        public float GetMinValue()
        {
            if (Min != null && Min.Count > 0)
            {
                return Min.Min();
            }
            return float.NaN;
        }
    }
}
