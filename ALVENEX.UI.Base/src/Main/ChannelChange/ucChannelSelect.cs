/*
 * Builds a column of rows for the channel types of group CHA or CHB. Each row shows that type's
 * current parameters, and a setup button sits beside the RTD, TC, V and switch rows.
 * InitializeChannels must run before any tap: it picks the channels by group, seeds the config
 * properties from the channels' parameters or group defaults, and stacks the rows through AddRow
 * using rowTop. A setup handler opens a form seeded from the kept config and keeps the result only
 * on OK. Finish then refreshes the row text and raises OnChannelSetupFinished. Nothing here writes
 * the new setup to the channel; the event carries it to the subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Main.ElectricChannels;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// The measurement types of one channel group as rows (RTD, TC, mA, V, switch and, for CHA,
    /// HART). A row's tap is the owner's (it loads the type with its current setup); the setup
    /// button beside the RTD, TC, V and switch rows edits that setup first and reports it through
    /// OnChannelSetupFinished.
    /// </summary>
    public class ucChannelSelect : ucUserControl
    {
        public delegate void ChannelSetupFinishEventHandler(ElectricalChannel channel, ElectricChannelParams channelConfig);

        /// <summary>
        /// Raised when a setup form closed with OK, with the type's channel and its new setup.
        /// </summary>
        public event ChannelSetupFinishEventHandler OnChannelSetupFinished;

        /// <summary>
        /// Created once in the constructor and reused. Each InitializeChannels call clears Controls
        /// and parents them again.
        /// </summary>
        public ucListItem lstRTD;
        public ucListItem lstTC;
        public ucListItem lstmA;
        public ucListItem lstVolt;
        public ucListItem lstSwitch;
        public ucListItem lstHart;

        /// <summary>
        /// Used for the group defaults and when the TC parameters are rebuilt.
        /// </summary>
        private ChannelGroup group = ChannelGroup.CHA;
        /// <summary>
        /// The y of the next row. It resets to 0 on every InitializeChannels call, and AddRow
        /// advances it to the last row's bottom, so rows sit at 0, 55, 110 and so on.
        /// </summary>
        private int rowTop = 0;

        public ElectricalChannel RtdChannel { get; private set; }
        public ElectricalChannel TcChannel { get; private set; }
        public ElectricalChannel mAChannel { get; private set; }
        public ElectricalChannel VoltChannel { get; private set; }
        public ElectricalChannel SwitchChannel { get; private set; }
        public ElectricalChannel HartChannel { get; private set; }

        public RTDParams RtdConfig { get; private set; }
        public TCParams TcConfig { get; private set; }
        public VoltageParams VoltConfig { get; private set; }

        public ucChannelSelect()
        {
            lstRTD = new ucListItem();
            lstTC = new ucListItem();
            lstmA = new ucListItem();
            lstVolt = new ucListItem();
            lstSwitch = new ucListItem();
            lstHart = new ucListItem();
        }

        /// <summary>
        /// Lays out the rows of group's channels, each showing its current setup; with
        /// isDataLoggingApp the switch and HART rows are left out.
        /// </summary>
        public void InitializeChannels(bool isDataLoggingApp, ChannelGroup group)
        {
            this.group = group;
            bool isCHA = group == ChannelGroup.CHA;
            RtdChannel = isCHA ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD;
            TcChannel = isCHA ? ElectricalChannel.CHA_TC : ElectricalChannel.CHB_TC;
            mAChannel = isCHA ? ElectricalChannel.CHA_mA : ElectricalChannel.CHB_mA;
            VoltChannel = isCHA ? ElectricalChannel.CHA_V : ElectricalChannel.CHB_V;
            SwitchChannel = isCHA ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch;
            // HART always uses the CHA channel, and its row is only added for CHA.
            HartChannel = ElectricalChannel.CHA_HART;
            // When the channel's parameters are null or of another type, the as and ?? fall back
            // to the defaults for the group.
            RtdConfig = RtdChannel.ChannelParams as RTDParams ?? new RTDParams(group);
            TcConfig = TcChannel.ChannelParams as TCParams ?? new TCParams(group);
            VoltConfig = VoltChannel.ChannelParams as VoltageParams ?? new VoltageParams(group);

            this.SuspendLayout();
            // Clearing drops the rows and buttons from a previous call, so repeated calls do not
            // pile rows on top of each other.
            this.Controls.Clear();
            rowTop = 0;
            AddRow(lstRTD, RtdChannel, RtdConfig, new EventHandler(SetupRTD_Tapped));
            AddRow(lstTC, TcChannel, TcConfig, new EventHandler(SetupTC_Tapped));
            // The mA and HART rows have no setup button. They show the channel's own parameters,
            // and a null shows as an empty tail.
            AddRow(lstmA, mAChannel, mAChannel.ChannelParams, null);
            AddRow(lstVolt, VoltChannel, VoltConfig, new EventHandler(SetupVolt_Tapped));
            if (!isDataLoggingApp)
            {
                AddRow(lstSwitch, SwitchChannel, SwitchChannel.ChannelParams, new EventHandler(SetupSwitch_Tapped));
                if (isCHA)
                    AddRow(lstHart, HartChannel, HartChannel.ChannelParams, null);
            }
            this.ResumeLayout(false);
        }

        private void AddRow(ucListItem item, ElectricalChannel channel, ElectricChannelParams config, EventHandler setup)
        {
            item.HeadText = channel.Item.ToString();
            item.HeadImage = channel.Image;
            item.TailText = config == null ? string.Empty : config.ToString();
            item.Location = new Point(0, rowTop);
            // With a button, the row is 470 wide, leaves a 5-pixel gap, and the 55-wide button
            // sits at x 475. That makes 530 in total, the same width as a row without a button.
            item.Size = new Size(setup == null ? 530 : 470, 55);
            item.Parent = this;
            if (setup != null)
            {
                ucToolButton btn = new ucToolButton();
                btn.Image = ImagesManager.Setting;
                btn.IsDownBorder = true;
                btn.Location = new Point(475, rowTop);
                btn.Size = new Size(55, 55);
                btn.Tapped += setup;
                btn.Parent = this;
            }
            rowTop = item.Bottom;
        }

        /// <summary>
        /// config must not be null, since ToString is called on it before the event fires.
        /// </summary>
        private void Finish(ElectricalChannel channel, ElectricChannelParams config, ucListItem item)
        {
            item.TailText = config.ToString();
            if (OnChannelSetupFinished != null)
                OnChannelSetupFinished(channel, config);
        }

        private void SetupRTD_Tapped(object sender, EventArgs e)
        {
            using (RTDSetupForm form = new RTDSetupForm(RtdConfig, false))
            {
                form.Title = lstRTD.HeadText;
                // Cancel returns before Finish, so the kept config, the row text and the event all
                // stay untouched.
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                RtdConfig = form.RTDConfiguration;
            }
            Finish(RtdChannel, RtdConfig, lstRTD);
        }

        private void SetupTC_Tapped(object sender, EventArgs e)
        {
            using (TCSensorSelectForm form = new TCSensorSelectForm())
            {
                form.Title = lstTC.HeadText;
                if (form.ShowDialog() != DialogResult.OK || form.Sensor == null)
                    return;
                // Only the sensor changes; the cold junction setup stays.
                TcConfig = new TCParams(group, TcConfig.CJCType, TcConfig.FixedCelsius, form.Sensor);
            }
            Finish(TcChannel, TcConfig, lstTC);
        }

        private void SetupVolt_Tapped(object sender, EventArgs e)
        {
            using (VoltSetupForm form = new VoltSetupForm(VoltConfig))
            {
                form.Title = lstVolt.HeadText;
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                VoltConfig = form.CurrentVoltConfig;
            }
            Finish(VoltChannel, VoltConfig, lstVolt);
        }

        private void SetupSwitch_Tapped(object sender, EventArgs e)
        {
            SwitchParams config;
            // The switch setup is not kept in a property. Each opening starts from the channel's
            // current parameters, or from a two-wire default when they are missing.
            using (SwitchSetupForm form = new SwitchSetupForm(SwitchChannel.ChannelParams as SwitchParams ?? new SwitchParams(group, Wires.Two)))
            {
                form.Title = lstSwitch.HeadText;
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                config = form.SWParam;
            }
            Finish(SwitchChannel, config, lstSwitch);
        }
    }
}
