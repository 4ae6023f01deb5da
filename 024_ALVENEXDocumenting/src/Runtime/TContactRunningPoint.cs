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
    }
}
