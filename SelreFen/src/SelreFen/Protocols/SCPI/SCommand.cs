using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A command the listener answers: a pattern and its handler.
    ///
    /// Pattern: header, then after a space the parameters.
    /// Header: mnemonics separated by ':'. A mnemonic is taken in its long form or its short form
    /// (the mnemonic without its trailing lower-case letters: MEASure = MEASURE or MEAS), in any
    /// case. [..] is an optional part ("[SOURce:]TEMPerature", "MEASure[:SCALar]"); #(1,2,3) is a
    /// numeric suffix that takes the listed values (-1 listed: any value; left out: 1); a trailing
    /// ? makes it a query.
    /// Parameters: separated by ','; each is &lt;Numeric&gt;, &lt;QuoteStr&gt;, &lt;UnquoStr&gt;
    /// (any other &lt;name&gt; is taken like &lt;UnquoStr&gt;) or a literal (short and long forms as
    /// for mnemonics, "quoted" literals are received quoted), several joined by '|' as choices;
    /// [..] makes the parameters in it optional; those left out are received with empty values.
    /// </summary>
    public class SCommand
    {
        private readonly Regex header;
        private readonly List<int[]> suffixes = new List<int[]>();
        private readonly List<object> parameters;

        public SCommand(string pattern, SCommandHandler handler)
        {
            Pattern = pattern;
            Handler = handler;
            pattern = pattern.Trim();
            int space = pattern.IndexOf(' ');
            string headerPattern = space < 0 ? pattern : pattern.Substring(0, space);
            header = new Regex("^" + CompileHeader(headerPattern) + "$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            int position = 0;
            parameters = space < 0 ? new List<object>() : ParseParameters(pattern.Substring(space + 1), ref position);
        }

        public string Pattern { get; private set; }

        public SCommandHandler Handler { get; private set; }

        /// <summary>
        /// Whether the received header is this command's; suffix gets its numeric suffixes.
        /// </summary>
        public bool MatchHeader(string receivedHeader, out int[] suffix)
        {
            suffix = null;
            Match match = header.Match(receivedHeader);
            if (!match.Success)
                return false;
            suffix = new int[suffixes.Count];
            for (int i = 0; i < suffixes.Count; i++)
            {
                string text = match.Groups[i + 1].Value;
                int value = 1;
                if (text.Length > 0 && !int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                    return false;
                if (Array.IndexOf(suffixes[i], -1) < 0 && Array.IndexOf(suffixes[i], value) < 0)
                    return false;
                suffix[i] = value;
            }
            return true;
        }

        /// <summary>
        /// Matches the received parameter tokens; null when they do not fit. error then tells why:
        /// too few, too many, or a token of the wrong kind.
        /// </summary>
        public ParamInfo[] MatchParameters(List<string> tokens, IList<UnitInfo> units, out Enum error)
        {
            error = null;
            List<ParamInfo> result = new List<ParamInfo>();
            if (Match(parameters, 0, tokens, 0, units, result, end => end == tokens.Count))
                return result.ToArray();
            int min = Count(parameters, false);
            int max = Count(parameters, true);
            if (tokens.Count < min)
                error = CommandError.Missing_parameter;
            else if (tokens.Count > max)
                error = CommandError.ParameterNotAllowed;
            else
                error = ExecutionError.InvalidParameterValue;
            return null;
        }

        #region header

        private string CompileHeader(string pattern)
        {
            StringBuilder regex = new StringBuilder();
            int i = 0;
            while (i < pattern.Length)
            {
                char c = pattern[i];
                if (c == '[')
                {
                    regex.Append("(?:");
                    i++;
                }
                else if (c == ']')
                {
                    regex.Append(")?");
                    i++;
                }
                else if (c == '#' && i + 1 < pattern.Length && pattern[i + 1] == '(')
                {
                    int close = pattern.IndexOf(')', i);
                    string[] values = pattern.Substring(i + 2, close - i - 2).Split(',');
                    suffixes.Add(Array.ConvertAll(values, v => int.Parse(v.Trim(), CultureInfo.InvariantCulture)));
                    regex.Append("([0-9]*)");
                    i = close + 1;
                }
                else if (IsMnemonicChar(c))
                {
                    int start = i;
                    while (i < pattern.Length && IsMnemonicChar(pattern[i]))
                        i++;
                    regex.Append(Forms(pattern.Substring(start, i - start)));
                }
                else
                {
                    regex.Append(Regex.Escape(c.ToString()));
                    i++;
                }
            }
            return regex.ToString();
        }

        private static bool IsMnemonicChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        /// <summary>
        /// The short form: the mnemonic without its trailing lower-case letters.
        /// </summary>
        private static string ShortForm(string mnemonic)
        {
            int end = mnemonic.Length;
            while (end > 0 && char.IsLower(mnemonic[end - 1]))
                end--;
            return end == 0 ? mnemonic : mnemonic.Substring(0, end);
        }

        private static string Forms(string mnemonic)
        {
            return "(?:" + Regex.Escape(mnemonic) + "|" + Regex.Escape(ShortForm(mnemonic)) + ")";
        }

        #endregion

        #region parameters

        /// <summary>
        /// A parameter place: its alternatives (ParameterType for &lt;..&gt;, string for literals).
        /// An optional group is a List&lt;object&gt;.
        /// </summary>
        private static List<object> ParseParameters(string pattern, ref int position)
        {
            List<object> items = new List<object>();
            StringBuilder atom = new StringBuilder();
            bool quoted = false;
            while (position < pattern.Length)
            {
                char c = pattern[position++];
                if (c == '"')
                    quoted = !quoted;
                if (!quoted && (c == '[' || c == ']' || c == ','))
                {
                    AddAtom(items, atom);
                    if (c == '[')
                        items.Add(ParseParameters(pattern, ref position));
                    else if (c == ']')
                        return items;
                    continue;
                }
                atom.Append(c);
            }
            AddAtom(items, atom);
            return items;
        }

        private static void AddAtom(List<object> items, StringBuilder atom)
        {
            string text = atom.ToString().Trim();
            atom.Length = 0;
            if (text.Length == 0)
                return;
            List<object> choices = new List<object>();
            foreach (string choice in text.Split('|'))
            {
                if (choice == "<Numeric>")
                    choices.Add(ParameterType.Decimal);
                else if (choice == "<QuoteStr>")
                    choices.Add(ParameterType.String);
                else if (choice.StartsWith("<") && choice.EndsWith(">"))
                    choices.Add(ParameterType.UnquotedString);
                else
                    choices.Add(choice);
            }
            items.Add(choices.ToArray());
        }

        private static int Count(List<object> items, bool withOptional)
        {
            int count = 0;
            foreach (object item in items)
            {
                if (item is List<object>)
                    count += withOptional ? Count((List<object>)item, true) : 0;
                else
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Matches items[index..] against tokens[token..], then rest from the token after them,
        /// trying an optional group first with and then without its parameters.
        /// </summary>
        private bool Match(List<object> items, int index, List<string> tokens, int token, IList<UnitInfo> units, List<ParamInfo> result, Func<int, bool> rest)
        {
            if (index == items.Count)
                return rest(token);
            List<object> group = items[index] as List<object>;
            int mark = result.Count;
            if (group != null)
            {
                if (Match(group, 0, tokens, token, units, result, end => Match(items, index + 1, tokens, end, units, result, rest)))
                    return true;
                result.RemoveRange(mark, result.Count - mark);
                // A group left out still takes its places, each with an empty value.
                for (int i = Count(group, true); i > 0; i--)
                    result.Add(new ParamInfo(ParameterType.UnquotedString, string.Empty));
                if (Match(items, index + 1, tokens, token, units, result, rest))
                    return true;
                result.RemoveRange(mark, result.Count - mark);
                return false;
            }
            if (token >= tokens.Count)
                return false;
            ParamInfo param = MatchToken((object[])items[index], tokens[token], units);
            if (param == null)
                return false;
            result.Add(param);
            if (Match(items, index + 1, tokens, token + 1, units, result, rest))
                return true;
            result.RemoveRange(mark, result.Count - mark);
            return false;
        }

        private static readonly Regex Number = new Regex(@"^([+-]?(?:[0-9]+(?:\.[0-9]*)?|\.[0-9]+)(?:[eE][+-]?[0-9]+)?)\s*([A-Za-z%]*)$");

        private static ParamInfo MatchToken(object[] choices, string token, IList<UnitInfo> units)
        {
            bool isQuoted = token.Length >= 2 && (token[0] == '"' || token[0] == '\'') && token[token.Length - 1] == token[0];
            foreach (object choice in choices)
            {
                string literal = choice as string;
                if (literal != null)
                {
                    string form = literal.Trim('"');
                    string given = literal.StartsWith("\"") ? (isQuoted ? token.Substring(1, token.Length - 2) : null) : token;
                    if (given != null && (string.Equals(given, form, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(given, ShortForm(form), StringComparison.OrdinalIgnoreCase)))
                        return new ParamInfo(ParameterType.Choice, form);
                }
            }
            foreach (object choice in choices)
            {
                if (!(choice is ParameterType))
                    continue;
                switch ((ParameterType)choice)
                {
                    case ParameterType.String:
                        if (isQuoted)
                            return new ParamInfo(ParameterType.String, token.Substring(1, token.Length - 2));
                        break;
                    case ParameterType.UnquotedString:
                        if (token.Length > 0)
                            return new ParamInfo(ParameterType.UnquotedString, token);
                        break;
                    case ParameterType.Decimal:
                        string value = ReadNumber(token, units);
                        if (value != null)
                            return new ParamInfo(ParameterType.Decimal, value);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// The number in token, converted to its base unit when it has a known unit suffix; null
        /// when token is no number or its suffix no unit.
        /// </summary>
        private static string ReadNumber(string token, IList<UnitInfo> units)
        {
            Match match = Number.Match(token);
            if (!match.Success)
                return null;
            string suffix = match.Groups[2].Value;
            if (suffix.Length == 0)
                return match.Groups[1].Value;
            foreach (UnitInfo unit in units)
            {
                if (string.Equals(unit.Name, suffix, StringComparison.OrdinalIgnoreCase))
                {
                    double value = double.Parse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture) * unit.Factor;
                    return value.ToString("R", CultureInfo.InvariantCulture);
                }
            }
            return null;
        }

        #endregion
    }
}
