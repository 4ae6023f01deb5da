/*
 * Wraps a version string made of V followed by four dot-separated numbers, and orders such
 * versions part by part.
 */
using System;
using SelreFen.Conversion;
using System.Text.RegularExpressions;

namespace App.Updater.Ware
{
    public class iVersion : IVersion, IComparable<IVersion>
    {
        /// <summary>
        /// 构造函数： iVersion类的｛公共｝构造函数
        /// </summary>
        public iVersion()
        {

        }

        /// <summary>
        /// 构造函数： iVersion类的｛公共｝构造函数
        /// </summary>
        /// <param name="text">版本号（x.y.z.k）</param>
        public iVersion(string text)
            : this()
        {
            if (text != null)
            {
                // The whole text must match: V, four numbers of 1 to 10 digits, then only
                // characters outside the 0x00-0xFF range. Otherwise Text is not set.
                Regex regex = new Regex(@"^(V)\d{1,10}(\.\d{1,10}){3,3}([^\x00-\xff])*$");
                Match match = regex.Match(text);
                if (match.Success)
                {
                    this.Text = match.Value;
                }
            }
        }

        #region IComparable<IVersion> 成员

        int IComparable<IVersion>.CompareTo(IVersion other)
        {
            string[] parts = this.Text.Replace("V", "").Split('.');
            string[] otherParts = other.Text.Replace("V", "").Split('.');

            for (int i = 0; i < parts.Length && i < otherParts.Length; i++)
            {
                uint part = uint.Parse(Regex.Match(parts[i], @"^[0-9]+").Value);
                uint otherPart = uint.Parse(Regex.Match(otherParts[i], @"^[0-9]+").Value);

                if (part > otherPart) return 1;
                else if (part < otherPart) return -1;
            }

            return 0;
        }

        #endregion
    }
}
