/*
 * A borderless form lets the user choose which electrical channel (CH1 or CH2) serves as the
 * measuring standard, whether it is RTD or TC, and its sensor, wire count or cold-junction
 * settings. The constructor seeds its state from Electricity.Entity. Selection changes flow
 * through StandardCH and CHType into CurrentChannel. Its setter pulls that channel's
 * TemperatureParams into CurrentParams, whose setter refreshes the list items on the UI thread.
 * Sensor and fixed-value dialogs replace CurrentParams with a new object, while wire and CJC-type
 * edits change it in place. OK loads the chosen channel and sets the other to its None channel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using Parameters = ALVENEX.Module.Electric.Parameters;

namespace ALVENEX.UI.Base.Block
{
    public class BlockStandardMeasureSetupForm : ucForm
    {
        #region IDisposable 成员

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem liSelectCH;
        private ALVENEX.Windows.Forms.ucListOptionsItem liChannelType;
        private ALVENEX.Windows.Forms.ucListItem liSensorType;
        private ALVENEX.Windows.Forms.ucListOptionsItem liWires;
        private ALVENEX.Windows.Forms.ucListOptionsItem liCJCType;
        private ALVENEX.Windows.Forms.ucListItem liCJCFixedValue;
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liSelectCH = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liChannelType = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liSensorType = new ALVENEX.Windows.Forms.ucListItem();
            this.liWires = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liCJCType = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liCJCFixedValue = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liSelectCH
            // 
            this.liSelectCH.Border = true;
            this.liSelectCH.HeadText = "Measuring standard channel";
            this.liSelectCH.LocalizableHeadTextKeyword = "ATC_Task_ElectricStd";
            this.liSelectCH.LocalizeableOptionsTextKeywords = null;
            this.liSelectCH.Location = new System.Drawing.Point(5, 60);
            this.liSelectCH.Name = "liSelectCH";
            this.liSelectCH.OptionsTexts = new string[] {"CH1", "CH2"};
            this.liSelectCH.Size = new System.Drawing.Size(530, 55);
            this.liSelectCH.TabIndex = 1;
            this.liSelectCH.Text = "ucListOptionsItem1";
            this.liSelectCH.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSelectCH_OnOptionsSelectedChanged);
            // 
            // liChannelType
            // 
            this.liChannelType.Border = true;
            this.liChannelType.HeadText = "Channel type";
            this.liChannelType.LocalizableHeadTextKeyword = "ATC_Serivice_BlockMgr_ChannelType";
            this.liChannelType.LocalizeableOptionsTextKeywords = null;
            this.liChannelType.Location = new System.Drawing.Point(5, 115);
            this.liChannelType.Name = "liChannelType";
            this.liChannelType.OptionsTexts = new string[] {"RTD", "TC"};
            this.liChannelType.Size = new System.Drawing.Size(530, 55);
            this.liChannelType.TabIndex = 2;
            this.liChannelType.Text = "ucListOptionsItem1";
            this.liChannelType.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelType_OnOptionsSelectedChanged);
            // 
            // liSensorType
            // 
            this.liSensorType.HeadText = "Sensor type";
            this.liSensorType.LocalizableHeadTextKeyword = "ATC_Sensor_SensorType";
            this.liSensorType.Location = new System.Drawing.Point(5, 170);
            this.liSensorType.Name = "liSensorType";
            this.liSensorType.Size = new System.Drawing.Size(530, 55);
            this.liSensorType.TabIndex = 3;
            this.liSensorType.Text = "ucListItem1";
            this.liSensorType.Tapped += new System.EventHandler(this.liSensorType_Click);
            // 
            // liWires
            // 
            this.liWires.Border = true;
            this.liWires.HeadText = "Wires";
            this.liWires.LocalizableHeadTextKeyword = "";
            this.liWires.LocalizeableOptionsTextKeywords = null;
            this.liWires.Location = new System.Drawing.Point(5, 225);
            this.liWires.Name = "liWires";
            this.liWires.OptionCount = 3;
            this.liWires.OptionsTexts = new string[] {"2", "3", "4"};
            this.liWires.Size = new System.Drawing.Size(530, 55);
            this.liWires.TabIndex = 4;
            this.liWires.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liWires_OnOptionsSelectedChanged);
            // 
            // liCJCType
            // 
            this.liCJCType.Border = true;
            this.liCJCType.HeadText = "CJC Type";
            this.liCJCType.LocalizableHeadTextKeyword = "ATC_Sensor_TCCJCType";
            this.liCJCType.LocalizeableOptionsTextKeywords = new string[] {"ATC_Sensor_TCAuto", "ATC_Sensor_TCFixed"};
            this.liCJCType.Location = new System.Drawing.Point(5, 280);
            this.liCJCType.Name = "liCJCType";
            this.liCJCType.OptionsTexts = new string[] {"Auto", "Fixed"};
            this.liCJCType.Size = new System.Drawing.Size(530, 55);
            this.liCJCType.TabIndex = 5;
            this.liCJCType.Text = "ucListOptionsItem1";
            this.liCJCType.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCJCType_OnOptionsSelectedChanged);
            // 
            // liCJCFixedValue
            // 
            this.liCJCFixedValue.HeadText = "Fixed value";
            this.liCJCFixedValue.LocalizableHeadTextKeyword = "ATC_Sensor_TCFixedValue";
            this.liCJCFixedValue.Location = new System.Drawing.Point(5, 335);
            this.liCJCFixedValue.Name = "liCJCFixedValue";
            this.liCJCFixedValue.Size = new System.Drawing.Size(530, 55);
            this.liCJCFixedValue.TabIndex = 6;
            this.liCJCFixedValue.Text = "ucListItem1";
            this.liCJCFixedValue.Tapped += new System.EventHandler(this.liCJCFixedValue_Click);
            // 
            // BlockStandardMeasureSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liCJCFixedValue);
            this.Controls.Add(this.liSensorType);
            this.Controls.Add(this.liChannelType);
            this.Controls.Add(this.liSelectCH);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liWires);
            this.Controls.Add(this.liCJCType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BlockStandardMeasureSetupForm";
            this.Text = "BlockStandardMeasureSetupForm";
            this.ResumeLayout(false);

        }

        #endregion

        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }

        private StandardChannel standardCH = StandardChannel.CH1;
        /// <summary>
        /// Acts only on a real change, then rebuilds CurrentChannel from the new standard channel
        /// and the current channel type.
        /// </summary>
        private StandardChannel StandardCH
        {
            get { return this.standardCH; }
            set
            {
                if (this.standardCH != value)
                {
                    this.standardCH = value;
                    this.CurrentChannel = GetTemperatureSensorCH(value, this.chType);
                }
            }
        }

        private ChannelType chType = ChannelType.RTD;
        /// <summary>
        /// Mirrors StandardCH, so either selector alone is enough to switch to the matching channel
        /// object.
        /// </summary>
        private ChannelType CHType
        {
            get { return this.chType; }
            set
            {
                if (this.chType != value)
                {
                    this.chType = value;
                    this.CurrentChannel = GetTemperatureSensorCH(this.StandardCH, value);
                }
            }
        }

        /// <summary>
        /// Picks one of four static channels, e.g. CH2 with TC gives ElectricalChannel.CHB_TC; any
        /// other StandardChannel value gives null.
        /// </summary>
        private static TemperatureSensorChannel GetTemperatureSensorCH(StandardChannel value, ChannelType chType)
        {
            switch (value)
            {
                case StandardChannel.CH1:
                    return (chType == ChannelType.RTD ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHA_TC) as TemperatureSensorChannel;
                case StandardChannel.CH2:
                    return (chType == ChannelType.RTD ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHB_TC) as TemperatureSensorChannel;
                default:
                    return null;
            }
        }

        private TemperatureSensorChannel currentChannel = null;
        /// <summary>
        /// The setter always forwards the channel's TemperatureParams, so every channel switch also
        /// replaces the parameters and refreshes the rows.
        /// </summary>
        public TemperatureSensorChannel CurrentChannel
        {
            get { return this.currentChannel; }
            private set
            {
                this.currentChannel = value;
                this.CurrentParams = value.TemperatureParams;
            }
        }

        private Parameters.TemperatureParams currentParams = null;
        public Parameters.TemperatureParams CurrentParams
        {
            get { return this.currentParams; }
            private set
            {
                // This compares references, so edits made in place never reach this refresh; the
                // sensor and fixed-value handlers build new params objects so that the displayed
                // text updates.
                if (this.currentParams != value)
                {
                    this.currentParams = value;
                    UIHelper.UIThread(this, delegate()
                    {
                        this.liSensorType.TailText = value.SensorName;
                        if (this.currentParams is Parameters.RTDParams)
                        {
                            this.liWires.Visible = true;
                            // Row index is the Wire value minus 2, so a Wire of 4 selects index 2,
                            // the "4" option; liWires_OnOptionsSelectedChanged adds the 2 back.
                            this.liWires.SelectedIndex = (int)value.Wire - 2;
                            this.liCJCType.Visible = false;
                            this.liCJCFixedValue.Visible = false;
                        }
                        else
                        {
                            this.liWires.Visible = false;
                            this.liCJCType.Visible = true;
                            this.liCJCType.SelectedIndex = (int)(value as Parameters.TCParams).CJCType;
                            // Index 1 is the "Fixed" option, the only mode that needs a fixed
                            // value row.
                            this.liCJCFixedValue.Visible = this.liCJCType.SelectedIndex == 1;
                            // The fixed value is stored in Celsius but shown in the system
                            // temperature unit with 2 decimals.
                            this.liCJCFixedValue.TailText = SelreFen.Conversion.TextConverter.Format(TemperatureUnit.ConvertFromCelsius((value as Parameters.TCParams).FixedCelsius, ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit), 2);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The same instance is read for the existing channels and written by OnOk_Click.
        /// </summary>
        private Electricity _electricity = Electricity.Entity;

        public BlockStandardMeasureSetupForm()
        {
            this.InitializeComponent();

            this.SuspendLayout();

            // With DialogResult.None, tapping OK does not close the form by itself; OnOk_Click
            // sets OK only after a successful load.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += this.OnOk_Click;

            //check CH
            if (_electricity.CHA is TemperatureSensorChannel)
            {
                // Backing fields are assigned directly so the property setters do not rebuild
                // CurrentChannel. CurrentChannel goes through its setter so CurrentParams and the
                // rows follow it.
                this.standardCH = StandardChannel.CH1;
                this.CurrentChannel = _electricity.CHA as TemperatureSensorChannel;
                this.chType = (this.CurrentChannel is RTDChannel ? ChannelType.RTD : ChannelType.TC);
            }
            else if (_electricity.CHB is TemperatureSensorChannel)
            {
                this.standardCH = StandardChannel.CH2;
                this.CurrentChannel = _electricity.CHB as TemperatureSensorChannel;
                this.chType = (this.CurrentChannel is RTDChannel ? ChannelType.RTD : ChannelType.TC);
            }
            else
            {
                // Neither channel holds a temperature sensor, so the form starts on CH1 as RTD.
                this.standardCH = StandardChannel.CH1;
                this.CurrentChannel = ElectricalChannel.CHA_RTD as TemperatureSensorChannel;
                this.chType = ChannelType.RTD;
            }
            // Casts rely on option order matching the enums: "CH1","CH2" and "RTD","TC". If these
            // assignments raise the change handlers, the properties see unchanged values and do
            // nothing.
            this.liSelectCH.SelectedIndex = (int)this.StandardCH;
            this.liChannelType.SelectedIndex = (int)this.CHType;
            this.liSensorType.TailText = this.CurrentChannel.TemperatureParams.SensorName;

            // The CJC rows move up into the slot liWires uses. The two groups are never visible
            // together, so for TC the CJC type sits directly under the sensor row.
            this.liCJCType.Top = this.liSensorType.Bottom;
            this.liCJCFixedValue.Top = this.liCJCType.Bottom;

            //check CH Type
            if (this.CHType == ChannelType.RTD)
            {
                this.liWires.Visible = true;
                // Reads Wire from ChannelParams, while the CurrentParams setter reads it from
                // TemperatureParams.
                this.liWires.SelectedIndex = (int)this.CurrentChannel.ChannelParams.Wire - 2;
                this.liCJCType.Visible = false;
                this.liCJCFixedValue.Visible = false;
            }
            else
            {
                this.liWires.Visible = false;
                this.liCJCType.Visible = true;
                this.liCJCType.SelectedIndex = (int)(this.CurrentChannel as TCChannel).TCParams.CJCType;
                // Same rule as in CurrentParams: the fixed value row shows only for index 1.
                this.liCJCFixedValue.Visible = this.liCJCType.SelectedIndex == 0 ? false : true;
                this.liCJCFixedValue.TailText = SelreFen.Conversion.TextConverter.Format(TemperatureUnit.ConvertFromCelsius((this.CurrentChannel as TCChannel).TCParams.FixedCelsius, ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit), 2);
            }
            // The unit name is set once here, not in the CurrentParams refresh.
            this.liCJCFixedValue.TailAdditionalText = ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit.Name;

            this.ResumeLayout(false);
        }

        private void OnOk_Click(object sender, EventArgs e)
        {
            bool rt = false;
            // The unused channel is loaded as its None channel with that channel's own params. A
            // false result plays the error sound and leaves the form open for another try.
            if (this.StandardCH == StandardChannel.CH1)
            {
                rt = _electricity.LoadChannels(this.CurrentChannel, this.CurrentParams, ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
            }
            else
            {
                rt = _electricity.LoadChannels(ElectricalChannel.CHA_None, ElectricalChannel.CHA_None.ChannelParams, this.CurrentChannel, this.CurrentParams);
            }
            if (rt) this.DialogResult = DialogResult.OK;
            else ALVENEX.Core.Sound.Error();
        }

        private void liWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Changes the current params in place, so the reference check in CurrentParams does
            // not fire; index 0 becomes Wire value 2.
            this.CurrentParams.Wire = (Wires)(this.liWires.SelectedIndex + 2);
        }

        private void liSelectCH_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            this.StandardCH = (StandardChannel)this.liSelectCH.SelectedIndex;
        }

        private void liChannelType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            this.CHType = (ChannelType)this.liChannelType.SelectedIndex;
        }

        private void liSensorType_Click(object sender, EventArgs e)
        {
            if (this.CHType == ChannelType.RTD)
            {
                using (UI.Base.Main.ChannelChange.RTDSensorSelectForm form = new UI.Base.Main.ChannelChange.RTDSensorSelectForm(true))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // A new RTDParams keeps the group flag and wire count and takes the chosen
                        // sensor and serial. The new reference makes the CurrentParams setter
                        // update the sensor text.
                        this.CurrentParams = new Parameters.RTDParams(this.CurrentParams.IsCHAGroup, this.CurrentParams.Wire, form.Sensor, form.SN);
                    }
                }
            }
            else
            {
                using (UI.Base.Main.ElectricChannels.TCSensorSelectForm form = new UI.Base.Main.ElectricChannels.TCSensorSelectForm())
                {
                    form.Title = this.liSensorType.HeadText;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        Parameters.TCParams p = this.CurrentParams as Parameters.TCParams;
                        // Keeps the CJC type and fixed value and swaps only the sensor. A new
                        // object is needed for the row refresh.
                        this.CurrentParams = new Parameters.TCParams(p.IsCHAGroup, p.CJCType, p.FixedCelsius, form.Sensor);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the CJC type into the current params in place, so only the fixed value row
        /// visibility is updated by hand below.
        /// </summary>
        private void liCJCType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            (this.CurrentParams as Parameters.TCParams).CJCType = (CJCType)this.liCJCType.SelectedIndex;
            this.liCJCFixedValue.Visible = this.liCJCType.SelectedIndex == 1;
        }

        private void liCJCFixedValue_Click(object sender, EventArgs e)
        {
            // Entry is in the system unit, limited to the equivalent of -10 to 50 °C. In
            // Fahrenheit that is 14 to 122, and the range is shown in the message.
            using (ALVENEX.UI.Components.NumericBox keyboard = new ALVENEX.UI.Components.NumericBox())
            {
                keyboard.Title = this.liCJCFixedValue.HeadText;
                keyboard.Value = TemperatureUnit.ConvertFromCelsius((this.CurrentParams as Parameters.TCParams).FixedCelsius, ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit);
                keyboard.Decimals = 3;
                keyboard.LowLimit = TemperatureUnit.ConvertFromCelsius(-10F, ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit);
                keyboard.HighLimit = TemperatureUnit.ConvertFromCelsius(50F, ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit);
                keyboard.Message = string.Format("({0}~{1})", keyboard.LowLimit, keyboard.HighLimit);
                keyboard.TextSelected = true;
                if (keyboard.ShowDialog() == DialogResult.OK)
                {
                    Parameters.TCParams p = this.CurrentParams as Parameters.TCParams;
                    // The entry is converted back to Celsius, and CJCType is set to Fixed, since
                    // the row is reachable only in that mode. The new object refreshes the
                    // displayed text at 2 decimals, although 3 can be typed.
                    this.CurrentParams = new Parameters.TCParams(p.IsCHAGroup, CJCType.Fixed, TemperatureUnit.ConvertToCelsius(keyboard.ValueF, ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit), p.Sensor);
                }
            }
        }
    }
}
