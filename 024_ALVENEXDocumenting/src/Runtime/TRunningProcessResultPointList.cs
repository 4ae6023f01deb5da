using System.Collections.Generic;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// The process points recorded for one instrument during a run, by the running point they
    /// were taken at, in the order they were first recorded.
    /// </summary>
    public class TRunningProcessResultPointList
    {
        private readonly TInstrument _instrument;
        private readonly List<TProcessRunningPoint> _order = new List<TProcessRunningPoint>();
        private readonly Dictionary<TProcessRunningPoint, TRunningProcessResultPoint> _points = new Dictionary<TProcessRunningPoint, TRunningProcessResultPoint>();

        public TInstrument Instrument
        {
            get { return _instrument; }
        }

        public TRunningProcessResultPointList(TInstrument instrument)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// The point recorded at the running point, or null when none is.
        /// </summary>
        public TRunningProcessResultPoint this[TProcessRunningPoint runningPoint]
        {
            get
            {
                TRunningProcessResultPoint point;
                return _points.TryGetValue(runningPoint, out point) ? point : null;
            }
            set
            {
                if (!_points.ContainsKey(runningPoint))
                    _order.Add(runningPoint);
                _points[runningPoint] = value;
            }
        }

        public int ActualRunningResultPointCount
        {
            get { return _points.Count; }
        }

        public TProcessResultPointList ConvertToResultPointList()
        {
            TProcessResultPointList list = new TProcessResultPointList();
            foreach (TProcessRunningPoint runningPoint in _order)
            {
                TRunningProcessResultPoint point = _points[runningPoint];
                if (point != null)
                    list.Add(point.ResultPoint);
            }
            return list;
        }
    }
}
