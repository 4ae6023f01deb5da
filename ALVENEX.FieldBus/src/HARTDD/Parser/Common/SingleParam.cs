/*
 * Reads and writes a four-byte float field through HartFrame's single-precision conversions,
 * reusing PropertyParam only for its boxed Value.
 */
using System;
using System.Collections.Generic;
using ALVENEX.FieldBus.HART;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A floating point variable: IEEE 754 single precision, most significant byte first.</summary>
    public class SingleParam : PropertyParam
    {
        public SingleParam(string name, string label)
            : base(name, label, 4)
        {
        }

        protected override void DecodeValue(byte[] data, int offset)
        {
            Value = HartFrame.ToSingle(data, offset);
        }

        public override void Encode(List<byte> data)
        {
            // An unset Value is sent as NaN.
            data.AddRange(HartFrame.GetBytes(Value == null ? float.NaN : (float)Value));
        }

        protected override bool AssignValue(object value)
        {
            // Any float is accepted; string input is parsed with the current culture.
            Value = value is string ? float.Parse((string)value) : Convert.ToSingle(value);
            return true;
        }
    }
}
