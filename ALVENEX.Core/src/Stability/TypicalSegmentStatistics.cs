using System;
using System.Collections.Generic;

namespace ALVENEX.Core.Stability
{
    /// <summary>
    /// A long window cut into consecutive segments of at most SampledData.SINGLEQUEUE_LIMIT
    /// samples, each a TypicalStatistics; the statistics of the whole window are joined from the
    /// segments, so a new sample is summed into one short segment instead of the whole window.
    /// </summary>
    internal class TypicalSegmentStatistics : IStatistics
    {
        private SampledData _Data;
        private readonly LinkedList<TypicalStatistics> _Segments = new LinkedList<TypicalStatistics>();
        private readonly StatisticInfo _StatisticInfo = new StatisticInfo();
        private readonly Object syncObj = new Object();

        /// <summary>
        /// The segments from the oldest to the newest.
        /// </summary>
        public LinkedList<TypicalStatistics> Segments
        {
            get { return _Segments; }
        }

        /// <summary>
        /// segments holds the boundaries: segment k runs from segments[k] to segments[k + 1] - 1,
        /// the last one from segments[n - 2] up to and including segments[n - 1].
        /// </summary>
        public TypicalSegmentStatistics(SampledData data, int[] segments)
        {
            _Data = data;
            for (int k = 0; k < segments.Length - 1; k++)
            {
                int tail = segments[k];
                int head = k == segments.Length - 2 ? segments[k + 1] : segments[k + 1] - 1;
                _Segments.AddLast(new TypicalStatistics(data, tail, head));
            }
        }

        public int Start { get { return _Segments.Count == 0 ? 0 : _Segments.First.Value.Tail; } }

        public int End { get { return _Segments.Count == 0 ? 0 : _Segments.Last.Value.Head; } }

        public int Count
        {
            get
            {
                int count = 0;
                foreach (TypicalStatistics segment in _Segments)
                    count += segment.Count;
                return count;
            }
        }

        public bool IsEmpty { get { return Count == 0; } }

        public SampledData SampledData { get { return _Data; } }

        public void Update(SampledData data, int currentHead)
        {
            lock (syncObj)
            {
                _Data = data;
                // The newest segment ends at currentHead, each older one just before the next.
                int head = currentHead;
                for (LinkedListNode<TypicalStatistics> node = _Segments.Last; node != null; node = node.Previous)
                {
                    int count = node.Value.Count;
                    node.Value.UpdateAttachInfo(data, head);
                    head -= count;
                }
            }
        }

        public void MoveForward()
        {
            lock (syncObj)
            {
                foreach (TypicalStatistics segment in _Segments)
                    segment.MoveForward();
            }
        }

        public StatisticInfo StatisticInfo
        {
            get
            {
                lock (syncObj)
                {
                    List<float> min = new List<float>();
                    List<float> max = new List<float>();
                    double sum = 0;
                    int count = 0;
                    foreach (IStatistics segment in _Segments)
                    {
                        StatisticInfo info = segment.StatisticInfo;
                        min = TypicalStatistics.GetNewList(min, info.Min, true);
                        max = TypicalStatistics.GetNewList(max, info.Max, false);
                        sum += info.Sum;
                        count += info.Count;
                    }
                    // A segment holding an invalid sample (NaN sum) makes the whole window invalid.
                    if (double.IsNaN(sum))
                    {
                        min.Clear();
                        max.Clear();
                    }
                    _StatisticInfo.Min = min;
                    _StatisticInfo.Max = max;
                    _StatisticInfo.Sum = sum;
                    _StatisticInfo.Count = count;
                    _StatisticInfo.Average = (float)(count != 0 ? sum / count : TypicalStatistics.AVG_DEFAULT);
                    return _StatisticInfo;
                }
            }
        }
    }
}
