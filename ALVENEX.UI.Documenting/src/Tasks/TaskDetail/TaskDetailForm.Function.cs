/*
 * Handles the transformer-winding and double-contact-switch task types on the task detail form.
 * Each tap handler turns the form's fields into test settings and, for executing paths, configures
 * the controller and electrical channels. It then builds the running-point list, stores or updates
 * the task in TableTasks, and shows the test form modally. Afterwards the controller goes back to
 * measuring with its control parameters restored. The methods share form fields (_task, testInfo,
 * pointList, outputCHs, contactRunningPoints, gragh), so each handler must call the parameter
 * builder before creating the task and load channels before building the point list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Documenting;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
	public partial class TaskDetailForm
	{
		/// <summary>
		/// Builds the contact point list and the overall running-point list for a transformer
		/// winding test. A _contactCount of 1 or 2 yields that many contact setpoints, and any
		/// other count yields none. If neither indication nor contact is enabled, no branch runs,
		/// so pointList, gragh and the testInfo flags keep their previous values.
		/// </summary>
		private void GetTransformerWindRunpointList()
		{
			List<TContactRunningPoint> pointSetList = new List<TContactRunningPoint>();
			if (_contactCount == 1)
				pointSetList.Add(new TContactRunningPoint(
					Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
			else if (_contactCount == 2)
			{
				pointSetList.Add(new TContactRunningPoint(
					Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
				pointSetList.Add(new TContactRunningPoint(
					Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
			}
			// Cleared even when contacts are disabled, so contactRunningPoints is empty in that
			// case.
			contactRunningPoints.Clear();
			if (_contactEnable)
			{
				for (int i = 0; i < pointSetList.Count; i++)
				{
					// The first point runs UP and the second DOWN, and each takes its index i and
					// channel contactCHs[i], so contactCHs needs at least as many entries as
					// points.
					contactRunningPoints.Add(
						new TContactRunningPoint(Guid.NewGuid(), pointSetList[i].SetValue,
							i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN, 0,
							false, SwitchType.Reset, pointSetList[i].LowLimit, pointSetList[i].HighLimit,
							pointSetList[i].SlewRate, ProcessMode.UpDown, i, contactCHs[i], _task.Instruments[0].ErrorInfo));
				}
				// Sorting keeps each point's direction and index. For example, first contact 80
				// and second 60 become [60 (DOWN, index 1), 80 (UP, index 0)]. OrderBy returns a
				// new list, which replaces the field.
				contactRunningPoints = contactRunningPoints.OrderBy(t => t.SetValue).ToList();
			}
			if (_indicationEnable && !_contactEnable)
			{
				testInfo.IndicationEnable = true;
				testInfo.ContactEnable = false;
				testInfo.AnalogEnable = false;
				// Indication-only runs have no contact wiring, so no connection image is passed to
				// the test form.
				gragh = null;
				pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort) _repeat,
					(ushort) _dwellTime, (ushort) _readingTimes, (ushort) _readingInterval,
					Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
			}
			else if (!_indicationEnable && _contactEnable)
			{
				testInfo.IndicationEnable = false;
				testInfo.ContactEnable = true;
				testInfo.AnalogEnable = false;
				// The connection image follows the channel group chosen for the first contact.
				gragh = _isFirstCH1 ? ImagesManager.ThermometerForTransformerWindings_CH1 : ImagesManager.ThermometerForTransformerWindings_CH2;
				pointList = new TRunningPointList(contactRunningPoints, (ushort) _repeat, _stroke, SwitchType.Reset,
					_task.Instruments[0].ErrorInfo,
					Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
			}
			else if (_indicationEnable && _contactEnable)
			{
				testInfo.IndicationEnable = true;
				testInfo.ContactEnable = true;
				testInfo.AnalogEnable = false;

				gragh = _isFirstCH1 ? ImagesManager.ThermometerForTransformerWindings_CH1 : ImagesManager.ThermometerForTransformerWindings_CH2;
				pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke,
					(ushort) _repeat,
					(ushort) _dwellTime, (ushort) _readingTimes, (ushort) _readingInterval, SwitchType.Reset,
					_task.Instruments[0].ErrorInfo,
					Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
			}
		}

		/// <summary>
		/// Creates and stores a new task without running it. The new TTask reuses the instruments
		/// of the current _task, then the dialog closes with OK.
		/// </summary>
		private void NewTransformerWindTask_Tapped(object sender, EventArgs e)
		{
			SaveTransformerWindProfile();
			GetTransformerWindTaskParam();
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
			TableTasks.Add(_task);
			DialogResult = DialogResult.OK;
		}

		private void btnNewExecuteTransformerWindTask_Tapped(object sender, EventArgs e)
		{
			SaveTransformerWindProfile();
			GetTransformerWindTaskParam();
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

			// The task is saved only after the channels are loaded, so a loading failure leaves
			// nothing stored and a second try adds it once.
			if (!LoadTransformerWindCH()) 
				return;
			TableTasks.Add(_task);

			// Builds the points only after LoadTransformerWindCH has succeeded.
			GetTransformerWindRunpointList();
			TRunningInfo runningInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task,
				pointList, Controller.Entity, outputCHs, contactRunningPoints);
			using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			// Runs after the modal test form closes, whatever the test's outcome, and puts the
			// controller back into measuring mode with its saved control parameters.
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Edit-mode run that updates the existing task instead of adding one. Name and notes are
		/// set in memory first, but TestInfo and the table update come only after channel loading
		/// succeeds. The form stays open afterwards, and HighTemTip is called instead of closing
		/// it.
		/// </summary>
		private void RunTransformerWindTask_Tapped(object sender, EventArgs e)
		{
			SaveTransformerWindProfile();
			GetTransformerWindTaskParam();
			_task.Name = _taskName;
			_task.Notes = _taskNote;
			if (!LoadTransformerWindCH()) 
				return;

			GetTransformerWindRunpointList();
			_task.TestInfo = testInfo;
			TableTasks.Update(_task);
			TRunningInfo runningInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task,
				pointList, Controller.Entity, outputCHs, contactRunningPoints);
			using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			HighTemTip();
		}

		/// <summary>
		/// Same sequence as the new-and-execute button: the task is added only after the channels
		/// load, then the test runs and the dialog closes with OK.
		/// </summary>
		private void ExecuteTransformerWindTask_Tapped(object sender, EventArgs e)
		{
			SaveTransformerWindProfile();
			GetTransformerWindTaskParam();
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
			if (!LoadTransformerWindCH()) 
				return;
			TableTasks.Add(_task);
			GetTransformerWindRunpointList();
			TRunningInfo runningInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task,
				pointList, Controller.Entity, outputCHs, contactRunningPoints);
			using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Resumes an interrupted test without saving the profile or touching the table. It passes
		/// the earlier process and contact result lists from _result so the test form continues
		/// with the existing data.
		/// </summary>
		private void ContinueTransformerWindTask_Tapped(object sender, EventArgs e)
		{
			GetTransformerWindTaskParam();
			if (!LoadTransformerWindCH()) return;
			GetTransformerWindRunpointList();
			TRunningInfo runningInfo = new TRunningInfo(gragh, StabilityCriteria.None, _task,
				pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists,
				_result.ResultData.ContactResultPointLists, contactRunningPoints);
			using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			HighTemTip();
		}

		#region DoubleContactSwitch

		/// <summary>
		/// Prepares the double contact switch view. A saved JSON profile is read if its file
		/// exists, and a null deserialization result falls back to a default profile. New and
		/// Execute modes take their values from that profile, while Edit and Continue take them
		/// from the existing task. The list items are then created and laid out.
		/// </summary>
		private void InitializeDoubleContactSwitchComponent()
		{
			_doubleContactSwitchProfile = new DoubleContactSwitchProfile();
			if (File.Exists(DoubleContactSwitchProfile.FILEPATH))
			{
				using (var sr = new StreamReader(DoubleContactSwitchProfile.FILEPATH))
				{
					var serializer = new JsonSerializer();
					_doubleContactSwitchProfile =
						serializer.Deserialize(sr, typeof (DoubleContactSwitchProfile)) as DoubleContactSwitchProfile ?? new DoubleContactSwitchProfile();
				}
			}
			// Each handler is removed before being added so that running this initialization again
			// never subscribes it twice.
			if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
			{
				btnNewExecute.Tapped -= btnNewExecuteDoubleContactSwitchTask_Tapped;
				toolBar.BottomButton.Tapped -= NewDoubleContactSwitchTask_Tapped;
				toolBar.BottomButton.Tapped -= ExecuteDoubleContactSwitchTask_Tapped;
				if (_creationMode == CreationMode.New)
				{
					btnNewExecute.Visible = true;
					btnNewExecute.Image = ImagesManager.Start;
					btnNewExecute.Tapped += btnNewExecuteDoubleContactSwitchTask_Tapped;
					toolBar.BottomButton.Tapped += NewDoubleContactSwitchTask_Tapped;
				}
				else
				{
					toolBar.BottomButton.Tapped += ExecuteDoubleContactSwitchTask_Tapped;
				}
				// The task name is derived from the last saved name by TaskHelper, and the note
				// starts empty.
				_taskName = TaskHelper.GenerateNameIncreasedByNumber(_doubleContactSwitchProfile.Name);
				_taskNote = "";
				_repeat = _doubleContactSwitchProfile.Repeat;
				_controlRefType = _doubleContactSwitchProfile.ControllerRefType;
				_stability = ConvertDiffToInsUnit(_doubleContactSwitchProfile.Stability);
				_stableTime = _doubleContactSwitchProfile.StableTime;
				_controlOffset = ConvertDiffToInsUnit(_doubleContactSwitchProfile.ControlOffset);
				_controlSlewRate = ConvertDiffToInsUnit(_doubleContactSwitchProfile.ControlSpeed);
				_isFirstCH1 = _doubleContactSwitchProfile.IsFirstCH1Group;
			}
			else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
			{
				toolBar.BottomButton.Tapped -= RunDoubleContactSwitchTask_Tapped;
				toolBar.BottomButton.Tapped -= ContinueDoubleContactSwitchTask_Tapped;
				if (_creationMode == CreationMode.Edit)
				{
					toolBar.BottomButton.Tapped += RunDoubleContactSwitchTask_Tapped;
				}
				else
				{
					toolBar.BottomButton.Tapped += ContinueDoubleContactSwitchTask_Tapped;
				}
				_taskName = _task.Name;
				_taskNote = _task.Notes;
				_repeat = _task.TestInfo.ProcessSetting.Repeats;
				_controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
				_stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
				_stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
				_controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
				_isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
				// The slew rate comes from the first contact setting, which
				// GetDoubleContactSwitchTaskParam always writes as the only entry.
				_controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList[0].SlewRate);
			}
			InitialBasicInfoComponent();
			InitialControlSettingComponent();
			lblDeviceSetting = new ucListItem { Size = new Size(530, 55), HeadText = StringsManager.GetString("ATC_Task_DeviceSetting") };
			lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
			lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
			lblDeviceSetting.Parent = pnl;
			liDevice1 = new ucListItem { Size = new Size(530, 60), BindingObject = _firstInstrument };
			liDevice1.OnDrawItem += liDevice_OnDraw;
			liDevice1.Tapped += liDevice_Tapped;
			liDevice1.Parent = pnl;
			// The option index mirrors _isFirstCH1: 0 for CH1 and 1 for CH2.
			liDevice1CH = new ucListOptionsItem
			{
				Size = new Size(530, 55),
				OptionCount = 2,
				Border = true,
				OptionsTexts = new[] { "CH1", "CH2" },
				SelectedIndex = _isFirstCH1 ? 0 : 1
			};
			liDevice1CH.OnOptionsSelectedChanged += liDevice1CH_OnOptionsSelectedChanged;
			liDevice1CH.Parent = pnl;
			// The tail text shows the rate with the instrument's input unit per minute.
			liControlSlewRate = new ucListItem
			{
				Size = new Size(530, 55),
				HeadText = StringsManager.GetString("ATC_Controller_TRate"),
				TailText = string.Format("{0}{1}/min", _controlSlewRate, _firstInstrument.InputInfo.Unit)
			};
			liControlSlewRate.Tapped += liControlSlewRate_Tapped;
			liControlSlewRate.Parent = pnl;
			DoubleContactSwitchRelayout();
		}

		/// <summary>
		/// Stacks the items vertically at x = 5, starting at minus the current scroll position so
		/// the panel's content stays scrolled. The scroll range is the total stacked height. For
		/// example, with offset 40, curY runs from -40 to 460, so the maximum is 460 + 40 = 500.
		/// </summary>
		private void DoubleContactSwitchRelayout()
		{
			// Layout is suspended while positions change so the panel lays out once at
			// ResumeLayout.
			pnl.SuspendLayout();
			int offset = pnl.GetScrollInfo().nPos;
			int curY = -offset;
			lblBasicInfo.Visible = true;
			lblBasicInfo.Location = new Point(5, curY);
			curY += lblBasicInfo.Height;
			liBasicInfo.Visible = true;
			liBasicInfo.Location = new Point(5, curY);
			curY += liBasicInfo.Height;
			lblControlSetting.Visible = true;
			lblControlSetting.Location = new Point(5, curY);
			curY += lblControlSetting.Height;
			liControlSetting.Visible = true;
			liControlSetting.Location = new Point(5, curY);
			curY += liControlSetting.Height;
			lblDeviceSetting.Visible = true;
			lblDeviceSetting.Location = new Point(5, curY);
			curY += lblDeviceSetting.Height;
			liDevice1.Visible = true;
			liDevice1.Location = new Point(5, curY);
			curY += liDevice1.Height;
			liControlSlewRate.Visible = true;
			liControlSlewRate.Location = new Point(5, curY);
			curY += liControlSlewRate.Height;
			// The channel option item is hidden but still placed, so its height counts in the
			// scroll range.
			liDevice1CH.Visible = false;
			liDevice1CH.HeadText = _firstInstrument.Name;
			liDevice1CH.Location = new Point(5, curY);
			curY += liDevice1CH.Height;
			pnl.SetScrollInfo(new SCROLLINFO(offset, pnl.Height, 0, curY + offset));
			pnl.ResumeLayout();
		}

		/// <summary>
		/// Writes the current form values back to the profile file. Stability and offset are stored
		/// converted to Celsius, and the file is overwritten (append false).
		/// </summary>
		private void SaveDoubleContactSwitchProfile()
		{
			_doubleContactSwitchProfile.Name = _taskName;
			_doubleContactSwitchProfile.Repeat = _repeat;
			_doubleContactSwitchProfile.ControllerRefType = _controlRefType;
			_doubleContactSwitchProfile.Stability = ConvertDiffToCelsius(_stability);
			_doubleContactSwitchProfile.StableTime = _stableTime;
			_doubleContactSwitchProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
			// Like stability and offset, the speed is saved converted to Celsius.
			// Loading passes it through ConvertDiffToInsUnit.
			_doubleContactSwitchProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
			_doubleContactSwitchProfile.IsFirstCH1Group = _isFirstCH1;
			using (var sw = new StreamWriter(DoubleContactSwitchProfile.FILEPATH, false))
			{
				var serializer = new JsonSerializer();
				serializer.Serialize(sw, _doubleContactSwitchProfile);
			}
		}

		/// <summary>
		/// Builds testInfo from the form fields, with every temperature difference and setpoint
		/// converted to Celsius. The process setting is UpDown with the chosen repeat count.
		/// </summary>
		private void GetDoubleContactSwitchTaskParam()
		{
			standardSetting = new TStandardSettings(_controlRefType,
				(float) ConvertDiffToCelsius(_stability), (ushort) _stableTime,
				(float) ConvertDiffToCelsius(_controlOffset), (float) ConvertDiffToCelsius(_controlSlewRate), _isFirstCH1,
				(float) ConvertDiffToCelsius(_deviceStability), (ushort) _deviceStableTime);
			processSetting = new TProcessTestSettings(ProcessMode.UpDown, (ushort) _repeat, 0, 1, 1);
			// Cleared first so repeated calls leave exactly one contact setting instead of
			// accumulating them.
			contactSetting.Clear();
			// _firstInstrument must be a DoubleContactSwitchInstrument; otherwise the as cast
			// yields null and reading SetpointLower throws.
			contactSetting.Add(new TContactTestSettings((float) ConvertDiffToCelsius(_controlSlewRate),
				(float) ConverToCelsius((_firstInstrument as DoubleContactSwitchInstrument).SetpointLower),
				(float) ConverToCelsius((_firstInstrument as DoubleContactSwitchInstrument).SetpointUpper)));
			testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
		}

		/// <summary>
		/// Builds the two-point running list from the instrument's first and second setpoints, each
		/// with its own limits and the shared slew rate, on the CHA switch channel. It returns
		/// false and warns when the first point is auto-skipped, so callers stop before storing or
		/// running the task.
		/// </summary>
		private bool GetDoubleContactSwitchRunpointList()
		{
			DoubleContactSwitchInstrument ins = _firstInstrument as DoubleContactSwitchInstrument;
			TContactRunningPoint point1 = new TContactRunningPoint(Guid.NewGuid(),
				ins.FirstSetpoint, ins.SetpointLower, ins.SetpointUpper, _controlSlewRate);
			TContactRunningPoint point2 = new TContactRunningPoint(Guid.NewGuid(),
				ins.SecondSetpoint, ins.SecondSetpointLower, ins.SecondSetpointUpper, _controlSlewRate);
			pointList = new TRunningPointList(point1, point2, ins.SwitchType, ElectricalChannel.CHA_Switch,
				_task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
			// The auto-skip flag on the first point of the first list is the only condition
			// checked here.
			if (pointList[0][0].IsAutoSkipped)
			{
				IMessageBox.Show(StringsManager.GetString("ATC_Task_NoSuitableModules"), StringsManager.GetString("ATC_Task_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creates and stores a new task without loading channels or running a test.
		/// </summary>
		private void NewDoubleContactSwitchTask_Tapped(object sender, EventArgs e)
		{
			SaveDoubleContactSwitchProfile();
			GetDoubleContactSwitchTaskParam();
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
			TableTasks.Add(_task);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Saves, builds the settings and creates the task first. The task is added to the table
		/// only when both channel loading and the point check succeed, so a failed attempt stores
		/// nothing.
		/// </summary>
		private void btnNewExecuteDoubleContactSwitchTask_Tapped(object sender, EventArgs e)
		{
			SaveDoubleContactSwitchProfile();
			GetDoubleContactSwitchTaskParam();
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
			
			if (!LoadDoubleContactSwitchCH()) 
				return;
			
			if (!GetDoubleContactSwitchRunpointList()) 
				return;
			TableTasks.Add(_task);
			
			// Unlike the transformer path, which passes StabilityCriteria.None, the stability type
			// comes from stabilityProfile.
			TRunningInfo runningInfo = new TRunningInfo(ImagesManager.DoubleContactSwitchConnection,
				stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
			using (var testForm = new DoubleContactSwitchTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Edit-mode run. Here the table is updated before channel loading, so the edited settings
		/// stay stored even if loading or the point check then fails. The form stays open
		/// afterwards.
		/// </summary>
		private void RunDoubleContactSwitchTask_Tapped(object sender, EventArgs e)
		{
			SaveDoubleContactSwitchProfile();
			GetDoubleContactSwitchTaskParam();
			_task.Name = _taskName;
			_task.Notes = _taskNote;
			_task.TestInfo = testInfo;
			TableTasks.Update(_task);
			
			if (!LoadDoubleContactSwitchCH()) 
				return;
			
			if (!GetDoubleContactSwitchRunpointList()) 
				return;
			
			TRunningInfo runningInfo = new TRunningInfo(ImagesManager.DoubleContactSwitchConnection,
				stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
			using (var testForm = new DoubleContactSwitchTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			HighTemTip();
		}

		/// <summary>
		/// Same steps as the new-and-execute button, started from the bottom toolbar button in
		/// Execute mode.
		/// </summary>
		private void ExecuteDoubleContactSwitchTask_Tapped(object sender, EventArgs e)
		{
			SaveDoubleContactSwitchProfile();
			GetDoubleContactSwitchTaskParam();
			_task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
			
			if (!LoadDoubleContactSwitchCH()) 
				return;
			
			if (!GetDoubleContactSwitchRunpointList()) 
				return;
			TableTasks.Add(_task);
			
			TRunningInfo runningInfo = new TRunningInfo(ImagesManager.DoubleContactSwitchConnection,
				stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
			using (var testForm = new DoubleContactSwitchTestForm(_task.Name, runningInfo))
			{
				testForm.ShowDialog();
			}
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Configures the controller and both switch channels for a double contact switch test,
		/// returning false after a warning on any failure. A _controlRefType of 1 selects the
		/// external reference and 2 the dual external reference; every other value keeps the
		/// internal one.
		/// </summary>
		private bool LoadDoubleContactSwitchCH()
		{
			DoubleContactSwitchInstrument instrument = _firstInstrument as DoubleContactSwitchInstrument;
			TemperatureReference tempRef = TemperatureReference.Int;
			if (_controlRefType == 1) tempRef = TemperatureReference.Ext;
			else if (_controlRefType == 2) tempRef = TemperatureReference.DualExt;
			if (!Controller.Entity.SetControlTemperatureReference(tempRef))
			{
				IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "ATC_Task_LoadInnerFailed" : "ATC_Task_LoadExtFailed"), StringsManager.GetString("ATC_Task_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			int resolution;
			// Both branches use the same resolution: one more than the instrument's decimals,
			// capped at 3 (1 decimal gives 2, and 3 decimals gives 3). They differ only in which
			// config setting is written and whether the reference is passed to the controller.
			if (tempRef == TemperatureReference.Int)
			{
				resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
				ControlConfigSettings.ControlResolution = resolution;
				Controller.Entity.SetControllerDecimals(resolution);
			}
			else
			{
				resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
				ControlConfigSettings.ExternalResolution = resolution;
				Controller.Entity.SetControllerDecimals(resolution, tempRef);
			}
			// If the controller's unit differs from the instrument's, the system temperature unit
			// is switched to the instrument's.
			if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
			{
				SystemSettings.SystemTemperatureUnit = _instrumentUnit;
			}
			// outputCHs is replaced before loading, so it holds this pair even when LoadChannels
			// fails.
			outputCHs = new BaseChannel[2] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
			// Both channels are four-wire, and each uses the switch category of its own contact.
			ElectricChannelParams chParamsA = new SwitchParams(ChannelGroup.CHA, Wires.Four, instrument.SwitchCatgory);
			ElectricChannelParams chParamsB = new SwitchParams(ChannelGroup.CHB, Wires.Four, instrument.SecondSwitchCatgory);
			if (!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, chParamsA, outputCHs[1] as ElectricalChannel,
				chParamsB, true))
			{
				IMessageBox.Show(StringsManager.GetString("ATC_Task_LoadCHFailed"), StringsManager.GetString("ATC_Task_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		#endregion
	}
}
