/*
 * Runs the TC task from this form and prepares the transformer-winding task page. Each TC button
 * handler builds the test settings and loads the channels, then shows a modal TypicalTestForm.
 * After that dialog closes, it puts the controller back into measure mode. The transformer-winding
 * methods share the form's fields (_stroke, _contactEnable, _contactCount, testInfo, outputCHs and
 * others). Values flow from either a JSON profile or an existing task into those fields, then into
 * the page layout. From there they go into a TTestInfo and into controller and electrical channel
 * settings. SaveTransformerWindProfile writes the fields back to the same JSON file, so the next
 * new task starts from the last used values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Documenting;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.UI.Documenting.Tasks.Profile;
using Newtonsoft.Json;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region Events
        #region Button
        #region 新建-执行按钮
        /// <summary>
        /// Creates a fresh task and runs it. The order is: save the profile, build testInfo, load
        /// the channels, store the task, build the run points, then run the test dialog. On success
        /// the form closes with DialogResult.OK, so the caller sees the new task as created.
        /// </summary>
        private void btnNewExecuteTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            if (testInfo == null) return;
            // The new TTask reuses the instruments of the current _task, so _task must already
            // hold the chosen instruments before this button is tapped.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is stored after the channels are loaded, so a failed load stores nothing.
            // On a channel or reference failure, a message has already been shown, and the dialog
            // stays open.
            if (!LoadTCCH()) return;
            TableTasks.Add(_task);
            GetTCRunpointList();
            TRunningInfo runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TypicalTestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            // ShowDialog blocks until the test window closes. The window is disposed right after,
            // because a form shown modally is not disposed when it closes.
            testForm.ShowDialog();
            testForm.Dispose();
            // The controller is switched back to measuring and its control parameters are restored
            // after every test dialog, whatever way the dialog was closed, since its result is not
            // checked.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }
        #endregion
        #region 编辑-保存按钮
        /// <summary>
        /// Edit mode changes the existing task in place and writes it with TableTasks.Update before
        /// the channels are loaded. Unlike the new-task path, the edits are therefore stored even
        /// when LoadTCCH fails. DialogResult is not set, so the form stays open after the run, and
        /// HighTemTip is called last.
        /// </summary>
        private void RunTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            if (testInfo == null) return;
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            if (!LoadTCCH()) return;
            GetTCRunpointList();
            TRunningInfo runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TypicalTestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
        #endregion
        #region 执行-执行按钮
        /// <summary>
        /// Execute mode follows the same steps as the new-and-execute handler: a new TTask on the
        /// current instruments, stored only after LoadTCCH succeeds, then the form closes with OK.
        /// </summary>
        private void ExecuteTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            if (testInfo == null) return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            if (!LoadTCCH()) return;
            TableTasks.Add(_task);
            GetTCRunpointList();
            TRunningInfo runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TypicalTestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }
        #endregion
        #region 继续
        /// <summary>
        /// Continue mode resumes an existing run. It skips the profile save and the task store, and
        /// hands the previous result point lists to TRunningInfo so the earlier points carry over.
        /// </summary>
        private void ContinueTCTask_Tapped(object sender, EventArgs e)
        {
            GetTCTaskParam();
            if (testInfo == null) return;
            if (!LoadTCCH()) return;
            GetTCRunpointList();
            TRunningInfo runningInfo = null;
            // With two or more instruments, the point lists are passed in instrument order. The
            // result whose DUTId equals Instruments[0].Id goes first. For example, if _result
            // belongs to Instruments[1], _otherResult's lists come first, so _otherResult must be
            // set in this case.
            if (_task.InstrumentsCount >= 2)
            {
                if (_result.DUTId == _task.Instruments[0].Id)
                    runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
                else
                    runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
            }
            else
            {
                // With a single instrument only _result is used, and _otherResult is not read.
                runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
            }
            TypicalTestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
        #endregion
        #endregion
        #endregion
        #region Methods

        #region Transformer

        /// <summary>
        /// 初始化变压器绕组页面
        /// </summary>
        private void InitializeTransformerWindComponent()
        {
            // Starts from a default profile and replaces it with the saved one when the file
            // exists. The ?? fallback keeps a default profile if deserialization gives null.
            _transformerProfile = new TransformerWindingTaskProfile();
            if (File.Exists(TransformerWindingTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(TransformerWindingTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _transformerProfile = serializer.Deserialize(sr, typeof(TransformerWindingTaskProfile)) as TransformerWindingTaskProfile ?? new TransformerWindingTaskProfile();
                }
            }
            // Each handler is removed before one is added. Removing a handler that is not attached
            // does nothing, and this keeps repeated initialization from attaching the same handler
            // twice.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                btnNewExecute.Tapped -= btnNewExecuteTransformerWindTask_Tapped;
                toolBar.BottomButton.Tapped -= NewTransformerWindTask_Tapped;
                toolBar.BottomButton.Tapped -= ExecuteTransformerWindTask_Tapped;
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteTransformerWindTask_Tapped;
                    toolBar.BottomButton.Tapped += NewTransformerWindTask_Tapped;
                }
                else
                    toolBar.BottomButton.Tapped += ExecuteTransformerWindTask_Tapped;
                // New and Execute modes pre-fill the page from the profile. The name is derived
                // from the last saved name by GenerateNameIncreasedByNumber. Indication starts on
                // and contact testing off.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_transformerProfile.Name);
                _taskNote = "";
                _stroke = _transformerProfile.Stroke;
                _repeat = _transformerProfile.Repeat;
                _dwellTime = _transformerProfile.DwellTime;
                _readingTimes = _transformerProfile.ReadingTimes;
                _readingInterval = _transformerProfile.ReadingInterval;
                _controlRefType = _transformerProfile.ControllerRefType;
                // The profile stores temperature differences in Celsius
                // (SaveTransformerWindProfile converts with ConvertDiffToCelsius), so they are
                // turned into the instrument's unit as differences here, not as absolute
                // temperatures.
                _stability = ConvertDiffToInsUnit(_transformerProfile.Stability);
                _stableTime = _transformerProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_transformerProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_transformerProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_transformerProfile.DeviceStability);
                _deviceStableTime = _transformerProfile.DeviceStableTime;
                _isFirstCH1 = _transformerProfile.IsFirstContactCH1Group;
                _indicationEnable = true;
                _contactEnable = false;
                // AddRange appends to _firstSetpoints and does not clear it, so any points already
                // in the list stay ahead of the profile's points.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_transformerProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit and Continue modes read every value from the stored task's TestInfo instead
                // of the profile.
                toolBar.BottomButton.Tapped -= RunTransformerWindTask_Tapped;
                toolBar.BottomButton.Tapped -= ContinueTransformerWindTask_Tapped;
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunTransformerWindTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueTransformerWindTask_Tapped;
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                // The slew rate comes from the first contact setting when the task has one.
                // Otherwise it falls back to the profile's ControlSpeed, since tasks saved without
                // contact testing carry no slew rate.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0 ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _transformerProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }
            // The components are built only after all fields are filled, because they show these
            // values. The relayout then positions the rows that are visible.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();
            TransformerWindRelayout();
        }

        /// <summary>
        /// Stacks the rows top to bottom at x = 5, each placed just below the last visible one by
        /// adding its height to y. Hidden rows take no space. y starts at -nPos so the current
        /// scroll offset is kept. For example, with nPos = 40 the first label sits at y = -40. If
        /// the visible rows add up to 500 pixels, y ends at 460, and 460 + 40 = 500 is the content
        /// height.
        /// </summary>
        private void TransformerWindRelayout()
        {
            pnl.SuspendLayout();
            int nPos = pnl.GetScrollInfo().nPos;
            int y = -nPos;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, y);
            y += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, y);
            y += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, y);
            y += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, y);
            y += liControlSetting.Height;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, y);
            y += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, y);
            y += liDevice1.Height;
            liDeviceSetting.Visible = false;
            // The first instrument is cast to ThermometersForTransformerWindingsInstrument. Its
            // contact count is stored in _contactCount, which GetTransformerWindTaskParam and
            // LoadTransformerWindCH also branch on.
            _contactCount = (_firstInstrument as ThermometersForTransformerWindingsInstrument).ContactCount;
            // With contacts, the contact toggle is shown. The slew rate row and one channel row
            // per contact appear only while contact testing is enabled. A count of 1 shows
            // liDevice1CH, and a count of 2 shows liDevice1CH and liDevice2CH, each headed by its
            // contact value.
            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new Point(5, y);
                y += liContactEnable.Height;
                if (_contactEnable)
                {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new Point(5, y);
                    y += liControlSlewRate.Height;
                    liDevice1CH.HeadText = (_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new Point(5, y);
                    y += liDevice1CH.Height;
                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as ThermometersForTransformerWindingsInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new Point(5, y);
                        y += liDevice2CH.Height;
                    }
                }
                else
                {
                    liControlSlewRate.Visible = false;
                    liDevice1CH.Visible = false;
                    if (_contactCount == 2)
                    {
                        liDevice2CH.Visible = false;
                    }
                }
            }
            else
            {
                // An instrument without contacts hides every contact row and forces indication on,
                // so at least one test mode stays enabled.
                liControlSlewRate.Visible = liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                _indicationEnable = true;
            }
            liIndicationEnable.Visible = true;
            liIndicationEnable.Location = new Point(5, y);
            y += liIndicationEnable.Height;
            // The setpoint list is shown only while indication testing is on, because the
            // setpoints belong to the indication test.
            lblSetpoints.Visible = false;
            if (_indicationEnable)
            {
                liSetpoints.Visible = true;
                liSetpoints.Location = new Point(5, y);
                y += liSetpoints.Height;
            }
            else
                liSetpoints.Visible = false;
            // Hands the scroll bar the kept position nPos, the panel height as the page, 0 and the
            // full content height y + nPos, so the range matches the rows just placed.
            pnl.SetScrollInfo(new SCROLLINFO(nPos, pnl.Height, 0, y + nPos));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the page fields back into the profile, converting the differences to Celsius, and
        /// overwrites the JSON file (append is false). This is the same file
        /// InitializeTransformerWindComponent reads.
        /// </summary>
        private void SaveTransformerWindProfile()
        {
            _transformerProfile.Name = _taskName;
            _transformerProfile.Stroke = _stroke;
            _transformerProfile.Repeat = _repeat;
            _transformerProfile.DwellTime = _dwellTime;
            _transformerProfile.ReadingTimes = _readingTimes;
            _transformerProfile.ReadingInterval = _readingInterval;
            _transformerProfile.ControllerRefType = _controlRefType;
            _transformerProfile.Stability = ConvertDiffToCelsius(_stability);
            _transformerProfile.StableTime = _stableTime;
            _transformerProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _transformerProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _transformerProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _transformerProfile.DeviceStableTime = _deviceStableTime;
            _transformerProfile.IsFirstContactCH1Group = _isFirstCH1;
            // The setpoint list is stored as an array so the next New or Execute can rebuild it
            // through TaskHelper.GetCalPoints.
            _transformerProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            using (StreamWriter sw = new StreamWriter(TransformerWindingTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(sw, _transformerProfile);
            }
        }

        /// <summary>
        /// Builds standardSetting, processSetting and testInfo from the page fields, with
        /// temperature differences converted to Celsius and counts and times cast to ushort.
        /// </summary>
        private void GetTransformerWindTaskParam()
        {
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // Both sides of this condition require _contactEnable, so contact settings are built
            // exactly when contact testing is on, whether or not indication is also on.
            if ((_indicationEnable && _contactEnable) || (!_indicationEnable && _contactEnable))
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // The list is cleared first so that building the settings again does not pile up
                // entries from an earlier call.
                contactSetting.Clear();
                if (_contactCount == 1)
                {
                    firstContact = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContactUpper);
                    // Each contact gets the same slew rate plus its own lower and upper limits,
                    // read from the instrument and converted to Celsius. With a contact count of 0
                    // the list stays empty.
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).FirstContactUpper);
                    secondContact = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument).SecondContactUpper);
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }
                // Contact settings are passed only on this path. Without contacts, the
                // two-argument constructor below is used.
                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }
            // Sets the three mode flags for indication only, contact only, or both. AnalogEnable
            // is always false on these paths. If both toggles are off, no flag is set here and
            // testInfo keeps what its constructor gave it.
            if (_indicationEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
        }

        /// <summary>
        /// Sets the controller's temperature reference and resolution, then the output and contact
        /// channels. It returns false after showing a warning if the controller or the electrical
        /// channels reject the settings.
        /// </summary>
        private bool LoadTransformerWindCH()
        {
            TemperatureReference temperatureReference = new TemperatureReference();
            // _controlRefType 0, 1 and 2 map to Int, Ext and DualExt. Any other value keeps the
            // enum's default from new TemperatureReference().
            if (_controlRefType == 0)
                temperatureReference = TemperatureReference.Int;
            else if (_controlRefType == 1)
                temperatureReference = TemperatureReference.Ext;
            else if (_controlRefType == 2)
                temperatureReference = TemperatureReference.DualExt;
            if (!Controller.Entity.SetControlTemperatureReference(temperatureReference))
            {
                // The warning text depends only on whether the type is 0 (internal reference) or
                // any other value (external).
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                int temp;
                if (temperatureReference == TemperatureReference.Int)
                {
                    // Controller decimals are the instrument's decimals plus one, capped at 3. For
                    // example, 1 gives 2, 2 gives 3, and 3 also gives 3. Int stores this as
                    // ControlResolution, while Ext and DualExt store it as ExternalResolution.
                    temp = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                    ControlConfigSettings.ControlResolution = temp;
                    Controller.Entity.SetControllerDecimals(temp);
                }
                else
                {
                    temp = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                    ControlConfigSettings.ExternalResolution = temp;
                    Controller.Entity.SetControllerDecimals(temp, temperatureReference);
                }
                // The system temperature unit is switched to the instrument's unit only when the
                // controller's unit differs, compared by Id.
                if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                    SystemSettings.SystemTemperatureUnit = _instrumentUnit;
                // The output channel is a ManualInputChannel built from the first instrument's
                // input info: unit, Lrv to Urv range, digits and decimals.
                outputCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                // With contacts disabled or a count of 0, a manual channel stands in for the
                // contacts and both electrical channels are disabled. A count of 1 loads the CHA
                // or CHB switch, depending on _isFirstCH1, as a two-wire switch. A count of 2
                // loads both switches. Any other count leaves contactCHs unchanged.
                if (_contactEnable == true)
                {
                    if (_contactCount == 0)
                    {
                        contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                        Electricity.Entity.SetChannelsEnable(false, false);
                    }
                    else if (_contactCount == 1)
                    {
                        contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                        ElectricChannelParams param = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        // If loading fails, the reference, decimals and system unit set above stay
                        // in effect, and only false is returned.
                        if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, param, null, null, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else if (_contactCount == 2)
                    {
                        contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                        ElectricChannelParams paramA = new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                        ElectricChannelParams paramB = new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, paramA, contactCHs[1] as ElectricalChannel, paramB, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
                return true;
            }
        }
        #endregion
        #endregion
    }
}
