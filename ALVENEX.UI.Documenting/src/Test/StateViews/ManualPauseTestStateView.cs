/*
 * Sets the function-key buttons for the manual-pause state. F4 and F5 are cleared and hidden, and
 * F6 gets the start image and a handler that puts the run back into manual running.
 */
using System;
using TRunningState = ALVENEX.Documenting.Runtime.TRunningState;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.Resources;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    class ManualPauseTestStateView : TestStateView
    {
        public ManualPauseTestStateView(TestForm testForm)
            : base(testForm)
        {
        }
        public override void Show()
        {
            // Clearing Tag as well as Image leaves F4 and F5 without a handler while the run is
            // paused.
            F4.Image = null;
            F4.Tag = null;
            F4.Visible = false;
            F5.Image = null;
            F5.Tag = null;
            F5.Visible = false;
            F6.Image = ImagesManager.Start;
            F6.Tag = new EventHandler(ManualPause_ToContinue);
        }
        protected void ManualPause_ToContinue(object sender, EventArgs e)
        {
            RunningInfo.State = TRunningState.ManualRunning;
        }
    }
}
