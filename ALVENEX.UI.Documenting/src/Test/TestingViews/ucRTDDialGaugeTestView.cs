/*
 * Shows the RTD dial gauge test as a vertical stack on the test form: the info bar, a manual input
 * control, a second electric channel control and the reference channel control, each placed at the
 * bottom of the one above. When the second unit channel is an electric channel, the manual input
 * channel is rebuilt from the first instrument's input range and digits and replaces the one
 * passed in. The dial value travels both ways: the test method's OnDialValueChanged writes it into
 * the text box, and text edits or pad entries write it back to dialValue. Pad entries also set the
 * channel's PV and, in manual mode, may advance the test point.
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
    internal class ucRTDDialGaugeTestView : ucSingleManualInputChannelTestingView
    {
        /// <summary>
        /// Forwards visibility to the second electric control, which the base setter does not
        /// handle. The base setter runs first, so on the first show the lazily built control
        /// already exists when it is synced.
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
                    if (this.SeondElectricChannelControl != null)
                        this.SeondElectricChannelControl.Visible = this.Visible;
                }
            }
        }

        /// <summary>
        /// Created only when SecondUUTChannel is an ElectricTestChannel, so it stays null otherwise
        /// and its uses here check for that.
        /// </summary>
        protected ucElectricChannelControl SeondElectricChannelControl { get; private set; }

        protected TestChannel SecondUUTChannel { get; private set; }

        /// <summary>
        /// The base constructor sets InputTestCh from uutChannel, and InitializeComponents may
        /// later replace it.
        /// </summary>
        public ucRTDDialGaugeTestView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            :base(testForm, refChannel, uutChannel)
        {
            this.SecondUUTChannel = secondUUTChannel;
        }

        protected override void InitializeComponents()
        {
            this.TestInfoBar = new ucTestInfoBar();
            this.TestInfoBar.Location = new System.Drawing.Point(0, 0);
            this.TestInfoBar.Visible = this.Visible;
            this.TestInfoBar.Parent = this.TestForm;
            this.TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;

            // bottom holds the y position for the next control, and each block moves it down to
            // its own control's bottom, so a skipped block leaves no gap.
            int bottom = this.TestInfoBar.Bottom;
            // With an electric second channel, a new manual input channel is built with the unit,
            // lower and upper range values and digits of the first instrument. It replaces
            // InputTestCh and sends its results to the first running result point list. Without an
            // electric second channel, no input control is built here.
            if (this.SecondUUTChannel is ElectricTestChannel)
            {
                var instrument = this.RunningInfo.Task.Instruments[0];
                var managualInputCh = new ManualInputTestChannel(this.RunningInfo,
                        new ALVENEX.Core.Module.ManualInputChannel(string.Empty, instrument.InputInfo.Unit,
                            (double)instrument.InputInfo.Lrv, (double)instrument.InputInfo.Urv, instrument.InputInfo.Digits, 2));
                this.InputTestCh = managualInputCh;
                managualInputCh.RunningProcessResultPointList = this.RunningInfo.FirstRunningResultPointList;

                this.InputChannelControl = new ucManualInputIndicationChannelControl(managualInputCh);
                this.InputChannelControl.Location = new System.Drawing.Point(0, bottom);
                this.InputChannelControl.Size = new System.Drawing.Size(538, 150);
                this.InputChannelControl.Visible = this.Visible;
                this.InputChannelControl.Parent = this.TestForm;
                if (this.RunningInfo.Task.Instruments[0] != null)
                    this.InputChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
                // Removing each handler before adding it keeps a single subscription even if
                // InitializeComponents runs again.
                this.InputChannelControl.textPV.Tapped -= this.textPV_Tapped;
                this.InputChannelControl.textPV.Tapped += this.textPV_Tapped;
                this.InputChannelControl.textPV.TextChanged -= this.textPV_TextChanged;
                this.InputChannelControl.textPV.TextChanged += this.textPV_TextChanged;

                // Dial updates from the test method are shown in the text box, and Dispose removes
                // this subscription.
                this.TestMethod.OnDialValueChanged -= this.RTDDialGaugeTestMethod_OnDialValueChanged;
                this.TestMethod.OnDialValueChanged += this.RTDDialGaugeTestMethod_OnDialValueChanged;
                bottom = this.InputChannelControl.Bottom;
            }

            // The second electric channel gets its own control below the input control, bound
            // directly to that channel.
            if (this.SecondUUTChannel is ElectricTestChannel)
            {
                this.SeondElectricChannelControl = new ucElectricChannelControl(this.SecondUUTChannel as ElectricTestChannel);
                this.SeondElectricChannelControl.Location = new System.Drawing.Point(0, bottom);
                this.SeondElectricChannelControl.Size = new System.Drawing.Size(538, 150);
                this.SeondElectricChannelControl.Visible = this.Visible;
                this.SeondElectricChannelControl.Parent = this.TestForm;
                if (this.RunningInfo.Task.Instruments[0] != null)
                    this.SeondElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
                bottom = this.SeondElectricChannelControl.Bottom;
            }

            // The reference control always comes last and keeps its own width, with the height
            // fixed at 150.
            this.RefChannelControl = new ucRefChannelControl(this.RefChannel);
            this.RefChannelControl.Location = new System.Drawing.Point(0, bottom);
            this.RefChannelControl.Size = new System.Drawing.Size(this.RefChannelControl.Width, 150);
            this.RefChannelControl.Visible = this.Visible;
            this.RefChannelControl.Parent = this.TestForm;
        }

        /// <summary>
        /// Opens the entry pad on the UI thread when the test is in manual mode, this view is
        /// visible and the reference controller reports that the target has been reached. Unlike
        /// the base handler, it does not check the stabled flag.
        /// </summary>
        private void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            if (this.TestMethod != null && !this.TestMethod.IsAutoRunning)
            {
                this.TestForm.UIThread(() =>
                {
                    if (this.Visible && this.RefChannel.Controller.TargetArrived)
                    {
                        this.textPV_Tapped(null, System.EventArgs.Empty);
                    }
                });
            }
        }

        /// <summary>
        /// Only the first element of the dial values is shown, so the array must hold at least one
        /// value.
        /// </summary>
        private void RTDDialGaugeTestMethod_OnDialValueChanged(TValue[] value)
        {
            this.InputChannelControl.textPV.Text = value[0].Value.ToString();
        }

        /// <summary>
        /// Parses the text with the current culture and stores it as the dial value. Text that does
        /// not parse, such as an empty box, is ignored and the previous dial value stays.
        /// </summary>
        private void textPV_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                double value = double.Parse((sender as ucTextBox).Text);
                this.TestMethod.dialValue = new TValue[] { new TValue(value, 2) };
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Detaches the text and dial handlers added in InitializeComponents and disposes the
        /// second control before the base cleanup clears the shared control references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.InputChannelControl != null)
                    this.InputChannelControl.textPV.TextChanged -= this.textPV_TextChanged;
                this.TestMethod.OnDialValueChanged -= this.RTDDialGaugeTestMethod_OnDialValueChanged;
                this.SecondUUTChannel = null;
                if (this.SeondElectricChannelControl != null)
                    this.SeondElectricChannelControl.Dispose();
                this.SeondElectricChannelControl = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Opens the numeric pad with no image, prefilled with the input channel's current PV and
        /// titled for the current running point. The entered value comes back through
        /// OnModelessNumericBoxPadEnterEventHandler.
        /// </summary>
        private void textPV_Tapped(object sender, System.EventArgs e)
        {
            System.Drawing.Image image = null;
            var runningPoint = this.RunningInfo.RunningPoints.Current;
            string title = this.GetModelessNumericBoxTitle(runningPoint);

            ModelessNumericBox.Show(276, 1, title, image, this.InputTestCh.PV, this.OnModelessNumericBoxPadEnterEventHandler);
        }

        /// <summary>
        /// Stores the entry both as the channel PV and as the dial value. In manual mode it then
        /// asks the method to take the reading and moves to the next test point only when that
        /// returns true. During an automatic run nothing advances here.
        /// </summary>
        private void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            this.InputTestCh.PV = value;
            this.TestMethod.dialValue = new TValue[] { new TValue(value, 2)};
   
            if (this.TestMethod != null && !this.TestMethod.IsAutoRunning)
            {
                if (this.TestMethod.ReadingCurrentTestPoint()) this.TestMethod.MoveToNextTestPoint();
            }
        }
    }
}
