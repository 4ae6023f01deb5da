using System.Windows.Forms;
using System.Drawing;

using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    partial class ucElectricChannelControl : ucChannelControl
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
                    {
                        lblValue.Top = 75;
                        lblUnit.Top = 70;
                    }
                    else
                    {
                        lblValue.Top = 50;
                        lblUnit.Top = 45;
                    }
                    lblCJC.Top = base.Height - lblCJC.Height - 5;
                }
            }
        }
        public override string DUTName
        {
            get { return lblDUT.Text; }
            set { lblDUT.Text = value; }
        }
        #endregion

        #region Constructors...
        public ucElectricChannelControl(ElectricTestChannel eleCh)
            : base(eleCh)
        {
            InitializeComponent();
            lblChOptions.Image = eleCh.Image;
            lblChOptions.Text = eleCh.OptionsText;
            lblUnit.Text = eleCh.UnitText;

            if (eleCh.Channel is TCChannel)
            {
                lblCJC.Visible = true;
            }

            TestChannel.OnPVTextChanged += TestChannel_OnPVTextChanged;
            TestChannel.OnPVOverRanged += TestChannel_OnPVOverRanged;
            TestChannel.OnStableChanged += TestChannel_OnStableChanged;
        }
        #endregion

        #region Methods...
        private void TestChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            UIHelper.UIThreadSafe(lblValue, () =>
            {
            });
        }

        private void TestChannel_OnPVOverRanged(TestChannel testCh, bool isOverRange)
        {
            UIHelper.UIThread(lblValue, () =>
            {
                Color clr = isOverRange ? ThemesManager.Theme.AlarmTextClr : ThemesManager.Theme.HighlightTextClr;
                lblValue.ForeColor = clr;
            }, () =>
            {
                if (TestChannel != null)
                    TestChannel.OnPVOverRanged -= TestChannel_OnPVOverRanged;
            });
        }

        private void TestChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            UIHelper.UIThread(lblValue, () =>
            {
                lblValue.Text = pvText;
                if (testCh is ElectricTestChannel)
                {
                    var ch =  (testCh as ElectricTestChannel).Channel;
                    var tcCh = ch as TCChannel;
                    if (tcCh != null)
                    {
                        lblCJC.Text = tcCh.CJCInfoText;
                    }
                }
            }, () =>
            {
                if (TestChannel != null)
                    TestChannel.OnPVTextChanged -= TestChannel_OnPVTextChanged;
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TestChannel.OnPVTextChanged -= TestChannel_OnPVTextChanged;
                TestChannel.OnPVOverRanged -= TestChannel_OnPVOverRanged;
                TestChannel.OnStableChanged -= TestChannel_OnStableChanged;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
