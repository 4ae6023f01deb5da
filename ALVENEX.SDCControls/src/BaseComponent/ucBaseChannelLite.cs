/*
 * Shows one channel as a tile whose two labels are filled by RefreshValue: once in the
 * constructor, then on every timer tick. Both the labels and the tap event use ChannelText, so the
 * tile and the tap handler see the same text. Dispose stops the timer before the base control goes
 * away.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.SDCControls.BaseComponent
{
    /// <summary>
    /// A small view of one channel (name above, reading with unit below) for the strip under the SDC
    /// screens; it reads the channel once a second. Tapping it hands the reading to GetChannelTextEvent.
    /// </summary>
    public class ucBaseChannelLite : ucUserControl
    {
        private readonly BaseChannel channel;
        private ucLabel nameLabel;
        private ucLabel valueLabel;
        private Timer refreshTimer;

        public event GetChannelTextEventHandler GetChannelTextEvent;

        public ucBaseChannelLite(BaseChannel channel)
        {
            this.channel = channel;
            InitializeComponent();
            this.Border = true;
            this.BackColor = ThemesManager.Theme.BackColor;
            // Called after InitializeComponent, because it writes to the labels created there; the
            // tile shows a reading before the first tick.
            RefreshValue();
            // A Forms timer raises Tick on the UI thread, so RefreshValue can set the labels
            // directly.
            refreshTimer = new Timer();
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += (sender, e) => RefreshValue();
            refreshTimer.Enabled = true;
        }

        private void InitializeComponent()
        {
            this.nameLabel = new ucLabel();
            this.valueLabel = new ucLabel();
            this.SuspendLayout();
            this.nameLabel.Location = new Point(2, 2);
            this.nameLabel.Font = new Font("Lucida Sans Unicode", 10F, FontStyle.Regular);
            this.nameLabel.IsForwardingClickToParent = true;
            this.valueLabel.Location = new Point(2, 28);
            this.valueLabel.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Bold);
            this.valueLabel.IsForwardingClickToParent = true;
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.valueLabel);
            this.Size = new Size(180, 70);
            this.Tapped += new EventHandler(this.ChannelView_Tapped);
            this.ResumeLayout(false);
        }

        /// <summary>The reading as shown: value and unit; empty without a channel.</summary>
        public string ChannelText
        {
            get
            {
                if (channel == null)
                {
                    return string.Empty;
                }
                // PVText "12.50" with UnitName "mA" gives "12.50 mA"; an empty unit gives "12.50".
                return string.IsNullOrEmpty(channel.UnitName) ? channel.PVText : channel.PVText + " " + channel.UnitName;
            }
        }

        /// <summary>The labels take the width the strip gives the view (wider when the external reference is offline).</summary>
        public void ReLayout(bool isExtReferenceOnline)
        {
            // Leaves a 2 px margin on each side; the value label starts at y 28 and gets Height -
            // 30, so a 70 px tile gives it 40 px.
            this.nameLabel.Size = new Size(this.Width - 4, 24);
            this.valueLabel.Size = new Size(this.Width - 4, this.Height - 30);
        }

        private void RefreshValue()
        {
            this.nameLabel.Text = channel == null ? string.Empty : channel.Name;
            this.valueLabel.Text = ChannelText;
        }

        private void ChannelView_Tapped(object sender, EventArgs e)
        {
            if (GetChannelTextEvent != null)
            {
                GetChannelTextEvent(ChannelText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && refreshTimer != null)
            {
                // Stopped and set to null so no tick reaches disposed labels, and a second Dispose
                // skips this block.
                refreshTimer.Enabled = false;
                refreshTimer.Dispose();
                refreshTimer = null;
            }
            base.Dispose(disposing);
        }
    }
}
