/*
 * Models a tolerance fixed in the range's unit. GetTolerance gives the same ±Tolerance band at
 * every point of the range, and GetMaxTolerance returns that value rounded to the range's
 * decimals. The == operator compares the tolerance and the unit text, ignoring case, while Equals
 * and GetHashCode defer to the base class.
 */
using System;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// A tolerance given as an absolute value in the unit of the range.
    /// </summary>
    public class TAbsoluteError : TBaseError
    {
        public TAbsoluteError(TValue tolerance, String unit) : base(tolerance, unit, ErrorType.ABSOLUTE)
        {
        }

        public override String ToString()
        {
            // The tolerance is formatted by its own ToString, and the unit text follows it.
            return String.Format("± {0} {1}", Tolerance, UnitText);
        }

        protected override void GetTolerance(double span, double idealValue, out double toleranceLow, out double toleranceHigh)
        {
            // The span and the ideal value play no part here. A tolerance of 0.5 gives a band of
            // -0.5 to +0.5 at every point.
            double tolerance = Tolerance.Value;
            toleranceLow = -tolerance;
            toleranceHigh = tolerance;
        }

        public override TValue GetMaxTolerance(TRange range)
        {
            // Only the number of decimals is taken from the range. The value itself does not
            // depend on the span.
            return new TValue(Tolerance.Value, range.Decimals);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            return base.Equals(obj);
        }

        public static Boolean operator ==(TAbsoluteError error1, TAbsoluteError error2)
        {
            if (ReferenceEquals(error1, error2))
                return true;
            if (ReferenceEquals(error1, null) || ReferenceEquals(error2, null))
                return false;
            // The unit texts are compared with OrdinalIgnoreCase, so "C" and "c" count as equal.
            // Equals(Object) takes a different path, through the base class.
            return error1.Tolerance == error2.Tolerance &&
                error1.UnitText.Equals(error2.UnitText, StringComparison.OrdinalIgnoreCase);
        }

        public static Boolean operator !=(TAbsoluteError error1, TAbsoluteError error2)
        {
            return !(error1 == error2);
        }
    }
}
