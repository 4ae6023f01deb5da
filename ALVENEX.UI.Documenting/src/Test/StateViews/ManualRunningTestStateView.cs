/*
 * Binds the test form's function keys to manual stepping through test points and keeps the current
 * testing view shown while this state is active. Each key's Tag carries the EventHandler it
 * triggers: F2 switches testing views, F4 moves back, F5 skips and F6 reads and advances. Show
 * subscribes to running-point changes so F4 is shown only away from the first test point, and Hide
 * unsubscribes before hiding everything.
 */
using System;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Runtime;
using SelreFen.IO.Profile;
using SelreFen.IO.Log;
using ALVENEX.Module.Controller;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Instruments;
using SelreFen.OS;
using ALVENEX.UI.Documenting.Test.TestingViews;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    class ManualRunningTestStateView : TestStateView
    {
        public ManualRunningTestStateView(TestForm testForm)
            : base(testForm)
        {
        }

        #region IView 成员

        public override void Show()
        {
            // F2 is offered only when there is more than one testing view, showing the next view's
            // image; otherwise its image and handler are cleared so the key does nothing.
            if (this.TestForm.TestingViewList.Count > 1)
            {
                this.F2.Image = this.TestForm.NextTestingView.Image;
                this.F2.Tag = new EventHandler(SwitchTestingView);
                this.F2.Visible = true;
            }
            else   //单通道的时候，就不显示‘上一个通道’按钮了
            {
                this.F2.Image = null;
                this.F2.Tag = null;
                this.F2.Visible = false;
            }

            this.F3.Image = null;
            this.F3.Tag = null;
            this.F3.Visible = false;

            this.F4.Image = ImagesManager.PrevPoint;
            this.F4.Tag = new EventHandler(ManualRunning_ToPrevPoint);
            // F4 starts hidden; RunningPoints_OnRunningPointChanged shows it once the current
            // point is no longer the first test point.
            this.F4.Visible = false;
            this.F5.Image = ImagesManager.SkipPoint;
            this.F5.Tag = new EventHandler(ManualRunning_ToSkipPoint);
            this.F5.Visible = true;
            this.F6.Image = ImagesManager.NextPoint;
            this.F6.Tag = new EventHandler(ManualRunning_ToNextPoint);
            this.F6.Visible = true;

            this.TestForm.CurrentTestingView.Visible = true;

            // Removing before adding means repeated Show calls leave one subscription, so each
            // point change runs the handler once.
            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
        }

        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            if (this.TestForm != null)
            {
                // The visibility change is routed through TestForm.UIThread, since the event is
                // raised by the running-point list rather than by a control.
                this.TestForm.UIThread(delegate()
                {
                    if (!sender.IsFirstTestPoint(curPoint)) this.F4.Visible = true;
                    else this.F4.Visible = false;
                });
            }
        }

        public override void Hide()
        {
            // Unsubscribing first stops later point changes from showing F4 again while this state
            // is hidden.
            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);

            this.TestForm.CurrentTestingView.Visible = false;
            this.F2.Visible = false;
            this.F4.Visible = false;
            this.F5.Visible = false;
            this.F6.Visible = false;

            base.Hide();
        }

        #endregion

        #region ManualRunning Event Handler
        
        protected void ManualRunning_ToPrevPoint(object sender, EventArgs e)
        {
            // If the move back fails, F4 is hidden, because there is no earlier point to return
            // to.
            if (!TestMethod.MoveToPreviousTestPoint())
                this.F4.Visible = false;
        }

        protected void ManualRunning_ToNextPoint(object sender, EventArgs e)
        {
            // The point advances only when reading the current point succeeds; otherwise the test
            // stays on it.
            if (TestMethod.ReadingCurrentTestPoint())
            {
                TestMethod.MoveToNextTestPoint();
            }
        }

        protected void ManualRunning_ToSkipPoint(object sender, EventArgs e)
        {
            TestMethod.SkipTestPoint();
        }

        #endregion

    }
}
