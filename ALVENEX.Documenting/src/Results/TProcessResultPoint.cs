/*
 * Keeps the outcome of one process test point: its input and output values, and optionally the
 * per-reading values behind them. The instance is built either from a running point plus measured
 * values, or from a serialized DIProcessResultPoint. RecordProcessValuesForMultiReadings writes
 * each reading into the per-reading lists. When there is more than one reading, it recomputes
 * InputValue and OutputValue as averages of the legal entries. Implicit operators convert to and
 * from the serialized form, and a point may carry one nested SecondlyResultPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Serialization.DIResults;

using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// 过程结果点
    /// </summary>
    public class TProcessResultPoint : TResultPoint
    {
        /// <summary>
        /// Comes from the running point or the serialized point. It sets how many slots the
        /// constructor pre-fills and bounds the readingIndex accepted when recording and
        /// formatting.
        /// </summary>
        private int _ReadingCount;
        public int ReadingCount
        {
            get { return _ReadingCount; }
            set { _ReadingCount = value; }
        }

        private TValue _InputValue = TValue.Undefined;
        public TValue InputValue
        {
            get { return _InputValue; }
            set { _InputValue = value; }
        }

        private TValue _OutputValue = TValue.Undefined;
        public TValue OutputValue
        {
            get { return _OutputValue; }
            set { _OutputValue = value; }
        }

        /// <summary>
        /// The 6 is only the initial capacity, so the list starts with zero entries.
        /// </summary>
        public List<TValue> _InputProcessValues = new List<TValue>(6);
        public List<TValue> InputProcessValues
        {
            get { return _InputProcessValues; }
            set { _InputProcessValues = value; }
        }
        public List<TValue> _OutputProcessValues = new List<TValue>(6);
        public List<TValue> OutputProcessValues
        {
            get { return _OutputProcessValues; }
            set { _OutputProcessValues = value; }
        }
        /// <summary>
        /// Returns Undefined when no per-reading output exists, rather than throwing on an empty
        /// list.
        /// </summary>
        public TValue FirstOutputProcessValue
        {
            get
            {
                if (OutputProcessValues.Count > 0) return OutputProcessValues[0];
                return TValue.Undefined;
            }
        }

        private List<TValue> _SecondOutputProcessValues = new List<TValue>(6);
        public List<TValue> SecondOutputProcessValues
        {
            get { return _SecondOutputProcessValues; }
            set { _SecondOutputProcessValues = value; }
        }

        private List<TValue> _ThirdOutputProcessValues = new List<TValue>(6);
        public List<TValue> ThirdOutputProcessValues
        {
            get { return _ThirdOutputProcessValues; }
            set { _ThirdOutputProcessValues = value; }
        }

        /// <summary>
        /// Looks only at the input value. An output-only gap is reported by IsOutputEmpty instead.
        /// </summary>
        protected override bool IsEmpty
        {
            get { return InputValue == TValue.Undefined || InputValue.IsNaN; }
        }

        public bool IsOutputEmpty
        {
            get { return OutputValue == TValue.Undefined || OutputValue.IsNaN; }
        }

        /// <summary>
        /// outputValues must hold at least one element, because index 0 is read unconditionally.
        /// Extra outputs beyond the third are ignored.
        /// </summary>
        public TProcessResultPoint(TProcessRunningPoint runningPoint,
            TValue inputValue, params TValue[] outputValues)
            : base(runningPoint)
        {
            this.ReadingCount = runningPoint.ReadingCount;
            this.InputValue = inputValue;
            this.OutputValue = outputValues[0];
            int outputLength = outputValues.Length;
            // For ReadingCount 3 with two outputs, the lists become Input [in,U,U], Output
            // [o0,U,U] and Second [o1,U,U], where U is Undefined, and Third stays empty. With a
            // single output, both Second and Third stay empty.
            if (ReadingCount > 0)
            {
                for (int i = 0; i < ReadingCount; i++)
                {
                    this.InputProcessValues.Add(TValue.Undefined);
                    this.OutputProcessValues.Add(TValue.Undefined);
                    if (outputLength == 2) this.SecondOutputProcessValues.Add(TValue.Undefined);
                    else if (outputLength >= 3)
                    {
                        this.SecondOutputProcessValues.Add(TValue.Undefined);
                        this.ThirdOutputProcessValues.Add(TValue.Undefined);
                    }
                }

                this.InputProcessValues[0] = this.InputValue;
                this.OutputProcessValues[0] = this.OutputValue;
                if (outputLength == 2) this.SecondOutputProcessValues[0] = outputValues[1];
                else if (outputLength >= 3)
                {
                    this.SecondOutputProcessValues[0] = outputValues[1];
                    this.ThirdOutputProcessValues[0] = outputValues[2];
                }
            }
        }

        /// <summary>
        /// Rebuilds each per-reading list only when its value and decimals arrays are both present
        /// and the same length. Otherwise that list is left empty.
        /// </summary>
        public TProcessResultPoint(DIProcessResultPoint resultPoint)
            : base(resultPoint)
        {
            this.ReadingCount = resultPoint.ReadingCount;
            this.InputValue = new TValue(resultPoint.InputValue, resultPoint.InputDecimals);
            this.OutputValue = new TValue(resultPoint.OutputValue, resultPoint.OutputDecimals);
            this.ProcessDirection = resultPoint.ProcessDirection;
            int index;
            if (resultPoint.InputProcessValues != null && resultPoint.InputProccessDecimals != null &&
                resultPoint.InputProcessValues.Length == resultPoint.InputProccessDecimals.Length)
            {
                for (index = 0; index < resultPoint.InputProcessValues.Length; index++)
                {
                    this.InputProcessValues.Add(new TValue(
                        resultPoint.InputProcessValues[index],
                        resultPoint.InputProccessDecimals[index]));
                }
            }

            if (resultPoint.OutputProcessValues != null && resultPoint.OutputProccessDecimals != null &&
                resultPoint.OutputProcessValues.Length == resultPoint.OutputProccessDecimals.Length)
            {
                for (index = 0; index < resultPoint.OutputProcessValues.Length; index++)
                {
                    this.OutputProcessValues.Add(new TValue(
                        resultPoint.OutputProcessValues[index],
                        resultPoint.OutputProccessDecimals[index]));
                }
            }

            if (resultPoint.SecondOutputProcessValues != null &&
                resultPoint.SecondOutputProccessDecimals != null &&
                resultPoint.SecondOutputProcessValues.Length ==
                resultPoint.SecondOutputProccessDecimals.Length)
            {
                for (index = 0; index < resultPoint.SecondOutputProcessValues.Length; index++)
                {
                    this.SecondOutputProcessValues.Add(
                        new TValue(resultPoint.SecondOutputProcessValues[index],
                                   resultPoint.SecondOutputProccessDecimals[index]));
                }
            }

            if (resultPoint.ThirdOutputProcessValues != null &&
                resultPoint.ThirdOutputProccessDecimals != null &&
                resultPoint.ThirdOutputProcessValues.Length ==
                resultPoint.ThirdOutputProccessDecimals.Length)
            {
                for (index = 0; index < resultPoint.ThirdOutputProcessValues.Length; index++)
                {
                    this.ThirdOutputProcessValues.Add(
                        new TValue(resultPoint.ThirdOutputProcessValues[index],
                                   resultPoint.ThirdOutputProccessDecimals[index]));
                }
            }
            
            // Clears the nested point's own nested reference on the source object before
            // recursing, so the conversion goes at most one level deep. This also changes the
            // passed-in serialized object.
            if (resultPoint.SecondlyResultPoint != null)
            {
                resultPoint.SecondlyResultPoint.SecondlyResultPoint = null;
                this.SecondlyResultPoint = new TProcessResultPoint(resultPoint.SecondlyResultPoint);
            }
        }

        public TProcessResultPoint(DIProcessResultPoint resultPoint,
            DIProcessResultPoint secondResultPoint)
            : this(resultPoint)
        {
            // Replaces the nested point built by the chained constructor with secondResultPoint,
            // converted to TProcessResultPoint, back to DIProcessResultPoint, and then to
            // TProcessResultPoint again. A null argument reaches the assertion in the conversion
            // operator.
            this.SecondlyResultPoint = (TProcessResultPoint)(new DIProcessResultPoint((TProcessResultPoint)secondResultPoint));
        }

        /// <summary>
        /// 记录多次读数的过程值
        /// </summary>
        public void RecordProcessValuesForMultiReadings(int readingIndex, TValue input, params TValue[] outputs)
        {
            // An index outside 0 to ReadingCount-1 returns without any change.
            if (readingIndex >= 0 && readingIndex < this.ReadingCount)
            {
                if (this.ReadingCount > 1)
                {
                    // 多读数结果
                    if (readingIndex >= this.InputProcessValues.Count)
                    {
                        // 读数索引大于等于数值输入列表数，则添加索引之前的元素数为Undefined，再添加索引元素数为实际值
                        int count = this.InputProcessValues.Count;
                        // Pads up to the index so the value lands at its reading position. For
                        // example, with Count 1 and readingIndex 3, Undefined is added at
                        // positions 1 and 2, and input is appended at 3.
                        for (; count < readingIndex; count++) this.InputProcessValues.Add(TValue.Undefined);
                        this.InputProcessValues.Add(input);
                    }
                    else this.InputProcessValues[readingIndex] = input;

                    if (readingIndex >= this.OutputProcessValues.Count)
                    {
                        int count = this.OutputProcessValues.Count;
                        for (; count < readingIndex; count++) this.OutputProcessValues.Add(TValue.Undefined);
                        this.OutputProcessValues.Add(outputs[0]);

                        // The second and third lists are appended to directly, without the
                        // Undefined padding used for the main output list.
                        if (outputs.Length == 2) this.SecondOutputProcessValues.Add(outputs[1]);
                        else if (outputs.Length >= 3)
                        {
                            this.SecondOutputProcessValues.Add(outputs[1]);
                            this.ThirdOutputProcessValues.Add(outputs[2]);
                        }
                    }
                    else
                    {
                        this.OutputProcessValues[readingIndex] = outputs[0];
                        // The second and third slots are overwritten only when those lists already
                        // hold at least two entries. Otherwise only the main output is written.
                        if (outputs.Length == 2 && this.SecondOutputProcessValues.Count >= 2)
                            this.SecondOutputProcessValues[readingIndex] = outputs[1];
                        else if (outputs.Length >= 3 && this.SecondOutputProcessValues.Count >= 2 && this.ThirdOutputProcessValues.Count >= 2)
                        {
                            this.SecondOutputProcessValues[readingIndex] = outputs[1];
                            this.ThirdOutputProcessValues[readingIndex] = outputs[2];
                        }
                    }

                    // Only the input and main output get averaged. The second and third output
                    // lists have no summary value.
                    this.InputValue = this.Average(this.InputProcessValues);
                    this.OutputValue = this.Average(this.OutputProcessValues);
                }
                else
                {
                    // 单读数结果
                    this.InputValue = input;
                    this.OutputValue = outputs[0];
                    int length = outputs.Length;
                    if (ReadingCount > 0)
                    {
                        // Each call appends ReadingCount more Undefined slots to each list and
                        // then writes the values into slot 0.
                        for (int i = 0; i < ReadingCount; i++)
                        {
                            this.InputProcessValues.Add(TValue.Undefined);
                            this.OutputProcessValues.Add(TValue.Undefined);
                            if (length == 2) this.SecondOutputProcessValues.Add(TValue.Undefined);
                            else if (length >= 3)
                            {
                                this.SecondOutputProcessValues.Add(TValue.Undefined);
                                this.ThirdOutputProcessValues.Add(TValue.Undefined);
                            }
                        }

                        this.InputProcessValues[0] = this.InputValue;
                        this.OutputProcessValues[0] = this.OutputValue;
                        if (length == 2) this.SecondOutputProcessValues[0] = outputs[1];
                        else if (length >= 3)
                        {
                            this.SecondOutputProcessValues[0] = outputs[1];
                            this.ThirdOutputProcessValues[0] = outputs[2];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the set value, input and output of one reading as text, or null when the index
        /// is at or beyond ReadingCount or the input list length. A negative index passes this
        /// check, and the list indexing then throws.
        /// </summary>
        public string[] ToValueTexts(int readingIndex)
        {
            if (readingIndex < ReadingCount && readingIndex < InputProcessValues.Count)
                return new string[] { this.SetValue.ToString(),
                  this.InputProcessValues[readingIndex].ToString(),
                  this.OutputProcessValues[readingIndex].ToString()};
            return null;
        }

        /// <summary>
        /// Ignores illegal entries and takes the decimals from the last legal one. For example, 1.0
        /// (2 decimals), an illegal value and 3.0 (3 decimals) give sum 4 and count 2, so the
        /// result is 2.0 with 3 decimals. If no entry is legal, the result is Undefined.
        /// </summary>
        TValue Average(List<TValue> list)
        {
            int count = 0;
            double sum = 0;
            int decimals = 15;
            foreach (TValue value in list)
            {
                if (!value.IsIllegalValue)
                {
                    sum += (double)value;
                    decimals = value.Decimals;
                    count++;
                }
            }

            return count > 0 ? new TValue(sum / count, decimals) : TValue.Undefined;
        }

        public override ErrorResult GetErrorResult(IError iError)
        {
            // The error is computed from the summary InputValue and OutputValue, which are
            // averages after multi-reading recording, not from any single reading.
            return iError.CalculateError(this.SetValue, this.InputValue, this.OutputValue);
        }

        protected override DIResultPoint ConverToDIResultPoint()
        {
            // Uses the implicit operator below, so each call builds a new serialized object.
            return (DIProcessResultPoint)this;
        }

        public static implicit operator TProcessResultPoint(DIProcessResultPoint diProcessResultPoint)
        {
            // Each conversion asserts a non-null source before constructing. The constructors
            // themselves do not check for null.
            TaskException.Assert(diProcessResultPoint != null, "DIProcessResultPoint should not be null.");
            return new TProcessResultPoint(diProcessResultPoint);
        }

        public static implicit operator DIProcessResultPoint(TProcessResultPoint resultPoint)
        {
            TaskException.Assert(resultPoint != null, "TProcessResultPoint should not be null.");
            return new DIProcessResultPoint(resultPoint);
        }
        

        /// <summary>
        /// When it comes from serialized data, this nested point never carries a further nested
        /// point, because the DI constructor clears that link before converting.
        /// </summary>
        private TProcessResultPoint _SecondlyResultPoint = null;
        public TProcessResultPoint SecondlyResultPoint
        {
            get { return _SecondlyResultPoint; }
            set { _SecondlyResultPoint = value; }
        }
    }
}
