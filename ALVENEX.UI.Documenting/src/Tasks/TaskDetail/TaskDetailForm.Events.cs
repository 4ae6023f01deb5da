/*
 * Sets up, saves and runs filled-system thermometer tasks on the task detail form, and also starts
 * a double-contact switch test. InitializeFilledComponent fills the form's setting fields from a
 * JSON profile on disk (new or execute mode) or from the existing task (edit or continue mode). It
 * also wires the bottom toolbar button for that mode and lays out the rows. The tap handlers then
 * follow one sequence: save the profile, build testInfo with GetFilledTaskParam, load controller
 * and electrical channels with LoadFilledCH, build running points with GetFilledRunpointList, and
 * show a modal test form. GetFilledTaskParam must run before GetFilledRunpointList, because the
 * contact values and testInfo it stores are read there.
 */
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Tasks.Profile;
using Newtonsoft.Json;
using System.IO;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.UI.Documenting.Test;
using SelreFen.Application.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Module.Controller;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Starts a double-contact switch test: gathers parameters, loads channels and builds the
        /// run points, and stops without a test if either loading step returns false.
        /// </summary>
        private void ContinueDoubleContactSwitchTask_Tapped(object sender, EventArgs e)
        {
            GetDoubleContactSwitchTaskParam();

            if (!LoadDoubleContactSwitchCH())
                return;

            if (!GetDoubleContactSwitchRunpointList())
                return;

            // Reached only after both loading steps succeed. The running info bundles the
            // connection image, the stability type from stabilityProfile, the task, the point
            // list, the controller and the output channels for the test form.
            var info = new TRunningInfo(ImagesManager.DoubleContactSwitchConnection, stabilityProfile.StableType, _task, pointList, Module.Controller.Controller.Entity, outputCHs);
            var dlg = new DoubleContactSwitchTestForm(_task.Name, info);
            // ShowDialog is modal, so the controller reset below runs only after the test form has
            // closed.
            dlg.ShowDialog();
            dlg.Dispose();
            dlg = null;

            // Returns the controller to measuring and puts its control parameters back after the
            // test. The same two calls close every test run in this file.
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();

            HighTemTip();
        }


        /// <summary>
        /// Loads the saved profile and fills every setting field for the current creation mode,
        /// then builds the form's rows. Any mode other than New, Execute, Edit or Continue leaves
        /// the fields untouched and only rebuilds the components.
        /// </summary>
        private void InitializeFilledComponent()
        {
            // A default profile is created first, so the fields below have values even when no
            // profile file exists yet.
            _filledProfile = new FilledTaskProfile();

            if (File.Exists(FilledTaskProfile.FILEPATH))
            {
                using (StreamReader reader = new StreamReader(FilledTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // If the file deserializes to null, for example because it is empty, the as/??
                    // pair falls back to a fresh default profile.
                    _filledProfile = serializer.Deserialize(reader, typeof(FilledTaskProfile)) as FilledTaskProfile ?? new FilledTaskProfile();
                }
            }


            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                // Handlers are removed before being added, so running this method again does not
                // attach a second copy. Removing a handler that was never attached does nothing in
                // C#.
                btnNewExecute.Tapped -= btnNewExecuteFilledTask_Tapped;
                toolBar.BottomButton.Tapped -= NewFilledTask_Tapped;
                toolBar.BottomButton.Tapped -= ExecuteFilledTask_Tapped;
                if (_creationMode == CreationMode.New)//_creationMode==CreationMode.New
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteFilledTask_Tapped;
                    toolBar.BottomButton.Tapped += NewFilledTask_Tapped;
                }
                else//_creationMode==CreationMode.Execute
                {
                    toolBar.BottomButton.Tapped += ExecuteFilledTask_Tapped;
                }

                // A new task takes the saved profile name with a number added to it, through
                // TaskHelper, so it does not reuse the last task's name.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_filledProfile.Name);
                _taskNote = string.Empty;
                _stroke = _filledProfile.Stroke;
                _repeat = _filledProfile.Repeat;
                _dwellTime = _filledProfile.DwellTime;
                _readingTimes = _filledProfile.ReadingTimes;
                _readingInterval = _filledProfile.ReadingInterval;

                _controlRefType = _filledProfile.ControllerRefType;


                // Tolerance, offset and slew rate are stored in the profile as Celsius differences
                // (SaveFilledProfile writes them with ConvertDiffToCelsius). They are converted
                // back to the instrument's unit here, so the user edits them in that unit.
                _stability = ConvertDiffToInsUnit(_filledProfile.Stability);
                _stableTime = _filledProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_filledProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_filledProfile.ControlSpeed);

                _deviceStability = ConvertDiffToInsUnit(_filledProfile.DeviceStability);
                _deviceStableTime = _filledProfile.DeviceStableTime;
                _isFirstCH1 = _filledProfile.IsFirstContactCH1Group;

                // New and Execute tasks always start with indication on and contacts off, because
                // SaveFilledProfile does not store these two switches.
                _indicationEnable = true;
                _contactEnable = false;

                // The stored setpoint array is turned into calibration points rounded to
                // _instrumentDecimal. AddRange appends to whatever _firstSetpoints already holds.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_filledProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Same remove-then-add pattern as above, so that only one run or continue handler
                // is attached.
                toolBar.BottomButton.Tapped -= RunFilledTask_Tapped;
                toolBar.BottomButton.Tapped -= ContinueFilledTask_Tapped;
                if (_creationMode == CreationMode.Edit)//creationMode == CreationMode.Edit
                {
                    toolBar.BottomButton.Tapped += RunFilledTask_Tapped;
                }
                else//creationMode == CreationMode.Continue
                {
                    toolBar.BottomButton.Tapped += ContinueFilledTask_Tapped;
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
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);

                // The slew rate comes from the first contact test setting when the task has any.
                // Otherwise, for example for an indication-only task, it falls back to the
                // profile's control speed.
                _controlSlewRate = ConvertDiffToInsUnit((_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0) ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _filledProfile.ControlSpeed);

                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;

                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }

            
            // The components are built from the fields set above, so they must run after the mode
            // branch.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();


            // Positions the rows once the components exist; FilledRelayout reads _contactEnable
            // and _indicationEnable to decide which rows show.
            FilledRelayout();
        }

        /// <summary>
        /// Stacks the visible rows top to bottom at x = 5 inside pnl and sets the panel's scroll
        /// range to their total height. Hidden rows take no space.
        /// </summary>
        private void FilledRelayout()
        {
            pnl.SuspendLayout();

            // Layout starts at minus the current scroll position so the view stays where the user
            // left it. Example: with nPos 40 and a 30-pixel header, the header goes to y = -40 and
            // the next row to y = -10.
            int scrollPosition = pnl.GetScrollInfo().nPos;
            int ordinate = -scrollPosition;

            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, ordinate);
            ordinate += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, ordinate);
            ordinate += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, ordinate);
            ordinate += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, ordinate);
            ordinate += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, ordinate);
            ordinate += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, ordinate);
            ordinate += liDevice1.Height;

            // The general device setting row is hidden in favour of the contact and indication
            // rows below.
            liDeviceSetting.Visible = false;

            // _firstInstrument must be a FilledSystemThermometerInstrument. For any other type the
            // as cast gives null and the property access throws. _contactCount set here is also
            // read by GetFilledTaskParam, LoadFilledCH and GetFilledRunpointList.
            _contactCount = (_firstInstrument as FilledSystemThermometerInstrument).ContactCount;

            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new Point(5, ordinate);
                ordinate += liContactEnable.Height;

                // The slew rate and contact channel rows are shown only when contact testing is
                // switched on. A second channel row is added only when the instrument has exactly
                // two contacts.
                if (_contactEnable)
                {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new Point(5, ordinate);
                    ordinate += liControlSlewRate.Height;


                    // The channel row's heading is the contact's set value as text, taken from the
                    // instrument.
                    liDevice1CH.HeadText = (_firstInstrument as FilledSystemThermometerInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new Point(5, ordinate);
                    ordinate += liDevice1CH.Height;

                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as FilledSystemThermometerInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new Point(5, ordinate);
                        ordinate += liDevice2CH.Height;
                    }


                }
                else
                {
                    liControlSlewRate.Visible = false;
                    liDevice1CH.Visible = false;
                    if (_contactCount == 2)
                        liDevice2CH.Visible = false;
                }
            }
            else
            {
                // An instrument without contacts cannot run a contact test, so all contact rows
                // are hidden and indication is forced on. That way the task always has a test to
                // run.
                liControlSlewRate.Visible = false;
                liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                _indicationEnable = true;
            }



            liIndicationEnable.Visible = true;
            liIndicationEnable.Location = new Point(5, ordinate);
            ordinate += liIndicationEnable.Height;

            lblSetpoints.Visible = false;

            // The setpoint list is shown only for indication testing; a contacts-only task hides
            // it.
            if (_indicationEnable)
            {
                liSetpoints.Visible = true;
                liSetpoints.Location = new Point(5, ordinate);
                ordinate += liSetpoints.Height;
            }
            else
                liSetpoints.Visible = false;


            // The range passed equals ordinate + scrollPosition, which is the summed height of all
            // visible rows. Example: rows totalling 600 pixels with nPos 40 end at ordinate 560,
            // giving 600.
            pnl.SetScrollInfo(new SCROLLINFO(scrollPosition, pnl.Height, 0, ordinate + scrollPosition));

            pnl.ResumeLayout();

        }


        /// <summary>
        /// Writes the current form fields back to the profile file so the next new task starts from
        /// them. The file is overwritten, since StreamWriter is opened with append set to false.
        /// </summary>
        private void SaveFilledProfile()
        {
            _filledProfile.Name = _taskName;
            _filledProfile.Stroke = _stroke;
            _filledProfile.Repeat = _repeat;
            _filledProfile.DwellTime = _dwellTime;
            _filledProfile.ReadingTimes = _readingTimes;
            _filledProfile.ReadingInterval = _readingInterval;

            _filledProfile.ControllerRefType = _controlRefType;
            // The difference values go back to Celsius, which mirrors the ConvertDiffToInsUnit
            // calls in InitializeFilledComponent. The profile therefore keeps one unit whatever
            // the instrument uses.
            _filledProfile.Stability = ConvertDiffToCelsius(_stability);
            _filledProfile.StableTime = _stableTime;
            _filledProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);

            _filledProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _filledProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _filledProfile.DeviceStableTime = _deviceStableTime;
            _filledProfile.IsFirstContactCH1Group = _isFirstCH1;

            // Setpoints are stored as a plain array and turned back into points with
            // TaskHelper.GetCalPoints on load.
            _filledProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);


            using (StreamWriter sw = new StreamWriter(FilledTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(sw, _filledProfile);
            }
        }

        /// <summary>
        /// Builds standardSetting, processSetting, contactSetting and testInfo from the form
        /// fields. Along the way it stores the contact values and their limits in Celsius in fields
        /// that GetFilledRunpointList reads later.
        /// </summary>
        private void GetFilledTaskParam()
        {
            // Standard settings are kept in Celsius. The times are cast to ushort, so they are
            // expected to stay within 0 to 65535 seconds.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // This condition holds whenever _contactEnable is true, whatever _indicationEnable is.
            if ((_indicationEnable && _contactEnable) || (!_indicationEnable && _contactEnable))
            {

                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // contactSetting is a reused list, so it is cleared before the contacts for this
                // run are added.
                contactSetting.Clear();

                if (_contactCount == 1)
                {
                    // Each contact value and its lower and upper limit are read from the
                    // instrument and converted to Celsius. Each contact gets one
                    // TContactTestSettings, which shares the form's slew rate.
                    firstContact = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactUpper);


                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactUpper);

                    secondContact = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).SecondContactUpper);


                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }
                
                // With contacts enabled but a contact count other than 1 or 2, contactSetting
                // stays empty and testInfo carries no contact settings.
                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);

                testInfo = new TTestInfo(processSetting, standardSetting);

            }

            // Sets the three enable flags to match the two switches; analog is always off for this
            // task type. When both switches are off, no branch runs and the flags are left as the
            // TTestInfo constructor set them.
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
        /// Sets the controller's reference and resolution, syncs the system unit and prepares the
        /// output and contact channels. It shows a warning and returns false as soon as the
        /// controller or electrical channels refuse a setting. Steps done before the failure are
        /// not undone.
        /// </summary>
        private bool LoadFilledCH()
        {
            TemperatureReference cr = TemperatureReference.Int;

            // _controlRefType 1 selects the external reference and 2 the dual external one. Any
            // other value keeps the internal reference.
            if (_controlRefType == 1)
                cr = TemperatureReference.Ext;
            else if (_controlRefType == 2)
                cr = TemperatureReference.DualExt;


            if (!Module.Controller.Controller.Entity.SetControlTemperatureReference(cr))
            {
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                int decimals;
                
               

                if(cr==TemperatureReference.Int)
                {
                    // The controller shows one decimal more than the instrument, capped at 3.
                    // Example: 1 instrument decimal gives 2, while 2 or 3 give 3. The internal
                    // reference stores this as ControlResolution, and the external ones store it
                    // as ExternalResolution.
                    decimals = (_instrumentDecimal + 1) > 3 ? 3 : (_instrumentDecimal + 1);
                    ControlConfigSettings.ControlResolution = decimals;
                    Module.Controller.Controller.Entity.SetControllerDecimals(decimals);
                }
                else
                {
                    decimals = (_instrumentDecimal + 1) > 3 ? 3 : (_instrumentDecimal + 1);
                    ControlConfigSettings.ExternalResolution = decimals;
                    Module.Controller.Controller.Entity.SetControllerDecimals(decimals, cr);
                }


                // The system temperature unit is switched to the instrument's unit when the
                // controller reports a different one.
                if (Module.Controller.Controller.Entity.Unit.Id != _instrumentUnit.Id)
                {
                    SystemSettings.SystemTemperatureUnit = _instrumentUnit;
                }
                


                // The instrument reading is always entered by hand. The single output channel is
                // therefore a manual input channel built from the instrument's range, digits and
                // decimals.
                outputCHs = new BaseChannel[] 
            {
                    new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits,_firstInstrument.InputInfo.Decimals)
            };


                if (_contactEnable)
                {
  

                    // Without physical contacts, contact readings are also entered by hand, and
                    // both electrical channels are switched off.
                    if (_contactCount == 0)
                    {
                        this.contactCHs = new BaseChannel[]
                        {
                        new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits,_firstInstrument.InputInfo.Decimals)
                        };
                        Electricity.Entity.SetChannelsEnable(false, false);
                    }
                    else if (_contactCount == 1)
                    {
                        // A single contact is wired to channel A or B depending on _isFirstCH1, as
                        // a two-wire switch. The second slot of LoadChannels is passed as null.
                        this.contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };

                        SwitchParams pA = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(this.contactCHs[0] as ElectricalChannel, pA, null, null, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else if (_contactCount == 2)
                    {

                        // Two contacts always use channel A for the first and channel B for the
                        // second. The contactCHs order must match the running point index used in
                        // GetFilledRunpointList.
                        this.contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };

                        SwitchParams pA = new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                        SwitchParams pB = new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);

                        if (!Electricity.Entity.LoadChannels(this.contactCHs[0] as ElectricalChannel, pA, this.contactCHs[1] as ElectricalChannel, pB, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    // With contact testing off, a manual placeholder channel is set and the
                    // electrical channels are disabled, so no switch input is read.
                    this.contactCHs = new BaseChannel[]
                        {
                        new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits,_firstInstrument.InputInfo.Decimals)
                        };

                    Electricity.Entity.SetChannelsEnable(false, false);
                    
                }

                

                return true;
            }
        }

        /// <summary>
        /// Turns the contact values from GetFilledTaskParam into running points and builds
        /// pointList and the wiring image for the enabled test mode. It must run after both
        /// GetFilledTaskParam and LoadFilledCH.
        /// </summary>
        private void GetFilledRunpointList()
        {
            List<TContactRunningPoint> list = new List<TContactRunningPoint>();


            if (_contactCount == 1)
            {
                // Each contact becomes a point with a fresh Guid, its value rounded to
                // _instrumentDecimal, its limits and the form's slew rate. These temporary points
                // only supply values for the loop below.
                list.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            }
            else if (_contactCount == 2)
            {
                list.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                list.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }

            this.contactRunningPoints.Clear();

            if (_contactEnable)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // The first contact gets an upward approach and any later one a downward
                    // approach. Index i ties each point to contactCHs[i], so contactCHs must hold
                    // at least as many channels as there are contacts. The error info comes from
                    // the task's first instrument, so the task needs at least one.
                    this.contactRunningPoints.Add(new TContactRunningPoint
                    (
                        Guid.NewGuid(),
                        list[i].SetValue,
                        i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN,
                        0,
                        false,
                        SwitchType.Absolute,
                        list[i].LowLimit,
                        list[i].HighLimit,
                        list[i].SlewRate,
                        ProcessMode.UpDown,
                        i,
                        this.contactCHs[i],
                        _task.Instruments[0].ErrorInfo
                    ));
                }

                // Points are sorted by set value, but each keeps the direction and index the loop
                // gave it. Example: first contact 120 (UP, index 0) and second 90 (DOWN, index 1)
                // become the order 90 DOWN, then 120 UP.
                this.contactRunningPoints = this.contactRunningPoints.OrderBy(m => m.SetValue).ToList();
            }


            if (_indicationEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;

                // Indication-only runs have no wiring image, and their point list is built from
                // the setpoints alone. The controller's unlimited setpoint bounds are passed as
                // limits.
                gragh = null;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval,
                Module.Controller.Controller.Entity.SetpointLowerNoLimit,
                Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;

                // The contact wiring image depends on whether the first contact uses channel 1.
                gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                pointList = new TRunningPointList(contactRunningPoints, (ushort)_repeat, _stroke, SwitchType.Absolute, _task.Instruments[0].ErrorInfo, Module.Controller.Controller.Entity.SetpointLowerNoLimit, Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;


                gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                // The combined mode gives the point list both the indication setpoints and the
                // contact points.
                pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, SwitchType.Absolute, _task.Instruments[0].ErrorInfo,
                Module.Controller.Controller.Entity.SetpointLowerNoLimit,
                Module.Controller.Controller.Entity.SetpointUpperNoLimit);

            }
        }




        /// <summary>
        /// Saves the profile, stores a new task built from the form and closes the form with OK,
        /// without running a test. It reuses the instruments of the current _task, so _task must
        /// already be set when the form opens.
        /// </summary>
        private void NewFilledTask_Tapped(object sender, EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();

            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Saves a new task and runs it at once. Channels and run points are prepared in the order
        /// the later steps need.
        /// </summary>
        private void btnNewExecuteFilledTask_Tapped(object sender, EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();

            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is stored only after the channels load, so a failed load that is tried
            // again does not store it twice.
            if (!LoadFilledCH())
                return;
            TableTasks.Add(_task);

            // The run points are built only once the channels are loaded, because each contact
            // point takes its channel from contactCHs.
            GetFilledRunpointList();


            // Filled-system runs use the calibrator-only stability criterion and pass the contact
            // points to the typical test form.
            var info = new TRunningInfo(gragh, StabilityCriteria.CalibratorOnly, _task, pointList, Module.Controller.Controller.Entity, outputCHs, contactRunningPoints);
            var dlg = new TypicalTestForm(_task.Name, info);
            dlg.ShowDialog();
            dlg.Dispose();
            dlg = null;

            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();

            // The form closes with OK after the test, so the caller sees the task as created.
            DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Saves edits to an existing task and runs it. The name and notes are changed in memory
        /// first, but the updated test info is written to the table only after the channels load.
        /// </summary>
        private void RunFilledTask_Tapped(object sender, EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();

            _task.Name = _taskName;
            _task.Notes = _taskNote;


            if (!LoadFilledCH())
                return;

            GetFilledRunpointList();

            _task.TestInfo = testInfo;
            // The stored task is updated only on a successful load. A failed load returns with the
            // table unchanged, though the in-memory name and notes are already changed.
            TableTasks.Update(_task);

            var info = new TRunningInfo(gragh, StabilityCriteria.CalibratorOnly, _task, pointList, Module.Controller.Controller.Entity, outputCHs, contactRunningPoints);
            var dlg = new TypicalTestForm(_task.Name, info);
            dlg.ShowDialog();
            dlg.Dispose();
            dlg = null;

            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();

            // Unlike the new-task handlers, this one leaves the form open after the test instead
            // of setting DialogResult.
            HighTemTip();
        }
    }
}
