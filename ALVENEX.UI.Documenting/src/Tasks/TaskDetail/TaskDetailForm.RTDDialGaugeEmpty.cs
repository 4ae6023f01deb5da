/*
 * Sets up, stores and runs calibration tasks for one or two RTD dial gauge instruments, and lays
 * out the device part of the task form. Each button handler first reads the form into testInfo and
 * aborts while it is null. It then creates or updates _task and calls LoadRTDDialGaugeCH to set
 * the controller reference, decimals and electric channels. GetRTDDialGaugeRunpointList then
 * builds the running point list, and a modal RTDDialGaugeTestForm runs the test. outputCHs, gragh
 * and pointList are shared fields filled by those two methods, so both must run before
 * TRunningInfo is built. Afterwards the controller is returned to measuring and its control
 * parameters are restored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using SelreFen.OS;
using SelreFen.Formulae.Temperature;

using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Documenting;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.UI.Documenting.Test;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Prepares the hardware for a run and returns false at the first step that fails, after
        /// showing a warning. The steps run in order: temperature reference, controller decimals,
        /// system unit, RTD channel loading, channel decimals, then optional DUT stability options.
        /// Every handler checks the result and returns before building run info.
        /// </summary>
        bool LoadRTDDialGaugeCH()
        {
            // Any _controlRefType value other than the Ext or DualExt byte leaves the reference at
            // Int.
            TemperatureReference reference = TemperatureReference.Int;
            if (_controlRefType == (byte)TemperatureReference.Ext)
                reference = TemperatureReference.Ext;
            else if (_controlRefType == (byte)TemperatureReference.DualExt)
                reference = TemperatureReference.DualExt;

            if (!Controller.Entity.SetControlTemperatureReference(reference))
            {
                // The internal-reference message is chosen only when _controlRefType equals the
                // Int byte; any other value shows the external message.
                IMessageBox.Show(_controlRefType == (byte)TemperatureReference.Int ? StringsManager.GetString("ATC_Task_LoadInnerFailed") : StringsManager.GetString("ATC_Task_LoadExtFailed"),
                    StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }            

            int resolution;
            if (reference == TemperatureReference.Int)
            {
                // Decimals are one more than the instrument's, capped at 3: _instrumentDecimal 1
                // gives 2, and 2 or more gives 3. The same formula is repeated for the channels
                // further down.
                resolution = (_instrumentDecimal + 1) > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution);
            }
            else 
            {
                // External references keep their resolution in a separate setting and pass the
                // reference so the controller applies it to that input.
                resolution = (_instrumentDecimal + 1) > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution, reference);
            }

            // The system temperature unit is switched to the instrument's unit only when the
            // controller reports a different unit id.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id) SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            if (_secondInstrument == null)
            {
                // With one instrument both entries name the same RTD channel: CHA when the DUT is
                // on CH1, otherwise CHB. Only element 0 is loaded below.
                outputCHs = new BaseChannel[2] { _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD,
                    _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD };
                // The cast assumes the first instrument is an RTDDialGaugeInstrument.
                RTDDialGaugeInstrument rtdDialGauge = _firstInstrument as RTDDialGaugeInstrument;
                TemperatureSensor sensor;
                // A CVD sensor type builds a Callendar–Van Dusen equation from R0 and the A, B, C
                // coefficients. Any other type looks up a base RTD curve by sensor type and scales
                // it by R0. The serial number fills the identifying arguments.
                if (rtdDialGauge.SensorInfo.SensorType == RTDSensorType.CVD)
                    sensor = new SelreFen.Formulae.Temperature.RTDS.CVDEquation(string.Empty, rtdDialGauge.SN, rtdDialGauge.SN, rtdDialGauge.SensorInfo.R0,
                        rtdDialGauge.SensorInfo.A, rtdDialGauge.SensorInfo.B, rtdDialGauge.SensorInfo.C);
                else
                    sensor = new SelreFen.Formulae.Temperature.RTDS.RTD(RTDDialGaugeInstrument.RtdBaseSensor[rtdDialGauge.SensorInfo.SensorType], rtdDialGauge.SensorInfo.R0, rtdDialGauge.SN, string.Empty, rtdDialGauge.SN);
                // The channel group matches the channel chosen above, and RTDWiredType is cast
                // directly to the Wires enum.
                ElectricChannelParams rtdChannPara = new RTDParams
                    (_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB,
                    (Wires)rtdDialGauge.RTDWiredType,
                    sensor,
                    rtdDialGauge.SN);

                //LoadElectricChannelForTask
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, rtdChannPara))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Only CH1 temperature decimals are set here, whichever group the single
                // instrument uses.
                resolution = (_instrumentDecimal + 1) > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = resolution;
                Electricity.Entity.SetCH1TempDecimals(resolution);
            }
            else
            {
                // Element 0 is the first instrument's channel and element 1 is the second's,
                // always the opposite group. Elements 2 and 3 repeat them in reverse: with
                // _isFirstCH1 true the order is CHA, CHB, CHB, CHA.
                outputCHs = new BaseChannel[4] { _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD,
                    _isFirstCH1 ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHA_RTD,
                    _isFirstCH1 ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHA_RTD,
                    _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD };

                RTDDialGaugeInstrument rtdDialGaugeOne = _firstInstrument as RTDDialGaugeInstrument;
                RTDDialGaugeInstrument rtdDialGaugeTwo = _secondInstrument as RTDDialGaugeInstrument;

                TemperatureSensor sensorOne;
                TemperatureSensor sensorTwo;
                // Each instrument gets its own sensor model, chosen by the same CVD-or-base-curve
                // rule as the single-instrument case.
                if (rtdDialGaugeOne.SensorInfo.SensorType == RTDSensorType.CVD)
                    sensorOne = new SelreFen.Formulae.Temperature.RTDS.CVDEquation(string.Empty, rtdDialGaugeOne.SN, rtdDialGaugeOne.SN, rtdDialGaugeOne.SensorInfo.R0,
                        rtdDialGaugeOne.SensorInfo.A, rtdDialGaugeOne.SensorInfo.B, rtdDialGaugeOne.SensorInfo.C);
                else
                    sensorOne = new SelreFen.Formulae.Temperature.RTDS.RTD(RTDDialGaugeInstrument.RtdBaseSensor[rtdDialGaugeOne.SensorInfo.SensorType], rtdDialGaugeOne.SensorInfo.R0, rtdDialGaugeOne.SN, string.Empty, rtdDialGaugeOne.SN);
                if (rtdDialGaugeTwo.SensorInfo.SensorType == RTDSensorType.CVD)
                    sensorTwo = new SelreFen.Formulae.Temperature.RTDS.CVDEquation(string.Empty, rtdDialGaugeTwo.SN, rtdDialGaugeTwo.SN, rtdDialGaugeTwo.SensorInfo.R0,
                        rtdDialGaugeTwo.SensorInfo.A, rtdDialGaugeTwo.SensorInfo.B, rtdDialGaugeTwo.SensorInfo.C);
                else
                    sensorTwo = new SelreFen.Formulae.Temperature.RTDS.RTD(RTDDialGaugeInstrument.RtdBaseSensor[rtdDialGaugeTwo.SensorInfo.SensorType], rtdDialGaugeTwo.SensorInfo.R0, rtdDialGaugeTwo.SN, string.Empty, rtdDialGaugeTwo.SN);

                ElectricChannelParams rtdChannParaOne = new RTDParams
                    (_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB,
                    (Wires)rtdDialGaugeOne.RTDWiredType,
                    sensorOne,
                    rtdDialGaugeOne.SN);
                // The second instrument is placed on whichever group the first does not use.
                ElectricChannelParams rtdChannParaTwo = new RTDParams
                    (_isFirstCH1 ? ChannelGroup.CHB : ChannelGroup.CHA,
                    (Wires)rtdDialGaugeTwo.RTDWiredType,
                    sensorTwo,
                    rtdDialGaugeTwo.SN);

                // Both channels are loaded in one call with their parameters paired by position. A
                // false result aborts the whole load.
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, rtdChannParaOne, outputCHs[1] as ElectricalChannel, rtdChannParaTwo))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                resolution = (_instrumentDecimal + 1) > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = resolution;
                Electricity.Entity.SetCH1TempDecimals(resolution);
                // Both channels receive the same resolution, derived from the single
                // _instrumentDecimal value.
                Electricity.Entity.SetCH2TempDecimals(resolution);
            }

            // DUT stability settings are pushed only when a stability criterion is active. With
            // None, the channel's existing stability options are left as they are.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                // The DUT stability time is held in seconds and passed divided by 60, so 120
                // seconds becomes 2.
                ElectricityStabilityOptions elecStabilitOptions = new ElectricityStabilityOptions((float)_deviceStability, _deviceStableTime / 60);
                ElectricitySettings.ChannelStabilityOptions = elecStabilitOptions;

                //update
                Electricity.Entity.ReUpdateSamples();
            }

            return true;
        }

        /// <summary>
        /// Fills gragh and pointList for TRunningInfo. One instrument uses the CH1 or CH2 picture
        /// and only the first setpoints. Two instruments use the combined picture and both setpoint
        /// lists. Repeat, dwell, reading count and interval are cast to ushort, and the
        /// controller's setpoint limits are passed through.
        /// </summary>
        private void GetRTDDialGaugeRunpointList()
        {
            if (_secondInstrument == null)
            {
                gragh = _isFirstCH1 ? ImagesManager.RTD_CH1 : ImagesManager.RTD_CH2;
                pointList = new TRunningPointList(_firstSetpoints, _stroke,
                     (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                gragh = ImagesManager.RTD_Both;
                pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke,
                    (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        #region Tapped

        /// <summary>
        /// Saves a new task without running it and closes the form with OK.
        /// </summary>
        void NewRTDDialGaugeTask_Tapped(object sender, EventArgs e)
        {
            SaveRTDDialGaugeProfile();

            GetRTDDialGaugeTaskParam();
            // A null testInfo means the form's values were not accepted, so the dialog stays open
            // and nothing is stored.
            if (testInfo == null) return;

            // A fresh TTask is built from the edited values but keeps the instrument list of the
            // task the form was opened with.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

            ALVENEX.Documenting.DataAccess.TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates a task, runs it at once, then closes the dialog with OK whether or not the test
        /// form completed.
        /// </summary>
        void btnNewExecuteRTDDialGaugeTask_Tapped(object sender, EventArgs e)
        {
            SaveRTDDialGaugeProfile();

            GetRTDDialGaugeTaskParam();
            if (testInfo == null) return;

            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

            // The task is stored after the channels are loaded. If loading fails the method
            // returns before storing it, and the dialog stays open.
            if (LoadRTDDialGaugeCH() == false) return;
            ALVENEX.Documenting.DataAccess.TableTasks.Add(_task);

            GetRTDDialGaugeRunpointList();

            // TRunningInfo takes the fields just filled by LoadRTDDialGaugeCH and
            // GetRTDDialGaugeRunpointList, so both calls must come first.
            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm form = new RTDDialGaugeTestForm(_task.Name, info);
            // The test runs modally, so the code below continues only after the test form closes.
            form.ShowDialog();
            form.Dispose(); form = null;

            // Returns the controller to measuring and restores its control parameters after every
            // run, so the task's temporary settings do not persist.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Re-runs an existing task. The edits are saved into the same _task object and written
        /// with Update instead of Add.
        /// </summary>
        void RunRTDDialGaugeTask_Tapped(object sender, EventArgs e)
        {
            SaveRTDDialGaugeProfile();

            GetRTDDialGaugeTaskParam();
            if (testInfo == null) return;

            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            // The update is stored before the channels are loaded, so the edits are kept even if
            // loading fails.
            ALVENEX.Documenting.DataAccess.TableTasks.Update(_task);

            if (LoadRTDDialGaugeCH() == false) return;

            GetRTDDialGaugeRunpointList();

            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm form = new RTDDialGaugeTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose(); form = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // No DialogResult is set, so the detail form stays open after the run; HighTemTip is
            // shown instead.
            HighTemTip();
        }

        /// <summary>
        /// Follows the same sequence as btnNewExecuteRTDDialGaugeTask_Tapped: a new task is stored
        /// only after the channels load, then it runs and the dialog closes with OK.
        /// </summary>
        void ExecuteRTDDialGaugeTask_Tapped(object sender, EventArgs e)
        {
            SaveRTDDialGaugeProfile();

            GetRTDDialGaugeTaskParam();
            if (testInfo == null) return;

            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

            if (LoadRTDDialGaugeCH() == false) return;
            ALVENEX.Documenting.DataAccess.TableTasks.Add(_task);

            GetRTDDialGaugeRunpointList();

            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm form = new RTDDialGaugeTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose(); form = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes a run from earlier results. No profile is saved and the task is neither added
        /// nor updated.
        /// </summary>
        void ContinueRTDDialGaugeTask_Tapped(object sender, EventArgs e)
        {
            GetRTDDialGaugeTaskParam();
            if (testInfo == null) return;

            if (LoadRTDDialGaugeCH() == false) return;

            GetRTDDialGaugeRunpointList();

            TRunningInfo info = null;

            // With two instruments, the earlier point lists must follow instrument order.
            // Whichever of _result and _otherResult has a DUTId matching Instruments[0] is passed
            // first.
            if (_task.InstrumentsCount >= 2)
            {
                if (_result.DUTId == _task.Instruments[0].Id)
                    info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs,
                        _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
                else
                    info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs,
                        _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
            }
            else
            {
                // With one instrument only _result supplies the earlier point lists.
                info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs,
                    _result.ResultData.ProcessResultPointLists);
            }

            TestForm form = new RTDDialGaugeTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose(); form = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }

        #endregion

        #region Component

        /// <summary>
        /// Copies the task's stored settings into the form's fields, then builds the device section
        /// controls and lays out the panel. The second device rows exist only when
        /// _secondInstrument is set, and EmptyRelayout relies on that same check.
        /// </summary>
        void InitializeEmptyComponent()
        {
            toolBar.BottomButton.Visible = false;

            _taskName = _task.Name; _taskNote = _task.Notes;
            _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
            _repeat = _task.TestInfo.ProcessSetting.Repeats;
            _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
            _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
            _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
            _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
            // Stability tolerance, target deviation and DUT stability tolerance are temperature
            // differences converted to the instrument unit. The stability times stay in seconds.
            _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
            _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
            _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
            _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
            _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
            // IsDUTCh drives _isFirstCH1, which decides every CH1/CH2 and CHA/CHB choice in this
            // file.
            _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;

            // The setpoints are appended to the existing lists, not assigned, so they add to
            // whatever the lists already hold.
            _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
            if (_secondInstrument != null) _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);

            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            
            //DeviceSetting
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;

            //device1
            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = pnl;

            //device1 CH
            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new Size(530, 55);
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // Option 0 is CH1 and option 1 is CH2, matching _isFirstCH1.
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = pnl;

            if (_secondInstrument != null)
            {
                //device2
                liDevice2 = new ucListItem();
                liDevice2.Size = new Size(530, 60);
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
                liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                liDevice2.Parent = pnl;

                //device2 CH
                liDevice2CH = new ucListOptionsItem();
                liDevice2CH.Size = new Size(530, 55);
                liDevice2CH.HeadText = _secondInstrument.Name;
                liDevice2CH.OptionCount = 2;
                liDevice2CH.Border = true;
                liDevice2CH.OptionsTexts = new string[] { "CH1", "CH2" };
                // The second device's channel is preselected as the opposite of the first,
                // matching the channel pairing used when loading.
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
                liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
                liDevice2CH.Parent = pnl;
            }

            // Has no head text; its content comes from the liDeviceSetting_OnDraw handler.
            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            liDeviceSetting.Parent = pnl;

            // Positions must be set after every control exists, because EmptyRelayout reads each
            // one's height.
            EmptyRelayout();
        }

        /// <summary>
        /// Stacks the panel's controls top to bottom at x = 5, each placed at the running height h.
        /// The channel option rows come after the device setting row, not beside their devices.
        /// With one device the device section adds 55 + 60 + 40 + 55 = 210 to the offset.
        /// </summary>
        void EmptyRelayout()
        {
            // Layout is suspended so the many location changes are applied in one pass at
            // ResumeLayout.
            pnl.SuspendLayout();

            int h = 0;

            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, h);
            h += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, h);
            h += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, h);
            h += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, h);
            h += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, h);
            h += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, h);
            h += liDevice1.Height;

            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, h);
                h += liDevice2.Height;
            }

            liDeviceSetting.Visible = true;
            liDeviceSetting.Location = new Point(5, h);
            h += liDeviceSetting.Height;

            liDevice1CH.Visible = true;
            liDevice1CH.Location = new Point(5, h);
            h += liDevice1CH.Height;

            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new Point(5, h);
                h += liDevice2CH.Height;
            }

            // The scroll range is set from the visible panel height and the total stacked height
            // h, so content taller than the panel can be scrolled.
            pnl.SetScrollInfo(new SCROLLINFO(pnl.Height, 0, h));

            pnl.ResumeLayout();
        }
        #endregion
    }
}
