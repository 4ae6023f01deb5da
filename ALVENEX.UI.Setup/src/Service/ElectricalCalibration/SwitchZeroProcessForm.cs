/*
 * Shows one switch channel's status image, live value and kΩ unit, and sends zero or cancel-zero
 * commands for that channel through the shared Electricity instance. The constructor fills the
 * labels from the channel, loads the channel into that instance and then subscribes to its
 * measuring-value event and the channel's switch-status event. The handlers marshal label updates
 * onto the UI thread, and the toolbar close button removes both subscriptions before setting the
 * Cancel result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.Setup.Service.ElectricalCalibration
{
    public partial class SwitchZeroProcessForm : ucForm
    {
        /// <summary>
        /// Shared Electricity instance, so any handler this form adds to it stays attached until
        /// RegisterEvents(false) runs.
        /// </summary>
        Electricity _electricity = Electricity.Entity;
        SwitchChannel channel = null;
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
        public SwitchZeroProcessForm(SwitchChannel switchChannel)
        {
            InitializeComponent();
            SuspendLayout();
            lblStatus.Image = SwitchChannel.GetSwitchStatusImage(switchChannel.SwichStatu);
            lblValue.Text = switchChannel.PVText;
            lblUnit.Text = string.Format("k{0}", ElectricUnit.ohm.Name);
            lblChannelName.Text = switchChannel.ChannelParams.IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? "CH-A" : "CH-B";

            btnZero.Image = ImagesManager.Zero;
            btnCancelZero.Image = ImagesManager.CancelZero;

            lblValue.Font = ThemesManager.Theme.PVBigFont;
            ResumeLayout(false);

            // The channel must be assigned before RegisterEvents, which subscribes to the
            // channel's own event.
            channel = switchChannel;
            this._electricity.LoadChannels(channel, channel.ChannelParams);

            // With no dialog result on the button, the form stays open until OnClose_Click has
            // unsubscribed and set Cancel.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(OnClose_Click);

            RegisterEvents(true);
        }

        void OnClose_Click(object sender, EventArgs e)
        {
            RegisterEvents(false);
            this.DialogResult = DialogResult.Cancel;
        }

        void RegisterEvents(bool value)
        {
            if (value)
            {
                // Removing before adding means a repeated call still leaves just one subscription
                // per event.
                _electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(_electricity_OnMeasuringValueChanged);
                _electricity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(_electricity_OnMeasuringValueChanged);

                channel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(channel_OnSwitchStatusChanged);
                channel.OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(channel_OnSwitchStatusChanged);
            }
            else
            {
                _electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(_electricity_OnMeasuringValueChanged);
                channel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(channel_OnSwitchStatusChanged);
            }
        }

        /// <summary>
        /// Ignores the action argument and redraws the status image from the channel.
        /// </summary>
        void channel_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            UIHelper.UIThread(this, delegate() { lblStatus.Image = channel.SwitchStatusImage; });
        }

        void _electricity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            // Every measurement event refreshes the label from TVText, replacing the PVText set in
            // the constructor.
            UIHelper.UIThread(this, delegate() { lblValue.Text = channel.TVText; });
        }

        private void btnZero_Click(object sender, EventArgs e)
        {
            // Sends the channel code taken from a copy of the parameters; a false result only
            // plays the error sound.
            if (!_electricity.Zero(channel.ChannelParams.Clone().ChannelCode))
            {
                Sound.Error();
            }
        }

        private void btnCancelZero_Click(object sender, EventArgs e)
        {
            if (!_electricity.CancelZero(channel.ChannelParams.Clone().ChannelCode))
            {
                Sound.Error();
            }
        }
    }
}
