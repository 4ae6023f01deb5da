/*
 * Rates a value against a tolerance band. CalculateResult gets absolute values from the error
 * info's mode calculation and asks the overridable GetTolerance for low and high limits. It then
 * scores the deviation and wraps everything in an IndicationErrorResult that refers back to this
 * error. Subclasses supply the band and the maximum tolerance, and the base gives zero for both.
 */
using System;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    public abstract class TBaseError
    {
        private TValue _tolerance;
        private String _unitText;
        private ErrorType _errorType = ErrorType.RELATIVETOSPAN;

        public TValue Tolerance { get { return _tolerance; } set { _tolerance = value; } }
        public String UnitText { get { return _unitText; } set { _unitText = value; } }
        public ErrorType ErrorType { get { return _errorType; } set { _errorType = value; } }

        public TBaseError(TValue tolerance, String unit, ErrorType errorType)
        {
            ErrorType = errorType;
            Tolerance = tolerance;
            UnitText = unit;
        }

        /// <summary>
        /// Element 1 of the absolute values is the ideal value the band is built around. Element 0
        /// is the value being rated and sets the decimals of the reported tolerance. The reported
        /// tolerance is the larger magnitude of the two limits, so a band of -0.2 to 0.3 reports
        /// 0.3.
        /// </summary>
        public virtual ErrorResult CalculateResult(TErrorInfo errorInfo, TValue input, TValue output)
        {            
            double toleranceLow = 0.0, toleranceHigh = 0.0;
            TValue[] absValues = errorInfo.ErrorModeCalculation.GetAbsErrorValues(input, output);

            GetTolerance(errorInfo.ErrorModeCalculation.Range.Span, absValues[1], out toleranceLow, out toleranceHigh);

            double error = ErrorEvaluation.GetErrorDeviation(toleranceLow, toleranceHigh, absValues[0]);
            TValue tolerance = new TValue(Math.Max(Math.Abs(toleranceLow), Math.Abs(toleranceHigh)), absValues[0].Decimals);

            return new IndicationErrorResult(errorInfo.ResultErrorType, absValues[0], errorInfo.ErrorModeCalculation.AbsoluteUnitText, error, tolerance, absValues[1], errorInfo.ErrorModeCalculation.Range) { Error = this };
        }
        /// <summary>
        /// The default band is zero wide. Subclasses override this with their own rule and receive
        /// the range span and the ideal value.
        /// </summary>
        protected virtual void GetTolerance(double span, double idealValue, out double toleranceLow, out double toleranceHigh)
        {
            toleranceLow = 0.0;
            toleranceHigh = 0.0;
        }
        public virtual TValue GetMaxTolerance(TRange range)
        {
            return new TValue(0, 0);
        }

        public override String ToString()
        {
            return String.Format("{0}{1}", Tolerance, UnitText);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Equals and GetHashCode keep the inherited reference behaviour, so instances that are
        /// equal under == still differ for Equals and hashing.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return base.Equals(obj);
        }

        public static Boolean operator ==(TBaseError error1, TBaseError error2)
        {
            if (ReferenceEquals(error1, error2))
                return true;

            if (ReferenceEquals(error1, null) || ReferenceEquals(error2, null))
                return false;

            // Operators bind by static type, so the casts below route the comparison to each
            // subtype's own operator.
            if (error1.GetType() != error2.GetType())
                return false;

            if (error1 is TSpanError && error2 is TSpanError)
                return (TSpanError)error1 == (TSpanError)error2;
            else if (error1 is TReadingError && error2 is TReadingError)
                return (TReadingError)error1 == (TReadingError)error2;
            else if (error1 is TAbsoluteError && error2 is TAbsoluteError)
                return (TAbsoluteError)error1 == (TAbsoluteError)error2;

            // Any other subtype ends here, so two distinct instances of it are unequal even with
            // identical fields.
            return false;
        }
        public static Boolean operator !=(TBaseError error1, TBaseError error2)
        {
            return !(error1 == error2);
        }
    }
}
