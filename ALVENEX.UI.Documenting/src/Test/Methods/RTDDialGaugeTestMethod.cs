/*
 * Runs readings for a resistance-thermometer instrument that also has a dial gauge. Each reading
 * records the reference channel's indicating value against both the unit-under-test output and the
 * dial value. Each running point therefore keeps a primary result point and a secondary (dial)
 * result point, each scored with its own error info. The two reading methods advance the current
 * point's ReadingIndex and report whether that point is done. RecordTestPoint stores each reading
 * in FirstRunningResultPointList, raises the recorded event and then refreshes the cached overall
 * results.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Test.Channels;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.UI.Documenting.Test.Methods
{
    class RTDDialGaugeTestMethod : TestMethod
    {
        public RTDDialGaugeTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, runningInfo, refChannel, new TestChannel[] { uutChannel })
        {

        }

        protected RTDDialGaugeTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel[] uutChannels)
            : base(testForm, runningInfo, refChannel, uutChannels)
        {

        }

        /// <summary>
        /// A skipped point with no result yet gets an undefined input and output recorded, so it
        /// still has an entry. Contact points are only stepped past without recording. Any other
        /// point records one reading and returns true when there is no current point or its
        /// readings are complete.
        /// </summary>
        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            if (isSkipped)
            {
                TRunningResultPoint resultPoint = RunningInfo.FirstRunningResultPointList[runningPoint];
                if (resultPoint == null)
                {
                    if (UUTChannels[0] != null && UUTChannels[0].IsPrimitiveValueSupplied)
                        RecordTestPoint(TValue.Undefined, new TValue[] { TValue.Undefined });
                    else
                        RecordTestPoint(TValue.Undefined, new TValue[] { TValue.Undefined });
                }
                // Moving ReadingIndex straight to ReadingCount treats every remaining reading of
                // the skipped point as consumed.
                runningPoint.ReadingIndex = runningPoint.ReadingCount;
                return true;
            }
            //处理接触点
            if (runningPoint is TContactRunningPoint)
            {
                runningPoint.ReadingIndex++;
                return true;
            }

            RecordTestPoint(RefChannel == null ? TValue.Undefined : RefChannel.IndicatingValue, GetOutputs(UUTChannels[0]));

            if (runningPoint != null) runningPoint.ReadingIndex++;

            return runningPoint == null || (runningPoint != null && runningPoint.IsReadingCompleted);
        }

        /// <summary>
        /// Takes one non-skipped reading of the current point.
        /// </summary>
        public override bool SetReadingIndexAdd()
        {
            return ReadingCurrentTestPoint(false);
        }

        /// <summary>
        /// Same flow as ReadingCurrentTestPoint, but the skip check looks at the secondary (dial)
        /// result, and the recorded outputs are dialValue instead of the channel outputs.
        /// </summary>
        public override bool ReadingCurrentTestDialValue(bool isSkipped)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            if (isSkipped)
            {
                // The dial result is read from the first result, which may not exist yet for a
                // skipped dial reading.
                TRunningProcessResultPoint firstResultPoint = RunningInfo.FirstRunningResultPointList[runningPoint];
                // A missing first result also means there is no dial result, so the null check
                // below covers both cases.
                TRunningResultPoint resultPoint = firstResultPoint == null ? null : firstResultPoint.SecondlyRunningProcessResultPoint;
                if (resultPoint == null)
                {
                    if (UUTChannels[0] != null && UUTChannels[0].IsPrimitiveValueSupplied)
                        RecordTestPoint(TValue.Undefined, new TValue[] { TValue.Undefined });
                    else
                        RecordTestPoint(TValue.Undefined, new TValue[] { TValue.Undefined });
                }
                runningPoint.ReadingIndex = runningPoint.ReadingCount;
                return true;
            }
            //处理接触点
            if (runningPoint is TContactRunningPoint)
            {
                runningPoint.ReadingIndex++;
                return true;
            }

            RecordTestPoint(RefChannel == null ? TValue.Undefined : RefChannel.IndicatingValue, dialValue);

            if (runningPoint != null) runningPoint.ReadingIndex++;

            return runningPoint == null || (runningPoint != null && runningPoint.IsReadingCompleted);
        }

        /// <summary>
        /// Records only when the current point is a process point marked RecordAble. The first task
        /// instrument is cast to RTDDialGaugeInstrument to get the error info for the dial. The
        /// event is raised before RecordResultCache.
        /// </summary>
        protected void RecordTestPoint(TValue input, TValue[] outputs)
        {
            TProcessRunningPoint runningPoint = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            if (runningPoint != null && runningPoint.RecordAble)
            {
                RTDDialGaugeInstrument instrument = RunningInfo.Task.Instruments[0] as RTDDialGaugeInstrument;

                //原始记录
                List<TRunningProcessResultPoint> list = RecordRTDDialPoint(runningPoint, RunningInfo.FirstRunningResultPointList, RunningInfo.Task.Instruments[0].ErrorInfo, instrument.DialErrorInfo, input, outputs, dialValue);
                TriggerProcessRunningPointRecordedEvent(runningPoint, list, null);
                // generate overall results
                RecordResultCache();
            }
        }

        /// <summary>
        /// Works on the result list for the point's RepeatIndex; null outputs leave that list
        /// unchanged. If the point already has a result, the reading is stored at ReadingIndex in
        /// both the primary and the dial result, and each error is recalculated from SetValue and
        /// the recorded input and output. Otherwise, a new result is created and given its own dial
        /// result.
        /// </summary>
        protected List<TRunningProcessResultPoint> RecordRTDDialPoint(TProcessRunningPoint runningPoint, TRunningProcessResultPointList runningResultPointList, TErrorInfo errorInfo, TErrorInfo dialErrorInfo, TValue input, TValue[] outputs, TValue[] secondlyOutputs)
        {
            List<TRunningProcessResultPoint> list = runningResultPointList[runningPoint.RepeatIndex];
            if (outputs == null)
                return list;
            //记录原始数据至running记录点
            int index = TRunningProcessResultPointList.Find(list, runningPoint);
            if (index != -1)
            {
                TRunningProcessResultPoint resultPoint = list[index];
                TProcessResultPoint resultPointRef = resultPoint.ProcessResultPoint;
                resultPointRef.RecordProcessValuesForMultiReadings(runningPoint.ReadingIndex, input, outputs);
                resultPoint.ErrorResult = errorInfo.CalculateError(runningPoint.SetValue, resultPointRef.InputValue, resultPointRef.OutputValue);

                TRunningProcessResultPoint resultPoint2 = list[index].SecondlyRunningProcessResultPoint;
                TProcessResultPoint resultPointRef2 = resultPoint2.ProcessResultPoint;
                resultPointRef2.RecordProcessValuesForMultiReadings(runningPoint.ReadingIndex, input, secondlyOutputs);
                resultPoint2.ErrorResult = dialErrorInfo.CalculateError(runningPoint.SetValue, resultPointRef2.InputValue, resultPointRef2.OutputValue);
            }
            else
            {
                TRunningProcessResultPoint item = new TRunningProcessResultPoint(runningPoint, errorInfo, dialErrorInfo, input, outputs, secondlyOutputs);
                runningResultPointList[runningPoint] = item;
                // The dial result is built with dialErrorInfo and secondlyOutputs only, so its
                // error is scored apart from the primary output.
                runningResultPointList[runningPoint].SecondlyRunningProcessResultPoint = new TRunningProcessResultPoint(runningPoint, dialErrorInfo, input, secondlyOutputs);
            }

            return list;
        }

        /// <summary>
        /// Only the first pass flag is passed to the dialog. TestForm is marked OK only when the
        /// user confirms; the using block disposes the dialog either way.
        /// </summary>
        public override void SaveTaskResults(params bool[] ispasseds)
        {
            using(SaveInfoForm form = new SaveInfoForm(RunningInfo, ispasseds[0]))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    TestForm.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
