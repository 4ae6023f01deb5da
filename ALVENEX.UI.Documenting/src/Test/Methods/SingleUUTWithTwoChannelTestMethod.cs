/*
 * Runs a test sequence in which a single unit under test is read through two channels alongside a
 * reference channel. Each reading call records the reference value and both channel values into
 * the current process point, then advances the point's reading index until its readings are
 * complete. The first channel's values go to the first result list with the task's error info. The
 * second channel is recorded only when a second result list exists and the task's first instrument
 * is a DigitGaugeInstrument, in which case its analog error info is used. Both lists share the
 * same reference input.
 */
namespace ALVENEX.UI.Documenting.Test.Methods
{
    using ALVENEX.Documenting.Errors;
    using ALVENEX.Documenting.Instruments;
    using ALVENEX.Documenting.Results;
    using ALVENEX.Documenting.Runtime;
    using ALVENEX.UI.Documenting.Test.Channels;
    using SelreFen.Application.Core;
    using System.Collections.Generic;

    /// <summary>
    /// 单台被检表两路通道的测试方法。
    /// </summary>
    internal class SingleUUTWithTwoChannelTestMethod : SingleUUTTestMethod
    {
        /// <summary>
        /// 初始化<see cref="SingleUUTWithTwoChannelTestMethod"/>类型的新实例。
        /// </summary>
        /// <param name="testForm">待运行的测试窗体。</param>
        /// <param name="runningInfo">任务的运行数据。</param>
        /// <param name="refChannel">标准通道的引用。</param>
        /// <param name="uutChannel">被检通道的引用。</param>
        /// <param name="secondUUTChannel">第二路被检通道的引用。</param>
        public SingleUUTWithTwoChannelTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, runningInfo, refChannel, new TestChannel[] { uutChannel, secondUUTChannel })
        { }

        /// <summary>
        /// 触发并读取当前的测试点数据。
        /// </summary>
        /// <param name="isSkipped">表示当前的测试点是否被跳过。</param>
        /// <returns>指示当前的测试点的读数是否已经收集完成。</returns>
        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            if (isSkipped)
            {
                // A skipped point still records undefined values so that it has an entry, and
                // setting ReadingIndex to ReadingCount marks the point as fully read, so the
                // method returns true at once.
                RecordTestPoint(TValue.Undefined, TValue.Undefined, TValue.Undefined);
                runningPoint.ReadingIndex = runningPoint.ReadingCount;
                return true;
            }
            // A missing reference or UUT channel yields TValue.Undefined for that slot instead of
            // failing.
            RecordTestPoint(this.RefChannel != null ? this.RefChannel.IndicatingValue : TValue.Undefined, this.UUTChannels[0] != null ? this.UUTChannels[0].IndicatingValue : TValue.Undefined, this.UUTChannels[1] != null ? this.UUTChannels[1].IndicatingValue : TValue.Undefined);
            // The value is recorded at the current ReadingIndex before the index is advanced, so
            // each call fills the next reading of the point.
            if (runningPoint != null) runningPoint.ReadingIndex++;
            // Returns false while more readings are due for the point, so the caller reads again;
            // with no current point it returns true.
            if (runningPoint == null || (runningPoint != null && runningPoint.IsReadingCompleted)) return true;
            return false;
        }

        /// <summary>
        /// 记录测试点的测试数据。
        /// </summary>
        /// <param name="input">测试点的输入值。</param>
        /// <param name="output">测试点的输出值。</param>
        /// <param name="secondOutput">第二路的测试点的输出值。</param>
        protected void RecordTestPoint(TValue input, TValue output, TValue secondOutput)
        {
            TProcessRunningPoint runningPoint = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            // Only recordable process points are stored; any other current point is ignored, with
            // no event and no cache write.
            if (runningPoint != null && runningPoint.RecordAble)
            {
                TInstrument task = RunningInfo.Task.Instruments[0];
                List<TRunningProcessResultPoint> list = null;
                List<TRunningProcessResultPoint> secondList = null;
                if (RunningInfo.FirstRunningResultPointList != null) list = RecordPoint(runningPoint, RunningInfo.FirstRunningResultPointList, task.ErrorInfo, input, output);

                // 增加两路 DC 表。
                if (RunningInfo.SecondRunningResultPointList != null && task is DigitGaugeInstrument)
                {
                    DigitGaugeInstrument digitGaugeInstrument = task as DigitGaugeInstrument;
                    TErrorInfo secondErrorInfo = digitGaugeInstrument.AnalogErrorInfo;
                    secondList = RecordPoint(runningPoint, RunningInfo.SecondRunningResultPointList, secondErrorInfo, input, secondOutput);
                }

                // Either list may still be null here if its result list was absent or the
                // instrument was not a DigitGaugeInstrument.
                TriggerProcessRunningPointRecordedEvent(runningPoint, list, secondList);
                RecordResultCache();
            }
        }

        /// <summary>
        /// 记录运行结果列表中的测试点的测试数据。
        /// </summary>
        /// <param name="runningPoint">测试点的数据。</param>
        /// <param name="runningResultPointList">指定的运行结果列表。</param>
        /// <param name="errorInfo">当前任务的误差对象。</param>
        /// <param name="input">测试点的输入值。</param>
        /// <param name="output">测试点的输出值。</param>
        /// <returns>重复次序对应的测试结果数据集。</returns>
        protected List<TRunningProcessResultPoint> RecordPoint(TProcessRunningPoint runningPoint, TRunningProcessResultPointList runningResultPointList, TErrorInfo errorInfo, TValue input, TValue output)
        {
            List<TRunningProcessResultPoint> runningResultPoints = runningResultPointList[runningPoint.RepeatIndex];
            // Results are grouped by repeat, so the entry for this point is looked up within the
            // list for the current RepeatIndex.
            int index = TRunningProcessResultPointList.Find(runningResultPoints, runningPoint);
            if (index != -1)
            {
                TRunningProcessResultPoint runningResultPoint = runningResultPoints[index];
                TProcessResultPoint processResultPoint = runningResultPoint.ProcessResultPoint;
                processResultPoint.RecordProcessValuesForMultiReadings(runningPoint.ReadingIndex, input, new TValue[] { output });
                // The error is recomputed from the set value and the point's accumulated input and
                // output after each new reading.
                runningResultPoint.ErrorResult = errorInfo.CalculateError(runningPoint.SetValue, processResultPoint.InputValue, processResultPoint.OutputValue);
            }
            else
            {
                // This is the first reading for the point, so a new result entry is built from the
                // values and stored through the list's indexer, keyed by the running point.
                TRunningProcessResultPoint runningResultPoint = new TRunningProcessResultPoint(runningPoint, errorInfo, input, new TValue[] { output });
                runningResultPointList[runningPoint] = runningResultPoint;
            }
            return runningResultPoints;
        }
    }
}
