/*
 * Turns the task detail form's fields into stored test tasks for switches and RTD dial gauges, and
 * starts switch tests. The switch handlers follow the same path: GetSwitchTaskParam fills
 * testInfo, the task is built or updated, LoadSwitchCH sets the controller reference, resolution
 * and channel, and GetSwitchRunpointList fills pointList. A SwitchTestForm then runs modally over
 * outputCHs and pointList. Shared fields (testInfo, pointList, outputCHs, _task) carry results
 * between these calls, so their order matters. For RTD dial gauges, the fields are filled from a
 * JSON profile or the stored task, laid out on the panel, and saved back to that profile.
 */
using OS = SelreFen.OS;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.UI.Documenting.Test;
using Newtonsoft.Json;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Module.Electric;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Controller;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region Switch数据
        #region 详细页组件
        /// <summary>
        /// Rebuilds testInfo from the current form fields, replacing the earlier standardSetting,
        /// processSetting and contact list; the handlers call it before building or updating _task
        /// so the task gets fresh settings.
        /// </summary>
        private void GetSwitchTaskParam()
        {
            // Tolerances and offsets are held in the instrument unit on screen and converted to
            // Celsius here as differences. The casts to ushort keep only values from 0 to 65535.
            standardSetting = new TStandardSettings(_controlRefType,
                            (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime,
                            (float)ConvertDiffToCelsius(_controlOffset), (float)ConvertDiffToCelsius(_controlSlewRate), _isFirstCH1,
                            (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // The switch process is always Static and carries no setpoint list; the switch
            // setpoints travel in the contact settings instead.
            processSetting = new TProcessTestSettings(ProcessMode.Static, (ushort)_repeat, 0, 1, 1, null);
            // Cleared first so that repeated calls leave exactly one contact entry rather than
            // stacking them.
            contactSetting.Clear();
            // The slew rate goes through the difference conversion to Celsius, the lower and upper
            // setpoints through the absolute one.
            contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate),
                (float)ConverToCelsius((_firstInstrument as SwitchInstrument).SetpointLower),
                (float)ConverToCelsius((_firstInstrument as SwitchInstrument).SetpointUpper)));
            // The switch TTestInfo carries the contact list as a third part, which the RTD dial
            // gauge version leaves out.
            testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
        }

        /// <summary>
        /// Prepares the controller and the electrical channel for a switch run, returning false
        /// after showing a warning if either step fails. Callers return at once on false, before
        /// any test form opens.
        /// </summary>
        private bool LoadSwitchCH()
        {
            // The 'as' cast assumes the first instrument is a SwitchInstrument; SwitchCatgory is
            // read from it further down.
            SwitchInstrument switchInstrument = _firstInstrument as SwitchInstrument;

            //锁具温选择
            TemperatureReference tempRef = TemperatureReference.Int;
            // Only a type of 2 selects the external reference; 1 and any other value leave the
            // internal default in place.
            if (_controlRefType == 1)
                tempRef = TemperatureReference.Int;
            else if (_controlRefType == 2)
                tempRef = TemperatureReference.Ext;
            if (!Controller.Entity.SetControlTemperatureReference(tempRef))
            {
                // The warning text is chosen by whether the type is 0, not by the tempRef chosen
                // above.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning here leaves the channel unloaded and no running points built.
                return false;
            }

            //具温切换 + 精度
            int resolution;
            // Both branches compute the same resolution: one more decimal than the instrument
            // shows, capped at 3. For example, 1 decimal gives 2, and 3 decimals gives 4, which is
            // capped to 3. The branches differ only in which setting stores it and whether tempRef
            // goes to the controller.
            if (tempRef == TemperatureReference.Int)
            {
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution);
            }
            else
            {
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution, tempRef);
            }

            // The system unit is changed only when the controller's unit differs from the
            // instrument's, by unit Id.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            // outputCHs holds a single switch channel, A or B by _isFirstCH1; the TRunningInfo
            // built later receives this array.
            outputCHs = new BaseChannel[]{_isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch};
            // The parameter group follows the same CH1/CH2 choice as the channel above, so the
            // channel and its group always match.
            ElectricChannelParams param = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Four, switchInstrument.SwitchCatgory);
            if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel,
                    param, null, null, true))
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds pointList with one contact running point from the switch's setpoint and its lower
        /// and upper bounds, and rejects the run when that point comes back auto-skipped.
        /// </summary>
        private bool GetSwitchRunpointList()
        {
            SwitchInstrument switchInstrument = _firstInstrument as SwitchInstrument;

            // Each call gets a fresh Guid, so repeated runs never share a point id.
            TContactRunningPoint point = new TContactRunningPoint(System.Guid.NewGuid(),
                                                                  switchInstrument.SetPoint, switchInstrument.SetpointLower, switchInstrument.SetpointUpper,
                                                                  _controlSlewRate);
            // The controller's no-limit lower and upper setpoints and the first instrument's error
            // info go in here, together with the same channel choice as LoadSwitchCH.
            pointList = new TRunningPointList(point, switchInstrument.SwitchType,
                                              _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch,
                                              _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            // Only the first point of the first group is checked, since only one point was built;
            // a skipped point means no module suits it.
            if (pointList[0][0].IsAutoSkipped)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_NoSuitableModules"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves a new switch task without running it; _task must already hold the instruments,
        /// which are carried into the new TTask.
        /// </summary>
        private void NewSwitchTask_Tapped(object sender, EventArgs e)
        {
            //计算参数
            SaveSwitchProfile();
            // Must run before the TTask constructor, which reads testInfo.
            GetSwitchTaskParam();

            //保存
            _task = new TTask(_taskName, _taskNote,
                              testInfo, _task.Instruments);
            // Add, not Update: this path always stores a new row.
            TableTasks.Add(_task);

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds the task only after the channel loads and the points are built, so a failure there
        /// stores nothing and a second try adds it once.
        /// </summary>
        private void btnNewExecuteSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();

            //保存
            _task = new TTask(_taskName, _taskNote,
                              testInfo, _task.Instruments);

            // LoadSwitchCH goes first, so a reference or channel failure stops the run before any
            // points are built.
            if (!LoadSwitchCH())
                return;
            if (!GetSwitchRunpointList())
                return;
            TableTasks.Add(_task);

            //执行
            TRunningInfo info = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task,
                                                 pointList, Controller.Entity, outputCHs);
            // ShowDialog blocks until the test form closes, so the controller calls below run only
            // after the test ends.
            TestForm f = new SwitchTestForm(_task.Name, info);
            f.ShowDialog();
            // The form is disposed here because ShowDialog leaves it undisposed.
            f.Dispose();
            f = null;

            // SetMeasure and RestoreControlParams run after every completed test dialog, in this
            // order, here and in the other run handlers.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs an edited task: the changes are written with Update on the existing _task, not a
        /// new row, and then the test starts.
        /// </summary>
        private void RunSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();

            //更新到数据库
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            // The update is stored before the channel load, so the edits stay saved even if a load
            // step then returns early.
            TableTasks.Update(_task);

            if (!LoadSwitchCH())
                return;
            if (!GetSwitchRunpointList())
                return;

            //执行
            TRunningInfo info = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task,
                                                 pointList, Controller.Entity, outputCHs);
            TestForm f = new SwitchTestForm(_task.Name, info);
            f.ShowDialog();
            f.Dispose();
            f = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // HighTemTip takes the place of setting DialogResult, which the New and Execute
            // handlers do.
            HighTemTip();
        }

        /// <summary>
        /// Runs the same steps as btnNewExecuteSwitchTask_Tapped: the task is added only after both
        /// load steps succeed.
        /// </summary>
        private void ExecuteSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();

            //保存
            _task = new TTask(_taskName, _taskNote,
                testInfo, _task.Instruments);

            if (!LoadSwitchCH())
                return;
            if (!GetSwitchRunpointList())
                return;
            TableTasks.Add(_task);

            //执行
            TRunningInfo info = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task,
                                                 pointList, Controller.Entity, outputCHs);
            TestForm f = new SwitchTestForm(_task.Name, info);
            f.ShowDialog();
            f.Dispose();
            f = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Continues a stored task: the profile is not saved and the task row is not written; only
        /// the settings, channel and points are rebuilt before the run.
        /// </summary>
        private void ContinueSwitchTask_Tapped(object sender, EventArgs e)
        {
            // Rebuilds testInfo, but this handler assigns nothing to _task, so the run uses _task
            // as stored.
            GetSwitchTaskParam();

            if (!LoadSwitchCH())
                return;
            if (!GetSwitchRunpointList())
                return;

            //执行
            TRunningInfo info = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task,
                                                 pointList, Controller.Entity, outputCHs);
            TestForm f = new SwitchTestForm(_task.Name, info);
            f.ShowDialog();
            f.Dispose();
            f = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }

        #endregion

        #region RTDDialGauge数据

        #region 详细页组件
        /// <summary>
        /// Fills the RTD dial gauge fields, wires the toolbar handlers for the creation mode,
        /// creates the device list items and lays out the panel. New and Execute take their values
        /// from the JSON profile; Edit and Continue take them from the stored task.
        /// </summary>
        private void InitializeRTDDialGaugeComponent()
        {
            //读取配置文件
            _rtdDialGuageProfile = new RTDDialGaugeTaskProfile();
            // With no profile file, the defaults from the constructor are used.
            if (File.Exists(RTDDialGaugeTaskProfile.FILEPATH))
            {
                using (StreamReader f = new StreamReader(RTDDialGaugeTaskProfile.FILEPATH))
                {
                    JsonSerializer jsonSerializer = new JsonSerializer();
                    // The 'as' cast gives null if the file holds something else, and the defaults
                    // are then kept.
                    _rtdDialGuageProfile = jsonSerializer.Deserialize(f, typeof(RTDDialGaugeTaskProfile)) as RTDDialGaugeTaskProfile ?? new RTDDialGaugeTaskProfile();
                }
            }
            // Each handler is removed before it is added, so calling this again never attaches a
            // handler twice; removing one that is not attached does nothing.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                //new or excute initializing
                //toolbar
                btnNewExecute.Tapped -= new EventHandler(btnNewExecuteRTDDialGaugeTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(NewRTDDialGaugeTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ExecuteRTDDialGaugeTask_Tapped);
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteRTDDialGaugeTask_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(NewRTDDialGaugeTask_Tapped);
                }
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ExecuteRTDDialGaugeTask_Tapped);

                //data            
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_rtdDialGuageProfile.Name);
                _taskNote = string.Empty;
                _stroke = _rtdDialGuageProfile.Stroke;
                _repeat = _rtdDialGuageProfile.Repeat;
                _dwellTime = _rtdDialGuageProfile.DwellTime;
                _readingTimes = _rtdDialGuageProfile.ReadingTimes;
                _readingInterval = _rtdDialGuageProfile.ReadingInterval;
                _controlRefType = _rtdDialGuageProfile.ControllerRefType;
                // The profile holds differences in Celsius, as SaveRTDDialGaugeProfile writes
                // them, so they are converted back to the instrument unit for display.
                _stability = ConvertDiffToInsUnit(_rtdDialGuageProfile.Stability);
                _stableTime = _rtdDialGuageProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_rtdDialGuageProfile.ControlOffset);
                _deviceStability = ConvertDiffToInsUnit(_rtdDialGuageProfile.DeviceStability);
                _deviceStableTime = _rtdDialGuageProfile.DeviceStableTime;
                _isFirstCH1 = _rtdDialGuageProfile.IsFirstCH1Group;

                // AddRange appends, so both setpoint lists are expected to be empty on entry. The
                // profile points are rounded to the instrument's decimals.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_rtdDialGuageProfile.FirstSetpoints, _instrumentDecimal));
                // Unlike the Edit branch, this fills the second list even when there is no second
                // instrument.
                _secondSetpoints.AddRange(TaskHelper.GetCalPoints(_rtdDialGuageProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                //edit or continue initializing        
                toolBar.BottomButton.Tapped -= new EventHandler(RunRTDDialGaugeTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ContinueRTDDialGaugeTask_Tapped);
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += new EventHandler(RunRTDDialGaugeTask_Tapped);
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ContinueRTDDialGaugeTask_Tapped);

                //data
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                // The stored ProcessMode maps back onto _stroke, which GetRTDDialGaugeTaskParam
                // passes as the process mode.
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                // The stored IsDUTCh flag is what GetRTDDialGaugeTaskParam writes from
                // _isFirstCH1, so the round trip keeps the channel choice.
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;

                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // The second list is read only when a second instrument exists, matching how
                // GetRTDDialGaugeTaskParam writes it.
                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            //create components
            //basicInfo
            InitialBasicInfoComponent();
            //controlSetting
            InitialControlSettingComponent();
            //deviceSetting
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;
            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = pnl;
            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new Size(530, 55);
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // Option index 0 means CH1; the first device is on CH1 when _isFirstCH1 is true.
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = pnl;

            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem();
                liDevice2.Size = new Size(530, 60);
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
                liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                liDevice2.Parent = pnl;
                liDevice2CH = new ucListOptionsItem();
                liDevice2CH.Size = new Size(530, 55);
                liDevice2CH.HeadText = _secondInstrument.Name;
                liDevice2CH.OptionCount = 2;
                liDevice2CH.Border = true;
                liDevice2CH.OptionsTexts = new string[] { "CH1", "CH2" };
                // The second device gets the opposite index, so the two devices start on different
                // channels.
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
                liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
                liDevice2CH.Parent = pnl;
            }
            // liDeviceSetting is always created, but RTDDialGaugeRelayout shows it only when a
            // stability type is set.
            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            liDeviceSetting.Parent = pnl;
            //setpoints
            InitialSetpointsComponent();

            //relayout
            RTDDialGaugeRelayout();
        }

        /// <summary>
        /// Stacks the visible items down the panel at x = 5, each placed at the running offset, and
        /// then updates the scroll range. It is called after items are created or their visibility
        /// changes.
        /// </summary>
        private void RTDDialGaugeRelayout()
        {
            pnl.SuspendLayout();
            // Starting the offset at minus the scroll position keeps the current view in place. A
            // scroll of 100 puts the first item at y = -100.
            int scrollValue = pnl.GetScrollInfo().nPos;
            int itemOffset = -scrollValue;
            //basicInfo
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, itemOffset);
            itemOffset += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, itemOffset);
            itemOffset += liBasicInfo.Height;
            //controlSetting
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, itemOffset);
            itemOffset += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, itemOffset);
            itemOffset += liControlSetting.Height;
            //deviceSetting
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, itemOffset);
            itemOffset += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, itemOffset);
            itemOffset += liDevice1.Height;
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, itemOffset);
                itemOffset += liDevice2.Height;
            }
            // The device stability item takes space only when a stability type is chosen;
            // otherwise it is hidden and the next item moves up.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                liDeviceSetting.Visible = true;
                liDeviceSetting.Location = new Point(5, itemOffset);
                itemOffset += liDeviceSetting.Height;
            }
            else
                liDeviceSetting.Visible = false;
            // The channel choice items come after the device items and the optional setting item,
            // so their position depends on both conditions above.
            liDevice1CH.Visible = true;
            liDevice1CH.Location = new Point(5, itemOffset);
            itemOffset += liDevice1CH.Height;
            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new Point(5, itemOffset);
                itemOffset += liDevice2CH.Height;
            }
            //setpoints
            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, itemOffset);
            itemOffset += lblSetpoints.Height;
            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, itemOffset);
            itemOffset += liSetpoints.Height;

            //relayout
            pnl.SetScrollInfo(new OS.SCROLLINFO(scrollValue, pnl.Height, 0, itemOffset + scrollValue));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the current fields into the profile and rewrites the JSON file, so the next new
        /// task starts from these values. Differences are stored in Celsius, the reverse of the
        /// conversion made on load.
        /// </summary>
        private void SaveRTDDialGaugeProfile()
        {
            _rtdDialGuageProfile.Name = _taskName;
            _rtdDialGuageProfile.Stroke = _stroke;
            _rtdDialGuageProfile.Repeat = _repeat;
            _rtdDialGuageProfile.DwellTime = _dwellTime;
            _rtdDialGuageProfile.ReadingTimes = _readingTimes;
            _rtdDialGuageProfile.ReadingInterval = _readingInterval;
            _rtdDialGuageProfile.ControllerRefType = _controlRefType;
            _rtdDialGuageProfile.Stability = ConvertDiffToCelsius(_stability);
            _rtdDialGuageProfile.StableTime = _stableTime;
            _rtdDialGuageProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _rtdDialGuageProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _rtdDialGuageProfile.DeviceStableTime = _deviceStableTime;
            _rtdDialGuageProfile.IsFirstCH1Group = _isFirstCH1;
            _rtdDialGuageProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // Without a second instrument, the profile keeps its earlier second setpoints.
            if (_secondInstrument != null)
                _rtdDialGuageProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(_secondSetpoints);

            // Passing false overwrites the file rather than appending to it.
            using (StreamWriter f = new StreamWriter(RTDDialGaugeTaskProfile.FILEPATH, false))
            {
                JsonSerializer jsonSerializer = new JsonSerializer();
                jsonSerializer.Serialize(f, _rtdDialGuageProfile);
            }
        }

        #endregion

        #region 任务参数
        /// <summary>
        /// Builds testInfo for an RTD dial gauge from the current fields. With a second instrument,
        /// both setpoint lists go into the process settings; otherwise only the first does.
        /// </summary>
        private void GetRTDDialGaugeTaskParam()
        {
            // When the two instruments' units differ, a message is shown and the method returns
            // early with testInfo cleared; callers stop when they see null.
            if (_firstInstrument != null && _secondInstrument != null)
            {
                if (_firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_TwoDeviceUnitDiff"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    testInfo = null;
                    return;
                }
            }
            // The second list is passed only when a second instrument exists, matching how the
            // initializer fills it in Edit mode.
            if (_secondInstrument != null)
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat,
                               (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
            else
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat,
                               (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
            // The fifth argument, which in the switch version is the converted slew rate, is the
            // constant 100 here.
            standardSetting = new TStandardSettings(_controlRefType,
                            (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime,
                            (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1,
                            (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // No contact settings are passed, unlike the switch TTestInfo.
            testInfo = new TTestInfo(processSetting, standardSetting);
        }


        #endregion
        #endregion
        #endregion
    }
}
