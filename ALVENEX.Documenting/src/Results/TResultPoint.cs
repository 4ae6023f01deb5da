using SelreFen.Application.Core;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// A recorded test point: where in the run it was taken (repeat, direction, position in the
    /// process) and, in the subclasses, what was read.
    /// </summary>
    public abstract class TResultPoint : TPoint
    {
        private int _repeatIndex;
        private ProcessDirection _processDirection;
        private int _processIndex;

        public int RepeatIndex { get { return _repeatIndex; } set { _repeatIndex = value; } }
        public ProcessDirection ProcessDirection { get { return _processDirection; } set { _processDirection = value; } }
        public int ProcessIndex { get { return _processIndex; } set { _processIndex = value; } }

        protected TResultPoint(TRunningPoint runningPoint)
            : base(runningPoint.Id, runningPoint.SetValue)
        {
            RepeatIndex = runningPoint.RepeatIndex;
            ProcessDirection = runningPoint.ProcessDirection;
            ProcessIndex = runningPoint.ProcessIndex;
        }

        protected TResultPoint(DIResultPoint diResultPoint)
            : base(diResultPoint.Id, new TValue(diResultPoint.SetValue, diResultPoint.SetValueDecimals))
        {
            IsValid = diResultPoint.IsValid;
            RepeatIndex = diResultPoint.RepeatIndex;
            ProcessDirection = diResultPoint.ProcessDirection;
            ProcessIndex = diResultPoint.ProcessIndex;
        }

        /// <summary>
        /// Nothing has been read for the point yet.
        /// </summary>
        protected abstract bool IsEmpty { get; }

        public abstract ErrorResult GetErrorResult(IError iError);

        protected abstract DIResultPoint ConverToDIResultPoint();
    }
}
