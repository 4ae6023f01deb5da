/*
 * Builds by hand the panel of a manual-input channel, placing every control at a fixed pixel
 * position in a 538 by 150 panel. The controls are an options label with the channel's image and
 * options text, a DUT name label, a large text box for the reading, and a unit label. The channel
 * pushes new reading text through its OnPVTextChanged event, and the handler copies it into
 * textPV. The subscription made in the constructor is removed again in Dispose.
 */
using System.Drawing;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// The panel of a manual instrument: its channel, its name and the reading typed in (a tap on textPV opens the entry
    /// pad, as the testing views wire it).
    /// </summary>
    internal class ucManualInputIndicationChannelControl : ucChannelControl
    {
        protected ucLabel lblChOptions;
        protected ucLabel lblDUT;
        protected ucLabel lblUnit;
        internal ucTextBox textPV;

        /// <summary>
        /// The name is kept nowhere but in lblDUT, so reading it back returns whatever the label
        /// currently shows.
        /// </summary>
        public override string DUTName
        {
            get { return lblDUT.Text; }
            set { lblDUT.Text = value; }
        }

        public ucManualInputIndicationChannelControl(ManualInputTestChannel inputCh)
            : base(inputCh)
        {
            lblChOptions = new ucLabel { Location = new Point(1, 1), Size = new Size(250, 30), Alignment = Alignment.MiddleLeft,
                TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText, Image = inputCh.Image, Text = inputCh.OptionsText };
            lblDUT = new ucLabel { Location = new Point(375, 1), Size = new Size(160, 30), Alignment = Alignment.MiddleRight };
            textPV = new ucTextBox { Location = new Point(110, 50), Size = new Size(230, 60), Font = new Font("Arial", 30F, FontStyle.Bold) };
            lblUnit = new ucLabel { Location = new Point(349, 55), Size = new Size(80, 40), Alignment = Alignment.MiddleLeft,
                Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Bold), Text = inputCh.UnitText };
            // All four controls are added inside one suspended layout pass, and
            // ResumeLayout(false) does not force a layout right after it.
            SuspendLayout();
            Controls.Add(lblChOptions);
            Controls.Add(lblDUT);
            Controls.Add(textPV);
            Controls.Add(lblUnit);
            Size = new Size(538, 150);
            ResumeLayout(false);

            TestChannel.OnPVTextChanged += TestChannel_OnPVTextChanged;
        }

        private void TestChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // The text box is written through UIHelper.UIThreadSafe with textPV as its control,
            // not assigned straight from the event handler.
            UIHelper.UIThreadSafe(textPV, () => { textPV.Text = pvText; });
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is detached only on an explicit dispose. While it stays attached, the
            // channel's event keeps this panel reachable and keeps writing into its text box.
            if (disposing)
                TestChannel.OnPVTextChanged -= TestChannel_OnPVTextChanged;
            base.Dispose(disposing);
        }
    }
}
