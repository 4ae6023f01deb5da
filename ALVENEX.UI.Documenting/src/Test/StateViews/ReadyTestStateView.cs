/*
 * Builds and drives the ready screen shown before a test run. The constructor lays out hidden rows
 * for up to two input channels and the reference controller, plus a connection-diagram picture.
 * Show reveals them and hooks each row to live channel events, and Hide undoes both. The handlers
 * route value and switch-status updates through UIHelper.UIThreadSafe before changing row text or
 * images. Show also stores ExitTest, StartManualTest and StartAutoTest as EventHandler tags on F1,
 * F5 and F6. The two start methods reset the running points, set the run state and call
 * TestMethod.MoveToNextTestPoint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Types;
using TRunningState = ALVENEX.Documenting.Runtime.TRunningState;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    internal class ReadyTestStateView : TestStateView
    {
        /// <summary>
        /// The constructor sets this true. Show reads it to decide whether F5 receives the
        /// manual-start action.
        /// </summary>
        protected bool IsManualTestSupport { get; set; }
        /// <summary>
        /// Comes from the constructor argument. When false, Show clears F6 and moves F5 to y=392.
        /// </summary>
        protected bool IsAutoTestSupport { get; set; }

        /// <summary>
        /// All four are built in the constructor. _lbCH1 and _lbCH2 stay null when fewer channels
        /// exist, which Show and Hide check for; the controller row and the picture are created
        /// unconditionally.
        /// </summary>
        private ucPictureBox _ConnectionDiagramPicture = null;
        private ucListItem _lbCH1 = null;
        private ucListItem _lbCH2 = null;
        private ucListItem _lbController = null;

        public ReadyTestStateView(TestForm testForm, bool isAutoTestSupport)
            : base(testForm)
        {
            IsManualTestSupport = true;
            IsAutoTestSupport = isAutoTestSupport;
            // Running y position used to stack the rows. Each created row is placed here and then
            // adds its height, so with 55-pixel rows CH1 lands at y=1, CH2 at 56 and the
            // controller at 111. With no channel rows, the controller sits at y=1.
            int _iLastBottom = 1;
            // Contact projects bind SwitchChannel objects to the rows; every other project binds
            // ElectricalChannel entries.
            if (this.RunningInfo.IsContactExist)//触点检查项目
            {
                // Only the first two contact channels get rows, so a list of three or more still
                // shows two.
                List<SwitchChannel> contactChannels = this.RunningInfo.GetContactChannels();
                int iCount = contactChannels.Count;
                if (iCount >= 1)
                {
                    this._lbCH1 = new ucListItem();
                    this._lbCH1.Location = new Point(4, _iLastBottom);
                    this._lbCH1.Size = new Size(532, 55);
                    this._lbCH1.ItemStyle = ListItemStyle.None;
                    // Rows are created hidden and already parented to the form, so Show can reveal
                    // them without rebuilding anything.
                    this._lbCH1.Visible = false;
                    // The head image follows the channel's group, not its list position, so the
                    // first row can show the CH2 image.
                    this._lbCH1.HeadImage = contactChannels[0].IsInCHAGroup ? Electricity.CH1Image : Electricity.CH2Image;
                    this._lbCH1.HeadImageVisible = true;
                    this._lbCH1.HeadText = contactChannels[0].RangeText;
                    this._lbCH1.Parent = this.TestForm;
                    // Show and Hide later cast BindingObject back to a channel to attach and
                    // detach event handlers.
                    this._lbCH1.BindingObject = contactChannels[0];
                    _iLastBottom = _iLastBottom + this._lbCH1.Height;
                }
                if (iCount >= 2)
                {
                    this._lbCH2 = new ucListItem();
                    this._lbCH2.Location = new Point(4, _iLastBottom);
                    this._lbCH2.Size = new Size(532, 55);
                    this._lbCH2.ItemStyle = ListItemStyle.None;
                    this._lbCH2.Visible = false;
                    this._lbCH2.HeadImage = contactChannels[1].IsInCHAGroup ? Electricity.CH1Image : Electricity.CH2Image;
                    this._lbCH2.HeadImageVisible = true;
                    this._lbCH2.HeadText = contactChannels[1].RangeText;
                    this._lbCH2.Parent = this.TestForm;
                    this._lbCH2.BindingObject = contactChannels[1];
                    _iLastBottom = _iLastBottom + this._lbCH2.Height;
                }
            }
            else//非触点检查
            {
                ElectricalChannel[] electricChannels = this.RunningInfo.GetElectricalChannels();
                // A null array or a null entry leaves the matching row unset, which lets the
                // controller row move up.
                if (electricChannels != null)
                {
                    int iChannels = electricChannels.Length;
                    if (iChannels > 0 && electricChannels[0] != null)
                    {
                        this._lbCH1 = new ucListItem();
                        this._lbCH1.Location = new Point(4, _iLastBottom);
                        this._lbCH1.Size = new Size(532, 55);
                        this._lbCH1.ItemStyle = ListItemStyle.None;
                        this._lbCH1.Visible = false;
                        // Unlike the contact branch, images here go by position: entry 0 gets the
                        // CH1 image and entry 1 the CH2 image.
                        this._lbCH1.HeadImage = ImagesManager.Ch_CH1_Item;
                        this._lbCH1.HeadImageVisible = true;
                        this._lbCH1.HeadText = electricChannels[0].RangeText;
                        this._lbCH1.Parent = this.TestForm;
                        this._lbCH1.BindingObject = electricChannels[0];
                        _iLastBottom = _iLastBottom + this._lbCH1.Height;
                    }
                    if (iChannels > 1 && electricChannels[1] != null)
                    {
                        this._lbCH2 = new ucListItem();
                        this._lbCH2.Location = new Point(4, _iLastBottom);
                        this._lbCH2.Size = new Size(532, 55);
                        this._lbCH2.ItemStyle = ListItemStyle.None;
                        this._lbCH2.Visible = false;
                        this._lbCH2.HeadImage = ImagesManager.Ch_CH2_Item;
                        this._lbCH2.HeadImageVisible = true;
                        this._lbCH2.HeadText = electricChannels[1].RangeText;
                        this._lbCH2.Parent = this.TestForm;
                        this._lbCH2.BindingObject = electricChannels[1];
                        _iLastBottom = _iLastBottom + this._lbCH2.Height;
                    }
                }

            }

            // The controller row gets no tail text here. Its text is written only by
            // refController_OnPVValueChanged, once Show subscribes that handler.
            Controller refController = this.RunningInfo.RefController;
            this._lbController = new ucListItem();
            this._lbController.Location = new Point(4, _iLastBottom);
            this._lbController.Size = new Size(532, 55);
            this._lbController.HeadImage = refController.RefImage;
            this._lbController.HeadImageVisible = true;
            this._lbController.ItemStyle = ListItemStyle.None;
            this._lbController.Visible = false;
            this._lbController.Parent = this.TestForm;
            this._lbController.BindingObject = refController;

            this._ConnectionDiagramPicture = new ucPictureBox();
            // The diagram uses a fixed position instead of _iLastBottom. Three 55-pixel rows
            // starting at y=1 end at y=166, above the picture's top at 182.
            this._ConnectionDiagramPicture.Location = new Point(1, 182);
            this._ConnectionDiagramPicture.Size = new Size(538, 298);
            this._ConnectionDiagramPicture.SizeMode = PictureBoxSizeMode.CenterImage;
            this._ConnectionDiagramPicture.Visible = false;
            this._ConnectionDiagramPicture.Parent = this.TestForm;
            this._ConnectionDiagramPicture.Image = RunningInfo.ConnectionGraph;
            this.F1.Image = ImagesManager.Cancel;
        }

        /// <summary>
        /// Writes "{PVText} {UnitName}" into the controller row's tail text. The write is passed to
        /// UIHelper.UIThreadSafe together with the form, and it is skipped entirely when there is
        /// no form.
        /// </summary>
        private void refController_OnPVValueChanged(IChannel ch, params double[] value)
        {
            if (this.TestForm != null)
            {
                UIHelper.UIThreadSafe(this.TestForm, () =>
                {
                    this._lbController.TailText = string.Format("{0} {1}", ch.PVText, ch.UnitName);
                });
            }
        }

        /// <summary>
        /// Same pattern as the controller handler, but for the first row. Show subscribes it only
        /// when that row's channel is not a SwitchChannel.
        /// </summary>
        private void FirstElectricalChannel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            if (this.TestForm != null)
            {
                UIHelper.UIThreadSafe(this.TestForm, () =>
                {
                    this._lbCH1.TailText = string.Format("{0} {1}", ch.PVText, ch.UnitName);
                });
            }
        }

        /// <summary>
        /// Second-row counterpart of FirstElectricalChannel_OnPVValueChanged.
        /// </summary>
        private void SecondElectricalChannel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            if (this.TestForm != null)
            {
                UIHelper.UIThreadSafe(this.TestForm, () =>
                {
                    this._lbCH2.TailText = string.Format("{0} {1}", ch.PVText, ch.UnitName);
                });
            }
        }
        /// <summary>
        /// Sets the first row's tail image from the switch status and repaints the row only while
        /// it is visible. Show also calls this directly with the channel's current status, so the
        /// image appears before any change event arrives.
        /// </summary>
        private void ch1_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            if (this.TestForm != null)
            {
                // A lambda cannot capture a ref parameter, so the status is copied into a local
                // first.
                SwitchStatus swStatus = swAction.Status;
                UIHelper.UIThreadSafe(this.TestForm, () =>
                {

                    this._lbCH1.TailImage = SwitchChannel.GetSwitchStatusImage(swStatus);
                    if (this._lbCH1.Visible)
                        this._lbCH1.Refresh();
                });

            }


        }

        /// <summary>
        /// Draw routine for switch rows. It draws the standard head, then places the tail image 10
        /// pixels left of the row's Right and centres it vertically. For example, a 32-pixel-high
        /// image in a 55-pixel row gets y=(55-32)/2=11.
        /// </summary>
        private void lbCH_OnDrawItem(ucListItem listItem, Graphics g)
        {
            listItem.OnDrawListHead(g);
            if (listItem.TailImage != null)
            {
                int iLeftX = listItem.Right - listItem.TailImage.Width - 10;
                int iTopY = (listItem.Height - listItem.TailImage.Height) / 2;
                GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, iLeftX, iTopY);
            }
        }
        /// <summary>
        /// Second-row counterpart of ch1_OnSwitchStatusChanged.
        /// </summary>
        private void ch2_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            if (this.TestForm != null)
            {
                SwitchStatus swStatus = swAction.Status;
                UIHelper.UIThreadSafe(this.TestForm, () =>
                {
                    this._lbCH2.TailImage = SwitchChannel.GetSwitchStatusImage(swStatus);
                    if (this._lbCH2.Visible)
                        this._lbCH2.Refresh();
                });

            }

        }

        /// <summary>
        /// Reveals the diagram and the rows and wires each row to its bound object. The runtime
        /// type of the bound channel picks the path: switch rows get the custom draw plus status
        /// events, and other channels get PV-value events.
        /// </summary>
        public override void Show()
        {
            this._ConnectionDiagramPicture.Visible = true;
            if (this._lbCH1 != null)
            {
                ElectricalChannel ele = this._lbCH1.BindingObject as ElectricalChannel;
                if (ele != null)
                {
                    if (ele is SwitchChannel)
                    {
                        SwitchChannel sc = ele as SwitchChannel;
                        // Builds a status-only action with an undefined value and an empty unit,
                        // so the handler below can paint the current state at once.
                        SwitchAction sw = new SwitchAction(sc.SwichStatu, TValue.Undefined, Unit.Empty);
                        this._lbCH1.OnDrawItem = lbCH_OnDrawItem;
                        // Removing the handler before adding it keeps repeated Show calls from
                        // attaching it twice.
                        ele.OnSwitchStatusChanged -= ch1_OnSwitchStatusChanged;
                        ele.OnSwitchStatusChanged += ch1_OnSwitchStatusChanged;
                        ch1_OnSwitchStatusChanged(sc, ref sw);
                    }
                    else
                    {
                        ele.OnPVValueChanged -= this.FirstElectricalChannel_OnPVValueChanged;
                        ele.OnPVValueChanged += this.FirstElectricalChannel_OnPVValueChanged;
                    }
                }
                this._lbCH1.Visible = true;
            }
            if (this._lbCH2 != null)
            {
                ElectricalChannel ele = this._lbCH2.BindingObject as ElectricalChannel;
                if (ele != null)
                {
                    if (ele is SwitchChannel)
                    {
                        SwitchChannel sc = ele as SwitchChannel;
                        SwitchAction sw = new SwitchAction(sc.SwichStatu, TValue.Undefined, Unit.Empty);
                        this._lbCH2.OnDrawItem = lbCH_OnDrawItem;
                        ele.OnSwitchStatusChanged -= ch2_OnSwitchStatusChanged;
                        ele.OnSwitchStatusChanged += ch2_OnSwitchStatusChanged;
                        ch2_OnSwitchStatusChanged(sc, ref sw);
                    }
                    else
                    {
                        ele.OnPVValueChanged -= this.SecondElectricalChannel_OnPVValueChanged;
                        ele.OnPVValueChanged += this.SecondElectricalChannel_OnPVValueChanged;
                    }
                }
                this._lbCH2.Visible = true;
            }
            this._lbController.Visible = true;
            Controller controller = this._lbController.BindingObject as Controller;
            // Uses the same remove-then-add pattern as the channel rows; Hide removes this handler
            // again.
            controller.OnPVValueChanged -= this.refController_OnPVValueChanged;
            controller.OnPVValueChanged += this.refController_OnPVValueChanged;
            this.F1.Image = ImagesManager.Cancel;
            // Each slot carries its action as an EventHandler in Tag. F2 to F4 get a null Tag and
            // are hidden, so they hold no action.
            this.F1.Tag = new EventHandler(this.ExitTest);
            this.F1.Visible = true;

            this.F2.Image = null;
            this.F2.Tag = null;
            this.F2.Visible = false;

            this.F3.Image = null;
            this.F3.Tag = null;
            this.F3.Visible = false;

            this.F4.Image = null;
            this.F4.Tag = null;
            this.F4.Visible = false;

            // F5 gets the manual-start action when IsManualTestSupport is true; otherwise it is
            // cleared like F2 to F4.
            if (this.IsManualTestSupport)
            {
                this.F5.Image = ImagesManager.ManualTest;
                this.F5.Tag = new EventHandler(this.StartManualTest);
                this.F5.Visible = true;
            }
            else
            {
                this.F5.Image = null;
                this.F5.Tag = null;
                this.F5.Visible = false;
            }

            if (this.IsAutoTestSupport)
            {
                this.F6.Image = ImagesManager.AutoTest;
                this.F6.Tag = new EventHandler(this.StartAutoTest);
                this.F6.Visible = true;
            }
            else
            {
                // Without auto support, F5 moves to y=392 and btnF5's IsDownBorder is cleared.
                // StartManualTest later moves F5 to y=314 and sets IsDownBorder.
                F5.Location = new Point(4, 392);
                this.TestForm.btnF5.IsDownBorder = false;
                this.F6.Image = null;
                this.F6.Tag = null;
                this.F6.Visible = false;
            }
        }

        /// <summary>
        /// Reverses Show by hiding each control and detaching handlers. Both event types are
        /// removed from each channel, because Show may have attached either kind depending on the
        /// channel type.
        /// </summary>
        public override void Hide()
        {
            this._ConnectionDiagramPicture.Visible = false;
            if (this._lbCH1 != null)
            {
                this._lbCH1.Visible = false;
                ElectricalChannel ele = this._lbCH1.BindingObject as ElectricalChannel;
                if (ele != null)
                {
                    ele.OnSwitchStatusChanged -= ch1_OnSwitchStatusChanged;
                    ele.OnPVValueChanged -= this.FirstElectricalChannel_OnPVValueChanged;
                }

            }
            if (this._lbCH2 != null)
            {
                this._lbCH2.Visible = false;
                ElectricalChannel ele = this._lbCH2.BindingObject as ElectricalChannel;
                if (ele != null)
                {
                    ele.OnSwitchStatusChanged -= ch2_OnSwitchStatusChanged;
                    ele.OnPVValueChanged -= this.SecondElectricalChannel_OnPVValueChanged;
                }

            }
            this._lbController.Visible = false;
            Controller controller = this._lbController.BindingObject as Controller;

            controller.OnPVValueChanged -= this.refController_OnPVValueChanged;
        }

        /// <summary>
        /// Asks for confirmation according to the run state, then deletes the result cache folder
        /// and sets the form's DialogResult to Cancel.
        /// </summary>
        protected void ExitTest(object sender, EventArgs e)
        {
            // Every running or paused state, manual or auto, takes this path. Cancelling the first
            // prompt returns with nothing changed.
            if (this.RunningInfo.State == TRunningState.AutoRunning ||
                this.RunningInfo.State == TRunningState.Pause ||
                this.RunningInfo.State == TRunningState.ManualRunning ||
                this.RunningInfo.State == TRunningState.ManualPause)
            {
                if (DialogResult.OK != IMessageBox.Show(
                        StringsManager.GetString("ATC_Task_Msg_AskToExit"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question
                        ))
                    return;

                // When either result list has points, OK on the save prompt sets the state to
                // Finished and returns, without deleting the cache or setting DialogResult. Cancel
                // falls through to the discard path below.
                if (RunningInfo.IsProcessResultPointListsHadPoints() || this.RunningInfo.IsContactResultPointListsHadPoints())
                {
                    string title = StringsManager.GetString("ATC_Task_Title");
                    string msg = StringsManager.GetString("ATC_Task_Msg_AskToSaveBeforExit");
                    if (DialogResult.OK == IMessageBox.Show(msg, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    {
                        this.RunningInfo.State = TRunningState.Finished;
                        return;
                    }
                }
            }
            else if (this.RunningInfo.State == TRunningState.Finished)
            {
                // A finished run needs only the exit confirmation. Any other state reaches the
                // cleanup below with no prompt at all.
                if (DialogResult.OK != IMessageBox.Show(
                        StringsManager.GetString("ATC_Task_Msg_AskToExit"),
                        StringsManager.GetString("ATC_Task_Title"),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question
                        ))
                    return;
            }

            // The cache folder is deleted recursively, along with everything in it. The Exists
            // check avoids the exception Directory.Delete throws for a missing folder.
            if (Directory.Exists(TestMethod.ResultCachePath))
            {
                Directory.Delete(TestMethod.ResultCachePath, true);
            }

            this.TestForm.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Starts a step-by-step run after checking for skipped points. F5 is moved to y=314 and
        /// btnF5's border flag is set before any check, so both change even when the start is
        /// refused.
        /// </summary>
        protected void StartManualTest(object sender, EventArgs e)
        {
            this.F5.Location = new Point(4, 314);
            this.TestForm.btnF5.IsDownBorder = true;

            int iAllPtCout = 0;
            int iSkipPtCout = 0;
            // Walks every group and every point in it, counting all points and how many are marked
            // IsAutoSkipped.
            for (int i = 0; i < this.TestForm.RunningInfo.RunningPoints.Count; i++)
            {
                for (int j = 0; j < this.TestForm.RunningInfo.RunningPoints[i].Count; j++)
                {
                    if (this.TestForm.RunningInfo.RunningPoints[i][j].IsAutoSkipped)
                        iSkipPtCout++;
                    iAllPtCout++;
                }
            }

            bool isExistSkipPoints = iSkipPtCout > 0;
            // Requiring a non-zero total keeps an empty point list from counting as all skipped: 0
            // points with 0 skipped gives false, so the run starts. With 4 points and 4 skipped,
            // the error box shows and nothing starts. With 4 points and 1 skipped, the user is
            // asked, and Cancel aborts.
            bool isAllSkipPoints = (iAllPtCout != 0 && iAllPtCout == iSkipPtCout);
            if (isAllSkipPoints)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_AllSkipPoint"),
                    StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if (isExistSkipPoints)
                {
                    DialogResult ret = IMessageBox.Show(
                               StringsManager.GetString("ATC_Task_ExistSkipPoint"),
                               StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OKCancel
                               , MessageBoxIcon.Error);
                    if (ret == DialogResult.Cancel)
                        return;
                }
                // The running points are reset, and the state and IsAutoRunning=false are set,
                // before MoveToNextTestPoint is called, so the move starts from the reset position
                // in manual mode.
                this.RunningInfo.RunningPoints.Reset();
                this.RunningInfo.State = TRunningState.ManualRunning;
                TestMethod.IsAutoRunning = false;
                TestMethod.MoveToNextTestPoint();

            }

        }

        /// <summary>
        /// Runs the same skip-point checks as StartManualTest, without the F5 layout change. It
        /// then starts the run with the AutoRunning state and TestMethod.IsAutoRunning set to true.
        /// </summary>
        protected void StartAutoTest(object sender, EventArgs e)
        {
            int iAllPtCout = 0;
            int iSkipPtCout = 0;
            for (int i = 0; i < this.TestForm.RunningInfo.RunningPoints.Count; i++)
            {
                for (int j = 0; j < this.TestForm.RunningInfo.RunningPoints[i].Count; j++)
                {
                    if (this.TestForm.RunningInfo.RunningPoints[i][j].IsAutoSkipped)
                        iSkipPtCout++;
                    iAllPtCout++;
                }
            }

            bool isExistSkipPoints = iSkipPtCout > 0;
            bool isAllSkipPoints = (iAllPtCout != 0 && iAllPtCout == iSkipPtCout);
            if (isAllSkipPoints)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Task_AllSkipPoint"),
                    StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if (isExistSkipPoints)
                {
                    DialogResult ret = IMessageBox.Show(
                               StringsManager.GetString("ATC_Task_ExistSkipPoint"),
                               StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OKCancel
                               , MessageBoxIcon.Error);
                    if (ret == DialogResult.Cancel)
                        return;
                }
                this.RunningInfo.RunningPoints.Reset();
                this.RunningInfo.State = TRunningState.AutoRunning;
                TestMethod.IsAutoRunning = true;
                TestMethod.MoveToNextTestPoint();

            }
        }


    }
}
