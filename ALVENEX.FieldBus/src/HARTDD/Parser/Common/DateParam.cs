/*
 * Maps a three-byte date field (day, then month, then the year offset from 1900) to a DateTime and
 * back.
 */
using System;
using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A date: day, month and year minus 1900, one byte each.</summary>
    public class DateParam : Param
    {
        public DateParam(string name, string label)
            : base(name, label, 3)
        {
        }

        public DateTime Value { get; private set; }

        protected override void DecodeValue(byte[] data, int offset)
        {
            try
            {
                // Impossible combinations such as month 0 or day 31 in a 30-day month make the
                // constructor throw, and the value falls back to DateTime.MinValue.
                Value = new DateTime(1900 + data[offset + 2], data[offset + 1], data[offset]);
            }
            catch (ArgumentOutOfRangeException)
            {
                Value = DateTime.MinValue;
            }
        }

        public override void Encode(List<byte> data)
        {
            data.Add((byte)Value.Day);
            data.Add((byte)Value.Month);
            data.Add((byte)(Value.Year - 1900));
        }

        protected override bool AssignValue(object value)
        {
            DateTime date = value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString());
            // The 1900 to 2155 range keeps Year - 1900 within 0 to 255, so the byte cast in Encode
            // never wraps. DateTime.Parse reads text with the current culture.
            if (date.Year < 1900 || date.Year > 2155) return false;
            Value = date;
            return true;
        }

        public override string ToString()
        {
            return Value.ToString("yyyy-MM-dd");
        }
    }
}
