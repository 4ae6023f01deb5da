using SelreFen.Application.Core;
using ALVENEX.Core.Module;
using System.Collections.Generic;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DIResults;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// The recorded switch actions of a test of one instrument: per repeat, the point of each
    /// switch state (by its SwitchStatus value).
    /// </summary>
    public class TContactResultPointList
    {
        private readonly List<Dictionary<int, TContactResultPoint>> _list;
        private readonly TInstrument _instrument;

        public TInstrument Instrument
        {
            get { return _instrument; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public Dictionary<int, TContactResultPoint> this[int repeatIndex]
        {
            get { return _list[repeatIndex]; }
        }

        public List<Dictionary<int, TContactResultPoint>> List
        {
            get { return _list; }
        }

        /// <summary>
        /// The action of a repeat with that switch status, null when none was recorded.
        /// </summary>
        public TContactResultPoint this[int repeatIndex, SwitchStatus status]
        {
            get
            {
                TContactResultPoint point;
                if (repeatIndex < 0 || repeatIndex >= _list.Count || !_list[repeatIndex].TryGetValue((int)status, out point))
                    return null;
                return point;
            }
        }

        /// <summary>
        /// The setpoint the actions were taken at (that of the first one), Undefined with none.
        /// </summary>
        public static TValue GetSetpointValue(List<Dictionary<int, TContactResultPoint>> list)
        {
            foreach (Dictionary<int, TContactResultPoint> repeat in list)
                foreach (TContactResultPoint point in repeat.Values)
                    return point.SetValue;
            return TValue.Undefined;
        }

        public TContactResultPointList(List<Dictionary<int, TContactResultPoint>> list, TInstrument instrument)
        {
            _list = list;
            _instrument = instrument;
        }

        public static explicit operator DIContactResultPointList(TContactResultPointList list)
        {
            DIContactResultPointList diList = new DIContactResultPointList();
            foreach (Dictionary<int, TContactResultPoint> points in list._list)
            {
                foreach (TContactResultPoint point in points.Values)
                    diList.Points.Add(new DIContactResultPoint(point));
            }
            return diList;
        }
    }
}
