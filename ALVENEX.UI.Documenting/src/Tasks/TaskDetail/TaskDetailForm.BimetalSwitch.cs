/*
 * Implements the bimetal thermometer and switch task variants of the task detail form. For bimetal
 * tasks, every button handler follows the same chain. GetBimetalTaskParam turns the edited fields
 * into shared standard, process and contact settings. LoadBimetalCH then configures the controller
 * and the electrical channels, and GetBimetalRunpointList builds the running points for a modal
 * TypicalTestForm. The runpoint step reads the contact fields and contact channels that the two
 * earlier steps leave behind, so the three must run in that order. The switch part loads its
 * defaults from its own profile file or from the task being edited, builds its list items and
 * stacks them in the scrolling panel.
 */
using ALVENEX.UI.Documenting.Tasks.Profile;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System;
using System.Linq;
using SelreFen.Formulae;
using SelreFen.Application.Core;
using System.IO;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using System.Drawing;
using ALVENEX.Core.Module;
using SelreFen.OS;
using Newtonsoft.Json;
using ALVENEX.Core.Settings;
using System.Threading.Tasks;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.UI.Documenting.Test;
using System.Collections.Generic;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Documenting.Tools;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    //Bimetal
    public partial class TaskDetailForm : ALVENEX.Windows.Forms.ucForm
    {
        #region Write Profile
        /// <summary>
        /// Copies the current form values into the bimetal profile and writes the profile to its
        /// file as JSON. Tolerances, offset and slew rate go through ConvertDiffToCelsius, so the
        /// file holds them in Celsius whatever unit the instrument uses.
        /// </summary>
        private void SaveBimetalProfile()
        {
            _bimetalProfile.Name = _taskName;
            _bimetalProfile.Stroke = _stroke;
            _bimetalProfile.Repeat = _repeat;
            _bimetalProfile.DwellTime = _dwellTime;
            _bimetalProfile.ReadingTimes = _readingTimes;
            _bimetalProfile.ReadingInterval = _readingInterval;
            _bimetalProfile.ControllerRefType = _controlRefType;
            _bimetalProfile.Stability = ConvertDiffToCelsius(_stability);
            _bimetalProfile.StableTime = _stableTime;
            _bimetalProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _bimetalProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _bimetalProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _bimetalProfile.DeviceStableTime = _deviceStableTime;
            _bimetalProfile.IsFirstContactCH1Group = _isFirstCH1;
            // The setpoints are stored as the array that TaskHelper.GetSetpointsArray produces
            // from the form's setpoint collection.
            _bimetalProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // The false argument opens the file for overwriting, so each save replaces the
            // previous profile instead of appending to it.
            using (StreamWriter s = new StreamWriter(BimetallicTaskProfile.FILEPATH, false))
            {
                JsonSerializer js = new JsonSerializer();
                js.Serialize(s, _bimetalProfile);
            }
        }
        #endregion

        #region Add Task To DB
        /// <summary>
        /// Builds testInfo together with standardSetting, processSetting and contactSetting from
        /// the form fields. It also records the contact temperatures, converted to Celsius, in the
        /// firstContact and secondContact fields that GetBimetalRunpointList reads later. Run it
        /// before that method, because those fields otherwise keep whatever value an earlier call
        /// left.
        /// </summary>
        private void GetBimetalTaskParam()
        {

            // The integer times are narrowed with unchecked ushort casts, so a value above 65535
            // wraps; for example, 70000 becomes 4464.
            standardSetting = new TStandardSettings(
              _controlRefType,
              (float)ConvertDiffToCelsius(_stability),
              (ushort)_stableTime,
              (float)ConvertDiffToCelsius(_controlOffset),
              100,
              _isFirstCH1,
              (float)ConvertDiffToCelsius(_deviceStability),
              (ushort)_deviceStableTime
              );

            // The two alternatives together reduce to _contactEnable alone: any task with contact
            // testing enabled takes this branch, and indication-only or fully disabled tasks take
            // the else branch.
            if ((_indicationEnable && _contactEnable) || (!_indicationEnable && _contactEnable))
            {
                processSetting = new TProcessTestSettings(
                   _stroke,
                   (ushort)_repeat,
                   (ushort)_dwellTime,
                   (ushort)_readingTimes,
                   (ushort)_readingInterval,
                   _firstSetpoints
                   );
                // Cleared first because contactSetting is a shared list; without it, each call
                // would append another set of contact settings to the earlier ones.
                contactSetting.Clear();

                // A contact count other than 1 or 2, such as 0, adds no contact settings, so
                // testInfo is built with an empty contact list.
                if (_contactCount == 1)
                {
                    // The as cast yields null for an instrument of any other type, which would
                    // throw here, so contact testing needs the first instrument to be a bimetallic
                    // thermometer. Contact points go through ConverToCelsius, while the slew rate
                    // below goes through ConvertDiffToCelsius.
                    firstContact = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactUpper);
                    contactSetting.Add(
                        new TContactTestSettings(
                            (float)ConvertDiffToCelsius(_controlSlewRate),
                            (float)firstContactLower,
                            (float)firstContactUpper
                    ));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactUpper);
                    // Both contacts share the same slew rate and differ only in their limits; the
                    // list order is first contact, then second contact.
                    secondContact = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).SecondContactUpper);
                    contactSetting.Add(
                        new TContactTestSettings(
                            (float)ConvertDiffToCelsius(_controlSlewRate),
                            (float)firstContactLower,
                            (float)firstContactUpper
                    ));
                    contactSetting.Add(
                        new TContactTestSettings(
                            (float)ConvertDiffToCelsius(_controlSlewRate),
                            (float)secondContactLower,
                            (float)secondContactUpper
                    ));
                }

                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                // Without contacts the same process settings are built, and TTestInfo is created
                // without a contact list.
                processSetting = new TProcessTestSettings(
                                                 _stroke,
                                                 (ushort)_repeat,
                                                 (ushort)_dwellTime,
                                                 (ushort)_readingTimes,
                                                 (ushort)_readingInterval,
                                                 _firstSetpoints
                                                 );

                testInfo = new TTestInfo(processSetting, standardSetting);
            }

            // Flags are set only for the three enabled combinations; with both disabled, testInfo
            // keeps whatever flags its constructor gives it. Analog testing is switched off in
            // every case handled here.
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
        #endregion

        #region Load Channels
        /// <summary>
        /// Prepares the hardware for a run. It returns false after showing a warning when the
        /// controller reference or the electrical channels cannot be set, and every caller then
        /// returns before the test starts. On success it has set the controller reference and
        /// decimals, possibly the system unit, and filled outputCHs and contactCHs, which
        /// GetBimetalRunpointList indexes per contact.
        /// </summary>
        private bool LoadBimetalCH()
        {

            // Reference type 2 selects the external reference; 1 and any other value keep the
            // internal one.
            TemperatureReference temReference = TemperatureReference.Int;
            if (_controlRefType == 1)
            {
                temReference = TemperatureReference.Int;
            }
            else if (_controlRefType == 2)
            {
                temReference = TemperatureReference.Ext;
            }

            if (!Controller.Entity.SetControlTemperatureReference(temReference))
            {
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            int decimals;
            if (temReference == TemperatureReference.Int)
            {
                // The controller uses one decimal more than the instrument, capped at 3: an
                // instrument with 1 decimal gives 2, and one with 2 or more gives 3. The value is
                // stored in the resolution setting that matches the reference, here the internal
                // one.
                decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals);
            }
            else
            {
                // Same rule for the external reference, which is also passed to the controller
                // with the decimals.
                decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals, temReference);
            }

            // When the controller's unit differs from the instrument's unit, the system
            // temperature unit is switched to the instrument's unit.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
            {
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;
            }

            // The output channel list holds one manual input channel built from the first
            // instrument's unit, range, digits and decimals.
            outputCHs = new BaseChannel[1] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                                        _firstInstrument.InputInfo.Lrv,
                                        _firstInstrument.InputInfo.Urv,
                                        _firstInstrument.InputInfo.Digits,
                                        _firstInstrument.InputInfo.Decimals) };

            if (_contactEnable)
            {
                // Contacts enabled with a count of 0 fall back to a manual input channel, and the
                // electrical channels are disabled, the same as when contacts are off.
                if (_contactCount == 0)
                {
                    contactCHs = new BaseChannel[1] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                                           _firstInstrument.InputInfo.Lrv,
                                           _firstInstrument.InputInfo.Urv,
                                           _firstInstrument.InputInfo.Digits,
                                           _firstInstrument.InputInfo.Decimals) };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
                else if (_contactCount == 1)
                {
                    // With one contact, _isFirstCH1 true uses the CHA switch channel and false
                    // uses the CHB one; the second channel slot passed to LoadChannels is null.
                    contactCHs = new BaseChannel[1] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                    SwitchParams paras = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                    if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, paras, null, null, true))
                    {
                        IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else if (_contactCount == 2)
                {
                    // With two contacts both groups are loaded together, CHA for the first and CHB
                    // for the second, so contactCHs[0] and contactCHs[1] line up with the first
                    // and second entries of the runpoint list.
                    contactCHs = new BaseChannel[2] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                    SwitchParams paras1 = new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                    SwitchParams paras2 = new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                    if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, paras1, contactCHs[1] as ElectricalChannel, paras2, true))
                    {
                        IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            else
            {
                contactCHs = new BaseChannel[1] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                                               _firstInstrument.InputInfo.Lrv,
                                               _firstInstrument.InputInfo.Urv,
                                               _firstInstrument.InputInfo.Digits,
                                               _firstInstrument.InputInfo.Decimals) };
                Electricity.Entity.SetChannelsEnable(false, false);
            }
            return true;
        }
        #endregion

        #region Get Runpoint
        /// <summary>
        /// Builds contactRunningPoints and pointList for the test from the contact fields set by
        /// GetBimetalTaskParam and the channels set by LoadBimetalCH, and picks the wiring image
        /// gragh. It also sets the testInfo flags the same way GetBimetalTaskParam does.
        /// </summary>
        private void GetBimetalRunpointList()
        {

            // runlist only collects each contact's set value, limits and slew rate; the slew rate
            // here stays in the instrument unit, unlike the Celsius value in the contact settings.
            List<TContactRunningPoint> runlist = new List<TContactRunningPoint>();
            if (_contactCount == 1)
                runlist.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == 2)
            {
                runlist.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                runlist.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }


            // Cleared on every call so that repeated runs don't stack points; when contacts are
            // disabled the list stays empty.
            contactRunningPoints.Clear();
            if (_contactEnable)
            {
                for (int i = 0; i < runlist.Count; i++)
                {
                    // Each point takes the channel at the same index, so the contact count must
                    // not exceed the length of contactCHs. The first contact is tested rising and
                    // the second falling.
                    contactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), runlist[i].SetValue, i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN, 0, false, SwitchType.Absolute, runlist[i].LowLimit, runlist[i].HighLimit, runlist[i].SlewRate, ProcessMode.UpDown, i, contactCHs[i], _task.Instruments[0].ErrorInfo));
                }
                // Sorting happens after the directions are assigned, so a point keeps its
                // direction and index when it moves. For example, a first contact of 80 and a
                // second of 60 give 80 UP with index 0 and 60 DOWN with index 1; after sorting,
                // the list is 60 DOWN then 80 UP.
                contactRunningPoints = contactRunningPoints.OrderBy(p => p.SetValue).ToList();
            }

            // If neither indication nor contacts are enabled, no branch runs, and pointList and
            // gragh keep the values from any earlier call.
            if (_indicationEnable && !_contactEnable)
            {
                // Indication-only runs show no image, and their point list is built only from the
                // setpoints and the process timing.
                gragh = null;
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                pointList = new TRunningPointList(
                    _firstSetpoints,
                    _stroke,
                    (ushort)_repeat,
                    (ushort)_dwellTime,
                    (ushort)_readingTimes,
                    (ushort)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit,
                    Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                // The image follows the channel group that the first contact uses.
                gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                pointList = new TRunningPointList(
                        contactRunningPoints,
                        (ushort)_repeat,
                        _stroke,
                        SwitchType.Absolute,
                        _task.Instruments[0].ErrorInfo,
                        Controller.Entity.SetpointLowerNoLimit,
                        Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                // Combined runs pass both the setpoints and the sorted contact points to a single
                // point list.
                pointList = new TRunningPointList(
                            _firstSetpoints,
                            contactRunningPoints,
                            _stroke,
                            (ushort)_repeat,
                            (ushort)_dwellTime,
                            (ushort)_readingTimes,
                            (ushort)_readingInterval,
                            SwitchType.Absolute,
                            _task.Instruments[0].ErrorInfo,
                            Controller.Entity.SetpointLowerNoLimit,
                            Controller.Entity.SetpointUpperNoLimit);
            }

        }
        #endregion


        #region General
        /// <summary>
        /// Creates and stores a new task without running it, then closes the form with OK. The new
        /// TTask reuses the instrument list of the task the form was opened with.
        /// </summary>
        private void NewBimetalTask_Tapped(object sender, EventArgs e)
        {
            SaveBimetalProfile();
            GetBimetalTaskParam();
            _task = new TTask(_taskName,
                    _taskNote,
                    testInfo,
                    _task.Instruments);
            TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Creates the task and runs it at once. The profile is saved before any hardware check, so
        /// a failed LoadBimetalCH still leaves the profile file updated.
        /// </summary>
        private void btnNewExecuteBimetalTask_Tapped(object sender, EventArgs e)
        {
            SaveBimetalProfile();
            GetBimetalTaskParam();
            _task = new TTask(_taskName,
                    _taskNote,
                    testInfo,
                    _task.Instruments);

            // If loading fails the form stays open and the task is not added yet, so pressing
            // again adds it once.
            if (!LoadBimetalCH())
                return;
            // The task is stored before the test dialog opens, so it stays in the table whatever
            // happens in the test.
            TableTasks.Add(_task);
            GetBimetalRunpointList();
            // The running info gathers the image, the point lists, the controller and the channels
            // prepared by the earlier steps, with stability judged by the calibrator only.
            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.CalibratorOnly, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, info);
            test.ShowDialog();
            test.Dispose();
            // After the modal test closes, the controller is switched back to measuring and its
            // control parameters are restored.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Runs an existing task from edit mode. The stored task is updated in place rather than
        /// added as a new one, and the form stays open afterwards because DialogResult is not set.
        /// Name and notes change on the in-memory task before the channel check, but the table is
        /// updated only once the channels load.
        /// </summary>
        private void RunBimetalTask_Tapped(object sender, EventArgs e)
        {
            SaveBimetalProfile();
            GetBimetalTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;

            if (!LoadBimetalCH())
                return;
            GetBimetalRunpointList();
            // testInfo is assigned after GetBimetalRunpointList, which sets its enable flags.
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.CalibratorOnly, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, info);
            test.ShowDialog();
            test.Dispose();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
        /// <summary>
        /// Same sequence as the new-and-execute button, used when the form is opened in execute
        /// mode; the task is added only after the channels load, so a failed load adds nothing.
        /// </summary>
        private void ExecuteBimetalTask_Tapped(object sender, EventArgs e)
        {
            SaveBimetalProfile();
            GetBimetalTaskParam();
            _task = new TTask(_taskName,
                    _taskNote,
                    testInfo,
                    _task.Instruments);

            if (!LoadBimetalCH())
                return;
            TableTasks.Add(_task);
            GetBimetalRunpointList();
            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.CalibratorOnly, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, info);
            test.ShowDialog();
            test.Dispose();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Resumes a task that already has results. The profile is not saved and the task is not
        /// changed. The earlier process and contact result point lists from _result are passed to
        /// the running info, so the test starts with them.
        /// </summary>
        private void ContinueBimetalTask_Tapped(object sender, EventArgs e)
        {
            GetBimetalTaskParam();
            if (!LoadBimetalCH())
                return;
            GetBimetalRunpointList();
            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.CalibratorOnly, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _result.ResultData.ContactResultPointLists, contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, info);
            test.ShowDialog();
            test.Dispose();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
        #endregion
    }
    //Switch
    public partial class TaskDetailForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Sets up the switch task view. It loads defaults from the switch profile file and fills
        /// the shared fields from that profile in new and execute modes, or from the task in edit
        /// and continue modes. It then wires the bottom button to the matching handler and creates
        /// the device list items before laying them out.
        /// </summary>
        private void InitializeSwitchComponent()
        {

            _switchProfile = new SwitchTaskProfile();
            // A missing file leaves the defaults of a new profile.
            if (File.Exists(SwitchTaskProfile.FILEPATH))
            {
                using (StreamReader s = new StreamReader(SwitchTaskProfile.FILEPATH))
                {
                    JsonSerializer js = new JsonSerializer();
                    // The file only supplies the defaults, and a file that cannot be read as a
                    // profile leaves the defaults of a new one.
                    _switchProfile = js.Deserialize(s, typeof(SwitchTaskProfile)) as SwitchTaskProfile ?? new SwitchTaskProfile();
                }
            }

            //Task is new
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                //Create
                btnNewExecute.Tapped -= btnNewExecuteSwitchTask_Tapped;
                // Handlers are removed before one is added, so calling this setup again does not
                // attach a second copy that would run the action twice.
                toolBar.BottomButton.Tapped -= this.NewSwitchTask_Tapped;
                toolBar.BottomButton.Tapped -= this.ExecuteSwitchTask_Tapped;
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteSwitchTask_Tapped;
                    toolBar.BottomButton.Tapped += this.NewSwitchTask_Tapped;
                }
                else
                    toolBar.BottomButton.Tapped += this.ExecuteSwitchTask_Tapped;

                // The new name is derived from the last saved task name by
                // TaskHelper.GenerateNameIncreasedByNumber, and the notes always start empty.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_switchProfile.Name);
                _taskNote = "";
                _repeat = _switchProfile.Repeat;
                _controlRefType = _switchProfile.ControllerRefType;
                // Profile values are held in Celsius and converted to the instrument unit for
                // editing; SaveSwitchProfile converts them back.
                _stability = ConvertDiffToInsUnit(_switchProfile.Stability);
                _stableTime = _switchProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_switchProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_switchProfile.ControlSpeed);
                _isFirstCH1 = _switchProfile.IsFirstCH1Group;
            }
            //Continue
            if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                toolBar.BottomButton.Tapped -= this.RunSwitchTask_Tapped;
                toolBar.BottomButton.Tapped -= this.ContinueSwitchTask_Tapped;
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += this.RunSwitchTask_Tapped;
                else toolBar.BottomButton.Tapped += this.ContinueSwitchTask_Tapped;
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                // The slew rate comes from the first contact setting, so a task opened here must
                // have at least one entry in ContactTestSettingList.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList[0].SlewRate);
            }

            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            lblDeviceSetting = new ucListItem()
            {
                Size = new Size(530, 55),
                HeadText = StringsManager.GetString("ATC_Task_DeviceSetting")
            };
            lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            // Each new item is parented to pnl so that it shows and scrolls with the panel; its
            // position is set later by SwitchRelayout.
            lblDeviceSetting.Parent = pnl;

            liDevice1 = new ucListItem()
            {
                Size = new Size(530, 60),
                BindingObject = _firstInstrument
            };
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(this.liDevice_OnDraw);
            liDevice1.Tapped += liDevice_Tapped;
            liDevice1.Parent = pnl;

            liDevice1CH = new ucListOptionsItem
            {
                Size = new Size(530, 55),
                OptionCount = 2,
                Border = true,
                OptionsTexts = new string[2] { "CH1", "CH2" },
                SelectedIndex = _isFirstCH1 ? 0 : 1
            };
            liDevice1CH.OnOptionsSelectedChanged += liDevice1CH_OnOptionsSelectedChanged;
            liDevice1CH.Parent = pnl;

            liControlSlewRate = new ucListItem
            {
                Size = new Size(530, 55),
                HeadText = StringsManager.GetString("ATC_Controller_TRate"),
                TailText = string.Format("{0}{1}/min", _controlSlewRate, _firstInstrument.InputInfo.Unit)
            };
            liControlSlewRate.Tapped += liControlSlewRate_Tapped;
            liControlSlewRate.Parent = pnl;
            // Layout runs last because SwitchRelayout positions every item created above,
            // including the basic info and control setting items from the two Initial methods.
            SwitchRelayout();
        }

        /// <summary>
        /// Stacks the switch form's items from top to bottom in a fixed order at x = 5, each
        /// directly under the previous one, then sets the panel's scroll range from the total
        /// height.
        /// </summary>
        private void SwitchRelayout()
        {
            // Layout is suspended so that moving each child does not trigger its own layout pass;
            // ResumeLayout at the end applies all the moves together.
            pnl.SuspendLayout();

            int scrollpos = pnl.GetScrollInfo().nPos;
            // Starting at minus the scroll position shifts all items up by the scrolled amount.
            // For example, when scrolled by 100 the first label sits at y = -100, and with 400
            // pixels of items, height ends at 300.
            int height = -scrollpos;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, height);
            height += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, height);
            height += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, height);
            height += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, height);
            height += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, height);
            height += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, height);
            height += liDevice1.Height;

            liControlSlewRate.Visible = true;
            liControlSlewRate.Location = new Point(5, height);
            height += liControlSlewRate.Height;

            liDevice1CH.Visible = true;
            // The channel selector's heading is refreshed from the instrument name on each layout,
            // so a changed instrument shows its new name.
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.Location = new Point(5, height);
            height += liDevice1CH.Height;

            // height + scrollpos is the full content height regardless of scrolling, 400 in the
            // example above, and it is passed with the current position and the panel height.
            pnl.SetScrollInfo(new SCROLLINFO(scrollpos, pnl.Height, 0, height + scrollpos));

            pnl.ResumeLayout();
        }

        /// <summary>
        /// Writes the current switch settings to the switch profile file, replacing its contents,
        /// so the next new switch task starts from them.
        /// </summary>
        private void SaveSwitchProfile()
        {
            _switchProfile.Name = _taskName;
            _switchProfile.Repeat = _repeat;
            _switchProfile.ControllerRefType = _controlRefType;
            _switchProfile.Stability = ConvertDiffToCelsius(_stability);
            _switchProfile.StableTime = _stableTime;
            _switchProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            // Like the stability and offset, the slew rate is saved in Celsius, and loading
            // converts it back to the instrument unit.
            _switchProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _switchProfile.IsFirstCH1Group = _isFirstCH1;

            using (StreamWriter s = new StreamWriter(SwitchTaskProfile.FILEPATH, false))
            {
                JsonSerializer js = new JsonSerializer();
                js.Serialize(s, _switchProfile);
            }
        }
    }
}
