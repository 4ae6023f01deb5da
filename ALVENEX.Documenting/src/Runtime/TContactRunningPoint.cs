using System;
using SelreFen.Application.Core;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A switch point of a test run: the switch channel the contact is read on and the errors the
    /// action is judged by.
    /// </summary>
    public class TContactRunningPoint : TRunningPoint
    {
        private BaseChannel _swChannel;
        private TErrorInfo _errorInfo;

        public BaseChannel SWChannel { get { return _swChannel; } set { _swChannel = value; } }
        public TErrorInfo ErrorInfo { get { return _errorInfo; } set { _errorInfo = value; } }

        private double _lowLimit;
        private double _highLimit;
        private double _slewRate;
        private SwitchType _switchType;
        private ProcessMode _processMode;

        /// <summary>
        /// The range the contact is searched in and the controller's speed there.
        /// </summary>
        public double LowLimit { get { return _lowLimit; } set { _lowLimit = value; } }
        public double HighLimit { get { return _highLimit; } set { _highLimit = value; } }
        public double SlewRate { get { return _slewRate; } set { _slewRate = value; } }
        public SwitchType SwitchType { get { return _switchType; } set { _switchType = value; } }
        public ProcessMode ProcessMode { get { return _processMode; } set { _processMode = value; } }

        /// <summary>
        /// A contact as the task editor gives it: its setpoint, the range it is searched in and the speed; the
        /// channel, direction and error info are set when the run's points are made.
        /// </summary>
        public TContactRunningPoint(Guid id, TValue setValue, double lowLimit, double highLimit, double slewRate)
            : base(id, setValue, 0, ProcessDirection.UP, 0, false, 0)
        {
            LowLimit = lowLimit;
            HighLimit = highLimit;
            SlewRate = slewRate;
        }

        public TContactRunningPoint(Guid id, TValue setValue, ProcessDirection processDirection, int repeatIndex, bool isAutoSkipped,
            SwitchType switchType, double lowLimit, double highLimit, double slewRate, ProcessMode processMode, int processIndex,
            BaseChannel swChannel, TErrorInfo errorInfo)
            : base(id, setValue, 0, processDirection, repeatIndex, isAutoSkipped, processIndex)
        {
            SwitchType = switchType;
            LowLimit = lowLimit;
            HighLimit = highLimit;
            SlewRate = slewRate;
            ProcessMode = processMode;
            SWChannel = swChannel;
            ErrorInfo = errorInfo;
        }

        public TContactRunningPoint(TPoint point, int delayTime, ProcessDirection processDirection, int repeatIndex, int processIndex,
            BaseChannel swChannel, TErrorInfo errorInfo)
            : base(point, delayTime, processDirection, repeatIndex, processIndex)
        {
            SWChannel = swChannel;
            ErrorInfo = errorInfo;
        }


        /// <summary>
        /// Where the sweep for the contact starts and ends: from the low to the high limit rising, the other way falling.
        /// </summary>
        public double StartValue
        {
            get { return ProcessDirection == ProcessDirection.UP ? LowLimit : HighLimit; }
        }

        public double EndValue
        {
            get { return ProcessDirection == ProcessDirection.UP ? HighLimit : LowLimit; }
        }

        /// <summary>
        /// Whether two points are the same contact of the same repeat (its rising and falling sweep).
        /// </summary>
        public static bool IsTheSameContactPoint(TContactRunningPoint point, TContactRunningPoint other)
        {
            return point != null && other != null && point.Id == other.Id && point.RepeatIndex == other.RepeatIndex
                && point.ProcessIndex == other.ProcessIndex;
        }
    }
}
