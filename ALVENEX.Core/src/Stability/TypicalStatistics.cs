/*
 * Computes min, max, sum, count and average over a window of a circular sample buffer, where Tail
 * is the oldest index and Head the newest, both kept below Data.Capacity. Each index has a lap
 * flag that flips whenever it wraps; comparing the two flags tells a wrapped window from an empty
 * one. Moving the window or replacing StatisticInfo only sets DataChanged. The figures are
 * recomputed lazily under syncObj the next time IStatistics.StatisticInfo is read, and a wrapped
 * window is split into two ranges for CalculateMinMaxAndSum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.IO.Log;

namespace ALVENEX.Core.Stability
{
    /// <summary>
    /// 一个典型的统计器, 用于计算最大值, 最小值, 总和以及平均值
    /// </summary>    
    internal class TypicalStatistics : IStatistics
    {
        public const float MIN_DEFAULT = Single.NegativeInfinity;
        public const float MAX_DEFAULT = Single.PositiveInfinity;
        public const double SUM_DEFAULT = Double.NaN;
        public const float AVG_DEFAULT = Single.PositiveInfinity;

        /// <summary>
        /// Number of extreme values kept in each of the min and max lists.
        /// </summary>
        private static readonly int ExtremumCount = 6;

        private SampledData _Data;
        private bool _DataChanged = false;
        private List<float> _Min = null;
        private List<float> _Max = null;
        private double _Sum = 0;

        /// <summary>
        /// Lap flags for Tail and Head; they are equal while both indices are on the same pass over
        /// the buffer.
        /// </summary>
        private bool _IsTailUp = true;
        private int _Tail = -1;
        private bool _IsHeadUp = true;
        private int _Head = -1;

        private readonly Object syncObj = new Object();
        private StatisticInfo _StatisticInfo = new StatisticInfo();
       
        /// <summary>
        /// 获取采样数据
        /// </summary>
        public SampledData Data
        {
            get => _Data;
            private set => _Data = value;
        }

        /// <summary>
        /// 获取最大索引
        /// </summary>
        private int HightLimit
        {
            // The buffer's capacity, or 0 when there is no data.
            get { return Data == null ? 0 : Data.Capacity; }
        }

        /// <summary>
        /// 获取当前显示区域的尾部
        /// </summary>
        public int Tail
        {
            get
            {
                return _Tail;
            }
            private set
            {
                int limit = HightLimit;
                // Wraps by at most one lap. With limit 10, value 10 becomes 0 and value -1 becomes
                // 9, each flipping the lap flag; value 25 is first clamped to 19 and becomes 9.
                // With limit 0, any non-negative value ends as -1.
                if (value >= limit * 2) value = limit * 2 - 1;
                if (value < 0)
                {
                    _IsTailUp = !_IsTailUp;
                    _Tail = limit + value;
                }
                else if (value >= limit)
                {
                    _IsTailUp = !_IsTailUp;
                    _Tail = value - limit;
                }
                else
                    _Tail = value;
            }
        }

        /// <summary>
        /// 获取当前显示区域的头部
        /// </summary>
        public int Head
        {
            get
            {
                return _Head;
            }
            private set
            {
                int limit = HightLimit;
                // Same wrapping as Tail, using Head's own lap flag.
                if (value >= limit * 2) value = limit * 2 - 1;
                if (value < 0)
                {
                    _IsHeadUp = !_IsHeadUp;
                    _Head = limit + value;
                }
                else if (value >= limit)
                {
                    _IsHeadUp = !_IsHeadUp;
                    _Head = value - limit;
                }
                else
                    _Head = value;
            }
        }

        public bool IsEmpty
        {
            // On the same lap the window is empty once Tail passes Head, as with Tail 3 and Head
            // 2; on different laps it is empty when Tail is below Head.
            get { return Data == null ? true : _IsHeadUp == _IsTailUp ? Tail > Head : Tail < Head; }
        }

        private bool DataChanged
        {
            get => _DataChanged;
            set => _DataChanged = value;
        }

        private List<float> Min
        {
            get => _Min;
            set => _Min = value;
        }

        private List<float> Max
        {
            get => _Max;
            set => _Max = value;
        }

        private double Sum
        {
            get => _Sum;
            set => _Sum = value;
        }

        /// <summary>
        /// 获取采样数据的数目
        /// </summary>
        public int Count
        {
            get
            {
                if (IsEmpty) return 0;
                // A wrapped window counts the end of the buffer plus its start: capacity 10, Tail
                // 8 and Head 1 give 10 - 8 + 1 + 1 = 4, for indices 8, 9, 0 and 1.
                if (Tail <= Head) return Head - Tail + 1;
                return HightLimit - Tail + Head + 1;
            }
        }

        /// <summary>
        /// 获取采样数据的平均值
        /// </summary>
        private float Average
        {
            get
            {
                var count = Count;
                // An empty window gives positive infinity instead of dividing by zero. A NaN sum
                // makes the average NaN.
                return (float)(count != 0 ? Sum / Count : AVG_DEFAULT);
            }
        }

        public StatisticInfo StatisticInfo
        {
            get => _StatisticInfo;
            set
            {
                // Null is ignored. A new object is marked for recomputation, so the next read
                // writes the figures into it.
                if (value != null)
                {
                    lock (syncObj)
                    {
                        if (value != null)
                        {
                            _StatisticInfo = value;
                            DataChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes tail then head, the reverse of UpdateAttachInfo. Head is assigned first, and both
        /// indices start on the first lap. Sum starts at NaN and DataChanged at true, so the first
        /// read computes everything.
        /// </summary>
        public TypicalStatistics(SampledData data, int tail, int head)
        {
            Data = data;
            Head = head;
            Tail = tail;
            Min = new List<float>();
            Max = new List<float>();
            Sum = Double.NaN;
            DataChanged = true;
        }

        /// <summary>
        /// 用给定的参数更新当前统计器
        /// </summary>
        public void UpdateAttachInfo(SampledData data, int head, int tail)
        {
            lock (syncObj)
            {
                Data = data;
                // Replacing only the data object, with the same indices, does not trigger a
                // recomputation.
                if (Tail != tail || Head != head) DataChanged = true;
                // Both flags are reset to the first lap before assigning, so a negative or
                // over-capacity index wraps from there and leaves the flags describing the new
                // window.
                _IsHeadUp = _IsTailUp = true;
                Tail = tail;
                Head = head;
            }
        }

        /// <summary>
        /// 用给定的参数更新当前统计器
        /// </summary>
        public void UpdateAttachInfo(SampledData data, int head)
        {
            // Moves the window to end at head while keeping its length, using Count from before
            // the update. With capacity 10, Count 5 and head 2, the tail is -2, which wraps to 8
            // on the other lap and still gives a count of 5.
            UpdateAttachInfo(data, head, head - Count + 1);
        }

        internal void EndIncrement()
        {
            lock (syncObj)
            {
                var hHead = Head + 1;
                // Advancing only the head adds one sample to the window; wrapping past the end
                // flips its lap flag.
                Head = hHead;
                DataChanged = true;
            }
        }

        internal void StartIncrement()
        {
            lock (syncObj)
            {
                var hTail = Tail + 1;
                // Advancing only the tail drops the oldest sample from the window.
                Tail = hTail;
                DataChanged = true;
            }
        }
        /// <summary>
        /// 移动统计器的头部和尾部.
        /// 因而将区间块向前移动一个位置
        /// </summary>
        public void MoveForward()
        {
            lock (syncObj)
            {
                // Both ends advance by one, so the window keeps its length.
                var hTail = Tail + 1;
                Tail = hTail;

                var hHead = Head + 1;
                Head = hHead;

                DataChanged = true;
            }
        }

        //计算最大值, 最小值, 总和与平均值
        private void CalculateMinMaxAndAverage()
        {
            try
            {
                var tHead = Tail;
                var tEnd = Head;
                var nHead = -1;
                var nEnd = 0;
                float[] datas = null;

                // An empty window leaves datas null, so CalculateMinMaxAndSum returns empty lists
                // and a NaN sum.
                if (!IsEmpty)
                {
                    datas = Data.Datas;
                    // A wrapped window is split into Tail to the buffer end, then 0 to Head.
                    // Otherwise the second range keeps start -1, which skips it.
                    if (Tail > Head)
                    {
                        // Capacity is used as the end, and CalculateMinMaxAndSum clamps it to the
                        // last array index.
                        tEnd = HightLimit;
                        nHead = 0;
                        nEnd = Head;
                    }
                }
                

                var datasF = CalculateMinMaxAndSum(datas, tHead, tEnd, nHead, nEnd);

                // If an exception occurs it is logged, and the previous Min, Max and Sum stay in
                // place.
                Min = datasF[0].ToList();
                Max = datasF[1].ToList();
                Sum = datasF[2][0];
            }
            catch (Exception ex)
            {
                LogHelper.WriteDebug(typeof(TypicalStatistics), ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 统计数据最高最低温度以及总和。如果有无效数据（NaN）将返回无效数组
        /// </summary>
        public static List<float[]> CalculateMinMaxAndSum(float[] datas, int start1, int end1, int start2, int end2)
        {
            try
            {
                List<float> min = new List<float>();
                List<float> max = new List<float>();
                double sum = Double.NaN;

                // A null array or a negative first start gives empty lists and a NaN sum.
                if (datas != null && start1 >= 0)
                {
                    var count = datas.Length;
                    if (end1 >= count) end1 = count - 1;
                    if (end2 >= count) end2 = count - 1;

                    // If either range is reversed, nothing is read and the empty lists and NaN sum
                    // are returned.
                    if (start1 <= end1 && start2 <= end2)
                    {
                        sum = 0;
                        bool error = false;

                        for (var i = start1; i <= end1; i++)
                        {
                            var val = datas[i];
                            // A single NaN anywhere in the window invalidates every result.
                            if (Single.IsNaN(val))
                            {
                                error = true;
                                break;
                            }

                            // Each value is merged in through GetNewList, which keeps up to six of
                            // the smallest and six of the largest values seen.
                            min = GetNewList(min, new List<float>(1) { val }, true);
                            max = GetNewList(max, new List<float>(1) { val }, false);
                            sum += val;
                        }

                        // A negative second start marks an unwrapped window, so only the first
                        // range is read.
                        if (!error && !(start2 < 0))
                        {
                            for (var i = start2; i <= end2; i++)
                            {
                                var val = datas[i];
                                if (Single.IsNaN(val))
                                {
                                    error = true;
                                    break;
                                }

                                min = GetNewList(min, new List<float>(1) { val }, true);
                                max = GetNewList(max, new List<float>(1) { val }, false);
                                sum += val;
                            }
                        }

                        //有错误就重置
                        if (error)
                        {
                            min = new List<float>();
                            max = new List<float>();
                            sum = Double.NaN;
                        }
                    }
                }

                // The double sum is narrowed to float to fit the array, and the caller widens it
                // again.
                return new List<float[]>() { min.ToArray(), max.ToArray(), new float[] { (float) sum } };
            }
            catch (Exception ex)
            {
                LogHelper.WriteDebug(typeof(TypicalStatistics), ex.Message + ex.StackTrace);
            }

            // Reached only after an exception, and returns the same empty-and-NaN result.
            return new List<float[]>() { new float[] { }, new float[] { }, new float[] { Single.NaN } };
        }

        internal static List<float> GetNewList(List<float> oldList, List<float> addList, bool isMin)
        {
            // Combines both lists, then repeatedly takes out the smallest or largest value, so min
            // lists come out ascending and max lists descending. Old list [1,2,3,4,5,6] with 0
            // added gives the min list [0,1,2,3,4,5].
            List<float> orginList = new List<float>(oldList.Count + addList.Count);
            List<float> newList = new List<float>(ExtremumCount);

            orginList.AddRange(oldList);
            orginList.AddRange(addList);

            for (int i = 0; i < ExtremumCount; i++)
            {
                if (orginList.Count > 0)
                {
                    var threshold = isMin ? orginList.Min() : orginList.Max();
                    newList.Add(threshold);
                    // Remove drops one occurrence at a time, so a repeated value can fill several
                    // slots: three 5s give 5, 5, 5.
                    orginList.Remove(threshold);
                }
                else
                {
                    break;
                }
            }

            return newList;
        }

        // 接口实现

        int IStatistics.Start { get { return Tail; } }
        int IStatistics.End { get { return Head; } }
        int IStatistics.Count { get { return Count; } }

        bool IStatistics.IsEmpty { get { return IsEmpty; } }

        SampledData IStatistics.SampledData { get { return Data; } }

        void IStatistics.Update(SampledData data, int currentHead)
        {
            // Callers supply only the newest index, and the window keeps its length.
            UpdateAttachInfo(data, currentHead);
        }

        StatisticInfo IStatistics.StatisticInfo
        {
            get
            {
                //如果状态改变即重新计算
                if (DataChanged)
                {
                    lock (syncObj)
                    {
                        // The flag is checked again inside the lock, so concurrent readers compute
                        // only once. Window moves take the same lock and wait until the
                        // computation ends.
                        if (DataChanged)
                        {
                            DataChanged = false;
                            CalculateMinMaxAndAverage();
                            _StatisticInfo.Min = Min;
                            _StatisticInfo.Max = Max;
                            _StatisticInfo.Sum = Sum;
                            // Count and Average are read from the current indices after the
                            // computation.
                            _StatisticInfo.Count = Count;
                            _StatisticInfo.Average = Average;
                        }
                    }
                }
                // The same object is returned and updated in place, so callers that hold it see
                // later recomputations.
                return _StatisticInfo;

            }
        }

        public void UpdateStatisticInfo(double stability, double targetDeviation)
        {
            // Writes to the current object without taking the lock or setting DataChanged. These
            // two values survive recomputation, which changes only the other fields.
            this.StatisticInfo.Stability = stability;
            this.StatisticInfo.TargetDeviation = targetDeviation;
        }
    }
}
