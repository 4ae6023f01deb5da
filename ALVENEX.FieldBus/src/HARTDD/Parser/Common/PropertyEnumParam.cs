using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A one-byte variable of named bits (flags, status): its text lists the names of the bits set.</summary>
    public class PropertyEnumParam : EnumParam
    {
        public PropertyEnumParam(string name, string label, Dictionary<byte, string> bitNames)
            : base(name, label, bitNames)
        {
        }

        public override string ToString()
        {
            if (Value == null) return null;
            byte v = (byte)Value;
            List<string> set = new List<string>();
            foreach (KeyValuePair<byte, string> pair in Names)
            {
                if ((v & pair.Key) != 0) set.Add(pair.Value);
            }
            return set.Count == 0 ? "0" : string.Join(",", set.ToArray());
        }
    }
}
