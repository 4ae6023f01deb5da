/*
 * Describes a reference point as it is executed in a run: its direction, repeat and process
 * indices, dwell time, skip and record flags, and the UUT it applies to. The abstract base keeps
 * no reading state and always reports itself complete. TProcessRunningPoint adds a reading count
 * and interval, tracks a reading index, and raises OnReadingIndexChanged only when that index
 * really changes. TCompositionRunningPoint first pushes every index it is given down to its two
 * optional per-device points and then stores its own. The copy constructors rebuild a point with a
 * new process index or a new direction.
 */
using System;
using ALVENEX.Documenting.Types;
using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// Receives the point whose reading index changed, together with the new index.
    /// </summary>
    public delegate void RunningPointReadingIndexChangedHandler(TRunningPoint point, int readingIndex);
    public abstract class TRunningPoint : TPoint
    {
        int repeatIndex;
        ProcessDirection process;
        private int _processIndex;
        /// <summary>
        /// Dwell time in seconds; it can only be set through the constructors.
        /// </summary>
        private int _dwellTime = 0;
        private bool isAutoSkipped = false;
        private RunningPointUUTType _uUTType;
        private bool recordAble = true;
        private object bindingObject = null;
        /// <summary>
        /// The count starts at 1, which matches the base class's single reading; only subclasses
        /// can change it.
        /// </summary>
        private int _ReadingCount = 1;

        public int RepeatIndex => repeatIndex;
        public ProcessDirection ProcessDirection { get => process; set => process = value; }
        public int ProcessIndex { get => _processIndex; set => _processIndex = value; }
        public int DwellTimeSeconds { get => _dwellTime; private set => _dwellTime = value; }
        public bool IsAutoSkipped { get => isAutoSkipped; set => isAutoSkipped = value; }
        public bool RecordAble { get => recordAble; set => recordAble = value; }
        public RunningPointUUTType UUTType { get => _uUTType; set => _uUTType = value; }
        public object BindingObject { get => bindingObject; set => bindingObject = value; }
        public int ReadingCount { get => _ReadingCount; protected set => _ReadingCount = value; }
        /// <summary>
        /// Base points store no index: reads return 0 and writes are ignored. TProcessRunningPoint
        /// overrides both.
        /// </summary>
        public virtual int ReadingIndex { get => 0; set { } }
        /// <summary>
        /// Always true at this level, so a plain running point counts as finished without taking
        /// any readings.
        /// </summary>
        public virtual bool IsReadingCompleted { get => true; }

        public TRunningPoint(Guid id, TValue refValue, int delayTime, ProcessDirection processDirection, int repeatIndex, RunningPointUUTType uutType, bool isAutoSkipped, int processIndex)
            : base(id, refValue)
        {
            DwellTimeSeconds = delayTime;
            IsAutoSkipped = isAutoSkipped;
            ProcessDirection = processDirection;
            this.repeatIndex = repeatIndex;
            UUTType = uutType;
            ProcessIndex = processIndex;
        }

        /// <summary>
        /// The UUT type defaults to Both when the caller does not give one.
        /// </summary>
        public TRunningPoint(Guid id, TValue refValue, int delayTime, ProcessDirection processDirection, int repeatIndex, bool isAutoSkipped, int processIndex) : this(id, refValue, delayTime, processDirection, repeatIndex, RunningPointUUTType.Both, isAutoSkipped, processIndex)
        {
        }

        /// <summary>
        /// Built from a plain point by using its Id and SetValue; the point is not auto-skipped and
        /// its UUT type is Both.
        /// </summary>
        public TRunningPoint(TPoint calPoint, int delayTime, ProcessDirection processDirection, int repeatIndex, int processIndex) : this(calPoint.Id, calPoint.SetValue, delayTime, processDirection, repeatIndex, false, processIndex) { }
        public TRunningPoint(TPoint calPoint, int delayTime, ProcessDirection processDirection, int repeatIndex, RunningPointUUTType uutType, int processIndex) : this(calPoint.Id, calPoint.SetValue, delayTime, processDirection, repeatIndex, uutType, false, processIndex)
        {
        }

        /// <summary>
        /// Copies identity, set value, dwell time, direction, repeat index, UUT type and skip flag,
        /// and applies a new process index. RecordAble, BindingObject and ReadingCount are left at
        /// their defaults.
        /// </summary>
        public TRunningPoint(TRunningPoint runningPoint, int processIndex) : this(runningPoint.Id, runningPoint.SetValue, runningPoint.DwellTimeSeconds, runningPoint.ProcessDirection, runningPoint.repeatIndex, runningPoint.UUTType, runningPoint.IsAutoSkipped, processIndex)
        {
        }

        /// <summary>
        /// On a base point this does nothing. On a process point it rewinds the index to 0 and
        /// raises the change event only if the index was not already 0.
        /// </summary>
        public void Reset()
        {
            ReadingIndex = 0;
        }

        public event RunningPointReadingIndexChangedHandler OnReadingIndexChanged;
        protected void TriggerReadingIndexChangedEvent(TRunningPoint point, int readingIndex)
        {
            // The null-conditional call lets the event be raised safely when there are no
            // subscribers.
            OnReadingIndexChanged?.Invoke(point, readingIndex);
        }
    }

    /// <summary>
    /// A running point that takes ReadingCount readings spaced ReadingIntervalSeconds apart and
    /// reports each change of its reading index.
    /// </summary>
    public class TProcessRunningPoint : TRunningPoint
    {
        private int _interval;
        private int _ReadingIndex = 0;
        public int ReadingIntervalSeconds { get => _interval; private set => _interval = value; }
        public override int ReadingIndex
        {
            get => _ReadingIndex;
            set
            {
                // Writing the same value returns early, so subscribers hear only about real
                // changes.
                if (_ReadingIndex == value)
                {
                    return;
                }
                _ReadingIndex = value;
                TriggerReadingIndexChangedEvent(this, _ReadingIndex);
            }
        }
        /// <summary>
        /// With ReadingCount 3, the point is complete once the index reaches 3; a count of 0 or
        /// less counts as complete from the start.
        /// </summary>
        public override bool IsReadingCompleted { get => ReadingIndex >= ReadingCount; }

        public TProcessRunningPoint(Guid id, TValue setValue, int delayTime, ProcessDirection processDirection,
            int repeatIndex, RunningPointUUTType uutType, bool isAutoSkipped, int processIndex, int readingCount, int readingIntervalSeconds)
            : base(id, setValue, delayTime, processDirection, repeatIndex, uutType, isAutoSkipped, processIndex)
        {
            ReadingCount = readingCount;
            ReadingIntervalSeconds = readingIntervalSeconds;
        }
        /// <summary>
        /// Copies every setting, including reading count and interval, but applies a new process
        /// index. The reading index starts again at 0.
        /// </summary>
        public TProcessRunningPoint(TProcessRunningPoint runningPoint, int newProcessIndex) : this(
            runningPoint.Id, runningPoint.SetValue, runningPoint.DwellTimeSeconds,
            runningPoint.ProcessDirection, runningPoint.RepeatIndex, runningPoint.UUTType,
            runningPoint.IsAutoSkipped, newProcessIndex, runningPoint.ReadingCount, runningPoint.ReadingIntervalSeconds)
        {
        }

        /// <summary>
        /// Same as the copy above, except that the direction changes and the process index is kept.
        /// </summary>
        public TProcessRunningPoint(TProcessRunningPoint runningPoint, ProcessDirection direction) : this(
            runningPoint.Id, runningPoint.SetValue, runningPoint.DwellTimeSeconds,
            direction, runningPoint.RepeatIndex, runningPoint.UUTType,
            runningPoint.IsAutoSkipped, runningPoint.ProcessIndex, runningPoint.ReadingCount, runningPoint.ReadingIntervalSeconds)
        {
        }
    }

    /// <summary>
    /// A process point that drives two optional per-device points in step with its own reading
    /// index.
    /// </summary>
    public class TCompositionRunningPoint : TProcessRunningPoint
    {
        private TProcessRunningPoint _firstDevicePoint;
        private TProcessRunningPoint _secondDevicePoint;

        public override int ReadingIndex
        {
            get => base.ReadingIndex;
            // The children are set even when this point's own index is unchanged. Each child still
            // applies its own equality check before raising its event.
            set
            {
                // A missing device point is skipped, so either child may be null.
                if (FirstDevicePoint != null)
                    FirstDevicePoint.ReadingIndex = value;
                if (SecondDevicePoint != null)
                    SecondDevicePoint.ReadingIndex = value;
                // The base setter runs last, so the children's events fire before this point's own
                // event.
                base.ReadingIndex = value;
            }
        }

        public TProcessRunningPoint FirstDevicePoint { get => _firstDevicePoint; set => _firstDevicePoint = value; }
        public TProcessRunningPoint SecondDevicePoint { get => _secondDevicePoint; set => _secondDevicePoint = value; }

        public TCompositionRunningPoint(Guid id, TValue setValue, int delayTime, ProcessDirection processDirection,
            int repeatIndex, RunningPointUUTType uutType, bool isAutoSkipped, int processIndex, int readingCount, int readingIntervalSeconds, TProcessRunningPoint firstPoint, TProcessRunningPoint secondPoint)
            : base(id, setValue, delayTime, processDirection, repeatIndex, uutType, isAutoSkipped, processIndex, readingCount, readingIntervalSeconds)
        {
            FirstDevicePoint = firstPoint;
            SecondDevicePoint = secondPoint;
        }
    }
}
