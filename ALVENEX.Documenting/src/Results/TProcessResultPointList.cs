using System.Collections.Generic;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// The recorded points of a test run of one instrument, per repeat.
    /// </summary>
    public class TProcessResultPointList
    {
        private readonly List<List<TProcessResultPoint>> _repeats = new List<List<TProcessResultPoint>>(3);

        /// <summary>
        /// The number of repeats, counting a repeat that has no points yet before one that has.
        /// </summary>
        public TProcessResultPointList()
        {
        }

        /// <summary>
        /// A list of the same repeats holding the same points (to be replaced point by point).
        /// </summary>
        public TProcessResultPointList(TProcessResultPointList source)
        {
            foreach (List<TProcessResultPoint> points in source._repeats)
                _repeats.Add(new List<TProcessResultPoint>(points));
        }

        public List<List<TProcessResultPoint>> Lists
        {
            get { return _repeats; }
        }

        public int Count
        {
            get { return _repeats.Count; }
        }

        /// <summary>
        /// The number of repeats that have points.
        /// </summary>
        public int RealRepeats
        {
            get
            {
                int count = 0;
                foreach (List<TProcessResultPoint> points in _repeats)
                {
                    if (points.Count > 0)
                        count++;
                }
                return count;
            }
        }

        public List<TProcessResultPoint> this[int repeatIndex]
        {
            get { return repeatIndex < _repeats.Count ? _repeats[repeatIndex] : new List<TProcessResultPoint>(); }
        }

        public List<TProcessResultPoint> this[int repeatIndex, ProcessDirection direction]
        {
            get { return this[repeatIndex].FindAll(point => point.ProcessDirection == direction); }
        }

        /// <summary>
        /// Puts the point in the list of its repeat.
        /// </summary>
        public void Add(TProcessResultPoint point)
        {
            while (_repeats.Count <= point.RepeatIndex)
                _repeats.Add(new List<TProcessResultPoint>());
            _repeats[point.RepeatIndex].Add(point);
        }

        /// <summary>
        /// The points of a repeat in one direction, by their position in the process.
        /// </summary>
        public Dictionary<int, TProcessResultPoint> ToDictionary(int repeatIndex, ProcessDirection direction)
        {
            Dictionary<int, TProcessResultPoint> dictionary = new Dictionary<int, TProcessResultPoint>();
            foreach (TProcessResultPoint point in this[repeatIndex, direction])
                dictionary[point.ProcessIndex] = point;
            return dictionary;
        }

        public static explicit operator DIProcessResultPointList(TProcessResultPointList list)
        {
            DIProcessResultPointList diList = new DIProcessResultPointList();
            foreach (List<TProcessResultPoint> points in list._repeats)
            {
                foreach (TProcessResultPoint point in points)
                    diList.Points.Add((DIProcessResultPoint)point);
            }
            return diList;
        }

        public static explicit operator TProcessResultPointList(DIProcessResultPointList diList)
        {
            TProcessResultPointList list = new TProcessResultPointList();
            if (diList.Points != null)
            {
                foreach (DIProcessResultPoint point in diList.Points)
                    list.Add((TProcessResultPoint)point);
            }
            return list;
        }
    }
}
