/*
 * A borderless form lets the user pick a measurement type for one channel group, CHA or CHB, and
 * applies it to the shared Electricity entity. The constructor sets the title image and prepares
 * the embedded selector for the chosen group. It then routes every list tap, and the selector's
 * own setup-finished event, into one handler. That handler loads the channel with its parameters
 * and adjusts the 24 V supply. It then sets DialogResult to OK on success, or plays an error sound
 * on failure.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Windows.Forms;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.FieldBus.HART;

namespace ALVENEX.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// ch channel select and config form.
    /// </summary>
    public class ChannelSelectForm : ucForm
    {
        /// <summary>
        /// Initialize a new instance
        /// </summary>
        /// <param name="isGroupCHA">isGroupCHA set true , else set false</param>
        public ChannelSelectForm(bool isGroupCHA)
        {
            //
            // Windows forms designer support
            //
            InitializeComponent();

            // The field keeps the group choice for the form's lifetime, while the lines below read
            // the parameter directly; true always means CHA and false means CHB.
            this.isGroupCHA = isGroupCHA;
            SuspendLayout();

            titleBar.Image =
                this.isGroupCHA ?
                ImagesManager.Ch_CH1 :
                ImagesManager.Ch_CH2;

            // The selector is prepared for CHA when isGroupCHA is true, otherwise for CHB,
            // matching the title image chosen above.
            channelSelect.InitializeChannels(false,
                isGroupCHA ? ChannelGroup.CHA : ChannelGroup.CHB);

            // A tap on any list calls the same handler as the selector's setup-finished event, so
            // a single tap and a completed setup take the same path.
            channelSelect.lstRTD.Tapped += new EventHandler(lstRTD_Click);
            channelSelect.lstTC.Tapped += new EventHandler(lstTC_Click);
            channelSelect.lstmA.Tapped += new EventHandler(lstmA_Click);
            channelSelect.lstSwitch.Tapped += new EventHandler(lstSwitch_Click);
            channelSelect.lstHart.Tapped += new EventHandler(lstHart_Click);
            channelSelect.lstVolt.Tapped += new EventHandler(lstVolt_Click);
            channelSelect.OnChannelSetupFinished += new ucChannelSelect.ChannelSetupFinishEventHandler(channelSelect_OnChannelSetupFinished);

            ResumeLayout(false);
        }

        /// <summary>
        /// channel setup finished call back
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="channelConfig"></param>
        private void channelSelect_OnChannelSetupFinished(ElectricalChannel channel, ElectricChannelParams channelConfig)
        {
            bool b_ret_result = false;
            // Every later step checks this result, so a failed load leaves the 24 V supply
            // untouched and DialogResult unset.
            b_ret_result = _electricity.LoadChannels(channel, channelConfig);

            // After a successful HART load, the supply is turned on if it is currently off.
            if (channel.Item == ElectricalChannelItem.HART &&
                 b_ret_result == true)
            {
                if (_electricity.Supply24VEnabled == false)
                    _electricity.SetSupply24VState(true);
            }

            // When neither group reports HART after a successful load, the supply returns to the
            // system setting, and only if it differs. For example, if the supply is on, Enabled24V
            // is false and both items are now non-HART, it is switched off.
            if (b_ret_result == true &&
                _electricity.CHA.Item != ElectricalChannelItem.HART &&
                _electricity.CHB.Item != ElectricalChannelItem.HART &&
                _electricity.Supply24VEnabled != SystemSettings.Enabled24V)
                _electricity.SetSupply24VState(SystemSettings.Enabled24V);

            if (b_ret_result == true)
            {
                // OK is the only result this form sets; callers see it as a successful channel
                // change.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // On failure the form stays as it is and only gives an audible error, so the user
                // can choose again.
                ALVENEX.Core.Sound.Error();
            }
        }

        private void lstRTD_Click(object sender, EventArgs e)
        {
            channelSelect_OnChannelSetupFinished(channelSelect.RtdChannel, channelSelect.RtdConfig);
        }

        private void lstTC_Click(object sender, EventArgs e)
        {
            channelSelect_OnChannelSetupFinished(channelSelect.TcChannel, channelSelect.TcConfig);
        }

        private void lstmA_Click(object sender, EventArgs e)
        {
            // The mA, switch and HART lists pass the channel's own ChannelParams, while RTD, TC
            // and volt pass separate config properties from the selector.
            channelSelect_OnChannelSetupFinished(channelSelect.mAChannel, channelSelect.mAChannel.ChannelParams);
        }

        private void lstVolt_Click(object sender, EventArgs e)
        {
            channelSelect_OnChannelSetupFinished(channelSelect.VoltChannel, channelSelect.VoltConfig);
        }

        private void lstSwitch_Click(object sender, EventArgs e)
        {
            channelSelect_OnChannelSetupFinished(channelSelect.SwitchChannel, channelSelect.SwitchChannel.ChannelParams);
        }

        private void lstHart_Click(object sender, EventArgs e)
        {
            channelSelect_OnChannelSetupFinished(channelSelect.HartChannel, channelSelect.HartChannel.ChannelParams);
        }

        /// <summary>
        /// Release all resources used by ChannelSelectForm.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.channelSelect = new ALVENEX.UI.Base.Main.ChannelChange.ucChannelSelect();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "";
            // 
            // channelSelect
            // 
            this.channelSelect.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.channelSelect.Location = new System.Drawing.Point(1, 59);
            this.channelSelect.Name = "channelSelect";
            this.channelSelect.Size = new System.Drawing.Size(539, 421);
            this.channelSelect.TabIndex = 10;
            // 
            // ChannelSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.channelSelect);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChannelSelectForm";
            this.Text = "ChannelSelectForm";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// module electric
        /// </summary>
        private Electricity _electricity = Electricity.Entity;
        /// <summary>
        /// whether is CHA channel group
        /// </summary>
        private bool isGroupCHA = true;

        /// <summary>
        /// tool bar
        /// </summary>
        private ALVENEX.UI.Components.ucToolBar toolBar;
        /// <summary>
        /// tile bar
        /// </summary>
        private ALVENEX.UI.Components.ucTitleBar titleBar;

        /// <summary>
        /// channel select
        /// </summary>
        private ucChannelSelect channelSelect;
    }
}
