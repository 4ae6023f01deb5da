/*
 * Displays one electrical channel as a 180 by 180 tile: a group image, the channel name, the
 * present value with its unit, a setpoint line and a cold-junction line. The constructor builds
 * the labels, and InitChannel must then be called to choose one of two modes. A reference channel
 * listens to its own PV event and shows values from the external reference channel. Any other
 * channel listens to the parameter and measurement events of Electricity.Entity and opens a
 * settings dialog when tapped. Every handler updates the labels through UIHelper.UIThread, and
 * OnDispose detaches the handlers.
 */
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Main.ElectricChannels;
using ALVENEX.Windows.Forms;
using System;
using System.Drawing;
using SelreFen.OS;
namespace ALVENEX.Apps.Annealing
{
    public class ucSensorChannel : ucUserControl
    {
        /// <summary>
        /// 电极字符串
        /// </summary>
        private ALVENEX.Windows.Forms.ucLabel lblCH;
        /// <summary>
        /// Stays null until InitChannel runs, so the entity handlers check for null before reading
        /// it.
        /// </summary>
        private ElectricalChannel channel = null;
        private ucLabel lblType;
        private ucLabel lblUnit;
        private ucLabel lblPV;
        private ucLabel lblEle;
        private ucLabel lblCjc;
        private System.ComponentModel.IContainer components = null;

        public ucSensorChannel()
        {
            // Sets the 180 by 180 size and DPI scaling first, and the labels below are placed in
            // pixels inside that area.
            InitializeComponent();
            this.lblCH = new ucLabel();
            this.lblCH.Size = new System.Drawing.Size(40, 20);
            this.lblCH.Location = new System.Drawing.Point(1, 1);
            this.lblType = new ucLabel();
            this.lblType.Size = new System.Drawing.Size(120, 20);
            this.lblType.Location = new System.Drawing.Point(45, 1);
            this.lblType.Font = new Font("Arial", 12, FontStyle.Regular);
            this.lblType.ForeColor = Resources.ThemesManager.Theme.LabelForeClr;
            this.lblType.Alignment = Alignment.MiddleRight;
            this.lblType.IsForwardingClickToParent = true;

            this.lblPV = new ucLabel();
            this.lblPV.Size = new System.Drawing.Size(120, 60);
            // The value label spans y 60 to 120, just under the unit label at (110, 40), and the
            // cold-junction and setpoint rows sit below it at y 130 and 155.
            this.lblPV.Location = new System.Drawing.Point(40, 60);
            this.lblPV.Font = new Font("Arial", 22, FontStyle.Bold);
            this.lblPV.ForeColor = Resources.ThemesManager.Theme.LabelForeClr;
            this.lblPV.Alignment = Alignment.MiddleRight;
            this.lblPV.IsForwardingClickToParent = true;

            this.lblUnit = new ucLabel();
            this.lblUnit.Size = new System.Drawing.Size(40, 20);
            this.lblUnit.Location = new System.Drawing.Point(110, 40);
            this.lblUnit.Font = new Font("Arial", 12, FontStyle.Bold);
            this.lblUnit.Alignment = Alignment.MiddleRight;
            this.lblUnit.IsForwardingClickToParent = true;

            this.lblCjc = new ucLabel();
            this.lblCjc.Size = new System.Drawing.Size(120, 20);
            this.lblCjc.Location = new System.Drawing.Point(5, 130);
            this.lblCjc.Font = new Font("Arial", 12, FontStyle.Regular);
            this.lblCjc.Alignment = Alignment.MiddleRight;
            this.lblCjc.IsForwardingClickToParent = true;

            this.lblEle = new ucLabel();
            this.lblEle.Size = new System.Drawing.Size(120, 20);
            this.lblEle.Location = new System.Drawing.Point(5, 155);
            this.lblEle.Font = new Font("Arial", 12, FontStyle.Regular);
            this.lblEle.Alignment = Alignment.MiddleRight;
            this.lblEle.IsForwardingClickToParent = true;


            Controls.Add(lblCH);
            Controls.Add(lblType);
            Controls.Add(lblPV);
            Controls.Add(lblUnit);
            Controls.Add(lblEle);
            Controls.Add(lblCjc);

            // Every tile subscribes here, and InitChannel removes this handler for reference
            // channels, so only non-reference tiles open the settings dialog.
            this.Tapped += ucSensorChannel_Tapped;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ch"></param>
        public void InitChannel(ElectricalChannel ch)
        {
            this.channel = ch;
            // Reference tiles take their values from ExternalReferenceChannel through the
            // channel's own PV event, not from the entity's measurement event.
            if (channel.InChannelGroup == ChannelGroup.CHRef)
            {
                this.Tapped -= ucSensorChannel_Tapped;
                lblCH.Image = ImagesManager.Ch_Ext_Item;
                lblType.Text = "EXT.T";
                channel.OnPVValueChanged += channel_OnPVValueChanged;
            }
            else
            {
                // For DIFFERENTIAL or HALF items, the group's None channel is loaded with its own
                // parameters into the entity before the tile is labelled.
                if (this.channel.Item == ElectricalChannelItem.DIFFERENTIAL || this.channel.Item == ElectricalChannelItem.HALF)
                {
                    if (channel.IsInCHAGroup)
                    {
                        ALVENEX.Module.Electric.Electricity.Entity.LoadChannels(ElectricalChannel.CHA_None, ElectricalChannel.CHA_None.ChannelParams);
                    }
                    else if (channel.IsInCHBGroup)
                    {
                        ALVENEX.Module.Electric.Electricity.Entity.LoadChannels(ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
                    }
                }

                // A channel in neither group leaves lblCH without an image.
                if (channel.IsInCHAGroup)//如果是主电极
                {
                    this.lblCH.Image = ImagesManager.Ch_CH1_Item;
                }
                else if (channel.IsInCHBGroup)
                {
                    this.lblCH.Image = ImagesManager.Ch_CH2_Item;
                }
                this.lblType.Text = channel.Name;

                // These are added on each call, so calling InitChannel twice on a tile makes every
                // event update its labels twice.
                ALVENEX.Module.Electric.Electricity.Entity.OnChannelParamsChanged += Entity_OnChannelParamsChanged;
                ALVENEX.Module.Electric.Electricity.Entity.OnMeasuringValueChanged += Entity_OnMeasuringValueChanged;
            }
        }

        /// <summary>
        /// The four measured values are not used; the text comes from the channel's own PVText,
        /// SVText and CJC properties. When Item is None, only the value and unit are blanked, and
        /// lblEle and lblCjc keep their previous text.
        /// </summary>
        private void Entity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            UIHelper.UIThread(this, () =>
            {
                if (channel != null)
                {
                    if (channel.Item == ElectricalChannelItem.None)
                    {
                        this.lblPV.Text = "----";
                        this.lblUnit.Text = "";
                    }
                    else
                    {
                        this.lblPV.Text = channel.PVText;
                        this.lblUnit.Text = channel.UnitName;
                        if (channel.SVVisible)
                        {
                            // For example, an SVText of "1.5" with an SVUnit named "mA" shows
                            // "1.5mA", and a null SVUnit shows "1.5" alone.
                            this.lblEle.Text = string.Format("{0}{1}", channel.SVText, channel.SVUnit != null ? channel.SVUnit.Name : string.Empty);
                        }

                        if (channel.CJCVisible)
                        {
                            // Only a TCChannel supplies CJC text, so any other channel type gets
                            // an empty line even when CJCVisible is true.
                            var ch = channel as ALVENEX.Module.Electric.TCChannel;
                            lblCjc.Text = ch != null ? ch.CJCInfoText : string.Empty;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Both change flags are ignored and the tile refreshes from its own channel. This handler
        /// sets the visibility of the setpoint and CJC rows, while the measurement handler only
        /// fills in their text.
        /// </summary>
        private void Entity_OnChannelParamsChanged(Electricity sender, bool isChAChanged, bool isChBChanged)
        {
            UIHelper.UIThread(this, () =>
            {
                if (channel != null)
                {
                    this.lblType.Text = channel.Name;
                    this.lblUnit.Text = channel.UnitName;
                    this.lblEle.Visible = channel.SVVisible;
                    this.lblCjc.Visible = channel.CJCVisible;
                }
            });
        }

        private void ucSensorChannel_Tapped(object sender, EventArgs e)
        {
            // The dialog receives the current channel and its parameters.
            using (var dlg = new ElectricChannelSettingForm(false, channel, channel.ChannelParams, true))
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK the tile may switch to a different channel object. The entity
                    // subscriptions remain unchanged because they do not depend on which channel
                    // is held.
                    channel = dlg.CH;
                    ALVENEX.Module.Electric.Electricity.Entity.LoadChannels(channel, dlg.CHParams);
                    // After each accepted change, the new channel is loaded into the entity and
                    // ElectricitySettings.ElectricChannelsAttached is set to false.
                    ElectricitySettings.ElectricChannelsAttached = false;
                }
            }
        }

        /// <summary>
        /// Dispose does not detach these handlers, so a caller has to call OnDispose itself;
        /// removing the PV handler from a non-reference channel that never added it has no effect.
        /// </summary>
        public void OnDispose()
        {
            Electricity.Entity.OnChannelParamsChanged -= Entity_OnChannelParamsChanged;
            Electricity.Entity.OnMeasuringValueChanged -= Entity_OnMeasuringValueChanged;
            this.channel.OnPVValueChanged -= channel_OnPVValueChanged;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="value"></param>
        private void channel_OnPVValueChanged(ALVENEX.Core.Module.IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
            {
                // When the reference channel is online but has no temperature parameters or
                // sensor, its setpoint becomes the main value and the setpoint row is hidden;
                // otherwise its PV is the main value and its setpoint appears in lblEle.
                if (ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.IsOnline)
                {
                    if (ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams == null || ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams.Sensor == null)
                    {
                        this.lblPV.Text = ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.SVText;
                        this.lblUnit.Text = ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.SVUnit.Name;
                        this.lblEle.Visible = false;
                    }
                    else
                    {
                        this.lblPV.Text = ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.PVText;
                        this.lblUnit.Text = ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.UnitName;
                        this.lblEle.Visible = true;
                        this.lblEle.Text = string.Format("{0}{1}", ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.SVText, ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.SVUnit.Name);
                    }


                }
                else
                {
                    // The offline branch clears the text but does not change lblEle.Visible, so
                    // the row keeps whatever visibility the online branch last set.
                    this.lblPV.Text = "----";
                    this.lblUnit.Text = "";
                    this.lblEle.Text = "";
                }
            });

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup that fixes the tile at 180 by 180 with DPI autoscaling at a 96 DPI
        /// baseline.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucSensorChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ucSensorChannel";
            this.Size = new System.Drawing.Size(180, 180);
            this.ResumeLayout(false);

        }
    }
}
