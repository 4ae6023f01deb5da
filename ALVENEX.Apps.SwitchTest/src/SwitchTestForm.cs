/*
 * Builds the switch test settings screen in code: rows for start and end temperature, control
 * rate, stroke, repeats and the two switch channels. Each row opens an input dialog that writes
 * into a SwitchTestConfig and then refreshes the row texts through ShowConfig. The channel switch
 * types live in chaType and chbType, outside the config, until Start turns them into channel
 * parameters. Start refuses to run with no channel enabled, loads both electrical channels and
 * shows TestRunningForm modally; this form stays open for another run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.Apps.SwitchTest
{
    /// <summary>
    /// Entry screen of the switch test: start and end temperature, rate, stroke, repeats and the
    /// two switch channels. Start loads the enabled switch channels and opens TestRunningForm.
    /// Temperatures and rate are kept in the controller's unit, as TestRunningForm drives them.
    /// </summary>
    public class SwitchTestForm : ucForm
    {
        private ucTitleBar titleBar = new ucTitleBar();
        private ucToolBar toolBar = new ucToolBar();
        private ucListItem liStart = new ucListItem();
        private ucListItem liEnd = new ucListItem();
        private ucListItem liRate = new ucListItem();
        private ucListOptionsItem liStroke = new ucListOptionsItem();
        private ucListItem liRepeats = new ucListItem();
        private ucListItem liCH1 = new ucListItem();
        private ucListItem liCH2 = new ucListItem();

        /// <summary>
        /// Settings handed to TestRunningForm; created with fixed defaults in the constructor and
        /// changed in place by the row handlers.
        /// </summary>
        private SwitchTestConfig config;
        /// <summary>
        /// Switch type chosen for each channel, kept even while the channel is off, so the setup
        /// dialog opens with the last choice.
        /// </summary>
        private SwitchCategory chaType = SwitchCategory.Switch;
        private SwitchCategory chbType = SwitchCategory.Switch;
        /// <summary>
        /// Read once when the form is built; ShowConfig and the rate limits use it for unit names
        /// and conversion.
        /// </summary>
        private TemperatureUnit unit = Controller.Entity.TemperatureUnit;

        public SwitchTestForm()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.AutoScroll = true;
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Title = StringsManager.GetString("ATC_Applications_SwitchTest");
            this.toolBar.Location = new Point(540, 0);
            this.config = new SwitchTestConfig(50, 100, 1, 0, 1, true, false, Controller.Entity.UnitName);
            AddItem(liStart, "ATC_DateRange_Start", 60, liStart_Tapped);
            AddItem(liEnd, "ATC_DateRange_End", 120, liEnd_Tapped);
            AddItem(liRate, "ATC_Controller_TRate", 180, liRate_Tapped);
            this.liStroke.LocalizableHeadTextKeyword = "ATC_Step_Stroke";
            this.liStroke.Location = new Point(0, 240);
            this.liStroke.Size = new Size(540, 60);
            this.liStroke.OptionCount = 2;
            this.liStroke.OptionsTexts = new string[] { "1", "2" };
            // The option index is stored as the stroke: index 0 shows "1" and index 1 shows "2".
            this.liStroke.SelectedIndex = this.config.Stroke;
            // Stroke changes go straight into config without ShowConfig, since the option row
            // already shows its own selection.
            this.liStroke.OnOptionsSelectedChanged += (s, e) => this.config.Stroke = this.liStroke.SelectedIndex;
            this.Controls.Add(this.liStroke);
            AddItem(liRepeats, "ATC_Task_Repeats", 300, liRepeats_Tapped);
            AddItem(liCH1, "ATC_Electricity_Settings_CH1Item", 360, liCH_Tapped);
            AddItem(liCH2, "ATC_Electricity_Settings_CH1Item", 420, liCH_Tapped);
            this.liCH1.HeadText = "CH1";
            this.liCH2.HeadText = "CH2";
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.toolBar.BottomButton.Image = ImagesManager.Start;
            // None keeps the start button from closing this form, so the checks in
            // BottomButton_Tapped decide what happens.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            ShowConfig();
            this.ResumeLayout(false);
        }

        private void AddItem(ucListItem item, string keyword, int top, EventHandler tapped)
        {
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new Point(0, top);
            item.Size = new Size(540, 60);
            item.Tapped += tapped;
            this.Controls.Add(item);
        }

        private void ShowConfig()
        {
            this.liStart.TailText = string.Format("{0}{1}", this.config.TempStart, this.unit.Name);
            this.liEnd.TailText = string.Format("{0}{1}", this.config.TempEnd, this.unit.Name);
            this.liRate.TailText = string.Format("{0}{1}/min", this.config.ControlSpeed, this.unit.Name);
            this.liRepeats.TailText = this.config.Repeats.ToString();
            // A disabled channel shows OFF, whatever type is kept for it.
            this.liCH1.TailText = this.config.ChaSwitchEnable ? SwitchParams.GetSwitchTypeName(this.chaType) : "OFF";
            this.liCH2.TailText = this.config.ChbSwitchEnable ? SwitchParams.GetSwitchTypeName(this.chbType) : "OFF";
        }

        /// <summary>
        /// Returns false and leaves value untouched when the dialog is cancelled; on OK the entered
        /// value is written back narrowed to float. Callers ignore the return value and write value
        /// back either way, which is harmless after a cancel because it still holds the old value.
        /// </summary>
        private bool EditValue(ucListItem item, TextStyle style, double low, double high, ref float value)
        {
            using (NumericBox kb = new NumericBox())
            {
                kb.Title = item.HeadText;
                kb.Style = style;
                kb.LowLimit = low;
                kb.HighLimit = high;
                // Shows the allowed range in the dialog; for example, low -30 and high 150 give
                // "(-30 ~ 150)".
                kb.Message = string.Format("({0} ~ {1})", low, high);
                kb.Value = value;
                if (kb.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                value = (float)kb.Value;
            }
            ShowConfig();
            return true;
        }

        private void EditTemperature(ucListItem item, ref float value)
        {
            // Both temperatures are limited to the controller's setpoint range, rounded to one
            // decimal.
            double low = Math.Round(Controller.Entity.SetpointLower, 1);
            double high = Math.Round(Controller.Entity.SetpointUpper, 1);
            EditValue(item, TextStyle.Double, low, high, ref value);
        }

        private void liStart_Tapped(object sender, EventArgs e)
        {
            float value = this.config.TempStart;
            EditTemperature(this.liStart, ref value);
            this.config.TempStart = value;
            ShowConfig();
        }

        private void liEnd_Tapped(object sender, EventArgs e)
        {
            float value = this.config.TempEnd;
            EditTemperature(this.liEnd, ref value);
            this.config.TempEnd = value;
            ShowConfig();
        }

        private void liRate_Tapped(object sender, EventArgs e)
        {
            float value = this.config.ControlSpeed;
            // Rate limits come from the controller's control-rate features. They are converted
            // from Celsius into the form's unit with ConvertDiffFromCelsius and rounded to two
            // decimals.
            double low = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.CtrlFeature.MinControlRate, this.unit), 2);
            double high = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.CtrlFeature.MaxControlRate, this.unit), 2);
            EditValue(this.liRate, TextStyle.Double, low, high, ref value);
            this.config.ControlSpeed = value;
            ShowConfig();
        }

        private void liRepeats_Tapped(object sender, EventArgs e)
        {
            float value = this.config.Repeats;
            // Repeats are entered as an integer from 1 to 10; the cast back to int drops any
            // fraction.
            EditValue(this.liRepeats, TextStyle.Integer, 1, 10, ref value);
            this.config.Repeats = (int)value;
            ShowConfig();
        }

        private void liCH_Tapped(object sender, EventArgs e)
        {
            // Both channel rows share this handler, and the sender tells which channel is being
            // edited.
            bool isCha = sender == this.liCH1;
            ChannelGroup group = isCha ? ChannelGroup.CHA : ChannelGroup.CHB;
            SwitchCategory type = isCha ? this.chaType : this.chbType;
            bool enable = isCha ? this.config.ChaSwitchEnable : this.config.ChbSwitchEnable;
            // The setup form opens on a two-wire switch setup with the channel's current type and
            // enable state.
            using (ChSwitchSetupForm form = new ChSwitchSetupForm(new SwitchParams(group, Wires.Two, type), enable))
            {
                form.Title = isCha ? "CH1" : "CH2";
                // Cancelling keeps both the enable flag and the type unchanged.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                if (isCha)
                {
                    this.config.ChaSwitchEnable = form.IsEnable;
                    this.chaType = form.ChSwitchType;
                }
                else
                {
                    this.config.ChbSwitchEnable = form.IsEnable;
                    this.chbType = form.ChSwitchType;
                }
            }
            ShowConfig();
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // A run needs at least one enabled channel; otherwise a warning is shown and nothing
            // starts.
            if (!this.config.ChaSwitchEnable && !this.config.ChbSwitchEnable)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Applications_SwitchTest_ChannelEnable"), StringsManager.GetString("ATC_Applications_SwitchTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ElectricalChannel cha = this.config.ChaSwitchEnable ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHA_None;
            ElectricalChannel chb = this.config.ChbSwitchEnable ? ElectricalChannel.CHB_Switch : ElectricalChannel.CHB_None;
            // An enabled channel is loaded as a two-wire switch of the chosen type, and a disabled
            // one gets the parameters of its None channel, so both channels are always loaded
            // together.
            ElectricChannelParams chaParams = this.config.ChaSwitchEnable ? new SwitchParams(ChannelGroup.CHA, Wires.Two, this.chaType) : cha.ChannelParams;
            ElectricChannelParams chbParams = this.config.ChbSwitchEnable ? new SwitchParams(ChannelGroup.CHB, Wires.Two, this.chbType) : chb.ChannelParams;
            Electricity.Entity.LoadChannels(cha, chaParams, chb, chbParams);
            // The unit name is taken from the controller at start, so the config carries the unit
            // in force when the run begins.
            this.config.UnitName = Controller.Entity.UnitName;
            using (TestRunningForm form = new TestRunningForm(this.config))
            {
                // The run's dialog result is not used; this form stays open with the same settings
                // for another run.
                form.ShowDialog();
            }
        }
    }
}
