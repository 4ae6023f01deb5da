/*
 * Holds a fixed-size text variable and converts it between wire bytes and a string. Packed text
 * goes through HartFrame, and plain text goes through the Latin-1 encoding. Decoding fills Value
 * from Size bytes, assignment checks only the character count, and encoding of plain text always
 * writes exactly Size bytes.
 */
using System.Collections.Generic;
using ALVENEX.FieldBus.HART;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A text variable, in packed ASCII (four 6-bit characters in three bytes) or in plain Latin-1 bytes.</summary>
    public class AsciiParam : Param
    {
        public AsciiParam(string name, string label, int size, bool isPacked)
            : base(name, label, size)
        {
            IsPacked = isPacked;
            Value = string.Empty;
        }

        public bool IsPacked { get; private set; }
        public string Value { get; private set; }

        /// <summary>The number of characters the variable holds.</summary>
        public int Length
        {
            // Every three packed bytes hold four characters, so a 24-byte variable holds 32
            // characters; the integer division drops any trailing partial group.
            get { return IsPacked ? Size / 3 * 4 : Size; }
        }

        protected override void DecodeValue(byte[] data, int offset)
        {
            // Plain text drops trailing spaces and NULs, which pad the field.
            if (IsPacked)
                Value = HartFrame.UnpackAscii(data, offset, Size);
            else
                Value = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(data, offset, Size).TrimEnd(' ', '\0');
        }

        public override void Encode(List<byte> data)
        {
            // Plain text is padded with spaces and cut to Size, so the byte count never varies
            // with the text length.
            if (IsPacked)
                data.AddRange(HartFrame.PackAscii(Value, Size));
            else
                data.AddRange(System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(Value.PadRight(Size).Substring(0, Size)));
        }

        protected override bool AssignValue(object value)
        {
            string text = value.ToString();
            if (text.Length > Length) return false;
            Value = text;
            return true;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
