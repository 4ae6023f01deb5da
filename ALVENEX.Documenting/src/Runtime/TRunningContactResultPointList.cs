/*
 * Stores running contact results by repeat index: each slot in the list is a dictionary keyed by
 * the integer value of a SwitchStatus. Writes go through the two-key indexer, which looks up the
 * repeat's dictionary through the single-key indexer and, when none exists, creates one and stores
 * it through the private setter. That setter pads the list up to the requested index. The change
 * event is raised on writes, with the repeat index as its argument. The conversion methods turn
 * the stored points into the TContactResultPoint form used by TContactResultPointList.
 */
#define MULTILISTVIEW

using System;
using System.Collections.Generic;
using System.Linq;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    public class TRunningContactResultPointList
    {
        private TInstrument _Instrument;

        public TInstrument Instrument
        {
            get { return _Instrument; }
            set { _Instrument = value; }
        }

        /// <summary>
        /// Returns the backing list itself rather than a copy, so changes made through it raise no
        /// change event.
        /// </summary>
        public List<Dictionary<int, TRunningContactResultPoint>> List
        {
            get { return _List; }
        }
        private List<Dictionary<int, TRunningContactResultPoint>> _List = new List<Dictionary<int, TRunningContactResultPoint>>(3);

        /// <summary>
        /// Backing delegate for the event below; it stays null until a handler subscribes.
        /// </summary>
        private OnContactResultPointListChangedHandler _OnContactResultPointListChanged = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instrument"></param>
        public TRunningContactResultPointList(TInstrument instrument)
        {
            Instrument = instrument;
        }

        /// <summary>
        /// Count
        /// </summary>
        public int Count
        {
            get { return _List.Count; }
        }

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            // Empties every repeat without raising the change event.
            _List.Clear();
        }

        /// <summary>
        /// Dictionary(int=>TRunningContactResultPoint)
        /// </summary>
        /// <param name="repeatIndex"></param>
        /// <returns></returns>
        public Dictionary<int, TRunningContactResultPoint> this[int repeatIndex]
        {
            get
            {
                // An index at or beyond Count gives null instead of an exception, which lets
                // callers treat an unrecorded repeat as absent.
                if (repeatIndex < _List.Count)
                    return _List[repeatIndex];
                else
                    return null;
            }

            private set
            {
                if (repeatIndex < _List.Count)
                    _List[repeatIndex] = value;
                else
                {
                    // Pads with empty dictionaries so that the value lands exactly at repeatIndex.
                    // For example, with Count 1 and repeatIndex 3, empty dictionaries are added at
                    // 1 and 2, and the value is added at 3.
                    for (int i = _List.Count; i < repeatIndex; i++)
                        _List.Add(new Dictionary<int, TRunningContactResultPoint>(2)); // SwitchStatus字典的容量为2为不切换状态
                    _List.Add(value);
                }

                if (this._OnContactResultPointListChanged != null)
                    _OnContactResultPointListChanged(this, repeatIndex);
            }
        }

        /// <summary>
        /// keyindex对应的值，点击异常设置提示不切换修改状态：新接触电阻保存添加数据补上不切换状态的数据
        /// </summary>
        public TRunningContactResultPoint this[int repeatIndex, SwitchStatus status]
        {
            get
            {
                Dictionary<int, TRunningContactResultPoint> temp = this[repeatIndex];
                // Yields null both when the repeat is missing and when this status has not been
                // recorded for it.
                if (temp != null && temp.ContainsKey((int)status))
                    return temp[(int)status];
                else
                    return null;
            }
            set
            {
                Dictionary<int, TRunningContactResultPoint> temp = this[repeatIndex];
                // A new dictionary has to be stored through the private setter so that padding
                // happens. That setter already raises the event, so a newly created repeat
                // notifies twice.
                if (temp == null)
                {
                    temp = new Dictionary<int, TRunningContactResultPoint>(2);
                    temp[(int)status] = value;
                    this[repeatIndex] = temp;
                }
                else
                {
                    // The dictionary is the same instance held in the list, so updating it in
                    // place needs no store.
                    temp[(int)status] = value;
                }

                if (this._OnContactResultPointListChanged != null)
                    _OnContactResultPointListChanged(this, repeatIndex);
            }
        }

        /// <summary>
        /// ConvertToList
        /// </summary>
        /// <returns></returns>
        public List<Dictionary<int, TContactResultPoint>> ConvertToList()
        {
            List<Dictionary<int, TContactResultPoint>> temp = new List<Dictionary<int, TContactResultPoint>>(3);
            foreach (var inner in _List)
            {
                // Null slots are skipped, so the result can have fewer entries than Count, and
                // later repeats then shift to lower positions.
                if (inner != null)
                {
                    Dictionary<int, TContactResultPoint> curr = new Dictionary<int, TContactResultPoint>(inner.Count);
                    foreach (var item in inner)
                    {
                        // Keeps the status key and takes each running point's ContactResultPoint
                        // as the value.
                        curr[item.Key] = item.Value.ContactResultPoint;
                    }
                    temp.Add(curr);
                }
            }
            return temp;
        }

        /// <summary>
        /// ConvertToContactResultPointList
        /// </summary>
        /// <returns></returns>
        public TContactResultPointList ConvertToContactResultPointList()
        {
            List<Dictionary<int, TContactResultPoint>> list = ConvertToList();
            // Padded empty dictionaries still count here, so only a list with no dictionaries at
            // all gives null.
            if (list.Count > 0)
                return new TContactResultPointList(list, Instrument);
            else
                return null;
        }

        /// <summary>
        /// 查找正在接触的点数
        /// </summary>
        public int ActualRunningResultPointCount
        {
            get
            {
                // Adds up the entries across repeats, with padded empties adding zero. For
                // example, repeat 0 holding two statuses and repeat 2 holding one gives 3.
                int count = 0;
                foreach (var item in _List)
                {
                    if (item != null)
                        count += item.Count;
                }
                return count;
            }
        }

        #region 通知注册差「发送/接收」的事件及定义

        /// <summary>
        /// OnContactResultPointListChanged接收触发事件(订阅触发事件者)
        /// </summary>
        public event OnContactResultPointListChangedHandler OnContactResultPointListChanged
        {
            // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls
            // cannot lose an update to the shared delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { this._OnContactResultPointListChanged += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { this._OnContactResultPointListChanged -= value; }
        }
        #endregion
    }
}
