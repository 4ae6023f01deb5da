/*
 * Holds a version string and its parsed form: a category word and integer components. Setting Text
 * is the one place parsing happens; it resets both parts, then fills them from text like "Kernel
 * V2.5.1". The category-and-token constructor skips parsing and leaves Text empty. The ==, !=, >
 * and < operators compare category and components by value, while Equals keeps object's reference
 * equality and GetHashCode follows Text.
 */
using System;
using System.Text.RegularExpressions;

namespace App.InitialRegistry
{
    public class iVersion
    {
        public iVersion()
        {
            Text = string.Empty;
        }

        public iVersion(string text) 
        {
            Text = text;
        }

        /// <summary>
        /// Category and tokens are taken as given, so Text and ToString stay empty, and the array
        /// is stored by reference and may have any length.
        /// </summary>
        public iVersion(string category, int[] token)
        {
            Category = category;
            _token = token;
        }

        #region Properties
        #region Text
        private string _Text = string.Empty;

        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                // Resetting first means an empty or unmatched text leaves an empty category and a
                // zero-length token array, so Major through Revision return -1.
                _category = "";
                _token = new int[0];
                if (!string.IsNullOrEmpty(value))
                {
                    // The match must begin at the start of the text: group 1 takes the leading
                    // non-space run as category, followed by a V in either case and two to four
                    // dot-separated numbers. For "Kernel V2.5.1 beta" the category is "Kernel" and
                    // the tokens become [2, 5, 1, 0].
                    Match m = Regex.Match(_Text, @"(?<1>^\S*)\s*V(?<2>\d+)\.(?<3>\d+)(\.(?<4>\d+))?(\.(?<5>\d+))?(?<6>.*)?", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
                    if (m.Success)
                    {
                        _category = m.Groups[1].Value;
                        _token = new int[4];
                        // Groups 2 to 5 fill slots 0 to 3. An absent optional group fails
                        // IsInteger and leaves its slot at 0, while a digit run too large for int
                        // makes int.Parse throw out of the setter.
                        for (int i = 2, j = 0; i < 6 && j < 4; i++, j++)
                        {
                            if (IsInteger(m.Groups[i].Value))
                            {
                                _token[j] = int.Parse(m.Groups[i].Value);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Category
        private string _category = string.Empty;

        public string Category
        {
            get { return _category; }
            private set { _category = value; }
        }
        #endregion
        #region Token
        private int[] _token = null;

        public int[] Token
        {
            get { return _token; }
        }
        #endregion

        /// <summary>
        /// Major, Minor, Build and Revision return -1 when the token array is null or too short to
        /// hold their slot.
        /// </summary>
        public int Major
        {
            get { return (_token != null && _token.Length > 0) ? _token[0] : -1; }
        }

        public int Minor
        {
            get { return (_token != null && _token.Length > 1) ? _token[1] : -1; }
        }

        public int Build
        {
            get { return (_token != null && _token.Length > 2) ? _token[2] : -1; }
        }

        public int Revision
        {
            get { return (_token != null && _token.Length > 3) ? _token[3] : -1; }
        }
        #endregion

        public override string ToString()
        {
            return Text;
        }

        public override int GetHashCode()
        {
            return Text.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// This is a shallow copy, so the clone shares the original's token array.
        /// </summary>
        public iVersion Clone()
        {
            return (iVersion)base.MemberwiseClone();
        }

        /// <summary>
        /// Two nulls are equal, and one null is not. Otherwise the operands need the same category,
        /// compared case-sensitively, the same token count and equal tokens, so "A V1.2" equals "A
        /// V1.2.0", since both parse to [1, 2, 0, 0].
        /// </summary>
        public static bool operator ==(iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return object.Equals(v1, v2);
            }
            else
            {
                if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
                {
                    for (int i = 0; i < v1.Token.Length; i++)
                    {
                        if (v1.Token[i] != v2.Token[i])
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns exactly the negation of ==, using the same checks.
        /// </summary>
        public static bool operator !=(iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return !object.Equals(v1, v2);
            }
            else
            {
                if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
                {
                    for (int i = 0; i < v1.Token.Length; i++)
                    {
                        if (v1.Token[i] != v2.Token[i])
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Compares tokens left to right and decides at the first unequal pair, so [1, 2, 0, 0]
        /// &gt; [1, 1, 9, 0]. Null operands, different categories or different token counts give
        /// false, so such pairs are neither greater nor less.
        /// </summary>
        public static bool operator >(iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return false;
            }
            else
            {
                if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
                {
                    for (int i = 0; i < v1.Token.Length; i++)
                    {
                        if (v1.Token[i] > v2.Token[i])
                        {
                            return true;
                        }
                        if (v1.Token[i] != v2.Token[i])
                        {
                            break;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Mirrors &gt;, with the same false result for null or mismatched operands.
        /// </summary>
        public static bool operator <(iVersion v1, iVersion v2)
        {
            if (object.Equals(v1, null) || object.Equals(v2, null))
            {
                return false;
            }
            else
            {
                if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
                {
                    for (int i = 0; i < v1.Token.Length; i++)
                    {
                        if (v1.Token[i] < v2.Token[i])
                        {
                            return true;
                        }
                        if (v1.Token[i] != v2.Token[i])
                        {
                            break;
                        }
                    }
                }
                return false;
            }
        }

        #region Helper
        /// <summary>
        /// True only for a non-empty all-digit string, so the empty value of an absent group
        /// returns false.
        /// </summary>
        private static bool IsInteger(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string pattern = @"^\d*$";
                return Regex.IsMatch(value, pattern);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Parsed from empty text, so it has an empty category, no tokens, and every component is
        /// -1.
        /// </summary>
        public static iVersion Default = new iVersion("");
    }
}
