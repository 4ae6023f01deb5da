/*
 * Decodes and encodes a big-endian unsigned integer of Size bytes. The value is kept boxed, so the
 * float subclasses can store their own types in the same Value.
 */
using System;
using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// An unsigned integer variable of 1 to 4 bytes, most significant byte first. Value holds a byte for a
    /// one-byte variable and a uint otherwise.
    /// </summary>
    public class PropertyParam : Param
    {
        public PropertyParam(string name, string label, int size)
            : base(name, label, size)
        {
        }

        public object Value { get; protected set; }

        protected override void DecodeValue(byte[] data, int offset)
        {
            uint v = 0;
            // Each byte shifts the running total left by eight, so bytes 01 02 03 give 0x010203.
            for (int i = 0; i < Size; i++)
                v = v << 8 | data[offset + i];
            Value = Size == 1 ? (object)(byte)v : v;
        }

        public override void Encode(List<byte> data)
        {
            // An unset Value encodes as zeros. Only the low Size bytes are emitted, most
            // significant first.
            uint v = Value == null ? 0 : Convert.ToUInt32(Value);
            for (int i = Size - 1; i >= 0; i--)
                data.Add((byte)(v >> (8 * i)));
        }

        protected override bool AssignValue(object value)
        {
            uint v = Convert.ToUInt32(value, System.Globalization.CultureInfo.InvariantCulture);
            // The check is skipped for four bytes because a uint shift by 32 is taken mod 32 and
            // would give 1. Convert throws on negative or oversized input.
            if (Size < 4 && v >= 1u << (8 * Size)) return false;
            Value = Size == 1 ? (object)(byte)v : v;
            return true;
        }

        public override string ToString()
        {
            return Value == null ? null : Value.ToString();
        }
    }
}
