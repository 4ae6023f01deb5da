/*
 * Builds this test view's controls lazily, the first time the view is shown. It creates an info
 * bar, then an electric-channel control when the UUT channel is electric, then a reference-channel
 * control, and stacks them top to bottom on the test form. Because these controls are parented to
 * TestForm rather than to this view, the Visible override copies each later visibility change onto
 * them by hand.
 */
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.UI.Documenting.Test.Channels;


namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal class ucSingleElecticChannelTestingView : ucChannelTestingView
    {
        
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Returns early when the value is unchanged, so repeated sets don't rebuild or
                // re-toggle the child controls.
                if(base.Visible != value)
                {
                    base.Visible = value;
                    // A null RefChannelControl means nothing has been built yet, so the controls
                    // are created only on the first show.
                    if (RefChannelControl == null && value)
                    {
                        InitializeComponents();
                    }
                    if (RefChannelControl != null)
                    {
                        TestInfoBar.Visible = base.Visible;
                        RefChannelControl.Visible = base.Visible;
                        // The electric control stays null unless the UUT channel is an
                        // ElectricTestChannel.
                        if (ElectricChannelControl != null) ElectricChannelControl.Visible = base.Visible;
                    }               
                }
            }
        }

        protected ucTestInfoBar TestInfoBar { get; set; }

        protected ucRefChannelControl RefChannelControl { get; set; }
        protected ucElectricChannelControl ElectricChannelControl { get; set; }

        public ucSingleElecticChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
           
        }

        protected virtual void InitializeComponents()
        {
            TestInfoBar = new ucTestInfoBar();
            TestInfoBar.Location = new Point(0, 1);
            TestInfoBar.Visible = this.Visible;
            TestInfoBar.Parent = this.TestForm;
            TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;

            // Each control starts at the Bottom of the one above it: if the bar ends at 40, the
            // electric control spans 40 to 260 and the reference control starts at 260.
            int top = TestInfoBar.Bottom;

            if (UUTChannel is ElectricTestChannel)
            {
                this.ElectricChannelControl = new ucElectricChannelControl(this.UUTChannel as ElectricTestChannel);
                this.ElectricChannelControl.Location = new Point(0, top);
                this.ElectricChannelControl.Size = new Size(538, 220);
                this.ElectricChannelControl.Visible = this.Visible;
                this.ElectricChannelControl.Parent = this.TestForm;
                // The DUT name is set only when the task's first instrument slot is filled.
                if (this.RunningInfo.Task.Instruments[0] != null) this.ElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
                top = this.ElectricChannelControl.Bottom;
            }

            RefChannelControl = new ucRefChannelControl(this.RefChannel);
            RefChannelControl.Location = new Point(0, top);
            RefChannelControl.Size = new Size(538, 230);
            RefChannelControl.Visible = this.Visible;
            RefChannelControl.Parent = this.TestForm;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only drops these references; the controls stay in TestForm's control collection.
                TestInfoBar = null;
                ElectricChannelControl = null;
            }
            base.Dispose(disposing);
        }
    }
}
