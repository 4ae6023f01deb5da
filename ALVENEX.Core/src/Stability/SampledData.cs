/*
 * Keeps a fixed-size ring buffer of float samples plus a statistics processor that follows the
 * newest samples. Add moves Current forward (wrapping to 0 and setting IsFull at Capacity), stores
 * the value and calls MoveForward on the processor. SetSamplesInfo and CreateStatistics build
 * either one TypicalStatistics window or, above 500 samples, a TypicalSegmentStatistics over
 * several shorter segments. Add and the Statistics setter share one lock, so swapping the
 * processor and adding a sample do not interleave. GetStabledTime walks back from the newest
 * sample, using segment minima and maxima where it can, to count recent samples that meet a target
 * and a stability tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALVENEX.Core.Stability
{
    /// <summary>
    /// 采样数据管理器
    /// </summary>
    public class SampledData
    {
        /// <summary>
        /// 每次核算采样数据的个数的处理器之间的条
        /// </summary>
        public const int SINGLEQUEUE_LIMIT = 500;

        /// <summary>
        /// 空值
        /// </summary>
        public const float DATAVALUE_DEFAULT = float.NaN;

        /// <summary>
        /// 采样数据
        /// </summary>
        public float[] Datas { get { return _Datas; } private set { _Datas = value; } }

        /// <summary>
        /// 采集的数据个数容量
        /// </summary>
        public int Capacity
        {
            get { return _Capacity; }
            private set
            {
                // A new capacity discards every stored sample: the buffer is reallocated and each
                // slot set to NaN. Zero, negative or unchanged values leave the buffer as it is.
                if (_Capacity != value && value > 0)
                {
                    _Capacity = value;
                    this._Datas = new float[_Capacity];
                    for (int i = 0; i < _Capacity; i++) { _Datas[i] = DATAVALUE_DEFAULT; }
                    // Keeps Count within the new capacity.
                    if (Count > _Capacity) Count = _Capacity;
                }
            }
        }

        /// <summary>
        /// 稳定性计算窗口随处理器数据的样本个数
        /// </summary>
        public int Count
        {
            get { return this._Count; }
            private set
            {
                // Clamped into 0..Capacity, so the window never claims more samples than the
                // buffer holds.
                if (value <= 0) value = 0;
                if (value > Capacity) value = Capacity;
                this._Count = value;
            }
        }
        private int _Count = 0;

        /// <summary>
        /// 数据是否已满
        /// </summary>
        public bool IsFull { get; private set; }

        /// <summary>
        /// 采样当前指针
        /// </summary>
        public int Current
        {
            get { return _Current; }
            private set
            {
                // Stepping past the last slot wraps to 0 and marks the buffer full; only the
                // constructor ever sets IsFull back to false.
                if (value < 0) value = 0;
                else if (value >= Capacity)
                {
                    IsFull = true;
                    value = 0;
                }
                this._Current = value;
            }
        }

        /// <summary>
        /// 处理器
        /// </summary>
        public IStatistics Statistics
        {
            get { return _Statistics; }
            set
            {
                // Null is ignored. A processor is attached only if it differs from the current one
                // or refers to another SampledData. Attaching calls Update with this buffer and
                // Current, under the same lock Add uses.
                if (value != null && (_Statistics != value || this != value.SampledData))
                {
                    lock (syncObj)
                    {
                        this._Statistics = value;
                        this._Statistics.Update(this, Current);
                    }
                }
            }
        }

        /// <summary>
        /// 空处理器
        /// </summary>
        public static readonly IStatistics EmptyStatistics = new TypicalStatistics(null, 0, 0);

        /// <summary>
        /// 采样数据
        /// </summary>
        private float[] _Datas = new float[0];
        /// <summary>
        /// 采集数据个数容量
        /// </summary>
        private int _Capacity = 0;
        /// <summary>
        /// 数据集当前指针
        /// </summary>
        private int _Current = -1;
        /// <summary>
        /// 处理器
        /// </summary>
        private IStatistics _Statistics = EmptyStatistics;

        /// <summary>
        /// 数据线程安全处理的对象
        /// </summary>
        private object syncObj = new object();

        /// <param name="capacity"></param>
        public SampledData(int capacity)
        {
            // Negative capacities become 0, which the Capacity setter ignores, so the buffer stays
            // empty. Current starts at -1, so the first Add lands in slot 0.
            Capacity = capacity < 0 ? 0 : capacity;
            IsFull = false;
        }

        /// <summary>
        /// 设定稳定测试数量参数变更的数据
        /// </summary>
        /// <param name="newCount"></param>
        public void SetSamplesInfo(int newCount)
        {
            // The new count is clamped to 1..Capacity. The window ends at Current and starts Count
            // - 1 slots earlier, so start can be negative when Current is small.
            if (Count == newCount) return;
            if (newCount < 1) newCount = 1;
            else if (newCount > Capacity) newCount = Capacity;
            Count = newCount;
            //记录数据采集结尾位置
            int end = Current;
            int start = end - Count + 1;
            // Windows of up to 500 samples get a single TypicalStatistics; assigning it to
            // Statistics triggers its Update.
            if (Count <= SINGLEQUEUE_LIMIT)
            {
                Statistics = new TypicalStatistics(this, start, end);
            }
            else  //如果Count已经超过SINGLEQUEUE_LIMIT限制，则将数据统计
            {
                //首先计算需要等分的段数
                int segNum = (Count + SINGLEQUEUE_LIMIT - 1) / SINGLEQUEUE_LIMIT;
                //计算需要等分的数据个数
                int perSeg = Count / segNum;
                //存放保存段信息的列表，每个段的起始、结束位置最后存入该段的开始位置。
                //500个数据段会有501个值存入其中
                List<int> segments = new List<int>(segNum + 2);
                //将开始压入列表
                segments.Add(start);
                // Example with Count 1200: segNum = (1200 + 499) / 500 = 3 and perSeg = 400, so
                // start+400, start+800 and start+1200 are added. The last of these equals end+1
                // and is replaced below by end-1, and end is appended, giving five boundaries:
                // start, start+400, start+800, end-1, end.
                for (int i = 0; i < segNum; i++)
                {
                    segments.Add(segments[i] + perSeg);
                }

                //将最后一个数据段的结束位置改变。
                segments[segments.Count - 1] = end - 1;
                //将结束位置压入列表
                segments.Add(end);
                Statistics = new TypicalSegmentStatistics(this, segments.ToArray());
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            // Only the slots are reset to NaN; Current, Count, IsFull and the attached processor
            // keep their state.
            for (int i = 0; i < _Capacity; i++)
            {
                _Datas[i] = DATAVALUE_DEFAULT;
            }
        }

        /// <summary>
        /// 添加一个采样数据
        /// </summary>
        /// <param name="value"></param>
        public void Add(float value)
        {
            lock (syncObj)
            {
                // The Current setter wraps the index at Capacity and sets IsFull. The write and
                // MoveForward both run inside the lock, so a processor swap cannot land between
                // them.
                ++Current;
                if (Current >= Capacity) Current = 0;
                Datas[Current] = value;
                if (Statistics != null) Statistics.MoveForward();
            }
        }

        /// <summary>
        /// 获取当前delta位置的数据
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public float GetOffsetCurrentData(int offset)
        {
            // Offsets are wrapped by one correction only, so they must lie within one buffer
            // length of Current. For example, Capacity 100, Current 3 and offset -5 give slot 98.
            int pos = Current + offset;
            if (pos < 0)
            {
                pos += Datas.Length;
            }
            else if (pos >= Datas.Length)
            {
                pos -= Datas.Length;
            }
            return Datas[pos];
        }

        /// <summary>
        /// 计算数据的稳定时间
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="targetTolerance"></param>
        /// <param name="DwellSecond"></param>
        /// <param name="stabilityTolerance"></param>
        /// <returns></returns>
        public int GetStabledTime(float targetValue, float targetTolerance, int DwellSecond, float stabilityTolerance)
        {
            //记录实际稳定的数据个数
            int stabstart = 0;
            // The newest sample is the reference for the stability test, so it passes that test
            // against itself unless it is NaN.
            float current = GetOffsetCurrentData(0);
            int index;
            if (Statistics is TypicalStatistics)//是一个计算对象
            {
                // Counts consecutive samples back from the newest, and the first one outside
                // either tolerance ends the count. Unfilled or cleared NaN slots also end it,
                // because comparisons with NaN are false. Example: DwellSecond 60, with the last
                // 45 samples in range and the 46th out, returns 45.
                for (index = 0; index < DwellSecond; index++)
                {
                    float x = GetOffsetCurrentData(-index);
                    if (Math.Abs(x - targetValue) <= targetTolerance
                        && Math.Abs(x - current) <= stabilityTolerance)
                    {

                        stabstart++;
                    }
                    else
                    {
                        break;
                    }
                }

            }
            else if (Statistics is TypicalSegmentStatistics)//是一个段对象
            {
                // Segments are walked from newest to oldest. A segment with no data gives NaN from
                // GetMaxValue and GetMinValue, and so fails the test.
                TypicalSegmentStatistics stat = Statistics as TypicalSegmentStatistics;
                bool isStop = false;
                var segment = stat.Segments.Last;
                while (!isStop)
                {
                    // Whole segments are counted while their max and min both stay near the
                    // current value and within the target band, up to DwellSecond. The first
                    // segment that fails is scanned one sample at a time from its head.
                    if (Math.Abs(segment.Value.StatisticInfo.GetMaxValue() - current) <= stabilityTolerance
                        && Math.Abs(segment.Value.StatisticInfo.GetMinValue() - current) <= stabilityTolerance
                        && Math.Abs(segment.Value.StatisticInfo.GetMaxValue() - targetValue) <= targetTolerance
                        && Math.Abs(segment.Value.StatisticInfo.GetMinValue() - targetValue) <= targetTolerance
                        && stabstart + segment.Value.Count <= DwellSecond)
                    {
                        stabstart += segment.Value.Count;
                    }
                    else
                    {
                        isStop = true;
                        //如果发现存在不成立的条件，则视当前段为 false 段，则将当前段中的i个数据进行重新处理，退出循环
                        for (int i = 0; i < segment.Value.Count && stabstart < DwellSecond; i++)
                        {
                            // The per-sample scan starts at the segment's Head and moves
                            // backwards, wrapping the index once in either direction. It stops at
                            // the first miss or when DwellSecond is reached.
                            index = segment.Value.Head - i;
                            if (index < 0)
                                index = Datas.Length + index;
                            if (index >= Datas.Length)
                                index -= Datas.Length;
                            float x = Datas[index];
                            if (Math.Abs(x - targetValue) <= targetTolerance
                                && Math.Abs(x - current) <= stabilityTolerance)
                            {

                                stabstart++;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    segment = segment.Previous;
                    if (segment == null)
                        isStop = true;
                }
            }
            // The result is a sample count no larger than DwellSecond; a processor of neither type
            // gives 0.
            return stabstart;
        }

        /// <summary>
        /// 创建统计器对象
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static IStatistics CreateStatistics(SampledData data, int count)
        {
            // count is raised to at least 1. It is capped at Capacity when data is given and count
            // exceeds it, and at 50000 otherwise.
            if (count < 1) count = 1;
            else if (data != null && count > data.Capacity) count = data.Capacity;
            else if (count > 50000) count = 50000;

            // The window is laid out around position 0, from 1 - count to 0, with no link to the
            // buffer's Current.
            int end = 0;
            int start = end - count + 1;
            if (count <= SINGLEQUEUE_LIMIT)
            {
                return new TypicalStatistics(data, start, end);
            }
            else
            {
                //首先计算需要等分的段数
                int segNum = (count + SINGLEQUEUE_LIMIT - 1) / SINGLEQUEUE_LIMIT;
                //计算需要等分的数据个数
                int perSeg = count / segNum;
                List<int> segments = new List<int>(segNum + 2);
                segments.Add(start);

                // Same segmentation as SetSamplesInfo; for example, count 1000 gives segNum 2,
                // perSeg 500 and boundaries -999, -499, -1, 0.
                for (int i = 0; i < segNum; i++)
                {
                    segments.Add(segments[i] + perSeg);
                }

                //将最后一个数据段的结束位置改变。
                segments[segments.Count - 1] = end - 1;
                //将结束位置压入列表
                segments.Add(end);
                return new TypicalSegmentStatistics(data, segments.ToArray());
            }
        }
    }
}
