/*
 * Handles the task detail form's toolbar and list-item taps: editing the control slew rate,
 * changing or copying the devices under test, opening results, deleting the task, and a HART popup
 * menu for a transmitter on channel A. It also builds the form's fixed controls. For transmitter
 * tasks it loads settings either from a JSON profile file (New/Execute) or from the existing task
 * (Edit/Continue), then creates the list items inside pnl and lays them out. Two setpoint helpers
 * compare the two devices' setpoint lists and merge them into aligned pairs. Handlers share the
 * form fields _task, _firstInstrument, _secondInstrument and both setpoint lists, and report the
 * outcome to the caller through DialogResult (Abort after a copy, Yes after a delete).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Documenting.Results;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.UI.Documenting.Tasks.Profile;
using ALVENEX.UI.Documenting.Common;

using ALVENEX.Documenting;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;

using Newtonsoft.Json;

using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric;
using ALVENEX.UI.HART;
using ALVENEX.FieldBus.HART.Inst.Forms;
using ALVENEX.FieldBus.HARTDD.Parser.Common;

using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region Tapped
        /// <summary>
        /// Edits the control slew rate in a numeric dialog. The field is written and the item's
        /// tail text refreshed only when the dialog returns OK, so cancelling leaves both
        /// unchanged.
        /// </summary>
        private void liControlSlewRate_Tapped(object sender, EventArgs e)
        {
            using (NumericBox controlSlewRateBox = new NumericBox())
            {
                // Rounding to 3 places matches Decimals = 3, so the box opens with a value it can
                // show exactly.
                controlSlewRateBox.Value = (float)Math.Round(_controlSlewRate, 3);
                controlSlewRateBox.Decimals = 3;
                controlSlewRateBox.Title = liControlSlewRate.HeadText;
                // Limits come from the controller's MaxControlSpeed and MinControlSpeed, converted
                // from Celsius into the first instrument's input unit and rounded to the same 3
                // decimals as the value.
                controlSlewRateBox.HighLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(ALVENEX.Module.Controller.Controller.Entity.MaxControlSpeed, (TemperatureUnit)_firstInstrument.InputInfo.Unit), 3);
                controlSlewRateBox.LowLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(ALVENEX.Module.Controller.Controller.Entity.MinControlSpeed, (TemperatureUnit)_firstInstrument.InputInfo.Unit), 3);
                // The hint shows the allowed range followed by the unit name, e.g. limits 0.1 and
                // 10 give "(0.1~10)" plus _instrumentUnit.Name.
                controlSlewRateBox.Message = string.Format("({0}~{1}){2}", controlSlewRateBox.LowLimit, controlSlewRateBox.HighLimit, _instrumentUnit.Name);

                if (controlSlewRateBox.ShowDialog() == DialogResult.OK)
                {
                    _controlSlewRate = controlSlewRateBox.Value;
                    // The tail text builds the unit from _firstInstrument.InputInfo.Unit and
                    // appends "/min", e.g. a value of 2.5 gives "2.5" + unit + "/min".
                    liControlSlewRate.TailText = string.Format("{0}{1}/min", _controlSlewRate, _firstInstrument.InputInfo.Unit);
                }
            }
        }

        /// <summary>
        /// Shows an error box only when the controller's live temperature is at or above 50. The
        /// message is filled with the controller's PV text and unit name, and 3000 is passed as the
        /// box's last argument. Nothing is returned, so the caller continues either way.
        /// </summary>
        private void HighTemTip()
        {
            if (ALVENEX.Module.Controller.Controller.Entity.Livedata.Temperature >= 50f)//controller控制器温度超过50度
            {
                IMessageBox.Show(string.Format(StringsManager.GetString("ATC_Task_HighTemTip"), ALVENEX.Module.Controller.Controller.Entity.PVText, ALVENEX.Module.Controller.Controller.Entity.UnitName), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error, 3000);
            }
        }

        /// <summary>
        /// Returns true only when both lists have the same count and every position has the same Id
        /// and IsValid. Set values are not compared. Two empty lists count as the same.
        /// </summary>
        private bool IsSetpointSame()
        {
            if (_firstSetpoints.Count != _secondSetpoints.Count)
                return false;

            for (int i = 0; i < _firstSetpoints.Count; i++)
            {
                if (_firstSetpoints[i].Id != _secondSetpoints[i].Id || _firstSetpoints[i].IsValid != _secondSetpoints[i].IsValid)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Merges two setpoint lists into two output lists of equal length that line up position by
        /// position. The walk relies on both inputs being in ascending order of SetValue.Value. A
        /// value found in only one input goes into that side's output as valid and into the other
        /// side's as invalid, with the same Id and value. Example: first [10, 20], second [20, 30]
        /// gives firstList [10 valid, 20 first's IsValid, 30 invalid] and secondList [10 invalid,
        /// 20 second's IsValid, 30 valid].
        /// </summary>
        private void MergeSetpoints(List<TPoint> first, List<TPoint> second, out List<TPoint> firstList, out List<TPoint> secondList)
        {
            firstList = new List<TPoint>(); ;
            secondList = new List<TPoint>(); ;

            int i = 0;
            int j = 0;
            // The loop runs until both indexes have passed their lists. Each pass advances at
            // least one index, so it ends after at most first.Count + second.Count passes.
            while (i < first.Count || j < second.Count)
            {
                if (i < first.Count && j < second.Count)
                {
                    // The smaller value is emitted first, which keeps both outputs in ascending
                    // order.
                    if (first[i].SetValue.Value < second[j].SetValue.Value)
                    {
                        firstList.Add(new TPoint(first[i].Id, true, first[i].SetValue));
                        secondList.Add(new TPoint(first[i].Id, false, first[i].SetValue));
                        i++;
                    }
                    else if (first[i].SetValue.Value > second[j].SetValue.Value)
                    {
                        firstList.Add(new TPoint(second[j].Id, false, second[j].SetValue));
                        secondList.Add(new TPoint(second[j].Id, true, second[j].SetValue));
                        j++;
                    }
                    else
                    {
                        // Equal values become one shared position under first's Id. Each side
                        // keeps its own IsValid and SetValue, and both indexes advance.
                        Guid id = first[i].Id;
                        firstList.Add(new TPoint(id, first[i].IsValid, first[i].SetValue));
                        secondList.Add(new TPoint(id, second[j].IsValid, second[j].SetValue));
                        j++;
                        i++;
                    }
                }
                else if (i < first.Count && j >= second.Count)
                {
                    firstList.Add(new TPoint(first[i].Id, true, first[i].SetValue));
                    secondList.Add(new TPoint(first[i].Id, false, first[i].SetValue));
                    i++;
                }
                else if (i >= first.Count && j < second.Count)
                {
                    firstList.Add(new TPoint(second[j].Id, false, second[j].SetValue));
                    secondList.Add(new TPoint(second[j].Id, true, second[j].SetValue));
                    j++;
                }
            }
        }
        /// <summary>
        /// Opens the device editor for the current instruments. On OK it updates and saves the
        /// task, empties pnl and both setpoint lists, then re-derives the instrument fields before
        /// InitialForm and RefreshItems run again. Those fields have to be set before InitialForm
        /// because it runs after them in this method.
        /// </summary>
        private void lblDeviceSetting_Tapped(object sender, EventArgs e)
        {
            // A second instrument is passed only when the task has at least two; otherwise the
            // editor receives null.
            AddDUTForm frm = new AddDUTForm(_task.Instruments[0], _task.Instruments.Count >= 2 ? _task.Instruments[1] : null, CreationMode.Edit);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _task.UpdateUUTs(frm.Task.Instruments);
                TaskManager.Update(_task);//修改Task

                pnl.Controls.Clear();

                _instrumentCount = _task.Instruments.Count;
                if (_instrumentCount == 2)
                {
                    _firstInstrument = _task.Instruments[0];
                    _secondInstrument = _task.Instruments[1];
                    // With two instruments, the category is None if either one is an
                    // EmptyInstrument; otherwise it follows the first instrument.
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

                _firstSetpoints.Clear();
                _secondSetpoints.Clear();

                InitialForm();
                RefreshItems();
            }

            frm.Dispose();
        }

        /// <summary>
        /// Copies the task under a new name. A keypad prefilled with the current name (at most 16
        /// characters) asks for the name, then the device editor asks for the instruments. Only
        /// when both dialogs return OK is a new TTask built from the new name, _taskNote, the
        /// current TestInfo and the edited instruments. It is added to TableTasks, _task is
        /// switched to the copy, and DialogResult is set to Abort. Cancelling either dialog adds
        /// nothing.
        /// </summary>
        private void btnCopy_Tapped(object sender, EventArgs e)
        {
            KeypadBox key = new KeypadBox();
            key.PadText = _task.Name; ;
            key.MaxLength = 16;//长度
            key.Title = StringsManager.GetString("ATC_RecordCommonName");

            if (key.ShowDialog() == DialogResult.OK)
            {
                AddDUTForm frm = new AddDUTForm(_task.Instruments[0], _task.Instruments.Count >= 2 ? _task.Instruments[1] : null, CreationMode.Edit);

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _task = new TTask(key.PadText, _taskNote, _task.TestInfo, frm.Task.Instruments);
                    TableTasks.Add(_task);

                    this.DialogResult = DialogResult.Abort;
                }

                frm.Dispose();
            }

            key.Dispose();
        }

        /// <summary>
        /// Opens the result manager for this task's Id in Task mode, modally, and disposes it when
        /// it closes.
        /// </summary>
        private void btnResultView_Tapped(object sender, EventArgs e)
        {
            ResultMgrForm frm = new ResultMgrForm(ResultMgrFormType.Task, _task.Id);
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// Deletes the task by Id only after the user confirms with OK, then sets DialogResult to
        /// Yes so the caller can tell the task was removed.
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_AskToDeleteSelectedTasks"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                TaskManager.Delete(_task.Id);
                this.DialogResult = DialogResult.Yes;
            }
        }
        #endregion

        #region Hart
        /// <summary>
        /// Places the HART popup to the left of btnHart and shifts it up if it would pass the
        /// 480-pixel screen bottom. Example: button top at 240, height 80, menu height 300. The
        /// start Y is 240+80+2 = 322, minus 80 gives 242. Since 242+10+300 ≥ 480, Y becomes
        /// 480-80-2-2-300 = 96.
        /// </summary>
        private void HartMenuTapped(object sender, EventArgs e)
        {
            MenuPopupDirection direction = MenuPopupDirection.Bottom;
            Point location = btnHart.PointToScreen(new Point(btnHart.Width / 2, btnHart.Height + 2));
            // X moves left by half the image width (0 without an image), half the button width and
            // the whole menu width, so the menu's right edge ends near the button.
            location.X -= (btnHart.Image != null ? btnHart.Image.Width / 2 : 0) + btnHart.Width / 2 + _hartMenu.Width;
            location.Y -= btnHart.Height;
            if (location.Y + 10 + _hartMenu.Height >= 480)
            {
                location.Y = 480 - btnHart.Height - 2 - 2 - _hartMenu.Height;
            }

            // Location is assigned only when it differs from the current one.
            if (!_hartMenu.Location.Equals(location))
                _hartMenu.Location = location;

            _hartMenu.Show(btnHart, direction);
        }

        /// <summary>
        /// Runs the HART polling dialog on channel A. On OK it starts a full HART read; otherwise
        /// it only starts reading process info.
        /// </summary>
        private void OnMenuSearchClick(object sender, EventArgs e)
        {
            ElectricalHartChannel channel = (Electricity.Entity.CHA as ElectricalHartChannel);
            if (PollingForm.ShowBoxA(channel) == DialogResult.OK)
            {
                channel.StartToReadHart();
            }
            else
            {
                channel.StartToReadHartProcessInfo();
            }
        }

        /// <summary>
        /// Opens the device's SetupMenu when channel A is HART-connected, its process info is
        /// initialised and the online device has a menu. Afterwards it re-reads process info if the
        /// device is still online. If the channel is not connected it returns silently. If those
        /// conditions fail or any step throws, it falls through to the error sound.
        /// </summary>
        private void OnMenuSettingsClick(object sender, EventArgs e)
        {
            ElectricalHartChannel channel = (Electricity.Entity.CHA as ElectricalHartChannel);
            try
            {
                if (!channel.IsHartConnected) return;
                if (channel.IsHartProcessInfoInitialled && channel.HART.OnlineHartDDDevice != null && channel.HART.OnlineHartDDDevice.Menu != null)
                {
                    using (ItemList form = new ItemList(HartMenu.FindChildMenu("SetupMenu", channel.HART.OnlineHartDDDevice.Menu), channel))
                    {
                        form.ShowDialog();

                        if (channel.HART.OnlineHartDDDevice != null)
                            channel.StartToReadHartProcessInfo();
                    }
                    return;
                }
            }
            catch
            {
            }
            ALVENEX.Core.Sound.Error();
        }

        /// <summary>
        /// Same checks as the settings handler, but opens the ServiceMenu in a ServiceForm. Process
        /// info is re-read after the form closes without checking the device again.
        /// </summary>
        private void OnMenuServiceClick(object sender, EventArgs e)
        {
            ElectricalHartChannel channel = (Electricity.Entity.CHA as ElectricalHartChannel);
            try
            {
                if (!channel.IsHartConnected) return;
                if (channel.IsHartProcessInfoInitialled && channel.HART.OnlineHartDDDevice != null && channel.HART.OnlineHartDDDevice.Menu != null)
                {
                    using (ServiceForm form = new ServiceForm(HartMenu.FindChildMenu("ServiceMenu", channel.HART.OnlineHartDDDevice.Menu), channel))
                    {
                        form.ShowDialog();
                        channel.StartToReadHartProcessInfo();
                    }
                    return;
                }
            }
            catch
            {
            }
            ALVENEX.Core.Sound.Error();
        }

        /// <summary>
        /// Opens the ProcessMenu with the channel's current process item preselected. OK stores the
        /// selection on the channel through SetProccessItem; any other result re-reads process info
        /// instead. Unmet conditions or exceptions end in the error sound.
        /// </summary>
        private void OnMenuProcessClick(object sender, EventArgs e)
        {
            ElectricalHartChannel channel = (Electricity.Entity.CHA as ElectricalHartChannel);
            try
            {
                if (!channel.IsHartConnected) return;
                if (channel.IsHartProcessInfoInitialled && channel.HART.OnlineHartDDDevice != null && channel.HART.OnlineHartDDDevice.Menu != null)
                {
                    using (ProcessForm form = new ProcessForm(HartMenu.FindChildMenu("ProcessMenu", channel.HART.OnlineHartDDDevice.Menu), true, channel))
                    {
                        form.SelectItem = channel.ProccessItem.ToString();
                        if (form.ShowDialog() == DialogResult.OK) channel.SetProccessItem(form.SelectItem);
                        else channel.StartToReadHartProcessInfo();
                    }
                    return;
                }
            }
            catch
            {
            }
            ALVENEX.Core.Sound.Error();
        }
        #endregion

        #region Component

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 640×480 borderless form: a 540×480 scrolling panel pnl on the left and a
        /// toolbar at x=540. Its 80×80 buttons sit at y 80, 160, 240 and 320. btnResultView and
        /// btnNewExecute share y=320, and btnHart and btnNewExecute start hidden. Only copy, result
        /// view and delete get Tapped handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnCopy = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnResultView = new ALVENEX.Windows.Forms.ucToolButton();
            this.pnl = new ALVENEX.Windows.Forms.ucPanel();
            this.btnHart = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnDelete = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnNewExecute = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnCopy);
            this.toolBar.Controls.Add(this.btnResultView);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnHart);
            this.toolBar.Controls.Add(this.btnNewExecute);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;

            // 
            // btnCopy
            // 
            this.btnCopy.IsDownBorder = true;
            this.btnCopy.Location = new System.Drawing.Point(10, 80);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(80, 80);
            this.btnCopy.TabIndex = 1;
            this.btnCopy.TransParent = false;
            this.btnCopy.Tapped += new System.EventHandler(this.btnCopy_Tapped);
            // 
            // btnResultView
            // 
            this.btnResultView.IsUpBorder = true;
            this.btnResultView.Location = new System.Drawing.Point(10, 320);
            this.btnResultView.Name = "btnResultView";
            this.btnResultView.Size = new System.Drawing.Size(80, 80);
            this.btnResultView.TabIndex = 2;
            this.btnResultView.TransParent = false;
            this.btnResultView.Tapped += new System.EventHandler(this.btnResultView_Tapped);
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 480);

            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 160);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);

            // 
            // btnNewExecute
            // 
            this.btnNewExecute.IsDownBorder = true;
            this.btnNewExecute.Location = new System.Drawing.Point(10, 320);
            this.btnNewExecute.Name = "btnNewExecute";
            this.btnNewExecute.Size = new System.Drawing.Size(80, 80);
            this.btnNewExecute.TabIndex = 3;
            this.btnNewExecute.Visible = false;
            this.btnNewExecute.TransParent = false;

            //
            // btnHart
            //
            this.btnHart.IsDownBorder = true;
            this.btnHart.Location = new System.Drawing.Point(10, 240);
            this.btnHart.Name = "btnHart";
            this.btnHart.Size = new System.Drawing.Size(80, 80);
            this.btnHart.TabIndex = 3;
            this.btnHart.Visible = false;
            this.btnHart.TransParent = false;
            // 
            // TaskDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskDetailForm";
            this.Text = "TaskDetailForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Sets up the form for a transmitter task. It casts the first instrument to
        /// TransmitterInstrument, so that instrument must be one. The steps are: wire the HART menu
        /// when needed, load the JSON profile, fill the working fields from the profile or from the
        /// task depending on the creation mode, create the list items in pnl, and relayout.
        /// </summary>
        private void InitializeTransmitterComponent()
        {
            // The HART button and menu are set up only for a HART transmitter in any mode other
            // than New.
            if ((_firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.Hart && _creationMode != CreationMode.New)
            {
                btnHart.Visible = true;
                btnHart.Image = ImagesManager.Ch_Hart;
                // Removing a handler before adding it is a no-op when it is absent, so a repeated
                // call leaves exactly one subscription.
                btnHart.Tapped -= new EventHandler(HartMenuTapped);
                btnHart.Tapped += new EventHandler(HartMenuTapped);
                _hartMenu = new ucHartMenu();
                _hartMenu.menuSearch.ClickedHandler = OnMenuSearchClick;
                _hartMenu.menuSearch.Image = ImagesManager.Menu_Search;
                _hartMenu.menuDeviceSetup.ClickedHandler = OnMenuSettingsClick;
                _hartMenu.menuDeviceSetup.Image = ImagesManager.Menu_Settings;
                _hartMenu.menuService.ClickedHandler = OnMenuServiceClick;
                _hartMenu.menuService.Image = ImagesManager.Menu_Service;
                _hartMenu.menuProcess.ClickedHandler = OnMenuProcessClick;
                _hartMenu.menuProcess.Image = ImagesManager.Menu_Process;

                // Loads channel A as a HART channel with two-wire parameters.
                Electricity.Entity.LoadChannels(ElectricalChannel.CHA_HART, new HartParams(ChannelGroup.CHA, Wires.Two), null, null, true);
            }


            _transmitterProfile = new TransmitterTaskProfile();
            if (File.Exists(TransmitterTaskProfile.FILEPATH))
            {
                using (StreamReader reader = new StreamReader(TransmitterTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // A missing file, or a file that deserializes to null, leaves a default
                    // TransmitterTaskProfile.
                    _transmitterProfile = serializer.Deserialize(reader, typeof(TransmitterTaskProfile)) as TransmitterTaskProfile ?? new TransmitterTaskProfile();
                }
            }
            // New and Execute take their settings from the profile. New also shows btnNewExecute
            // and binds the bottom button to NewTransmitterTask_Tapped; Execute binds it to
            // ExecuteTransmitterTask_Tapped. All three handlers are removed first so only the one
            // for the current mode stays attached.
            if (_creationMode == CreationMode.New  || _creationMode == CreationMode.Execute)
            {
                btnNewExecute.Tapped -= new EventHandler(btnNewExecuteTransmitterTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(NewTransmitterTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ExecuteTransmitterTask_Tapped);
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteTransmitterTask_Tapped);

                    toolBar.BottomButton.Tapped += new EventHandler(NewTransmitterTask_Tapped);
                }
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ExecuteTransmitterTask_Tapped);

                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_transmitterProfile.Name);
                _taskNote = "";
                _stroke = _transmitterProfile.Stroke;
                _repeat = _transmitterProfile.Repeat;
                _dwellTime = _transmitterProfile.DwellTime;
                _readingTimes = _transmitterProfile.ReadingTimes;
                _readingInterval = _transmitterProfile.ReadingInterval;

                _controlRefType = _transmitterProfile.ControllerRefType;
                // Stability, control offset and device stability pass through
                // ConvertDiffToInsUnit; times, counts and the other settings are used as stored.
                _stability = ConvertDiffToInsUnit(_transmitterProfile.Stability);
                _stableTime = _transmitterProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_transmitterProfile.ControlOffset);

                _deviceStability = ConvertDiffToInsUnit(_transmitterProfile.DeviceStability);
                _deviceStableTime = _transmitterProfile.DeviceStableTime;
                _isFirstCH1 = _transmitterProfile.IsFirstCH1Group;
                _voltageType = _transmitterProfile.VoltageType;

                // Profile setpoints go through TaskHelper.GetCalPoints with _instrumentDecimal,
                // while the Edit/Continue branch adds the task's FirstTestPoints directly.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_transmitterProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit binds the bottom button to RunTransmitterTask_Tapped and Continue to
                // ContinueTransmitterTask_Tapped, after removing both.
                toolBar.BottomButton.Tapped -= new EventHandler(RunTransmitterTask_Tapped);
                toolBar.BottomButton.Tapped -= new EventHandler(ContinueTransmitterTask_Tapped);
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += new EventHandler(RunTransmitterTask_Tapped);
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ContinueTransmitterTask_Tapped);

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
                // In this branch the voltage type still comes from the profile rather than from
                // the task.
                _voltageType = _transmitterProfile.VoltageType;
            }

            #region Component Create
            InitialBasicInfoComponent();

            InitialControlSettingComponent();

            #region DUT
            // The device items are created in this order and each is parented to pnl.
            // lblDeviceSetting reopens the device editor, and liDevice1 is bound to the first
            // instrument for its draw handler.
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;

            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = pnl;

            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liTransmitterSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liTransmitterSetting_Tapped);
            liDeviceSetting.Parent = pnl;

            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new Size(530, 55);
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // Index 0 ("CH1") is selected when _isFirstCH1 is true, otherwise index 1 ("CH2").
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = pnl;

            liVoltageType = new ucListOptionsItem();
            liVoltageType.Size = new Size(530, 55);
            liVoltageType.HeadText = StringsManager.GetString("ATC_Task_VoltageType");
            liVoltageType.OptionCount = 2;
            liVoltageType.Border = true;
            liVoltageType.OptionsTexts = new string[] { "12V", "30V" };
            // Voltage12 selects "12V" (index 0); any other voltage type selects "30V" (index 1).
            liVoltageType.SelectedIndex = _voltageType == VoltageType.Voltage12 ? 0 : 1;
            liVoltageType.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liVoltageType_OnOptionsSelectedChanged);
            liVoltageType.Parent = pnl;


            #endregion

            InitialSetpointsComponent();

            #endregion

            // Layout runs once, after every list item has been created.
            TransmitterRelayout();
        }
    }
}
