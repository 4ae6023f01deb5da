using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Results;
using System.Collections.Generic;
using SelreFen.Application.Core;
using ALVENEX.Documenting.TxFunctions;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// The errors of an instrument joined with its ranges and transfer function, so that the error
    /// of a reading can be worked out.
    /// </summary>
    public class TErrorInfo : IError
    {
        private TErrorDataInfo _errorDataInfo;
        private TRange _inputRange;
        private TRange _outputRange;
        private ErrorModeCalculation _errorModeCalculation;

        public TErrorDataInfo ErrorDataInfo { get { return _errorDataInfo; } set { _errorDataInfo = value; } }
        public TRange InputRange { get { return _inputRange; } }
        public TRange OutputRange { get { return _outputRange; } }

        internal ErrorModeCalculation ErrorModeCalculation
        {
            get { return _errorModeCalculation; }
        }

        /// <summary>
        /// The kind of the first error given; relative to span when there is none.
        /// </summary>
        public ErrorType ResultErrorType
        {
            get { return ErrorDataInfo.Errors.Count > 0 ? ErrorDataInfo.Errors[0].ErrorType : ErrorType.RELATIVETOSPAN; }
        }

        /// <summary>
        /// The largest tolerance any of the errors allows over the range the errors are taken on.
        /// </summary>
        public TValue MaxTolerance
        {
            get
            {
                TValue max = new TValue(0, ErrorModeCalculation.Range.Decimals);
                foreach (TBaseError error in ErrorDataInfo.Errors)
                {
                    TValue tolerance = error.GetMaxTolerance(ErrorModeCalculation.Range);
                    if (tolerance.Value > max.Value)
                        max = tolerance;
                }
                return max;
            }
        }

        /// <summary>
        /// The unit the errors are shown in (the unit of the range the error mode computes in).
        /// </summary>
        public string ResultErrorUnitText
        {
            get { return ErrorModeCalculation.AbsoluteUnitText; }
        }

        public string AbsoluteErrorUnitText
        {
            get { return ErrorModeCalculation.AbsoluteUnitText; }
        }

        public TErrorInfo(TErrorDataInfo errorDataInfo, TRange inputRange, TRange outputRange, TXferFuncion xferFunction)
        {
            _errorDataInfo = errorDataInfo;
            _inputRange = inputRange;
            _outputRange = outputRange;
            _errorModeCalculation = new ErrorModeCalculation(errorDataInfo.Mode, inputRange, outputRange, xferFunction);
        }

        /// <summary>
        /// The worst result of the errors for this reading.
        /// </summary>
        public ErrorResult CalculateError(TValue setValue, TValue input, TValue output)
        {
            ErrorResult result = ErrorResult.Empty;
            foreach (TBaseError error in ErrorDataInfo.Errors)
            {
                ErrorResult item = error.CalculateResult(this, input, output);
                if (result < item)
                    result = item;
            }
            return result;
        }

        public MultiErrorResults CalculateErrors(TProcessResultPointList resultPointList)
        {
            MultiErrorResults results = new MultiErrorResults();
            if (resultPointList == null)
                return results;
            results.MaxError = TErrorHelper.CalcMaxError(this, resultPointList);
            results.MaxHysteresis = TErrorHelper.CalcMaxHysteresis(this, resultPointList, MaxTolerance);
            results.RepeatabilityError = TErrorHelper.CalcRepeatbilityError(this, resultPointList, MaxTolerance);
            return results;
        }

        /// <summary>
        /// A switch's errors from its actions (one open and one close a repeat, keyed by the switch status): the setpoint
        /// error is the action farthest from the setpoint against the tolerance, the deadband the largest distance
        /// between a repeat's open and close, the repeatability the spread of the same action over the repeats.
        /// </summary>
        public SwitchErrorResults CalculateContactErrors(List<Dictionary<int, TContactResultPoint>> contactResults)
        {
            SwitchErrorResults results = new SwitchErrorResults();
            if (contactResults == null)
                return results;
            double deadband = double.NaN, repeatability = double.NaN;
            int decimals = 0;
            Dictionary<int, List<double>> actions = new Dictionary<int, List<double>>();
            foreach (Dictionary<int, TContactResultPoint> repeat in contactResults)
            {
                foreach (KeyValuePair<int, TContactResultPoint> kv in repeat)
                {
                    TValue action = kv.Value.ActionValue;
                    if (double.IsNaN(action.Value))
                        continue;
                    decimals = action.Decimals;
                    TValue setpoint = new TValue(kv.Value.SetValue.Value, action.Decimals);
                    ErrorResult error = CalculateError(setpoint, setpoint, action);
                    if (results.SetpointError < error)
                        results.SetpointError = error;
                    if (!actions.ContainsKey(kv.Key))
                        actions[kv.Key] = new List<double>();
                    actions[kv.Key].Add(action.Value);
                }
                if (repeat.Count == 2)
                {
                    List<TContactResultPoint> pair = new List<TContactResultPoint>(repeat.Values);
                    double band = System.Math.Abs(pair[0].ActionValue.Value - pair[1].ActionValue.Value);
                    if (!double.IsNaN(band) && !(band <= deadband))
                        deadband = band;
                }
            }
            foreach (List<double> values in actions.Values)
            {
                if (values.Count < 2)
                    continue;
                values.Sort();
                double spread = values[values.Count - 1] - values[0];
                if (!(spread <= repeatability))
                    repeatability = spread;
            }
            string unit = ResultErrorUnitText;
            if (!double.IsNaN(deadband))
                results.Deadband = new ErrorResult(ResultErrorType, new TValue(deadband, decimals), unit, 0, TValue.Undefined);
            if (!double.IsNaN(repeatability))
                results.RepeatabilityError = new ErrorResult(ResultErrorType, new TValue(repeatability, decimals), unit, 0, TValue.Undefined);
            return results;
        }

        public SwitchErrorResults CalculateSwitchErrors(List<Dictionary<int, TContactResultPoint>> contactResults, SwitchType switchType)
        {
            return CalculateContactErrors(contactResults);
        }
    }
}
