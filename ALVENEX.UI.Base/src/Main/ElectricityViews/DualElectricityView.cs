/*
 * Draws a two-pane electricity view, with channel A in the upper half of the control and channel B
 * in the lower half. RelayOut picks a set of vertical offsets from the control's height and places
 * each channel's labels with them. OnDraw draws a dash line between the halves. One Tapped
 * handler, attached in the constructor, sends a tap to channel A or B by its vertical position.
 * Each path opens the channel settings dialog unless the control is locked, and pushes any changes
 * to Electricity.Entity.LoadChannels.
 */
namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using ALVENEX.Module;
    using ALVENEX.Module.Electric;
    using ALVENEX.Module.Electric.Enums;
    using ALVENEX.Module.Electric.Parameters;
    using ALVENEX.Resources;
    using ALVENEX.UI.Base.Main.ElectricChannels;
    using ALVENEX.Windows.Forms;

    using SelreFen.Formulae;

    internal class DualElectricityView : ElectricityView
    {
        public override int SubWndCount => 2;

        public DualElectricityView(ucElectricity uElectricity) : base(uElectricity, ElectricityViewMode.Dual)
        {
            // Tap routing is attached as soon as the view is built, so both halves respond without
            // a separate call.
            this.RegisterClicks(true);
        }

        public override void RegisterClicks(bool isRegister)
        {
            // Removing the handler before adding it keeps exactly one subscription, even when this
            // is called with true more than once; false only detaches.
            if (isRegister)
            {
                ElectricControl.Tapped -= this.ElectricControl_Click;
                ElectricControl.Tapped += this.ElectricControl_Click;
            }
            else
            {
                ElectricControl.Tapped -= this.ElectricControl_Click;
            }
        }

        public override void OnDraw(Graphics g)
        {
            Image dashLine = ImagesManager.DashLine;
            if (dashLine != null)
            {
                // The target strip starts at x 108 at the control's vertical middle, 430 wide and
                // as tall as the image. When channels are attached, the rightmost 100 source
                // pixels are left out of the source rectangle.
                GraphicsHelper.DrawImage(g, dashLine, new Rectangle(0x6c, this.ElectricControl.Height/2, 430, dashLine.Height), new Rectangle(0, 0, ElectricitySettings.ElectricChannelsAttached ? (dashLine.Width - 100) : dashLine.Width, dashLine.Height), Alignment.MiddleCenter, null);
            }
        }

        public override void RelayOut()
        {
            this.ElectricControl.Visible = true;
            int height = ElectricControl.Height;
            // These defaults apply when the height is below 190. The "up" values place channel A
            // and the "down" values place channel B.
            int upTop = 2;
            int upPVTop = 60;
            int upUTop = 60;
            int downGroundTop = 106;
            int downPVTop = 140;
            int downUTop = 140;
            // The first matching threshold wins. For example, height 195 fails this test and the
            // 200 test, then takes the 190 tier: upPVTop 32, downGroundTop 97, downPVTop 127.
            if (height >= HEIGHT_VERY_HEIGH)
            {
                upTop = 8;
                upPVTop = 130;
                upUTop = 125;
                downGroundTop = 0xda;
                downPVTop = 340;
                downUTop = 335;
            }
            else if (height >= 200)
            {
                upTop = 2;
                upPVTop = 0x23;
                upUTop = 0x23;
                downGroundTop = 0x6b;
                downPVTop = 0x91;
                downUTop = 0x91;
            }
            else if (height >= 190)
            {
                upTop = 2;
                upPVTop = 0x20;
                upUTop = 0x20;
                downGroundTop = 0x61;
                downPVTop = 0x7f;
                downUTop = 0x7f;
            }
            // The 5 px lift happens after a tier is chosen, so it applies to every tier. The
            // default 60 becomes 55, and the 190 tier's 127 becomes 122.
            upUTop -= 5;
            downUTop -= 5;
            // The item button spans almost the full control height, leaving 4 px.
            this.ElectricControl.btnItem.Height = height - 4;
            this.ElectricControl.btnItem.Visible = true;
            this.ElectricControl.btnItem.Invalidate();
            this.ElectricControl.btnCHAMenu.Visible = true;
            this.ElectricControl.lblCHAOptions.Visible = true;
            this.ElectricControl.lblCHAUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCHAUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            this.ElectricControl.lblCHAUnit.Visible = true;
            // When IsCHAMMA is true, the PV label takes the medium font instead of the big one.
            if (this.ElectricControl.IsCHAMMA)
            {
                this.ElectricControl.lblCHAPV.Font = ThemesManager.Theme.PVMediumFont;
            }
            else
            {
                this.ElectricControl.lblCHAPV.Font = ThemesManager.Theme.PVBigFont;
            }
            this.ElectricControl.lblCHAPV.Visible = true;
            this.ElectricControl.lblCHAStabled.Visible = true;
            this.ElectricControl.btnCHAMenu.Top = upTop;
            this.ElectricControl.lblCHAOptions.Location = new Point(110, upTop);
            this.ElectricControl.lblCHASV.Location = new Point(440, upTop);
            this.ElectricControl.lblCHAUnit.Location = new Point(0x1c7, upUTop);
            this.ElectricControl.lblCHAPV.Location = new Point(170, upPVTop);
            // The stabled label sits directly under the unit label and reads its current Height.
            // The unit font must therefore be set first, as it is above.
            this.ElectricControl.lblCHAStabled.Location = new Point(0x1ca, upUTop + this.ElectricControl.lblCHAUnit.Height);
            this.ElectricControl.lblCHAMin.Location = new Point(0x69, upPVTop);
            // Min, max and avg stack downward from the PV top, each offset by the heights of the
            // labels above it.
            this.ElectricControl.lblCHAMax.Location = new Point(0x69, upPVTop + this.ElectricControl.lblCHAMin.Height);
            this.ElectricControl.lblCHAAvg.Location = new Point(0x69, (upPVTop + this.ElectricControl.lblCHAMin.Height) + this.ElectricControl.lblCHAMax.Height);
            this.ElectricControl.lblCHASwitchValue1.Location = new Point(0x1bd, upUTop);
            this.ElectricControl.lblCHASwitchValue2.Location = new Point(0x1bd, upUTop + 0x20);
            ALVENEX.Windows.Forms.ucLabel lblCHAAvg = this.ElectricControl.lblCHAAvg;
            ALVENEX.Windows.Forms.ucLabel lblCHAMax = this.ElectricControl.lblCHAMax;
            ALVENEX.Windows.Forms.ucLabel lblCHAMin = this.ElectricControl.lblCHAMin;
            // One bold Arial 12 font object is shared by all three channel A statistics labels.
            System.Drawing.Font font = lblCHAAvg.Font = new System.Drawing.Font("Arial", 12f, FontStyle.Bold);
            lblCHAMax.Font = font;
            lblCHAMin.Font = font;
            this.ElectricControl.lblCHACJC.Location = new Point(310, upTop);
            // When channels are attached, channel B has no menu button of its own; its options
            // label still shows.
            this.ElectricControl.btnCHBMenu.Visible = !ElectricitySettings.ElectricChannelsAttached;
            this.ElectricControl.lblCHBOptions.Visible = true;
            this.ElectricControl.lblCHBUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCHBUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            this.ElectricControl.lblCHBUnit.Visible = true;
            if (this.ElectricControl.IsCHBMMA)
            {
                this.ElectricControl.lblCHBPV.Font = ThemesManager.Theme.PVMediumFont;
            }
            else
            {
                this.ElectricControl.lblCHBPV.Font = ThemesManager.Theme.PVBigFont;
            }
            this.ElectricControl.lblCHBPV.Visible = true;
            this.ElectricControl.lblCHBStabled.Visible = true;
            // Channel B's header row uses downGroundTop, mirroring channel A's use of upTop.
            this.ElectricControl.btnCHBMenu.Top = downGroundTop;
            this.ElectricControl.lblCHBOptions.Location = new Point(110, downGroundTop);
            this.ElectricControl.lblCHBSV.Location = new Point(440, downGroundTop);
            this.ElectricControl.lblCHBUnit.Location = new Point(0x1c7, downUTop);
            this.ElectricControl.lblCHBStabled.Location = new Point(0x1ca, downUTop + this.ElectricControl.lblCHBUnit.Height);
            this.ElectricControl.lblCHBPV.Location = new Point(170, downPVTop);
            this.ElectricControl.lblCHBMin.Location = new Point(0x69, downPVTop);
            this.ElectricControl.lblCHBMax.Location = new Point(0x69, downPVTop + this.ElectricControl.lblCHBMin.Height);
            this.ElectricControl.lblCHBAvg.Location = new Point(0x69, (downPVTop + this.ElectricControl.lblCHBMin.Height) + this.ElectricControl.lblCHBMax.Height);
            this.ElectricControl.lblCHBSwitchValue1.Location = new Point(0x1bd, downUTop);
            this.ElectricControl.lblCHBSwitchValue2.Location = new Point(0x1bd, downUTop + 0x20);
            ALVENEX.Windows.Forms.ucLabel lblCHBAvg = this.ElectricControl.lblCHBAvg;
            ALVENEX.Windows.Forms.ucLabel lblCHBMax = this.ElectricControl.lblCHBMax;
            // The lblCHAMin local is reused here to hold channel B's minimum label, so the next
            // font assignments reach channel B's min label.
            lblCHAMin = this.ElectricControl.lblCHBMin;
            // Channel B gets a separate Font instance from channel A.
            font = lblCHBAvg.Font = new System.Drawing.Font("Arial", 12f, FontStyle.Bold);
            lblCHBMax.Font = font;
            lblCHAMin.Font = font;
            this.ElectricControl.lblCHBCJC.Location = new Point(310, downGroundTop);
        }

        private void ElectricControl_Click(object sender, EventArgs e)
        {
            int y = ElectricControl.MousePoint().Y;
            // The split point is Bottom minus half the height. With Bottom 200 and Height 200 it
            // is 100: y 100 goes to channel A and y 101 goes to channel B.
            if (y <= this.ElectricControl.Bottom - (this.ElectricControl.Height/2))
            {
                OnCHA_Click(sender, e);
            }
            else
            {
                OnCHB_Click(sender, e);
            }
        }

        private void OnCHA_Click(object sender, EventArgs e)
        {
            // A locked control ignores taps on either half.
            if (!ElectricControl.Locked)
            {
                this.ShowSelectForm(true);
            }
        }

        private void OnCHB_Click(object sender, EventArgs e)
        {
            if (!ElectricControl.Locked)
            {
                this.ShowSelectForm(false);
            }
        }

        private void ShowSelectForm(bool isCHA)
        {
            bool isTwoChannelsAttached = Electricity.Entity.IsTwoChannelsAttached;
            // With two channels attached, the dialog always edits CHA, whichever half was tapped.
            ElectricalChannel cH = (isTwoChannelsAttached || isCHA) ? Electricity.Entity.CHA : Electricity.Entity.CHB;
            // The using block disposes the dialog after it closes, whatever the result.
            using (ElectricChannelSettingForm form = new ElectricChannelSettingForm(isTwoChannelsAttached, cH))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Channels are reloaded only if the dialog returns a different channel or
                    // different parameters than it was given.
                    if ((form.CH != cH) || (form.CHParams != cH.ChannelParams))
                    {
                        if (isTwoChannelsAttached)
                        {
                            // The attached channel's parameters are a copy tagged with the
                            // opposite group. If the edited params are in group CHA, the copy gets
                            // CHB, and the reverse. Both pairs then load together.
                            ElectricChannelParams attachedParams = form.CHParams.Copy((form.CHParams.IsCHAGroup == ChannelGroup.CHA) ? ChannelGroup.CHB : ChannelGroup.CHA);
                            Electricity.Entity.LoadChannels(form.CH, form.CHParams, form.CH.AttachedChannel, attachedParams);
                        }
                        else
                        {
                            // Without attachment, only the edited channel and its parameters are
                            // loaded.
                            Electricity.Entity.LoadChannels(form.CH, form.CHParams);
                        }
                    }
                }
            }
        }
    }
}
