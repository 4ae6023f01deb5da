/*
 * Turns doubles into display text in either scientific or plain decimal style. The one-argument
 * Format reads the style from Settings.SystemSettings through DoubleStyle and expands digits
 * itself. The other overloads take the style as an argument, map NaN and infinities to fixed
 * markers, and hand decimal output to TextConverter.Format. Both scientific paths shorten the
 * three-digit .NET exponent to its plain signed value.
 */
using System;
using System.Linq;
using SelreFen.Conversion;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 数据显示样式
    /// </summary>
    public enum DoubleDisplayStyle : byte
    {
        /// <summary>
        /// 科学计数法
        /// </summary>
        ScientificNotation = 0,

        /// <summary>
        /// 十进制
        /// </summary>
        Decimal
    }

    public static class DoubleNumConverter
    {
        /// <summary>
        /// 获取或设置双浮点数据显示格式
        /// </summary>
        public static DoubleDisplayStyle DoubleStyle
        {
            // Stored as a byte in the settings. A value that matches neither style makes the
            // one-argument Format fall through to x.ToString().
            get { return (DoubleDisplayStyle)Settings.SystemSettings.DoubleDisplayFormat; }
            set { Settings.SystemSettings.DoubleDisplayFormat = (byte)value; }
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static string Format(double x)
        {
            switch (DoubleStyle)
            {
                case DoubleDisplayStyle.ScientificNotation: //科学计数
                    try
                    {
                        if (x == 0) return "0";
                        // x.ToString("E") gives a six-digit mantissa and a signed exponent of at
                        // least three digits, such as "1.234560E+003". Parsing the exponent gives
                        // "+3", so the result is "1.234560E+3", and "-005" becomes "-5".
                        string strTemp = x.ToString("E");
                        string[] xstr = strTemp.Split(new char[] { 'E' });
                        string exponent = int.Parse(xstr[1]) >= 0 ? "+" + int.Parse(xstr[1]).ToString() : int.Parse(xstr[1]).ToString();
                        return xstr[0] + "E" + exponent;
                    }
                    catch (Exception ex)
                    {
                        // If the split or the parse fails, the unshortened E format is returned.
                        return x.ToString("E");
                    }

                case DoubleDisplayStyle.Decimal: //小数
                    string str;
                    if (x != 0)
                    {
                        var lg = Math.Log10(Math.Abs(x));

                        // Magnitudes from 1e-4 up to, but not including, 1e15 go to x.ToString()
                        // below. Only smaller or larger values are expanded digit by digit to
                        // avoid an exponent.
                        if (lg < -4 || Math.Abs(x) >= 1e15)
                        {
                            string raw = x.ToString();
                            if (lg < 0)
                            {
                                str = string.Empty;
                                str += "0."; //0.000000+数字
                                // Writes one zero for each whole step of |lg| past the first, then
                                // appends the digits of raw without its point or exponent. For
                                // 1.5e-5, lg ≈ -4.82 gives four zeros ("0.0000"), and raw
                                // "1.5E-05" adds "15", giving "0.000015". A minus sign in raw is
                                // moved to the front.
                                for (int i = 1; i < Math.Abs(lg); i++)
                                {
                                    str += '0';
                                }
                                for (int i = 0; i < Math.Min(17, raw.Length); i++)
                                {
                                    var ch = raw[i];
                                    if (ch == '.')
                                        continue;
                                    if (ch == 'E' || ch == 'e')
                                        break;
                                    if (ch == '-')
                                        str = str.Insert(0, "-");
                                    else str += ch;
                                }
                                str = str.TrimEnd('0');
                            }
                            else
                            {
                                str = string.Empty;
                                for (int i = 0; i < Math.Min(16, raw.Length); i++)
                                {
                                    var ch = raw[i];
                                    if (ch == '.')
                                        continue;
                                    if (ch == 'E' || ch == 'e')
                                        break;
                                    if (ch == '-')
                                        str = str.Insert(0, "-");
                                    else str += ch;
                                }
                                int len = str.TrimStart('-').Length;
                                // Pads with zeros until the digit count is floor(lg) + 1. For
                                // 1.5e15, raw "1.5E+15" yields "15" and lg ≈ 15.18, so 15 - 2 + 1
                                // = 14 zeros give 1500000000000000.
                                for (int i = 0; i < (int)lg - len + 1; i++)
                                {
                                    str += '0';
                                }
                            }
                            // Results longer than 21 characters fall back to x.ToString().
                            if (str.Length > 21)
                            {
                                str = x.ToString();
                            }
                        }
                        else
                        {
                            return x.ToString();
                        }
                    }
                    else
                    {
                        // Zero skips the expansion, and x.ToString() gives "0".
                        return x.ToString();
                    }
                    return str;
            }
            return x.ToString();
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="x"></param>
        /// <param name="decimals"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public static string Format(double x, int decimals, DoubleDisplayStyle style)
        {
            return Format(x, decimals, style, false);
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="x"></param>
        /// <param name="decimals"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public static string Format(double x, int decimals, DoubleDisplayStyle style, bool isDecimalsTextFixed)
        {
            // Special values are handled first: NaN becomes a row of dashes, the infinities become
            // "-OL" and "+OL", and zero goes to x.ToString(). Only finite non-zero values reach
            // the style switch.
            if (double.IsNaN(x))
            {
                return "--------";
            }
            if (double.IsNegativeInfinity(x))
            {
                return "-OL";
            }
            if (double.IsPositiveInfinity(x))
            {
                return "+OL";
            }
            if (x == 0)
            {
                return x.ToString();
            }
            switch (style)
            {
                case DoubleDisplayStyle.ScientificNotation: //科学计数
                    try
                    {
                        if (x == 0) return "0";
                        // decimals is not used in scientific style; the mantissa always has the
                        // six digits of the E format.
                        string strTemp = x.ToString("E");
                        string[] xstr = strTemp.Split(new char[] { 'E' });
                        string exponent = int.Parse(xstr[1]) >= 0 ? "+" + int.Parse(xstr[1]).ToString() : int.Parse(xstr[1]).ToString();
                        return xstr[0] + "E" + exponent;
                    }
                    catch (Exception ex)
                    {
                        return x.ToString("E");
                    }

                case DoubleDisplayStyle.Decimal: //小数
                    return TextConverter.Format(x, decimals, isDecimalsTextFixed);
            }
            // A style that matches neither case also gets decimal output from
            // TextConverter.Format.
            return TextConverter.Format(x, decimals, isDecimalsTextFixed);
        }

    }
}
