/*
 * Lays out a test info bar, two manual-input channel panels and a reference channel panel one
 * below another on the test form, adding a second device channel to the single-channel view. While
 * visible, it listens for running-point changes and hides an input panel when the current
 * composite point has no point for that panel's device. Tapping either panel's PV text opens a
 * modeless numeric box, and the entered number is written to that channel's PV. An entry on the
 * second channel also takes a reading and moves to the next point when the test method is not
 * auto-running.
 */
using ALVENEX.Documenting;
using ALVENEX.Documenting.Runtime;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.Windows.Forms;
using System;
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.UI.Components;

using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// ucTwoManualInputChannelTestingView
    /// 手动输入一字排开测试界面组件
    /// 用来显示 参考表 手动输入测试组合  的数据显示界面
    /// </summary>
    internal class ucTwoManualInputChannelTestingView : ucSingleManualInputChannelTestingView
    {
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Work happens only on a real change, so setting the same value again neither
                // resubscribes nor refreshes the panels.
                if (base.Visible != value)
                {
                    base.Visible = value;

                    // The second panel exists only when a second manual-input channel was supplied
                    // and the components have been initialized.
                    if (SeondInputChannelControl != null)
                        SeondInputChannelControl.Visible = Visible;                    

                    if (Visible)
                    { 
                        //订阅测试点状态 获得当前点开始进行测试范围确定                       
                        RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);                                 
                        // Removing before adding leaves exactly one subscription, however often
                        // the view is shown again, because delegates built from the same target
                        // and method compare equal.
                        RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
                        // Calls the handler at once with the current point and a null previous
                        // point, so panel visibility matches the current point without waiting for
                        // the next change.
                        RunningPoints_OnRunningPointChanged(this.RunningInfo.RunningPoints, RunningInfo.RunningPoints.Current, null, RunningPointChangedType.PointChanged);
                    }                   
                }
            }
        }

        protected ucManualInputIndicationChannelControl SeondInputChannelControl { get; private set; }

        protected ManualInputTestChannel SecondInputTestChannel { get; private set; }

        #region [ Constructor and Initializations ]

        public ucTwoManualInputChannelTestingView( TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            :base(testForm, refChannel ,uutChannel)
        {
            // The cast yields null when the channel is not a ManualInputTestChannel, and in that
            // case no second panel is built.
            this.SecondInputTestChannel = secondUUTChannel as ManualInputTestChannel;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes so the running-point list stops calling into this disposed view.
                this.RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);      
                this.SeondInputChannelControl = null;
                this.SecondInputTestChannel = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control is placed at the bottom of the one before it, so `top` accumulates down the
        /// form. For example, an info bar ending at 31 puts the first panel at 31 to 181, the
        /// second at 181 to 331 and the reference panel at 331.
        /// </summary>
        protected override void InitializeComponents()
        {
            this.TestInfoBar = new ucTestInfoBar();
            this.TestInfoBar.Location = new Point( 0, 1);
            this.TestInfoBar.Visible = this.Visible;
            this.TestInfoBar.Parent = this.TestForm;
            this.TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;  

            int top = this.TestInfoBar.Bottom;


            ////显示通道控制界面
            if (this.InputTestCh != null)
            {
                this.InputChannelControl = new ucManualInputIndicationChannelControl(this.InputTestCh);
                this.InputChannelControl.Location = new Point( 0, top);
                this.InputChannelControl.Size = new Size( 538, 150); 
                this.InputChannelControl.Visible = this.Visible;
                this.InputChannelControl.Parent = this.TestForm;
                // Instrument 0 names the first panel's device, and instrument 1 names the second
                // panel's device.
                if (this.RunningInfo.Task.Instruments[0] != null)
                    this.InputChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;

                top = this.InputChannelControl.Bottom;

                // Removing before adding keeps one tap handler if the components are initialized
                // more than once.
                this.InputChannelControl.textPV.Tapped -= new EventHandler(firstTextPV_Tapped);
                this.InputChannelControl.textPV.Tapped += new EventHandler(firstTextPV_Tapped);
            }

            if (this.SecondInputTestChannel != null)
            {
                this.SeondInputChannelControl = new ucManualInputIndicationChannelControl(this.SecondInputTestChannel);
                this.SeondInputChannelControl.Location = new Point(0, top);
                this.SeondInputChannelControl.Size = new Size(538, 150);
                this.SeondInputChannelControl.Visible = this.Visible;
                this.SeondInputChannelControl.Parent = this.TestForm;
                if (this.RunningInfo.Task.Instruments[1] != null)
                    this.SeondInputChannelControl.DUTName = this.RunningInfo.Task.Instruments[1].Name;
                top = this.SeondInputChannelControl.Bottom;

                this.SeondInputChannelControl.textPV.Tapped -= new EventHandler(secondTextPV_Tapped);
                this.SeondInputChannelControl.textPV.Tapped += new EventHandler(secondTextPV_Tapped);
            }

            ////显示参考控制界面
            this.RefChannelControl = new ucRefChannelControl(this.RefChannel);
            this.RefChannelControl.Location = new Point(0, top);
            this.RefChannelControl.Size = new Size(538, 150);
            this.RefChannelControl.Visible = this.Visible;
            this.RefChannelControl.Parent = this.TestForm;

        }

        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // The visibility updates run through UIHelper.UIThread on the test form, and they are
            // skipped entirely while this view is hidden.
            UIHelper.UIThread(this.TestForm,
                delegate {
                    if (this.Visible)
                    {
                        // Points that are not composite points leave both panels as they are.
                        TCompositionRunningPoint compositionPoint = curPoint as TCompositionRunningPoint;
                        if (compositionPoint != null)
                        {
                            this.InputChannelControl.Visible = (compositionPoint.FirstDevicePoint != null) ? true : false;
                            if (this.SeondInputChannelControl != null)
                                this.SeondInputChannelControl.Visible = (compositionPoint.SecondDevicePoint != null) ? true : false;
                        }
                    }
                }
            );
        }

        private void firstTextPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint curTestPoint = this.RunningInfo.RunningPoints.Current;
            
            string title = this.GetModelessNumericBoxTitle(curTestPoint);
            // Opens the box at (276, 1), titled for the current point, showing the channel's image
            // and starting from its current PV. The callback receives the number that was entered.
            ModelessNumericBox.Show( 276, 1, title, this.InputTestCh.Image, this.InputTestCh.PV, OnModelessNumericBoxPadEnterEventHandler);
        }

        private void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            // A first-channel entry only stores the value and never advances the test.
            InputTestCh.PV = value;
        }


        private void secondTextPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint curTestPoint = this.RunningInfo.RunningPoints.Current;

            string title = this.GetModelessNumericBoxTitle(curTestPoint);
            ModelessNumericBox.Show(276, 1, title, this.SecondInputTestChannel.Image, this.SecondInputTestChannel.PV, OnSecondModelessNumericBoxPadEnterEventHandler);
        }

        private void OnSecondModelessNumericBoxPadEnterEventHandler(double value)
        {
            this.SecondInputTestChannel.PV = value;
            // The test advances here only in manual mode, and only when ReadingCurrentTestPoint
            // returns true. A failed reading leaves the current point in place.
            if (TestMethod != null && TestMethod.IsAutoRunning == false)
            {
                if (TestMethod.ReadingCurrentTestPoint())
                    TestMethod.MoveToNextTestPoint();            
            }  
        }


    }
}
