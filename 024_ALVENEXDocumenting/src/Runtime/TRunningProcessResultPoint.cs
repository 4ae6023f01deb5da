using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A process point recorded during a run, with its error when the instrument has errors to
    /// judge by.
    /// </summary>
    public class TRunningProcessResultPoint
    {
        private readonly TProcessRunningPoint _runningPoint;
        private readonly TProcessResultPoint _resultPoint;
        private readonly ErrorResult _errorResult;

        public TProcessRunningPoint RunningPoint { get { return _runningPoint; } }
        public TProcessResultPoint ResultPoint { get { return _resultPoint; } }
        public ErrorResult ErrorResult { get { return _errorResult; } }

        public TRunningProcessResultPoint(TProcessRunningPoint runningPoint, TProcessResultPoint resultPoint, TErrorInfo errorInfo)
        {
            _runningPoint = runningPoint;
            _resultPoint = resultPoint;
            _errorResult = errorInfo == null ? ErrorResult.Empty : resultPoint.GetErrorResult(errorInfo);
        }
    }
}
