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

        public TContactRunningPoint(TPoint point, int delayTime, ProcessDirection processDirection, int repeatIndex, int processIndex,
            BaseChannel swChannel, TErrorInfo errorInfo)
            : base(point, delayTime, processDirection, repeatIndex, processIndex)
        {
            SWChannel = swChannel;
            ErrorInfo = errorInfo;
        }

        public double LowLimit { get; set; }
        public double HighLimit { get; set; }
        public double SlewRate { get; set; }
        public SwitchType SwitchType { get; set; }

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
