using SelreFen.Application.Core;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A process point recorded during a run, with its error when the instrument has errors to
    /// judge by (recomputed as more readings come in).
    /// </summary>
    public class TRunningProcessResultPoint : TRunningResultPoint
    {
        private readonly TProcessRunningPoint _runningPoint;
        private readonly TProcessResultPoint _processResultPoint;
        private ErrorResult _errorResult;

        public TProcessRunningPoint RunningPoint { get { return _runningPoint; } }
        public TProcessResultPoint ProcessResultPoint { get { return _processResultPoint; } }
        public ErrorResult ErrorResult { get { return _errorResult; } set { _errorResult = value; } }

        /// <summary>
        /// The second reading of the same point (an RTD dial gauge's dial beside its RTD), null when there is none.
        /// </summary>
        public TRunningProcessResultPoint SecondlyRunningProcessResultPoint { get; set; }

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

        public TRunningProcessResultPoint(TProcessRunningPoint runningPoint, TErrorInfo errorInfo, TErrorInfo secondlyErrorInfo, TValue input,
            TValue[] outputs, TValue[] secondlyOutputs)
            : this(runningPoint, errorInfo, input, outputs)
        {
            SecondlyRunningProcessResultPoint = new TRunningProcessResultPoint(runningPoint, secondlyErrorInfo, input, secondlyOutputs);
        }

        /// <summary>
        /// The reading readingIndex of a result point (its first output), defaultValue when it has none yet.
        /// </summary>
        public static double GetRunningResultValue(TRunningProcessResultPoint resultPoint, int readingIndex, double defaultValue)
        {
            if (resultPoint == null || resultPoint.ProcessResultPoint == null)
                return defaultValue;
            System.Collections.Generic.List<TValue> outputs = resultPoint.ProcessResultPoint.OutputProcessValues;
            if (readingIndex < 0 || readingIndex >= outputs.Count || double.IsNaN(outputs[readingIndex].Value))
                return defaultValue;
            return outputs[readingIndex].Value;
        }
    }
}
