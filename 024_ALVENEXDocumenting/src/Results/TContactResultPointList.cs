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
