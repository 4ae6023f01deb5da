/*
 * Drives the RTD and liquid variants of the task detail form. It loads default liquid settings
 * from a JSON profile or from an existing task, connects the toolbar and start buttons according
 * to the creation mode, and lays out the list items. On a tap it turns the edited fields into a
 * TTestInfo, stores or updates the task, configures the controller and manual input channels, and
 * opens the test form modally. Every run handler follows the same order: build the test parameters
 * and stop if testInfo is null, prepare the channels and stop on failure, build the point list,
 * run the dialog, then call SetMeasure and RestoreControlParams on the controller. The fields
 * filled along the way (testInfo, pointList, outputCHs, the setpoint lists) are shared between
 * these steps, so each step relies on the one before it having run in the same tap.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Tasks.Profile;

#endregion

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
	public partial class TaskDetailForm : ALVENEX.Windows.Forms.ucForm
	{
		/// <summary>
		/// Runs an RTD task in Edit mode. The existing task is renamed, given the new test info and
		/// written back with TableTasks.Update before LoadRTDCH runs, so the table keeps those
		/// changes even when the channel check then fails. The form stays open afterwards.
		/// </summary>
		private void RunRTDTask_Tapped(object sender, EventArgs e)
		{
			//デバイス用RTD情報を保存
			SaveRTDProfile();

			//プロファイル情報をテストに変換する
			GetRTDTaskParam();
			// Stops before the task table is touched, although SaveRTDProfile has already written
			// the profile.
			if (testInfo == null) return;
			//テストにプロファイル情報をセットし直す
			_task.Name = _taskName;
			_task.Notes = _taskNote;
			_task.TestInfo = testInfo;
			TableTasks.Update(_task);
			//制御装置測定プロセスの検証
			if (!LoadRTDCH()) return;
			//実行ポイントリストをテストから生成する
			GetRTDRunpointList();
			// gragh and stabilityProfile.StableType set the RTD runs apart from the liquid ones,
			// which pass null and 0 in these two places.
			var runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList
				, ALVENEX.Module.Controller.Controller.Entity, outputCHs);

			// ShowDialog blocks until the test form closes, and a form shown modally is not
			// disposed when it closes, which is why Dispose is called explicitly.
			Form TestForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			TestForm.ShowDialog();
			TestForm.Dispose();
			TestForm = null;
			// These two controller calls run once the dialog has returned, however the test form
			// was closed.
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			//RTDテストの終わった時に、HighTemTipが出す
			HighTemTip();
		}
		/// <summary>
		/// Runs a new RTD task. A fresh TTask reuses the instrument list of the current _task and
		/// is added to TableTasks only after LoadRTDCH succeeds, so a failed channel check adds no
		/// new row; the RTD profile is still saved. Setting DialogResult closes this form once the
		/// test dialog is done.
		/// </summary>
		private void ExecuteRTDTask_Tapped(object sender, EventArgs e)
		{
			//デバイス用RTD情報を保存
			SaveRTDProfile();

			//プロファイル情報をテストに変換する
			GetRTDTaskParam();
			if (testInfo == null) return;
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

			//制御装置測定プロセスの検証
			if (!LoadRTDCH()) return;
			TableTasks.Add(_task);
			//実行ポイントリストをテストから生成する
			GetRTDRunpointList();
			var runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList
				, ALVENEX.Module.Controller.Controller.Entity, outputCHs);

			Form TestForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			TestForm.ShowDialog();
			TestForm.Dispose();
			TestForm = null;
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			//画面に戻ったら終了
			DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Resumes an existing RTD task without saving the profile or updating the table. The
		/// earlier results are handed to TRunningInfo together with the new point list.
		/// </summary>
		private void ContinueRTDTask_Tapped(object sender, EventArgs e)
		{
			//プロファイル情報をテストに変換する
			GetRTDTaskParam();
			if (testInfo == null) return;
			//制御装置測定プロセスの検証
			if (!LoadRTDCH()) return;
			//実行ポイントリストをテストから生成する
			GetRTDRunpointList();

			TRunningInfo runningInfo = null;
			//DeviceAgent校正の場合
			//Result情報が取れなかったエラーを修正した
			if (_task.InstrumentsCount >= 2)
			{
				//DUT情報が入っていた場合、そのDUT情報が_result(InstrumentInfo)
				//になるので、_otherResult(InstrumentInfo)もちゃんと渡せる
				if (_result.DUTId == _task.Instruments[0].Id)
					runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList
						, ALVENEX.Module.Controller.Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
				else
					runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList
						, ALVENEX.Module.Controller.Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
			}
			else
			{
				// With a single instrument only _result is passed, and _otherResult is not read.
				runningInfo = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList
					, ALVENEX.Module.Controller.Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
			}
			Form TestForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			TestForm.ShowDialog();
			TestForm.Dispose();
			TestForm = null;
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			//RTDテストの終わった時に、HighTemTipが出す
			HighTemTip();
		}
		/// <summary>
		/// Sets up the liquid variant. It starts from the defaults of a new LiquidTaskProfile and
		/// overlays the saved profile file when one exists. It then fills the editing fields from
		/// that profile (New, Execute) or from the task's TestInfo (Edit, Continue), builds the
		/// device list items and lays everything out.
		/// </summary>
		private void InitializeLiquidComponent()
		{
			_liquidProfile = new LiquidTaskProfile();

			if (File.Exists(LiquidTaskProfile.FILEPATH))
			{
				using (var streamReader = new StreamReader(LiquidTaskProfile.FILEPATH))
				{
					var serializer = new JsonSerializer();
					// The "as" cast yields null if the file does not hold a LiquidTaskProfile, and
					// the defaults are then kept.
					_liquidProfile = serializer.Deserialize(streamReader, typeof(LiquidTaskProfile)) as LiquidTaskProfile ?? new LiquidTaskProfile();
				}
			}

			if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
			{
				// Each handler is removed before it is added, so running this setup more than once
				// never subscribes the same handler twice; removing a handler that was never
				// attached does nothing.
				btnNewExecute.Tapped -= new EventHandler(this.btnNewExecuteLiquidTask_Tapped);
				toolBar.BottomButton.Tapped -= new EventHandler(this.NewLiquidTask_Tapped);
				toolBar.BottomButton.Tapped -= new EventHandler(this.ExecuteLiquidTask_Tapped);
				// In New mode the start button is shown for create-and-run, and the bottom button
				// only saves. In Execute mode the bottom button saves and runs at once.
				if (_creationMode == CreationMode.New)
				{
					btnNewExecute.Visible = true;
					btnNewExecute.Image = ImagesManager.Start;
					btnNewExecute.Tapped += new EventHandler(this.btnNewExecuteLiquidTask_Tapped);
					toolBar.BottomButton.Tapped += new EventHandler(this.NewLiquidTask_Tapped);
				}
				else
				{
					toolBar.BottomButton.Tapped += new EventHandler(this.ExecuteLiquidTask_Tapped);
				}

				// The stored profile name is used as the base for a new numbered task name.
				_taskName = TaskHelper.GenerateNameIncreasedByNumber(_liquidProfile.Name);
				_taskNote = String.Empty;
				_stroke = _liquidProfile.Stroke;
				_repeat = _liquidProfile.Repeat;
				_dwellTime = _liquidProfile.DwellTime;
				_readingTimes = _liquidProfile.ReadingTimes;
				_readingInterval = _liquidProfile.ReadingInterval;
				_controlRefType = _liquidProfile.ControllerRefType;
				// The profile holds temperature differences in Celsius, and they are converted to
				// the instrument's unit for editing; SaveLiquidProfile and GetLiquidTaskParam
				// convert them back.
				_stability = this.ConvertDiffToInsUnit(_liquidProfile.Stability);
				_stableTime = _liquidProfile.StableTime;
				_controlOffset = this.ConvertDiffToInsUnit(_liquidProfile.ControlOffset);
				_deviceStability = this.ConvertDiffToInsUnit(_liquidProfile.DeviceStability);
				_deviceStableTime = _liquidProfile.DeviceStableTime;
				// AddRange appends, so the setpoint lists are expected to be empty on entry. Here
				// the second setpoints are loaded even without a second instrument, unlike the
				// Edit and Continue branch below.
				_firstSetpoints.AddRange(TaskHelper.GetCalPoints(_liquidProfile.FirstSetpoints, _instrumentDecimal));
				_secondSetpoints.AddRange(TaskHelper.GetCalPoints(_liquidProfile.SecondSetpoints, _instrumentDecimal));
			}
			else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
			{
				toolBar.BottomButton.Tapped -= new EventHandler(this.RunLiquidTask_Tapped);
				toolBar.BottomButton.Tapped -= new EventHandler(this.ContinueLiquidTask_Tapped);
				if (_creationMode == CreationMode.Edit)
					toolBar.BottomButton.Tapped += new EventHandler(this.RunLiquidTask_Tapped);
				else
					toolBar.BottomButton.Tapped += new EventHandler(this.ContinueLiquidTask_Tapped);

				_taskName = _task.Name;
				_taskNote = _task.Notes;
				// In Edit and Continue the values come from the stored task instead, with the same
				// unit conversion applied to the tolerances and the offset.
				_stroke = _task.TestInfo.ProcessSetting.ProcessMode;
				_repeat = _task.TestInfo.ProcessSetting.Repeats;
				_dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
				_readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
				_readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
				_controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
				_stability = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
				_stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
				_controlOffset = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
				_deviceStability = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
				_deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
				_firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
				if (_secondInstrument != null)
					_secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
			}

			this.InitialBasicInfoComponent();
			this.InitialControlSettingComponent();
			{
				this.lblDeviceSetting = new ALVENEX.Windows.Forms.ucListItem();
				this.lblDeviceSetting.Size = new Size(530, 55);
				this.lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
				this.lblDeviceSetting.Tapped += new EventHandler(this.lblDeviceSetting_Tapped);
				this.lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
				this.lblDeviceSetting.Parent = this.pnl;

				this.liDevice1 = new ALVENEX.Windows.Forms.ucListItem();
				this.liDevice1.Size = new Size(530, 60);
				this.liDevice1.BindingObject = _firstInstrument;
				this.liDevice1.OnDrawItem += new ALVENEX.Windows.Forms.ucListItem.OnDrawItemHandler(liDevice_OnDraw);
				this.liDevice1.Tapped += new EventHandler(liDevice_Tapped);
				this.liDevice1.Parent = this.pnl;
			}

			// liDevice2 exists only when there is a second instrument, and LiquidRelayout checks
			// the same condition before using it.
			if (_secondInstrument != null)
			{
				this.liDevice2 = new ALVENEX.Windows.Forms.ucListItem();
				this.liDevice2.Size = new System.Drawing.Size(530, 60);
				this.liDevice2.BindingObject = _secondInstrument;
				this.liDevice2.OnDrawItem += new ALVENEX.Windows.Forms.ucListItem.OnDrawItemHandler(liDevice_OnDraw);
				this.liDevice2.Tapped += new EventHandler(liDevice_Tapped);
				this.liDevice2.Parent = this.pnl;
			}

			// liDeviceSetting is created and wired up here, but LiquidRelayout hides it in the
			// liquid layout.
			this.liDeviceSetting = new ALVENEX.Windows.Forms.ucListItem();
			this.liDeviceSetting.Size = new Size(530, 40);
			this.liDeviceSetting.OnDrawItem += new ALVENEX.Windows.Forms.ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
			this.liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
			this.liDeviceSetting.Parent = this.pnl;

			this.InitialSetpointsComponent();

			this.LiquidRelayout();
		}
		/// <summary>
		/// Stacks the sections top to bottom at x = 5, starting at minus the current scroll
		/// position so the visible content stays in place. It then resets the panel's scroll range
		/// to the total content height. Layout is suspended while the controls move.
		/// </summary>
		private void LiquidRelayout()
		{
			this.pnl.SuspendLayout();

			int scrollPos = this.pnl.GetScrollInfo().nPos;
			int top = -scrollPos;

			this.lblBasicInfo.Visible = true;
			this.lblBasicInfo.Location = new Point(5, top);
			top += this.lblBasicInfo.Height;

			this.liBasicInfo.Visible = true;
			this.liBasicInfo.Location = new Point(5, top);
			top += this.liBasicInfo.Height;

			this.lblControlSetting.Visible = true;
			this.lblControlSetting.Location = new Point(5, top);
			top += this.lblControlSetting.Height;

			this.liControlSetting.Visible = true;
			this.liControlSetting.Location = new Point(5, top);
			top += this.liControlSetting.Height;

			this.lblDeviceSetting.Visible = true;
			this.lblDeviceSetting.Location = new Point(5, top);
			top += this.lblDeviceSetting.Height;

			this.liDevice1.Visible = true;
			this.liDevice1.Location = new Point(5, top);
			top += this.liDevice1.Height;

			if (this._secondInstrument != null)
			{
				this.liDevice2.Visible = true;
				this.liDevice2.Location = new Point(5, top);
				top += this.liDevice2.Height;
			}

			// Hidden, so top is not advanced for it and it takes no space.
			this.liDeviceSetting.Visible = false;

			this.lblSetpoints.Visible = true;
			this.lblSetpoints.Location = new Point(5, top);
			top += this.lblSetpoints.Height;

			this.liSetpoints.Visible = true;
			this.liSetpoints.Location = new Point(5, top);
			top += this.liSetpoints.Height;

			// At this point top equals the content height minus scrollPos, so top + scrollPos is
			// the full content height, used as the scroll maximum. For example, scrollPos 120 and
			// items totalling 700 px leave top at 580, giving a maximum of 700 with a page size
			// equal to the panel height.
			this.pnl.SetScrollInfo(new SelreFen.OS.SCROLLINFO(scrollPos, this.pnl.Height, 0, top + scrollPos));

			this.pnl.ResumeLayout();
		}

		/// <summary>
		/// Copies the current fields into _liquidProfile and overwrites the profile file, so the
		/// next New or Execute starts from these values. Tolerances and the offset are stored back
		/// in Celsius.
		/// </summary>
		private void SaveLiquidProfile()
		{
			this._liquidProfile.Name = this._taskName;
			this._liquidProfile.Stroke = this._stroke;
			this._liquidProfile.Repeat = this._repeat;
			this._liquidProfile.DwellTime = this._dwellTime;
			this._liquidProfile.ReadingTimes = this._readingTimes;
			this._liquidProfile.ReadingInterval = this._readingInterval;
			this._liquidProfile.ControllerRefType = this._controlRefType;
			this._liquidProfile.Stability = this.ConvertDiffToCelsius(this._stability);
			this._liquidProfile.StableTime = this._stableTime;
			this._liquidProfile.ControlOffset = this.ConvertDiffToCelsius(this._controlOffset);
			this._liquidProfile.DeviceStability = this.ConvertDiffToCelsius(this._deviceStability);
			this._liquidProfile.DeviceStableTime = this._deviceStableTime;
			this._liquidProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(this._firstSetpoints);
			// Without a second instrument, SecondSetpoints keeps whatever value the profile
			// already had.
			if (_secondInstrument != null)
				this._liquidProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(this._secondSetpoints);

			// With append set to false, the file contents are replaced rather than added to.
			using (var streamWriter = new StreamWriter(LiquidTaskProfile.FILEPATH, false))
			{
				var serializer = new JsonSerializer();
				serializer.Serialize(streamWriter, this._liquidProfile);
			}
		}
		/// <summary>
		/// Turns the editing fields into testInfo and keeps processSetting and standardSetting in
		/// fields along the way. Callers must check testInfo for null afterwards.
		/// </summary>
		private void GetLiquidTaskParam()
		{
			//2つ目の装置があるので、2装置が取る単位が一緒にすること
			if (_firstInstrument != null && _secondInstrument != null
				&& _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
			{
				// On a unit mismatch testInfo is cleared and callers stop when they see null.
				IMessageBox.Show(StringsManager.GetString("ATC_Task_TwoDeviceUnitDiff"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				testInfo = null;
				return;
			}

			// In an unchecked context the ushort casts keep only the low 16 bits, so counts and
			// seconds are expected to fit in 0 to 65535.
			if (_secondInstrument != null)
				processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes
					, (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
			else
				processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes
					, (ushort)_readingInterval, _firstSetpoints);
			// The tolerances and the offset go back to Celsius as floats, matching how the profile
			// stores them; _isFirstCH1 is passed through unchanged.
			standardSetting = new TStandardSettings(this._controlRefType, (float)this.ConvertDiffToCelsius(this._stability), (ushort)this._stableTime
				, (float)this.ConvertDiffToCelsius(this._controlOffset), 100f/*No Use but required*/, _isFirstCH1
				, (float)this.ConvertDiffToCelsius(this._deviceStability), (ushort)this._deviceStableTime);
			testInfo = new TTestInfo(processSetting, standardSetting);
		}
		/// <summary>
		/// Builds the run points from one setpoint list or from two, depending on whether a second
		/// instrument exists. The controller's lower and upper no-limit setpoints are passed along
		/// with the process settings.
		/// </summary>
		private void GetLiquidRunpointList()
		{
			if (_secondInstrument == null)
				pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat,
					(ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval
					, ALVENEX.Module.Controller.Controller.Entity.SetpointLowerNoLimit, ALVENEX.Module.Controller.Controller.Entity.SetpointUpperNoLimit);
			else
				pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (ushort)_repeat,
					(ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval
					, ALVENEX.Module.Controller.Controller.Entity.SetpointLowerNoLimit, ALVENEX.Module.Controller.Controller.Entity.SetpointUpperNoLimit);
		}
		/// <summary>
		/// Prepares the controller and input channels for a liquid run, and returns false after a
		/// warning if the temperature reference cannot be set. On success it also sets the
		/// controller decimals, may change the system temperature unit and fills outputCHs.
		/// </summary>
		private bool LoadLiquidCH()
		{
			// _controlRefType 1 selects Ext and 2 selects DualExt; any other value, including 0,
			// stays Int.
			ALVENEX.Core.Module.TemperatureReference reference = TemperatureReference.Int;
			if (_controlRefType == 1)
				reference = TemperatureReference.Ext;
			else if (_controlRefType == 2)
				reference = TemperatureReference.DualExt;

			if (!ALVENEX.Module.Controller.Controller.Entity.SetControlTemperatureReference(reference))
			{
				// The message chosen depends on whether _controlRefType is 0, not on the reference
				// selected above.
				IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"),
					StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			int resolution;
			// The resolution is stored in ControlConfigSettings and sent to the controller: Int
			// uses ControlResolution, while external references use ExternalResolution and pass
			// the reference along.
			if (reference == TemperatureReference.Int)
			{
				// The resolution is the instrument's decimals plus one, capped at 3. For example,
				// 1 decimal gives 2, and 3 decimals would give 4, which is capped to 3.
				resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
				//フィールドにも保存しないといけないね
				ControlConfigSettings.ControlResolution = resolution;
				ALVENEX.Module.Controller.Controller.Entity.SetControllerDecimals(resolution);
			}
			else
			{
				resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
				//フィールドにも保存しないといけないね
				ControlConfigSettings.ExternalResolution = resolution;
				ALVENEX.Module.Controller.Controller.Entity.SetControllerDecimals(resolution, reference);
			}

			// When the controller's unit differs from the instrument's, the system-wide
			// temperature unit is switched to the instrument's unit.
			if (ALVENEX.Module.Controller.Controller.Entity.Unit.Id != _instrumentUnit.Id)
				ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit = _instrumentUnit;

			// One manual input channel is created per instrument, each spanning that instrument's
			// Lrv to Urv with its digits and decimals; the channel name is left empty.
			if (_secondInstrument == null)
			{
				outputCHs = new BaseChannel[] {
					new ManualInputChannel(String.Empty, _firstInstrument.InputInfo.Unit
						, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv
						, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals)
				};
			}
			else
			{
				outputCHs = new BaseChannel[] {
					new ManualInputChannel(String.Empty, _firstInstrument.InputInfo.Unit
						, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv
						, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals),
					new ManualInputChannel(String.Empty, _secondInstrument.InputInfo.Unit
						, (double)_secondInstrument.InputInfo.Lrv, (double)_secondInstrument.InputInfo.Urv
						, _secondInstrument.InputInfo.Digits, _secondInstrument.InputInfo.Decimals)
				};
			}

			// The electric module is called with both flags false before success is reported.
			ALVENEX.Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);
			return true;
		}
		/// <summary>
		/// Saves the profile and adds a new task without running it, then closes the form.
		/// </summary>
		private void NewLiquidTask_Tapped(object sender, EventArgs e)
		{
			SaveLiquidProfile();

			GetLiquidTaskParam();
			if (testInfo == null) return;
			// The new task takes the instrument list of the task this form was opened with.
			_task = new ALVENEX.Documenting.Tasks.TTask(_taskName, _taskNote, testInfo, _task.Instruments);
			TableTasks.Add(_task);

			DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Start button in New mode. It works like NewLiquidTask_Tapped but runs the test before
		/// closing, and the task is added only after LoadLiquidCH succeeds.
		/// </summary>
		private void btnNewExecuteLiquidTask_Tapped(object sender, EventArgs e)
		{
			SaveLiquidProfile();

			GetLiquidTaskParam();
			if (testInfo == null) return;
			_task = new ALVENEX.Documenting.Tasks.TTask(_taskName, _taskNote, testInfo, _task.Instruments);

			if (!LoadLiquidCH()) return;
			TableTasks.Add(_task);
			GetLiquidRunpointList();
			// Liquid runs pass null and 0 where the RTD runs pass gragh and the stability type.
			var runningInfo = new TRunningInfo(null, 0, _task, pointList, ALVENEX.Module.Controller.Controller.Entity, outputCHs);

			Form TestForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			TestForm.ShowDialog();
			TestForm.Dispose();
			TestForm = null;
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Edit mode. The updated task is written with TableTasks.Update before the channel setup,
		/// so it stays saved even if LoadLiquidCH fails. The form stays open, and HighTemTip
		/// follows the run.
		/// </summary>
		private void RunLiquidTask_Tapped(object sender, EventArgs e)
		{
			SaveLiquidProfile();

			GetLiquidTaskParam();
			if (testInfo == null) return;
			_task.Name = _taskName;
			_task.Notes = _taskNote;
			_task.TestInfo = testInfo;
			TableTasks.Update(_task);

			if (!LoadLiquidCH()) return;
			GetLiquidRunpointList();
			var runningInfo = new TRunningInfo(null, 0, _task, pointList, ALVENEX.Module.Controller.Controller.Entity, outputCHs);

			var testForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			testForm.ShowDialog();
			testForm.Dispose();
			testForm = null;
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			HighTemTip();
		}
		/// <summary>
		/// Execute mode. A new task is created, added once LoadLiquidCH succeeds and run, and the
		/// form then closes.
		/// </summary>
		private void ExecuteLiquidTask_Tapped(object sender, EventArgs e)
		{
			SaveLiquidProfile();

			GetLiquidTaskParam();
			if (testInfo == null) return;
			_task = new ALVENEX.Documenting.Tasks.TTask(_taskName, _taskNote, testInfo, _task.Instruments);

			if (!LoadLiquidCH()) return;
			TableTasks.Add(_task);
			GetLiquidRunpointList();
			var runningInfo = new TRunningInfo(null, 0, _task, pointList, ALVENEX.Module.Controller.Controller.Entity, outputCHs);

			var testForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			testForm.ShowDialog();
			testForm.Dispose();
			testForm = null;
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Continue mode resumes the stored task. The profile and table are left untouched, and
		/// earlier results are passed in the same instrument order as in ContinueRTDTask_Tapped.
		/// </summary>
		private void ContinueLiquidTask_Tapped(object sender, EventArgs e)
		{
			GetLiquidTaskParam();
			if (testInfo == null) return;

			if (!LoadLiquidCH()) return;
			GetLiquidRunpointList();
			//DeviceAgent校正の場合
			//Result情報が取れなかったエラーを修正した
			TRunningInfo runningInfo = null;
			if (_task.InstrumentsCount >= 2)
			{
				//DUT情報が入っていた場合、そのDUT情報が_result(InstrumentInfo)
				//になるので、_otherResult(InstrumentInfo)もちゃんと渡せる
				if (_result.DUTId == _task.Instruments[0].Id)
					runningInfo = new TRunningInfo(null, 0, _task, pointList, ALVENEX.Module.Controller.Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
				else
					runningInfo = new TRunningInfo(null, 0, _task, pointList, ALVENEX.Module.Controller.Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
			}
			else
			{
				runningInfo = new TRunningInfo(null, 0, _task, pointList, ALVENEX.Module.Controller.Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
			}
			// As in every other run handler, the dialog is disposed explicitly and the controller
			// calls follow it.
			var testForm = new Test.TypicalTestForm(_task.Name, runningInfo);
			testForm.ShowDialog();
			testForm.Dispose();
			testForm = null;
			ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
			ALVENEX.Module.Controller.Controller.Entity.RestoreControlParams();

			HighTemTip();
		}
	}
}
