/*
 * Sets up, lays out and converts to test settings the digital-gauge form of the task detail
 * screen. InitializeDigitalComponent fills the form's shared fields from a JSON profile (New and
 * Execute modes) or from an existing task (Edit and Continue modes). It then wires the
 * bottom-button handler for the mode, creates the extra list rows and calls DigitalRelayout.
 * DigitalRelayout picks the visible rows from the first instrument's contact count, its output
 * capability and the analog and contact switches. SaveDigitalProfile writes the fields back to the
 * JSON file, GetDigitalTaskParam packs them into test info objects, and LoadDigitalCH configures
 * the controller and electrical channels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ALVENEX.Core.Module;
using ALVENEX.Documenting.Instruments;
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
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Must run before DigitalRelayout, because it creates liOutputEnable and liVoltageType,
        /// which the layout positions. The profile is read first because both mode branches use it:
        /// Edit and Continue still take the voltage type and the fallback slew rate from it.
        /// </summary>
        private void InitializeDigitalComponent()
        {
            // When no profile file exists, the defaults of a new DigitalTaskProfile are used
            // instead.
            if (File.Exists(DigitalTaskProfile.FILEPATH))
            {
                using (var file = new StreamReader(DigitalTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // Deserialize returns null for an empty file, and the cast also yields null on
                    // a type mismatch, so a new default profile is used in that case.
                    _digitalProfile = (serializer.Deserialize(file, typeof(DigitalTaskProfile)) as DigitalTaskProfile) ?? new DigitalTaskProfile();
                }
            }
            else
            {
                _digitalProfile = new DigitalTaskProfile();
            }

            // Each handler is removed before it is added, so calling this method again does not
            // subscribe the same handler twice. Removing with a new delegate works because
            // delegates compare equal by target and method.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                btnNewExecute.Tapped -= new EventHandler(btnNewExecuteDigitalTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(NewDigitalTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ExecuteDigitalTask_Tapped);
                // New mode shows the start button and routes the bottom button to
                // NewDigitalTask_Tapped. Execute mode only routes the bottom button to
                // ExecuteDigitalTask_Tapped and leaves btnNewExecute as it is.
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteDigitalTask_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(NewDigitalTask_Tapped);
                }
                else
                {
                    toolBar.BottomButton.Tapped += new EventHandler(ExecuteDigitalTask_Tapped);
                }

                // The stored profile name is passed to TaskHelper.GenerateNameIncreasedByNumber to
                // produce the new task's name, and the note starts empty.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_digitalProfile.Name);
                _taskNote = "";
                _stroke = _digitalProfile.Stroke;
                _repeat = _digitalProfile.Repeat;
                _dwellTime = _digitalProfile.DwellTime;
                _readingTimes = _digitalProfile.ReadingTimes;
                _readingInterval = _digitalProfile.ReadingInterval;
                _controlRefType = _digitalProfile.ControllerRefType;
                // The profile stores temperature differences in Celsius, since SaveDigitalProfile
                // writes them with ConvertDiffToCelsius. They are converted to the instrument's
                // unit here for display and editing, so the two conversions must stay inverse to
                // each other.
                _stability = ConvertDiffToInsUnit(_digitalProfile.Stability);
                _stableTime = _digitalProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_digitalProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_digitalProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_digitalProfile.DeviceStability);
                _deviceStableTime = _digitalProfile.DeviceStableTime;
                _isFirstCH1 = _digitalProfile.IsFirstCH1Group;
                // For a new task, analog output and contact testing start switched off; these
                // flags are not read from the profile.
                _analogOutEnable = false;
                _contactEnable = false;
                _voltageType = _digitalProfile.VoltageType;
                // Profile setpoints become calibration points using the instrument's decimal
                // count; AddRange appends to whatever the list already holds.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_digitalProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit routes the bottom button to RunDigitalTask_Tapped and Continue routes it to
                // ContinueDigitalTask_Tapped. Both handlers are removed first, as in the branch
                // above.
                toolBar.BottomButton.Tapped -= new EventHandler(RunDigitalTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ContinueDigitalTask_Tapped);
                if (_creationMode == CreationMode.Edit)
                {
                    toolBar.BottomButton.Tapped += new EventHandler(RunDigitalTask_Tapped);
                }
                else
                {
                    toolBar.BottomButton.Tapped += new EventHandler(ContinueDigitalTask_Tapped);
                }

                // Values come from the existing task's process and standard settings, and the
                // difference values go through the same Celsius-to-instrument-unit conversion.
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
                // The slew rate comes from the first contact test setting when the task has one; a
                // null or empty list falls back to the profile's ControlSpeed.
                _controlSlewRate = ConvertDiffToInsUnit((_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0) ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _digitalProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // In this mode the voltage type is still taken from the profile, not from the
                // task.
                _voltageType = _digitalProfile.VoltageType;
                _analogOutEnable = _task.TestInfo.AnalogEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }

            // These builders create the basic-info, control-setting and contact/device rows that
            // DigitalRelayout positions later.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();

            // The analog output switch row is drawn by liOutputEnable_OnDrawItem and toggled
            // through liOutputEnable_Tapped. Both new rows are parented to pnl, where
            // DigitalRelayout places them.
            liOutputEnable = new ucListItem();
            liOutputEnable.Size = new System.Drawing.Size(530, 40);
            liOutputEnable.OnDrawItem += new ucListItem.OnDrawItemHandler(liOutputEnable_OnDrawItem);
            liOutputEnable.HeadText = StringsManager.GetString("ATC_Task_AnalogOutputTest");
            liOutputEnable.Tapped += new EventHandler(liOutputEnable_Tapped);
            liOutputEnable.BackColor = ThemesManager.Theme.ListDarkBackClr;
            liOutputEnable.Parent = pnl;

            liVoltageType = new ucListOptionsItem();
            liVoltageType.Size = new System.Drawing.Size(530, 55);
            liVoltageType.HeadText = StringsManager.GetString("ATC_Task_VoltageType");
            liVoltageType.OptionCount = 2;
            liVoltageType.Border = true;
            liVoltageType.OptionsTexts = new string[] { "12V", "30V" };
            // Index 0 is shown for Voltage12 and index 1 for any other voltage type, matching the
            // two option texts.
            liVoltageType.SelectedIndex = _voltageType == VoltageType.Voltage12 ? 0 : 1;
            liVoltageType.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liVoltageType_OnOptionsSelectedChanged);
            liVoltageType.Parent = pnl;

            InitialSetpointsComponent();

            // The layout runs last, once every row it positions exists.
            DigitalRelayout();
        }

        /// <summary>
        /// Stacks the visible rows from top to bottom inside pnl, adding each row's height to curY,
        /// and hides rows that do not apply. Layout is suspended during the moves so pnl does not
        /// rerun its layout logic for each one.
        /// </summary>
        private void DigitalRelayout()
        {
            pnl.SuspendLayout();

            // Rows are placed relative to the current scroll position. With a position of 100, the
            // first label goes to y = -100, and after stacking, curY + top is the total content
            // height whatever the scroll position.
            var scrollInfo = pnl.GetScrollInfo();
            int top = scrollInfo.nPos;
            int curY = -top;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new System.Drawing.Point(5, curY);
            curY += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new System.Drawing.Point(5, curY);
            curY += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new System.Drawing.Point(5, curY);
            curY += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new System.Drawing.Point(5, curY);
            curY += liControlSetting.Height;

            // _indicationEnable is set on every layout pass. In this variant the device-setting
            // row is always hidden while liDevice1 is shown.
            _indicationEnable = true;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new System.Drawing.Point(5, curY);
            curY += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new System.Drawing.Point(5, curY);
            curY += liDevice1.Height;

            liDeviceSetting.Visible = false;

            // The contact count comes from the first instrument, which this layout casts to
            // DigitGaugeInstrument throughout. The count decides between the contact rows and the
            // analog output rows.
            _contactCount = (_firstInstrument as DigitGaugeInstrument).ContactCount;
            // Instruments with contacts show the contact switch. When it is on, the slew rate row
            // and a row headed by the first contact follow, plus a second contact row only when
            // the count is 2. The analog output and voltage rows are hidden in this branch.
            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new System.Drawing.Point(5, curY);
                curY += liContactEnable.Height;
                if (_contactEnable)
                {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new System.Drawing.Point(5, curY);
                    curY += liControlSlewRate.Height;

                    liDevice1CH.HeadText = (_firstInstrument as DigitGaugeInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new System.Drawing.Point(5, curY);
                    curY += liDevice1CH.Height;

                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as DigitGaugeInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new System.Drawing.Point(5, curY);
                        curY += liDevice2CH.Height;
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

                liOutputEnable.Visible = liVoltageType.Visible = false;
            }
            else
            {
                // Without contacts, the analog output switch is offered only when the instrument
                // reports IsOutEnable. With analog output on, a row headed by the output info
                // follows, and the voltage type row appears only when that output's unit is volts.
                if ((_firstInstrument as DigitGaugeInstrument).IsOutEnable)
                {
                    liOutputEnable.Visible = true;
                    liOutputEnable.Location = new System.Drawing.Point(5, curY);
                    curY += liOutputEnable.Height;
                    if (_analogOutEnable)
                    {
                        liDevice1CH.HeadText = (_firstInstrument as DigitGaugeInstrument).AnalogOutputInfo.ToString();
                        liDevice1CH.Visible = true;
                        liDevice1CH.Location = new System.Drawing.Point(5, curY);
                        curY += liDevice1CH.Height;

                        if ((_firstInstrument as DigitGaugeInstrument).AnalogOutputInfo.Unit.Id == ElectricUnit.V.Id)
                        {
                            liVoltageType.Visible = true;
                            liVoltageType.Location = new System.Drawing.Point(5, curY);
                            curY += liVoltageType.Height;
                        }
                        else
                        {
                            liVoltageType.Visible = false;
                        }
                    }
                    else
                    {
                        liDevice1CH.Visible = false;
                    }

                    liContactEnable.Visible = liDevice2CH.Visible = false;
                }
                else
                {
                    // With neither contacts nor an output, all optional rows are hidden, so the
                    // device row is followed directly by the setpoints.
                    liControlSlewRate.Visible = false;
                    liControlSlewRate.Visible = liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = liOutputEnable.Visible = liVoltageType.Visible = false;
                }
            }

            // The setpoint label and list always end the stack, whichever branch ran above.
            lblSetpoints.Visible = true;
            lblSetpoints.Location = new System.Drawing.Point(5, curY);
            curY += lblSetpoints.Height;

            liSetpoints.Visible = true;
            liSetpoints.Location = new System.Drawing.Point(5, curY);
            curY += liSetpoints.Height;

            // The scroll range is rebuilt from the current position, the panel height and the
            // content extent curY + top, so the scroll bar matches the rows just shown.
            pnl.SetScrollInfo(new SCROLLINFO(top, pnl.Height, 0, curY + top));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the editable fields into _digitalProfile and overwrites the JSON file (append is
        /// false), so the next new task starts from these values. Differences are stored in
        /// Celsius, and setpoints are stored as the array from TaskHelper.GetSetpointsArray.
        /// </summary>
        private void SaveDigitalProfile()
        {
            _digitalProfile.Name = _taskName;
            _digitalProfile.Stroke = _stroke;
            _digitalProfile.Repeat = _repeat;
            _digitalProfile.DwellTime = _dwellTime;
            _digitalProfile.ReadingTimes = _readingTimes;
            _digitalProfile.ReadingInterval = _readingInterval;
            _digitalProfile.ControllerRefType = _controlRefType;
            _digitalProfile.Stability = ConvertDiffToCelsius(_stability);
            _digitalProfile.StableTime = _stableTime;
            _digitalProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _digitalProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _digitalProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _digitalProfile.DeviceStableTime = _deviceStableTime;
            _digitalProfile.IsFirstCH1Group = _isFirstCH1;
            _digitalProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);

            using (var file = new StreamWriter(DigitalTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, _digitalProfile);
            }
        }

        /// <summary>
        /// Fills standardSetting, processSetting, contactSetting and testInfo from the form fields,
        /// converting differences back to Celsius. In the default unchecked context, the UInt16
        /// casts keep only the low 16 bits, so 70000 becomes 4464.
        /// </summary>
        private void GetDigitalTaskParam()
        {
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (UInt16)_stableTime,
                (float)ConvertDiffToCelsius(_controlOffset), 100f, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability),
                (UInt16)_deviceStableTime);

            // With contact testing on, one TContactTestSettings is built per contact from the
            // instrument's lower and upper contact limits, converted to Celsius, and all share the
            // same slew rate. contactSetting is cleared first so repeated calls do not pile up
            // entries.
            if (_contactEnable)
            {
                processSetting = new TProcessTestSettings(_stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval, _firstSetpoints);

                contactSetting.Clear();
                // A contact count other than 1 or 2 leaves contactSetting empty, but testInfo
                // still receives that empty list.
                if (_contactCount == 1)
                {
                    firstContact = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactUpper);

                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactUpper);
                    secondContact = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).SecondContactUpper);

                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }

                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                // Without contact testing, testInfo is built without a contact list.
                processSetting = new TProcessTestSettings(_stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval, _firstSetpoints);

                testInfo = new TTestInfo(processSetting, standardSetting);
            }

            // Each of these three branches switches indication on, while the contact and analog
            // flags copy the two form switches.
            if (!_analogOutEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
            }
            else if (!_analogOutEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
            else if (_analogOutEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = true;
            }
        }

        /// <summary>
        /// Prepares the hardware for the test in this order: temperature reference, controller
        /// decimals, system unit, then channels. Shows a warning and returns false when setting the
        /// reference or loading a channel fails.
        /// </summary>
        private bool LoadDigitalCH()
        {
            // A _controlRefType of 1 maps to Ext and 2 maps to DualExt; 0 and any other value keep
            // Int.
            TemperatureReference reference = TemperatureReference.Int;
            if (_controlRefType == 1)
            {
                reference = TemperatureReference.Ext;
            }
            else if (_controlRefType == 2)
            {
                reference = TemperatureReference.DualExt;
            }

            if (!Controller.Entity.SetControlTemperatureReference(reference))
            {
                // The internal-reference message is used only for type 0; every other type gets
                // the external message.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Resolution is the instrument's decimal count plus one, capped at 3: 1 decimal gives
            // 2, 2 gives 3, and 4 gives 3. An internal reference stores it as ControlResolution.
            // External references store it as ExternalResolution and also pass the reference to
            // the controller.
            int resolution;
            if (reference == TemperatureReference.Int)
            {
                resolution = (_instrumentDecimal + 1) > 3 ? 3 : (_instrumentDecimal + 1);
                ControlConfigSettings.ControlResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution);
            }
            else
            {
                resolution = (_instrumentDecimal + 1) > 3 ? 3 : (_instrumentDecimal + 1);
                ControlConfigSettings.ExternalResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution, reference);
            }

            // When the controller's unit differs from the instrument's, the system temperature
            // unit is switched to the instrument's unit.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
            {
                Core.Settings.SystemSettings.SystemTemperatureUnit = _instrumentUnit;
            }

            DigitGaugeInstrument instrument = _firstInstrument as DigitGaugeInstrument;
            // outputCHs starts with a manual input channel built from the first instrument's input
            // unit, range, digits and decimals. The analog branch below adds the electrical
            // channel as a second entry.
            outputCHs = new BaseChannel[]
            {
            new ManualInputChannel(
                    "",
                    _firstInstrument.InputInfo.Unit,
                    _firstInstrument.InputInfo.Lrv,
                    _firstInstrument.InputInfo.Urv,
                    _firstInstrument.InputInfo.Digits,
                    _firstInstrument.InputInfo.Decimals
                )
            };

            ElectricChannelParams firstParams = null;
            ElectricChannelParams secondParams = null;

            // The analog output channel is used only when the user switched it on and the
            // instrument supports it. A mA output selects a two-wire mA channel; any other unit
            // selects a voltage channel with the chosen voltage type. Either one goes on group CHA
            // when _isFirstCH1 is true and on CHB otherwise.
            if (_analogOutEnable && instrument.IsOutEnable)
            {
                if (instrument.AnalogOutputInfo.Unit.Id == ElectricUnit.mA.Id)
                {
                    electricCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_mA : ElectricalChannel.CHB_mA };
                    firstParams = new mAParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two);
                }
                else
                {
                    electricCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_V : ElectricalChannel.CHB_V };
                    firstParams = new VoltageParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, _voltageType);
                }

                // outputCHs is rebuilt with two entries: the manual input first, then the
                // electrical channel.
                outputCHs = new BaseChannel[] { outputCHs[0], electricCHs[0] };
                if (!Electricity.Entity.LoadChannels(electricCHs[0] as ElectricalChannel, firstParams, null, null, true))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else
            {
                // Contact testing with zero contacts falls back to a manual input channel and
                // disables the electrical channels. One contact loads a two-wire switch on the
                // group chosen by _isFirstCH1. Two contacts load switches on both CHA and CHB,
                // whatever _isFirstCH1 says.
                if (_contactEnable)
                {
                    if (_contactCount == 0)
                    {
                        electricCHs = new BaseChannel[]
                        {
                            new ManualInputChannel(
                                "",
                                instrument.InputInfo.Unit,
                                instrument.InputInfo.Lrv,
                                instrument.InputInfo.Urv,
                                instrument.InputInfo.Digits,
                                instrument.InputInfo.Decimals
                            )
                        };
                        Electricity.Entity.SetChannelsEnable(false, false);
                    }
                    else if (_contactCount == 1)
                    {
                        electricCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                        firstParams = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(electricCHs[0] as ElectricalChannel, firstParams, null, null, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else if (_contactCount == 2)
                    {
                        electricCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                        firstParams = new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                        secondParams = new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(electricCHs[0] as ElectricalChannel, firstParams, electricCHs[1] as ElectricalChannel, secondParams, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    // With neither analog output nor contact testing, readings come from a manual
                    // input channel built like the first entry of outputCHs, and the electrical
                    // channels are disabled.
                    electricCHs = new BaseChannel[]
                {
                new ManualInputChannel(
                        "",
                        _firstInstrument.InputInfo.Unit,
                        _firstInstrument.InputInfo.Lrv,
                        _firstInstrument.InputInfo.Urv,
                        _firstInstrument.InputInfo.Digits,
                        _firstInstrument.InputInfo.Decimals
                    )
                };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
            }

            // Reached only when every channel load attempted above has succeeded.
            return true;
        }
    }
}
