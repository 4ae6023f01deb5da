/*
 * Builds, saves and runs RTD calibration tasks in the task detail form, and runs or continues
 * filled tasks. InitializeRTDComponent fills the form's shared fields in one of two ways: from a
 * JSON profile on disk in new or execute mode, or from the existing task in edit or continue mode.
 * It also wires the bottom button to the matching handler and creates the device items that
 * RTDRelayout stacks in the scroll panel. A handler then moves those fields through
 * SaveRTDProfile, GetRTDTaskParam, LoadRTDCH and GetRTDRunpointList, in that order, because each
 * step reads what the one before it set. In the RTD handlers, a null testInfo or a failed channel
 * load stops the run before the task is added.
 */
namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    using ALVENEX.Core.Module;
    using ALVENEX.Documenting.DataAccess;
    using ALVENEX.Documenting.Instruments;
    using ALVENEX.Documenting.Results;
    using ALVENEX.Documenting.Runtime;
    using ALVENEX.Documenting.Tasks;
    using ALVENEX.Documenting.Tools;
    using ALVENEX.Documenting.Types;
    using ALVENEX.Module.Controller;
    using ALVENEX.Module.Electric;
    using ALVENEX.Module.Electric.Enums;
    using ALVENEX.Module.Electric.Parameters;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.UI.Documenting.Common;
    using ALVENEX.UI.Documenting.Tasks.Profile;
    using ALVENEX.UI.Documenting.Test;
    using ALVENEX.Windows.Forms;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Formulae.Temperature;
    using SelreFen.Formulae.Temperature.RTDS;
    using SelreFen.OS;

    public partial class TaskDetailForm : ucForm
    {
        private void ExecuteFilledTask_Tapped(object sender, EventArgs e)
        {
            // The profile is written before the parameters are read, so the current settings are
            // kept even if the run stops later.
            SaveFilledProfile();
            GetFilledTaskParam();

            // Builds a fresh task from the collected parameters and carries over the instrument
            // list from the task the form was opened with.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

            // If the controller or channels fail to load, a message has already been shown and the
            // test does not start; the task is not added.
            if (!LoadFilledCH())
                return;
            TableTasks.Add(_task);

            // Must follow LoadFilledCH because the running info below uses the gragh, pointList
            // and outputCHs fields that these steps fill.
            GetFilledRunpointList();

            // Passes StabilityCriteria.None and the contact running points, so this run does not
            // apply the device stability profile.
            TRunningInfo runningInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm testform = new TypicalTestForm(_task.Name, runningInfo);
            // Runs the test modally, so the code below waits until the test form closes.
            testform.ShowDialog();
            testform.Dispose();
            testform = null;

            // Once the test form closes, the controller goes back to measuring and its control
            // parameters are restored before the dialog reports OK.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            this.DialogResult = DialogResult.OK;
        }

        private void ContinueFilledTask_Tapped(object sender, EventArgs e)
        {
            // Unlike the execute path, the profile is not saved and no new task is built; the
            // existing _task is run again.
            GetFilledTaskParam();

            if (!LoadFilledCH())
                return;

            GetFilledRunpointList();

            // Passes the process and contact result point lists already stored in _result, so the
            // run resumes with the results recorded so far.
            TRunningInfo runningInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _result.ResultData.ContactResultPointLists, contactRunningPoints);
            TestForm testform = new TypicalTestForm(_task.Name, runningInfo);
            testform.ShowDialog();
            testform.Dispose();
            testform = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // Called only on the continue path, after the controller has been restored; the form's
            // DialogResult is not set here.
            HighTemTip();
        }
        
        private void InitializeRTDComponent()
        {
            // Starts from a default profile so _rtdProfile is never null, even when no file
            // exists.
            _rtdProfile = new RTDTaskProfile();

            // Without a saved profile file, or with one that reads as null, a fresh default
            // profile is used.
            if (File.Exists(RTDTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(RTDTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // Json.NET reads the whole saved profile; a null result, such as from a file
                    // containing only null, falls back to a default profile.
                    _rtdProfile = serializer.Deserialize(sr, typeof(RTDTaskProfile)) as RTDTaskProfile ?? new RTDTaskProfile();
                }
            }

            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                // Handlers are removed before any are added so that a second call of this method
                // does not attach a handler twice; removing a handler that is not attached does
                // nothing.
                btnNewExecute.Tapped -= btnNewExecuteRTDTask_Tapped;
                toolBar.BottomButton.Tapped -= NewRTDTask_Tapped;
                toolBar.BottomButton.Tapped -= ExecuteRTDTask_Tapped;
                // New mode shows the start button for save-and-run and makes the bottom button
                // save only; execute mode sends the bottom button to ExecuteRTDTask_Tapped.
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteRTDTask_Tapped;

                    toolBar.BottomButton.Tapped += NewRTDTask_Tapped;
                }
                else
                {
                    toolBar.BottomButton.Tapped += ExecuteRTDTask_Tapped;
                }

                // The task name is derived from the last saved profile name through TaskHelper, so
                // each new task gets a name that differs from the previous one by a number.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_rtdProfile.Name);
                _taskNote = "";
                _stroke = _rtdProfile.Stroke;
                _repeat = _rtdProfile.Repeat;
                _dwellTime = _rtdProfile.DwellTime;
                _readingTimes = _rtdProfile.ReadingTimes;
                _readingInterval = _rtdProfile.ReadingInterval;
                _controlRefType = _rtdProfile.ControllerRefType;
                // The profile stores these differences in Celsius; they are converted to the
                // instrument unit for editing, and SaveRTDProfile converts them back.
                _stability = ConvertDiffToInsUnit(_rtdProfile.Stability);
                _stableTime = _rtdProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_rtdProfile.ControlOffset);
                _deviceStability = ConvertDiffToInsUnit(_rtdProfile.DeviceStability);
                _deviceStableTime = _rtdProfile.DeviceStableTime;
                _isFirstCH1 = _rtdProfile.IsFirstCH1Group;
                // Setpoints are appended to the existing lists after TaskHelper.GetCalPoints
                // processes them with the instrument's decimal count.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_rtdProfile.FirstSetpoints, _instrumentDecimal));
                _secondSetpoints.AddRange(TaskHelper.GetCalPoints(_rtdProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                toolBar.BottomButton.Tapped -= RunRTDTask_Tapped;
                toolBar.BottomButton.Tapped -= ContinueRTDTask_Tapped;
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunRTDTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueRTDTask_Tapped;

                // In edit and continue modes every value comes from the stored task's test info
                // rather than from the profile file.
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                // The stored task also keeps these tolerances in Celsius, as GetRTDTaskParam
                // writes them, so they are converted to the instrument unit here.
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // Second-instrument setpoints are loaded only when a second instrument exists,
                // which matches how GetRTDTaskParam stores them.
                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            InitialBasicInfoComponent();

            InitialControlSettingComponent();

            // The device section header, instrument items, channel selectors and stability item
            // are created here and given to pnl; RTDRelayout positions them afterwards.
            lblDeviceSetting = new ucListItem
            {
                Size = new Size(530, 55),
                HeadText = StringsManager.GetString("ATC_Task_DeviceSetting"),
            };
            lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;

            liDevice1 = new ucListItem
            {
                Size = new Size(530, 60),
                BindingObject = _firstInstrument
            };
            liDevice1.OnDrawItem += liDevice_OnDraw;
            liDevice1.Tapped += liDevice_Tapped;
            liDevice1.Parent = pnl;

            // The first instrument's channel selector starts on CH1 when _isFirstCH1 is true,
            // which is index 0, and on CH2 otherwise.
            liDevice1CH = new ucListOptionsItem
            {
                Size = new Size(530, 55),
                HeadText = _firstInstrument.Name,
                OptionCount = 2,
                Border = true,
                OptionsTexts = new string[] { "CH1", "CH2" },
                SelectedIndex = _isFirstCH1 ? 0 : 1
            };
            liDevice1CH.OnOptionsSelectedChanged += liDevice1CH_OnOptionsSelectedChanged;
            liDevice1CH.Parent = pnl;

            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem
                {
                    Size = new Size(530, 60),
                    BindingObject = _secondInstrument
                };
                liDevice2.OnDrawItem += liDevice_OnDraw;
                liDevice2.Tapped += liDevice_Tapped;
                liDevice2.Parent = pnl;

                // The index is the inverse of the first selector's, so with _isFirstCH1 true the
                // first instrument starts on CH1 and the second on CH2.
                liDevice2CH = new ucListOptionsItem
                {
                    Size = new Size(530, 55),
                    HeadText = _secondInstrument.Name,
                    OptionCount = 2,
                    Border = true,
                    OptionsTexts = new string[] { "CH1", "CH2" },
                    SelectedIndex = _isFirstCH1 ? 1 : 0
                };
                liDevice2CH.OnOptionsSelectedChanged += liDevice2CH_OnOptionsSelectedChanged;
                liDevice2CH.Parent = pnl;
            }

            liDeviceSetting = new ucListItem
            {
                Size = new Size(530, 40)
            };
            liDeviceSetting.OnDrawItem += liDeviceSetting_OnDraw;
            liDeviceSetting.Tapped += liDeviceSetting_Tapped;
            liDeviceSetting.Parent = pnl;

            // The setpoint list is built last, so it can use the setpoint lists filled above.
            InitialSetpointsComponent();

            // Positions every created control once all of them exist.
            RTDRelayout();
        }

        private void RTDRelayout()
        {
            // Layout is suspended while controls move one by one, and resumed at the end.
            pnl.SuspendLayout();

            var si = pnl.GetScrollInfo();
            int offsetY = si.nPos;
            // Placement starts at minus the scroll position, so the controls keep their scrolled
            // offset; with nPos 100 the first header goes to y = -100.
            int nowY = -offsetY;

            // Each visible control is placed at x = 5 and the running y grows by its height, so
            // the order of these blocks is the on-screen order.
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, nowY);
            nowY += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, nowY);
            nowY += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, nowY);
            nowY += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, nowY);
            nowY += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, nowY);
            nowY += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, nowY);
            nowY += liDevice1.Height;

            // Second-instrument items are only placed when a second instrument exists; the fields
            // are only created in that case.
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, nowY);
                nowY += liDevice2.Height;
            }

            // The device stability item is shown only when a stability criterion is chosen;
            // otherwise it is hidden and takes no space.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                liDeviceSetting.Visible = true;
                liDeviceSetting.Location = new Point(5, nowY);
                nowY += liDeviceSetting.Height;
            }
            else liDeviceSetting.Visible = false;

            liDevice1CH.Visible = true;
            liDevice1CH.Location = new Point(5, nowY);
            nowY += liDevice1CH.Height;

            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new Point(5, nowY);
                nowY += liDevice2CH.Height;
            }

            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, nowY);
            nowY += lblSetpoints.Height;

            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, nowY);
            nowY += liSetpoints.Height;

            // Adding offsetY back gives the full content height. For example, with offset 100 and
            // controls 800 high in total, nowY ends at 700, and 700 + 100 = 800 is passed to the
            // scroll info.
            pnl.SetScrollInfo(new SCROLLINFO(offsetY, pnl.Height, 0, nowY + offsetY));
            pnl.ResumeLayout();
        }

        private void SaveRTDProfile()
        {
            // Copies the form fields into the profile that InitializeRTDComponent reads the next
            // time it runs in new or execute mode.
            _rtdProfile.Name = _taskName;
            _rtdProfile.Stroke = _stroke;
            _rtdProfile.Repeat = _repeat;
            _rtdProfile.DwellTime = _dwellTime;
            _rtdProfile.ReadingTimes = _readingTimes;
            _rtdProfile.ReadingInterval = _readingInterval;
            _rtdProfile.ControllerRefType = _controlRefType;
            // Differences are converted from the instrument unit back to Celsius, so the file
            // always holds Celsius whatever unit the instrument reports.
            _rtdProfile.Stability = ConvertDiffToCelsius(_stability);
            _rtdProfile.StableTime = _stableTime;
            _rtdProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _rtdProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _rtdProfile.DeviceStableTime = _deviceStableTime;
            _rtdProfile.IsFirstCH1Group = _isFirstCH1;
            _rtdProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // Without a second instrument, SecondSetpoints keeps whatever value the loaded profile
            // already had.
            if (_secondInstrument != null)
                _rtdProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(_secondSetpoints);

            // The false argument makes the file be overwritten instead of appended to, so it holds
            // one JSON profile.
            using (StreamWriter sw = new StreamWriter(RTDTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(sw, _rtdProfile);
            }
        }

        private void GetRTDTaskParam()
        {
            // Two instruments must report in the same unit because they share one setpoint run; on
            // a mismatch testInfo is cleared and callers stop when they see null.
            if (_firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_TwoDeviceUnitDiff"), StringsManager.GetString("ATC_Task_Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                testInfo = null;
                return;
            }

            // A second instrument adds a second setpoint list to the process settings; the other
            // process values are the same in both cases.
            if (_secondInstrument != null)
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
            else
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
            // The tolerance and offset values are converted to Celsius as floats for the standard
            // settings, the same conversion SaveRTDProfile uses.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1,
                (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // testInfo is only set to a non-null value on this path, which is what the handlers
            // check after calling this method.
            testInfo = new TTestInfo(processSetting, standardSetting);
        }

        private bool LoadRTDCH()
        {
            // Maps _controlRefType to a controller reference: 1 gives Ext, 2 gives DualExt, and 0
            // or any other value stays Int.
            TemperatureReference controlRef = TemperatureReference.Int;
            if (_controlRefType == 1)
                controlRef = TemperatureReference.Ext;
            else if (_controlRefType == 2)
                controlRef = TemperatureReference.DualExt;
            bool success = Controller.Entity.SetControlTemperatureReference(controlRef);
            if (!success)
            {
                // A failure with type 0 shows the internal-reference message; any other type shows
                // the external-reference message.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"),
                    StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            int tempDecimal;
            if (controlRef == TemperatureReference.Int)
            {
                // Uses one more decimal than the instrument, capped at 3: an instrument with 1
                // decimal gives 2, and one with 2 or 3 gives 3.
                tempDecimal = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                // With the internal reference the value goes into ControlResolution; with an
                // external reference it goes into ExternalResolution and is passed to the
                // controller together with the reference.
                ControlConfigSettings.ControlResolution = tempDecimal;
                Controller.Entity.SetControllerDecimals(tempDecimal);
            }
            else
            {
                tempDecimal = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = tempDecimal;
                Controller.Entity.SetControllerDecimals(tempDecimal, controlRef);
            }

            // When the controller's unit differs from the instrument's, the system temperature
            // unit is set to the instrument's unit.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            if (_secondInstrument == null)
            {
                // With a single instrument only one channel is loaded: CHA_RTD when _isFirstCH1 is
                // true, CHB_RTD otherwise.
                outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD };
                var ins = _firstInstrument as RTDInstrument;
                TemperatureSensor sensor;
                // CVD sensors are built from the instrument's R0, A, B and C coefficients; every
                // other type looks up its base sensor in RtdBaseSensor by sensor type and uses R0.
                if (ins.SensorInfo.SensorType == RTDSensorType.CVD)
                    sensor = new CVDEquation(string.Empty, ins.SN, ins.SN, ins.SensorInfo.R0, ins.SensorInfo.A, ins.SensorInfo.B, ins.SensorInfo.C);
                else
                    sensor = new RTD(RTDDialGaugeInstrument.RtdBaseSensor[ins.SensorInfo.SensorType], ins.SensorInfo.R0, ins.SN, string.Empty, ins.SN, true);
                ElectricChannelParams channelParams = new RTDParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB,
                    (Wires)ins.RTDWiredType, sensor, ins.SN);
                // The second channel and its parameters are passed as null because only one
                // channel is in use.
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, channelParams, null, null, true))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                tempDecimal = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = tempDecimal;
                Electricity.Entity.SetCH1TempDecimals(tempDecimal);
            }
            else
            {
                // The order of the two channels matches param1 and param2 below: the first
                // instrument takes CHA when _isFirstCH1 is true, and the second takes the other
                // group.
                outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD, _isFirstCH1 ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHA_RTD };
                var ins1 = _firstInstrument as RTDInstrument;
                var ins2 = _secondInstrument as RTDInstrument;
                TemperatureSensor sensor1, sensor2;
                if (ins1.SensorInfo.SensorType == RTDSensorType.CVD)
                    sensor1 = new CVDEquation(string.Empty, ins1.SN, ins1.SN, ins1.SensorInfo.R0, ins1.SensorInfo.A, ins1.SensorInfo.B, ins1.SensorInfo.C);
                else
                    sensor1 = new RTD(RTDDialGaugeInstrument.RtdBaseSensor[ins1.SensorInfo.SensorType], ins1.SensorInfo.R0, ins1.SN, string.Empty, ins1.SN, true);
                if (ins2.SensorInfo.SensorType == RTDSensorType.CVD)
                    sensor2 = new CVDEquation(string.Empty, ins2.SN, ins2.SN, ins2.SensorInfo.R0, ins2.SensorInfo.A, ins2.SensorInfo.B, ins2.SensorInfo.C);
                else
                    sensor2 = new RTD(RTDDialGaugeInstrument.RtdBaseSensor[ins2.SensorInfo.SensorType], ins2.SensorInfo.R0, ins2.SN, string.Empty, ins2.SN, true);
                ElectricChannelParams param1 = new RTDParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB,
                    (Wires)ins1.RTDWiredType, sensor1, ins1.SN);
                ElectricChannelParams param2 = new RTDParams(_isFirstCH1 ? ChannelGroup.CHB : ChannelGroup.CHA,
                    (Wires)ins2.RTDWiredType, sensor2, ins2.SN);
                // Both channels are loaded in one call, and a failure returns false before any
                // resolution is set.
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, param1, outputCHs[1] as ElectricalChannel, param2, true))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                tempDecimal = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = tempDecimal;
                Electricity.Entity.SetCH1TempDecimals(tempDecimal);
                // In the two-instrument case the same capped resolution is applied to CH2 as well.
                Electricity.Entity.SetCH2TempDecimals(tempDecimal);
            }

            // Electrical stability options are set only when a stability criterion is chosen,
            // matching when RTDRelayout shows the device stability item.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                // The stability time is divided by 60 with integer division, so 90 becomes 1 and
                // any value under 60 becomes 0.
                ElectricityStabilityOptions option = new ElectricityStabilityOptions((float)_deviceStability, (ushort)_deviceStableTime / 60);
                ElectricitySettings.ChannelStabilityOptions = option;
                // Samples are refreshed after the new stability options are stored.
                Electricity.Entity.ReUpdateSamples();
            }

            return true;
        }

        private void GetRTDRunpointList()
        {
            if (_secondInstrument == null)
            {
                // With one instrument the picture follows the selected channel; with two
                // instruments the both-channel picture is used.
                gragh = _isFirstCH1 ? ImagesManager.RTD_CH1 : ImagesManager.RTD_CH2;
                // The running point list is built from the setpoints and process values and
                // bounded by the controller's SetpointLowerNoLimit and SetpointUpperNoLimit.
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, 
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                gragh = ImagesManager.RTD_Both;
                pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, 
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        private void NewRTDTask_Tapped(object sender, EventArgs e)
        {
            // The profile is saved before the parameters are checked, so the settings are kept
            // even if a unit mismatch stops task creation.
            SaveRTDProfile();

            GetRTDTaskParam();
            if (testInfo == null)
                return;

            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // This handler adds the task and closes with OK without loading channels or running a
            // test.
            TableTasks.Add(_task);

            DialogResult = DialogResult.OK;
        }

        private void btnNewExecuteRTDTask_Tapped(object sender, EventArgs e)
        {
            // Same start as NewRTDTask_Tapped; the difference is that this handler then loads
            // channels and runs the test.
            SaveRTDProfile();

            GetRTDTaskParam();
            if (testInfo == null)
                return;

            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is added only after the channels load, so a failed load adds nothing and
            // the test does not start.
            if (!LoadRTDCH())
                return;
            TableTasks.Add(_task);

            // Runs after LoadRTDCH succeeds, because the running info needs gragh and pointList
            // from this call and outputCHs from the channel load.
            GetRTDRunpointList();

            // Unlike the filled-task paths, the chosen stability criterion is passed to the
            // running test.
            TRunningInfo runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testform = new TypicalTestForm(_task.Name, runningInfo);
            testform.ShowDialog();
            testform.Dispose();
            testform = null;

            // After the test form closes, the controller is returned to measuring and its control
            // parameters are restored before the form reports OK.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }
    }
}
