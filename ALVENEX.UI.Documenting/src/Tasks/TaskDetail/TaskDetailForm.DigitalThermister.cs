/*
 * Builds and runs digital-device tasks and sets up the thermister task form, all within the
 * partial TaskDetailForm. The digital handlers follow one order: save the profile, gather
 * parameters into testInfo, load the channels, and build the contact and process point lists. They
 * then wrap these with the task and controller in a TRunningInfo shown by a modal TypicalTestForm,
 * after which the controller is put back to measuring and its control parameters restored. The
 * thermister part fills the shared form fields from a JSON profile or the existing task, builds
 * the device rows and stacks every row by hand in the scrolling panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Formulae;
using Newtonsoft.Json;
using ALVENEX.UI.Components;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.UI.HART;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Turns the one or two configured contacts into running points and picks the test layout
        /// from the two enable flags. The result lands in the shared fields contactRunningPoints,
        /// testInfo, gragh and pointList, which callers pass to TRunningInfo. Every caller runs it
        /// after GetDigitalTaskParam and LoadDigitalCH, and it changes flags on the testInfo object
        /// set there.
        /// </summary>
        private void GetDigitalRunpointList()
        {
            List<TContactRunningPoint> runnningPoints = new List<TContactRunningPoint>();
            // Any _contactCount other than 1 or 2 leaves this temporary list empty, so no contact
            // points are made; each entry wraps its set value in a TValue with the instrument's
            // decimal count.
            if (_contactCount == 1)
                runnningPoints.Add(new TContactRunningPoint(
                Guid.NewGuid(),
                new TValue(firstContact, _instrumentDecimal),
                firstContactLower,
                firstContactUpper,
                _controlSlewRate
                ));
            else if (_contactCount == 2)
            {
                runnningPoints.Add(new TContactRunningPoint(
                Guid.NewGuid(),
                new TValue(firstContact, _instrumentDecimal),
                firstContactLower,
                firstContactUpper,
                _controlSlewRate
                ));
                runnningPoints.Add(new TContactRunningPoint(
                Guid.NewGuid(),
                new TValue(secondContact, _instrumentDecimal),
                secondContactLower,
                secondContactUpper,
                _controlSlewRate
                ));
            }
            // The shared list is cleared on every call, so with contacts disabled it stays empty
            // and the test receives no contact points.
            contactRunningPoints.Clear();
            if (_contactEnable)
            {
                // Index 0 gets the UP direction and every later contact DOWN, and each takes
                // electricCHs[i] by position, so electricCHs needs at least as many entries as
                // there are contacts.
                for (int i = 0; i < runnningPoints.Count; i++)
                {
                    contactRunningPoints.Add(new TContactRunningPoint(
                        Guid.NewGuid(),
                        runnningPoints[i].SetValue,
                       i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN,
                        0,
                        false,
                        SwitchType.Absolute,
                        runnningPoints[i].LowLimit,
                        runnningPoints[i].HighLimit,
                        runnningPoints[i].SlewRate,
                        ProcessMode.UpDown,
                        i,
                        electricCHs[i],
                        _task.Instruments[0].ErrorInfo));
                }
                // Sorting comes after directions and channels are assigned, so each point keeps
                // what its original index gave it; e.g. first contact 80 and second 50 end up as
                // [50 DOWN, 80 UP].
                contactRunningPoints = contactRunningPoints.OrderBy(item => item.SetValue).ToList();
            }
            // Three of the four flag combinations are handled; when analog output and contacts are
            // both enabled no branch runs, and the testInfo flags, gragh and pointList keep their
            // earlier values.
            if (!_analogOutEnable && !_contactEnable)//对点
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                gragh = null;
                // Without contacts no graph image is used and the point list is built from the
                // first setpoints only; the int settings are cast to ushort, which keeps their low
                // 16 bits.
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_analogOutEnable && _contactEnable)//对点连续接点
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                // The image shown during the test follows which channel group comes first.
                gragh = _isFirstCH1 ? ImagesManager.Digital_CH1 : ImagesManager.Digital_CH2;
                // This overload also receives the sorted contact points, the Absolute switch type
                // and the first instrument's error info.
                pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, SwitchType.Absolute, _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_analogOutEnable && !_contactEnable)//一体机精度测试
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = true;
                gragh = _isFirstCH1 ? ImagesManager.Digital_CH1 : ImagesManager.Digital_CH2;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Creates a task without running it: after saving the profile and gathering parameters, a
        /// fresh TTask reuses the instruments of the current _task, is added to the table and the
        /// dialog closes with OK.
        /// </summary>
        private void NewDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Creates, stores and immediately runs a new task, then closes the dialog with OK.
        /// </summary>
        private void btnNewExecuteDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The new task goes into the table only once the channels load. If loading fails, no
            // test runs, nothing is stored, and the dialog stays open.
            if (LoadDigitalCH() == false)
                return;
            TableTasks.Add(_task);
            GetDigitalRunpointList();
            // The run always uses StabilityCriteria.None.
            TRunningInfo TRInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm tForm = new TypicalTestForm(_task.Name, TRInfo);
            // ShowDialog blocks until the test form closes; only then is the controller set back
            // to measuring and its control parameters restored, which is why these two calls
            // follow the test in every run handler.
            tForm.ShowDialog();
            tForm.Dispose();
            tForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Reruns an existing task after edits. It renames the current _task in place and stores it
        /// with Update instead of Add, leaves the dialog open afterwards and ends with HighTemTip.
        /// If LoadDigitalCH fails, the name and notes are already changed on the in-memory task,
        /// but the update is not reached.
        /// </summary>
        private void RunDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            if (LoadDigitalCH() == false)
                return;
            GetDigitalRunpointList();
            // testInfo is attached only after GetDigitalRunpointList has set its indication,
            // contact and analog flags.
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            TRunningInfo TRInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm tForm = new TypicalTestForm(_task.Name, TRInfo);
            tForm.ShowDialog();
            tForm.Dispose();
            tForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }

        /// <summary>
        /// Same sequence as btnNewExecuteDigitalTask_Tapped: a new task is stored only after the
        /// channels load, is run, and the dialog then closes with OK.
        /// </summary>
        private void ExecuteDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            if (LoadDigitalCH() == false)
                return;
            TableTasks.Add(_task);
            GetDigitalRunpointList();
            TRunningInfo TRInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm tForm = new TypicalTestForm(_task.Name, TRInfo);
            tForm.ShowDialog();
            tForm.Dispose();
            tForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes a task that already has results. The profile is not saved and no new task is
        /// made. The process and contact result lists stored in _result go into TRunningInfo
        /// together with the rebuilt running points.
        /// </summary>
        private void ContinueDigitalTask_Tapped(object sender, EventArgs e)
        {
            GetDigitalTaskParam();
            if (LoadDigitalCH() == false)
                return;
            GetDigitalRunpointList();
            TRunningInfo TRInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _result.ResultData.ContactResultPointLists, contactRunningPoints);
            TestForm tForm = new TypicalTestForm(_task.Name, TRInfo);
            tForm.ShowDialog();
            tForm.Dispose();
            tForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }


        /// <summary>
        /// Prepares the form for a thermister task. Values come from the saved JSON profile in New
        /// and Execute mode and from the existing task in Edit and Continue mode. Button handlers
        /// are removed before being added, so a repeated call does not attach a second copy. The
        /// basic-info, control-setting, device and setpoint rows are then created in that order and
        /// positioned by ThermisterRelayout.
        /// </summary>
        private void InitializeThermisterComponent()
        {
            _thermisterProfile = new ThermisterTaskProfile();
            // A missing file keeps the default profile, and a file that deserializes to null also
            // falls back to a new one.
            if (File.Exists(ThermisterTaskProfile.FILEPATH))
            {
                using (StreamReader reader = new StreamReader(ThermisterTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _thermisterProfile = serializer.Deserialize(reader, typeof(ThermisterTaskProfile)) as ThermisterTaskProfile ?? new ThermisterTaskProfile();
                }
            }

            #region Initialize profile data

            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                btnNewExecute.Tapped -= btnNewExecuteThermisterTask_Tapped;
                toolBar.BottomButton.Tapped -= NewThermisterTask_Tapped;
                toolBar.BottomButton.Tapped -= ExecuteThermisterTask_Tapped;
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteThermisterTask_Tapped;
                    toolBar.BottomButton.Tapped += NewThermisterTask_Tapped;
                }
                else
                {
                    toolBar.BottomButton.Tapped += ExecuteThermisterTask_Tapped;
                }
                // The suggested name is derived from the last saved task name.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_thermisterProfile.Name);
                _taskNote = "";
                _stroke = _thermisterProfile.Stroke;
                _repeat = _thermisterProfile.Repeat;
                _dwellTime = _thermisterProfile.DwellTime;
                _readingTimes = _thermisterProfile.ReadingTimes;
                _readingInterval = _thermisterProfile.ReadingInterval;
                _controlRefType = _thermisterProfile.ControllerRefType;
                // SaveThermisterProfile stores these differences through ConvertDiffToCelsius, so
                // ConvertDiffToInsUnit is applied on the way back into the form.
                _stability = ConvertDiffToInsUnit(_thermisterProfile.Stability);
                _stableTime = _thermisterProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_thermisterProfile.ControlOffset);
                _deviceStability = ConvertDiffToInsUnit (_thermisterProfile.DeviceStability);
                _deviceStableTime = _thermisterProfile.DeviceStableTime;
                _isFirstCH1 = _thermisterProfile.IsFirstCH1Group;
                // AddRange appends to whatever the setpoint lists already hold; in this mode the
                // second setpoints are read even when there is no second instrument.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_thermisterProfile.FirstSetpoints, _instrumentDecimal));
                _secondSetpoints.AddRange(TaskHelper.GetCalPoints(_thermisterProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                toolBar.BottomButton.Tapped -= RunThermisterTask_Tapped;
                toolBar.BottomButton.Tapped -= ContinueThermisterTask_Tapped;
                if (_creationMode == CreationMode.Edit)
                {
                    toolBar.BottomButton.Tapped += RunThermisterTask_Tapped;
                }
                else
                {
                    toolBar.BottomButton.Tapped += ContinueThermisterTask_Tapped;
                }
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
                _controlOffset = ConvertDiffToInsUnit( _task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _deviceStability = ConvertDiffToInsUnit( _task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                // Second setpoints are taken from the task only when a second instrument exists.
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);

                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            #endregion

            InitialBasicInfoComponent();

            InitialControlSettingComponent();

            // Header row for the device section; its rows are positioned later by
            // ThermisterRelayout, not here.
            lblDeviceSetting = new ucListItem();

            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;


            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += liDevice_OnDraw;
            liDevice1.Tapped += liDevice_Tapped;

            liDevice1.Parent = pnl;

            liDevice1CH = new ucListOptionsItem();

            liDevice1CH.Size = new Size(530, 55);
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // The two channel selectors start opposite each other: with _isFirstCH1 true the first
            // device shows CH1 (index 0) and the second CH2 (index 1), and the reverse when false.
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += liDevice1CH_OnOptionsSelectedChanged;
            liDevice1CH.Parent = pnl;

            // The second device's rows exist only with a second instrument, and ThermisterRelayout
            // checks the same condition before touching them.
            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem();
                liDevice2.Size = new Size(530, 60);
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += liDevice_OnDraw;
                liDevice2.Tapped += liDevice_Tapped;

                liDevice2.Parent = pnl;

                liDevice2CH = new ucListOptionsItem();
                liDevice2CH.Size = new Size(530, 55);
                liDevice2CH.HeadText = _secondInstrument.Name;
                liDevice2CH.OptionCount = 2;
                liDevice2CH.Border = true;
                liDevice2CH.OptionsTexts = new string[] { "CH1", "CH2" };
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
                liDevice2CH.OnOptionsSelectedChanged += liDevice2CH_OnOptionsSelectedChanged;
                liDevice2CH.Parent = pnl;
            }
            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += liDeviceSetting_OnDraw;
            liDeviceSetting.Tapped += liDeviceSetting_Tapped;
            liDeviceSetting.Parent = pnl;

            InitialSetpointsComponent();

            ThermisterRelayout();

        }

        /// <summary>
        /// Positions every row by hand, top to bottom at x = 5. Placement starts at minus the
        /// current scroll position, so scrolling moves the rows up, and each row's height is added
        /// to the running offset. Layout is suspended while the rows move and resumed at the end.
        /// </summary>
        private void ThermisterRelayout()
        {
            pnl.SuspendLayout();
            int offset = pnl.GetScrollInfo().nPos;
            int ctrOffset = -offset;

            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, ctrOffset);
            ctrOffset += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, ctrOffset);
            ctrOffset += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, ctrOffset);
            ctrOffset += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, ctrOffset);
            ctrOffset += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, ctrOffset);
            ctrOffset += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, ctrOffset);
            ctrOffset += liDevice1.Height;

            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, ctrOffset);
                ctrOffset += liDevice2.Height;
            }

            // The device-setting row is shown only when a stability criterion is chosen, and then
            // sits between the device rows and the channel selectors.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                liDeviceSetting.Visible = true;
                liDeviceSetting.Location = new Point(5, ctrOffset);
                ctrOffset += liDeviceSetting.Height;
            }
            else
                liDeviceSetting.Visible = false;

            liDevice1CH.Visible = true;
            liDevice1CH.Location = new Point(5, ctrOffset);
            ctrOffset += liDevice1CH.Height;

            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new Point(5, ctrOffset);
                ctrOffset += liDevice2CH.Height;
            }

            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, ctrOffset);
            ctrOffset += lblSetpoints.Height;

            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, ctrOffset);
            ctrOffset += liSetpoints.Height;

            // After the last row, ctrOffset is the content bottom relative to the view, so adding
            // offset back gives the full content height. For example, a scroll of 100 and rows
            // totalling 600 end at ctrOffset 500 and a range of 0 to 600, with the panel height as
            // the page.
            pnl.SetScrollInfo(new SCROLLINFO(offset, pnl.Height, 0, ctrOffset + offset));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the current form values into the thermister profile and overwrites the JSON file,
        /// so the next new thermister task starts from them.
        /// </summary>
        private void SaveThermisterProfile()
        {
            _thermisterProfile.Name = _taskName;
            _thermisterProfile.Stroke = _stroke;
            _thermisterProfile.Repeat = _repeat;
            _thermisterProfile.DwellTime = _dwellTime;
            _thermisterProfile.ReadingTimes = _readingTimes;
            _thermisterProfile.ReadingInterval = _readingInterval;
            _thermisterProfile.ControllerRefType = _controlRefType;
            // Differences are converted back to Celsius for storage, mirroring
            // ConvertDiffToInsUnit in InitializeThermisterComponent.
            _thermisterProfile.Stability = ConvertDiffToCelsius(_stability);
            _thermisterProfile.StableTime = _stableTime;
            _thermisterProfile.ControlOffset = ConvertDiffToCelsius( _controlOffset);
            _thermisterProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _thermisterProfile.DeviceStableTime = _deviceStableTime;
            _thermisterProfile.IsFirstCH1Group = _isFirstCH1;
            _thermisterProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // Without a second instrument, the second setpoints saved earlier stay in the profile
            // unchanged.
            if (_secondInstrument != null)
                _thermisterProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(_secondSetpoints);
            // Passing false for append replaces the file's previous contents.
            using (StreamWriter writer = new StreamWriter(ThermisterTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(writer, _thermisterProfile);
            }
        }
        /// <summary>
        /// Packs the form fields into a new testInfo: a process setting with one or both setpoint
        /// lists, and a standard setting with the difference values in Celsius.
        /// </summary>
        private void GetThermisterTaskParam()
        {
            // When the two devices report different units, a message is shown and testInfo is
            // cleared; callers stop when they see null.
            if (_firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_TwoDeviceUnitDiff"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                testInfo = null;
            }
            else
            {
                if (_secondInstrument != null)
                    processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
                else
                    processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);

                // Int fields are cast to ushort and doubles to float; the ushort casts keep the
                // low 16 bits, so a stable time of 70000 would become 4464.
                standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }
        }

    }
}
