using SelreFen.Application.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// The error of an indication, with the ideal value it was taken against and the range.
    /// </summary>
    public class IndicationErrorResult : ErrorResult
    {
        private readonly TValue _idealValue;
        private readonly TRange _range;

        public TValue IdealValue { get { return _idealValue; } }
        public TRange Range { get { return _range; } }

        public IndicationErrorResult(ErrorType errorType, TValue error, string unitText, double errorDeviation, TValue tolerance, TValue idealValue, TRange range)
            : base(errorType, error, unitText, errorDeviation, tolerance)
        {
            _idealValue = idealValue;
            _range = range;
        }
    }
}
