/*
 * Builds a test screen from a TRunningInfo. It picks indicator and output test channels by the
 * kinds of the indicating channels and by whether the task has exactly one instrument. From these
 * it creates the matching channel view, table view and TestMethod. It then registers one state
 * view per running state and subscribes to state changes. On each change, on the UI thread, it
 * hides the previous state's view and shows the new one. The constructor sets IsSingleUUT before
 * building views, because the view and method choice branches on it. Only after that are the state
 * views installed and the state set to Ready.
 */
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.UI.Components;

using ALVENEX.Core.Module;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;

using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.StateViews;
using ALVENEX.UI.Documenting.Test.TestingViews;

namespace ALVENEX.UI.Documenting.Test
{
    /// <summary>
    /// Subclasses may override either initializer; the constructor calls both in a fixed order.
    /// </summary>
    public class TypicalTestForm : TestForm
    {
        #region Protected Override Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// This is true only when the task has exactly one instrument; it is set once in the
        /// constructor.
        /// </summary>
        public bool IsSingleUUT
        {
            get { return _IsSingleUUT; }
            private set { _IsSingleUUT = value; }
        }
        #endregion

        #region Private Members
        private System.ComponentModel.IContainer components = null;        
        private bool _IsSingleUUT = true;
        #endregion

        #region Constructor
        /// <summary>
        /// The order matters: IsSingleUUT is read by InitializeTestingViewAndMethods, and the state
        /// views are built after the testing views exist.
        /// </summary>
        public TypicalTestForm(string title, TRunningInfo runningInfo)
            : base(runningInfo)
        {
            InitializeComponent();
            // A task with 0 or 3 instruments counts as not single, just as one with 2 does, and
            // takes the two-instrument branch.
            IsSingleUUT = RunningInfo.Task.InstrumentsCount == 1 ? true : false;
            InitializeTestingViewAndMethods();
            InitializeStateViews();
        }
        #endregion

        #region Protected Virtual Methods        
        /// <summary>
        /// When IndicatingChannels is null, this returns before creating any view or TestMethod, so
        /// CurrentTestingView is left unset.
        /// </summary>
        protected virtual void InitializeTestingViewAndMethods()
        {
            if (RunningInfo.IndicatingChannels == null) return;

            Channels.RefTestChannel refChannel = new Channels.RefTestChannel(RunningInfo); 

            // 输入通道
            Channels.TestChannel indicatorChannel = null;
            // The first indicating channel is always the indicator. If it is neither manual input
            // nor electrical, indicatorChannel stays null.
            BaseChannel channel = RunningInfo.IndicatingChannels[0];
            if (channel is ManualInputChannel) 
            {
                ManualInputChannel inChannel = channel as ManualInputChannel;
                // The first and second manual channels get different item images (Ch_First_Item
                // here, Ch_Second_Item for the second), so they can be told apart on screen.
                inChannel.Image = ALVENEX.Resources.ImagesManager.Ch_First_Item;
                indicatorChannel = new Channels.ManualInputTestChannel(RunningInfo, inChannel);
            }
            else if (channel is ElectricalChannel) 
                indicatorChannel = new Channels.ElectricTestChannel(RunningInfo, channel as ElectricalChannel);

            ucChannelTestingView channelView = null;
            ucTableTestingView tableView = null;

            Channels.TestChannel outChannel; // 可控源通道

            // 单台被检
            if (IsSingleUUT)
            {
                // 混合输入
                if (RunningInfo.IndicatingChannels.Length == 2 &&
                    indicatorChannel is Channels.ManualInputTestChannel && RunningInfo.IndicatingChannels[1] is ElectricalChannel)
                {
                    // Mixed input: a manual indicator plus a second electrical channel, which
                    // becomes the output channel for both views and the method.
                    outChannel = new Channels.ElectricTestChannel(RunningInfo, RunningInfo.IndicatingChannels[1] as ElectricalChannel);

                    channelView = new ucOneUUTWithTwoChannelTestingView(this, refChannel, indicatorChannel, outChannel);
                    tableView = new ucOneUUTWithTwoTableTestingView(this, refChannel, indicatorChannel, outChannel);
                    TestMethod = new SingleUUTWithTwoChannelTestMethod(this, RunningInfo, refChannel, indicatorChannel, outChannel);
                }
                // 手动仪表与接点开关 复合输入通道
                else if (indicatorChannel is ManualInputTestChannel && RunningInfo.IsContactExist)
                {
                    // Contact case: the first contact point's switch channel is always used, and a
                    // second one only when a non-null second point exists. Only the views receive
                    // the switch channels; the test method gets the indicator alone.
                    Channels.SwitchTestChannel swChannel = new SwitchTestChannel(RunningInfo, RunningInfo.ContactPoints[0].SWChannel as SwitchChannel);
                    Channels.SwitchTestChannel swChannel_b = null;
                    if (RunningInfo.ContactPoints.Count > 1 && RunningInfo.ContactPoints[1] != null)
                        swChannel_b = new SwitchTestChannel(RunningInfo, RunningInfo.ContactPoints[1].SWChannel as SwitchChannel);

                    channelView = new ucMixtureManualInputAndContactChannelTestingView(this, refChannel, indicatorChannel, swChannel, swChannel_b);
                    tableView = new ucMixtureManualInputAndContactTableTestingView(this, refChannel, indicatorChannel, swChannel, swChannel_b);
                    TestMethod = new SingleUUTWithContactTestMethod(this, RunningInfo, refChannel, indicatorChannel);
                }
                else
                {
                    // Any other single-instrument setup uses the plain method; only the view types
                    // depend on the indicator kind.
                    TestMethod = new SingleUUTTestMethod(this, RunningInfo, refChannel, indicatorChannel);

                    // An electrical indicator gets a transmitter table when the first instrument
                    // is a TransmitterInstrument. Any other indicator, including a null one, gets
                    // the manual-input views.
                    if (indicatorChannel is ElectricTestChannel)
                    {
                        channelView = new ucSingleElecticChannelTestingView(this, refChannel, indicatorChannel);

                        // Transmitter 表格
                        if (RunningInfo.Task.InstrumentsCount > 0 && RunningInfo.Task.Instruments[0] is ALVENEX.Documenting.Instruments.TransmitterInstrument)
                            tableView = new ucTransmitterTableTestingView(this, refChannel, indicatorChannel);
                        else
                            tableView = new ucSingleTableTestingView(this, refChannel, indicatorChannel);
                    }
                    else
                    {
                        channelView = new ucSingleManualInputChannelTestingView(this, refChannel, indicatorChannel);
                        tableView = new ucSingleManualInputTableTestingView(this, refChannel, indicatorChannel);
                    }
                }
            }
            // 双台被检
            else
            {
                outChannel = null;
                // The two-instrument branch reads the second indicating channel, so it needs at
                // least two entries; that channel becomes the output channel.
                BaseChannel channel_b = RunningInfo.IndicatingChannels[1];
                if (channel_b is ManualInputChannel) 
                {
                    ManualInputChannel inChannel_b = channel_b as ManualInputChannel;
                    inChannel_b.Image = ALVENEX.Resources.ImagesManager.Ch_Second_Item;
                    outChannel = new Channels.ManualInputTestChannel(RunningInfo, inChannel_b);
                }
                else if (channel_b is ElectricalChannel) 
                    outChannel = new Channels.ElectricTestChannel(RunningInfo, channel_b as ElectricalChannel);

                TestMethod = new TwoUUTTestMethod(this, RunningInfo, refChannel, indicatorChannel, outChannel);

                // Only matching pairs (both electrical or both manual) get views. A mixed pair
                // leaves both views null, so the test method is created with nothing to show.
                if (indicatorChannel is ElectricTestChannel && outChannel is ElectricTestChannel)
                {
                    channelView = new ucTwoChannelTestingView(this, refChannel, indicatorChannel, outChannel);
                    tableView = new ucTwoTableTestingView(this, refChannel, indicatorChannel, outChannel);
                }
                else if (indicatorChannel is ManualInputTestChannel && outChannel is ManualInputTestChannel)
                {
                    channelView = new ucTwoManualInputChannelTestingView(this, refChannel, indicatorChannel, outChannel);
                    tableView = new ucTwoManualInputTableTestingView(this, refChannel, indicatorChannel, outChannel);
                }
            }


            // The channel view is added before the table view, so it comes first in
            // TestingViewList; null views are skipped.
            if (channelView != null)
                TestingViewList.Add(channelView);
            if (tableView != null)
                TestingViewList.Add(tableView);

            // The channel view is the one shown first; it is null whenever no channel view was
            // built.
            CurrentTestingView = channelView;
        }

        protected virtual void InitializeStateViews()
        {
            bool refChannelEnabled = RunningInfo.IsSingleUUT;
            bool outChannelEnabled = true;
            // The categories that start with the output channel off (level compensators, analysers and the like) are
            // not instrument categories of this version: every task keeps it on.
            StateViews[TRunningState.Ready] = new ReadyTestStateView(this, outChannelEnabled);

            // 手动运行
            StateViews[TRunningState.ManualRunning] = new ManualRunningTestStateView(this);
            // 手动暂停
            StateViews[TRunningState.ManualPause] = new ManualPauseTestStateView(this);
            // 自动运行
            StateViews[TRunningState.AutoRunning] = new AutoRunningTestStateView(this);
            // 自动暂停
            StateViews[TRunningState.Pause] = new AutoPauseTestStateView(this);
            // 结束
            StateViews[TRunningState.Finished] = new FinishedTestStateView(this);

            // The handler is attached before the state is set to Ready, so any notification raised
            // by that assignment reaches it.
            RunningInfo.OnRunningStateChanged += new RunningStateChangedHandle(TypicalTest_OnRunningStateChanged);

            RunningInfo.State = TRunningState.Ready;
        }

        /// <summary>
        /// The view switch is handed to UIHelper.UIThread with this form, since state changes may
        /// be raised off the UI thread. Layout is suspended so the hide and the show land in one
        /// layout pass. The ContainsKey checks skip states without a registered view, such as a
        /// previous state that was never set.
        /// </summary>
        void TypicalTest_OnRunningStateChanged(TRunningInfo sender, TRunningState state, TRunningState preState)
        {
            SelreFen.OS.UIHelper.UIThread(this, delegate()
            {
                this.SuspendLayout();
                if (StateViews.ContainsKey(preState))
                    StateViews[preState].Hide();
                if (StateViews.ContainsKey(state))
                    StateViews[state].Show();
                this.ResumeLayout();
            });
        }
        #endregion
    }
}
