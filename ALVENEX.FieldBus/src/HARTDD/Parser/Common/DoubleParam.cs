/*
 * Reads and writes an eight-byte double field, reusing PropertyParam only for its boxed Value and
 * replacing all of its integer coding.
 */
using System;
using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A floating point variable: IEEE 754 double precision, most significant byte first.</summary>
    public class DoubleParam : PropertyParam
    {
        public DoubleParam(string name, string label)
            : base(name, label, 8)
        {
        }

        protected override void DecodeValue(byte[] data, int offset)
        {
            byte[] b = new byte[8];
            Array.Copy(data, offset, b, 0, 8);
            // Reversing turns the most-significant-first field into the byte order BitConverter
            // uses on a little-endian machine.
            Array.Reverse(b);
            Value = BitConverter.ToDouble(b, 0);
        }

        public override void Encode(List<byte> data)
        {
            // An unset Value is sent as NaN.
            byte[] b = BitConverter.GetBytes(Value == null ? double.NaN : (double)Value);
            Array.Reverse(b);
            data.AddRange(b);
        }

        protected override bool AssignValue(object value)
        {
            // Any double is accepted; string input is parsed with the current culture.
            Value = value is string ? double.Parse((string)value) : Convert.ToDouble(value);
            return true;
        }
    }
}
