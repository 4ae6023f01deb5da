using System;
using System.Globalization;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A reading: a value and the number of decimals it is shown and stored with. Undefined (NaN)
    /// stands for a reading not taken yet.
    /// </summary>
    public struct TValue
    {
        public static readonly TValue Undefined = new TValue(double.NaN, 0);

        private readonly double _Value;
        private readonly int _Decimals;

        public TValue(double value, int decimals)
        {
            _Value = value;
            _Decimals = decimals < 0 ? 0 : decimals;
        }

        public double Value
        {
            get { return _Value; }
        }

        public int Decimals
        {
            get { return _Decimals; }
        }

        public bool IsNaN
        {
            get { return double.IsNaN(_Value); }
        }

        /// <summary>
        /// NaN or infinite: a value that can take no part in a calculation.
        /// </summary>
        public bool IsIllegalValue
        {
            get { return double.IsNaN(_Value) || double.IsInfinity(_Value); }
        }

        /// <summary>
        /// The value rounded to its decimals, as text with '.' ("12.30" for 12.3 with two decimals);
        /// an illegal value gives "--".
        /// </summary>
        public override string ToString()
        {
            if (IsIllegalValue)
                return "--";
            return Math.Round(_Value, Math.Min(_Decimals, 15), MidpointRounding.AwayFromZero).ToString("F" + _Decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text with '.' for decimals; the decimals are those written ("1.50" gives 2). Text that is
        /// no number gives Undefined.
        /// </summary>
        public static TValue Parse(string text)
        {
            double value;
            if (text == null || !double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return Undefined;
            string s = text.Trim();
            int e = s.IndexOfAny(new char[] { 'e', 'E' });
            if (e >= 0)
                s = s.Substring(0, e);
            int dot = s.IndexOf('.');
            return new TValue(value, dot < 0 ? 0 : s.Length - dot - 1);
        }

        public static implicit operator double(TValue value)
        {
            return value._Value;
        }

        /// <summary>
        /// A plain number as a reading with the decimals its shortest text shows (0.25 gives 2).
        /// </summary>
        public static implicit operator TValue(double value)
        {
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            int dot = text.IndexOf('.');
            return new TValue(value, dot < 0 || text.IndexOfAny(new char[] { 'E', 'e' }) >= 0 ? 0 : Math.Min(15, text.Length - dot - 1));
        }

        public static explicit operator float(TValue value)
        {
            return (float)value._Value;
        }

        public static explicit operator TValue(string text)
        {
            return Parse(text);
        }

        public static TValue operator +(TValue a, TValue b)
        {
            return new TValue(a._Value + b._Value, Math.Max(a._Decimals, b._Decimals));
        }

        public static TValue operator -(TValue a, TValue b)
        {
            return new TValue(a._Value - b._Value, Math.Max(a._Decimals, b._Decimals));
        }

        public static TValue operator *(TValue a, TValue b)
        {
            return new TValue(a._Value * b._Value, Math.Max(a._Decimals, b._Decimals));
        }

        public static TValue operator /(TValue a, TValue b)
        {
            return new TValue(a._Value / b._Value, Math.Max(a._Decimals, b._Decimals));
        }

        // Mixed with plain numbers, the result keeps the decimals of the reading.
        public static TValue operator +(TValue a, double b)
        {
            return new TValue(a._Value + b, a._Decimals);
        }

        public static TValue operator -(TValue a, double b)
        {
            return new TValue(a._Value - b, a._Decimals);
        }

        public static TValue operator -(double a, TValue b)
        {
            return new TValue(a - b._Value, b._Decimals);
        }

        public static TValue operator *(TValue a, double b)
        {
            return new TValue(a._Value * b, a._Decimals);
        }

        public static TValue operator *(double a, TValue b)
        {
            return new TValue(a * b._Value, b._Decimals);
        }

        public static TValue operator /(TValue a, double b)
        {
            return new TValue(a._Value / b, a._Decimals);
        }

        public static TValue operator +(double a, TValue b)
        {
            return new TValue(a + b._Value, b._Decimals);
        }

        public static TValue operator /(double a, TValue b)
        {
            return new TValue(a / b._Value, b._Decimals);
        }

        /// <summary>
        /// With an integer the double forms would tie with the TValue forms, so these pick one.
        /// </summary>
        public static TValue operator *(TValue a, int b)
        {
            return new TValue(a._Value * b, a._Decimals);
        }

        public static TValue operator /(TValue a, int b)
        {
            return new TValue(a._Value / b, a._Decimals);
        }

        public static TValue operator -(TValue a)
        {
            return new TValue(-a._Value, a._Decimals);
        }

        /// <summary>
        /// Equal values are equal whatever their decimals; two NaN values are equal, so Undefined
        /// equals Undefined.
        /// </summary>
        public static bool operator ==(TValue a, TValue b)
        {
            return a._Value == b._Value || (double.IsNaN(a._Value) && double.IsNaN(b._Value));
        }

        public static bool operator !=(TValue a, TValue b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is TValue && this == (TValue)obj;
        }

        public override int GetHashCode()
        {
            return double.IsNaN(_Value) ? 0 : _Value.GetHashCode();
        }
    }
}
