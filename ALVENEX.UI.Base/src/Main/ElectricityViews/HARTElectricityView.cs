/*
 * Drives the HART display mode, where only the CHA channel is shown and the control's tap opens
 * the channel settings dialog. The constructor subscribes the tap handler. RelayOut hides the CHB
 * labels and places the CHA labels using offsets chosen from the control's height. A confirmed
 * dialog choice reloads the channels on Electricity.Entity, but only when the channel or its
 * parameters changed.
 */
using System;
using System.Drawing;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Main.ElectricChannels;

namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    internal class HARTElectricityView: ElectricityView
    {
        /// <summary>
        /// 获取 当前模式下的附加窗口个数
        /// 0:该模式下无附加窗口
        /// </summary>
        public override int SubWndCount
        {
            get
            {
                return 1;
            }
        }

        public HARTElectricityView(ucElectricity uElectricity)
            : base(uElectricity, ElectricityViewMode.HART)
        {
            // Subscribing here means taps open the dialog as soon as the view is built;
            // RegisterClicks(false) detaches the handler again.
            RegisterClicks(true);
        }

        public override void RegisterClicks(bool isRegister)
        {
            if (isRegister)
            {
                // Removing before adding keeps a single subscription even if RegisterClicks(true)
                // runs more than once, because removing a handler that is not attached does
                // nothing.
                ElectricControl.Tapped -= OnCHA_Click;
                ElectricControl.Tapped += OnCHA_Click;
            }
            else
            {
                ElectricControl.Tapped -= OnCHA_Click;
            }
        }

        public override void RelayOut()
        {
            ElectricControl.Visible = true;
            int height = ElectricControl.Height;
            // These defaults apply to the shortest controls, and each height threshold below
            // replaces all three. For example, a height of 180 gives marginY 6 and both offsets
            // 65.
            int marginY = 2, loadingComplementH = 60, statedComplementH = 60;
            if (height >= HEIGHT_VERY_HEIGH)
            {
                marginY = 8;
                loadingComplementH = 200;
                statedComplementH = 200;
            }
            else if (height >= 200)
            {
                marginY = 6;
                loadingComplementH = 80;
                statedComplementH = 80;
            }
            else if (height >= 150)
            {
                marginY = 6;
                loadingComplementH = 65;
                statedComplementH = 65;
            }
            // The unit and switch rows sit 5 pixels above the PV row, so in the 180 example they
            // start at 60 while PV starts at 65.
            statedComplementH -= 5;

            //设置高度
            ElectricControl.btnItem.Height = height - 4;

            //显示所有CHA控制
            ElectricControl.btnItem.Visible = true;
            ElectricControl.lblCHBOptions.Visible = false;
            ElectricControl.lblCHBUnit.Visible = false;
            ElectricControl.lblCHBPV.Visible = false;
            ElectricControl.lblCHBSV.Visible = false;
            ElectricControl.btnCHBMenu.Visible = false;
            ElectricControl.lblCHBCJC.Visible = false;
            ElectricControl.lblCHBStabled.Visible = false;

            // The loading box shares the PV row's top offset.
            ElectricControl.loadingBox.Top = loadingComplementH;

            ElectricControl.btnCHAMenu.Visible = true;
            ElectricControl.lblCHAOptions.Visible = true;
            ElectricControl.lblCHAUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCHAUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            ElectricControl.lblCHAPV.Font = ThemesManager.Theme.PVBigFont;
            // The CJC and SV labels follow the channel's own flags instead of being forced
            // visible.
            ElectricControl.lblCHACJC.Visible = Electricity.Entity.CHA.CJCVisible;
            ElectricControl.lblCHASV.Visible = Electricity.Entity.CHA.SVVisible;
            ElectricControl.lblCHAStabled.Visible = true;

            ElectricControl.lblCHACJC.Location = new Point(310, marginY);
            ElectricControl.lblCHAOptions.Location = new Point(110, marginY);
            ElectricControl.lblCHASV.Location = new Point(440, marginY);
            ElectricControl.lblCHAUnit.Location = new Point(455, statedComplementH);
            // The stabled label goes directly below the unit label, using the unit label's height
            // after the font set above.
            ElectricControl.lblCHAStabled.Location = new Point(458, statedComplementH + ElectricControl.lblCHAUnit.Height);

            ElectricControl.lblCHAPV.Location = new Point(170, loadingComplementH);
            ElectricControl.lblCHAMin.Location = new Point(105, loadingComplementH);
            // Min, Max and Avg stack downward, each offset by the heights of the labels above it.
            ElectricControl.lblCHAMax.Location = new Point(105, loadingComplementH + ElectricControl.lblCHAMin.Height);
            ElectricControl.lblCHAAvg.Location = new Point(105, loadingComplementH + ElectricControl.lblCHAMin.Height + ElectricControl.lblCHAMax.Height);

            ElectricControl.lblCHASwitchValue1.Location = new Point(445, statedComplementH);
            // The second switch value sits a fixed 32 pixels below the first.
            ElectricControl.lblCHASwitchValue2.Location = new Point(445, statedComplementH + 32);

            ElectricControl.btnCHAMenu.Top = marginY;

            // Invalidate makes the button repaint with the new layout.
            ElectricControl.btnItem.Invalidate();
        }

        private void OnCHA_Click(object sender, EventArgs e)
        {
            // While the control is locked, taps are ignored and no dialog opens.
            if (ElectricControl.Locked) return;
            ShowSelectForm(true);
        }

        private void ShowSelectForm(bool isCHA)
        {
            ElectricalChannel curCH = Electricity.Entity.CHA;
            using (ElectricChannelSettingForm from = new ElectricChannelSettingForm(ElectricitySettings.ElectricChannelsAttached, curCH))
            {
                // Any result other than OK leaves the current channels unchanged.
                if (from.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                // Channels are reloaded only when the dialog returns a different channel or
                // different parameters.
                if (from.CH != curCH || from.CHParams != curCH.ChannelParams)
                {
                    if (Electricity.Entity.IsTwoChannelsAttached)
                    {
                        // With two channels attached, the chosen parameters are copied into the
                        // opposite group (CHA becomes CHB, anything else becomes CHA) and loaded
                        // for the attached channel.
                        ElectricChannelParams to = from.CHParams.Copy(from.CHParams.IsCHAGroup == ChannelGroup.CHA ? ChannelGroup.CHB : ChannelGroup.CHA);
                        Electricity.Entity.LoadChannels(from.CH, from.CHParams, from.CH.AttachedChannel, to);
                    }
                    else
                    {
                        Electricity.Entity.LoadChannels(from.CH, from.CHParams);
                    }
                }
            }
        }
    }
}
