/*
 * Sets up the bimetal thermometer variant of the task detail form. It reads saved defaults from a
 * JSON profile and seeds the form's working fields, from that profile for new or execute, or from
 * the stored task for edit or continue. It also wires the bottom toolbar button to the matching
 * action and stacks the visible rows in the scroll panel. InitializeBimetalComponent fills the
 * shared fields and builds the row components before calling BimetalRelayout. BimetalRelayout
 * reads _contactEnable, _indicationEnable and the instrument's contact count to decide which rows
 * appear.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Newtonsoft.Json;
using ALVENEX.Core.Settings;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Test;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using ALVENEX.Module.Controller;
using ALVENEX.Documenting.DataAccess;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm
    {
        private void InitializeBimetalComponent()
        {
            // The default profile is created first, so _bimetalProfile is set even when no file
            // exists; the ?? fallback below covers a file that deserializes to null.
            _bimetalProfile = new ALVENEX.UI.Documenting.Tasks.Profile.BimetallicTaskProfile();
            if (File.Exists(Profile.BimetallicTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(Profile.BimetallicTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _bimetalProfile = serializer.Deserialize(sr, typeof(ALVENEX.UI.Documenting.Tasks.Profile.BimetallicTaskProfile)) as Profile.BimetallicTaskProfile ?? new Profile.BimetallicTaskProfile();
                }
            }
            // Each handler is removed before it is added, so running this initialization more than
            // once leaves a single subscription; removing a handler that was never attached does
            // nothing.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                btnNewExecute.Tapped -= new EventHandler(btnNewExecuteBimetalTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(NewBimetalTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ExecuteBimetalTask_Tapped);
                if (_creationMode == CreationMode.New)
                {
                    this.btnNewExecute.Visible = true;
                    this.btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteBimetalTask_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(NewBimetalTask_Tapped);
                }
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ExecuteBimetalTask_Tapped);
                // Profile values seed a fresh task: TaskHelper generates the name from the profile
                // name, and the note starts empty.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_bimetalProfile.Name);
                _taskNote = "";
                _stroke = _bimetalProfile.Stroke;
                _repeat = _bimetalProfile.Repeat;
                _dwellTime = _bimetalProfile.DwellTime;
                _readingTimes = _bimetalProfile.ReadingTimes;
                _readingInterval = _bimetalProfile.ReadingInterval;
                _controlRefType = _bimetalProfile.ControllerRefType;
                // Stability, offset, slew rate and device stability are differences and go through
                // ConvertDiffToInsUnit into the instrument unit; time and count values are copied
                // as they are.
                _stability = this.ConvertDiffToInsUnit(_bimetalProfile.Stability);
                _stableTime = _bimetalProfile.StableTime;
                _controlOffset = this.ConvertDiffToInsUnit(_bimetalProfile.ControlOffset);
                _controlSlewRate = this.ConvertDiffToInsUnit(_bimetalProfile.ControlSpeed);
                _deviceStability = this.ConvertDiffToInsUnit(_bimetalProfile.DeviceStability);
                _deviceStableTime = _bimetalProfile.DeviceStableTime;
                _isFirstCH1 = _bimetalProfile.IsFirstContactCH1Group;
                // A new task starts with indication on and contacts off, whatever the profile
                // holds.
                _indicationEnable = true;
                _contactEnable = false;
                // AddRange appends to _firstSetpoints, so it holds only the profile points if it
                // is empty on entry; the values pass through TaskHelper.GetCalPoints with the
                // instrument's decimal count.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_bimetalProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                toolBar.BottomButton.Tapped -= new EventHandler(RunBimetalTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ContinueBimetalTask_Tapped);
                // Edit runs the stored task, while Continue resumes it.
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += new EventHandler(RunBimetalTask_Tapped);
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ContinueBimetalTask_Tapped);
                // Every working field comes from the stored task's TestInfo, with the same unit
                // conversions as the profile branch, so both branches leave the fields in
                // instrument units.
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                // The first contact setting's slew rate is used when one exists. Otherwise the
                // profile speed is used, and either value goes through ConvertDiffToInsUnit once.
                _controlSlewRate = this.ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0 ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _bimetalProfile.ControlSpeed);
                _deviceStability = this.ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh;
                // Stored first test points are appended as they are, without going through
                // GetCalPoints.
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }
            // The row components are built from the fields set above, so this order matters;
            // BimetalRelayout runs last because it positions those rows.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();
            BimetalRelayout();
        }

        /// <summary>
        /// Stacks rows top to bottom at x = 5, placing each one at the running total of the heights
        /// above it; hidden rows add no height.
        /// </summary>
        private void BimetalRelayout()
        {
            pnl.SuspendLayout();
            // Rows are placed relative to the scrolled view, and starting top at -pos keeps the
            // current scroll offset. Example: with pos 40, the first label sits at y -40, partly
            // out of view.
            int pos = pnl.GetScrollInfo().nPos;
            int top = -pos;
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
            this.liDeviceSetting.Visible = false;

            // The contact count decides the contact rows: 0 hides them all, 1 shows the first
            // channel row, and 2 adds the second.
            _contactCount = (this._firstInstrument as BimetallicThermometerInstrument).ContactCount;
            if (_contactCount > 0)
            {
                this.liContactEnable.Visible = true;
                this.liContactEnable.Location = new Point(5, top);
                top += this.liContactEnable.Height;
                // The slew rate and channel rows appear only while contacts are enabled; each
                // channel row heading shows the instrument's contact value as text.
                if (_contactEnable)
                {
                    this.liControlSlewRate.Visible = true;
                    this.liControlSlewRate.Location = new Point(5, top);
                    top += this.liControlSlewRate.Height;

                    liDevice1CH.HeadText = (this._firstInstrument as BimetallicThermometerInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new Point(5, top);
                    top += liDevice1CH.Height;
                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (this._firstInstrument as BimetallicThermometerInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new Point(5, top);
                        top += liDevice2CH.Height;
                    }
                }
                else
                {
                    this.liControlSlewRate.Visible = false;
                    this.liDevice1CH.Visible = false;
                    if (_contactCount == 2)
                        this.liDevice2CH.Visible = false;
                }
            }
            else
            {
                this.liControlSlewRate.Visible = false;
                this.liContactEnable.Visible = this.liDevice1CH.Visible = this.liDevice2CH.Visible = false;
                // With no contacts, indication is forced on, so the setpoint row is always shown
                // for such an instrument.
                _indicationEnable = true;
            }

            this.liIndicationEnable.Visible = true;
            this.liIndicationEnable.Location = new Point(5, top);
            top += this.liIndicationEnable.Height;
            // lblSetpoints stays hidden; only the liSetpoints row appears, and only when
            // indication is enabled.
            this.lblSetpoints.Visible = false;
            if (_indicationEnable)
            {
                this.liSetpoints.Visible = true;
                this.liSetpoints.Location = new Point(5, top);
                top += this.liSetpoints.Height;
            }
            else
                this.liSetpoints.Visible = false;
            // top + pos is the total height of all stacked rows, since top began at -pos. Example:
            // pos 40 and rows totalling 300 leave top at 260, and 300 is passed along with the
            // unchanged position and the panel height.
            pnl.SetScrollInfo(new SelreFen.OS.SCROLLINFO(pos, pnl.Height, 0, top + pos));
            pnl.ResumeLayout();
        }
    }
}
