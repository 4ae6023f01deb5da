/*
 * Shows the test screen for a device whose test points mix manually entered process readings with
 * contact (switch) points. It stacks an info bar, one of three channel panels (manual input, first
 * switch, second switch) and the reference channel panel on the test form. These controls are
 * built the first time the view becomes visible. The current running point decides which middle
 * panel is shown: a process point shows the input panel, a contact point with ProcessIndex 1 shows
 * the first switch panel, and any other contact point shows the second. Readings are entered in a
 * modeless numeric box, which opens when PV is tapped or automatically when the reference is
 * stable and on target. A confirmed value is read into the current point and may advance the test
 * to the next point.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Channels;
using SelreFen.OS;
using ALVENEX.Core.Module;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// 混合类型通道通道视图
    /// </summary>
    class ucMixtureManualInputAndContactChannelTestingView : ucChannelTestingView
    {
        /// <summary>
        /// 测试点是否是过程点
        /// </summary>
        protected bool IsProcessPointTest
        {
            get { return _IsProcessPointTest; }
            set
            {
                if (_IsProcessPointTest == value)
                    return;
                _IsProcessPointTest = value;
                
            }
        }
        /// <summary>
        /// This starts as true, so until a point change arrives, the input panel is the one shown.
        /// </summary>
        private bool _IsProcessPointTest = true;

        /// <summary>
        /// 若压力端口的是节流分压近程开关，当前测试点是否是节流分压近程开关通道的第一个开关点
        /// 若压力端口的是压差近程开关，当前色试点是否是压差开关通道的H端开关点
        /// </summary>
        private bool IsFirstContact { get; set; }

                
        /// <summary>
        /// 指示窗体可视状态
        /// </summary>
        public override bool Visible
        {
            get { return base.Visible; }
            // The setter acts only on a real change, so setting the same value again does not
            // rebuild the controls or re-apply panel visibility.
            set
            {
                if (base.Visible != value)
                {
                    base.Visible = value;
                    
                    // Controls are created only on the first show. RefChannelControl marks that
                    // InitializeComponents has run, because it is the last control created there.
                    if (RefChannelControl == null && value == true)
                    {
                        this.InitializeComponents();
                    }
                    
                    // The info bar and the reference panel simply follow the view's own
                    // visibility.
                    if(RefChannelControl != null)
                    {
                        TestInfoBar.Visible = base.Visible;
                        RefChannelControl.Visible = base.Visible;
                    }
                    // At most one of the three middle panels is visible, chosen by the same rule
                    // as in RunningPoints_OnRunningPointChanged. When the view is hidden, every
                    // branch hides all three panels, because base.Visible is then false.
                    if (this.IsProcessPointTest)
                    {
                        if (this.InputChannelControl != null)
                        {
                            this.InputChannelControl.Visible = base.Visible;
                        }
                        if (this.SwitchChannelControl != null)
                        {
                            this.SwitchChannelControl.Visible = false;
                        }
                        if (this.SecondSwitchChannelControl != null)
                        {
                            this.SecondSwitchChannelControl.Visible = false;
                        }
                    }
                    else
                    {
                        if (this.InputChannelControl != null)
                        {
                            this.InputChannelControl.Visible = false;
                        }
                        // IsFirstContact holds whatever the last point change set while the view
                        // was visible; until then it is true from the constructor.
                        if (this.IsFirstContact)
                        {
                            if (this.SwitchChannelControl != null)
                            {
                                this.SwitchChannelControl.Visible = base.Visible;
                            }
                            if (this.SecondSwitchChannelControl != null)
                            {
                                this.SecondSwitchChannelControl.Visible = false;
                            }
                        }
                        else
                        {
                            if (this.SwitchChannelControl != null)
                            {
                                this.SwitchChannelControl.Visible = false;
                            }
                            if (this.SecondSwitchChannelControl != null)
                            {
                                this.SecondSwitchChannelControl.Visible = base.Visible;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 任务信息条
        /// </summary>
        protected ucTestInfoBar TestInfoBar { get; set; }
        /// <summary>
        /// 标准通道控件
        /// </summary>
        protected ucRefChannelControl RefChannelControl { get; set; }
        /// <summary>
        /// 开关输入通道控件
        /// </summary>
        protected ucManualInputIndicationChannelControl InputChannelControl { get; set; }
        /// <summary>
        /// 开关输入通道
        /// </summary>
        protected ManualInputTestChannel InputTestCh { get; set; }
        /// <summary>
        /// 开关量通道
        /// </summary>
        protected SwitchTestChannel SwitchTestCh { get; set; }
        /// <summary>
        /// 开关量输入 -- 控件
        /// </summary>
        protected ucSwitchChannelControl SwitchChannelControl { get; set; }
        /// <summary>
        /// 第二个开关量通道
        /// </summary>
        protected SwitchTestChannel SecondSwitchTestCh { get; set; }
        /// <summary>
        /// 开关量输入 -- 控件
        /// </summary>
        protected ucSwitchChannelControl SecondSwitchChannelControl { get; set; }

        /// <summary>
        /// 创建ucMixtureManualInputAndContactChannelTestingView
        /// </summary>
        /// <param name="testForm"></param>
        /// <param name="refChannel">标准通道(通道2)</param>
        /// <param name="uutChannel">被测压力通道(通道1)</param>
        /// <param name="swTestChannel">被测开关量通</param>
        /// <param name="secondSwTestChannel">被测第二个开关量(通道3)</param>
        public ucMixtureManualInputAndContactChannelTestingView(
            TestForm testForm, 
            RefTestChannel refChannel, 
            TestChannel uutChannel, 
            SwitchTestChannel swTestChannel,
            SwitchTestChannel secondSwTestChannel): 
            base(testForm, refChannel, uutChannel)
        {
            
            // The cast gives null when the tested channel is not a ManualInputTestChannel. In that
            // case no input panel is built, the tap handler is never attached, and automatic
            // reading on stability is skipped.
            this.InputTestCh = uutChannel as ManualInputTestChannel;
            this.SwitchTestCh = swTestChannel;
            this.SecondSwitchTestCh = secondSwTestChannel;
            // Treats the first contact point as current until a point change says otherwise.
            this.IsFirstContact = true;
           
        }

        /// <summary>
        /// 释 放 资 源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the running point list so that the list stops calling this view
            // after it is disposed.
            if (disposing)
            {
                this.RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;
                this.TestInfoBar = null;
                this.InputTestCh = null;
                this.InputChannelControl = null;
                this.SwitchChannelControl = null;
                this.SecondSwitchChannelControl = null;
                if (RefChannel != null)
                {
                    RefChannel.OnStableChanged -= this.RefChannel_OnStableChanged;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 构造模拟/开关量输入指示测试视图
        /// </summary>
        protected virtual void InitializeComponents()
        {

            //标题栏
            TestInfoBar = new ucTestInfoBar();
            TestInfoBar.Location = new System.Drawing.Point(0, 1);
            TestInfoBar.Visible = this.Visible;
            TestInfoBar.Parent = TestForm;
            // The info bar shows the same running point list whose changes drive the panel
            // switching below.
            TestInfoBar.RunningPointList = RunningInfo.RunningPoints;

            // All three middle panels are placed at this same top, directly under the info bar,
            // because only one of them is shown at a time.
            int netTop = TestInfoBar.Bottom; //用于下面控件定位，依据TestInfoBar的底部
            if (this.SwitchTestCh != null)
            {
                //开关输入
                SwitchChannelControl = new ucSwitchChannelControl(this.SwitchTestCh);//创建开关控件
                SwitchChannelControl.Location = new System.Drawing.Point(0, netTop);
                SwitchChannelControl.Size = new System.Drawing.Size(538, 220);
                // Shown only for a contact point while the view is visible; with
                // IsProcessPointTest starting as true, it starts hidden.
                SwitchChannelControl.Visible = !this.IsProcessPointTest && this.Visible;//默认开关控件不显示
                SwitchChannelControl.Parent = this.TestForm;
                // Each panel shows the name of the task's first instrument, and the name is copied
                // only when that entry is not null.
                if (RunningInfo.Task.Instruments[0] != null)
                {
                    this.SwitchChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
                }
                
            }

            //第二个开关输入
            if (this.SecondSwitchTestCh != null)
            {
                SecondSwitchChannelControl = new ucSwitchChannelControl(this.SecondSwitchTestCh);//创建开关控件
                SecondSwitchChannelControl.Location = new System.Drawing.Point(0, netTop);
                SecondSwitchChannelControl.Size = new System.Drawing.Size(538, 220);
                // Always starts hidden; it is shown only after a contact point whose ProcessIndex
                // is not 1 becomes current.
                SecondSwitchChannelControl.Visible = false;//默认开关控件不显示
                SecondSwitchChannelControl.Parent = this.TestForm;
                if (RunningInfo.Task.Instruments[0] != null)
                {
                    this.SecondSwitchChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
                }
                
            }

            if (this.InputTestCh != null)
            {
                //被测输入通道
                InputChannelControl = new ucManualInputIndicationChannelControl(this.InputTestCh);//创建被测通道控件
                InputChannelControl.Location = new System.Drawing.Point(0, netTop);
                InputChannelControl.Size = new System.Drawing.Size(538, 220);
                // Shown only for a process point while the view is visible.
                InputChannelControl.Visible = this.IsProcessPointTest ? this.Visible : false;//默认被测通道控件不显示
                InputChannelControl.Parent = this.TestForm;
                if (RunningInfo.Task.Instruments[0] != null)
                {
                    this.InputChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
                }

                //如果开关量输入存在，点击输入PV，如果开关量输入不存在，不做任何响应。
                InputChannelControl.textPV.Tapped -= textPV_Tapped;
                InputChannelControl.textPV.Tapped += textPV_Tapped;
                // The reference panel goes below the input panel when one exists, otherwise
                // straight under the info bar. With a 220-pixel input panel, its top is the info
                // bar's bottom plus 220.
                netTop = InputChannelControl.Bottom;
            }
            //标准通道
            RefChannelControl = new ucRefChannelControl(this.RefChannel);
            RefChannelControl.Location = new System.Drawing.Point(0, netTop);
            RefChannelControl.Size = new System.Drawing.Size(538, 230);
            RefChannelControl.Visible = this.Visible;
            RefChannelControl.Parent = this.TestForm;
            // Both subscriptions start only when the view is first shown, not in the constructor;
            // Dispose removes both.
            RefChannel.OnStableChanged += RefChannel_OnStableChanged;
            RunningInfo.RunningPoints.OnRunningPointChanged += RunningPoints_OnRunningPointChanged;
        }





        /// <summary>
        /// When TestMethod is missing or auto-running, this returns at once. Otherwise the checks
        /// run through UIHelper.UIThread on TestForm, so Visible and the controller state are read
        /// on the form's thread.
        /// </summary>
        void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            /*** 如果测试步骤处于自动暂停步骤，不启动自动读数 ***/
            if (TestMethod == null || TestMethod.IsAutoRunning)
                return;

            UIHelper.UIThread(this.TestForm, () =>
            {
                /*** 只有标准值达到目标时，并且标准通道稳定，自动读取数值 ***/
                if (stabled && InputTestCh != null && Visible && RefChannel.Controller.TargetArrived && RunningInfo.RunningPoints.Current is TProcessRunningPoint)
                {
                    // The reading is taken only when the reference is stable, an input channel
                    // exists, the view is visible, the controller reports
                    // the target reached and the current point is a process point. It then opens
                    // the same entry box as a tap.
                    textPV_Tapped(null, EventArgs.Empty);
                }
            });

        }
        /// <summary>
        /// 点击textPV, 修改开关量预测试输入值
        /// </summary>
        void textPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint currentPoint = RunningInfo.RunningPoints.Current;

            // The box title is built from the current running point.
            string title = GetModelessNumericBoxTitle(currentPoint);

            // The box opens at (276, 1) holding the channel's present PV, and the confirmed value
            // goes to OnModelessNumericBoxPadEnterEventHandler. Both callers reach this only when
            // InputTestCh exists: the tap handler is attached only together with an input panel,
            // and the stability handler checks for it.
            ModelessNumericBox.Show(276, 1, title, InputTestCh.Image, InputTestCh.PV, OnModelessNumericBoxPadEnterEventHandler);
        }

        /// <summary>
        /// 处理测试项目确认事件
        /// </summary>
        /// <param name="value"></param>
        void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            // The entered value becomes the channel's PV before any reading is taken.
            InputTestCh.PV = value;
            // During an automatic run only PV is updated. Otherwise the current point is read at
            // once, and the test moves to the next point only when ReadingCurrentTestPoint returns
            // true.
            if (TestMethod != null && !TestMethod.IsAutoRunning)
            { 
                //如果当前测试点正在读数，那么开始自动读取数据。
                if (TestMethod.ReadingCurrentTestPoint())
                     TestMethod.MoveToNextTestPoint();
            }
               
        }
        /// <summary>
        /// 处理测试点变化
        /// </summary>
        /// <param name="sender">测试点列表</param>
        /// <param name="curPoint">当前测试点</param>
        /// <param name="prePoint">前测试点</param>
        /// <param name="changedType">变化类型</param>
        protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // Runs on the form's thread. IsProcessPointTest is updated even while the view is
            // hidden, so the Visible setter picks the right branch later, but IsFirstContact
            // changes only while the view is visible.
            UIHelper.UIThread(this.TestForm, () =>
            {
                this.IsProcessPointTest = curPoint is TProcessRunningPoint;
                if (this.Visible)
                {
                    if (this.IsProcessPointTest)
                    {
                        if (this.InputChannelControl != null)
                        {
                            this.InputChannelControl.Visible = this.Visible;
                        }
                        if (this.SwitchChannelControl != null)
                        {
                            this.SwitchChannelControl.Visible = false;
                        }
                        if (this.SecondSwitchChannelControl != null)
                        {
                            this.SecondSwitchChannelControl.Visible = false;
                        }
                    }
                    else 
                    {
                        TContactRunningPoint tBaseContactRunningPoint = curPoint as TContactRunningPoint;
                        // ProcessIndex 1 selects the first switch panel. Any other index, or a
                        // point that is not a TContactRunningPoint, selects the second: a contact
                        // point with ProcessIndex 2, for example, shows SecondSwitchChannelControl
                        // and hides the other two panels.
                        this.IsFirstContact = tBaseContactRunningPoint != null && tBaseContactRunningPoint.ProcessIndex == 1;
                        if (this.InputChannelControl != null)
                        {
                            this.InputChannelControl.Visible = false;
                        }
                        if (this.IsFirstContact)
                        {
                            if (this.SwitchChannelControl != null)
                            {
                                this.SwitchChannelControl.Visible = this.Visible;
                            }
                            if (this.SecondSwitchChannelControl != null)
                            {
                                this.SecondSwitchChannelControl.Visible = false;
                            } 
                        }
                        else
                        {
                            if (this.SwitchChannelControl != null)
                            {
                                this.SwitchChannelControl.Visible = false;
                            }
                            if (this.SecondSwitchChannelControl != null)
                            {
                                this.SecondSwitchChannelControl.Visible = this.Visible;
                            } 
                        }
                    }

                }
            });
        }

    }
}
