using System.Collections.Generic;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// The process points recorded for one instrument during a run, per repeat in the order they
    /// were first recorded.
    /// </summary>
    public class TRunningProcessResultPointList
    {
        private readonly TInstrument _instrument;
        private readonly List<List<TRunningProcessResultPoint>> _repeats = new List<List<TRunningProcessResultPoint>>(3);

        public TInstrument Instrument
        {
            get { return _instrument; }
        }

        public TRunningProcessResultPointList(TInstrument instrument)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// The points recorded in the repeat (an empty list when there are none yet).
        /// </summary>
        public List<TRunningProcessResultPoint> this[int repeatIndex]
        {
            get
            {
                while (_repeats.Count <= repeatIndex)
                    _repeats.Add(new List<TRunningProcessResultPoint>());
                return _repeats[repeatIndex];
            }
        }

        /// <summary>
        /// The point recorded at the running point, or null when none is.
        /// </summary>
        public TRunningProcessResultPoint this[TRunningPoint runningPoint]
        {
            get
            {
                if (runningPoint == null)
                    return null;
                List<TRunningProcessResultPoint> points = this[runningPoint.RepeatIndex];
                int index = Find(points, runningPoint);
                return index < 0 ? null : points[index];
            }
            set
            {
                List<TRunningProcessResultPoint> points = this[runningPoint.RepeatIndex];
                int index = Find(points, runningPoint);
                if (index < 0)
                    points.Add(value);
                else
                    points[index] = value;
            }
        }

        public int ActualRunningResultPointCount
        {
            get
            {
                int count = 0;
                foreach (List<TRunningProcessResultPoint> points in _repeats)
                    count += points.Count;
                return count;
            }
        }

        /// <summary>
        /// Where in the list the point of the running point (the same point of the process) is, or -1.
        /// </summary>
        public static int Find(List<TRunningProcessResultPoint> points, TRunningPoint runningPoint)
        {
            for (int i = 0; i < points.Count; i++)
            {
                TProcessRunningPoint point = points[i].RunningPoint;
                if (point == runningPoint || (point.Id == runningPoint.Id && point.RepeatIndex == runningPoint.RepeatIndex
                    && point.ProcessDirection == runningPoint.ProcessDirection && point.ProcessIndex == runningPoint.ProcessIndex))
                    return i;
            }
            return -1;
        }

        public TProcessResultPointList ConvertToResultPointList()
        {
            TProcessResultPointList list = new TProcessResultPointList();
            foreach (List<TRunningProcessResultPoint> points in _repeats)
            {
                foreach (TRunningProcessResultPoint point in points)
                {
                    if (point != null)
                        list.Add(point.ProcessResultPoint);
                }
            }
            return list;
        }
    }
}
