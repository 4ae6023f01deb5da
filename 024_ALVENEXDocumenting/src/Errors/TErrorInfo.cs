using SelreFen.Application.Core;
using ALVENEX.Documenting.TxFunctions;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// The errors of an instrument joined with its ranges and transfer function, so that the error
    /// of a reading can be worked out.
    /// </summary>
    public class TErrorInfo : IError
    {
        private TErrorDataInfo _errorDataInfo;
        private TRange _inputRange;
        private TRange _outputRange;
        private ErrorModeCalculation _errorModeCalculation;

        public TErrorDataInfo ErrorDataInfo { get { return _errorDataInfo; } set { _errorDataInfo = value; } }
        public TRange InputRange { get { return _inputRange; } }
        public TRange OutputRange { get { return _outputRange; } }

        internal ErrorModeCalculation ErrorModeCalculation
        {
            get { return _errorModeCalculation; }
        }

        /// <summary>
        /// The kind of the first error given; relative to span when there is none.
        /// </summary>
        public ErrorType ResultErrorType
        {
            get { return ErrorDataInfo.Errors.Count > 0 ? ErrorDataInfo.Errors[0].ErrorType : ErrorType.RELATIVETOSPAN; }
        }

        /// <summary>
        /// The largest tolerance any of the errors allows over the range the errors are taken on.
        /// </summary>
        public TValue MaxTolerance
        {
            get
            {
                TValue max = new TValue(0, ErrorModeCalculation.Range.Decimals);
                foreach (TBaseError error in ErrorDataInfo.Errors)
                {
                    TValue tolerance = error.GetMaxTolerance(ErrorModeCalculation.Range);
                    if (tolerance.Value > max.Value)
                        max = tolerance;
                }
                return max;
            }
        }

        public TErrorInfo(TErrorDataInfo errorDataInfo, TRange inputRange, TRange outputRange, TXferFuncion xferFunction)
        {
            _errorDataInfo = errorDataInfo;
            _inputRange = inputRange;
            _outputRange = outputRange;
            _errorModeCalculation = new ErrorModeCalculation(errorDataInfo.Mode, inputRange, outputRange, xferFunction);
        }

        /// <summary>
        /// The worst result of the errors for this reading.
        /// </summary>
        public ErrorResult CalculateError(TValue setValue, TValue input, TValue output)
        {
            ErrorResult result = ErrorResult.Empty;
            foreach (TBaseError error in ErrorDataInfo.Errors)
            {
                ErrorResult item = error.CalculateResult(this, input, output);
                if (result < item)
                    result = item;
            }
            return result;
        }
    }
}
