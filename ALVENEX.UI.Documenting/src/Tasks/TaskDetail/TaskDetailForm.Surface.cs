/*
 * Sets up and runs one kind of temperature task in the task detail form, from a saved JSON profile
 * or from a stored task. The constructor settles the creation mode, the one or two instruments,
 * the unit and the decimals. InitializeSurfaceComponent fills the editable fields, hooks the
 * bottom-button handler that fits the mode and builds the list items that SurfaceRelayout stacks
 * in the scrolling panel. Each handler builds settings through GetSurfaceTaskParam and stops if
 * the two devices' units differ. It may then store the task, prepare the controller and channels
 * in LoadSurfaceCH, build the point list and show the test form modally. The editor fields hold
 * tolerances in the instrument unit, while the profile and the task settings hold them in Celsius.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ALVENEX.UI;
using ALVENEX.UI.Components;
using ALVENEX.UI.Base;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using Newtonsoft.Json;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.Core;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.UI.Documenting.Test.Methods;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Resources;
using ALVENEX.Documenting.Serialization.DITasks;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Setpoints for the first and second device. They come from the profile, rounded through
        /// GetCalPoints to _instrumentDecimal, or straight from the task, and are passed unchanged
        /// into the process settings, the running point list and the saved profile.
        /// </summary>
        private List<TPoint> _firstSetpoints = new List<TPoint>();
        private List<TPoint> _secondSetpoints = new List<TPoint>();

        private List<TContactTestSettings> contactSetting = new List<TContactTestSettings>();
        private BaseChannel[] contactCHs = null;

        private BaseChannel[] electricCHs = null;
        private double firstContact = 0;
        private double secondContact = 0;

        private Image gragh = null;
        private List<TContactRunningPoint> contactRunningPoints = new List<TContactRunningPoint>();

        private ALVENEX.UI.HART.ucHartMenu _hartMenu = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor for continuing a two-device run. _otherResult holds the other device's
        /// result, and ContinueSurfaceTask_Tapped reads it whenever the task has two or more
        /// instruments. Because this(result) runs first, the whole form is built before
        /// _otherResult is assigned.
        /// </summary>
        public TaskDetailForm(TResult result, TResult other)
            : this(result)
        {
            _otherResult = other;
        }

        /// <summary>
        /// Opens the task of an earlier result in Continue mode. The chained constructor, including
        /// InitialForm, runs before _result is assigned, so code reached from InitialForm sees
        /// _result as null; _result is read later, when the continue button is tapped.
        /// </summary>
        public TaskDetailForm(TResult result)
            : this(result.Task, CreationMode.Continue)
        {
            _result = result;
        }

        public TaskDetailForm(TTask task, CreationMode mode)
        {
            InitializeComponent();
            SuspendLayout();
            // Both tool bar buttons get DialogResult.None so tapping them does not close the modal
            // form by itself; each handler sets DialogResult only when the form should really
            // close.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
            // The stability profile starts with defaults. A saved JSON file replaces them, and a
            // file that deserializes to null or to another type falls back to defaults through the
            // as and ?? pair.
            stabilityProfile = new DocumentSettingProfile();
            if (File.Exists(DocumentSettingProfile.FILEPATH))
            {
                using (StreamReader preStream = new StreamReader(DocumentSettingProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    stabilityProfile = serializer.Deserialize(preStream, typeof(DocumentSettingProfile)) as DocumentSettingProfile ?? new DocumentSettingProfile();
                }
            }
            // Each mode decides which side buttons show and which image the bottom button carries:
            // New shows Ok, the other modes Start. Only Edit keeps delete, copy and result view,
            // and it shows the last only for a task that has been executed.
            if (mode == CreationMode.New)
            {
                btnDelete.Visible = btnResultView.Visible = btnCopy.Visible = false;
                toolBar.BottomButton.Image = ImagesManager.Ok;
            }
            else if (mode == CreationMode.Edit)
            {
                btnCopy.Image = ImagesManager.File_Copy;
                btnResultView.Image = ImagesManager.ResultView;
                btnDelete.Image = ImagesManager.File_Delete;
                // The results of a task are there once it has been run.
                btnResultView.Visible = task.IsExecuted;
                toolBar.BottomButton.Image = ImagesManager.Start;
            }
            else if (mode == CreationMode.Execute)
            {
                btnDelete.Visible = btnResultView.Visible = btnCopy.Visible = false;
                toolBar.BottomButton.Image = ImagesManager.Start;
            }
            else if (mode == CreationMode.Continue)
            {
                btnDelete.Visible = btnResultView.Visible = btnCopy.Visible = false;
                toolBar.BottomButton.Image = ImagesManager.Start;
            }
            // The tool bar leaves its custom bottom button hidden; every mode gives it an image above.
            toolBar.BottomButton.Visible = true;
            _creationMode = mode;
            _task = task;
            _instrumentCount = _task.Instruments.Count;
            // Exactly two instruments make a two-device task, and an EmptyInstrument in either
            // slot turns the category to None. Any other count uses only the first instrument, so
            // Instruments must hold at least one entry.
            if (_instrumentCount == 2)
            {
                _firstInstrument = _task.Instruments[0];
                _secondInstrument = _task.Instruments[1];
                if (_firstInstrument is EmptyInstrument || _secondInstrument is EmptyInstrument)
                    _taskCategory = InstrumentCategory.None;
                else
                    _taskCategory = _firstInstrument.Category;
            }
            else
            {
                _firstInstrument = _task.Instruments[0];
                _secondInstrument = null;
                _taskCategory = _firstInstrument.Category;
            }
            // With category None the unit falls back to C with 2 decimals. Otherwise the unit
            // comes from the first device and the decimals are the larger of the two devices'
            // values. For example, 2 and 3 give 3, so setpoint rounding keeps the finer
            // resolution.
            if (_taskCategory == InstrumentCategory.None)
            {
                _instrumentUnit = TemperatureUnit.C;
                _instrumentDecimal = 2;
            }
            else
            {
                _instrumentUnit = (TemperatureUnit)_firstInstrument.InputInfo.Unit;
                _instrumentDecimal = _secondInstrument == null
                    ? _firstInstrument.InputInfo.Decimals
                    : Math.Max(_firstInstrument.InputInfo.Decimals, _secondInstrument.InputInfo.Decimals);
            }
            // InitialForm runs only after mode, task, instruments, unit and decimals are set, so
            // it can rely on all of them.
            InitialForm();
            ResumeLayout(false);
        }

        /// <summary>
        /// Cancel path. It removes the result cache directory and everything in it, if the
        /// directory exists, and setting DialogResult then closes the modal form with Cancel.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (Directory.Exists(TestMethod.ResultCachePath))
                Directory.Delete(TestMethod.ResultCachePath, true);
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeSurfaceComponent()
        {
            // The profile fields seed a new task. The stored task's fields are used instead in
            // Edit and Continue.
            _surfaceProfile = new SurfaceTaskProfile();
            // When no saved profile exists, the defaults of a new SurfaceTaskProfile are used.
            // Deserialize returns null for an empty file, and the defaults are then kept.
            if (File.Exists(SurfaceTaskProfile.FILEPATH))
            {
                using (StreamReader preStream = new StreamReader(SurfaceTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _surfaceProfile = serializer.Deserialize(preStream, typeof(SurfaceTaskProfile)) as SurfaceTaskProfile ?? new SurfaceTaskProfile();
                }
            }
            // New and Execute start from the profile. The handlers are removed before they are
            // added again; removing a delegate that is not subscribed does nothing, so a repeated
            // call still leaves a single subscription. Only New shows btnNewExecute, which creates
            // and runs at once, while its bottom button only creates. In Execute the bottom button
            // creates and runs.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                btnNewExecute.Tapped -= new EventHandler(btnNewExecuteSurfaceTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(NewSurfaceTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ExecuteSurfaceTask_Tapped);
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteSurfaceTask_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(NewSurfaceTask_Tapped);
                }
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ExecuteSurfaceTask_Tapped);
                // The name is derived from the last name saved in the profile, with its number
                // raised by TaskHelper, and the note starts empty.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber( _surfaceProfile.Name );
                _taskNote = "";
                _stroke = _surfaceProfile.Stroke;
                _repeat = _surfaceProfile.Repeat;
                _dwellTime = _surfaceProfile.DwellTime;
                _readingTimes = _surfaceProfile.ReadingTimes;
                _readingInterval = _surfaceProfile.ReadingInterval;
                _controlRefType = _surfaceProfile.ControllerRefType;
                // The profile holds stability, offset and device stability in Celsius
                // (SaveSurfaceProfile converts them back), so they are converted to the instrument
                // unit here. Times and counts need no conversion.
                _stability = this.ConvertDiffToInsUnit(_surfaceProfile.Stability);
                _stableTime = _surfaceProfile.StableTime;
                _controlOffset = this.ConvertDiffToInsUnit(_surfaceProfile.ControlOffset);
                _deviceStability = this.ConvertDiffToInsUnit(_surfaceProfile.DeviceStability);
                _deviceStableTime = _surfaceProfile.DeviceStableTime;
                // Profile setpoints go through GetCalPoints with _instrumentDecimal. The second
                // list is filled even when there is only one device.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints( _surfaceProfile.FirstSetpoints, _instrumentDecimal));

                _secondSetpoints.AddRange(TaskHelper.GetCalPoints( _surfaceProfile.SecondSetpoints, _instrumentDecimal));

            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit and Continue take every value from the stored task. In Edit the bottom
                // button saves and runs; in Continue it resumes from earlier results.
                toolBar.BottomButton.Tapped -= new EventHandler(RunSurfaceTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ContinueSurfaceTask_Tapped);
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += new EventHandler(RunSurfaceTask_Tapped);
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ContinueSurfaceTask_Tapped);
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                // The task also stores tolerances and offset in Celsius, so the same conversion to
                // the instrument unit applies.
                _stability = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _deviceStability = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);

                // Second setpoints are copied only when a second device exists, so the list stays
                // empty for a single-device task.
                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }
            // Basic info and control settings come first. Below them come the device header, one
            // item for each device bound to its instrument, and a device-setting item.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
//**************************************************DeviceSetting******************************************************************/
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText =  StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;
            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;

            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = pnl;
            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem();
                liDevice2.Size = new Size(530, 60);
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
                liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                liDevice2.Parent = pnl;
            }
            // The device-setting item is created and wired here, but SurfaceRelayout keeps it
            // hidden and leaves it out of the content height.
            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            liDeviceSetting.Parent = pnl;
//************************************************Setpoints**********************************************************/
            InitialSetpointsComponent();
            SurfaceRelayout();
        }
        /// <summary>
        /// Stacks the visible items top to bottom at x = 5, starting at minus the current scroll
        /// position, so the visible part follows the scroll bar. Each item's height moves ctrlTop
        /// down for the next one.
        /// </summary>
        private void SurfaceRelayout()
        {
            pnl.SuspendLayout();
            int top = pnl.GetScrollInfo().nPos;
            int ctrlTop = -top;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, ctrlTop);
            ctrlTop += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, ctrlTop);
            ctrlTop += liBasicInfo.Height;
//**************************************************标定过程设定
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, ctrlTop);
            ctrlTop += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, ctrlTop);
            ctrlTop += liControlSetting.Height;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, ctrlTop);
            ctrlTop += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, ctrlTop );
            ctrlTop += liDevice1.Height;
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, ctrlTop);
                ctrlTop += liDevice2.Height;
            }

            // The device-setting item is hidden and adds nothing to ctrlTop.
            liDeviceSetting.Visible = false;
            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, ctrlTop);
            ctrlTop += lblSetpoints.Height;

            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, ctrlTop);
            ctrlTop += liSetpoints.Height;
            // ctrlTop + top is the full content height. With a scroll position of 100 and items
            // totalling 400 pixels, ctrlTop ends at 300 and the range is set to 400, with the
            // panel height as page size and the position kept at 100.
            pnl.SetScrollInfo(new SCROLLINFO(top, pnl.Height, 0, ctrlTop + top));
            pnl.ResumeLayout();
        }
        
        /// <summary>
        /// Writes the current editor values back to the profile file, overwriting it, so the next
        /// New or Execute starts from them. Tolerances are converted to Celsius, the reverse of
        /// loading. The handlers call this before the unit check, so the profile is saved even when
        /// the task is then refused.
        /// </summary>
        private void SaveSurfaceProfile()
        {
            _surfaceProfile.Name                = _taskName;
            _surfaceProfile.Stroke              = _stroke;
            _surfaceProfile.Repeat              = _repeat;
            _surfaceProfile.DwellTime           = _dwellTime;
            _surfaceProfile.ReadingTimes        = _readingTimes;
            _surfaceProfile.ReadingInterval     = _readingInterval;
            _surfaceProfile.ControllerRefType   = _controlRefType;
            _surfaceProfile.Stability          = ConvertDiffToCelsius(_stability);
            _surfaceProfile.StableTime          = _stableTime;
            _surfaceProfile.ControlOffset   = ConvertDiffToCelsius(_controlOffset);
            _surfaceProfile.DeviceStability     = ConvertDiffToCelsius(_deviceStability);
            _surfaceProfile.DeviceStableTime    = _deviceStableTime;
            _surfaceProfile.FirstSetpoints      = TaskHelper.GetSetpointsArray(_firstSetpoints);

            // With one device the profile's SecondSetpoints keeps whatever value it held before.
            if (_secondInstrument != null)
                _surfaceProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(_secondSetpoints);
            using (StreamWriter preStream = new StreamWriter(SurfaceTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(preStream, _surfaceProfile);
            }
        }

        /// <summary>
        /// True only when both devices exist and their unit ids differ. This is the same condition
        /// under which GetSurfaceTaskParam only shows a message, and the handlers use it to stop
        /// right after that call.
        /// </summary>
        private bool SurfaceUnitsDiffer()
        {
            return _firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id;
        }

        /// <summary>
        /// Turns the editor values into processSetting, standardSetting and testInfo, which new and
        /// edited tasks store.
        /// </summary>
        private void GetSurfaceTaskParam()
        {
            // When the two devices have different units, only a message is shown, and
            // processSetting, standardSetting and testInfo keep their earlier values. Callers
            // then stop before building, storing or running the task.
            if (_firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
                IMessageBox.Show(StringsManager.GetString("ATC_Task_TwoDeviceUnitDiff"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {   //测试设置
                // Counts and times are cast to ushort, so they are expected to lie within 0 to
                // 65535. The second setpoint list is passed only when a second device exists.
                if (_secondInstrument != null)
                    processSetting = new TProcessTestSettings(
                        _stroke,
                        (ushort)_repeat,
                        (ushort)_dwellTime,
                        (ushort)_readingTimes,
                        (ushort)_readingInterval,
                        _firstSetpoints, _secondSetpoints);
                else
                    processSetting = new TProcessTestSettings(
                       _stroke,
                       (ushort)_repeat,
                       (ushort)_dwellTime,
                       (ushort)_readingTimes,
                       (ushort)_readingInterval,
                       _firstSetpoints);
                // Tolerances and offset go in as float Celsius, the same form used in the profile,
                // and _isFirstCH1 is passed as it stands.
                standardSetting = new TStandardSettings(
                        _controlRefType,
                        (float)ConvertDiffToCelsius(_stability),
                        (ushort)_stableTime,
                        (float)ConvertDiffToCelsius(_controlOffset),
                        100f,
                        _isFirstCH1,
                        (float)ConvertDiffToCelsius(_deviceStability),
                        (ushort)_deviceStableTime);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }
        }
        /// <summary>
        /// Builds pointList, which the test form runs, from the setpoints and the process values.
        /// The bounds given are the controller's no-limit setpoints, and the two-device overload
        /// takes both lists.
        /// </summary>
        private void GetSurfaceRunpointList()
        {
            if (_secondInstrument == null)
            {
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
            else
            {
                pointList = new TRunningPointList(
                    _firstSetpoints,
                    _secondSetpoints,
                    _stroke,
                    (ushort)_repeat,
                    (ushort)_dwellTime,
                    (ushort)_readingTimes,
                    (ushort)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit,
                    Controller.Entity.SetpointUpperNoLimit);
            }
        }
        /// <summary>
        /// Prepares the controller and channels before a run. After a warning it returns false when
        /// the reference cannot be set, and every caller then stops without opening the test form.
        /// </summary>
        private bool LoadSurfaceCH()
        {
            // Ext and DualExt map directly. Any other value of _controlRefType uses the internal
            // reference.
            var  tracekind = TemperatureReference.Int;
            if (_controlRefType == (int)TemperatureReference.Ext)
                tracekind = (TemperatureReference.Ext);
            else if (_controlRefType == (int)TemperatureReference.DualExt)
                tracekind = (TemperatureReference.DualExt);

            if(!Controller.Entity.SetControlTemperatureReference(tracekind))
            {
                // The message key depends only on whether _controlRefType equals Int.
                IMessageBox.Show(StringsManager.GetString(_controlRefType==(int)TemperatureReference.Int?"ATC_Task_LoadInnerFailed": "ATC_Task_LoadExtFailed"), 
                    StringsManager.GetString("ATC_Task_Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            //分辨率设定
            if (tracekind == TemperatureReference.Int)
            {
                // The resolution is one decimal finer than the device, capped at 3: decimals 1
                // give 2, decimals 2 give 3, and 3 or more give 3. For the internal reference it
                // is stored in ControlResolution.
                int rsl = ((_instrumentDecimal + 1) > 3) ? 3 : (_instrumentDecimal + 1);
                ControlConfigSettings.ControlResolution = rsl;
                Controller.Entity.SetControllerDecimals(rsl);
            }
            else
            {
                // The same rule applies to external references, but the result goes to
                // ExternalResolution and is passed to the controller along with the reference
                // kind.
                int rsl = ((_instrumentDecimal + 1) > 3) ? 3 : (_instrumentDecimal + 1);
                ControlConfigSettings.ExternalResolution = rsl;
                Controller.Entity.SetControllerDecimals(rsl, tracekind);
            }

            // When the controller unit differs from the instrument unit, the system temperature
            // unit is switched to the instrument's.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;
            // One ManualInputChannel per device, with an empty name and that device's unit, range,
            // digits and decimals. The order follows the instruments, so outputCHs[0] is the first
            // device.
            if (_secondInstrument == null)
            {
                outputCHs = new BaseChannel[]
                    {
                        new ManualInputChannel(string.Empty, 
                            _firstInstrument.InputInfo.Unit,
                            _firstInstrument.InputInfo.Lrv,
                            _firstInstrument.InputInfo.Urv,
                            _firstInstrument.InputInfo.Digits,
                            _firstInstrument.InputInfo.Decimals)
                    };
            }
            else
            {
                outputCHs =new BaseChannel[] 
                    { 
                        new ManualInputChannel(string.Empty,
                            _firstInstrument.InputInfo.Unit ,
                            _firstInstrument.InputInfo.Lrv ,
                            _firstInstrument.InputInfo.Urv ,
                            _firstInstrument.InputInfo.Digits ,
                            _firstInstrument.InputInfo.Decimals ),
                        new ManualInputChannel(string.Empty,
                            _secondInstrument.InputInfo.Unit ,
                            _secondInstrument.InputInfo.Lrv ,
                            _secondInstrument.InputInfo.Urv ,
                            _secondInstrument.InputInfo.Digits ,
                            _secondInstrument.InputInfo.Decimals) };
            }
            // Both flags passed to Electricity are false, and only then does the method report
            // success.
            Electricity.Entity.SetChannelsEnable(false, false);
            return true;
        }
        /// <summary>
        /// Bottom button in New mode. It saves the profile and builds the settings, and stays open
        /// on a unit mismatch. Otherwise it creates a new TTask with the instruments of the task
        /// the form opened with, adds it to the table and closes with OK, without running it.
        /// </summary>
        private void NewSurfaceTask_Tapped(object sender, EventArgs e)
        {
            SaveSurfaceProfile();
            GetSurfaceTaskParam();
            if (SurfaceUnitsDiffer())
                return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Create-and-run button in New mode. The sequence matches ExecuteSurfaceTask_Tapped.
        /// </summary>
        private void btnNewExecuteSurfaceTask_Tapped(object sender, EventArgs e)
        {
            SaveSurfaceProfile();
            GetSurfaceTaskParam();
            if (SurfaceUnitsDiffer())
                return;
            // The task is stored after the channels are loaded. If loading fails, nothing is
            // saved and the form stays open.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            if (!LoadSurfaceCH())
                return;
            TableTasks.Add(_task);
            GetSurfaceRunpointList();
            // The running info gets null, StabilityCriteria.None, the task, the point list, the
            // controller and the channels. The test form is modal, so the lines after it run only
            // once it closes.
            TRunningInfo rt = new TRunningInfo(null, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs);
            using (TestForm frm = new TypicalTestForm(_task.Name, rt))
                frm.ShowDialog();
            // After the test the controller is set back to measuring and its control parameters
            // are restored before the form closes with OK.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
			DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Edit mode. It updates the existing task in place and in the table before the channels
        /// are loaded, so edits are stored even when loading fails. After the test it calls
        /// HighTemTip, and the form stays open because no DialogResult is set.
        /// </summary>
        private void RunSurfaceTask_Tapped(object sender, EventArgs e)
        {
            SaveSurfaceProfile();
            GetSurfaceTaskParam();
            if (SurfaceUnitsDiffer())
                return;
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            if (!LoadSurfaceCH())
                return;
            GetSurfaceRunpointList();
            TRunningInfo rt = new TRunningInfo(null, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs);
            using (TestForm frm = new TypicalTestForm(_task.Name, rt))
                frm.ShowDialog();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
        /// <summary>
        /// Execute mode. It creates a new task from the current values, stores it only after
        /// LoadSurfaceCH succeeds, runs it modally, restores the controller and closes with OK.
        /// </summary>
        private void ExecuteSurfaceTask_Tapped(object sender, EventArgs e)
        {
            SaveSurfaceProfile();
            GetSurfaceTaskParam();
            if (SurfaceUnitsDiffer())
                return;
            _task = new TTask( _taskName, _taskNote, testInfo, _task.Instruments);
            if (!LoadSurfaceCH())
                return;
            TableTasks.Add(_task);
            GetSurfaceRunpointList(); 
            TRunningInfo rt = new TRunningInfo(null, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs);
            using (TestForm frm = new TypicalTestForm(_task.Name, rt))
                frm.ShowDialog();
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
			DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Continue mode. It neither saves the profile nor writes to the table, so the task is left
        /// as stored. The earlier result point lists are handed to the running info so the test
        /// goes on from them.
        /// </summary>
        private void ContinueSurfaceTask_Tapped(object sender, EventArgs e)
        {
            GetSurfaceTaskParam();
            if (SurfaceUnitsDiffer())
                return;
            if (!LoadSurfaceCH())
                return;
            GetSurfaceRunpointList();
            TRunningInfo rt = null;
            // With two or more instruments the lists are ordered by instrument: the result whose
            // DUTId matches Instruments[0].Id goes first. If _result belongs to the second device,
            // _otherResult's lists lead. This path needs _otherResult, which only the two-result
            // constructor sets.
            if (_task.InstrumentsCount >= 2)
            {
                if (_result.DUTId == _task.Instruments[0].Id)
                    rt = new TRunningInfo(null, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
                else
                    rt = new TRunningInfo(null, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
            }
            else
            {
                rt = new TRunningInfo(null, StabilityCriteria.None, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
            }
            using (TestForm frm = new TypicalTestForm(_task.Name, rt))
                frm.ShowDialog();
            // As in Edit, the controller is restored and HighTemTip is called, and the form stays
            // open.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
    }
}
