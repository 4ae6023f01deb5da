using System;
using System.Collections.Generic;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// The points of a test run in the order they are run, with the point the run is at (Current;
    /// none before the start and after the end). Every move is told through OnRunningPointChanged.
    /// </summary>
    public class TRunningPointList : List<TRunningPoint>
    {
        private int _currentIndex = -1;

        public event RunningPointChangedHandler OnRunningPointChanged;

        public TRunningPointList()
        {
        }

        /// <summary>
        /// The process points of one instrument's setpoints: see the two-instrument form.
        /// </summary>
        public TRunningPointList(List<TPoint> setpoints, ProcessMode stroke, ushort repeats, ushort dwellTime, ushort readingTimes,
            ushort readingInterval, double lowerLimit, double upperLimit)
            : this(setpoints, null, stroke, repeats, dwellTime, readingTimes, readingInterval, lowerLimit, upperLimit)
        {
        }

        /// <summary>
        /// The process points of a run: each repeat passes the setpoints in the stroke's directions (Static and Up
        /// rising, Down falling, UpDown rising then falling). With a second instrument the two lists hold the same
        /// points (merged by the editor) and a point not valid for one of them is read for the other only. A
        /// setpoint outside the controller's limits is skipped.
        /// </summary>
        public TRunningPointList(List<TPoint> firstSetpoints, List<TPoint> secondSetpoints, ProcessMode stroke, ushort repeats,
            ushort dwellTime, ushort readingTimes, ushort readingInterval, double lowerLimit, double upperLimit)
        {
            List<int> order = new List<int>();
            for (int i = 0; i < firstSetpoints.Count; i++)
                order.Add(i);
            if (stroke != ProcessMode.Static)
                order.Sort((a, b) => ((double)firstSetpoints[a].SetValue).CompareTo((double)firstSetpoints[b].SetValue));
            List<ProcessDirection> passes = new List<ProcessDirection>();
            if (stroke != ProcessMode.Down)
                passes.Add(ProcessDirection.UP);
            if (stroke == ProcessMode.Down || stroke == ProcessMode.UpDown)
                passes.Add(ProcessDirection.DOWN);
            for (int repeat = 0; repeat < repeats; repeat++)
            {
                foreach (ProcessDirection direction in passes)
                {
                    for (int n = 0; n < order.Count; n++)
                    {
                        int i = direction == ProcessDirection.UP ? order[n] : order[order.Count - 1 - n];
                        TPoint point = firstSetpoints[i];
                        RunningPointUUTType uutType = RunningPointUUTType.Both;
                        if (secondSetpoints != null && i < secondSetpoints.Count && point.IsValid != secondSetpoints[i].IsValid)
                            uutType = point.IsValid ? RunningPointUUTType.OnlyFirstUUT : RunningPointUUTType.OnlySecondUUT;
                        double value = point.SetValue;
                        Add(new TProcessRunningPoint(point.Id, point.SetValue, dwellTime, direction, repeat, uutType,
                            value < lowerLimit || value > upperLimit, n, readingTimes, readingInterval));
                    }
                }
            }
        }

        /// <summary>
        /// The process points of the setpoints, then the contact points.
        /// </summary>
        public TRunningPointList(List<TPoint> setpoints, List<TContactRunningPoint> contactPoints, ProcessMode stroke, ushort repeats,
            ushort dwellTime, ushort readingTimes, ushort readingInterval, SwitchType switchType, TErrorInfo errorInfo,
            double lowerLimit, double upperLimit)
            : this(setpoints, stroke, repeats, dwellTime, readingTimes, readingInterval, lowerLimit, upperLimit)
        {
            AddContactPoints(contactPoints, switchType, errorInfo, lowerLimit, upperLimit);
        }

        /// <summary>
        /// The contact points of a run; each repeat searches every contact again.
        /// </summary>
        public TRunningPointList(List<TContactRunningPoint> contactPoints, ushort repeats, ProcessMode stroke, SwitchType switchType,
            TErrorInfo errorInfo, double lowerLimit, double upperLimit)
        {
            for (int repeat = 0; repeat < repeats; repeat++)
                foreach (TContactRunningPoint point in contactPoints)
                    Add(new TContactRunningPoint(point.Id, point.SetValue, point.ProcessDirection, repeat, false, switchType, point.LowLimit,
                        point.HighLimit, point.SlewRate, stroke, point.ProcessIndex, point.SWChannel, errorInfo ?? point.ErrorInfo));
            foreach (TRunningPoint point in this)
                point.IsAutoSkipped = point.SetValue < lowerLimit || point.SetValue > upperLimit;
        }

        /// <summary>
        /// A switch's one contact, read on channel.
        /// </summary>
        public TRunningPointList(TContactRunningPoint point, SwitchType switchType, BaseChannel channel, TErrorInfo errorInfo,
            double lowerLimit, double upperLimit)
        {
            point.SWChannel = channel;
            // The contact is swept rising (it acts one way) and back falling (it acts back), as the contact test reads
            // a switch's close and open values.
            TContactRunningPoint back = new TContactRunningPoint(point.Id, point.SetValue, ProcessDirection.DOWN, point.RepeatIndex, false,
                switchType, point.LowLimit, point.HighLimit, point.SlewRate, point.ProcessMode, point.ProcessIndex, channel, point.ErrorInfo);
            AddContactPoints(new List<TContactRunningPoint>() { point, back }, switchType, errorInfo, lowerLimit, upperLimit);
        }

        /// <summary>
        /// A double-contact switch's two contacts, both read on channel: the first rising, the second falling.
        /// </summary>
        public TRunningPointList(TContactRunningPoint first, TContactRunningPoint second, SwitchType switchType, BaseChannel channel,
            TErrorInfo errorInfo, double lowerLimit, double upperLimit)
        {
            first.SWChannel = second.SWChannel = channel;
            second.ProcessDirection = ProcessDirection.DOWN;
            second.ProcessIndex = 1;
            AddContactPoints(new List<TContactRunningPoint>() { first, second }, switchType, errorInfo, lowerLimit, upperLimit);
        }

        private void AddContactPoints(List<TContactRunningPoint> contactPoints, SwitchType switchType, TErrorInfo errorInfo,
            double lowerLimit, double upperLimit)
        {
            foreach (TContactRunningPoint point in contactPoints)
            {
                point.SwitchType = switchType;
                point.ErrorInfo = errorInfo ?? point.ErrorInfo;
                point.IsAutoSkipped = point.SetValue < lowerLimit || point.SetValue > upperLimit;
                Add(point);
            }
        }

        public TRunningPoint Current
        {
            get { return _currentIndex >= 0 && _currentIndex < Count ? base[_currentIndex] : null; }
        }

        /// <summary>
        /// The point before the current one, or null.
        /// </summary>
        public TRunningPoint ThePrevious
        {
            get { return _currentIndex > 0 && _currentIndex <= Count ? base[_currentIndex - 1] : null; }
        }

        /// <summary>
        /// The number of repeats the points run through.
        /// </summary>
        public int Repeats
        {
            get
            {
                int repeats = 0;
                foreach (TRunningPoint point in this)
                {
                    if (point.RepeatIndex + 1 > repeats)
                        repeats = point.RepeatIndex + 1;
                }
                return repeats;
            }
        }

        /// <summary>
        /// Back before the first point, every point with no readings taken.
        /// </summary>
        public void Reset()
        {
            TRunningPoint previous = Current;
            _currentIndex = -1;
            foreach (TRunningPoint point in this)
                point.Reset();
            if (previous != null)
                Changed(null, previous, RunningPointChangedType.Detatch);
        }

        /// <summary>
        /// On to the next point; false, with the run stopped, after the last.
        /// </summary>
        public bool MoveNext()
        {
            if (_currentIndex >= Count)
                return false;
            return MoveTo(_currentIndex + 1);
        }

        /// <summary>
        /// Back to the point before; false at the first.
        /// </summary>
        public bool MovePrevious()
        {
            if (_currentIndex <= 0)
                return false;
            return MoveTo(_currentIndex - 1);
        }

        /// <summary>
        /// The current point is taken again from its first reading.
        /// </summary>
        public void RestartCurrent()
        {
            TRunningPoint current = Current;
            if (current == null)
                return;
            current.Reset();
            Changed(current, current, RunningPointChangedType.Attatch);
        }

        /// <summary>
        /// The run stops at the current point.
        /// </summary>
        public void StopCurrent()
        {
            Changed(Current, Current, RunningPointChangedType.ChangingCompleted);
        }

        public bool IsFirstTestPoint(TRunningPoint point)
        {
            return Count > 0 && base[0] == point;
        }

        /// <summary>
        /// Whether a point that is not skipped comes before the current one.
        /// </summary>
        public bool IsPreviousHadTestPoint()
        {
            for (int i = _currentIndex - 1; i >= 0; i--)
            {
                if (i < Count && !base[i].IsAutoSkipped)
                    return true;
            }
            return false;
        }

        private bool MoveTo(int index)
        {
            TRunningPoint previous = Current;
            _currentIndex = index;
            TRunningPoint current = Current;
            if (previous != null)
                Changed(current, previous, RunningPointChangedType.Detatch);
            if (current == null)
            {
                Changed(null, previous, RunningPointChangedType.ChangingCompleted);
                return false;
            }
            Changed(current, previous, RunningPointChangedType.Attatch);
            return true;
        }

        private void Changed(TRunningPoint current, TRunningPoint previous, RunningPointChangedType changedType)
        {
            if (OnRunningPointChanged != null)
                OnRunningPointChanged(this, current, previous, changedType);
        }

        /// <summary>
        /// The process point run for the instrument (0 first, 1 second) in that repeat, direction and
        /// place in the process, or null when there is none.
        /// </summary>
        public TProcessRunningPoint GetProcessRunningPoint(int instrumentIndex, int repeatIndex, ProcessDirection direction, int processIndex)
        {
            RunningPointUUTType own = instrumentIndex == 0 ? RunningPointUUTType.OnlyFirstUUT : RunningPointUUTType.OnlySecondUUT;
            foreach (TRunningPoint point in this)
            {
                TProcessRunningPoint processPoint = point as TProcessRunningPoint;
                if (processPoint != null && processPoint.RepeatIndex == repeatIndex && processPoint.ProcessDirection == direction
                    && processPoint.ProcessIndex == processIndex && (processPoint.UUTType == RunningPointUUTType.Both || processPoint.UUTType == own))
                    return processPoint;
            }
            return null;
        }

        /// <summary>
        /// The points of one repeat in running order (empty past the last repeat), as the test views lay them out.
        /// </summary>
        public new List<TRunningPoint> this[int repeatIndex]
        {
            get { return FindAll(point => point.RepeatIndex == repeatIndex); }
        }
    }
}
