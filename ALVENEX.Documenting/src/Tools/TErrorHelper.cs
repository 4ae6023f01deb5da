/*
 * Static helpers that turn recorded process points into error figures for a verification result.
 * The relative-error helpers divide an absolute error by the range span or by a reading and return
 * NaN when the divisor is zero. The maximum, hysteresis and repeatability calculators walk a
 * TProcessResultPointList repeat by repeat and keep the worst item found, starting from
 * ErrorResult.Empty. Hysteresis and repeatability first correct each output for the gap between
 * set and measured input, using the ratio of output span to input span. A parser turns textual
 * error specifications into reading, span or absolute error objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Tools
{
    /// <summary>
    ///     误差计算辅助类
    /// </summary>
    public class TErrorHelper
    {
        /// <summary>
        ///     计算相对全量程误差
        /// </summary>
        /// <param name="absError">绝对误差</param>
        /// <param name="range">满量程</param>
        /// <returns>相对误差</returns>
        public static double RelativeToSpan(double absError, TRange range)
        {
            // Math.Abs lets a negative span through, while a zero or NaN span falls to the NaN
            // return. The result is a fraction, not a percent: absError 0.02 over span 16 gives
            // 0.00125.
            if (Math.Abs(range.Span) > 0)
            {
                return absError/range.Span;
            }

            return double.NaN;
        }

        /// <summary>
        ///     计算相对于显示值的误差
        /// </summary>
        /// <param name="absError">绝对误差</param>
        /// <param name="reading">显示值</param>
        /// <returns>相对误差</returns>
        public static double RelativeToReading(double absError, double reading)
        {
            // A zero error returns 0 before the reading is checked, so an error of 0 at reading 0
            // gives 0 rather than NaN.
            if (absError == 0) // 绝对误差为0,结果为0,不用计算相对误差
            {
                return absError;
            }
            if (reading != 0)
            {
                // Dividing by the reading's magnitude keeps the sign of the error; for example,
                // -0.1 at reading -4 gives -0.025.
                return absError/Math.Abs(reading);
            }
            return double.NaN;
        }

        /// <summary>
        ///     计算绝对误差
        /// </summary>
        /// <param name="idealValue">理论值</param>
        /// <param name="realValue">实际检测值</param>
        /// <returns>绝对误差</returns>
        public static TValue GetAbsoluteError(double idealValue, TValue realValue)
        {
            // The difference is measured minus ideal, so a reading above the ideal value gives a
            // positive error, and the result keeps the reading's decimal places.
            return new TValue(realValue - idealValue, realValue.Decimals);
        }

        internal static TValue GetValuePercent(TValue input, TValue output,
            TRange inputRange, TRange outputRange, ErrorMode calmode)
        {
            // In Output mode the percent comes from the output's position within the output range,
            // and in any other mode from the input's position within the input range, with 2
            // decimals. For example, output 12 on a range with Lrv 4 and span 16 gives 50.00.
            if (calmode == ErrorMode.Output)
                return new TValue((output - outputRange.Lrv)*100/outputRange.Span, 2);
            return new TValue((input - inputRange.Lrv)*100/inputRange.Span, 2);
        }

        internal static ErrorResult CalcMaxError(TErrorInfo errorInfo, TProcessResultPointList results)
        {
            // 1. 查找出最大的绝对误差值
            ErrorResult error = ErrorResult.Empty;
            // Every point of every repeat is scored by CalculateError, and only an item that
            // compares greater under ErrorResult's < operator replaces the current worst. Ties
            // therefore keep the earlier point, and a list with no points returns Empty.
            int repeats = results.Count;
            for (int num = 0; num < repeats; num++)
            {
                List<TProcessResultPoint> resultPoints = results[num];
                foreach (TProcessResultPoint resultPoint in resultPoints)
                {
                    ErrorResult errItem = errorInfo.CalculateError(resultPoint.SetValue, resultPoint.InputValue, resultPoint.OutputValue);
                    if (error < errItem)
                    {
                        error = errItem;
                    }
                }
            }

            return error;
        }

        /// <summary>
        ///     计算最大回撤误差
        /// </summary>
        /// <param name="terror">误差计算信息</param>
        /// <param name="results">结果记录点</param>
        /// <param name="tolerance">公差有效数位信息</param>
        /// <returns>最大回撤误差(未根据输出误差和输入误差判断误差，需要使用显示值判断)</returns>
        public static ErrorResult CalcMaxHysteresis(TErrorInfo terror, TProcessResultPointList results, TValue tolerance)
        {
            // 1. 查找出最大的绝对误差值
            ErrorResult error = ErrorResult.Empty;
            // Output span over input span converts an input deviation into output units; for
            // example, input 0-100 and output 4-20 give 0.16. A zero input span makes this
            // infinite or NaN.
            double scale = terror.OutputRange.Span/terror.InputRange.Span; // 输出和输入的比例系数
            int repeats = results.Count;
            for (int num = 0; num < repeats; num++)
            {
                // Each repeat is split into up-stroke and down-stroke points keyed by an int. Only
                // keys present in both directions form a pair, and a repeat missing either
                // direction is skipped.
                Dictionary<int, TProcessResultPoint> dictUp = results.ToDictionary(num, ProcessDirection.UP);
                Dictionary<int, TProcessResultPoint> dictDw = results.ToDictionary(num, ProcessDirection.DOWN);
                if (dictUp != null && dictDw != null && dictUp.Count > 0 && dictDw.Count > 0)
                {
                    foreach (var kvUp in dictUp)
                    {
                        if (!dictDw.ContainsKey(kvUp.Key)) continue;
                        TProcessResultPoint upPoint = kvUp.Value;
                        TProcessResultPoint dwPoint = dictDw[kvUp.Key];

                        // 计算同一个输入值的输出值差异
                        // 计算输出值
                        double idealValueOfUp = upPoint.OutputValue + scale*(upPoint.SetValue - upPoint.InputValue);
                        double idealValueOfDw = dwPoint.OutputValue + scale*(dwPoint.SetValue - dwPoint.InputValue);
                        // Both outputs are first shifted to what they would read at the exact set
                        // value: set 50, input 50.5 and output 12.1 with scale 0.16 give 12.02.
                        // The hysteresis is then down minus up, so it keeps its sign.
                        double diff = idealValueOfDw - idealValueOfUp;
                        double errorDeviation = ErrorEvaluation.GetErrorDeviation(-(float) tolerance,
                            (float) tolerance, diff);
                        // The first pair always replaces Empty. After that, a pair wins only with
                        // a strictly larger deviation as returned by GetErrorDeviation against the
                        // ±tolerance band, not with a larger raw difference.
                        if (ErrorResult.IsNullOrEmpty(error) || error.ErrorDeviation < errorDeviation)
                        {
                            error = new IndicationErrorResult(terror.ResultErrorType,
                                new TValue(diff, tolerance.Decimals), terror.ErrorModeCalculation.AbsoluteUnitText,
                                errorDeviation, tolerance, terror.ErrorModeCalculation.GetIdealvalueForSetValue(upPoint.SetValue),
                                terror.ErrorModeCalculation.Range);
                        }
                    }
                }
            }

            return error;
        }

        /// <summary>
        ///     重复性误差
        /// </summary>
        /// <param name="terror">误差计算信息</param>
        /// <param name="results">结果记录点</param>
        /// <param name="tolerance">公差有效数位信息</param>
        public static ErrorResult CalcRepeatbilityError(TErrorInfo terror, TProcessResultPointList results,
            TValue tolerance)
        {
            ErrorResult error = ErrorResult.Empty;
            if (terror == null || results == null)
                return error;
            double errorValue = double.NaN;
            TValue setValue = TValue.Undefined;

            double scale = terror.OutputRange.Span/terror.InputRange.Span; // 输出和输入的比例系数
            var upPoints =
                new Dictionary<int, List<TProcessResultPoint>>();
            var downPoints =
                new Dictionary<int, List<TProcessResultPoint>>();
            // Only RealRepeats repeats are read here, whereas the hysteresis and maximum
            // calculators loop over Count.
            int realRepeats = results.RealRepeats;
            for (int i = 0; i < realRepeats; i++)
            {
                List<TProcessResultPoint> items;
                List<TProcessResultPoint> pointsOfUp = results[i, ProcessDirection.UP];
                foreach (TProcessResultPoint processResultPoint in pointsOfUp)
                {
                    TProcessResultPoint ppoint = processResultPoint;
                    // Points are pooled across repeats by ProcessIndex, separately for up and down
                    // strokes, so each list holds one test point's readings from different
                    // repeats.
                    if (upPoints.ContainsKey(ppoint.ProcessIndex))
                    {
                        items = upPoints[ppoint.ProcessIndex];
                        items.Add(ppoint);
                    }
                    else
                    {
                        items = new List<TProcessResultPoint>(3);
                        items.Add(ppoint);
                        upPoints[ppoint.ProcessIndex] = items;
                    }
                }
                List<TProcessResultPoint> pointsOfDown = results[i, ProcessDirection.DOWN];
                foreach (TProcessResultPoint processResultPoint in pointsOfDown)
                {
                    TProcessResultPoint ppoint = processResultPoint;
                    if (downPoints.ContainsKey(ppoint.ProcessIndex))
                    {
                        items = downPoints[ppoint.ProcessIndex];
                        items.Add(ppoint);
                    }
                    else
                    {
                        items = new List<TProcessResultPoint>(3);
                        items.Add(ppoint);
                        downPoints[ppoint.ProcessIndex] = items;
                    }
                }
            }

            // 1. 查找出最大的绝对误差值
            if (upPoints.Count > 0)
            {
                foreach (var kvp in upPoints)
                {
                    // A group needs at least two readings to have a spread. If no group in either
                    // direction qualifies, errorValue stays NaN and Empty is returned.
                    if (kvp.Value.Count > 1)
                    {
                        double diff = GetMaxDifference(kvp.Value, scale);
                        // The widest spread wins. Because the comparison is strict and up groups
                        // are scanned first, a tie keeps the earlier group, and the reported set
                        // value is that of the winning group's first point.
                        if (double.IsNaN(errorValue) || errorValue < diff)
                        {
                            errorValue = diff;
                            setValue = kvp.Value[0].SetValue;
                        }
                    }
                }
            }
            if (downPoints.Count > 0)
            {
                foreach (var kvp in downPoints)
                {
                    if (kvp.Value.Count > 1)
                    {
                        double diff = GetMaxDifference(kvp.Value, scale);
                        if (double.IsNaN(errorValue) || errorValue < diff)
                        {
                            errorValue = diff;
                            setValue = kvp.Value[0].SetValue;
                        }
                    }
                }
            }
            if (!double.IsNaN(errorValue))
            {
                // 根据公差范围有效显示位数进行修约
                double errorDeviation = ErrorEvaluation.GetErrorDeviation(-(float)tolerance,
                            (float)tolerance, errorValue);
                // The spread from GetMaxDifference is never negative here; it is stored with the
                // tolerance's decimal places and the ideal value for the winning set value.
                error = new IndicationErrorResult(terror.ResultErrorType,
                    new TValue(errorValue, tolerance.Decimals), terror.ErrorModeCalculation.AbsoluteUnitText,
                    errorDeviation, tolerance, terror.ErrorModeCalculation.GetIdealvalueForSetValue(setValue),
                    terror.ErrorModeCalculation.Range);
            }

            return error;
        }

        private static double GetMaxDifference(List<TProcessResultPoint> list, double slope)
        {
            // Each reading is corrected to the set value the same way as in the hysteresis check,
            // and the result is max minus min: corrected outputs 12.02, 12.05 and 12.01 give 0.04.
            // A null list returns 0, while an empty one returns NaN because max and min stay NaN.
            double error = 0;
            double max = double.NaN;
            double min = double.NaN;
            double ppVal;
            if (list != null)
            {
                // 计算输出预期值，并对对应预期值求差值
                foreach (TProcessResultPoint processResultPoint in list)
                {
                    // 计算输出值
                    ppVal = processResultPoint.OutputValue + slope*(processResultPoint.SetValue - processResultPoint.InputValue);
                    if (double.IsNaN(max) || max < ppVal) max = ppVal;
                    if (double.IsNaN(min) || min > ppVal) min = ppVal;
                }
                error = Math.Abs(max - min);
            }
            return error;
        }

        private static void CalcZeroAndSpanError(TResultPoint zeroCloserPoint, TResultPoint spanCloserPoint,
            TErrorInfo terror, out double zeroError, out double spanError)
        {
            zeroError = 0;
            spanError = 0;
        }

        /// <summary>
        ///     解析误差字符串转换为误差对象
        /// </summary>
        /// <param name="errorStrs">待解析的误差数组字符串数组</param>
        /// <returns>误差对象列表</returns>
        public static List<TBaseError> ConvertErrorStrToBaseError(string[] errorStrs)
        {
            // Each string is split on single spaces, with the second token read as the error
            // expression and the third as its unit. A string with fewer than three tokens throws
            // IndexOutOfRangeException, which nothing here catches.
            List<TBaseError> results = new List<TBaseError>();
            for (int i = 0; i < errorStrs.Length; i++)
            {
                TBaseError baseError = null;
                string errorType = errorStrs[i].Split(' ')[1];
                string unit = errorStrs[i].Split(' ')[2];
                // A token containing |t| is a reading error, and its surrounding parentheses are
                // trimmed. With a '+', the part before the first '+' is the offset and the part
                // between it and '*' is the coefficient, so (0.1+5*|t|%) gives offset 0.1 and
                // error 5.
                if (errorType.Contains("|t|")) // 读数误差
                {
                    double offset = 0;
                    double error = 0;
                    errorType = errorType.TrimStart('(');
                    errorType = errorType.TrimEnd(')');
                    if (errorType.Contains("+"))// +0+5*|t|% reading
                    {
                        // A parse failure is swallowed, leaving any value not yet parsed at 0;
                        // double.Parse follows the current culture's decimal separator.
                        try
                        {
                            offset = double.Parse(errorType.Split('+')[0]);
                            error = double.Parse((errorType.Split('+')[1]).Split('*')[0]);
                        }
                        catch
                        {

                        }
                    }
                    else// ±5*|t|% reading
                    {
                        try
                        {
                            error = double.Parse((errorType.Split('*')[0]));
                        }
                        catch
                        {

                        }
                    }
                    baseError = new TReadingError(error, offset, unit);
                }
                else if (errorType.Contains("FS")) // 满量程误差
                {
                    // FS marks a full-span error taken from the text before the first '%', so
                    // 0.5%FS gives 0.5, and an unparsable number becomes 0.
                    double error = 0;
                    try
                    {
                        error = double.Parse(errorType.Split('%')[0]);
                    }
                    catch
                    {

                    }
                        
                    baseError = new TSpanError(error, unit);
                }
                else // 绝对误差
                {
                    // Anything else is read as a bare number giving an absolute error in the given
                    // unit; text that fails to parse becomes an error of 0 rather than being
                    // rejected.
                    double error = 0;
                    try
                    {
                        error = double.Parse(errorType);
                    }
                    catch
                    {

                    }
                    baseError = new TAbsoluteError(error, unit);
                }
                // One error object is added per input string, so the result has the same count and
                // order as errorStrs.
                results.Add(baseError);
            }
            return results;
        }
    }
}
