/*
 * Drives temperature-controller tasks on this form, from a toolbar tap through to a test run.
 * GetTemControllerTaskParam turns the working fields into standard, process and contact settings
 * in Celsius and stores the contact values in shared fields. LoadTemControllerCH sets the
 * controller's reference and resolution and prepares the output and contact channels.
 * GetTemControllerRunpointList then uses those fields and channels to build the run points and the
 * image. The tap handlers call these in that order, since each step reads what the previous one
 * set, then save or update the task in TableTasks, open TypicalTestForm, and return the controller
 * to measuring afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Settings;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Core.Module;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm
    {
        /// <summary>
        /// Builds standardSetting, processSetting, contactSetting and testInfo from the working
        /// fields; difference values are converted to Celsius and times are narrowed to ushort. It
        /// also fills firstContact, secondContact and their limits, which
        /// GetTemControllerRunpointList reads later, so this must run before that method.
        /// </summary>
        private void GetTemControllerTaskParam()
        {
            standardSetting = new ALVENEX.Documenting.Tasks.TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // The condition reduces to _contactEnable: contact settings are built whenever
            // contacts are enabled, whatever the indication flag.
            if ((_indicationEnable && _contactEnable) || (!_indicationEnable && _contactEnable))
            {
                this.processSetting = new ALVENEX.Documenting.Tasks.TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // contactSetting is cleared first, so repeated taps don't leave duplicate entries.
                contactSetting.Clear();
                // Each contact gets one setting holding the shared slew rate and that contact's
                // lower and upper limits, all in Celsius; with 0 contacts the list stays empty but
                // is still passed to TTestInfo.
                if (_contactCount == 1)
                {
                    firstContact = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).FirstContact);
                    firstContactLower = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).FirstContactUpper);
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).FirstContact);
                    firstContactLower = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).FirstContactUpper);
                    secondContact = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).SecondContact);
                    secondContactLower = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius(((TemperatureControllerInstrument)this._firstInstrument).SecondContactUpper);
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }
                // Only this branch gives testInfo contact settings; the other builds it from
                // process and standard settings alone.
                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }
            // Flags are set for three of the four combinations; with indication and contacts both
            // off, none of them are set here.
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
        /// Shows a warning and returns false when any hardware step fails; every caller then
        /// returns before adding the task or running it.
        /// </summary>
        private bool LoadTemControllerCH()
        {
            // _controlRefType 1 selects the external reference and 2 the dual external one; 0 and
            // any other value keep the internal reference.
            TemperatureReference channel = TemperatureReference.Int;
            if (_controlRefType == 1)
                channel = TemperatureReference.Ext;
            else if (_controlRefType == 2)
                channel = TemperatureReference.DualExt;
            if (!Controller.Entity.SetControlTemperatureReference(channel))
            {
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                // Controller decimals are one more than the instrument's, capped at 3: 1 gives 2,
                // 2 gives 3, and 3 gives 3. The value is stored as the internal or external
                // resolution to match the chosen reference, and only the external call passes the
                // channel.
                int decimals;
                if (channel == TemperatureReference.Int)
                {
                    decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                    ControlConfigSettings.ControlResolution = decimals;
                    Controller.Entity.SetControllerDecimals(decimals);
                }
                else
                {
                    decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                    ControlConfigSettings.ExternalResolution = decimals;
                    Controller.Entity.SetControllerDecimals(decimals, channel);
                }
                // When the controller's unit differs from the instrument unit, the system
                // temperature unit is switched to the instrument unit.
                if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                    SystemSettings.SystemTemperatureUnit = _instrumentUnit;
                // The output is a single manual-input channel spanning the instrument's input
                // range, digits and decimals.
                this.outputCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                // When contacts are off, or enabled with none present, a manual-input channel is
                // used and the electric channels are disabled. One contact gets a switch channel
                // on CHA or CHB, chosen by _isFirstCH1, and two contacts get both; switch channels
                // load as two-wire switches.
                if (_contactEnable)
                {
                    if (_contactCount == 0)
                    {
                        //不启用触点通道
                        this.contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                        ALVENEX.Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);
                    }
                    else if (_contactCount == 1)
                    {
                        //加载通道一
                        this.contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                        SwitchParams channelParams = new SwitchParams(_isFirstCH1 ? ALVENEX.Module.Electric.Enums.ChannelGroup.CHA : ALVENEX.Module.Electric.Enums.ChannelGroup.CHB, ALVENEX.Module.Electric.Enums.Wires.Two, ALVENEX.Module.Electric.Enums.SwitchCategory.Switch);
                        // A failed load returns false with the controller reference and decimals
                        // set above still applied.
                        if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, channelParams, null, null, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else if (_contactCount == 2)
                    {
                        // For two contacts, index 0 is always CHA and index 1 is CHB, regardless
                        // of _isFirstCH1.
                        this.contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                        SwitchParams channelParamsA = new SwitchParams(ALVENEX.Module.Electric.Enums.ChannelGroup.CHA, ALVENEX.Module.Electric.Enums.Wires.Two, ALVENEX.Module.Electric.Enums.SwitchCategory.Switch);
                        SwitchParams channelParamsB = new SwitchParams(ALVENEX.Module.Electric.Enums.ChannelGroup.CHB, ALVENEX.Module.Electric.Enums.Wires.Two, ALVENEX.Module.Electric.Enums.SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, channelParamsA, contactCHs[1] as ElectricalChannel, channelParamsB, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    this.contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
                return true;
            }
        }

        /// <summary>
        /// Builds contactRunningPoints and pointList and sets gragh to the image for the test form.
        /// It needs GetTemControllerTaskParam to have filled the contact fields and
        /// LoadTemControllerCH to have set contactCHs first.
        /// </summary>
        private void GetTemControllerRunpointList()
        {
            // The temporary list only gathers each contact's set value, limits and slew rate; with
            // 0 contacts it stays empty and no contact points result.
            List<TContactRunningPoint> tempContactRunningPoints = new List<TContactRunningPoint>();
            if (_contactCount == 1)
                tempContactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == 2)
            {
                tempContactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                tempContactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }
            contactRunningPoints.Clear();
            if (_contactEnable)
            {
                for (int i = 0; i < tempContactRunningPoints.Count; i++)
                {
                    // Direction comes from the contact index: index 0 runs UP and every later one
                    // DOWN. Each point takes the channel at the same index in contactCHs and the
                    // first instrument's error info.
                    contactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), tempContactRunningPoints[i].SetValue, i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN, 0, false, SwitchType.Absolute, tempContactRunningPoints[i].LowLimit, tempContactRunningPoints[i].HighLimit, tempContactRunningPoints[i].SlewRate, ProcessMode.UpDown, i, contactCHs[i], _task.Instruments[0].ErrorInfo));
                }
                // Sorting happens after directions and channels are assigned, so they stay tied to
                // the contact, not to its position. Example: a first contact at 80 and a second at
                // 50 end up ordered 50 (DOWN) then 80 (UP).
                contactRunningPoints = contactRunningPoints.OrderBy(item => item.SetValue).ToList();
            }
            // Indication only builds a plain setpoint list with no image, contacts only builds a
            // contact list with the CH1 or CH2 image, and both build a combined list. With both
            // off, pointList and gragh keep their earlier values.
            if (_indicationEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                this.gragh = null;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                this.gragh = _isFirstCH1 ? ImagesManager.TemperatureController_CH1 : ImagesManager.TemperatureController_CH2;
                pointList = new TRunningPointList(contactRunningPoints, (ushort)_repeat, _stroke, ALVENEX.Documenting.Types.SwitchType.Absolute, _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                this.gragh = _isFirstCH1 ? ImagesManager.TemperatureController_CH1 : ImagesManager.TemperatureController_CH2;
                pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, ALVENEX.Documenting.Types.SwitchType.Absolute, _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Saves the profile, builds the settings and adds a new task that reuses the current
        /// task's instruments, then closes with OK; nothing is loaded or run.
        /// </summary>
        private void NewTemControllerTask_Tapped(object sender, EventArgs e)
        {
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            // _task must already hold the instruments, since the new task takes them from it.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates, stores and runs a new task in one step.
        /// </summary>
        private void btnNewExecuteControllerTask_Tapped(object sender, EventArgs e)
        {
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is added to the table only after the channels load, so a channel load
            // failure leaves nothing saved and a second press adds it once.
            if (!LoadTemControllerCH()) return;
            TableTasks.Add(_task);
            GetTemControllerRunpointList();
            var runtime = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            using (var f = new TypicalTestForm(_task.Name, runtime)) { f.ShowDialog(); }
            // After the test form closes, the controller goes back to measuring and its control
            // parameters are restored before the form returns OK.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Updates the edited task in place rather than adding a new one, then runs it.
        /// DialogResult isn't set, so this form stays open afterwards and HighTemTip runs.
        /// </summary>
        private void RunTemControllerTask_Tapped(object sender, EventArgs e)
        {
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            // Name and notes are already changed on _task if this returns early, but TestInfo is
            // replaced and the table updated only after the channels load and the run points are
            // built.
            if (!LoadTemControllerCH()) return;
            GetTemControllerRunpointList();
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            var runtime = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            using (var f = new TypicalTestForm(_task.Name, runtime)) { f.ShowDialog(); }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }

        /// <summary>
        /// Follows the same sequence as btnNewExecuteControllerTask_Tapped: a new task is added
        /// only after its channels load, then it runs and the form closes with OK.
        /// </summary>
        private void ExecuteTemControllerTask_Tapped(object sender, EventArgs e)
        {
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            if (!LoadTemControllerCH()) return;
            TableTasks.Add(_task);
            GetTemControllerRunpointList();
            var runtime = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            using (var f = new TypicalTestForm(_task.Name, runtime)) { f.ShowDialog(); }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes a stored task without saving the profile or touching TableTasks. _task keeps its
        /// stored TestInfo, and the rebuilt settings feed only the channel and run-point setup.
        /// </summary>
        private void ContinueTemControllerTask_Tapped(object sender, EventArgs e)
        {
            GetTemControllerTaskParam();
            if (!LoadTemControllerCH()) return;
            GetTemControllerRunpointList();
            // This TRunningInfo overload also receives the recorded process and contact result
            // lists from _result, alongside the new run points.
            var runtime = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _result.ResultData.ContactResultPointLists, contactRunningPoints);
            using (var f = new TypicalTestForm(_task.Name, runtime)) { f.ShowDialog(); }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
    }
}
