/*
 * Offers two list items that each start a switch-zero calibration, one for electrical channel CH-A
 * and one for CH-B. Each tap passes its channel and its item's head text to OpenSwitchZero.
 * OpenSwitchZero checks that the channel is a SwitchChannel and then runs SwitchZeroProcessForm
 * modally, with that text as the title.
 */
using System;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using LA = ALVENEX.Resources.StringsManager;

namespace ALVENEX.UI.Setup.Service.ElectricalCalibration
{
    /// <summary>
    /// Electrical calibration items: the zero of the switch channel on CH-A or CH-B.
    /// </summary>
    public class ElecCalItemSelectForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liSwitchZeroA;
        private ucListItem liSwitchZeroB;

        public ElecCalItemSelectForm(CalibrationRole role)
        {
            InitializeComponent();
        }

        private void OpenSwitchZero(ElectricalChannel channel, string title)
        {
            // The as cast yields null for any channel that is not a SwitchChannel, including a
            // null channel. In that case the user gets a warning and no calibration form opens.
            SwitchChannel switchChannel = channel as SwitchChannel;
            if (switchChannel == null)
            {
                IMessageBox.Show(LA.GetString("ATC_Calibration_SwitchChannelNeeded"), title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The using block disposes the process form once its modal dialog returns.
            using (SwitchZeroProcessForm frm = new SwitchZeroProcessForm(switchChannel))
            {
                frm.Title = title;
                frm.ShowDialog();
            }
        }

        private void liSwitchZeroA_Tapped(object sender, EventArgs e)
        {
            OpenSwitchZero(Electricity.Entity.CHA, liSwitchZeroA.HeadText);
        }

        private void liSwitchZeroB_Tapped(object sender, EventArgs e)
        {
            OpenSwitchZero(Electricity.Entity.CHB, liSwitchZeroB.HeadText);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liSwitchZeroA = new ucListItem();
            this.liSwitchZeroB = new ucListItem();
            this.SuspendLayout();
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.LocalizableTitleKeyword = "ATC_Calibration_Electric";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.liSwitchZeroA.Location = new System.Drawing.Point(0, 55);
            this.liSwitchZeroA.Size = new System.Drawing.Size(540, 55);
            this.liSwitchZeroA.HeadText = "CH-A Switch zero";
            this.liSwitchZeroA.Tapped += new EventHandler(this.liSwitchZeroA_Tapped);
            this.liSwitchZeroB.Location = new System.Drawing.Point(0, 110);
            this.liSwitchZeroB.Size = new System.Drawing.Size(540, 55);
            this.liSwitchZeroB.HeadText = "CH-B Switch zero";
            this.liSwitchZeroB.Tapped += new EventHandler(this.liSwitchZeroB_Tapped);
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSwitchZeroB);
            this.Controls.Add(this.liSwitchZeroA);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ElecCalItemSelectForm";
            this.ResumeLayout(false);
        }
    }
}
