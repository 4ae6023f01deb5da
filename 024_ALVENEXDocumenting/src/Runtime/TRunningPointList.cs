using System.Collections.Generic;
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
