/*
 * Parses one language's name=value lines into a lookup. The name is the trimmed text before the
 * first equals sign, and the value is the trimmed rest with its escapes decoded. Lines whose first
 * non-blank character is #, lines without an equals sign and lines starting with it are skipped. A
 * later line with the same name replaces an earlier one.
 */
using System.Collections.Generic;
using System.Text;

namespace SelreFen.Resources.Strings
{
    /// <summary>
    /// The strings of one language, read from its language file (format: see StringResourceManager).
    /// </summary>
    public class StringResource
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public StringResource(string langName, string[] lines)
        {
            LangName = langName;
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                if (eq <= 0 || line.TrimStart().StartsWith("#"))
                    continue;
                strings[line.Substring(0, eq).Trim()] = Unescape(line.Substring(eq + 1).Trim());
            }
        }

        public string LangName { get; private set; }

        public bool TryGetString(string name, out string value)
        {
            return strings.TryGetValue(name, out value);
        }

        /// <summary>
        /// Only \n, \r, \t and \\ are decoded. Any other pair, such as \x, stays as both
        /// characters, and a lone trailing backslash is kept. Text with no backslash is returned as
        /// is, without building a new string.
        /// </summary>
        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
                return text;
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char n = text[++i];
                    switch (n)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case '\\': sb.Append('\\'); break;
                        default: sb.Append(c).Append(n); break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
