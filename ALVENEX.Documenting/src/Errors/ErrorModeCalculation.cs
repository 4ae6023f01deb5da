/*
 * Works out the absolute error of one measurement, on either the input side or the output side as
 * chosen by ErrorMode. The constructor fixes the mode, the transfer function and the range of the
 * chosen side. GetAbsErrorValues and GetIdealvalueForSetValue then use the transfer function to
 * turn the other side's value into a nominal one.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Formulae;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    internal class ErrorModeCalculation
    {
        #region Fields
        /// <summary>
        /// 根据模式决定使用的量程信息
        /// </summary>
        private TRange _Range;
        /// <summary>
        /// 传输关系式
        /// </summary>
        private TxFunctions.TXferFuncion _xferFunction;
        /// <summary>
        /// 计算误差所用的模式
        /// </summary>
        private ErrorMode _Mode;
        #endregion

        #region Propertyies
        public TRange Range
        {
            get { return _Range; }
            private set { _Range = value; }
        }
        /// <summary>
        /// 计算误差相应的单位串
        /// </summary>
        public string AbsoluteUnitText
        {
            get
            {
                if (Range != null)
                    return Range.UnitText;
                else return string.Empty;
            }
        }

        public TxFunctions.TXferFuncion XferFunction
        {
            get { return _xferFunction; }
            private set { _xferFunction = value; }
        }

        public ErrorMode Mode
        {
            get { return _Mode; }
            private set { _Mode = value; }
        }
        #endregion

        public ErrorModeCalculation(ErrorMode mode, TRange inputRange, TRange outputRange, TxFunctions.TXferFuncion xfer)
        {
            // Input mode keeps the input range and any other mode the output range.
            // AbsoluteUnitText and the decimals of the ideal set value come from this choice.
            Range = mode == ErrorMode.Input ? inputRange : outputRange;
            Mode = mode;
            XferFunction = xfer;
        }
        /// <summary>
        /// 获取绝对误差值
        /// </summary>
        /// <param name="input">实际的输入值</param>
        /// <param name="output">实际的输出值</param>
        /// <returns>绝对误差值,第二项为相应的实际值的显示值</returns>
        public TValue[] GetAbsErrorValues(TValue input, TValue output)
        {
            if (Mode == ErrorMode.Input)
            {
                // Input mode: error = nominal input derived from the measured output, minus the
                // actual input. If GetNominalInput returns 5 and the input is 4.9, the error is
                // 0.1 and the second entry is 4.9.
                double nominalInput = XferFunction.GetNominalInput((double)output);
                return new TValue[2] { new TValue(nominalInput - (double)input, input.Decimals), new TValue((double)input, input.Decimals) };
            }
            else
            {
                // Output mode: error = actual output minus the nominal output for the input. For
                // example, nominal 10 and actual 10.2 give 0.2, with 10 as the second entry.
                double nominalOutput = XferFunction.GetNominalOutput((double)input);
                return new TValue[2] { new TValue((double)output - nominalOutput, output.Decimals), new TValue(nominalOutput, output.Decimals) };
            }
        }
        /// <summary>
        ///  将设定点值转换为理想值
        /// </summary>
        /// <param name="setValue"></param>
        /// <returns></returns>
        public TValue GetIdealvalueForSetValue(TValue setValue)
        {
            // In input mode the set value is returned as the same object. Otherwise it is mapped
            // through the transfer function and given the output range's decimals.
            if (Mode == ErrorMode.Input)
                return setValue;
            else
                return new TValue(XferFunction.GetNominalOutput((double)setValue), Range.Decimals);
        }

    }
}
