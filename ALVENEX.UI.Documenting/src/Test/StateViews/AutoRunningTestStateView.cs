using System;
using System.Text; using ALVENEX.Documenting.Runtime; using ALVENEX.Resources;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    class AutoRunningTestStateView:TestStateView
    {
        public AutoRunningTestStateView(TestForm testForm):base(testForm)
        {
        }
        public override void Show()
        {
            // The view-switch key only appears when there is more than one testing view to switch
            // to.
            if (TestForm.TestingViewList.Count > 1)
            {
                F2.Image = TestForm.NextTestingView.Image;
                F2.Tag = new EventHandler(SwitchTestingView);
                F2.Visible = true;
            }
            else
            {
                F2.Image = null;
                F2.Tag = null;
                F2.Visible = false;
            }

            F3.Image = ImagesManager.PrevPoint;
            F3.Tag = new EventHandler(AutoRunning_ToPrevPoint);
            F3.Visible = !RunningInfo.RunningPoints.IsFirstTestPoint(RunningInfo.RunningPoints.Current);

            F4.Image = ImagesManager.SkipPoint;
            F4.Tag = new EventHandler(AutoRunning_ToSkipPoint);
            F4.Visible = true;

            F5.Image = ImagesManager.NextPoint;
            F5.Tag = new EventHandler(AutoRunning_ToNextPoint);
            F5.Visible = true;

            F6.Image = ImagesManager.Pause;
            F6.Tag = new EventHandler(AutoRunning_Pause);
            F6.Visible = true;


            TestForm.CurrentTestingView.Visible = true;
            // Removing the handler before adding it keeps repeated Show calls from subscribing it
            // twice, so one point change never runs it more than once.
            this.RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            this.RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
        }
        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // The event may fire off the UI thread, so the button change is marshalled onto the
            // form's thread, and skipped once the form is gone.
            if (this.TestForm != null)
                SelreFen.OS.UIHelper.UIThread(this.TestForm, () =>
                {
                    // The previous-point key stays hidden while paused or on the first test point,
                    // as there is nothing to step back to.
                    if (this.RunningInfo.State == ALVENEX.Documenting.Runtime.TRunningState.AutoRunning && !sender.IsFirstTestPoint(curPoint))
                        this.F3.Visible = true;
                    else this.F3.Visible = false;
                });
        }
        public override void Hide()
        {
            // Unsubscribing here stops point changes from toggling F3 while this state view is
            // hidden.
            this.RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            TestForm.CurrentTestingView.Visible = false;
            F2.Visible = false;
            F3.Visible = false;
            F4.Visible = false;
            F5.Visible = false;
            F6.Visible = false;
            base.Hide();
        }
        protected void AutoRunning_ToPrevPoint(object sender, EventArgs e)
        {
            // When the move back fails, the previous-point key is hidden.
            if (!TestMethod.MoveToPreviousTestPoint()) F3.Visible = false;
        }

        protected void AutoRunning_ToNextPoint(object sender, EventArgs e)
        {
            // The run only advances once the current point has been read.
            if (TestMethod.ReadingCurrentTestPoint())
                TestMethod.MoveToNextTestPoint();
        }

        protected void AutoRunning_Pause(object sender, EventArgs e)
        {
            // The current point is stopped before the state is set to Pause.
            TestMethod.StopCurrentTestPoint();
            this.RunningInfo.State = ALVENEX.Documenting.Runtime.TRunningState.Pause;
        }
        protected void AutoRunning_ToSkipPoint(object sender, EventArgs e)
        {
            TestMethod.SkipTestPoint();
        }
    }
}
