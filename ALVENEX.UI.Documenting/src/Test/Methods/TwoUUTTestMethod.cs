/*
 * Runs a calibration with one reference channel and two instruments under calibration. The test
 * loop calls ReadingCurrentTestPoint once per reading, and it sends the reference value and the
 * channel outputs to one of the three Record methods, chosen by the point's UUTType. A composition
 * point is split into its first and second device points. Each device gets its own result list and
 * error info. Each record passes through RecordPoint, fires one recorded event with a slot for
 * each instrument, and then caches the results.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Test.Channels;

using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Test.Methods
{
    /// <summary>
    /// 双台(都是被校)仪器校准运行方法
    /// </summary>
    internal class TwoUUTTestMethod : TestMethod
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="testForm"></param>
        /// <param name="runningInfo"></param>
        /// <param name="refChannel"></param>
        /// <param name="firstUUTCh"></param>
        /// <param name="secondUUTCh"></param>
        public TwoUUTTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel firstUUTCh, TestChannel secondUUTCh)
            : base(testForm, runningInfo, refChannel, new TestChannel[] { firstUUTCh, secondUUTCh }) { }

        /// <summary>
        /// Returns true when the current point is finished and false when another reading is due. A
        /// skipped point gets Undefined values for each instrument that has no result yet, and is
        /// then marked as fully read.
        /// </summary>
        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint point = RunningInfo.RunningPoints.Current;
            if (isSkipped)
            {
                TRunningPoint uutPoint;
                TRunningResultPoint uutResultPoint;
                if (point.UUTType == RunningPointUUTType.OnlyFirstUUT || point.UUTType == RunningPointUUTType.Both)
                {
                    uutPoint = point;
                    // For a composition point, the result list is looked up by the first device's
                    // own point, not by the composite.
                    if (uutPoint != null && uutPoint is TCompositionRunningPoint) uutPoint = (uutPoint as TCompositionRunningPoint).FirstDevicePoint;
                    uutResultPoint = RunningInfo.FirstRunningResultPointList[uutPoint];//uutPoint可以为空
                    // An Undefined entry is recorded only when the point has no result at all, so
                    // readings already taken are left as they are.
                    if (uutResultPoint == null) RecordFirstUUTTestPoint(TValue.Undefined, TValue.Undefined);
                }

                if (point.UUTType == RunningPointUUTType.OnlySecondUUT || point.UUTType == RunningPointUUTType.Both)
                {
                    uutPoint = point;
                    // Same as the first-instrument branch, but with the second device point and
                    // the second result list.
                    if (point != null && point is TCompositionRunningPoint) uutPoint = (point as TCompositionRunningPoint).SecondDevicePoint;
                    uutResultPoint = RunningInfo.SecondRunningResultPointList[uutPoint];//uutPoint可以为空
                    if (uutResultPoint == null) RecordSecondUUTTestPoint(TValue.Undefined, TValue.Undefined);
                }

                // Moving ReadingIndex to ReadingCount marks the planned readings as used up. The
                // method then returns true so the point is left.
                point.ReadingIndex = point.ReadingCount;
                return true;
            }
            else
            {
                // A null current point means there is nothing left to read, so the loop is told to
                // stop.
                if (point == null)
                    return true;
                // The reference channel's indicating value is the input for both instruments.
                // Without a reference channel, the input is Undefined.
                TValue input = RefChannel != null ? RefChannel.IndicatingValue : TValue.Undefined;
                // Every type other than OnlyFirstUUT and OnlySecondUUT falls to
                // RecordBothUUTTestPoint, which records only when the type is exactly Both.
                if (point.UUTType == RunningPointUUTType.OnlyFirstUUT)
                    RecordFirstUUTTestPoint(input, GetOutputs(UUTChannels[0]));
                else if (point.UUTType == RunningPointUUTType.OnlySecondUUT)
                    RecordSecondUUTTestPoint(input, GetOutputs(UUTChannels[1]));
                else
                    RecordBothUUTTestPoint(input, GetOutputs(UUTChannels[0]), GetOutputs(UUTChannels[1]));
                // The reading index is advanced even when the Record method stored nothing, for
                // example when the point is not RecordAble.
                point.ReadingIndex++;//FT任务中为了方便读取结果数据，强化了TRunningPoint的Index和ReadingIndex的作用：其中Index指定了最新一点的Index，而ReadingIndex指定了最新一点的下标。
                if (point == null || point.IsReadingCompleted) //完成读取设定数量的点，跳出循环，或者当前点为空表示试验也应该完成了
                    return true;
                // Returning false makes the caller read the same point again.
                return false;
            }
        }

        /// <summary>
        /// Records only when the current point is a recordable process point for the first
        /// instrument, alone or with the second (as a skip does). Results go to the event's first
        /// slot, with null for the second.
        /// </summary>
        protected void RecordFirstUUTTestPoint(TValue input, params TValue[] outputs)
        {
            TProcessRunningPoint point = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            if (point != null && point.UUTType != RunningPointUUTType.OnlySecondUUT && point.RecordAble)
            {
                TProcessRunningPoint uutPoint = point;
                // The assignment inside the condition swaps in the first device point. If a
                // composition point has none, nothing is recorded and no event fires.
                if (point is TCompositionRunningPoint && (uutPoint = (point as TCompositionRunningPoint).FirstDevicePoint) == null) return;
                List<TRunningProcessResultPoint> uutResultPoints = RecordPoint(uutPoint, RunningInfo.FirstRunningResultPointList, RunningInfo.Task.Instruments[0].ErrorInfo, input, outputs);
                // The event carries the original point, so a listener still sees the composite and
                // not the device point.
                TriggerProcessRunningPointRecordedEvent(point, uutResultPoints, null);
                RecordResultCache();
            } 
        }

        /// <summary>
        /// Mirrors RecordFirstUUTTestPoint for the second instrument. It skips OnlyFirstUUT points,
        /// and its event has null in the first slot.
        /// </summary>
        protected void RecordSecondUUTTestPoint(TValue input, params TValue[] outputs)
        {
            TProcessRunningPoint point = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            if (point != null && point.UUTType != RunningPointUUTType.OnlyFirstUUT && point.RecordAble)
            {
                TProcessRunningPoint uutPoint = point;
                if (point is TCompositionRunningPoint && (uutPoint = (point as TCompositionRunningPoint).SecondDevicePoint) == null) return;
                List<TRunningProcessResultPoint> uutResultPoints = RecordPoint(uutPoint, RunningInfo.SecondRunningResultPointList, RunningInfo.Task.Instruments[1].ErrorInfo, input, outputs);
                TriggerProcessRunningPointRecordedEvent(point, null, uutResultPoints);
                RecordResultCache();
            }
        }

        protected void RecordBothUUTTestPoint(TValue input, TValue[] ch1Outputs, TValue[] ch2Outputs)
        {
            TProcessRunningPoint point = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            // Unlike the single-instrument methods, this one needs UUTType to be exactly Both.
            if (point != null && point.UUTType == RunningPointUUTType.Both && point.RecordAble)
            {
                TProcessRunningPoint firstUUTPoint = point;
                if (point is TCompositionRunningPoint && (firstUUTPoint = (point as TCompositionRunningPoint).FirstDevicePoint) == null) return;
                TProcessRunningPoint secondUUTPoint = point;
                // Both device points are checked before either is recorded. If one is missing,
                // neither instrument gets a result, so the two lists stay in step.
                if (point is TCompositionRunningPoint && (secondUUTPoint = (point as TCompositionRunningPoint).SecondDevicePoint) == null) return;

                List<TRunningProcessResultPoint> firstUUTResultPoints = RecordPoint(firstUUTPoint, RunningInfo.FirstRunningResultPointList, RunningInfo.Task.Instruments[0].ErrorInfo, input, ch1Outputs);
                List<TRunningProcessResultPoint> secondUUTResultPoints = RecordPoint(secondUUTPoint, RunningInfo.SecondRunningResultPointList, RunningInfo.Task.Instruments[1].ErrorInfo, input, ch2Outputs);
                // One event reports both instruments' results together, and the results are cached
                // once.
                TriggerProcessRunningPointRecordedEvent(point, firstUUTResultPoints, secondUUTResultPoints);
                RecordResultCache();
            }
        }

        public override void SaveTaskResults(params bool[] ispasseds)
        {
            // The save dialog gets the pass flags. Only a confirmed save sets the test form's
            // result to OK; a cancel leaves it unchanged.
            using (SaveInfoForm saveInfoForm = new SaveInfoForm(RunningInfo, ispasseds))
                if (saveInfoForm.ShowDialog() == DialogResult.OK) TestForm.DialogResult = DialogResult.OK;
        }
    }
}
