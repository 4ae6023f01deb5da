/*
 * Lays out a testing view where one unit under test is read through two channels: a manual input
 * channel whose value is typed in, an optional electric channel, and the reference channel.
 * InitializeComponents stacks the controls from top to bottom on the test form, placing each one
 * at the previous control's Bottom, so a missing channel moves the rest up. The Visible override
 * passes the view's visibility on to the second channel control. Dispose releases that control
 * before handing over to the base class. Tapping the input value opens a numeric pad, and the
 * value entered there is written back to the input channel's PV.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Documenting.Runtime;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Channels;


namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal class ucOneUUTWithTwoChannelTestingView : ucSingleManualInputChannelTestingView
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="testForm">窗口</param>
        /// <param name="refChannel">标准通道</param>
        /// <param name="uutChannel">被检通道1</param>
        /// <param name="secondUUTChannel">被检通道2</param>
        public ucOneUUTWithTwoChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel)
        {
            SecondUUTChannel = secondUUTChannel;
        }

        #region Properties
        /// <summary>
        /// 获取或设置视图是否显示
        /// </summary>
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // A change is applied only when the value differs, so setting the same value again
                // reaches neither the base nor the second control.
                if (base.Visible != value)
                {
                    base.Visible = value;

                    // This stays null until InitializeComponents has run with an electric second
                    // channel.
                    if (SeondElectricChannelControl != null)
                    {
                        SeondElectricChannelControl.Visible = base.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// 获取或设置第二被检电表通道控制
        /// </summary>
        protected ucElectricChannelControl SeondElectricChannelControl
        {
            get { return _SeondElectricChannelControl; }
            private set { _SeondElectricChannelControl = value; }
        }
        private ucElectricChannelControl _SeondElectricChannelControl;

        /// <summary>
        /// 获取或设置被检通道2
        /// </summary>
        protected TestChannel SecondUUTChannel
        {
            get { return _secondUUTChannel; }
            private set { _secondUUTChannel = value; }
        }
        private TestChannel _secondUUTChannel;


        #endregion

        #region Methods
        protected override void InitializeComponents()
        {

            this.TestInfoBar = new ucTestInfoBar();
            TestInfoBar.Location = new System.Drawing.Point(0, 1);
            TestInfoBar.Visible = this.Visible;
            TestInfoBar.Parent = this.TestForm;
            TestInfoBar.RunningPointList = RunningInfo.RunningPoints;

            // startTop moves down the form as each control is placed. For example, a 150-high
            // input control placed at the bar's bottom pushes the next control 150 pixels lower.
            int startTop = TestInfoBar.Bottom;

            if (InputTestCh != null)
            {
                InputChannelControl = new ucManualInputIndicationChannelControl(InputTestCh);
                InputChannelControl.Location = new System.Drawing.Point(0, startTop);
                InputChannelControl.Size = new System.Drawing.Size(538, 150);
                InputChannelControl.Visible = Visible;
                InputChannelControl.Parent = TestForm;

                // Both channel controls show the name of the task's first instrument, so the task
                // must have at least one instrument entry.
                if (RunningInfo.Task.Instruments[0] != null)
                    InputChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;

                // Removing the handler before adding it keeps exactly one subscription on the tap
                // event.
                this.InputChannelControl.textPV.Tapped -= new EventHandler(textPV_Tapped);
                this.InputChannelControl.textPV.Tapped += new EventHandler(textPV_Tapped);

                startTop = InputChannelControl.Bottom;
            }
            // The type test is false for null or non-electric channels, so then no second control
            // is created and the reference control moves up into its place.
            if (SecondUUTChannel is ElectricTestChannel)
            {
                SeondElectricChannelControl = new ucElectricChannelControl(SecondUUTChannel as ElectricTestChannel);
                SeondElectricChannelControl.Location = new System.Drawing.Point(0, startTop);
                SeondElectricChannelControl.Size = new System.Drawing.Size(538, 150);
                SeondElectricChannelControl.Visible = Visible;
                SeondElectricChannelControl.Parent = TestForm;

                if (RunningInfo.Task.Instruments[0] != null)
                    SeondElectricChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;

                startTop = SeondElectricChannelControl.Bottom;
            }
         

            RefChannelControl = new ucRefChannelControl(RefChannel);
            RefChannelControl.Location = new System.Drawing.Point(0, startTop);
            // The reference control keeps its own width, and only its height is fixed to 150.
            RefChannelControl.Size = new System.Drawing.Size(RefChannelControl.Width, 150);
            RefChannelControl.Visible = Visible;
            RefChannelControl.Parent = TestForm;


        }
        #endregion

        #region IDispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The second channel control is disposed and the references dropped here; the
                // base class does the rest of the cleanup.
                SecondUUTChannel = null;
                if (SeondElectricChannelControl != null)
                    SeondElectricChannelControl.Dispose();
                SeondElectricChannelControl = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        void textPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            string title = GetModelessNumericBoxTitle(runningPoint);
            // The pad opens on the channel's current PV and shows the input channel's image. The
            // entered value comes back through the callback below.
            ModelessNumericBox.Show(276,
                 1, title, InputTestCh.Image, InputTestCh.PV, OnModelessNumericBoxPadEnterEventHandler);
        }
        private void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            // The number typed on the pad becomes the input channel's present value.
            InputTestCh.PV = value;
        }
    }
}
