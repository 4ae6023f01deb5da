/*
 * Builds and runs the TC task settings screen of the task detail form. InitializeTCComponent fills
 * the working fields, either from the JSON profile saved by the last new task or from an existing
 * task, and builds the list rows. TCRelayout then stacks those rows in the scrolling panel. When
 * the user confirms, SaveTCProfile stores the current choices as defaults for the next new task,
 * and GetTCTaskParam packs them into testInfo. LoadTCCH configures the controller and electrical
 * channels, and GetTCRunpointList builds the running point list, with one or two channel groups
 * depending on whether a second instrument is set.
 */
using ALVENEX.Core.Module;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using TCS = SelreFen.Formulae.Temperature.TCS;
using SelreFen.IO.Log;
using SelreFen.OS;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Its StableType decides two things: whether the device stability row is laid out, and
        /// whether LoadTCCH applies channel stability options. StabilityCriteria.None disables
        /// both.
        /// </summary>
        private DocumentSettingProfile stabilityProfile = new DocumentSettingProfile();
        /// <summary>
        /// In Edit and Continue modes this task is the source of every working value.
        /// NewTCTask_Tapped also reads its Instruments when it builds the replacement task, so it
        /// must be set even in New mode.
        /// </summary>
        TTask _task;
        TResult _result;
        /// <summary>
        /// 用于当两组输出不在一个分度下，两个结果的设定点不相对应的情况下，参与计算误差的设定点选用集合
        /// </summary>
        TResult _otherResult;

        #region TC Component
        ucLabel lblBasicInfo;
        ucListItem liBasicInfo;

        ucLabel lblControlSetting;
        ucListItem liControlSetting;

        ucListItem lblDeviceSetting;
        ucListItem liDevice1;
        ucListItem liDevice2;
        ucListItem liDeviceSetting;
        ucListOptionsItem liDevice1CH;
        ucListOptionsItem liDevice2CH;

        ucLabel lblSetpoints;
        ucListItem liSetpoints;

        ucListItem liIndicationEnable;
        ucListItem liContactEnable;
        ucListItem liOutputEnable;
        ucListOptionsItem liVoltageType;

        ucListItem liControlSlewRate;

        /// <summary>
        /// Selects where InitializeTCComponent reads its values. New and Execute read the saved
        /// profile; Edit and Continue read _task. The same choice decides which handler the
        /// toolbar's bottom button gets.
        /// </summary>
        CreationMode _creationMode;
        int _instrumentCount;
        TInstrument _firstInstrument;
        TInstrument _secondInstrument;
        InstrumentCategory _taskCategory;
        TemperatureUnit _instrumentUnit;
        /// <summary>
        /// Decimal places of the instrument. Controller and channel resolutions use this value plus
        /// one, capped at 3: 1 gives 2, 2 gives 3, and 3 also gives 3.
        /// </summary>
        int _instrumentDecimal;

        //任务保存配置信息
        RTDTaskProfile _rtdProfile = new RTDTaskProfile();
        BimetallicTaskProfile _bimetalProfile = new BimetallicTaskProfile();
        DigitalTaskProfile _digitalProfile = new DigitalTaskProfile();
        FilledTaskProfile _filledProfile = new FilledTaskProfile();
        LiquidTaskProfile _liquidProfile = new LiquidTaskProfile();
        SurfaceTaskProfile _surfaceProfile = new SurfaceTaskProfile();
        SwitchTaskProfile _switchProfile = new SwitchTaskProfile();
        TCTaskProfile _tcProfile = new TCTaskProfile();
        TemperatureControllerTaskProfile _temControlProfile = new TemperatureControllerTaskProfile();
        ThermisterTaskProfile _thermisterProfile = new ThermisterTaskProfile();
        TransformerWindingTaskProfile _transformerProfile = new TransformerWindingTaskProfile();
        TransmitterTaskProfile _transmitterProfile = new TransmitterTaskProfile();
        DoubleContactSwitchProfile _doubleContactSwitchProfile = new DoubleContactSwitchProfile();
        RTDDialGaugeTaskProfile _rtdDialGuageProfile = new RTDDialGaugeTaskProfile();

        /// <summary>
        /// Working copies of the task settings that the rows edit. Stability and offset values are
        /// held after ConvertDiffToInsUnit and go back through ConvertDiffToCelsius whenever they
        /// are saved or handed to TStandardSettings.
        /// </summary>
        string _taskName;
        string _taskNote;
        ProcessMode _stroke;
        int _repeat;
        int _dwellTime;
        int _readingTimes;
        int _readingInterval;
        /// <summary>
        /// Compared against the TemperatureReference values in LoadTCCH. Any value that matches
        /// neither Ext nor DualExt is treated as Int.
        /// </summary>
        byte _controlRefType;
        double _controlOffset;
        double _stability;
        int _stableTime;
        double _controlSlewRate;
        double _deviceStability;
        int _deviceStableTime;
        /// <summary>
        /// True puts the first instrument on channel group A (option index 0) and the second on
        /// group B. False swaps them.
        /// </summary>
        bool _isFirstCH1;
        bool _indicationEnable;
        bool _contactEnable;
        bool _analogOutEnable;
        int _contactCount;
        VoltageType _voltageType;

        /// <summary>
        /// Rebuilt by GetTCTaskParam. A null testInfo after that call tells the caller to stop.
        /// </summary>
        TProcessTestSettings processSetting;
        TStandardSettings standardSetting;
        TTestInfo testInfo;
        TRunningPointList pointList;

        /// <summary>
        /// One channel per instrument, in instrument order. LoadTCCH sets it.
        /// </summary>
        BaseChannel[] outputCHs;
        double firstContactLower;
        double firstContactUpper;
        double secondContactUpper;
        double secondContactLower;

        ucToolBar toolBar;
        ucToolButton btnCopy;
        ucToolButton btnResultView;
        ucPanel pnl;
        ucToolButton btnHart;
        ucToolButton btnDelete;
        ucToolButton btnNewExecute;

        private void InitializeTCComponent()
        {
            // Starts from defaults so that a missing profile file still gives usable values.
            _tcProfile = new TCTaskProfile();
            if (File.Exists(TCTaskProfile.FILEPATH))
            {
                using (StreamReader sw = new StreamReader(TCTaskProfile.FILEPATH))
                {
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    // If the file holds something other than a TCTaskProfile, the "as" cast yields
                    // null and the defaults are kept.
                    _tcProfile = serializer.Deserialize(sw, typeof(TCTaskProfile)) as TCTaskProfile ?? new TCTaskProfile();
                }
            }

            // New and Execute start from the last saved profile, so a new task repeats the
            // previous choices.
            if (_creationMode == CreationMode.New ||
                _creationMode == CreationMode.Execute)
            {
                // Each handler is removed before any is added. Removing a delegate that is not
                // subscribed does nothing, so repeated initialisation never leaves two handlers on
                // one button.
                btnNewExecute.Tapped -= new System.EventHandler(this.btnNewExecuteTCTask_Tapped);
                toolBar.BottomButton.Tapped -= new System.EventHandler(NewTCTask_Tapped);
                toolBar.BottomButton.Tapped -= new System.EventHandler(ExecuteTCTask_Tapped);
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new System.EventHandler(this.btnNewExecuteTCTask_Tapped);
                    toolBar.BottomButton.Tapped += new System.EventHandler(NewTCTask_Tapped);
                }
                else
                {
                    toolBar.BottomButton.Tapped += new System.EventHandler(ExecuteTCTask_Tapped);
                }

                // The saved name is used as a base, and the helper produces the next numbered name
                // from it.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_tcProfile.Name);
                _taskNote = "";

                _stroke = _tcProfile.Stroke;
                _repeat = _tcProfile.Repeat;
                _dwellTime = _tcProfile.DwellTime;
                _readingTimes = _tcProfile.ReadingTimes;
                _readingInterval = _tcProfile.ReadingInterval;

                _controlRefType = _tcProfile.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_tcProfile.Stability);
                _stableTime = _tcProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_tcProfile.ControlOffset);

                _deviceStability = ConvertDiffToInsUnit(_tcProfile.DeviceStability);
                _deviceStableTime = _tcProfile.DeviceStableTime;

                _isFirstCH1 = _tcProfile.IsFirstCH1Group;

                // AddRange appends to whatever the lists already hold; it does not replace them.
                // Profile setpoints are turned into calibration points at the instrument's decimal
                // count.
                _firstSetpoints.AddRange(_tcProfile.FirstSetpoints.GetCalPoints(_instrumentDecimal));
                _secondSetpoints.AddRange(_tcProfile.SecondSetpoints.GetCalPoints(_instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit ||
                _creationMode == CreationMode.Continue)
            {
                // As in the New branch, both handlers are removed first so the button ends up with
                // exactly one of them.
                toolBar.BottomButton.Tapped -= new System.EventHandler(RunTCTask_Tapped);
                toolBar.BottomButton.Tapped -= new System.EventHandler(ContinueTCTask_Tapped);
                if (_creationMode == CreationMode.Edit)
                {
                    toolBar.BottomButton.Tapped += new System.EventHandler(RunTCTask_Tapped);
                }
                else
                {
                    toolBar.BottomButton.Tapped += new System.EventHandler(ContinueTCTask_Tapped);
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

                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;

                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;

                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // Second setpoints are taken only when a second instrument exists. Otherwise that
                // list keeps its current contents.
                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            InitialBasicInfoComponent();
            InitialControlSettingComponent();

            // The section header is a tappable ucListItem rather than a ucLabel, so it can respond
            // through lblDeviceSetting_Tapped.
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;


            // Both device rows share liDevice_OnDraw and liDevice_Tapped and differ only in
            // BindingObject.
            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(this.liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = pnl;

            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new Size(530, 55);
            // This row is built without any null check, so _firstInstrument must be set before
            // this method runs.
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.OptionsTexts = new String[] { "CH1", "CH2" };
            // The two channel selectors always start complementary. With _isFirstCH1 true, device
            // 1 shows CH1 (index 0) and device 2 shows CH2 (index 1).
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.Border = true;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = pnl;

            // With no second instrument, liDevice2 and liDevice2CH stay unassigned. Every later
            // use of them is guarded by the same null check.
            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem();
                liDevice2.Size = new Size(530, 60);
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(this.liDevice_OnDraw);
                liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                liDevice2.Parent = pnl;

                liDevice2CH = new ucListOptionsItem();
                liDevice2CH.Size = new Size(530, 55);
                liDevice2CH.HeadText = _secondInstrument.Name;
                liDevice2CH.OptionCount = 2;
                liDevice2CH.OptionsTexts = new String[] { "CH1", "CH2" };
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
                liDevice2CH.Border = true;
                liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
                liDevice2CH.Parent = pnl;
            }

            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(this.liDeviceSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            liDeviceSetting.Parent = pnl;

            InitialSetpointsComponent();


            // Layout runs last, after every row it positions has been created.
            TCRelayout();
        }
        /// <summary>
        /// Stacks the visible rows top to bottom at x = 5 and keeps scrolling consistent. It must
        /// be called again after any row changes height or visibility.
        /// </summary>
        private void TCRelayout()
        {
            pnl.SuspendLayout();

            // Rows are placed relative to the current scroll position. At position 100, the first
            // header lands at y = -100, which keeps the view where the user left it.
            int baseY = pnl.GetScrollInfo().nPos;
            int addY = -baseY;
            //Control
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, addY);
            addY = addY + lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, addY);
            addY = addY + liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, addY);
            addY = addY + lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, addY);
            addY = addY + liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, addY);
            addY = addY + lblDeviceSetting.Height;

            //Device
            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, addY);
            addY = addY + liDevice1.Height;
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, addY);
                addY = addY + liDevice2.Height;
            }
            // With stability disabled, the device setting row is hidden and takes no vertical
            // space, so the rows below move up.
            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                liDeviceSetting.Visible = true;
                liDeviceSetting.Location = new Point(5, addY);
                addY = addY + liDeviceSetting.Height;
            }
            else
                liDeviceSetting.Visible = false;
            liDevice1CH.Visible = true;
            liDevice1CH.Location = new Point(5, addY);
            addY = addY + liDevice1CH.Height;
            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new Point(5, addY);
                addY = addY + liDevice2CH.Height;
            }

            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, addY);
            addY = addY + lblSetpoints.Height;
            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, addY);
            addY = addY + liSetpoints.Height;

            // addY + baseY is the total content height: with position 100 and rows totalling 700,
            // addY ends at 600 and 700 is passed. The current position and the panel height are
            // passed along with it.
            pnl.SetScrollInfo(new SCROLLINFO(baseY, pnl.Height, 0, addY + baseY));
            pnl.ResumeLayout();
        }

        //保存任务设置
        private void SaveTCProfile()
        {
            // Stores every working value as the default for the next new task, including the name
            // that the next New will number from.
            _tcProfile.Name = _taskName;
            _tcProfile.Stroke = _stroke;
            _tcProfile.Repeat = _repeat;
            _tcProfile.DwellTime = _dwellTime;
            _tcProfile.ReadingTimes = _readingTimes;
            _tcProfile.ReadingInterval = _readingInterval;
            _tcProfile.ControllerRefType = _controlRefType;
            _tcProfile.Stability = ConvertDiffToCelsius(_stability);
            _tcProfile.StableTime = _stableTime;
            _tcProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);

            _tcProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _tcProfile.DeviceStableTime = _deviceStableTime;
            _tcProfile.IsFirstCH1Group = _isFirstCH1;

            _tcProfile.FirstSetpoints = _firstSetpoints.GetSetpointsArray();
            // With one instrument, the second setpoints keep whatever the profile held before and
            // are saved unchanged.
            if (_secondInstrument != null)
                _tcProfile.SecondSetpoints = _secondSetpoints.GetSetpointsArray();

            // The false argument overwrites the file rather than appending to it, so the file
            // holds exactly one JSON profile.
            using (StreamWriter sw = new StreamWriter(TCTaskProfile.FILEPATH, false))
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                serializer.Serialize(sw, _tcProfile);
            }
        }

        private void GetTCTaskParam()
        {
            if (_firstInstrument != null && _secondInstrument != null)
            {
                // Two devices must share an input unit. On a mismatch, the method returns before
                // building any settings and leaves testInfo null.
                if (_firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_TwoDeviceUnitDiff"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    testInfo = null;
                    return;
                }
            }

            // The overload is chosen by instrument count, so the second setpoint list is only
            // passed when a second instrument exists.
            if (_secondInstrument != null)
                processSetting = new TProcessTestSettings(_stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval, _firstSetpoints, _secondSetpoints);
            else
                processSetting = new TProcessTestSettings(_stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval, _firstSetpoints);

            // Tolerances and offset are converted back from the instrument unit and narrowed to
            // float before they are stored in the standard settings.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability),
                (UInt16)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100,
                _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (UInt16)_deviceStableTime);

            testInfo = new TTestInfo(processSetting, standardSetting);
        }

        /// <summary>
        /// Configures hardware for the run. It returns false after showing a warning at the first
        /// step that fails. Steps already applied before that point, such as the controller
        /// reference, remain in effect.
        /// </summary>
        private bool LoadTCCH()
        {
            TemperatureReference tr = TemperatureReference.Int;
            if (_controlRefType == (byte)TemperatureReference.Ext)
                tr = TemperatureReference.Ext;
            else if (_controlRefType == (byte)TemperatureReference.DualExt)
                tr = TemperatureReference.DualExt;

            if (!Controller.Entity.SetControlTemperatureReference(tr))
            {
                // Which failure text is shown depends only on whether the raw byte is zero.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"),
                    StringsManager.GetString("ATC_Task_Title"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            // The internal reference sets the controller's own resolution. Ext and DualExt store
            // the external resolution instead and pass tr to the controller.
            if (tr == TemperatureReference.Int)
            {
                int decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals);
            }
            else
            {
                int decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals, tr);
            }

            // If the controller's unit differs from the instrument's, the system temperature unit
            // is switched to the instrument's unit.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            if (_secondInstrument == null)
            {
                // A single instrument gets one channel: CHA_TC when _isFirstCH1 is true, otherwise
                // CHB_TC.
                outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_TC : ElectricalChannel.CHB_TC };
                // The instrument must be a TCInstrument; the as cast yields null for any other
                // type.
                TCInstrument firstInstrument = _firstInstrument as TCInstrument;
                // The fixed CJC value is converted from the instrument's input unit to Celsius.
                // The table is looked up by the description text of the instrument's TCType enum
                // value.
                ElectricChannelParams Params = new TCParams(_isFirstCH1 ? Module.Electric.Enums.ChannelGroup.CHA : Module.Electric.Enums.ChannelGroup.CHB,
                                             firstInstrument.CJCType,
                                             (float)Unit.Convert(firstInstrument.FixedCJC, firstInstrument.InputInfo.Unit, TemperatureUnit.C),
                                             TCS.TC.GetTCByName(firstInstrument.TCType.GetEnumDescription()));
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, Params))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"),
                       StringsManager.GetString("ATC_Task_Title"),
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Warning);
                    return false;
                }

                int decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = decimals;
                Electricity.Entity.SetCH1TempDecimals(decimals);
            }
            else
            {
                TCInstrument firstInstrument = _firstInstrument as TCInstrument;
                TCInstrument secondInstrument = _secondInstrument as TCInstrument;
                // The first instrument takes the group chosen by _isFirstCH1 and the second takes
                // the other, so the two channels never coincide.
                outputCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_TC : ElectricalChannel.CHB_TC, _isFirstCH1 ? ElectricalChannel.CHB_TC : ElectricalChannel.CHA_TC };
                ElectricChannelParams firstElectricParams = new TCParams(_isFirstCH1 ? Module.Electric.Enums.ChannelGroup.CHA : Module.Electric.Enums.ChannelGroup.CHB,
                                             firstInstrument.CJCType,
                                             (float)Unit.Convert(firstInstrument.FixedCJC, firstInstrument.InputInfo.Unit, TemperatureUnit.C),
                                             TCS.TC.GetTCByName(firstInstrument.TCType.GetEnumDescription()));
                ElectricChannelParams secondElectricParams = new TCParams(_isFirstCH1 ? Module.Electric.Enums.ChannelGroup.CHB : Module.Electric.Enums.ChannelGroup.CHA,
                           secondInstrument.CJCType,
                           (float)Unit.Convert(secondInstrument.FixedCJC, secondInstrument.InputInfo.Unit, TemperatureUnit.C),
                           TCS.TC.GetTCByName(secondInstrument.TCType.GetEnumDescription()));
                // Both channels are loaded in one call. A single false result rejects the whole
                // pair.
                if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, firstElectricParams, outputCHs[1] as ElectricalChannel, secondElectricParams))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }

                // Both channel resolutions use the same capped decimal count.
                int decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = decimals;
                Electricity.Entity.SetCH1TempDecimals(decimals);
                Electricity.Entity.SetCH2TempDecimals(decimals);
            }

            if (stabilityProfile.StableType != StabilityCriteria.None)
            {
                //通道稳定性设置
                ElectricityStabilityOptions options = new ElectricityStabilityOptions((double)(float)_deviceStability, _deviceStableTime / 60f);
                ElectricitySettings.ChannelStabilityOptions = options;
                // Samples are refreshed after the new stability options are stored.
                Electricity.Entity.ReUpdateSamples();
            }

            return true;
        }

        /// <summary>
        /// Builds the point list for the run and picks the wiring picture to match: one group uses
        /// the picture for the chosen channel, and two groups use the combined picture. The
        /// controller's setpoint limits bound the points.
        /// </summary>
        private void GetTCRunpointList()
        {
            if (_secondInstrument == null)
            {//单组通道
                gragh = _isFirstCH1 ? ImagesManager.TC_CH1 : ImagesManager.TC_CH2;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {//双组通道
                gragh = ImagesManager.TC_Both;
                pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }


        private void NewTCTask_Tapped(object sender, EventArgs e)
        {
            // The profile is saved before validation, so the choices are kept even when the unit
            // check below stops the task from being created.
            SaveTCProfile();

            // GetTCTaskParam reports a failure only through testInfo, which is why it is checked
            // for null right after the call.
            GetTCTaskParam();
            if (testInfo == null)
                return;

            // The new task reuses the instruments of the current _task, so they carry over into
            // the stored task.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add((DITask)_task);

            // The OK result is set only after the task has been added to the table.
            this.DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
