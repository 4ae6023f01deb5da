/*
 * Shows a single manually entered channel as a vertical stack on the test form: the test info bar,
 * a manual input control when the unit channel is a manual input channel, and the reference
 * channel control. The controls are built on the first show and are parented to the form rather
 * than to this view, so the Visible setter forwards visibility to each of them. The operator types
 * readings into a modeless numeric pad, opened by tapping the value box or automatically when the
 * reference becomes stable at its target. Each entry sets the channel's PV and, in manual mode,
 * lets the test method read the point and advance.
 */
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal class ucSingleManualInputChannelTestingView : ucChannelTestingView
    {
        /// <summary>
        /// A null RefChannelControl marks controls that have not been built yet. They are created
        /// on the first show through the virtual InitializeComponents, so a derived view's override
        /// also runs from here.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (this.Visible != value)
                {
                    base.Visible = value;
                    if (this.RefChannelControl == null && value) this.InitializeComponents();
                    if (this.RefChannelControl != null)
                    {
                        this.TestInfoBar.Visible = this.Visible;
                        this.RefChannelControl.Visible = this.Visible;
                        if (this.InputChannelControl != null)
                            this.InputChannelControl.Visible = this.Visible;
                    }
                }
            }
        }

        protected ucTestInfoBar TestInfoBar { get; set; }

        protected ucRefChannelControl RefChannelControl { get; set; }

        protected ucManualInputIndicationChannelControl InputChannelControl { get; set; }

        /// <summary>
        /// Null when the unit channel is not a ManualInputTestChannel, and derived views may assign
        /// their own channel.
        /// </summary>
        protected ManualInputTestChannel InputTestCh { get; set; }

        public ucSingleManualInputChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
            // The as cast leaves InputTestCh null for other channel types instead of throwing.
            this.InputTestCh = uutChannel as ManualInputTestChannel;
        }

        /// <summary>
        /// Removes the stable handler subscribed in InitializeComponents and drops the control
        /// references before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.TestInfoBar = null;
                this.InputTestCh = null;
                this.InputChannelControl = null;
                if (this.RefChannel != null)
                {
                    this.RefChannel.OnStableChanged -= this.RefChannel_OnStableChanged;
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void InitializeComponents()
        {
            this.TestInfoBar = new ucTestInfoBar();
            this.TestInfoBar.Location = new System.Drawing.Point(0, 1);
            this.TestInfoBar.Visible = this.Visible;
            this.TestInfoBar.Parent = this.TestForm;
            this.TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;

            // Each control is placed at the bottom of the previous one, so without an input
            // channel the reference control sits right under the info bar.
            int bottom = this.TestInfoBar.Bottom;
            if (this.InputTestCh != null)
            {
                this.InputChannelControl = new ucManualInputIndicationChannelControl(this.InputTestCh);
                this.InputChannelControl.Location = new System.Drawing.Point(0, bottom);
                this.InputChannelControl.Size = new System.Drawing.Size(538, 220);
                this.InputChannelControl.Visible = this.Visible;
                this.InputChannelControl.Parent = this.TestForm;
                if (this.RunningInfo.Task.Instruments[0] != null)
                    this.InputChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
                // Removing before adding keeps a single Tapped subscription if the controls are
                // built again.
                this.InputChannelControl.textPV.Tapped -= this.textPV_Tapped;
                this.InputChannelControl.textPV.Tapped += this.textPV_Tapped;
                bottom = this.InputChannelControl.Bottom;
            }
            this.RefChannelControl = new ucRefChannelControl(this.RefChannel);
            this.RefChannelControl.Location = new System.Drawing.Point(0, bottom);
            this.RefChannelControl.Size = new System.Drawing.Size(538, 230);
            this.RefChannelControl.Visible = this.Visible;
            this.RefChannelControl.Parent = this.TestForm;

            // This subscription lets a stable reference open the entry pad, and Dispose removes
            // it.
            this.RefChannel.OnStableChanged += this.RefChannel_OnStableChanged;
        }

        private void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            // Unlike the advance step in the pad handler, this also runs during automatic runs,
            // and the check itself is done through TestForm.UIThread.
            if (this.TestMethod != null)
            {
                this.TestForm.UIThread(() =>
                {
                    // Opens the entry pad only when the reference is stable, this view is showing
                    // and the set point has been reached, so the user types the reading at the
                    // right moment.
                    if (stabled && this.Visible && this.InputTestCh != null && this.RefChannel.Controller.TargetArrived)
                    {
                        this.textPV_Tapped(null, System.EventArgs.Empty);
                    }
                });
            }
        }

        /// <summary>
        /// Opens the numeric pad prefilled with the channel's current PV and image, titled for the
        /// current running point. The value is returned through
        /// OnModelessNumericBoxPadEnterEventHandler.
        /// </summary>
        private void textPV_Tapped(object sender, System.EventArgs e)
        {
            var runningPoint = this.RunningInfo.RunningPoints.Current;
            string title = this.GetModelessNumericBoxTitle(runningPoint);

            ModelessNumericBox.Show(276, 1, title, this.InputTestCh.Image, this.InputTestCh.PV, this.OnModelessNumericBoxPadEnterEventHandler);
        }

        /// <summary>
        /// The PV is always stored. Only in manual mode does the test method take the reading, and
        /// it moves to the next point only when ReadingCurrentTestPoint returns true.
        /// </summary>
        private void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            this.InputTestCh.PV = value;

            if (this.TestMethod != null && !this.TestMethod.IsAutoRunning)
            {
                if (this.TestMethod.ReadingCurrentTestPoint()) this.TestMethod.MoveToNextTestPoint();
            }
        }
    }
}
