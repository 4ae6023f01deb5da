using SelreFen.Application.Core;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A process point recorded during a run, with its error when the instrument has errors to
    /// judge by (recomputed as more readings come in).
    /// </summary>
    public class TRunningProcessResultPoint
    {
        private readonly TProcessRunningPoint _runningPoint;
        private readonly TProcessResultPoint _processResultPoint;
        private ErrorResult _errorResult;

        public TProcessRunningPoint RunningPoint { get { return _runningPoint; } }
        public TProcessResultPoint ProcessResultPoint { get { return _processResultPoint; } }
        public ErrorResult ErrorResult { get { return _errorResult; } set { _errorResult = value; } }

        public TRunningProcessResultPoint(TProcessRunningPoint runningPoint, TProcessResultPoint resultPoint, TErrorInfo errorInfo)
        {
            _runningPoint = runningPoint;
            _processResultPoint = resultPoint;
            _errorResult = errorInfo == null ? ErrorResult.Empty : resultPoint.GetErrorResult(errorInfo);
        }

        /// <summary>
        /// The first reading at the point: the input and the outputs read.
        /// </summary>
        public TRunningProcessResultPoint(TProcessRunningPoint runningPoint, TErrorInfo errorInfo, TValue input, params TValue[] outputs)
            : this(runningPoint, new TProcessResultPoint(runningPoint, input, outputs), errorInfo)
        {
        }
    }
}
