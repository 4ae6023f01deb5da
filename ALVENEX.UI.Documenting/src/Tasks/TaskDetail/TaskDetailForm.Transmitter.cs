/*
 * Transmitter tasks on the task detail form are set up here, saved, and then run or stored. The
 * settings rows are drawn and laid out, and the device stability setting is edited through a
 * dialog. The task handlers call the helpers in a fixed order: SaveTransmitterProfile writes the
 * JSON profile, GetTransmitterTaskParam fills testInfo, LoadTransmitterCH configures the hardware
 * and sets outputCHs, and GetTransmitterRunpointList sets gragh and pointList. The shared fields
 * testInfo, outputCHs, gragh and pointList are written by one step and read by a later one, so
 * each step must run after the one it depends on. After a test form closes, the controller is
 * returned to measuring and its control parameters are restored.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Core.Settings;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Components;
using SelreFen.Conversion;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Serialization;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Instruments;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.Module.Electric;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using System.Threading;
using ALVENEX.Documenting.Tools;
namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Draws the device stability row as tolerance plus unit and dwell time. For example,
        /// _deviceStability 0.5 with a PV unit of kPa and _deviceStableTime 300 gives "±0.5kPa ,
        /// 5min".
        /// </summary>
        private void liTransmitterSetting_OnDraw(ucListItem item, Graphics g)
        {
            // The right 10 pixels are left out of the text area, which leaves room for the tail
            // image drawn at the right edge.
            Rectangle drawRect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
            Font textFont = item.TextFont;
            Brush textBrush = new SolidBrush(item.ForeColor);
            string sUnit = "";
            // The unit follows the same mapping as liTransmitterSetting_Tapped. Analog
            // transmitters use the output unit. HART ones choose by process type: PV uses the
            // input unit, HartOutput the output unit, AO "mA" and Hart "%". Any other process type
            // leaves the unit empty.
            if ((_firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)
                sUnit = _firstInstrument.OutputInfo.UnitText;
            else
            {
                switch ((_firstInstrument as TransmitterInstrument).HartProcessType)
                {
                    case HartProcessType.PV:
                        sUnit = _firstInstrument.InputInfo.UnitText;
                        break;
                    case HartProcessType.HartOutput:
                        sUnit = _firstInstrument.OutputInfo.UnitText;
                        break;
                    case HartProcessType.AO:
                        sUnit = "mA";
                        break;
                    case HartProcessType.Hart:
                        sUnit = "%";
                        break;
                }
            }
            // _deviceStableTime is held in seconds and shown in minutes, which is why it is
            // divided by 60 here.
            string text = string.Format("±{0}{1} , {2}min", _deviceStability, sUnit, _deviceStableTime / 60);
            g.DrawString(text, textFont, textBrush, new Rectangle(drawRect.Left + 4, drawRect.Top, drawRect.Width, drawRect.Height),
                ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            if (item.TailImage != null)
            {
                // Places the tail image against the right edge and centres it vertically, drawn at
                // its own size.
                Rectangle rectShow = new Rectangle(item.Width - 1 - item.TailImage.Width,
                            (item.Height - item.TailImage.Height) / 2, item.TailImage.Width, item.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, rectShow,
                    new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
            }
        }

        /// <summary>
        /// Opens ConfigDeviceForm to edit the device stability tolerance and dwell time. The Unit
        /// object passed in is chosen by the same mapping as the draw handler, so the dialog shows
        /// the same unit as the row.
        /// </summary>
        private void liTransmitterSetting_Tapped(object sender, EventArgs e)
        {
            Unit unit = _firstInstrument.OutputInfo.Unit;
            if ((_firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)
                unit = _firstInstrument.OutputInfo.Unit;
            else
            {
                switch ((_firstInstrument as TransmitterInstrument).HartProcessType)
                {
                    case HartProcessType.PV:
                        unit = _firstInstrument.InputInfo.Unit;
                        break;
                    case HartProcessType.HartOutput:
                        unit = _firstInstrument.OutputInfo.Unit;
                        break;
                    case HartProcessType.AO:
                        unit = Units.GetUnitByName("mA");
                        break;
                    case HartProcessType.Hart:
                        unit = new TextualUnit("%");
                        break;
                }
            }
            ConfigDeviceForm dlg = new ConfigDeviceForm(_deviceStability, _deviceStableTime, unit);
            // The two fields change only when the dialog returns OK. The dialog is disposed
            // whether it was accepted or cancelled.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _deviceStability = dlg.StableTolerance;
                _deviceStableTime = dlg.StableDwellTime;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Stacks the visible rows top to bottom at x = 5. It starts at minus the current scroll
        /// position, so the content keeps its scrolled offset. The device setting, voltage type and
        /// channel rows are shown only when their condition holds, and hidden rows take no space.
        /// </summary>
        private void TransmitterRelayout()
        {
            pnl.SuspendLayout();
            int point = pnl.GetScrollInfo().nPos;
            int y = -point;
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
            // The device stability row appears only when a stability criterion is selected.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                liDeviceSetting.Visible = true;
                liDeviceSetting.Location = new Point(5, y);
                y += liDeviceSetting.Height;
            }
            else
                liDeviceSetting.Visible = false;
            // The voltage type row only makes sense for a volt output, so it is shown only when
            // the output unit is V.
            if (_firstInstrument.OutputInfo.Unit.Id == ElectricUnit.V.Id)
            {
                liVoltageType.Visible = true;
                liVoltageType.Location = new Point(5, y);
                y += liVoltageType.Height;
            }
            else
                liVoltageType.Visible = false;
            // Only analog transmitters let the user pick a channel. For HART, _isFirstCH1 is
            // forced true, so later channel choices in LoadTransmitterCH and
            // GetTransmitterRunpointList use the first channel group.
            if ((_firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)
            {
                liDevice1CH.Visible = true;
                liDevice1CH.Location = new Point(5, y);
                y += liDevice1CH.Height;
            }
            else
            {
                _isFirstCH1 = true;
                liDevice1CH.Visible = false;
            }
            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, y);
            y += lblSetpoints.Height;

            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, y);
            y += liSetpoints.Height;
            // y ends as content height minus the scroll offset, so y + point is the full content
            // height. For example, scroll 40 and rows totalling 300 pixels end with y = 260 and a
            // maximum of 300.
            pnl.SetScrollInfo(new SCROLLINFO(point, pnl.Height, 0, y + point));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the form fields into _transmitterProfile and serializes it as JSON to
        /// TransmitterTaskProfile.FILEPATH. Stability, control offset and device stability pass
        /// through ConvertDiffToCelsius before they are stored.
        /// </summary>
        private void SaveTransmitterProfile()
        {
            _transmitterProfile.Name = _taskName;
            _transmitterProfile.Stroke = _stroke;
            _transmitterProfile.Repeat = _repeat;
            _transmitterProfile.DwellTime = _dwellTime;
            _transmitterProfile.ReadingTimes = _readingTimes;
            _transmitterProfile.ReadingInterval = _readingInterval;
            _transmitterProfile.ControllerRefType = _controlRefType;
            _transmitterProfile.Stability = ConvertDiffToCelsius(_stability);
            _transmitterProfile.StableTime = _stableTime;
            _transmitterProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _transmitterProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _transmitterProfile.DeviceStableTime = _deviceStableTime;
            _transmitterProfile.IsFirstCH1Group = _isFirstCH1;
            _transmitterProfile.VoltageType = _voltageType;
            _transmitterProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);

            // The second argument false opens the file for overwrite, so each save replaces the
            // previous profile file completely.
            using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(TransmitterTaskProfile.FILEPATH, false))
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                serializer.Serialize(streamWriter, _transmitterProfile);
            }
        }

        /// <summary>
        /// Builds standardSetting and processSetting from the form fields and combines them into
        /// testInfo. Every task handler reads testInfo after this call. Stability and control
        /// offset are converted with ConvertDiffToCelsius, and the counts and times are narrowed to
        /// ushort.
        /// </summary>
        private void GetTransmitterTaskParam()
        {
            double to_C = ConvertDiffToCelsius(_stability);
            standardSetting = new TStandardSettings(_controlRefType,
                 (float)to_C, (ushort)_stableTime,
                 (float)ConvertDiffToCelsius(_controlOffset),
                 100.0f, _isFirstCH1,
                 (float)_deviceStability, (ushort)_deviceStableTime);

            processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime,
                (ushort)_readingTimes, (ushort)_readingInterval,
                _firstSetpoints);

            testInfo = new TTestInfo(processSetting, standardSetting);
        }

        /// <summary>
        /// Prepares the hardware for a test and returns false as soon as any step fails. It enables
        /// the 24 V supply, sets the controller's temperature reference and decimals, and syncs the
        /// system temperature unit. It then loads the electrical channel and, for HART, checks or
        /// rewrites the device range and stability settings. outputCHs is set here and used later
        /// by the running info.
        /// </summary>
        private bool LoadTransmitterCH()
        {
            // If the supply is off, it is switched on and the resulting state is saved to
            // SystemSettings.Enabled24V. If switching fails, the method returns false without a
            // message.
            if (!Electricity.Entity.Supply24VEnabled)
            {
                if (!Electricity.Entity.SetSupply24VState(true))
                    return false;
                else
                    SystemSettings.Enabled24V = Electricity.Entity.Supply24VEnabled;
            }

            TransmitterInstrument inst = _firstInstrument as TransmitterInstrument;
            // _controlRefType 1 maps to Ext and 2 to DualExt. Zero and any other value keep the
            // internal reference.
            var refType = TemperatureReference.Int;
            if (_controlRefType == 1)
                refType = TemperatureReference.Ext;
            else if (_controlRefType == 2)
                refType = TemperatureReference.DualExt;
            if (!Module.Controller.Controller.Entity.SetControlTemperatureReference(refType))
            {
                // The message depends only on whether _controlRefType is 0. Every non-zero value
                // gets the external-reference text.
                IMessageBox.Show(_controlRefType == 0 ? StringsManager.GetString("ATC_Task_LoadInnerFailed") : StringsManager.GetString("ATC_Task_LoadExtFailed"),
                                 StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            //加载控制器小数位数
            if (refType == TemperatureReference.Int)
            {
                // The controller gets one more decimal than the instrument, capped at 3. For
                // example, instrument decimals 1 gives 2, 2 gives 3, and 4 gives 3.
                int decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                Module.Controller.ControlConfigSettings.ControlResolution = decimals;
                Module.Controller.Controller.Entity.SetControllerDecimals(decimals);
            }
            else
            {
                // The same cap applies to external references, but the value goes to
                // ExternalResolution and the reference type is passed to the controller.
                int decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                Module.Controller.ControlConfigSettings.ExternalResolution = decimals;
                Module.Controller.Controller.Entity.SetControllerDecimals(decimals, refType);
            }

            // When the controller's unit differs from the instrument unit, the system temperature
            // unit is switched to the instrument unit.
            if (Module.Controller.Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            ElectricChannelParams elecParam = null;
            // _isFirstCH1 picks group A or B. Analog outputs use the mA channel with two wires or
            // the V channel with the selected voltage type. HART uses the HART channel with two
            // wires.
            if (inst.TransmitterType == TransmitterType.Analog)
            {
                if (_firstInstrument.OutputInfo.Unit.Id == ElectricUnit.mA.Id)
                {
                    outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_mA : ElectricalChannel.CHB_mA };
                    elecParam = new mAParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two);
                }
                else
                {
                    outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_V : ElectricalChannel.CHB_V };
                    elecParam = new VoltageParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, _voltageType);
                }
                // For analog outputs, current and voltage readings are set to 4 decimals, in both
                // the settings and the device.
                ElectricitySettings.CurrentVoltageResolution = 4;
                Electricity.Entity.SetMilliAmpereDecimals(4);
                Electricity.Entity.SetVoltageDecimals(4);
            }
            else
            {
                outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_HART : ElectricalChannel.CHB_HART };
                elecParam = new HartParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two);
            }
            // Only the first element of outputCHs is loaded. On failure the user is warned and the
            // method stops.
            if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, elecParam, null, null, true))
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (inst.TransmitterType == TransmitterType.Hart)
            {
                // The HART channel object is read from Electricity.Entity.CHA after loading. If it
                // is not an ElectricalHartChannel, the load counts as failed.
                ElectricalHartChannel hartCH = Electricity.Entity.CHA as ElectricalHartChannel;

                if (hartCH == null)
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                string caption = StringsManager.GetString("ATC_Task_Title");
                if (!hartCH.IsHartConnected)
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_HARTNotConnected"),
                        caption, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                double lowerValue;
                double upperValue;
                Unit pvUnit;
                //检查并设置HART
                hartCH.GetHartRange(out lowerValue, out upperValue, out pvUnit);
                // The device range is rounded to the instrument's decimals and both sides are
                // compared as floats. This way tiny differences do not trigger a rewrite: a lower
                // value of 0.0004 with 3 decimals rounds to 0.0 and matches an Lrv of 0. The
                // transfer function is compared only when the process item is not Pressure.
                if (inst.InputInfo.Unit != pvUnit || (float)inst.InputInfo.Lrv != (float)Math.Round(lowerValue, inst.InputInfo.Decimals) ||
                    (float)inst.InputInfo.Urv != (float)Math.Round(upperValue, inst.InputInfo.Decimals) || (inst.ProcesItem != HartProcessItem.Pressure && (int)inst.XferFunction.FunctionType != hartCH.TransferFunction))
                {
                    // The user must confirm before the device is changed. Cancel makes the whole
                    // load return false.
                    DialogResult res = IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_AskToChangeHARTRange"), caption,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (res == System.Windows.Forms.DialogResult.OK)
                    {
                        // The splash box stays open while values are written. Every failure path
                        // below closes it before showing its error, and so does the success path.
                        ISplashingBox.ShowBox(this, StringsManager.GetString("ATC_Task_Msg_HARTInfoChanging"), caption);
                        bool bChanged = false;
                        // The PV unit is written first and the channel parameters are refreshed in
                        // that unit. The range is written after this, in the instrument unit.
                        if (inst.InputInfo.Unit != pvUnit)
                        {
                            if (!hartCH.SetPVUnit(inst.InputInfo.Unit))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_ChangeHARTUnitFailed"),
                                    caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return false;
                            }
                            bChanged = true;
                            if (!hartCH.RefreshParam(inst.InputInfo.Unit))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_ChangeHARTUnitFailed"),
                                    caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return false;
                            }
                        }
                        // After a unit change, the code waits 200 ms before writing the range.
                        if (bChanged) Thread.Sleep(200);
                        // The range is rewritten only if it still differs. The comparison uses the
                        // values read before the unit change.
                        if ((float)inst.InputInfo.Lrv != (float)Math.Round(lowerValue, inst.InputInfo.Decimals) ||
                           (float)inst.InputInfo.Urv != (float)Math.Round(upperValue, inst.InputInfo.Decimals))
                        {
                            if (!hartCH.SetHartRange(inst.InputInfo.Lrv, inst.InputInfo.Urv, inst.InputInfo.Unit))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_ChangeHARTRangeFailed"),
                                    caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return false;
                            }
                        }
                        // Pressure items skip the transfer function, matching the check above.
                        if (inst.ProcesItem != HartProcessItem.Pressure && (int)inst.XferFunction.FunctionType != hartCH.TransferFunction)
                        {
                            if (!hartCH.SetTransferFunction(inst.XferFunction.FunctionType))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_ChangeHARTTFuncFailed"),
                                    caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return false;
                            }
                        }
                        ISplashingBox.CloseBox();
                    }
                    else
                        return false;
                }
                // The process item is set on every successful HART load, whether or not anything
                // was changed.
                hartCH.SetProccessItem(inst.ProcesItem);
                if (stabilityProfile.StableType != StabilityCriteria.None)
                {
                    // The stability time is passed as seconds divided by 60. Pressure items store
                    // the options in ChannelStabilityOptions and other items in
                    // ChannelElecStabilityOptions. Samples are then updated again so the new
                    // options take effect.
                    ElectricityStabilityOptions stabilityOptions = new ElectricityStabilityOptions((float)_deviceStability, (ushort)_deviceStableTime / 60);
                    if (inst.ProcesItem == HartProcessItem.Pressure)
                        ElectricitySettings.ChannelStabilityOptions = stabilityOptions;
                    else
                        ElectricitySettings.ChannelElecStabilityOptions = stabilityOptions;
                    Electricity.Entity.ReUpdateSamples();
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the wiring diagram image for the selected channel group. Analog volt outputs use
        /// the V images, while analog mA and all HART transmitters use the mA images. It then
        /// builds the running point list from the setpoints and process settings.
        /// </summary>
        private void GetTransmitterRunpointList()
        {
            TransmitterInstrument inst = _firstInstrument as TransmitterInstrument;
            if (inst.TransmitterType == TransmitterType.Analog)
            {
                if (_firstInstrument.OutputInfo.Unit.Id == ElectricUnit.mA.Id)
                    gragh = _isFirstCH1 ? ImagesManager.Transmitter_CH1_mA : ImagesManager.Transmitter_CH2_mA;
                else
                    gragh = _isFirstCH1 ? ImagesManager.Transmitter_CH1_V : ImagesManager.Transmitter_CH2_V;
            }
            else
                gragh = _isFirstCH1 ? ImagesManager.Transmitter_CH1_mA : ImagesManager.Transmitter_CH2_mA;

            // The controller's no-limit setpoint bounds are passed in, so the point list is built
            // against the controller's range.
            pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Module.Controller.Controller.Entity.SetpointLowerNoLimit, Module.Controller.Controller.Entity.SetpointUpperNoLimit);
        }

        /// <summary>
        /// Saves the profile and stores a new task built from the current settings, keeping the
        /// previous task's instruments. No hardware is touched, and the form closes with OK.
        /// </summary>
        private void NewTransmitterTask_Tapped(object sender, EventArgs e)
        {
            SaveTransmitterProfile();
            GetTransmitterTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            ALVENEX.Documenting.DataAccess.TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates a new task, configures the hardware, stores the task, runs the test in a modal
        /// TypicalTestForm, and restores the controller afterwards.
        /// </summary>
        private void btnNewExecuteTransmitterTask_Tapped(object sender, EventArgs e)
        {
            SaveTransmitterProfile();
            GetTransmitterTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is stored only after the channels load. If loading fails, no record is
            // made and the form stays open.
            if (!LoadTransmitterCH())
                return;
            ALVENEX.Documenting.DataAccess.TableTasks.Add(_task);
            GetTransmitterRunpointList();
            // TRunningInfo collects the diagram, stability type, task, point list, controller and
            // loaded channels prepared by the earlier steps.
            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Module.Controller.Controller.Entity, outputCHs);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;
            // Once the test form closes, the controller goes back to measuring and its saved
            // control parameters are restored.
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Updates the existing task record in place and then runs it. The update happens before
        /// LoadTransmitterCH, so the record keeps the new settings even if loading fails.
        /// DialogResult is not set, so the form stays open after the test, and HighTemTip is
        /// called.
        /// </summary>
        private void RunTransmitterTask_Tapped(object sender, EventArgs e)
        {
            SaveTransmitterProfile();
            GetTransmitterTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            ALVENEX.Documenting.DataAccess.TableTasks.Update(_task);
            if (!LoadTransmitterCH())
                return;
            GetTransmitterRunpointList();
            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Module.Controller.Controller.Entity, outputCHs);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;

            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            HighTemTip();
        }

        /// <summary>
        /// Same sequence as btnNewExecuteTransmitterTask_Tapped: a new task is stored only after
        /// the channels load, and the form closes with OK after the test.
        /// </summary>
        private void ExecuteTransmitterTask_Tapped(object sender, EventArgs e)
        {
            SaveTransmitterProfile();
            GetTransmitterTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            if (!LoadTransmitterCH())
                return;
            ALVENEX.Documenting.DataAccess.TableTasks.Add(_task);
            GetTransmitterRunpointList();
            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Module.Controller.Controller.Entity, outputCHs);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes an existing result. The profile is not saved and the task record is not written.
        /// The result's ProcessResultPointLists are passed so the test continues from the stored
        /// points.
        /// </summary>
        private void ContinueTransmitterTask_Tapped(object sender, EventArgs e)
        {
            GetTransmitterTaskParam();
            if (!LoadTransmitterCH())
                return;
            GetTransmitterRunpointList();
            TRunningInfo info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Module.Controller.Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
    }
}
