/*
 * Runs a test against one unit-under-test channel. For the current running point, it records the
 * reference channel's indicated value against the outputs of the first UUT channel and advances
 * the point's reading index. Skipped points get undefined values only when they have no first
 * result yet. Saving shows a save dialog and passes an OK result on to the test form.
 */
using System.Collections.Generic;
using ALVENEX.Documenting.Runtime;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Windows;
using SelreFen.Application.Core;
using System.Windows.Forms;

namespace ALVENEX.UI.Documenting.Test.Methods
{
    internal class SingleUUTTestMethod : TestMethod
    {
        /// <summary>
        /// Wraps the single channel in a one-element array. The protected overload accepts several
        /// channels, but this class only reads index 0.
        /// </summary>
        public SingleUUTTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, runningInfo, refChannel, new TestChannel[] { uutChannel })
        {
        }

        protected SingleUUTTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel[] uutChannels)
            : base(testForm, runningInfo, refChannel, uutChannels)
        {
        }

        /// <summary>
        /// Returns true for skipped points, contact points, a missing point, or a completed
        /// reading, and false while readings remain.
        /// </summary>
        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint testPoint = this.RunningInfo.RunningPoints.Current;
            if (isSkipped)
            {
                // A skipped point that already has a first result gets no new record.
                TRunningResultPoint firstResultPoint = this.RunningInfo.FirstRunningResultPointList[testPoint];
                if (firstResultPoint == null)
                {
                    // The number of undefined outputs depends on whether the UUT channel supplies
                    // a primitive value.
                    if (this.UUTChannels[0] != null && this.UUTChannels[0].IsPrimitiveValueSupplied)
                    {
                        this.RecordTestPoint(TValue.Undefined, TValue.Undefined, TValue.Undefined);
                    }
                    else
                    {
                        this.RecordTestPoint(TValue.Undefined, TValue.Undefined);
                    }
                }
                // Jumping the index to the count marks every reading as consumed.
                testPoint.ReadingIndex = testPoint.ReadingCount;
                return true;
            }
            if (testPoint is TContactRunningPoint)
            {
                // Contact points only advance their index and record nothing.
                testPoint.ReadingIndex += 1;
                return true;
            }
            else
            {
                // Without a reference channel, the input is recorded as Undefined.
                this.RecordTestPoint(this.RefChannel != null ? this.RefChannel.IndicatingValue : TValue.Undefined, this.GetOutputs(this.UUTChannels[0]));
                if (testPoint != null)
                    testPoint.ReadingIndex += 1;
                if (testPoint == null || (testPoint != null && testPoint.IsReadingCompleted))
                {
                    return true;
                }
            }
            return false;
        }

        protected void RecordTestPoint(TValue input, params TValue[] outputs)
        {
            TProcessRunningPoint runningPoint = this.RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            // Only recordable process points are recorded. The event fires before the result cache
            // is written.
            if (runningPoint != null && runningPoint.RecordAble)
            {
                List<TRunningProcessResultPoint> recordedPointList = this.RecordPoint(runningPoint, this.RunningInfo.FirstRunningResultPointList, this.RunningInfo.Task.Instruments[0].ErrorInfo, input, outputs);
                this.TriggerProcessRunningPointRecordedEvent(runningPoint, recordedPointList, null);
                this.RecordResultCache();
            }
        }

        /// <summary>
        /// Only the first pass flag is passed to the dialog.
        /// </summary>
        public override void SaveTaskResults(params bool[] ispasseds)
        {
            using (var form = new SaveInfoForm(this.RunningInfo, ispasseds[0]))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    this.TestForm.DialogResult = DialogResult.OK;
            }
        }
    }
}
