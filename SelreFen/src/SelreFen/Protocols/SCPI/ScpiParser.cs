using System.Collections.Generic;
using System.Text;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Text rules of SCPI command lines.
    /// </summary>
    public static class ScpiParser
    {
        /// <summary>
        /// Splits text at separator outside quoted strings; the quotes stay in the parts.
        /// </summary>
        public static string[] SplitString(string text, char separator)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == separator)
                {
                    parts.Add(part.ToString());
                    part.Length = 0;
                    continue;
                }
                part.Append(c);
            }
            parts.Add(part.ToString());
            return parts.ToArray();
        }
    }
}
