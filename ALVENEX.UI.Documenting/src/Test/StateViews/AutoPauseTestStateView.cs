/*
 * Test state view shown when an automatic run pauses by itself. It keeps the running view's
 * buttons, hides F3 to F5, and turns F6 into a continue button.
 */
using System;
using ALVENEX.Resources;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    class AutoPauseTestStateView : AutoRunningTestStateView
    {
        public AutoPauseTestStateView(TestForm testForm)
            : base(testForm)
        {

        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        public override void Show()
        {
            base.Show();
            F3.Visible = F4.Visible =F5.Visible= false;
            F6.Image = ImagesManager.Start;
            F6.Tag = new EventHandler(this.AutoPause_Continue);
            F6.Visible = true;
        }
        /// <summary>
        /// F6键被按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void AutoPause_Continue(object sender, EventArgs e)
        {
            //重新启动测试
            TestMethod.RestartCurrentTestPoint();
            // The current point is restarted before the state returns to AutoRunning, so the run
            // resumes from that point.
            RunningInfo.State = ALVENEX.Documenting.Runtime.TRunningState.AutoRunning;
        }
        
    }
}
