/*
 * Builds the test page for checking an RTD against a dial gauge. The constructor runs the designer
 * setup, records whether the task has a single instrument, and then builds the test channels, test
 * method and testing views from the first indicating channel. Last, it registers one state view
 * per running state and moves the run to Ready. From then on, each running-state change hides the
 * previous state's view and shows the new one.
 */
using System.ComponentModel;
using SelreFen.OS;
using System.Windows.Forms;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Test.TestingViews;
using ALVENEX.UI.Documenting.Test.StateViews;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using SelreFen.IO.Log;
using ALVENEX.Core.Module;
using ALVENEX.UI.Base;
using ALVENEX.Module;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;
using SelreFen.SensorLib;

namespace ALVENEX.UI.Documenting.Test
{
    /// <summary>
    /// RTD和表笔的校验页面
    /// </summary>
    public class RTDDialGaugeTestForm : TestForm
    {
        #region Local variable
        /// <summary>
        /// Defaults to true and is reassigned only in the constructor.
        /// </summary>
        bool _IsSingleUUT = true;
        public bool IsSingleUUT
        {
            get { return _IsSingleUUT; }
            private set { _IsSingleUUT = value; }
        }
        private System.ComponentModel.IContainer components = null;
        #endregion
        public RTDDialGaugeTestForm(string title, TRunningInfo runningInfo)
            : base(runningInfo)
        {
            InitializeComponent();
            // True only when the task has exactly one instrument, for example 1 gives true and 2
            // gives false.
            IsSingleUUT = RunningInfo.Task.InstrumentsCount == 1;
            InitializeTestingViewAndMethods();
            InitializeStateViews();
        }

        /// <summary>
        /// Returns early without a test method or views when there are no indicating channels. The
        /// channel's runtime type picks the wrapper: a ManualInputChannel gets the first-item image
        /// and a ManualInputTestChannel, an ElectricalChannel gets an ElectricTestChannel, and any
        /// other type leaves the wrapper null.
        /// </summary>
        protected virtual void InitializeTestingViewAndMethods()
        {
            if (RunningInfo.IndicatingChannels == null) return;
            //初始化参考通道
            RefTestChannel measureTestChannel = new RefTestChannel(RunningInfo);
            //初始化指示通道
            TestChannel indicTestChannel = null;
            BaseChannel indicChannel = RunningInfo.IndicatingChannels[0];
            if (indicChannel is ManualInputChannel)
            {
                ManualInputChannel manualChannel = indicChannel as ManualInputChannel;
                manualChannel.Image = ImagesManager.Ch_First_Item;
                indicTestChannel = new ManualInputTestChannel(RunningInfo, manualChannel);
            }
            else if (indicChannel is ElectricalChannel)
                indicTestChannel = new ElectricTestChannel(RunningInfo, indicChannel as ElectricalChannel);

            //增加基准和测试通道
            TestChannel stdTestChannel = null;
            BaseChannel stdChannel = RunningInfo.IndicatingChannels[0];
            if (stdChannel is ManualInputChannel)
            {
                ManualInputChannel manualChannel = stdChannel as ManualInputChannel;
                manualChannel.Image = ImagesManager.Ch_First_Item;
                stdTestChannel = new ManualInputTestChannel(RunningInfo, manualChannel);
            }
            else if (stdChannel is ElectricalChannel)
                stdTestChannel = new ElectricTestChannel(RunningInfo, stdChannel as ElectricalChannel);

            // The test method pairs the reference channel with the indicating test channel built
            // above.
            this.TestMethod = new RTDDialGaugeTestMethod(this, RunningInfo, measureTestChannel, indicTestChannel);

            // Views are created only for an electrical indicating channel; for a manual-input
            // channel both stay null.
            ucChannelTestingView channelView = null;
            ucTableTestingView tableView = null;
            
            //根据不同的仪表通道设置viewer   
            // 电表
            if (indicTestChannel is ElectricTestChannel)
            {
                channelView = new ucRTDDialGaugeTestView(this, measureTestChannel,
                    indicTestChannel, indicTestChannel);
                tableView = new ucRTDDialGaugeTableTestView(this, measureTestChannel,
                    indicTestChannel, indicTestChannel);
            }

            // Null views are skipped, so TestingViewList holds only views that were actually
            // created.
            if (channelView != null) TestingViewList.Add(channelView);
            if (tableView != null) TestingViewList.Add(tableView);

            // Starts on the channel view, which is null when no views were created.
            this.CurrentTestingView = channelView;
        }

        protected virtual void InitializeStateViews()
        {
            bool CanEditManualPoint = RunningInfo.IsSingleUUT;
            bool CanDrawerTable = true;

            // Six views, keyed by TRunningState; a state without an entry simply shows nothing in
            // the change handler.
            StateViews[TRunningState.Ready] = new ReadyTestStateView(this, CanDrawerTable);
            StateViews[TRunningState.ManualRunning] = new ManualRunningTestStateView(this);
            StateViews[TRunningState.ManualPause] = new ManualPauseTestStateView(this);

            StateViews[TRunningState.AutoRunning] = new AutoRunningTestStateView(this);
            StateViews[TRunningState.Pause] = new AutoPauseTestStateView(this);

            StateViews[TRunningState.Finished] = new FinishedTestStateView(this);

            // Subscribing before assigning Ready means any change event raised by that assignment
            // already reaches the handler.
            RunningInfo.OnRunningStateChanged += new RunningStateChangedHandle(TypicalTest_OnRunningStateChanged);
            RunningInfo.State = TRunningState.Ready;
        }

        void TypicalTest_OnRunningStateChanged(TRunningInfo sender, TRunningState state, TRunningState preState)
        {
            // The swap runs through UIHelper.UIThread with this form. Layout is suspended so that
            // hiding the old view and showing the new one are laid out together. ContainsKey
            // guards against states that have no registered view.
            UIHelper.UIThread(this, delegate
            {
                this.SuspendLayout();
                //隐藏改变前的窗口
                if (this.StateViews.ContainsKey(preState))
                    this.StateViews[preState].Hide();
                //显示改变后的窗口
                if (this.StateViews.ContainsKey(state))
                    this.StateViews[state].Show();
                this.ResumeLayout();
            });
        }

        /// <summary>
        /// 释放使用完的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not during finalization,
            // and only when the designer has created one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法。不要使用代码编徇程序修改此方法的内容
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RTDDialGaugeTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "RTDDialGaugeTestForm";
            this.Text = "RTDDialGaugeTestForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
