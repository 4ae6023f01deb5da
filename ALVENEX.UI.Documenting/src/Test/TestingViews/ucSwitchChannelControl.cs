using System.Windows.Forms;
using System.Drawing;

using ALVENEX.Core.Module;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Module.Electric;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    partial class ucSwitchChannelControl : ucChannelControl
    {
        #region Properties...
#if MemberDesigner
        [FreeMemberDesign(nameof(MemberCategory.Layouting), "Control size", true, true)]
#endif
        public new Size Size
        {
            get { return base.Size; }
            set
            {
                if (base.Size != value)
                {
                    base.Size = value;
                    if (base.Size.Height > 150)
                        lblSwStatus.Top = 75;
                    else
                        lblSwStatus.Top = 35;
                }
            }
        }
        public SwitchTestChannel SWTestChannel { get; private set; }
        #endregion

        #region Constructors...
        public ucSwitchChannelControl(SwitchTestChannel swTestChannel)
            : base(swTestChannel)
        {
            InitializeComponent();
            lblChOptions.Image = swTestChannel.Image;
            lblChOptions.Text = swTestChannel.OptionsText;

            SWTestChannel = swTestChannel;

            // Clear the switch action In case someone didn't do so.
            if (SWTestChannel.Channel != null)
                SWTestChannel.Channel.ClearSwitchAction();

            TestChannel.OnSwitchStatusChanged += TestChannel_OnSwitchStatusChanged;
            TestChannel_OnSwitchStatusChanged(TestChannel, new SwitchAction(swTestChannel.Status));
        }
        #endregion

        #region Methods...
        private void TestChannel_OnSwitchStatusChanged(TestChannel testCh, SwitchAction swAction)
        {
            UIHelper.UIThread(lblSwStatus, () =>
            {
                // Update target switch status label.
                lblSwStatus.Image = SwitchChannel.GetSwitchStatusImage(swAction.Status);

                // Update channel switch action label.
                var swCh = SWTestChannel.Channel;
                switch (swCh != null ? swCh.GetSwitchValueCount() : 0)
                {
                    case 1:
                        // The switch channel only has one swith value.
                        lblSwitchValue1.Text = swCh.GetSwitchActionFirst().ToString();
                        lblSwitchValue1.Image = SwitchChannel.GetSwitchActionStatusImage(swCh.GetSwitchActionFirst().Status);

                        lblSwitchValue2.Text = string.Empty;
                        lblSwitchValue2.Image = null;
                        break;
                    case 2:
                        lblSwitchValue1.Text = swCh.GetSwitchActionFirst().ToString();
                        lblSwitchValue1.Image = SwitchChannel.GetSwitchActionStatusImage(swCh.GetSwitchActionFirst().Status);

                        lblSwitchValue2.Text = swCh.GetSwitchActionSecond().ToString();
                        lblSwitchValue2.Image = SwitchChannel.GetSwitchActionStatusImage(swCh.GetSwitchActionSecond().Status);
                        break;
                    default:
                        // The switch channel has no swith value therefore disable the label.
                        lblSwitchValue1.Text = string.Empty;
                        lblSwitchValue1.Image = null;

                        lblSwitchValue2.Text = string.Empty;
                        lblSwitchValue2.Image = null;
                        break;
                }

            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TestChannel.OnSwitchStatusChanged -= TestChannel_OnSwitchStatusChanged;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
