/*
 * Drives an automatic step test from a modal form. The constructor expands the configured
 * setpoints into the run sequence for the chosen stroke. OnLoad then sends the controller to the
 * first point and starts a one-second timer, and each tick checks whether the target has been held
 * long enough. RecordAndNext stores a reading row in testData and moves to the next point, the
 * next repeat, or Finish. The step buttons let the operator record early or step back, and Finish
 * reports through DialogResult whether a record was saved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Application.StepTest;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Conversion;

namespace ALVENEX.Apps.StepTest
{
    /// <summary>
    /// Runs the configured setpoints on the controller: each point is controlled to, held for
    /// StepTime seconds after the target is reached, then recorded. Returns OK when a record is saved.
    /// </summary>
    public partial class RunningForm : ucForm
    {
        private Controller controller = Controller.Entity;
        private AutoStepConfig config = null;
        private StepRuntimeParam runtime = new StepRuntimeParam();
        private TestData testData = new TestData(true);
        private Timer timer = new Timer();
        /// <summary>
        /// Time at which the target was first seen reached during the current hold;
        /// DateTime.MinValue means not reached yet. It is reset on every move to a new point and
        /// whenever the controller leaves the target.
        /// </summary>
        private DateTime arrivedSince = DateTime.MinValue;
        /// <summary>
        /// Number of repeats to run; 0 means no limit, as RecordAndNext shows.
        /// </summary>
        private int repeatTotal = 1;

        public RunningForm(AutoStepConfig stepConfig)
        {
            InitializeComponent();
            config = stepConfig;
            // Up runs the points once; the two up-down strokes come back down, the first without
            // repeating the top point.
            List<double> points = new List<double>(config.StepPoints);
            if (config.Stroke > 0)
            {
                // Count is read once, before any point is added, so it equals the configured point
                // count. Example with points 10, 20, 30: stroke 1 starts at index 1 and gives 10,
                // 20, 30, 20, 10; stroke 2 starts at index 2 and gives 10, 20, 30, 30, 20, 10.
                // Stroke 1 with a single point adds nothing.
                for (int i = points.Count - (config.Stroke == 1 ? 2 : 1); i >= 0; i--)
                    points.Add(config.StepPoints[i]);
            }
            runtime.StepPoints = points.ToArray();
            runtime.Stroke = config.Stroke;
            // Keep Record runs use CycleTimes and other runs use CycleTimesCustom.
            repeatTotal = config.IsKeepRecord ? config.CycleTimes : config.CycleTimesCustom;

            // None stops the button from closing the form by itself; Finish sets DialogResult once
            // it knows whether a record was saved.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Stop;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            controllerOperate.StepFunctionComponent.BtnLeftStep.Tapped += new EventHandler(BtnLeftStep_Tapped);
            controllerOperate.StepFunctionComponent.BtnRightStep.Tapped += new EventHandler(BtnRightStep_Tapped);
            // The hold is measured on one-second ticks, so a point is recorded on the first tick
            // at or after StepTime seconds of continuous arrival.
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            controllerOperate.SetIfGettingIntoAutoStep(true);
            runtime.State = AutoStepProgress.Start;
            // The first target is sent before the timer starts, so the first tick already checks
            // point 0.
            GoToPoint(0);
            timer.Enabled = true;
        }

        private void GoToPoint(int index)
        {
            runtime.CurrentIndex = index;
            // Clearing the arrival time makes every new point wait a full StepTime again, even if
            // the controller reports arrival at once.
            arrivedSince = DateTime.MinValue;
            double target = runtime.StepPoints[index];
            // A repeat total of 0 is shown as "-" because that run has no fixed end.
            controllerOperate.StepFunctionComponent.SetNextTargetValue(runtime.RepeatIndex, repeatTotal == 0 ? "-" : repeatTotal.ToString(), TextConverter.Format(target, controller.Decimals));
            // Step-back is offered only past the first point, which matches the guard in
            // BtnLeftStep_Tapped.
            controllerOperate.StepFunctionComponent.SetBtnPrevVisible(index > 0);
            // SetControl is skipped when the target cannot be set; either failure only sounds an
            // error, and the run goes on.
            if (!controller.SetTargetValue(target) || !controller.SetControl())
                Sound.Error();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (!controller.TargetArrived)
            {
                // Any tick off target restarts the hold, so StepTime counts only continuous time
                // at the target.
                arrivedSince = DateTime.MinValue;
                return;
            }
            if (arrivedSince == DateTime.MinValue)
                arrivedSince = DateTime.Now;
            // With StepTime 0 or less, the point is recorded on the first tick at which the target
            // is reached.
            if ((DateTime.Now - arrivedSince).TotalSeconds >= config.StepTime)
                RecordAndNext();
        }

        private void RecordAndNext()
        {
            List<double> values = new List<double>();
            // Row layout: target, controller temperature, then the channel readings, each rounded
            // to its own module's decimals.
            values.Add(runtime.StepPoints[runtime.CurrentIndex]);
            values.Add(Math.Round(controller.Temperature, controller.Decimals));
            // CH1 and CH2 as the entry screen set them up, between INT and REF as the result screens read them.
            if (config.Ch1Info.Item != ElectricalChannelItem.None)
                values.Add(Math.Round(Electricity.Entity.CHA.PV, Electricity.Entity.CHA.Decimals));
            if (config.Ch2Info.Item != ElectricalChannelItem.None)
                values.Add(Math.Round(Electricity.Entity.CHB.PV, Electricity.Entity.CHB.Decimals));
            if (ExternalReferenceChannel.Entity.IsOnline)
                values.Add(Math.Round(ExternalReferenceChannel.Entity.PV, ExternalReferenceChannel.Entity.Decimals));
            // Rows are keyed by repeat and point index; BtnLeftStep_Tapped relies on this to drop
            // the last row of the current repeat.
            testData.Add(runtime.RepeatIndex, runtime.CurrentIndex, values.ToArray());

            if (runtime.CurrentIndex + 1 < runtime.StepPoints.Length)
            {
                GoToPoint(runtime.CurrentIndex + 1);
                return;
            }
            // A custom repeat count of 0 runs until the operator stops.
            if (repeatTotal == 0 || runtime.RepeatIndex < repeatTotal)
            {
                // Another pass starts while RepeatIndex is below repeatTotal, beginning again at
                // point 0.
                runtime.RepeatIndex++;
                GoToPoint(0);
                return;
            }
            Finish();
        }

        private void BtnRightStep_Tapped(object sender, EventArgs e)
        {
            // Records the current point at once, without waiting for the hold, and advances
            // exactly as the timer would.
            RecordAndNext();
        }

        private void BtnLeftStep_Tapped(object sender, EventArgs e)
        {
            if (runtime.CurrentIndex == 0)
                return;
            // The repeat's entry is checked before its count, so stepping back before anything was
            // recorded in this repeat removes nothing.
            if (testData[runtime.RepeatIndex] != null && testData.GetItemCount(runtime.RepeatIndex) > 0)
                testData.RemoveLastOne(runtime.RepeatIndex);
            GoToPoint(runtime.CurrentIndex - 1);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Stops the run; with Keep Record the collected points are shown and saved once the
        /// operator accepts them.
        /// </summary>
        private void Finish()
        {
            // The timer is stopped first, so no tick can record or move on while the result dialog
            // is open.
            timer.Enabled = false;
            runtime.State = AutoStepProgress.Stop;
            controllerOperate.SetIfGettingIntoAutoStep(false);
            DialogResult result = DialogResult.Cancel;
            if (config.IsKeepRecord)
            {
                ExternalReferenceChannel refer = ExternalReferenceChannel.Entity;
                // A new GUID identifies the result, and operator and note start empty until the
                // dialog fills them. The reference name is stored only when the reference channel
                // is online.
                StepTestResult testResult = new StepTestResult(Guid.NewGuid().ToString(), string.Empty, string.Empty, DateTime.Now,
                    new ConfigurationInfo(controller.UnitName, refer.IsOnline, refer.IsOnline ? refer.Name : string.Empty,
                        config.Ch1Info.Item != ElectricalChannelItem.None, Electricity.Entity.CHA.UnitName, config.Ch2Info.Item != ElectricalChannelItem.None, Electricity.Entity.CHB.UnitName),
                    testData);
                using (ResultDataView view = new ResultDataView(testResult))
                {
                    // Cancelling the view discards the collected data and leaves the result as
                    // Cancel.
                    if (DialogResult.OK == view.ShowDialog())
                    {
                        testResult.RecordOperator = view.RecordOperator;
                        testResult.RecordNote = view.RecordNote;
                        // The reference name entered in the view replaces the one read when the
                        // result was built.
                        testResult.ConfigInfo.ExternalName = view.REFName;
                        StepTestDataManager.AddStepTestResult(testResult);
                        result = DialogResult.OK;
                    }
                }
            }
            // Setting DialogResult on the modal form closes it.
            DialogResult = result;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stops the timer again in case the form closes without going through Finish, so no
            // tick reaches the controller afterwards.
            timer.Enabled = false;
            base.OnClosed(e);
        }
    }
}
