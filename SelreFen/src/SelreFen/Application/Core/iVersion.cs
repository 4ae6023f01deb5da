/*
 * Parses a version string (a leading non-space category, optional spaces, then V and two to four
 * numbers joined by dots or underscores) into a category and a four-slot integer token. Assigning
 * Text re-parses it and replaces both. The operators compare by category and token. Equals, by
 * contrast, stays reference equality, and GetHashCode hashes Text.
 */
using System;

using SelreFen.Conversion;
using System.Text.RegularExpressions;

namespace SelreFen.Application.Core
{
    public class iVersion
    {
        /// <summary>
        /// "XXX V00.00" parses to category "XXX" and token [0, 0, 0, 0].
        /// </summary>
        public static iVersion Default = new iVersion("XXX V00.00");

        private string _Text = string.Empty;
        private string _category = string.Empty;
        private int[] _token = null;

        /// <summary>
        /// An empty text gives category "" and an empty token, so Major through Revision all return
        /// -1.
        /// </summary>
        public iVersion() {
            this.Text = string.Empty;
        }

        public iVersion(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Text stays empty here, so ToString gives "N/A" and GetHashCode hashes the empty string.
        /// The array passed in is stored as is, not copied.
        /// </summary>
        public iVersion(string category,int[] token)
        {
            Category = category;
            _token = token;
        }

        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                // Each assignment first clears the category to "" and the token to an empty array,
                // so a string that does not match leaves no earlier parse behind.
                _Text = value;
                _category = "";
                _token = new int[0];

                if (string.IsNullOrEmpty(value))
                {
                }
                else
                {
                    // ^ pins the category to the start of the string, and the V match ignores
                    // case. Example: "FW V1.2_3" gives category "FW" and token [1, 2, 3, 0].
                    // "V1.2" backtracks the category to "" and gives token [1, 2, 0, 0].
                    string regexPattern = "(?<1>^\\S*)\\s*V(?<2>\\d+)\\.(?<3>\\d+)([._](?<4>\\d+))?([._](?<5>\\d+))?";
                    Match match = Regex.Match(_Text, regexPattern, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
                    if (match.Success)
                    {
                        _category = match.Groups[1].Value;
                        _token = new int[4];
                        for (int i = 0; i < _token.Length; i++)
                        {
                            // With ExplicitCapture only group 0 and the five named groups exist,
                            // so Count - 2 is 4 and every slot is tried. An absent optional part
                            // has an empty value, fails the integer test and leaves its slot at 0.
                            if (i < match.Groups.Count - 2 && TextConverter.IsInteger(match.Groups[i + 2].Value))
                            {
                                _token[i] = int.Parse(match.Groups[i + 2].Value);
                            }
                        }
                    }
                }

            }
        }

        public string Category
        {
            get
            {
                return _category;
            }
            private set
            {
                _category = value;
            }
        }

        public int[] Token
        {
            get { return _token; }
        }


        /// <summary>
        /// Returns -1 when the token is null or too short. After a successful parse the token
        /// always has four slots, so Major through Revision never return -1 then.
        /// </summary>
        public int Major
        {
            get
            {
                if (_token != null && _token.Length > 0)
                {
                    return _token[0];
                }
                else
                    return -1;
            }
        }
        public int Minor
        {
            get
            {
                if (_token != null && _token.Length > 1)
                {
                    return _token[1];
                }
                else
                    return -1;
            }
        }
        public int Build
        {
            get
            {
                if (_token != null && _token.Length > 2)
                {
                    return _token[2];
                }
                else
                    return -1;
            }
        }
        public int Revision
        {
            get
            {
                if (_token != null && _token.Length > 3)
                {
                    return _token[3];
                }
                else
                    return -1;
            }
        }

        public override string ToString()
        {
            // An empty or null Text shows as "N/A" instead of an empty string.
            return string.IsNullOrEmpty(_Text) ? "N/A" : Text;
        }




        public override int GetHashCode()
        {
            return Text.GetHashCode();
        }

        /// <summary>
        /// Falls back to reference equality, so two instances that == reports equal can still
        /// differ under Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public iVersion Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same token array as the
            // original.
            return (iVersion)MemberwiseClone();
        }


        /// <summary>
        /// If either side is null the result comes from object.Equals, so two nulls compare equal.
        /// Otherwise both category and token length must match, and then every slot. "FW V1.2"
        /// equals "FW V1.2.0" because both tokens are [1, 2, 0, 0].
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
        /// Mirror of ==: true when exactly one side is null, when the categories or token lengths
        /// differ, or when any slot differs.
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
        /// Compares slots left to right and stops at the first difference. "FW V1.10" &gt; "FW
        /// V1.9" holds because slot 1 gives 10 over 9. A null side, a different category or token
        /// length, or equal versions all give false.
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
                        else if(v1.Token[i] < v2.Token[i])
                        {
                            break;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Mirror of &gt;: a null side, a category or length mismatch, or equal versions give
        /// false, so two such versions are neither less nor greater.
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
                        else if (v1.Token[i] > v2.Token[i])
                        {
                            break;
                        }
                    }
                }

                return false;
            }
        }


    }
}
