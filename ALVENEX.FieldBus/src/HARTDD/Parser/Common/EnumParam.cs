using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>A one-byte variable whose values have names (unit codes, transfer functions, alarm selections ...).</summary>
    public class EnumParam : PropertyParam
    {
        private readonly Dictionary<byte, string> names;

        public EnumParam(string name, string label, Dictionary<byte, string> names)
            : base(name, label, 1)
        {
            this.names = names ?? new Dictionary<byte, string>();
        }

        public Dictionary<byte, string> Names
        {
            get { return names; }
        }

        /// <summary>Takes a value or the name of one.</summary>
        protected override bool AssignValue(object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (KeyValuePair<byte, string> pair in names)
                {
                    if (string.Equals(pair.Value, text, System.StringComparison.OrdinalIgnoreCase))
                    {
                        Value = pair.Key;
                        return true;
                    }
                }
            }
            return base.AssignValue(value);
        }

        /// <summary>The name of the value, or its number when it has none.</summary>
        public override string ToString()
        {
            if (Value == null) return null;
            string text;
            return names.TryGetValue((byte)Value, out text) ? text : Value.ToString();
        }
    }
}
