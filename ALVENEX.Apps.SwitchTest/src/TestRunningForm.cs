/*
 * Runs a switch temperature test. It drives the controller to TempStart, then moves back and forth
 * between TempStart and TempEnd, and records the process value at which each enabled switch
 * channel changes state (CHA shown as CH1, CHB as CH2). Two groups of code share the fields
 * repeat, isRunningToEnd, isCurrentRepeatEnd, the per-channel action flags and the per-channel
 * peaks, and together they decide when to turn, count a repeat, fail or finish. One group is the
 * controller's target-arrival callbacks, which go through ResetTargetPoint. The other is the
 * switch-status handlers, which go through CalculateOrControlPeak. PV events feed a time chart and
 * the header readout, while readings go to a brief two-row table and a per-repeat detail table.
 * After the test the bottom button saves the collected readings; stopping early asks the data
 * manager to delete the record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.OS;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Windows.Forms.Chart;
using ALVENEX.UI.Components;

namespace ALVENEX.Apps.SwitchTest
{
    /// <summary>
    /// Form shown while a switch test runs, built from one SwitchTestConfig and closed by setting
    /// DialogResult: Cancel on stop or failure, OK after the save dialog.
    /// </summary>
    public class TestRunningForm : ucForm
    {
        /// <summary>
        /// Colour of the PV curve on the chart; ch1Color and ch2Color mark CH1 and CH2 readings in
        /// the chart markers, the brief table and the detail table.
        /// </summary>
        public static Color curveColor = Color.FromArgb((int)37, 90, 250);
        public static Color ch1Color = Color.FromArgb((int)234, 112, 13);
        public static Color ch2Color = Color.FromArgb((int)23, 232, 75);
        /// <summary>
        /// Test settings read throughout the form: start and end temperatures, speed, Repeats,
        /// Stroke (0 or 1), unit name and which channels are enabled.
        /// </summary>
        private SwitchTestConfig configration;       
        /// <summary>
        /// Record of this run, created only when TempStart is first reached in StartControl; it is
        /// null before that, which is why the stop paths check it.
        /// </summary>
        private SwitchInfo info;
        /// <summary>
        /// Last turn point computed for each channel by CalculateOrControlPeak; each channel passes
        /// the other's value as the reference peak, so a turn can cover both channels.
        /// </summary>
        private double chaPeak;
        private double chbPeak;
        /// <summary>
        /// Per-repeat results grid, placed on the form itself, hidden during the run and shown by
        /// SetTableGraphicView(true) at the end or by btnViewChange.
        /// </summary>
        private ucTable detailTable = new ucTable();
        /// <summary>
        /// Detail-table cells, one per repeat, mapped so index i is row 2+i. Close cells take
        /// readings that leave the channel's normal status, Open cells the readings that return to
        /// it.
        /// </summary>
        private TableCell[] chaCloseValue = null;
        private TableCell[] chaOpenValue = null;
        private TableCell[] chbCloseValue = null;
        private TableCell[] chbOpenValue = null;
        /// <summary>
        /// Readings appended to info on save: one slot per repeat with Stroke 0, two per repeat
        /// (repeat*2 and repeat*2+1) with Stroke 1.
        /// </summary>
        private SwitchActionData[] chaActionValues = null;
        private SwitchActionData[] chbActionValues = null;
        /// <summary>
        /// Set once the first CHA action has written its status name into ch1Title; that same first
        /// action also fixes chaNorStatus.
        /// </summary>
        private bool isCh1TilteInitialized = false;
        private bool isCh2TitleInitialized = false;
        /// <summary>
        /// Row-1 heading cells filled with the first observed status name; they are assigned only
        /// with Stroke 0, so the title logic does nothing with Stroke 1.
        /// </summary>
        private TableCell ch1Title = null;
        private TableCell ch2Title = null;
        /// <summary>
        /// Two-row summary under the chart: row 0 shows a channel's latest reading on going Open,
        /// row 1 its latest reading on going Closed.
        /// </summary>
        private ucTable briefTable = new ucTable();
        /// <summary>
        /// Brief-table value cells: Action1 is the Open row (0) and Action2 the Closed row (1) of
        /// each channel.
        /// </summary>
        private TableCell lblCH1SwitchAction1 = null;
        private TableCell lblCH1SwitchAction2 = null;
        private TableCell lblCH2SwitchAction1 = null;
        private TableCell lblCH2SwitchAction2 = null;
        /// <summary>
        /// Count of completed repeats, and also the row index into the detail cells and the action
        /// arrays, so it must stay below Repeats whenever a handler writes with it.
        /// </summary>
        private int repeat = 0;
        private bool isRunningToEnd = false;    //仅在repeat计数+1后才进行控温环节，此处用来表示在一次升温或一次降温后进行的switch状态转换使repeat计数+1
        /// <summary>
        /// True until the test finishes; afterwards BottomButton_Click saves instead of asking to
        /// stop, and TopButton_Click closes without asking.
        /// </summary>
        private bool isTesting = true;
        /// <summary>
        /// Set when repeat has already been counted in the current leg, so the end check and a
        /// second count in the same leg are skipped; both arrival callbacks clear it.
        /// </summary>
        private bool isCurrentRepeatEnd = false;
        /// <summary>
        /// Y range of the chart: the lower and the higher of TempStart and TempEnd.
        /// </summary>
        private float chartAxisYmin = 0;
        private float chartAxisYmax = 0;
        /// <summary>
        /// TickCounter value taken at construction; ticks holds the count since then, updated on
        /// each PV event and used as the chart X value and marker position.
        /// </summary>
        private uint start = 0;
        private uint ticks = 0;
        /// <summary>
        /// Whether each channel has changed state during the current leg; reset by ResetTargetPoint
        /// when a new leg starts, and used to detect a leg with no action at all.
        /// </summary>
        private bool isChaAction = false;
        private bool isChbAction = false;
        /// <summary>
        /// Only overwritten where a title cell exists (Stroke 0), so with Stroke 1 Open stays the
        /// normal status: Closed readings go to the close column and Open readings to the open
        /// column.
        /// </summary>
        private SwitchStatus chbNorStatus = SwitchStatus.Open;    //CHBSwitch状态，通道开关未达到峰值时的状态
        private SwitchStatus chaNorStatus = SwitchStatus.Open;  //CHASwitch状态，通道开关未达到峰值时的状态

        /// <summary>
        /// Builds the UI between SuspendLayout and ResumeLayout, then starts the first move to
        /// TempStart at the controller's maximum rate, with StartControl as the arrival callback.
        /// The tables and chart are initialized before any handler that writes to them is attached;
        /// the recording handlers are only attached later, in StartControl.
        /// </summary>
        public TestRunningForm(SwitchTestConfig config)
        {
            this.InitializeComponent();
            this.SuspendLayout();
            
            this.configration = config;

            // DialogResult None keeps a tap from closing the form on its own, so the tap handlers
            // decide when to close.
            this.toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(this.TopButton_Click);

            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.Stop;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Click);

            // Header icon and current switch state are set only for enabled channels; the state
            // comes from the channel's raw PV cast to SwitchStatus.
            if (this.configration.ChaSwitchEnable)
            {
                this.lblCH1Head.Image = ImagesManager.Ch_CH1_Item;
                SwitchStatus status = (SwitchStatus)ElectricalChannel.CHA_Switch.PV;
                this.lblCH1Status.Image = SwitchChannel.GetSwitchStatusImage(status);
            }
            if (this.configration.ChbSwitchEnable)
            {
                this.lblCH2Head.Image = ImagesManager.Ch_CH2_Item;
                SwitchStatus status = (SwitchStatus)ElectricalChannel.CHB_Switch.PV;
                this.lblCH2Status.Image = SwitchChannel.GetSwitchStatusImage(status);
            }

            //Unit
            this.lblUnit.Text = Controller.Entity.UnitName;

            //PV font
            this.lblControllerPV.Font = ThemesManager.Theme.PVMediumFont;

            this.lineHead.Image = ImagesManager.GradientVLine;

            //DetailTable
            this.detailTable.Location = new Point((int)(10 * 0.5f), 100);
            // The detail table starts hidden; SetTableGraphicView below makes the chart view the
            // first one shown.
            this.detailTable.Visible = false;
            this.detailTable.Parent = this;
            // A column-head height of 0 hides the built-in header; the tables use their own rows
            // as headings instead.
            this.detailTable.ColumnHeadHeight = 0;
            this.detailTable.ColumnHeadAlwaysVisible = false;

            //BriefTable
            this.briefTable.Location = new Point((int)(10 * 0.5f), 315);
            this.briefTable.Visible = true;
            // Parented to pnl together with the chart, so hiding pnl hides the chart and the
            // summary at once, while detailTable sits directly on the form.
            this.briefTable.Parent = this.pnl;
            this.briefTable.ColumnHeadHeight = 0;
            this.briefTable.ColumnHeadAlwaysVisible = false;

            //BriefTable and  DetailTable Column and Row Initial
            this.InitialBriefTable();

            //InitialChart
            this.InitialLogChart();

            // Must run before any switch handler indexes chaCloseValue, chbCloseValue or the
            // action arrays, since it allocates them.
            this.InitialDetailTable();

            // Starts in chart view; the detail view is shown automatically only when the test
            // finishes.
            this.SetTableGraphicView(false);

            //Control
            Controller.Entity.SetTargetValueWithoutLimit(this.configration.TempStart, Controller.Entity.CtrlFeature.MaxControlRate, 0, this.StartControl, 2, 0.5, 0.5);

            //Register Event Handler
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Head_ControllerOnPVValueChanged);
            // Each remove-then-add pair leaves one subscription even if the handler was already
            // attached. These PV and status-icon handlers live for the whole form; the recording
            // handlers come later, through RegisterEvents.
            Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(this.Head_ControllerOnPVValueChanged);
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Table_ControllerOnPVValueChanged);
            Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(this.Table_ControllerOnPVValueChanged);
            // The status-icon handlers only refresh the header picture and record nothing.
            if (this.configration.ChaSwitchEnable)
            {
                (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Entity_OnChaSwitchStatusChanged);
                (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(Entity_OnChaSwitchStatusChanged);
            }
            if (this.configration.ChbSwitchEnable)
            {
                (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Entity_OnChbSwitchStatusChanged);
                (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(Entity_OnChbSwitchStatusChanged);
            }

            //Start
            this.start = Controller.Entity.Livedata.TickCounter;
            // start is taken at construction, so chart time includes the initial approach to
            // TempStart.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Back button. During the test it asks for confirmation; after the test it closes
        /// directly. Stopping ends control and deletes any record by Guid; exceptions there are
        /// swallowed so the form still closes with Cancel.
        /// </summary>
        private void TopButton_Click(object sender, EventArgs e)
        {
            // Short-circuit: with isTesting false no message box is shown.
            if (this.isTesting == false || DialogResult.OK == IMessageBox.Show(StringsManager.GetString("ATC_Applications_MsgStopTest"), StringsManager.GetString("ATC_Applications_SwitchTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, 5000))
            {
                try
                {
                    this.EndControl();
                    if (this.info != null)
                    {
                        SwitchTestDataManager.DeleteInfo(this.info.Guid);
                    }
                }
                catch { }
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        #region Control Procedure
        /// <summary>
        /// Arrival callback for the initial move to TempStart. On the UI thread it creates the run
        /// record, attaches the recording handlers, and starts the first leg toward TempEnd at
        /// ControlSpeed, with EndTem_OnTargetValueArrivedTick as its arrival callback.
        /// </summary>
        private void StartControl(double targetValue, int delaySec)
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                // The Guid string becomes the record key later passed to DeleteInfo; name,
                // operator and note start empty until the save dialog fills them.
                Guid guid = Guid.NewGuid();
                this.info = new SwitchInfo(guid.ToString(), string.Empty, string.Empty, string.Empty, DateTime.Now, this.configration);
                this.RegisterEvents(true);
                Controller.Entity.SetTargetValueWithoutLimit(this.configration.TempEnd, this.configration.ControlSpeed, 0, this.EndTem_OnTargetValueArrivedTick, 2, 0.5, 0.5);
                // Marks the first leg as heading to TempEnd; the switch handlers and GetPeak read
                // this to pick the direction.
                this.isRunningToEnd = true;
            });
        }

        /// <summary>
        /// Detaches every handler the form attached, then puts the controller into measure mode
        /// with SetMeasure. It can run more than once in a session, for example at finish and again
        /// in SaveData.
        /// </summary>
        private void EndControl()
        {
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Head_ControllerOnPVValueChanged);
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Table_ControllerOnPVValueChanged);
            if (this.configration.ChaSwitchEnable)
            {
                (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Entity_OnChaSwitchStatusChanged);
            }
            if (this.configration.ChbSwitchEnable)
            {
                (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Entity_OnChbSwitchStatusChanged);
            }
            this.RegisterEvents(false);
            Controller.Entity.SetMeasure();
        }
        /// <summary>
        /// Failure path, run on the UI thread: ends control, plays the error sound, shows the
        /// no-action warning, then closes the form with Cancel.
        /// </summary>
        private void ActionError()
        {
            UIHelper.UIThread(this, delegate
            {
                this.EndControl();
                ALVENEX.Core.Sound.Error();
                IMessageBox.Show(StringsManager.GetString("ATC_Task_SwitchTest_NoAction"), StringsManager.GetString("ATC_Applications_SwitchTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            });
        }

        /// <summary>
        /// Computes the next turn point as 5% of the span |TempStart−TempEnd| beyond pv in the
        /// travel direction. The result is clamped to TempEnd when heading out and to TempStart
        /// when returning. Example: TempStart 20, TempEnd 100, pv 60 gives span 80 and step 4, so
        /// 64 heading out or 56 returning; pv 98 heading out gives 102, clamped to 100.
        /// </summary>
        private double GetPeak(double pv, double refPeakValue, bool isRunningToEnd)
        {// 获取峰值，只决定方向，不决定成功与否
            double tempStripValue = Math.Abs(this.configration.TempStart - this.configration.TempEnd);
            double destPeakValue = double.NaN;
            // Sign used to turn each comparison around for falling tests; pv equal to TempStart
            // gives −1.
            int isClodeTemp = pv > this.configration.TempStart ? 1 : -1;
            if (isRunningToEnd)//降温
            {
                // Falling example: TempStart 20, TempEnd −40, pv −10 gives sign −1 and step 3, so
                // the candidate is −13; −1·−13 = 13 is below −1·−40 = 40, so −13 is kept.
                destPeakValue = isClodeTemp * (pv + isClodeTemp * tempStripValue * 0.05) < isClodeTemp * this.configration.TempEnd ? pv + isClodeTemp * tempStripValue * 0.05 : this.configration.TempEnd;
                if (!double.IsNaN(refPeakValue))//如果需要逻辑判断
                {
                    // A reference peak further toward TempEnd wins, e.g. 64 against a reference of
                    // 70 gives 70, so the turn waits until both channels have passed their points.
                    if (isClodeTemp * refPeakValue > isClodeTemp * destPeakValue)//此次峰值不满足逻辑，则上一个峰值为最终峰值
                    {
                        destPeakValue = refPeakValue;
                    }
                }
            }
            else//升温
            {
                // Returning leg: the point lies 5% of the span back toward TempStart and never
                // beyond it.
                destPeakValue = isClodeTemp * (pv - isClodeTemp * tempStripValue * 0.05) > isClodeTemp * this.configration.TempStart ? pv - isClodeTemp * tempStripValue * 0.05 : this.configration.TempStart;
                if (!double.IsNaN(refPeakValue))//如果需要逻辑判断
                {
                    // Here the reference wins when it lies nearer TempStart, e.g. 56 against 50
                    // gives 50 in a rising test.
                    if (isClodeTemp * refPeakValue < isClodeTemp * destPeakValue)//此次峰值不满足逻辑，则上一个峰值为最终峰值
                    {
                        destPeakValue = refPeakValue;
                    }
                }
            }
            return destPeakValue;
        }
        /// <summary>
        /// Moves to the turn point at the maximum control rate. The callback is picked by
        /// direction, so arrival starts the opposite leg through ResetTargetPoint.
        /// </summary>
        private void ControlPeak(double peakValue, bool isRunningToEnd)
        {
            if (isRunningToEnd)//降温
            {
                Controller.Entity.SetTargetValueWithoutLimit(peakValue, Controller.Entity.CtrlFeature.MaxControlRate, 0, this.EndTem_OnTargetValueArrivedTick, 2, 0.5, 0.5);
            }
            else//升温
            {
                Controller.Entity.SetTargetValueWithoutLimit(peakValue, Controller.Entity.CtrlFeature.MaxControlRate, 0, this.StartTem_OnTargetValueArrivedTick, 2, 0.5, 0.5);
            }
        }
        /// <summary>
        /// 升温到达指定目标之后调用
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="delaySec"></param>
        private void StartTem_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            // Arrival at TempStart, or at a peak reached while returning; the next leg goes to
            // TempEnd at ControlSpeed. With Stroke 1 this arrival counts a repeat only if some
            // enabled channel has not acted this leg; when all have acted, CalculateOrControlPeak
            // has already counted it.
            UIHelper.UIThread(this, delegate
            {
                float speed = this.configration.ControlSpeed;

                this.ResetTargetPoint(targetValue, this.configration.TempEnd, speed, this.EndTem_OnTargetValueArrivedTick, this.configration.Stroke == 1 &&
                    ((this.configration.ChaSwitchEnable && !this.isChaAction) || (this.configration.ChbSwitchEnable && !this.isChbAction)));
                // Assigned after ResetTargetPoint, so it overrides any flip the switch handlers
                // made during the leg that just ended.
                this.isRunningToEnd = true;
                // Clears the once-per-leg repeat guard for the new leg.
                this.isCurrentRepeatEnd = false;
            });
        }
        /// <summary>
        /// Turn logic shared by both arrival callbacks: optionally counts a repeat, then fails the
        /// test if no enabled channel acted during the leg. Otherwise it starts the next leg toward
        /// newTargetValue with the given callback, or finishes once repeat reaches Repeats.
        /// </summary>
        private void ResetTargetPoint(double oldTargetValue, double newTargetValue, double speed, Action<double, int> targetDelayArrivedTick, bool incrementRepeatEnable)
        {
            if (incrementRepeatEnable)//升温/降温时，且需要重复次数计数加1
            {
                this.repeat++;
                this.isCurrentRepeatEnd = true;
            }
            // A disabled channel counts as not acted, so the test fails only when every enabled
            // channel stayed still; with both enabled and only CHB acting, the else branch runs.
            if ((!this.configration.ChaSwitchEnable || this.isChaAction == false) && (!this.configration.ChbSwitchEnable || this.isChbAction == false))
            {
                try
                {
                    // The record is deleted before the failure message; an exception from the
                    // manager is ignored so ActionError still runs.
                    SwitchTestDataManager.DeleteInfo(this.info.Guid);
                }
                catch { }
                this.ActionError();
            }
            else//走到这里表示至少有一个开关通道有过反应
            {
                // Example: with Repeats 3, repeat 2 starts another leg and repeat 3 finishes.
                if (this.repeat < this.configration.Repeats)
                {
                    // Action flags are reset so the next leg is judged on its own.
                    this.isChaAction = false;
                    this.isChbAction = false;
                    Controller.Entity.SetTargetValueWithoutLimit(newTargetValue, speed, 0, targetDelayArrivedTick, 2, 0.5, 0.5);
                }
                else
                {
                    // Finish: stop control, switch to the detail view and turn the bottom button
                    // into Save, which changes BottomButton_Click's behaviour through isTesting.
                    this.EndControl();
                    this.isTesting = false;
                    this.SetTableGraphicView(true);
                    this.toolBar.BottomButton.Image = ImagesManager.File_Save;
                }
            }
        }
        /// <summary>
        /// 降温到达指定目标之后调用
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="delaySec"></param>
        private void EndTem_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            // Arrival at TempEnd, or at a peak reached while heading there; the next leg returns
            // to TempStart. With Stroke 0 the return runs at the maximum rate instead of
            // ControlSpeed, and this arrival counts a repeat only if some enabled channel has not
            // acted this leg.
            UIHelper.UIThread(this, delegate
            {
                float speed = this.configration.Stroke == 0 ? Controller.Entity.CtrlFeature.MaxControlRate : this.configration.ControlSpeed;
            
                this.ResetTargetPoint(targetValue, this.configration.TempStart, speed, this.StartTem_OnTargetValueArrivedTick, this.configration.Stroke == 0 &&
                    ((this.configration.ChaSwitchEnable && this.isChaAction == false) || (this.configration.ChbSwitchEnable && this.isChbAction == false)));
                this.isRunningToEnd = false;
                this.isCurrentRepeatEnd = false;
            });
        }
        #endregion

        /// <summary>
        /// While testing it behaves like the back button after confirmation. After the test it
        /// appends each enabled channel's whole action array to info and opens the save dialog;
        /// with Stroke 1 and Repeats 3 that is six entries per channel.
        /// </summary>
        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (this.isTesting)
            {
                if (IMessageBox.Show(StringsManager.GetString("ATC_Applications_MsgStopTest"), StringsManager.GetString("ATC_Applications_SwitchTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, 5000) == DialogResult.OK)
                {
                    try
                    {
                        this.EndControl();
                        if (this.info != null)
                        {
                            SwitchTestDataManager.DeleteInfo(this.info.Guid);
                        }
                    }
                    catch { }
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            else
            {
                //添加数据
                if (this.configration.ChaSwitchEnable)
                {
                    this.info.TestData.ChaSwitchData.AddRange(this.chaActionValues);
                }
                if (this.configration.ChbSwitchEnable)
                {
                    this.info.TestData.ChbSwitchData.AddRange(this.chbActionValues);
                }
                this.SaveData();
            }
        }
        /// <summary>
        /// Ends control and shows SaveForm prefilled from info. On OK it copies name, operator and
        /// note into info and stores the record with AddSwitchInfo. The form then closes with OK
        /// whether or not the dialog was confirmed.
        /// </summary>
        private void SaveData()
        {
            this.EndControl();
            string oldId = String.Empty;
            using (SaveForm dialog = new SaveForm(this.info.Name, this.info.Operator, this.info.Note))
            {
                dialog.Title = StringsManager.GetString("ATC_Applications_SaveData");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (!String.IsNullOrEmpty(oldId))
                    {
                        SwitchTestDataManager.DeleteInfo(oldId);
                    }
                    this.info.Name = dialog.DataName;
                    this.info.Operator = dialog.Operator;
                    this.info.Note = dialog.DataNote;
                    SwitchTestDataManager.AddSwitchInfo(this.info);
                }
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region Initial

        /// <summary>
        /// Lays out the detail grid. Column 0 holds labels, followed by one 210-wide column per
        /// enabled channel with Stroke 0, or a 105-wide close/open pair with Stroke 1. Row 0 holds
        /// channel names, row 1 headings, and rows 2..Repeats+1 one line per repeat. Example:
        /// Stroke 1, both channels, Repeats 3 gives five columns and five rows.
        /// </summary>
        private void InitialDetailTable()
        {
            this.detailTable.Size = new Size((int)(530), 350);
            this.detailTable.Clear();
            this.detailTable.AddColumn("CH", (int)110);
            if (this.configration.Stroke == 0)
            {
                // Both action arrays are allocated even for a disabled channel; only enabled ones
                // are filled and saved.
                this.chaActionValues = new SwitchActionData[this.configration.Repeats];
                this.chbActionValues = new SwitchActionData[this.configration.Repeats];
                if (this.configration.ChaSwitchEnable)
                {
                    this.detailTable.AddColumn("CH1", (int)210);
                }
                if (this.configration.ChbSwitchEnable)
                {
                    this.detailTable.AddColumn("CH2", (int)210);
                }
            }
            else
            {
                this.chaActionValues = new SwitchActionData[this.configration.Repeats * 2];
                this.chbActionValues = new SwitchActionData[this.configration.Repeats * 2];
                if (this.configration.ChaSwitchEnable)
                {
                    this.detailTable.AddColumn("CH1", (int)105);
                    this.detailTable.AddColumn("CH1", (int)105);
                }
                if (this.configration.ChbSwitchEnable)
                {
                    this.detailTable.AddColumn("CH2", (int)105);
                    this.detailTable.AddColumn("CH2", (int)105);
                }
            }
            // Row 0 is created empty and gets its channel names below; row 1 carries the Repeats
            // label in column 0.
            this.detailTable.AddRow((int)45, new string[0]);
            this.detailTable.AddRow((int)45, StringsManager.GetString("ATC_Task_Repeats"));
            for (int i = 1; i <= this.configration.Repeats; i++)
            {
                this.detailTable.AddRow((int)55, String.Format("{0}", i));
            }
            // Heading text: the localized close or open label followed by the configured unit name
            // in parentheses.
            String close = String.Format("{0} ({1})", StringsManager.GetString("ATC_Applications_SwitchTest_CloseValue"), this.configration.UnitName);
            String open = String.Format("{0} ({1})", StringsManager.GetString("ATC_Applications_SwitchTest_OpenValue"), this.configration.UnitName);
            if (this.configration.Stroke == 1)//每次升降温计数
            {
                // MergeCells takes start row, start column, end row, end column (compare the
                // vertical 0,0,1,0 merge in the brief table); this joins row 0 columns 1–2 under
                // one channel name.
                this.detailTable.MergeCells(0, 1, 0, 2);//注意：行列也是从0开始计算的
                if (this.configration.ChaSwitchEnable && this.configration.ChbSwitchEnable)
                {
                    // The second pair exists only when both channels are enabled.
                    this.detailTable.MergeCells(0, 3, 0, 4);
                }

                if (this.configration.ChaSwitchEnable)
                {
                    this.detailTable.SetCellText(0, 1, "CH1");
                    this.chaCloseValue = new TableCell[this.configration.Repeats];
                    this.chaOpenValue = new TableCell[this.configration.Repeats];
                    if (this.configration.ChbSwitchEnable)
                    {
                        this.detailTable.SetCellText(0, 3, "CH2");
                        this.chbCloseValue = new TableCell[this.configration.Repeats];
                        this.chbOpenValue = new TableCell[this.configration.Repeats];
                        // With both channels, columns 1–2 belong to CH1 and 3–4 to CH2, each with
                        // a close and an open heading.
                        this.detailTable.Rows[1][3].Text = this.detailTable.Rows[1][1].Text = close;
                        this.detailTable.Rows[1][4].Text = this.detailTable.Rows[1][2].Text = open;
                    }
                    else
                    {
                        this.detailTable.Rows[1][1].Text = close;
                        this.detailTable.Rows[1][2].Text = open;
                    }
                    for (int i = 0; i < this.configration.Repeats; i++)
                    {
                        this.chaCloseValue[i] = this.detailTable.Rows[2 + i][1];
                        this.chaOpenValue[i] = this.detailTable.Rows[2 + i][2];
                        if (this.configration.ChbSwitchEnable)
                        {
                            this.chbCloseValue[i] = this.detailTable.Rows[2 + i][3];
                            this.chbOpenValue[i] = this.detailTable.Rows[2 + i][4];
                        }
                    }
                }
                else
                {
                    // Reached when CHA is disabled; CH2 then takes columns 1–2.
                    this.detailTable.SetCellText(0, 1, "CH2");
                    this.chbCloseValue = new TableCell[this.configration.Repeats];
                    this.chbOpenValue = new TableCell[this.configration.Repeats];
                    for (int i = 0; i < this.configration.Repeats; i++)
                    {
                        this.chbCloseValue[i] = this.detailTable.Rows[2 + i][1];
                        this.chbOpenValue[i] = this.detailTable.Rows[2 + i][2];
                    }
                    this.detailTable.Rows[1][1].Text = close;
                    this.detailTable.Rows[1][2].Text = open;
                }
            }
            else
            {
                // Stroke 0 has one column per channel. The row-1 cell becomes the title that the
                // first switch action fills with its status name; a lone channel uses column 1.
                if (this.configration.ChaSwitchEnable && this.configration.ChbSwitchEnable)
                {
                    this.ch1Title = this.detailTable.Rows[1][1];
                    this.ch2Title = this.detailTable.Rows[1][2];
                }
                else
                {
                    this.ch1Title = this.configration.ChaSwitchEnable ? this.detailTable.Rows[1][1] : null;
                    this.ch2Title = this.configration.ChbSwitchEnable ? this.detailTable.Rows[1][1] : null;
                }
                if (this.configration.ChaSwitchEnable)
                {
                    this.detailTable.Rows[0][1].Text = "CH1";
                    this.chaCloseValue = new TableCell[this.configration.Repeats];
                    if (this.configration.ChbSwitchEnable)
                    {
                        this.detailTable.Rows[0][2].Text = "CH2";
                        this.chbCloseValue = new TableCell[this.configration.Repeats];
                    }

                    for (int i = 0; i < this.configration.Repeats; i++)
                    {
                        this.chaCloseValue[i] = this.detailTable.Rows[2 + i][1];
                        if (this.configration.ChbSwitchEnable)
                            this.chbCloseValue[i] = this.detailTable.Rows[2 + i][2];
                    }
                    // The open and close arrays refer to the same cells here, so either name
                    // reaches the repeat's single cell.
                    this.chaOpenValue = this.chaCloseValue;
                    this.chbOpenValue = this.chbCloseValue;
                }
                else
                {
                    this.detailTable.Rows[0][1].Text = "CH2";
                    this.chbCloseValue = new TableCell[this.configration.Repeats];
                    for (int i = 0; i < this.configration.Repeats; i++)
                    {
                        this.chbCloseValue[i] = this.detailTable.Rows[2 + i][1];
                    }
                    this.chbOpenValue = this.chbCloseValue;
                }
            }
        }
        /// <summary>
        /// Three columns per enabled channel (name, status icon, value; widths 66, 32, 155) and two
        /// rows. The name cell spans both rows; row 0 shows the Open icon and row 1 the Closed
        /// icon. With both channels CH2 uses columns 3–5; alone it uses 0–2.
        /// </summary>
        private void InitialBriefTable()
        {
            this.briefTable.Size = new Size((int)(530), 70);
            this.briefTable.Clear();
            if (this.configration.ChaSwitchEnable)
            {
                this.briefTable.AddColumn("CH1", (int)(66));
                this.briefTable.AddColumn("CH1Image", (int)(32));
                this.briefTable.AddColumn("CH1Value", (int)(155));
            }
            if (this.configration.ChbSwitchEnable)
            {
                this.briefTable.AddColumn("CH2", (int)(66));
                this.briefTable.AddColumn("CH2Image", (int)(32));
                this.briefTable.AddColumn("CH2Value", (int)(155));
            }
            this.briefTable.AddRow((int)33);
            this.briefTable.AddRow((int)33);

            if (this.configration.ChaSwitchEnable)
            {
                // Vertical merge of column 0 across rows 0 and 1 for the CH1 name.
                this.briefTable.MergeCells(0, 0, 1, 0);//注意：行列也是从0开始计算的
                this.lblCH1SwitchAction1 = this.briefTable.Rows[0][2];
                this.lblCH1SwitchAction2 = this.briefTable.Rows[1][2];
                this.briefTable.Rows[0][0].Font = new Font("Lucida Sans Unicode", 18f);
                this.briefTable.SetCellText(this.briefTable.Rows[0][0], "CH1", ch1Color);
                this.briefTable.Rows[0][1].Image = SwitchChannel.GetSwitchActionStatusImage(SwitchStatus.Open);
                this.briefTable.Rows[1][1].Image = SwitchChannel.GetSwitchActionStatusImage(SwitchStatus.Closed);
                this.briefTable.Rows[0][0].ForeColor = this.lblCH1SwitchAction2.ForeColor = this.lblCH1SwitchAction1.ForeColor = ch1Color;
                this.lblCH1SwitchAction2.Font = this.lblCH1SwitchAction1.Font = new Font("Lucida Sans Unicode", 16f);
            }
            if (this.configration.ChbSwitchEnable)
            {
                if (this.configration.ChaSwitchEnable)
                {
                    // CH2's name cell spans both rows in column 3 when CH1 occupies columns 0–2.
                    this.briefTable.MergeCells(0, 3, 1, 3);
                    this.lblCH2SwitchAction1 = this.briefTable.Rows[0][5];
                    this.lblCH2SwitchAction2 = this.briefTable.Rows[1][5];
                    this.briefTable.Rows[0][3].Font = new Font("Lucida Sans Unicode", 18f);
                    this.briefTable.SetCellText(this.briefTable.Rows[0][3], "CH2", ch2Color);
                    this.briefTable.Rows[0][4].Image = SwitchChannel.GetSwitchActionStatusImage(SwitchStatus.Open);
                    this.briefTable.Rows[1][4].Image = SwitchChannel.GetSwitchActionStatusImage(SwitchStatus.Closed);
                    this.briefTable.Rows[0][3].ForeColor = ch2Color;
                }
                else
                {
                    this.briefTable.MergeCells(0, 0, 1, 0);//注意：行列也是从0开始计算的
                    this.lblCH2SwitchAction1 = this.briefTable.Rows[0][2];
                    this.lblCH2SwitchAction2 = this.briefTable.Rows[1][2];
                    this.briefTable.Rows[0][0].Font = new Font("Lucida Sans Unicode", 18f);
                    this.briefTable.SetCellText(this.briefTable.Rows[0][0], "CH2", ch2Color);
                    this.briefTable.Rows[0][1].Image = SwitchChannel.GetSwitchActionStatusImage(SwitchStatus.Open);
                    this.briefTable.Rows[1][1].Image = SwitchChannel.GetSwitchActionStatusImage(SwitchStatus.Closed);
                    this.briefTable.Rows[0][0].ForeColor = ch2Color;
                }
                // Colour and font of CH2's value cells, set once for either layout.
                this.lblCH2SwitchAction2.ForeColor = this.lblCH2SwitchAction1.ForeColor = ch2Color;
                this.lblCH2SwitchAction2.Font = this.lblCH2SwitchAction1.Font = new Font("Lucida Sans Unicode", 16f);
            }
        }
        /// <summary>
        /// The X axis counts ticks since start, formatted as a time span; it starts at 0–600 with 5
        /// divisions and scrolls as ticks grow. The Y axis spans the two configured temperatures
        /// using the controller's decimals.
        /// </summary>
        private void InitialLogChart()
        {
            this.liChart.Clear();
            //X-Axis
            this.liChart.AxisX.Title = "(mm:ss)"; 
            this.liChart.AxisX.OffsetValueLower = 0f;
            this.liChart.AxisX.OffsetValeUpper = double.MaxValue;
            this.liChart.AxisX.IsScroll = true;
            this.liChart.AxisX.Initialize(0f, 600f, 5);
            this.liChart.AxisX.CoorFormat = CoordinateFormat.TimeSpan;
            //Y-Axis
            this.liChart.AxisY.Title = configration.UnitName;
            this.liChart.AxisY.OffsetValueLower = 0f;
            this.liChart.AxisY.Decimals = Controller.Entity.Decimals;
            // Min and Max give a valid range for a falling test too, e.g. 20 and −40 give −40..20.
            this.chartAxisYmin = Math.Min(this.configration.TempEnd, this.configration.TempStart);
            this.chartAxisYmax = Math.Max(this.configration.TempEnd, this.configration.TempStart);
            this.liChart.AxisY.Initialize(this.chartAxisYmin, this.chartAxisYmax, 5);
            this.liChart.SplitAreaScale = 0.2;
            this.liChart.GridPen.Color = ThemesManager.Theme.SwitchChartGridClr;
            this.liChart.BorderPen.Color = ThemesManager.Theme.SwitchChartBorderClr;
        }
        #endregion
        #region Events
        /// <summary>
        /// Attaches (true) or detaches (false) the recording handlers of enabled channels;
        /// remove-then-add keeps one subscription if called twice with true.
        /// </summary>
        private void RegisterEvents(bool value)
        {
            if (value)
            {
                if (this.configration.ChaSwitchEnable)
                {
                    (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(CHA_OnSwitchStatusChanged);
                    (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(CHA_OnSwitchStatusChanged);
                }
                if (this.configration.ChbSwitchEnable)
                {
                    (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(CHB_OnSwitchStatusChanged);
                    (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(CHB_OnSwitchStatusChanged);
                }
            }
            else
            {
                if (this.configration.ChaSwitchEnable)
                {
                    (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(CHA_OnSwitchStatusChanged);
                }
                if (this.configration.ChbSwitchEnable)
                {
                    (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(CHB_OnSwitchStatusChanged);
                }
            }
        }

        /// <summary>
        /// Only refreshes the header status picture. The status is copied first because a ref
        /// parameter cannot be used inside an anonymous method.
        /// </summary>
        private void Entity_OnChaSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            SwitchStatus curStatus = swAction.Status;
            UIHelper.UIThread(this, delegate { this.lblCH1Status.Image = SwitchChannel.GetSwitchStatusImage(curStatus); });
        }

        private void Entity_OnChbSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            SwitchStatus curStatus = swAction.Status;
            UIHelper.UIThread(this, delegate { this.lblCH2Status.Image = SwitchChannel.GetSwitchStatusImage(curStatus); });
        }

        /// <summary>
        /// Records a CHB state change on the UI thread. It reads PV, marks the chart, updates the
        /// brief table and fills the detail table and action array, then either finishes the test
        /// or hands off to CalculateOrControlPeak. CHA_OnSwitchStatusChanged mirrors it with the
        /// channel roles swapped.
        /// </summary>
        private void CHB_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            UIHelper.UIThread(this, delegate
            {
                double pv = Controller.Entity.PV;
                // Status comes from the channel's PV (1 means Closed), not from swAction; the
                // reading is the controller PV at the time the delegate runs.
                SwitchActionData value = new SwitchActionData((float)Controller.Entity.PV, ((IChannel)sender).PV == 1 ? SwitchStatus.Closed : SwitchStatus.Open);
                // Marker X is ticks, which advances only on PV events, so the marker sits at the
                // latest sample time.
                this.liChart.AddMarker(this.ticks, pv, MarkerStyle.Round, ch2Color);

                // Open actions update row 0 and Closed row 1; each new action overwrites that
                // cell.
                this.briefTable.SetCellText(value.Status == SwitchStatus.Open ? this.lblCH2SwitchAction1 : this.lblCH2SwitchAction2, TextConverter.Format((double)value.SwitchValue, Controller.Entity.Decimals), ch2Color);
                // The first action under Stroke 0 names the column after the observed status and
                // treats the opposite status as normal, e.g. first seen Closed makes Open normal.
                if (this.isCh2TitleInitialized == false && this.ch2Title != null)
                {
                    string strCurStatus = value.Status == SwitchStatus.Closed ? StringsManager.GetString("ATC_Applications_SwitchTest_CloseValue") : StringsManager.GetString("ATC_Applications_SwitchTest_OpenValue");
                    this.detailTable.SetCellText(this.ch2Title, strCurStatus, ThemesManager.Theme.InfoTextClr);
                    this.chbNorStatus = value.Status == SwitchStatus.Closed ? SwitchStatus.Open : SwitchStatus.Closed;
                    this.isCh2TitleInitialized = true;
                }

                // A change away from normal status: the value goes to the close cell of row
                // 2+repeat.
                if (value.Status != this.chbNorStatus)
                {
                    this.detailTable.SetCellText(this.chbCloseValue[this.repeat], TextConverter.Format(pv, Controller.Entity.Decimals), ch2Color);
                    if (this.configration.Stroke == 0)//一次升降温，1代-1码
                    {
                        // Stroke 0 keeps one slot per repeat; a later action of this kind in the
                        // same repeat overwrites it.
                        this.chbActionValues[this.repeat] = value;
                    }
                    else//每次升降温各一次，1代-2码/-3码
                    {
                        // Stroke 1: slot repeat*2 holds the first status seen this repeat and is
                        // refreshed by the same status again; the other status goes to repeat*2+1.
                        // Example at repeat 1: Closed fills slot 2, then Open fills slot 3.
                        if (this.chbActionValues[this.repeat * 2] == null)
                        {
                            this.chbActionValues[this.repeat * 2] = value;
                        }
                        else
                        {
                            if (this.chbActionValues[this.repeat * 2].Status == value.Status)
                            {
                                this.chbActionValues[this.repeat * 2] = value;
                            }
                            else
                            {
                                this.chbActionValues[this.repeat * 2 + 1] = value;
                            }
                        }
                    }
                }
                else//此时的PV值正好就是上一次的峰值，也可以理解为是一次峰值的另一个峰值
                {
                    // A return to normal status: with Stroke 1 it goes to the open cell and the
                    // same slot pair; with Stroke 0 only the chart and brief table show it.
                    if (this.configration.Stroke == 1)
                    {
                        this.detailTable.SetCellText(this.chbOpenValue[this.repeat], TextConverter.Format(pv, Controller.Entity.Decimals), ch2Color);
                        if (this.chbActionValues[this.repeat * 2] == null)
                        {
                            this.chbActionValues[this.repeat * 2] = value;
                        }
                        else
                        {
                            if (this.chbActionValues[this.repeat * 2].Status == value.Status)
                            {
                                this.chbActionValues[this.repeat * 2] = value;
                            }
                            else
                            {
                                this.chbActionValues[this.repeat * 2 + 1] = value;
                            }
                        }
                    }
                }
                // Set before the end check so CHA's handler later sees that CHB has acted in this
                // leg.
                this.isChbAction = true;
                // Ends at once when the last repeat is in progress in the counting direction
                // (heading out for Stroke 0, returning for Stroke 1), CHA is disabled or has
                // acted, and no repeat was counted this leg. Example: Repeats 3, Stroke 0, repeat
                // 2, heading out, both channels acted.
                if (this.repeat >= this.configration.Repeats - 1
                    && ((this.isRunningToEnd == true && this.configration.Stroke == 0) || (this.isRunningToEnd == false && this.configration.Stroke == 1))//如果Stroke==0是升温时回到第一代，标记repeat计数正好在开始了一次升温降温
                    && ((this.configration.ChaSwitchEnable && this.isChaAction) || (this.configration.ChaSwitchEnable == false))
                    && this.isCurrentRepeatEnd == false)//如果repeat计数已在开始了最后一次降温升温，isCurrentRepeatEnd一直为false
                {
                    this.EndControl();
                    this.isTesting = false;
                    this.SetTableGraphicView(true);
                    this.toolBar.BottomButton.Image = ImagesManager.File_Save;
                }
                else
                {
                    // Otherwise store this channel's turn point against CHA's and possibly
                    // retarget; the direction flag flips only when CHA is disabled or has also
                    // acted in this leg.
                    this.CalculateOrControlPeak(pv, ref this.chbPeak, this.chaPeak, this.configration.ChaSwitchEnable, this.isChaAction);//计算并控制峰值
                    if ((this.configration.ChaSwitchEnable && this.isChaAction) || this.configration.ChaSwitchEnable == false)
                        this.isRunningToEnd = !this.isRunningToEnd;
                }
            });
        }
        /// <summary>
        /// Works only when heading to TempEnd or with Stroke 1, so with Stroke 0 a return leg runs
        /// on to TempStart. If the other channel is enabled but has not acted, it only stores this
        /// peak and waits. Otherwise it sets the farther peak as target and counts a repeat in the
        /// counting direction if none was counted this leg.
        /// </summary>
        private void CalculateOrControlPeak(double pv, ref double destPeak,double refChPeak, bool isRefChEnable, bool isRefChAction)
        {
            if (this.isRunningToEnd || this.configration.Stroke == 1)//如果Stroke==0是从升温--》降温，那么repeat计数在开始了一次降温升温/升温降温，而Stroke==1时，repeat计数正好在开始了一次降温升温/升温降温的时候
            {
                if (isRefChEnable)
                {
                    if (isRefChAction)
                    {
                        // refChPeak is the value the other channel stored on its last pass through
                        // this method.
                        destPeak = this.GetPeak(pv, refChPeak, this.isRunningToEnd);
                        this.ControlPeak(destPeak, this.isRunningToEnd);
                            if ((this.configration.Stroke == 0 || !this.isRunningToEnd) && this.isCurrentRepeatEnd == false)//如果在节点成功的基础上repeat计数在开始了一次降温升温/升温降温，则Stroke可能等于0也可以等于1，前面的那个条件，使之满足如果Stroke==0是升温到降温切换时repeat计数++，如果Stroke==1时，repeat计数在降温到升温的时候就加到最后一次，就不满足下一个条件
                            {
                                // isCurrentRepeatEnd keeps the handlers' end check and this branch
                                // from counting the same leg twice until an arrival callback
                                // clears it.
                                this.repeat++;
                                this.isCurrentRepeatEnd = true;
                            }
                    }
                    else
                    {
                        // Other channel still pending: only remember this channel's peak and leave
                        // the controller target unchanged.
                        destPeak = this.GetPeak(pv, double.NaN, this.isRunningToEnd);
                    }
                }
                else
                {
                    // Single enabled channel: no reference, so it turns and counts on its own
                    // action.
                    destPeak = this.GetPeak(pv, double.NaN, this.isRunningToEnd);
                    this.ControlPeak(destPeak, this.isRunningToEnd);                        
                    if ((this.configration.Stroke == 0 || !this.isRunningToEnd) && this.isCurrentRepeatEnd == false)//如果在节点成功的基础上repeat计数在开始了一次降温升温/升温降温，则Stroke可能等于0也可以等于1，前面的那个条件，使之满足如果Stroke==0是升温到降温切换时repeat计数++，如果Stroke==1时，repeat计数在降温到升温的时候就加到最后一次，就不满足下一个条件
                    {
                        this.repeat++;
                        this.isCurrentRepeatEnd = true;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of CHB_OnSwitchStatusChanged for CHA, using square markers, CH1 colour and CHB as
        /// the reference channel; changes to one handler need the same change in the other.
        /// </summary>
        private void CHA_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            UIHelper.UIThread(this, delegate
            {
                double pv = Controller.Entity.PV;
                SwitchActionData value = new SwitchActionData((float)pv, ((IChannel)sender).PV == 1 ? SwitchStatus.Closed : SwitchStatus.Open);
                this.liChart.AddMarker(this.ticks, pv, MarkerStyle.Square, ch1Color);

                this.briefTable.SetCellText(value.Status == SwitchStatus.Open ? this.lblCH1SwitchAction1 : this.lblCH1SwitchAction2, TextConverter.Format((double)value.SwitchValue, Controller.Entity.Decimals), ch1Color);
                if (this.isCh1TilteInitialized == false && this.ch1Title != null)
                {
                    string strCurStatus = value.Status == SwitchStatus.Closed ? StringsManager.GetString("ATC_Applications_SwitchTest_CloseValue") : StringsManager.GetString("ATC_Applications_SwitchTest_OpenValue");
                    this.detailTable.SetCellText(this.ch1Title, strCurStatus, ThemesManager.Theme.InfoTextClr);
                    this.chaNorStatus = value.Status == SwitchStatus.Closed ? SwitchStatus.Open : SwitchStatus.Closed;
                    this.isCh1TilteInitialized = true;
                }

                // A change away from CHA's normal status goes to the close cell of row 2+repeat.
                if (value.Status != this.chaNorStatus)
                {
                    this.detailTable.SetCellText(this.chaCloseValue[this.repeat], TextConverter.Format(pv, Controller.Entity.Decimals), ch1Color);
                    if (this.configration.Stroke == 0)//一次升降温，1代-1码
                    {
                        this.chaActionValues[this.repeat] = value;
                    }
                    else//每次升降温各一次，1代-2码/-3码
                    {
                        if (this.chaActionValues[this.repeat * 2] == null)
                        {
                            this.chaActionValues[this.repeat * 2] = value;
                        }
                        else
                        {
                            if (this.chaActionValues[this.repeat * 2].Status == value.Status)
                            {
                                this.chaActionValues[this.repeat * 2] = value;
                            }
                            else
                            {
                                this.chaActionValues[this.repeat * 2 + 1] = value;
                            }
                        }
                    }
                }
                else//此时的PV值正好就是上一次的峰值，也可以理解为是一次峰值的另一个峰值
                {
                    // A return to CHA's normal status is tabled only with Stroke 1, in the open
                    // column.
                    if (this.configration.Stroke == 1)
                    {
                        this.detailTable.SetCellText(this.chaOpenValue[this.repeat], TextConverter.Format(pv, Controller.Entity.Decimals), ch1Color);
                        if (this.chaActionValues[this.repeat * 2] == null)
                        {
                            this.chaActionValues[this.repeat * 2] = value;
                        }
                        else
                        {
                            if (this.chaActionValues[this.repeat * 2].Status == value.Status)
                            {
                                this.chaActionValues[this.repeat * 2] = value;
                            }
                            else
                            {
                                this.chaActionValues[this.repeat * 2 + 1] = value;
                            }
                        }
                    }
                }
                this.isChaAction = true;
                // Same end rule as CHB's, requiring CHB to be disabled or to have acted.
                if (this.repeat >= this.configration.Repeats - 1
                    && ((this.isRunningToEnd == true && this.configration.Stroke == 0) || (this.isRunningToEnd == false && this.configration.Stroke == 1))//如果Stroke==0是升温时回到第一代，标记repeat计数正好在开始了一次升温降温
                    && ((this.configration.ChbSwitchEnable && this.isChbAction) || (this.configration.ChbSwitchEnable == false))
                    && this.isCurrentRepeatEnd == false)
                {
                    this.EndControl();
                    this.isTesting = false;
                    this.SetTableGraphicView(true);
                    this.toolBar.BottomButton.Image = ImagesManager.File_Save;
                }
                else
                {
                    // Computes CHA's peak against CHB's stored peak, then flips direction only
                    // once CHB is disabled or has also acted.
                    this.CalculateOrControlPeak(pv, ref this.chaPeak, this.chbPeak, this.configration.ChbSwitchEnable, this.isChbAction);//计算并控制峰值
                    if ((this.configration.ChbSwitchEnable && this.isChbAction) || this.configration.ChbSwitchEnable == false)
                        this.isRunningToEnd = !this.isRunningToEnd;
                }
            });
        }

        /// <summary>
        /// Chart feed: each PV event appends a point at ticks since start. ticks is uint, so under
        /// default unchecked arithmetic the difference stays right across one counter wraparound.
        /// </summary>
        private void Table_ControllerOnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, delegate
            {
                this.ticks = Controller.Entity.Livedata.TickCounter - this.start;//时间轴是TICK计数
                this.liChart.AddPoint("Test", curveColor, 2, new DataPoint((double)this.ticks, ch.PV));
            });
        }

        /// <summary>
        /// Refreshes the large PV readout and unit text from the reporting channel.
        /// </summary>
        private void Head_ControllerOnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, delegate
            {
                this.lblControllerPV.Text = ch.PVText;
                this.lblUnit.Text = ch.UnitName;
            });
        }

        /// <summary>
        /// Detaches every handler whichever path closes the form; unlike EndControl it does not
        /// call SetMeasure.
        /// </summary>
        private void TestRunningForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Head_ControllerOnPVValueChanged);
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Table_ControllerOnPVValueChanged);
            if (this.configration.ChaSwitchEnable)
            {
                (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Entity_OnChaSwitchStatusChanged);
            }
            if (this.configration.ChbSwitchEnable)
            {
                (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(Entity_OnChbSwitchStatusChanged);
            }
            this.RegisterEvents(false);
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Head_ControllerOnPVValueChanged);
        }

        private void btnViewChange_Click(object sender, EventArgs e)
        {
            // Toggles between chart view and detail view based on the table's current visibility.
            this.SetTableGraphicView(!this.detailTable.Visible);
        }
        /// <summary>
        /// pnl holds the chart and brief table, so the two views are exclusive; the button icon
        /// follows the chosen view.
        /// </summary>
        private void SetTableGraphicView(bool isDetailTableView)
        {
            this.pnl.Visible = !isDetailTableView;
            this.detailTable.Visible = isDetailTableView;
            this.btnViewChange.Image = isDetailTableView ? ImagesManager.TableView : ImagesManager.GraphicView;
        }
        #endregion

        #region Designer Code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer component container; the control fields are not disposed
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.liChart = new ALVENEX.Windows.Forms.Chart.ucSwitchChart();
            this.lblControllerPV = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnViewChange = new ALVENEX.Windows.Forms.ucToolButton();
            this.lblCH1Head = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCH2Head = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCH1Status = new ALVENEX.Windows.Forms.ucPictureBox();
            this.lblCH2Status = new ALVENEX.Windows.Forms.ucPictureBox();
            this.pnl = new ALVENEX.Windows.Forms.ucPanel();
            this.lineHead = new ALVENEX.Windows.Forms.ucLine();
            this.pnl.SuspendLayout();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // liChart
            // 
            this.liChart.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.liChart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.liChart.Location = new System.Drawing.Point(5, 0);
            this.liChart.Name = "liChart";
            this.liChart.Size = new System.Drawing.Size(530, 310);
            this.liChart.SplitAreaScale = 1;
            this.liChart.TabIndex = 11;
            this.liChart.Title = "";
            // 
            // lblControllerPV
            // 
            this.lblControllerPV.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblControllerPV.Location = new System.Drawing.Point(5, 20);
            this.lblControllerPV.Name = "lblControllerPV";
            this.lblControllerPV.Size = new Size(200, 50);
            this.lblControllerPV.TabIndex = 12;
            this.lblControllerPV.TextImageRelationStyle = ((ALVENEX.Windows.Forms.TextImageRelationStyle)((ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay)));
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblUnit.Location = new System.Drawing.Point(205, 20);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new Size(38, 30);
            this.lblUnit.TabIndex = 13;
            this.lblUnit.TextImageRelationStyle = ((ALVENEX.Windows.Forms.TextImageRelationStyle)((ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay)));
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnViewChange);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftBackRightCustom;
            // 
            // btnViewChange
            // 
            this.btnViewChange.IsDownBorder = true;
            this.btnViewChange.Location = new System.Drawing.Point(8, 80);
            this.btnViewChange.Name = "btnViewChange";
            this.btnViewChange.Size = new System.Drawing.Size(80, 80);
            this.btnViewChange.TabIndex = 2;
            this.btnViewChange.TransParent = false;
            this.btnViewChange.Tapped += new System.EventHandler(this.btnViewChange_Click);
            // 
            // lblCH1Head
            // 
            this.lblCH1Head.Location = new System.Drawing.Point(480, 16);
            this.lblCH1Head.Name = "lblCH1Head";
            this.lblCH1Head.Size = new Size(36, 20);
            this.lblCH1Head.TabIndex = 15;
            this.lblCH1Head.TextImageRelationStyle = ((ALVENEX.Windows.Forms.TextImageRelationStyle)((ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay)));
            // 
            // lblCH2Head
            // 
            this.lblCH2Head.Location = new System.Drawing.Point(480, 61);
            this.lblCH2Head.Name = "lblCH2Head";
            this.lblCH2Head.Size = new Size(36, 20);
            this.lblCH2Head.TabIndex = 15;
            this.lblCH2Head.TextImageRelationStyle = ((ALVENEX.Windows.Forms.TextImageRelationStyle)((ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay)));
            // 
            // lblCH1Status
            // 
            this.lblCH1Status.Image = null;
            this.lblCH1Status.Location = new System.Drawing.Point(305, 10);
            this.lblCH1Status.Name = "lblCH1Status";
            this.lblCH1Status.Size = new Size(165, 30);
            this.lblCH1Status.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.lblCH1Status.TabIndex = 16;
            //     
            // lblCH2Status
            // 
            this.lblCH2Status.Image = null;
            this.lblCH2Status.Location = new System.Drawing.Point(305, 55);
            this.lblCH2Status.Name = "lblCH2Status";
            this.lblCH2Status.Size = new Size(165, 30);
            this.lblCH2Status.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.lblCH2Status.TabIndex = 16;
            // 
            // pnl
            // 
            this.pnl.Controls.Add(this.liChart);
            this.pnl.Location = new System.Drawing.Point(0, 90);
            this.pnl.Name = "pnl";
            this.pnl.Size = new Size(540, 390);
            // 
            // lineHead
            // 
            this.lineHead.Location = new System.Drawing.Point(269, 0);
            this.lineHead.Name = "lineHead";
            this.lineHead.Size = new Size(2, 85);
            this.lineHead.TabIndex = 18;
            this.lineHead.Text = "ucLine1";
            // 
            // TestRunningForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lineHead);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.lblCH2Status);
            this.Controls.Add(this.lblCH1Status);
            this.Controls.Add(this.lblCH2Head);
            this.Controls.Add(this.lblCH1Head);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblControllerPV);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TestRunningForm";
            this.Text = "TestRunningForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TestRunningForm_Closing);
            this.pnl.ResumeLayout(false);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
        /// <summary>
        /// Designer-created controls; liChart sits inside pnl together with briefTable, which is
        /// added in the constructor.
        /// </summary>
        private ucToolBar toolBar;
        private ucSwitchChart liChart;
        private ucNumericLabel lblControllerPV;
        private ucLabel lblUnit;
        private ucToolButton btnViewChange;
        private ucLabel lblCH1Head;
        private ucLabel lblCH2Head;
        private ucPictureBox lblCH1Status;
        private ucPictureBox lblCH2Status;
        private ucPanel pnl;
        private ucLine lineHead;
    }
}
