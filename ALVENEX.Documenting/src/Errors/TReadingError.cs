/*
 * Models an error relative to the reading. The band is the tolerance factor times the ideal
 * value's magnitude plus a fixed offset, symmetric about zero. The worst case over a range uses
 * the endpoint farthest from zero.
 */
using System;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    public class TReadingError : TBaseError
    {
        private double _fixValue = 0;
        public double FixValue { get { return _fixValue; } set { _fixValue = value; } }

        public TReadingError(TValue tolerance, double fix, String unit) : base(tolerance, unit, ErrorType.RELATIVETOREADING)
        {
            FixValue = fix;
        }
        public override String ToString()
        {
            if (FixValue == 0.0)
                return String.Format("± ({0}*|t|) {1}", Tolerance, UnitText);
            else
                return String.Format("± ({0}+{1}*|t|) {2}", FixValue, Tolerance, UnitText);
        }

        /// <summary>
        /// The span is ignored. With Tolerance 0.01, FixValue 0.1 and ideal value -50, the band is
        /// -0.6 to 0.6.
        /// </summary>
        protected override void GetTolerance(double span, double idealValue, out double toleranceLow, out double toleranceHigh)
        {
            double tolerance = Tolerance * Math.Abs(idealValue) + FixValue;

            toleranceLow = -tolerance;
            toleranceHigh = tolerance;
        }

        /// <summary>
        /// With Lrv -100 and Urv 50 the larger magnitude is 100, giving 100 * Tolerance + FixValue
        /// at the range's decimals.
        /// </summary>
        public override TValue GetMaxTolerance(TRange range)
        {
            double lrv = range.Lrv;
            double urv = range.Urv;
            double absValue = Math.Abs(lrv) < Math.Abs(urv) ? Math.Abs(urv) : Math.Abs(lrv);

            return new TValue(absValue * Tolerance + FixValue, range.Decimals);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
        public override Boolean Equals(Object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Two reading errors are equal when their fix values and tolerances match and their unit
        /// texts match ignoring case.
        /// </summary>
        public static Boolean operator ==(TReadingError error1, TReadingError error2)
        {
            if (ReferenceEquals(error1, error2))
                return true;

            if (ReferenceEquals(error1, null) || ReferenceEquals(error2, null))
                return false;

            return error1.FixValue == error2.FixValue &&
                error1.Tolerance == error2.Tolerance &&
                error1.UnitText.Equals(error2.UnitText, StringComparison.OrdinalIgnoreCase);
        }
        public static Boolean operator !=(TReadingError error1, TReadingError error2)
        {
            return !(error1 == error2);
        }


        /// <summary>
        /// FixValue is dropped in the conversion. A null input yields a span error with zero
        /// tolerance and empty unit text.
        /// </summary>
        public static explicit operator TSpanError(TReadingError readingError)
        {
            return readingError != null ? new TSpanError(readingError.Tolerance, readingError.UnitText) : new TSpanError(0.0, "");
        }
    }
}
