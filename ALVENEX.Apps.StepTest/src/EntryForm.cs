/*
 * Lets the user edit a step-test configuration, show it and start a run. The constructor takes the
 * result of AutoStepConfig.DeepCopy as currentConfig, and SetFieldAndItem clamps its range,
 * filters its setpoints and fills the list items. The Mode value then selects read-only styles or
 * an editable layout with a start button. The tap handlers open modal dialogs, write the accepted
 * values back into currentConfig and refresh the matching item text. Range changes pass through
 * FilterSetpoints, which keeps the setpoint list at two or more entries. A one-shot timer checks
 * the stored setpoint file soon after the form is created, and the bottom button saves
 * currentConfig before opening the running and results forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using SelreFen.IO;
using SelreFen.OS;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Apps.AppBase;
using ALVENEX.UI.Base.Application.StepTest;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Base.Main;
using ALVENEX.Resources;
using ALVENEX.Core.Settings;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.Apps.StepTest
{
    public partial class EntryForm : ucForm
    {
        /// <summary>
        /// The controller's LRV converted into the configuration's range unit by SetFieldAndItem.
        /// It is the lower clamp for RangeLow and the lower limit of the range dialog.
        /// </summary>
        private double mLow;
        /// <summary>
        /// The controller's URV converted into the range unit, used as the upper clamp and the
        /// upper dialog limit.
        /// </summary>
        private double mHigh;
        /// <summary>
        /// The configuration being edited. Every handler reads and writes it, btnOpen_Tapped
        /// replaces it, and the CurrentConfig property returns it.
        /// </summary>
        private AutoStepConfig currentConfig = null;
        /// <summary>
        /// A timer that fires once to run the stored-setpoint check outside the constructor.
        /// </summary>
        private Timer loadingDatasTimer = null;

        /// <summary>
        /// The mode picks the layout. View sets read-only styles, Edit enables the start button and
        /// pushes the channel settings to the electrical module, and any other mode is read-only
        /// with a start button and a description-and-date title.
        /// </summary>
        public EntryForm(Mode mode, AutoStepConfig stepConfig)
        {
            InitializeComponent();
            // The timer ticks 100 ms after it is enabled, and only once the form's message loop
            // handles timer messages. The tick handler disables it again.
            loadingDatasTimer = new Timer();
            loadingDatasTimer.Tick += new EventHandler(loadingDatasTimer_Tick);
            loadingDatasTimer.Interval = 100;
            loadingDatasTimer.Enabled = true;
            // Setpoint lists can be long, so this item uses custom drawing that wraps the text and
            // shrinks the font.
            this.SetPointsItem.OnDrawItem = new ucListItem.OnDrawItemHandler(SetPointsItem_OnDrawItem);
            this.btnOpen.Image = ImagesManager.File_Open;
            this.btnSave.Image = ImagesManager.File_Save;
            this.btnResultView.Image = ImagesManager.ResultView;
            // The image order must match the option index that is stored in currentConfig.Stroke,
            // with index 0 for the first image through index 2 for the third.
            this.StrokeItem.OptionImages = new System.Drawing.Image[] {
				ImagesManager.Stroke_Up,
                ImagesManager.Stroke_UpDown1,
                ImagesManager.Stroke_UpDown                
            };

            currentConfig = AutoStepConfig.DeepCopy(stepConfig);
            // With no configuration the constructor stops here. This also skips the liKeepRecord
            // call at the end, which dereferences currentConfig.
            if (currentConfig == null)
                return;

            // The item values and clamped ranges are set before any mode styles are applied.
            this.SetFieldAndItem();
            if (mode == Mode.View)
            {
                // View mode makes the range, stroke, dwell, cycle, setpoint and channel items
                // read-only and hides the file and result buttons.
                this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
                this.RangeItem.ItemStyle = ListItemStyle.None;
                this.StrokeItem.ItemStyle = ListOptionsItemStyle.TextView;
                this.StepTimeItem.ItemStyle = ListItemStyle.None;
                this.CycleItem.ItemStyle = ListOptionsItemStyle.TextView;
                this.SetPointsItem.ItemStyle = ListItemStyle.None;
                this.liCHsSetting.ItemStyle = ListItemStyle.None;
                this.btnOpen.Visible = this.btnSave.Visible = this.btnResultView.Visible = false;
                this.titleBar.Title = StringsManager.GetString("ToolsMenu_AutoStep");
            }else if(mode== Mode.Edit)
            {
                // Loads the configuration's channel settings into the electrical module so that
                // the run starts with them.
                SetSystemChs(currentConfig);
                // DialogResult.None keeps a tap on the bottom button from closing the form, so
                // BottomButton_Tapped can save and start the run instead.
                this.toolBar.BottomButton.DialogResult = DialogResult.None;
                this.toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Tapped);
                this.toolBar.BottomButton.Image = ImagesManager.Start;
                this.btnOpen.Visible = this.btnSave.Visible = this.btnResultView.Visible = true;
                this.titleBar.Title = StringsManager.GetString("ToolsMenu_AutoStep");
            }
            else
            {
                this.RangeItem.ItemStyle = ListItemStyle.None;
                this.StrokeItem.ItemStyle = ListOptionsItemStyle.TextView;
                this.StepTimeItem.ItemStyle = ListItemStyle.None;
                this.CycleItem.ItemStyle = ListOptionsItemStyle.TextView;
                this.liKeepRecord.ItemStyle = ListOptionsItemStyle.TextView;
                this.liCustomRepeat.ItemStyle = ListItemStyle.None;
                this.SetPointsItem.ItemStyle = ListItemStyle.None;
                this.liCHsSetting.ItemStyle = ListItemStyle.None;
                this.btnOpen.Visible = this.btnSave.Visible = this.btnResultView.Visible = false;
                this.toolBar.BottomButton.DialogResult = DialogResult.None;
                this.toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Tapped);
                // The title shows the description on one line and the configuration date on the
                // next.
                this.titleBar.Title = string.Format("{0}\r{1}", currentConfig.Description, ((DateTimeEx)(currentConfig.ConfigDate)).ToDateString());
            }
            // Calls the handler directly with null arguments so that the visibility of CycleItem
            // and liCustomRepeat follows the loaded IsKeepRecord. It must run after
            // SetFieldAndItem has set liKeepRecord.SelectedIndex.
            this.liKeepRecord_OnOptionsSelectedChanged(null, null);

        }

        /// <summary>
        /// Checks that the stored setpoint file holds enough step configurations and writes
        /// defaults back when it does not.
        /// </summary>
        void loadingDatasTimer_Tick(object sender, EventArgs e)
        {
            // Disabling the timer first means the check runs only once per form.
            loadingDatasTimer.Enabled = false;           
            SetpointsJson setPoints;
            SetpointsJsonHelper.ReadJson(out setPoints);
            // Entries are appended, not topped up. With 5 stored, 20 more are added, numbered 1 to
            // 20, and the total becomes 25.
            if (setPoints.StepConfigs.Count < 20)
            {
                for (int i = 0; i < 20; i++)
                {
                    AutoStepConfig config = AutoStepConfig.GetStepConfig();
                    config.Number = i + 1;
                    setPoints.StepConfigs.Add(config);
                }
                SetpointsJsonHelper.SaveJson(setPoints);
            }
        }

        /// <summary>
        /// Converts the controller range, clamps the configuration to it, refilters the setpoints
        /// and writes every item's displayed text.
        /// </summary>
        private void SetFieldAndItem()
        {
            // Converts from the controller's unit into the configuration's range unit so that both
            // limits compare in the same unit as RangeLow and RangeUpper.
            this.mLow = Units.Convert(Controller.Entity.LRV, Controller.Entity.Unit, currentConfig.RangeUnit);
            this.mHigh = Units.Convert(Controller.Entity.URV, Controller.Entity.Unit, currentConfig.RangeUnit);
            // Clamping only pulls each bound inward to the controller limits. A range already
            // inside them is left as it is.
            if (currentConfig.RangeLow < mLow)
                currentConfig.RangeLow = mLow;
            if (currentConfig.RangeUpper > mHigh)
                currentConfig.RangeUpper = mHigh;

            // Keeps only the points inside the clamped range. The result always holds two or more
            // points, so the setpoint text and later Min calls have data.
            List<double> setpoints = FilterSetpoints(currentConfig.StepPoints, currentConfig.RangeLow, currentConfig.RangeUpper);
            currentConfig.StepPoints.Clear();
            currentConfig.StepPoints = setpoints;

            this.RangeItem.TailAdditionalText = currentConfig.RangeUnit.Name;
            this.RangeItem.TailText = string.Format(
                                                "{0} ~ {1}",
                                                TextConverter.Format(currentConfig.RangeLow, Controller.Entity.Decimals, false),
                                                TextConverter.Format(currentConfig.RangeUpper, Controller.Entity.Decimals, false));
            // CycleTimes runs from 1 to 3 and maps onto option indexes 0 to 2, matching the
            // options "1", "2" and "3".
            this.CycleItem.SelectedIndex = currentConfig.CycleTimes - 1;
            // Index 0 is the Enable option and index 1 is Disable, in the order of the item's
            // option keywords.
            this.liKeepRecord.SelectedIndex = currentConfig.IsKeepRecord ? 0 : 1;
            this.liCustomRepeat.TailText = currentConfig.CycleTimesCustom.ToString();
            this.StrokeItem.SelectedIndex = currentConfig.Stroke;
            // StepTime is kept in seconds and shown in minutes, so 600 is displayed as "10min".
            this.StepTimeItem.TailText = (currentConfig.StepTime/60).ToString()+"min";
            this.SetPointsItem.TailText = ConvertToText(currentConfig.StepPoints, Controller.Entity.Decimals, SetpointSeparator);

            // The additional tail text shows the channel 1 item, and the main tail text shows
            // channel 2.
            this.liCHsSetting.TailAdditionalText = currentConfig.Ch1Info.Item.ToString();
            this.liCHsSetting.TailText = currentConfig.Ch2Info.Item.ToString();

            // Without the electrical module the channel row is hidden. The controller label and
            // control item move up to close the gap, and both channels are reset to None so the
            // configuration carries no channel.
            if (!Electricity.Enabled)
            {
                this.liCHsSetting.Visible = false;
                this.lblControllerSetting.Top = this.SetPointsItem.Bottom;
                this.liControlSetting.Top = this.lblControllerSetting.Bottom;
                currentConfig.Ch1Info.Item = ElectricalChannelItem.None;
                currentConfig.Ch2Info.Item = ElectricalChannelItem.None;
            }
        }

        /// <summary>
        /// Turns the zero-based option index back into a repeat count from 1 to 3.
        /// </summary>
        private void CycleItem_SelectedChanged(object sender, EventArgs e)
        {
            currentConfig.CycleTimes = CycleItem.SelectedIndex + 1;
        }

        /// <summary>
        /// The stroke is stored as the raw option index, which is the same index used by the option
        /// images.
        /// </summary>
        private void StrokeItem_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            currentConfig.Stroke = StrokeItem.SelectedIndex;
        }

        /// <summary>
        /// Opens a range dialog limited to the controller's converted limits. The current bounds
        /// are pre-rounded to the controller's decimal places.
        /// </summary>
        private void RangeItem_Tapped(object sender, EventArgs e)
        {
            NumericRangeBox rangBox = new NumericRangeBox();
            rangBox.LowLimit = this.mLow;
            rangBox.HighLimit = this.mHigh;
            rangBox.Unit = currentConfig.RangeUnit;
            rangBox.Values = new double[] { Math.Round(currentConfig.RangeLow, Controller.Entity.Decimals), Math.Round(currentConfig.RangeUpper, Controller.Entity.Decimals) };
            rangBox.Decimals = Controller.Entity.Decimals;
            rangBox.Title = StringsManager.GetString("ATC_Settings_Range");
            rangBox.Message = string.Format("({0}~{1}){2}",
                                            TextConverter.Format(mLow,Controller.Entity.Decimals),
                                            TextConverter.Format(mHigh, Controller.Entity.Decimals),
                                            currentConfig.RangeUnit.Name);
            rangBox.UnitVisible = false;

            // Only an OK result changes the configuration. The dialog is disposed either way,
            // after this block.
            if (rangBox.ShowDialog() == DialogResult.OK)
            {
                currentConfig.RangeLow = rangBox.Lower;
                currentConfig.RangeUpper = rangBox.Upper;

                this.RangeItem.TailText = string.Format(
                                                "{0} ~ {1}",
                                               TextConverter.Format(currentConfig.RangeLow, Controller.Entity.Decimals, false),
                                               TextConverter.Format(currentConfig.RangeUpper, Controller.Entity.Decimals, false));
                // A new range drops the setpoints outside it. For example, points 20, 50, 80 under
                // a new range of 30 to 60 keep only 50, and FilterSetpoints adds 60 to give 50,
                // 60.
                List<double> setpoints = FilterSetpoints(currentConfig.StepPoints, currentConfig.RangeLow, currentConfig.RangeUpper);
                currentConfig.StepPoints.Clear();
                currentConfig.StepPoints = setpoints;
                this.SetPointsItem.TailText = ConvertToText(currentConfig.StepPoints, Controller.Entity.Decimals, SetpointSeparator);
            }
            rangBox.Dispose();
        }

        /// <summary>
        /// The dwell time is edited as a whole number of minutes from 1 to 240 and stored in
        /// seconds, so 15 becomes 900.
        /// </summary>
        private void StepTimeItem_Tapped(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Style = TextStyle.Integer;
                box.LowLimit = 1;
                box.HighLimit = 240;
                box.Value = currentConfig.StepTime/60;
                box.Decimals = 0;
                box.Title = StringsManager.GetString("ATC_Step_DwellTime");
                box.Message = string.Format("({0} ~ {1})min", box.LowLimit, box.HighLimit);

                if (box.ShowDialog() == DialogResult.OK)
                {
                    currentConfig.StepTime = (int)box.Value * 60;
                    this.StepTimeItem.TailText = ((int)box.Value).ToString()+"min";
                }
            }
        }

        /// <summary>
        /// Opens the setpoint editor with the current range, decimals, unit and points. An OK
        /// result replaces the contents of the existing list.
        /// </summary>
        private void SetPointsItem_Tapped(object sender, EventArgs e)
        {
            using (ALVENEX.UI.Components.SetpointsAvgConfigForm avgForm =
                new ALVENEX.UI.Components.SetpointsAvgConfigForm(currentConfig.RangeLow,
                                                            currentConfig.RangeUpper,
                                                            Controller.Entity.Decimals,
                                                            currentConfig.RangeUnit,
                                                            currentConfig.StepPoints))
            {
                if (avgForm.ShowDialog() == DialogResult.OK)
                {
                    currentConfig.StepPoints.Clear();
                    foreach (double setpoint in avgForm.Points)
                        currentConfig.StepPoints.Add(setpoint);
                    this.SetPointsItem.TailText = ConvertToText(currentConfig.StepPoints, Controller.Entity.Decimals, SetpointSeparator);
                }
            }
            // Runs after the dialog whatever its result, using the lowest point. StepPoints must
            // not be empty here, since Enumerable.Min throws on an empty sequence.
            JudgeSetPoints(currentConfig.StepPoints.Min());
        }

        /// <summary>
        /// Warns when the given value lies below a floor that depends on the controller type. A
        /// low-temperature dry block uses ALVENEXHost.RangeLow, and a high-temperature dry block
        /// uses the ambient reading plus 10. Both are given in Celsius, converted to the display
        /// unit and rounded to one decimal. With the ambient at 23 and the unit in Celsius, the
        /// floor is 33, so a value of 30 shows the message.
        /// </summary>
        private void JudgeSetPoints(double value)
        {
            string msg = StringsManager.GetString("ATC_SetPoint_OutCalibratedRange_Msg");
            if (Controller.Entity.CtrlFeature.ControllerType == ControllerType.LowTemperatureDryBlock && value < Math.Round(ALVENEXHost.RangeLow.ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1))
            {
                try
                {
                    // The placeholder is filled in only when it appears after the first character.
                    // A template that starts with it, or lacks it, is replaced by the short
                    // "<floor unit" text.
                    if (msg.IndexOf("{xx}") > 0)
                    {
                        msg = msg.Replace("{xx}", string.Format("{0}{1}", Math.Round(ALVENEXHost.RangeLow.ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit));
                    }
                    else
                    {
                        msg = string.Format("<{0}{1}", Math.Round(ALVENEXHost.RangeLow.ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                    }
                }
                catch
                {
                    // Any exception while building the message falls back to the short form.
                    msg = string.Format("<{0}{1}", Math.Round(ALVENEXHost.RangeLow.ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                }
                IMessageBox.Show(msg, ALVENEX.Resources.StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (Controller.Entity.CtrlFeature.ControllerType == ControllerType.HighTemperatureDryBlock && value < Math.Round((Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10).ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1))
            {
                try
                {
                    if (msg.IndexOf("{xx}") > 0)
                    {
                        msg = msg.Replace("{xx}", string.Format("{0}{1}", Math.Round((Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10).ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit));
                    }
                    else
                    {
                        msg = string.Format("<{0}{1}", Math.Round((Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10).ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                    }
                }
                catch
                {
                    msg = string.Format("<{0}{1}", Math.Round((Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10).ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                }
                IMessageBox.Show(msg, ALVENEX.Resources.StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Opens the electrical settings dialog. On OK it reads back the module's CHA and CHB
        /// items, so the configuration records what the module now holds rather than the dialog's
        /// own values.
        /// </summary>
        private void liCHsSetting_Tapped(object sender, EventArgs e)
        {
            using (ElectricitySettingsForm electForm = new ElectricitySettingsForm(true))
            {
                if (DialogResult.OK == electForm.ShowDialog())
                {
                    ElectricChannelInfo ch1Info = new ElectricChannelInfo();
                    // Channel 1 is built from group A channels through the default isGroupA of
                    // true.
                    this.SetChParams(ref ch1Info, Electricity.Entity.CHA.Item);
                    this.currentConfig.Ch1Info = ch1Info;

                    ElectricChannelInfo ch2Info = new ElectricChannelInfo();
                    // Passing false makes SetChParams read the CHB channel objects.
                    this.SetChParams(ref ch2Info, Electricity.Entity.CHB.Item, false);
                    this.currentConfig.Ch2Info = ch2Info;
                    currentConfig.ElectricChannelsAttached = ElectricitySettings.ElectricChannelsAttached;
                    this.liCHsSetting.TailAdditionalText = currentConfig.Ch1Info.Item.ToString();
                    this.liCHsSetting.TailText = currentConfig.Ch2Info.Item.ToString();
                }
            }
        }

        /// <summary>
        /// Before starting, refuses to run when 100 or more results are already stored. It then
        /// checks the setpoints against the high-temperature floor, saves the configuration and
        /// runs it.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (StepTestDataManager.GetCount() >= 100)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_Msg_OverLimit"), ALVENEX.Resources.StringsManager.GetString("ATC_Apps_StepTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                // Only the first setpoint below the ambient-plus-10 floor produces a message. The
                // warning does not stop the run, and saving and starting continue after it.
                foreach (var setPoint in currentConfig.StepPoints)
                {
                    string msg = StringsManager.GetString("ATC_SetPoint_OutCalibratedRange_Msg");
                    if (setPoint < Math.Round((Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10).ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1))
                    {
                        try
                        {
                            // Unlike JudgeSetPoints, this check has no short-form fallback. A
                            // template without a placeholder after the first character is shown
                            // unchanged.
                            if (msg.IndexOf("{xx}") > 0)
                            {
                                msg = msg.Replace("{xx}", string.Format("{0}{1}", Math.Round((Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10).ConvertFromCelsius(Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit));
                            }
                        }
                        catch
                        {
                        }
                        IMessageBox.Show(msg, ALVENEX.Resources.StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    }
                }
            }

            if (currentConfig != null)
            {
                // The configuration is saved before the run starts. When the running form returns
                // OK, the results form is shown.
                AutoStepConfig.SaveStepConfig(currentConfig);
                using (RunningForm running = new RunningForm(currentConfig))
                {
                    if (DialogResult.OK == running.ShowDialog())
                    {
                        using (ResultsForm results = new ResultsForm())
                            results.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the module parameter object for one stored channel description, using the given
        /// group. Every branch assigns chParams, so the caller's initial value is always replaced.
        /// The default branch covers items without their own case, such as None, R400 and R4k.
        /// </summary>
        private void GetChParams(ElectricChannelInfo chInfo, ref ALVENEX.Module.Electric.Parameters.ElectricChannelParams chParams, ALVENEX.Module.Electric.Enums.ChannelGroup isGroupA)
        {
            switch (chInfo.Item)
            {
                case ElectricalChannelItem.V:
                    chParams = new ALVENEX.Module.Electric.Parameters.VoltageParams(isGroupA, chInfo.VolType);
                    break;
                case ElectricalChannelItem.Switch:
                    chParams = new ALVENEX.Module.Electric.Parameters.SwitchParams(isGroupA, chInfo.Wire, chInfo.SwitchType);
                    break;
                case ElectricalChannelItem.RTD:
                    SelreFen.Formulae.Temperature.TemperatureSensor sensor = null;
                    // The RTD sensor is looked up by both its name and serial number, and the
                    // serial number is also passed to the parameters.
                    ALVENEX.Module.Electric.Parameters.RTDParams.GetSensorBySensorName(chInfo.SensorName, chInfo.SensorSN, out sensor);
                    chParams = new ALVENEX.Module.Electric.Parameters.RTDParams(isGroupA, chInfo.Wire, sensor, chInfo.SensorSN);
                    break;
                case ElectricalChannelItem.TC:
                    SelreFen.Formulae.Temperature.TCS.TC tc = SelreFen.Formulae.Temperature.TCS.TC.GetTCByName(chInfo.SensorName);
                    // An unknown thermocouple name falls back to type K, so that a TC channel
                    // always gets a thermocouple object.
                    if (tc == null)
                        tc = SelreFen.Formulae.Temperature.TCS.TC.K;
                    chParams = new ALVENEX.Module.Electric.Parameters.TCParams(isGroupA, chInfo.CjcType, chInfo.FxdCelsius, tc);
                    break;
                case ElectricalChannelItem.mA:
                    chParams = new ALVENEX.Module.Electric.Parameters.mAParams(isGroupA, chInfo.Wire);
                    break;
                case ElectricalChannelItem.HART:
                    chParams = new ALVENEX.Module.Electric.Parameters.HartParams(isGroupA, chInfo.Wire);
                    break;
                case ElectricalChannelItem.mV:
                    chParams = new ALVENEX.Module.Electric.Parameters.mVParams(isGroupA, chInfo.Wire);
                    break;
                default:
                    chParams = new ALVENEX.Module.Electric.Parameters.ElectricChannelParams(isGroupA, chInfo.Wire);
                    break;
            }
        }

        /// <summary>
        /// The reverse of GetChParams. It copies the module's current channel settings for the
        /// chosen group into chInfo, and isGroupA picks the CHA_ or CHB_ channel object. Each item
        /// copies only the fields its channel type uses, so the fields of other types keep their
        /// previous values.
        /// </summary>
        private void SetChParams(ref ElectricChannelInfo chInfo, ElectricalChannelItem item,bool isGroupA = true)
        {
            chInfo.Item = item;
            switch (item)
            {
                case ElectricalChannelItem.None:
                    chInfo.Wire = (isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_None : ALVENEX.Module.Electric.ElectricalChannel.CHB_None).ChannelParams.Wire;
                    break;
                case ElectricalChannelItem.V:
                    // For voltage, only the voltage type is copied and the wire setting is not.
                    ALVENEX.Module.Electric.Parameters.VoltageParams volParams = ((isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_V : ALVENEX.Module.Electric.ElectricalChannel.CHB_V) as ALVENEX.Module.Electric.VoltageChannel).VoltageParams;
                    chInfo.VolType = volParams.Type;
                    break;
                case ElectricalChannelItem.mA:
                    chInfo.Wire = (isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_mA : ALVENEX.Module.Electric.ElectricalChannel.CHB_mA).ChannelParams.Wire;
                    break;
                case ElectricalChannelItem.mV:
                    chInfo.Wire = (isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_mV : ALVENEX.Module.Electric.ElectricalChannel.CHB_mV).ChannelParams.Wire;
                    break;
                case ElectricalChannelItem.R400:
                    chInfo.Wire = (isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_R400 : ALVENEX.Module.Electric.ElectricalChannel.CHB_R400).ChannelParams.Wire;
                    break;
                case ElectricalChannelItem.R4k:
                    chInfo.Wire = (isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_R4k : ALVENEX.Module.Electric.ElectricalChannel.CHB_R4k).ChannelParams.Wire;
                    break;
                case ElectricalChannelItem.Switch:
                    var swParams = ((isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_Switch : ALVENEX.Module.Electric.ElectricalChannel.CHB_Switch) as ALVENEX.Module.Electric.SwitchChannel).SwitchParams;
                    chInfo.Wire = swParams.Wire;
                    chInfo.SwitchType = swParams.SwitchType;
                    break;
                case ElectricalChannelItem.HART:
                    chInfo.Wire = (isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_HART : ALVENEX.Module.Electric.ElectricalChannel.CHB_HART).ChannelParams.Wire;
                    break;
                case ElectricalChannelItem.RTD:
                    // RTD copies the sensor name, serial number and wire, which GetChParams needs
                    // to look the sensor up again.
                    var rtdParams = ((isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_RTD : ALVENEX.Module.Electric.ElectricalChannel.CHB_RTD) as ALVENEX.Module.Electric.RTDChannel).RTDParams;
                    chInfo.SensorName = rtdParams.SensorName;
                    chInfo.SensorSN = rtdParams.SensorSN;
                    chInfo.Wire = rtdParams.Wire;
                    break;
                case ElectricalChannelItem.TC:
                    // TC copies the cold-junction type, fixed temperature and sensor name, and
                    // GetChParams uses the name to find the thermocouple.
                    var tcParams = ((isGroupA ? ALVENEX.Module.Electric.ElectricalChannel.CHA_TC : ALVENEX.Module.Electric.ElectricalChannel.CHB_TC) as ALVENEX.Module.Electric.TCChannel).TCParams;
                    chInfo.CjcType = tcParams.CJCType;
                    chInfo.FxdCelsius = tcParams.FixedCelsius;
                    chInfo.SensorName = tcParams.SensorName;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Joins the formatted points with the separator and adds no trailing separator.
        /// </summary>
        private string ConvertToText(List<double> points, int decimals, string separator)
        {
            StringBuilder str = new StringBuilder();
            int count = points.Count;
            int i = 0;
            foreach (var setPoint in points)
            {
                str.Append(TextConverter.Format(setPoint, decimals, false));
                // The separator is skipped only after the last point. With three points, i is 0, 1
                // and 2, and only 2 > 1 skips, giving "20, 50, 80". An empty list gives an empty
                // string.
                if (i++ > count - 2) continue;
                str.Append(separator);
            }
            return str.ToString();
        }

        /// <summary>
        /// Keeps the points within lrv to urv, inclusive and in their original order, and returns a
        /// new list. The list is padded so that it never holds fewer than two points.
        /// </summary>
        private List<double> FilterSetpoints(List<double> orgPoints, double lrv, double urv)
        {
            List<double> points = new List<double>();
            foreach (var setpoint in orgPoints)
            {
                if (setpoint >= lrv && setpoint <= urv)
                    points.Add(setpoint);
            }
            // With no point in range both bounds are used, so [10, 50] under the range 20 to 40
            // becomes [20, 40]. A single survivor is paired with urv.
            if (points.Count == 0)
            {
                points.Add(lrv);
                points.Add(urv);
            }
            else if (points.Count == 1)
            {
                points.Add(urv);
            }
            return points;
        }

        private void SetPointsItem_OnDrawItem(ucListItem listItem, System.Drawing.Graphics g)
        {
            // The head text is drawn in a 40-pixel band at the top, and the tail text from y = 30
            // to the bottom, so the two bands overlap by 10 pixels.
            System.Drawing.Rectangle headTextRect = new System.Drawing.Rectangle(0, 0, listItem.ClientRectangle.Width, 40);
            this.SetPointsItem_OnDrawListText(listItem, g, listItem.HeadText, headTextRect);
            System.Drawing.Rectangle tailTextRect = new System.Drawing.Rectangle(0, 30, listItem.ClientRectangle.Width, listItem.ClientRectangle.Height - 30);
            this.SetPointsItem_OnDrawListText(listItem, g, listItem.TailText, tailTextRect);
        }

        /// <summary>
        /// Draws one text block inside the band. While the text's measured height is more than 95%
        /// of the item height, the font shrinks one point at a time. A 12 pt font can shrink to 11,
        /// 10, 9 and then 8, where the size-below-9 check stops the loop after a final measure.
        /// </summary>
        private void SetPointsItem_OnDrawListText(ucListItem listItem, System.Drawing.Graphics g, string text, System.Drawing.Rectangle textRect)
        {
            if (!string.IsNullOrEmpty(text))
            {
                System.Drawing.Font font = listItem.Font;

                // Measure the Height of the text
                System.Drawing.Size size = SelreFen.OS.Native.MeasureString(listItem.Handle, text, textRect, font);

                // The first font belongs to the list item and must not be disposed. Fonts created
                // here are disposed when they are replaced and again after drawing.
                bool needToDispose = false;
                while (size.Height > listItem.Height * 0.95f)
                {
                    if (font.Size < 9)
                    {
                        size = SelreFen.OS.Native.MeasureString(listItem.Handle, text, textRect, font);
                        break;
                    }
                    System.Drawing.Font oldFont = font;
                    font = new System.Drawing.Font(oldFont.Name, oldFont.Size - 1, oldFont.Style);
                    if (needToDispose)
                    {
                        oldFont.Dispose(); oldFont = null;
                    }
                    else
                    {
                        needToDispose = true;
                    }
                    size = SelreFen.OS.Native.MeasureString(listItem.Handle, text, textRect, font);
                }

                // Make sure the text will be shown in the listitem
                int left = 8;
                // Centers the measured text vertically in the band. Text taller than the band
                // gives a negative offset and starts above it.
                int top = (textRect.Height - size.Height) / 2;
                // The text is indented by 8 pixels, and its width is capped at the measured width
                // so the rectangle never exceeds the band width.
                textRect = new System.Drawing.Rectangle(
                                textRect.Left + left,
                                textRect.Top + top,
                                textRect.Width > size.Width ? size.Width : textRect.Width,
                                size.Height);

                System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                // LineLimit draws only lines that fit completely, so a partial last line is left
                // out rather than cut.
                format.FormatFlags = System.Drawing.StringFormatFlags.LineLimit;
                format.Alignment = System.Drawing.StringAlignment.Near;
                format.LineAlignment = System.Drawing.StringAlignment.Near;
                using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(listItem.ForeColor))
                {
                    g.DrawString(text, font, textBrush, textRect, format);
                    textBrush.Dispose();
                }
                if (needToDispose)
                {
                    font.Dispose(); font = null;
                }
            }
        }

        /// <summary>
        /// Pushes the configuration's two channels into the electrical module. When the channels
        /// are attached, CH2 is built from channel 1's description, so both channels share its
        /// settings. Without the module both items are reset to None.
        /// </summary>
        private void SetSystemChs(AutoStepConfig config)
        {
            if (Electricity.Enabled)
            {
                ElectricChannelInfo ch1Info = config.Ch1Info;
                ElectricalChannel CH1 = ElectricalChannel.GetChannel(ch1Info.Item, ALVENEX.Module.Electric.Enums.ChannelGroup.CHA);

                ElectricChannelInfo ch2Info = config.Ch2Info;
                if (currentConfig.ElectricChannelsAttached)
                {
                    ch2Info = config.Ch1Info;
                }
                ElectricalChannel CH2 = ElectricalChannel.GetChannel(ch2Info.Item, ALVENEX.Module.Electric.Enums.ChannelGroup.CHB);

                // These defaults are always overwritten by GetChParams, which assigns in every
                // branch.
                ALVENEX.Module.Electric.Parameters.ElectricChannelParams paramsA = new ALVENEX.Module.Electric.Parameters.ElectricChannelParams(ALVENEX.Module.Electric.Enums.ChannelGroup.CHA);
                GetChParams(ch1Info, ref paramsA, ALVENEX.Module.Electric.Enums.ChannelGroup.CHA);
                ALVENEX.Module.Electric.Parameters.ElectricChannelParams paramsB = new ALVENEX.Module.Electric.Parameters.ElectricChannelParams(ALVENEX.Module.Electric.Enums.ChannelGroup.CHB);
                GetChParams(ch2Info, ref paramsB, ALVENEX.Module.Electric.Enums.ChannelGroup.CHB);
                // The global attached flag is set before the channels are loaded.
                ElectricitySettings.ElectricChannelsAttached = currentConfig.ElectricChannelsAttached;
                Electricity.Entity.LoadChannels(CH1, paramsA, CH2, paramsB);
            }
            else
            {
                config.Ch1Info.Item = ElectricalChannelItem.None;
                config.Ch2Info.Item = ElectricalChannelItem.None;
            }
        }

        /// <summary>
        /// Passes true to the setpoint-file dialog, where btnSave_Tapped passes false. On OK the
        /// configuration is reloaded from AutoStepConfig.GetStepConfig, not read from the dialog.
        /// </summary>
        private void btnOpen_Tapped(object sender, EventArgs e)
        {
            using (SetpointsConfigForm stepPointsFrom = new SetpointsConfigForm(true, currentConfig))
            {
                if (DialogResult.OK == stepPointsFrom.ShowDialog())
                {
                    currentConfig = AutoStepConfig.GetStepConfig();
                    // The unit is switched before SetFieldAndItem, which converts LRV and URV from
                    // Controller.Entity.Unit into the range unit.
                    if (Controller.Entity.Unit != currentConfig.RangeUnit)
                        Controller.Entity.Unit = currentConfig.RangeUnit;
                    // Applies the loaded channels to the module and then refreshes every item from
                    // the new configuration.
                    this.SetSystemChs(currentConfig);
                    this.SetFieldAndItem();
                }
            }
        }

        private void btnSave_Tapped(object sender, EventArgs e)
        {
            // The dialog result is ignored, and currentConfig is not changed here.
            using (SetpointsConfigForm stepPointsFrom = new SetpointsConfigForm(false, currentConfig))
            {
                stepPointsFrom.ShowDialog();

            }
        }

        /// <summary>
        /// Shows the stored results without running a test.
        /// </summary>
        private void btnResultView_Tapped(object sender, EventArgs e)
        {
            using (ResultsForm results = new ResultsForm())
                results.ShowDialog();
        }

        private void liControlSetting_Tapped(object sender, EventArgs e)
        {
            // The stabilization dwell is recorded before the dialog so that a change to it can be
            // detected afterwards.
            int sTime = Controller.Entity.CtrlOptions.StabilizationDwellSecond;
            using (ControllerSettingForm ctrlSettingForm = new ControllerSettingForm(false))
            {
                if (ctrlSettingForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The residual time is recalculated only after OK and only when the dwell
                    // actually changed.
                    if (sTime != Controller.Entity.CtrlOptions.StabilizationDwellSecond)
                    {
                        Controller.Entity.ReCalculateResidualTime();
                    }
                }
            }

        }

        /// <summary>
        /// Option 0, Enable, keeps records and shows the fixed 1 to 3 repeat choice. Otherwise the
        /// free repeat count item is shown. Both items sit at the same position, so one replaces
        /// the other.
        /// </summary>
        private void liKeepRecord_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            currentConfig.IsKeepRecord = this.liKeepRecord.SelectedIndex == 0 ? true : false;
            if (currentConfig.IsKeepRecord)
            {
                this.liCustomRepeat.Visible = false;
                this.CycleItem.Visible = true;
            }
            else
            {
                this.liCustomRepeat.Visible = true;
                this.CycleItem.Visible = false;
            }
        }

        /// <summary>
        /// Edits the custom repeat count as a whole number from 0 to 99. The message appends a
        /// localized tip about the value zero.
        /// </summary>
        private void liCustomRepeat_Tapped(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Style = TextStyle.Integer;
                box.LowLimit = 0;
                box.HighLimit = 99;
                box.Value = currentConfig.CycleTimesCustom;
                box.Decimals = 0;
                box.Title = StringsManager.GetString("ATC_Step_Repeats");
                box.Message = string.Format("({0} ~ {1}){2}", box.LowLimit, box.HighLimit, StringsManager.GetString("ATC_Step_ZeroTip"));

                if (box.ShowDialog() == DialogResult.OK)
                {
                    // The count is stored in CycleTimesCustom, separately from CycleTimes, which
                    // the fixed option item controls.
                    currentConfig.CycleTimesCustom = (int)box.Value;
                    this.liCustomRepeat.TailText = ((int)box.Value).ToString();
                }
            }
        }
    }
}
