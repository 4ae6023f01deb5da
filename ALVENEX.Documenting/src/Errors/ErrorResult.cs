using System;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// The error of a reading and how far it uses up its tolerance: ErrorDeviation is the error
    /// divided by the tolerance on its side, so beyond 1 (or -1) the reading is out of tolerance.
    /// </summary>
    public class ErrorResult
    {
        public static readonly ErrorResult Empty = new ErrorResult(ErrorType.RELATIVETOSPAN, TValue.Undefined, string.Empty, double.NaN, TValue.Undefined);

        private readonly ErrorType _errorType;
        private readonly TValue _error;
        private readonly string _unitText;
        private readonly double _errorDeviation;
        private readonly TValue _tolerance;

        public ErrorType ErrorType { get { return _errorType; } }
        /// <summary>
        /// The error definition (tolerance) the result was judged by; null for a hysteresis, repeatability or deadband.
        /// </summary>
        public TBaseError Error { get; set; }
        public string UnitText { get { return _unitText; } }
        public double ErrorDeviation { get { return _errorDeviation; } }
        public TValue Tolerance { get { return _tolerance; } }

        /// <summary>
        /// The error as an absolute value in UnitText, "--" when there is none; with the unit in ResultErrorText.
        /// </summary>
        public TValue AbsErrorValue { get { return _error; } }
        public string ResultErrorValueText { get { return IsEmpty ? "--" : _error.ToString(); } }
        public string ResultErrorText { get { return ToString(); } }
        public string ToleranceText { get { return IsEmpty ? "--" : string.Format("\u00b1{0} {1}", Tolerance, UnitText); } }

        public bool IsEmpty
        {
            get { return double.IsNaN(ErrorDeviation); }
        }

        public bool IsOver
        {
            get { return !IsEmpty && Math.Abs(ErrorDeviation) > 1; }
        }

        public ErrorResult(ErrorType errorType, TValue error, string unitText, double errorDeviation, TValue tolerance)
        {
            _errorType = errorType;
            _error = error;
            _unitText = unitText;
            _errorDeviation = errorDeviation;
            _tolerance = tolerance;
        }

        public static bool IsNullOrEmpty(ErrorResult result)
        {
            return ReferenceEquals(result, null) || result.IsEmpty;
        }

        /// <summary>
        /// A result is smaller when it uses up less of its tolerance; an empty one is smallest.
        /// </summary>
        public static bool operator <(ErrorResult a, ErrorResult b)
        {
            if (IsNullOrEmpty(b))
                return false;
            if (IsNullOrEmpty(a))
                return true;
            return Math.Abs(a.ErrorDeviation) < Math.Abs(b.ErrorDeviation);
        }

        public static bool operator >(ErrorResult a, ErrorResult b)
        {
            return b < a;
        }

        public override string ToString()
        {
            return IsEmpty ? "--" : string.Format("{0} {1}", _error, UnitText);
        }
    }
}
