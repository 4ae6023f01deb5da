/*
 * Sets up and runs thermistor tests and also prepares the temperature-controller task view.
 * LoadThermisterCH sets the controller's temperature reference and display decimals, then loads
 * one or two RTD channels with NTC parameters taken from the selected instruments.
 * GetThermisterRunpointList picks the wiring image and builds the setpoint list. Each button
 * handler calls SaveThermisterProfile and/or GetThermisterTaskParam, then loads channels, builds
 * run points and opens a modal TypicalTestForm. These methods hand data to each other through
 * shared fields such as testInfo, _task, outputCHs, gragh and pointList, so the call order
 * matters. The controller part reads a JSON profile, binds toolbar handlers by creation mode,
 * fills the form fields, lays out the panel and can write the profile back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Documenting.Instruments;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.UI.Documenting.Test;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.NTCS;
namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region 加载控制器
        /// <summary>
        /// 加载控制器
        /// </summary>
        /// <returns></returns>
        private bool LoadThermisterCH()
        {
            // 设置输入类型
            TemperatureReference reference = TemperatureReference.Int;
            // _controlRefType maps as 1 → Ext, 2 → DualExt; 0 and any other value keep the
            // internal reference.
            if (_controlRefType == 1)
                reference = TemperatureReference.Ext;
            else if (_controlRefType == 2)
                reference = TemperatureReference.DualExt;
            // The warning text is the inner-failure one only when _controlRefType is 0; every
            // other value shows the external text. Returning false makes each caller stop before
            // building run points or opening a test.
            if (!Controller.Entity.SetControlTemperatureReference(reference))
            {
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // 设置控制温度显示分辨率
            int resolution;
            if (reference == TemperatureReference.Int)
            {
                // The resolution is one more than the instrument's decimals, capped at 3: decimals
                // 1 gives 2, decimals 2 gives 3, decimals 4 gives 3. The internal reference stores
                // it as ControlResolution and calls the overload without a reference.
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution);
            }
            else
            {
                // Ext and DualExt store the value as ExternalResolution and pass the reference, so
                // the decimals are applied for that reference.
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution, reference);
            }
            // 控制器温度单位与仪表单位不同时，设置成系统温度单位
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;
            // 加载通道
            if (_secondInstrument == null)
            {
                // Single instrument: only one channel is loaded. _isFirstCH1 true selects CHA_RTD
                // and group CHA, false selects CHB_RTD and group CHB.
                ThermistorInstrument firstIns = _firstInstrument as ThermistorInstrument;
                outputCHs = new BaseChannel[1];
                outputCHs[0] = _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD;
                // The serial number fills the three identity arguments. The input range Lrv..Urv
                // is converted from the instrument's input unit to Celsius, while the unit id
                // passed is still the instrument's own. Param1 to Param3 are the sensor
                // coefficients.
                NTC firstNTC = new NTC(string.Empty, firstIns.SN, firstIns.SN, firstIns.SN, firstIns.InputInfo.Unit.Id, Unit.Convert(firstIns.InputInfo.Lrv, firstIns.InputInfo.Unit, TemperatureUnit.C), Unit.Convert(firstIns.InputInfo.Urv, firstIns.InputInfo.Unit, TemperatureUnit.C), firstIns.Param1, firstIns.Param2, firstIns.Param3);
                // The channel group must match the channel picked above. WiredType is cast
                // straight to the Wires enum.
                ElectricChannelParams ch1Params = new RTDParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, (Wires)firstIns.WiredType, firstNTC, firstIns.SN);
                // When loading fails the method returns false. The reference and decimals already
                // sent to the controller are not undone here.
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, ch1Params))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // The same capped resolution, decimals + 1 up to 3, is used for the channel
                // temperature display and saved to ElectricitySettings.
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = resolution;
                Electricity.Entity.SetCH1TempDecimals(resolution);
            }
            else
            {
                // Two instruments: the first goes on the group named by _isFirstCH1 and the second
                // on the other group. For example, _isFirstCH1 false puts the first on CHB and the
                // second on CHA.
                outputCHs = new BaseChannel[2];
                outputCHs[0] = _isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD;
                outputCHs[1] = _isFirstCH1 ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHA_RTD;
                ThermistorInstrument firstIns = _firstInstrument as ThermistorInstrument;
                ThermistorInstrument secondIns = _secondInstrument as ThermistorInstrument;
                NTC firstNTC = new NTC(string.Empty, firstIns.SN, firstIns.SN, firstIns.SN, firstIns.InputInfo.Unit.Id, Unit.Convert(firstIns.InputInfo.Lrv, firstIns.InputInfo.Unit, TemperatureUnit.C), Unit.Convert(firstIns.InputInfo.Urv, firstIns.InputInfo.Unit, TemperatureUnit.C), firstIns.Param1, firstIns.Param2, firstIns.Param3);
                NTC secondNTC = new NTC(string.Empty, secondIns.SN, secondIns.SN, secondIns.SN, secondIns.InputInfo.Unit.Id, Unit.Convert(secondIns.InputInfo.Lrv, secondIns.InputInfo.Unit, TemperatureUnit.C), Unit.Convert(secondIns.InputInfo.Urv, secondIns.InputInfo.Unit, TemperatureUnit.C), secondIns.Param1, secondIns.Param2, secondIns.Param3);
                ElectricChannelParams ch1Params = new RTDParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, (Wires)firstIns.WiredType, firstNTC, firstIns.SN);
                ElectricChannelParams ch2Params = new RTDParams(_isFirstCH1 ? ChannelGroup.CHB : ChannelGroup.CHA, (Wires)secondIns.WiredType, secondNTC, secondIns.SN);
                // Both channels are loaded in one call, and a single failure result stops the
                // whole load.
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, ch1Params, outputCHs[1] as ElectricalChannel, ch2Params))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = resolution;
                Electricity.Entity.SetCH1TempDecimals(resolution);
                // Both channel displays get the same resolution, because both sensors come from
                // the same instrument decimal setting.
                Electricity.Entity.SetCH2TempDecimals(resolution);
            }
            // Channel stability options are set only when a stability criterion is chosen. With
            // None, the options already in ElectricitySettings stay as they were.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                // 监测设备设置
                ElectricityStabilityOptions hotOptions = new ElectricityStabilityOptions(Convert.ToSingle(_deviceStability), Convert.ToUInt16((ushort)_deviceStableTime / 60));
                // The stable time is cast to ushort and then divided by 60 in integer arithmetic,
                // so 150 seconds becomes 2 and 59 becomes 0. ReUpdateSamples is called only after
                // the new options are stored.
                ElectricitySettings.ChannelStabilityOptions = hotOptions;/*重设通道稳定性条件*/
                Electricity.Entity.ReUpdateSamples();
            }
            return true;
        }
        #endregion

        #region 创建运行点
        /// <summary>
        /// 生成运行点激励方式
        /// </summary>
        private void GetThermisterRunpointList()
        {
            // The single-channel image follows _isFirstCH1. The two-channel case uses the Both
            // image and passes both setpoint lists. Both cases bound the setpoints with the
            // controller's lower and upper limits.
            if (_secondInstrument == null)
            {
                gragh = _isFirstCH1 ? ImagesManager.Thermistor_CH1 : ImagesManager.Thermistor_CH2;
                // Repeat, dwell, reading count and reading interval are narrowed to ushort for
                // TRunningPointList.
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                gragh = ImagesManager.Thermistor_Both;
                pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }
        #endregion

        #region 单个测试通道参数逻辑
        /// <summary>
        /// 创建热敏电阻任务
        /// </summary>
        private void NewThermisterTask_Tapped(object sender, EventArgs e)
        {
            // 记录测试参数
            SaveThermisterProfile();
            // 创建任务
            GetThermisterTaskParam();
            // When testInfo is still null after GetThermisterTaskParam, nothing is stored and the
            // form stays open.
            if (testInfo == null) return;
            // The new TTask reuses the instrument list of the current _task and then replaces it,
            // so later steps work on the new object.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // This handler only stores the task. It never loads channels or runs a test, and
            // setting DialogResult closes the form.
            TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 创建后执行测试
        /// </summary>
        private void btnNewExecuteThermisterTask_Tapped(object sender, EventArgs e)
        {
            // 记录测试参数
            SaveThermisterProfile();
            // 记录任务
            GetThermisterTaskParam();
            if (testInfo == null) return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is stored after the channels are loaded. If loading fails, nothing is
            // stored and the form stays open because DialogResult is not set.
            // 加载通道
            if (!LoadThermisterCH())
                return;
            TableTasks.Add(_task);
            // 线路图片和运行点参数
            GetThermisterRunpointList();
            // 初始化执行
            TRunningInfo runInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            // The test form is modal. After it closes it is disposed, and the controller is put
            // back to measuring with its control parameters restored, however the test ended.
            TestForm unitTestForm = new TypicalTestForm(_task.Name, runInfo);
            unitTestForm.ShowDialog();
            unitTestForm.Dispose();
            unitTestForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            // 关闭窗体
            DialogResult = DialogResult.OK;
        }

        #region 继续执行
        /// <summary>
        /// 运行热敏电阻任务
        /// </summary>
        private void RunThermisterTask_Tapped(object sender, EventArgs e)
        {
            // 记录测试参数
            SaveThermisterProfile();
            // 记录任务
            GetThermisterTaskParam();
            if (testInfo == null) return;
            // Editing changes the existing task in place and saves it with TableTasks.Update. This
            // happens before the channels are loaded, so the edits are kept even if loading fails.
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            // 加载通道
            if (!LoadThermisterCH())
                return;
            // 线路图片和运行点参数
            GetThermisterRunpointList();
            // 初始化执行
            TRunningInfo runInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm unitTestForm = new TypicalTestForm(_task.Name, runInfo);
            unitTestForm.ShowDialog();
            unitTestForm.Dispose();
            unitTestForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // HighTemTip runs after the test and the controller reset. DialogResult is not set
            // here, so the form stays open.
            HighTemTip();
        }

        /// <summary>
        /// 执行任务
        /// </summary>
        private void ExecuteThermisterTask_Tapped(object sender, EventArgs e)
        {
            // 记录测试参数
            SaveThermisterProfile();
            // 记录任务
            GetThermisterTaskParam();
            if (testInfo == null) return;
            // As with create-and-execute, a fresh task is stored only after LoadThermisterCH
            // succeeds.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // 加载通道
            if (!LoadThermisterCH())
                return;
            TableTasks.Add(_task);
            // 线路图片和运行点参数
            GetThermisterRunpointList();
            // 初始化执行
            TRunningInfo runInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm unitTestForm = new TypicalTestForm(_task.Name, runInfo);
            unitTestForm.ShowDialog();
            unitTestForm.Dispose();
            unitTestForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            // 关闭窗体
            DialogResult = DialogResult.OK;
        }
        #endregion

        #region 任务继续执行
        /// <summary>
        /// 继续执行任务
        /// </summary>
        private void ContinueThermisterTask_Tapped(object sender, EventArgs e)
        {
            // 记录任务
            GetThermisterTaskParam();
            // Continuing skips SaveThermisterProfile and stores nothing. It reuses the existing
            // _task and only rebuilds the channels and run points.
            if (testInfo == null) return;
            // 加载通道
            if (!LoadThermisterCH())
                return;
            // 线路图片和运行点参数
            GetThermisterRunpointList();
            // 初始化执行
            TRunningInfo runInfo = null;
            // With two or more instruments, earlier result point lists are handed to the run so
            // measuring resumes from them. The list that belongs to the first instrument (matched
            // through _result.DUTId) is passed first, and _otherResult fills the other slot.
            if (_task.InstrumentsCount >= 2)
            {
                // 如果是第一个通道被测位置则将结果绑定到第一个
                if (_result.DUTId == _task.Instruments[0].Id)
                    runInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
                else
                    runInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
            }
            else
            {
                //单通道测试则启动
                runInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
            }
            TestForm unitTestForm = new TypicalTestForm(_task.Name, runInfo);
            unitTestForm.ShowDialog();
            unitTestForm.Dispose();
            unitTestForm = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // As in the edit run, the form stays open after the test and HighTemTip follows the
            // controller reset.
            HighTemTip();
        }
        #endregion
        #endregion

        #region 主逻辑
        /// <summary>
        /// 温度控制器任务逻辑
        /// </summary>
        private void InitializeTemControllerComponent()
        {
            // 加载控制器控制配置
            _temControlProfile = new TemperatureControllerTaskProfile();
            // A missing profile file leaves the default TemperatureControllerTaskProfile in place.
            if (File.Exists(TemperatureControllerTaskProfile.FILEPATH))
            {
                using (StreamReader file = new StreamReader(TemperatureControllerTaskProfile.FILEPATH))
                {
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    // If the JSON deserializes to null or to another type, the `as` and `??` fall
                    // back to a new default profile, so _temControlProfile is never null after
                    // this.
                    _temControlProfile = serializer.Deserialize(file, typeof(TemperatureControllerTaskProfile)) as TemperatureControllerTaskProfile ?? new TemperatureControllerTaskProfile();
                }
            }
            // 构造任务配置参数
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                // new 需要更新工具条创建按钮
                btnNewExecute.Tapped -= btnNewExecuteControllerTask_Tapped;
                // New shows btnNewExecute with the Start image and sends the bottom button to
                // NewTemControllerTask_Tapped. Execute only sends the bottom button to
                // ExecuteTemControllerTask_Tapped.
                toolBar.BottomButton.Tapped -= NewTemControllerTask_Tapped;
                toolBar.BottomButton.Tapped -= ExecuteTemControllerTask_Tapped;
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    // Handlers are attached with "+=" after the same ones are taken off above, so
                    // each call of this method leaves one subscription.
                    btnNewExecute.Tapped += btnNewExecuteControllerTask_Tapped;
                    toolBar.BottomButton.Tapped += NewTemControllerTask_Tapped;
                }
                else
                    toolBar.BottomButton.Tapped += ExecuteTemControllerTask_Tapped;
                // 参数
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_temControlProfile.Name);
                // New and Execute fill the fields from the saved profile. The task name is derived
                // from the profile's name through TaskHelper, and the note starts empty.
                _taskNote = "";
                _stroke = _temControlProfile.Stroke;
                _repeat = _temControlProfile.Repeat;
                _dwellTime = _temControlProfile.DwellTime;
                _readingTimes = _temControlProfile.ReadingTimes;
                _readingInterval = _temControlProfile.ReadingInterval;
                _controlRefType = _temControlProfile.ControllerRefType;
                // Tolerance, offset, slew rate and device stability are converted with
                // ConvertDiffToInsUnit here and with ConvertDiffToCelsius in
                // SaveTemControllerProfile. The two conversions must stay inverse, or the values
                // drift on each save and reload.
                _stability = ConvertDiffToInsUnit(_temControlProfile.Stability);
                _stableTime = _temControlProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_temControlProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_temControlProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_temControlProfile.DeviceStability);
                _deviceStableTime = _temControlProfile.DeviceStableTime;
                _isFirstCH1 = _temControlProfile.IsFirstContactCH1Group;
                // New tasks always start with indication enabled and contacts disabled, whatever
                // the profile holds.
                _indicationEnable = true;
                _contactEnable = false;
                // AddRange appends to _firstSetpoints, so any points already in the list are kept
                // ahead of the profile's points.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_temControlProfile.FirstSetpoints, _instrumentDecimal));
            }
            // 编辑和继续时需要重新绑定创建按钮
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit sends the bottom button to RunTemControllerTask_Tapped and Continue sends
                // it to ContinueTemControllerTask_Tapped. Handlers are removed first for the same
                // reason as in the New branch.
                toolBar.BottomButton.Tapped -= RunTemControllerTask_Tapped;
                toolBar.BottomButton.Tapped -= ContinueTemControllerTask_Tapped;
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunTemControllerTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueTemControllerTask_Tapped;
                // 参数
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
                // The slew rate comes from the first contact setting when that list exists and is
                // not empty. Otherwise it falls back to the profile's ControlSpeed.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0 ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _temControlProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                // Edit and Continue take the setpoints and the indication and contact flags from
                // the stored task rather than from the profile.
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                //--------接触系列设备参数--------
                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }
            // The components are initialized after all fields are set. TemControllerRelayout then
            // reads _contactEnable and _indicationEnable to decide which rows to show.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();
            // 重排布
            TemControllerRelayout();
        }

        /// <summary>
        /// 重排布 ReLayout
        /// </summary>
        private void TemControllerRelayout()
        {
            // Layout is suspended while the rows are moved. Drawing starts at minus the current
            // scroll position so the view keeps its place, and iDrawY adds up each visible row's
            // height.
            pnl.SuspendLayout();
            int y = pnl.GetScrollInfo().nPos;
            int iDrawY = -y;
            #region 基本信息
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, iDrawY);
            iDrawY += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, iDrawY);
            iDrawY += liBasicInfo.Height;
            #endregion
            #region 控制器设置
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, iDrawY);
            iDrawY += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, iDrawY);
            iDrawY += liControlSetting.Height;
            #endregion
            #region 待测设备设置
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, iDrawY);
            iDrawY += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, iDrawY);
            iDrawY += liDevice1.Height;
            // The general device-setting row is always hidden in the controller layout, and only
            // liDevice1 is shown.
            liDeviceSetting.Visible = false;
            #endregion
            #region 设备接触1 设备接触2
            // The contact count of the controller instrument decides the contact rows. With 0, all
            // contact rows are hidden and indication is forced on. With 1 or 2, the enable row is
            // shown, and the slew-rate and contact rows appear only when contacts are enabled.
            _contactCount = (_firstInstrument as TemperatureControllerInstrument).ContactCount;
            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new Point(5, iDrawY);
                iDrawY += liContactEnable.Height;
                if (_contactEnable)
                {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new Point(5, iDrawY);
                    iDrawY += liControlSlewRate.Height;
                    // The contact row header shows the instrument's FirstContact value as text. A
                    // second row appears only when there are exactly two contacts.
                    liDevice1CH.HeadText = (_firstInstrument as TemperatureControllerInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new Point(5, iDrawY);
                    iDrawY += liDevice1CH.Height;
                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as TemperatureControllerInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new Point(5, iDrawY);
                        iDrawY += liDevice2CH.Height;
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
                liControlSlewRate.Visible = false;
                liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                // Forcing indication on without contacts keeps the setpoints row visible below.
                _indicationEnable = true;
            }
            #endregion
            #region 启用控制器显示
            liIndicationEnable.Visible = true;
            liIndicationEnable.Location = new Point(5, iDrawY);
            iDrawY += liIndicationEnable.Height;
            #endregion
            #region 测试设置点
            lblSetpoints.Visible = false;

            // The setpoints row takes space only when indication is enabled. Otherwise it is
            // hidden and adds no height.
            if (_indicationEnable)
            {
                liSetpoints.Visible = true;
                liSetpoints.Location = new Point(5, iDrawY);
                iDrawY += liSetpoints.Height;
            }
            else
                liSetpoints.Visible = false;
            #endregion
            // The scroll maximum is the full content height, iDrawY + y, and the page size is the
            // panel height. For example, y 40 and a last row ending at 360 on screen give a
            // maximum of 400.
            pnl.SetScrollInfo(new SCROLLINFO(y, pnl.Height, 0, iDrawY + y));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// 保存温度控制器配置文件
        /// </summary>
        private void SaveTemControllerProfile()
        {
            // The current form fields are copied into the loaded profile object, so any profile
            // members not set here keep the values read at start-up.
            _temControlProfile.Name = _taskName;
            _temControlProfile.Stroke = _stroke;
            _temControlProfile.Repeat = _repeat;
            _temControlProfile.DwellTime = _dwellTime;
            _temControlProfile.ReadingTimes = _readingTimes;
            _temControlProfile.ReadingInterval = _readingInterval;
            _temControlProfile.ControllerRefType = _controlRefType;
            _temControlProfile.Stability = ConvertDiffToCelsius(_stability);
            _temControlProfile.StableTime = _stableTime;
            _temControlProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _temControlProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _temControlProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _temControlProfile.DeviceStableTime = _deviceStableTime;
            _temControlProfile.IsFirstContactCH1Group = _isFirstCH1;
            // The setpoint list is turned into an array through TaskHelper before serializing.
            _temControlProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // Append is false, so the JSON file is overwritten completely on each save. The same
            // path is read back in InitializeTemControllerComponent.
            using (StreamWriter file = new StreamWriter(TemperatureControllerTaskProfile.FILEPATH, false))
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                serializer.Serialize(file, _temControlProfile);
            }
        }
        #endregion
    }
}
