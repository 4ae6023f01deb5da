/*
 * Pairs a point reached during a run with the contact result built from it. When error limits are
 * given, it also holds the error judged against them. All three are fixed at construction and
 * never change afterwards.
 */
using SelreFen.Application.Core;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A switch action recorded during a run, with its error when the point has errors to judge by.
    /// </summary>
    public class TRunningContactResultPoint
    {
        private readonly TContactRunningPoint _runningPoint;
        private readonly TContactResultPoint _contactResultPoint;
        private readonly ErrorResult _errorResult;

        public TContactRunningPoint RunningPoint { get { return _runningPoint; } }
        public TContactResultPoint ContactResultPoint { get { return _contactResultPoint; } }
        public ErrorResult ErrorResult { get { return _errorResult; } }

        public TRunningContactResultPoint(TContactRunningPoint runningPoint, SwitchStatus state, TValue actionValue, TErrorInfo errorInfo)
        {
            _runningPoint = runningPoint;
            _contactResultPoint = new TContactResultPoint(runningPoint, state, actionValue);
            // The error is computed from the result point built on the line above, so that point
            // must exist first.
            _errorResult = errorInfo == null ? ErrorResult.Empty : _contactResultPoint.GetErrorResult(errorInfo);
        }
    }
}
