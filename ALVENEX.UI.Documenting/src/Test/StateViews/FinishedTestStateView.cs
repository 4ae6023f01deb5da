/*
 * Presents the results of a finished test on the test form and offers restart and save actions.
 * Show stops the reference channel's source, configures F2 to F6, clears auto-running and calls
 * ShowTestResults. ShowTestResults picks one of three layouts: two tabs for an
 * RTDDialGaugeInstrument (its own results and its dial part), two tabs for two or more
 * instruments, or a single scrolling panel for one instrument that also carries contact results.
 * Each panel is filled by InitialResultPnl or InitialRTDDialPartResultPnl, which stack a summary
 * table above one or more detail tables. Pass flags are collected per instrument in _IsPassed and
 * handed to SaveTaskResults, and the scroll position is kept in the shared tableScrollInfo field
 * between building a panel and showing it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Documenting;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Results;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Instruments;
using Microsoft.Win32;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    /// <summary>
    /// State view for a finished test. It builds result tables on the TestForm given to the base
    /// constructor and keeps the pass flags that are used when results are saved.
    /// </summary>
    class FinishedTestStateView : TestStateView
    {
        /// <summary>
        /// 保存测试结果中TablePanel控件的滚动条信息,以保证重复显示相同的测试结果时能够显示指定的初始位置
        /// </summary>
        private SCROLLINFO tableScrollInfo;

        private ucPanel cp;
        private ucPanel cq;
        private ucTabControl cr;
        /// <summary>
        /// Pass flag per instrument slot. Index 0 holds the first instrument, combined with its
        /// dial part in the RTD dial layout. Index 1 holds the second instrument and is written
        /// only in the two-instrument layout. Entries start false and live as long as the view, so
        /// a slot the current layout does not write keeps whatever an earlier display left there.
        /// </summary>
        protected bool[] _IsPassed=new bool[2];
        /// <summary>
        /// Height in pixels of each fixed-height row in the summary and detail tables. The contact
        /// table's error rows use 45 instead, and rows added from a plain string array do not use
        /// this value.
        /// </summary>
        private int rowHeight=40;

        /// <summary>
        /// Hands the test form to the base view; no result panels exist until Show builds them.
        /// </summary>
        public FinishedTestStateView(TestForm testForm)
            : base(testForm)
        {
        }

        /// <summary>
        /// Entering the finished state stops any running reference source before the results are
        /// drawn. F2 to F4 are hidden, and F5 and F6 receive their images plus EventHandler
        /// delegates for Restart and SaveToTask in their Tag.
        /// </summary>
        public override void Show()
        {
            // RefChannel may be null, in which case no source is stopped.
            if (TestMethod.RefChannel != null)
            {
                TestMethod.RefChannel.StopSource();
            }

            this.F2.Visible = false;
            this.F2.Image = null;

            // F3 and F4 lose both image and Tag, so a Tag value set by an earlier state view does
            // not carry over.
            this.F3.Image = null;
            this.F3.Tag = null;
            this.F3.Visible = false;

            this.F4.Image = null;
            this.F4.Tag = null;
            this.F4.Visible = false;

            this.F5.Visible = true;
            this.F5.Image = ImagesManager.Restart;
            this.F5.Tag = new EventHandler(Restart);

            this.F6.Image = ImagesManager.File_Save;
            this.F6.Visible = true;
            this.F6.Tag = new EventHandler(SaveToTask);

            // Auto-running is switched off before the results are built; the property is written
            // only when it is currently true.
            if (TestMethod.IsAutoRunning) TestMethod.IsAutoRunning = false;
            // Each call creates new tables and panels and parents them to the TestForm.
            ShowTestResults();
        }

        /// <summary>
        /// Only defers to the base view; the result panels stay on the form and are hidden by
        /// Restart instead.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Leaves the results view. Hides whichever of FirstPanel and TabControl exist, switches to
        /// the channel testing view with false as the second argument, restarts the test, then
        /// marks the running state Ready. Panels are hidden but not detached or disposed; the next
        /// ShowTestResults builds fresh ones.
        /// </summary>
        protected virtual void Restart(object sender, EventArgs e)
        {
            // Either property may be null. TabControl is never assigned in the single-panel
            // layout, so there it is null unless an earlier tabbed display set it.
            if (FirstPanel != null) FirstPanel.Visible = false;
            if (TabControl != null) TabControl.Visible = false;

            this.SetTestingView(TestForm.GetChannelTestingView(), false);
            TestMethod.RestartTest();
            // Ready is set after RestartTest returns, so it replaces any state RestartTest itself
            // may have set.
            RunningInfo.State = ALVENEX.Documenting.Runtime.TRunningState.Ready;
        }

        /// <summary>
        /// Saves with the current pass-flag array. Slots that the latest ShowTestResults did not
        /// write still carry their older values.
        /// </summary>
        protected virtual void SaveToTask(object sender, EventArgs e)
        {
            TestMethod.SaveTaskResults(this._IsPassed);
        }

        /// <summary>
        /// Panel holding the first instrument's results: the first tab page in both tabbed layouts,
        /// or a standalone 540x480 panel on the form in the single-instrument layout.
        /// </summary>
        protected ucPanel FirstPanel
        {
            get => cp;
            set => cp = value;
        }

        /// <summary>
        /// Second tab page, showing either the RTD dial part or the second instrument; the
        /// single-instrument layout never assigns it.
        /// </summary>
        protected ucPanel SecondPanel
        {
            get => cq;
            set => cq = value;
        }

        /// <summary>
        /// Tab control of the two tabbed layouts; Restart hides it when it is non-null.
        /// </summary>
        protected ucTabControl TabControl
        {
            get => cr;
            set => cr = value;
        }

        /// <summary>
        /// The RTDDialGaugeInstrument check on instrument 0 comes first, so a dial gauge gets its
        /// two-tab dial layout even when the task has more instruments. Otherwise more than one
        /// instrument gives two tabs, for instruments 0 and 1 only; otherwise a single panel is
        /// used. Instruments[0] is read without a count check, so the task needs at least one
        /// instrument.
        /// </summary>
        protected virtual void ShowTestResults()
        {
            if (RunningInfo.Task.Instruments[0] is RTDDialGaugeInstrument)
            {
                // Both pages are 540x425 and start 55 pixels down, filling the 480-pixel-high tab
                // control below its top 55 pixels. AutoScroll lets a page scroll when its tables
                // grow taller than that.
                ucTabPage tpg_ma1 = new ucTabPage();
                tpg_ma1.TitleText = RunningInfo.Task.Instruments[0].Name;
                tpg_ma1.Location = new System.Drawing.Point(0, 55);
                tpg_ma1.Size = new System.Drawing.Size(540, 425);
                tpg_ma1.AutoScroll = true;

                ucTabPage tpg_ma2 = new ucTabPage();
                tpg_ma2.TitleText = RunningInfo.Task.Instruments[0].Name + " Dial";
                tpg_ma2.Location = new System.Drawing.Point(0, 55);
                tpg_ma2.Size = new System.Drawing.Size(540, 425);
                tpg_ma2.AutoScroll = true;

                // A new tab control is created on every call and parented to the TestForm only
                // after its pages and geometry are set.
                TabControl = new ucTabControl();
                TabControl.Controls.Add(tpg_ma1);
                TabControl.Controls.Add(tpg_ma2);
                TabControl.HeadAlignment = HorizontalAlignment.Center;
                TabControl.Location = new System.Drawing.Point(0, 0);
                TabControl.SelectedIndex = 0;
                TabControl.Size = new System.Drawing.Size(540, 480);
                TabControl.Parent = this.TestForm;

                // The tab pages are assigned straight to the ucPanel properties, so the panel
                // builders fill the pages themselves.
                FirstPanel = TabControl.TabPages[0];
                SecondPanel = TabControl.TabPages[1];

                // Both dial tabs are fed the process lists of instrument index 0.
                List<TProcessResultPointList> processResultPointLists = RunningInfo.ConvertToProcessResultPointLists(0);
                // The contact list stays empty, so neither dial tab shows contact tables.
                List<TContactResultPointList> contactResultPointLists = new List<TContactResultPointList>();
                // Both tabs of the dial layout report into _IsPassed[0], so the instrument passes
                // only when its own results and the dial part's results both pass.
                InitialResultPnl(processResultPointLists, contactResultPointLists, RunningInfo.Task.Instruments[0], FirstPanel, out _IsPassed[0]);
                bool dialPassed;
                // The dial tab reuses the same process lists as the first tab;
                // InitialRTDDialPartResultPnl reads each point's SecondlyResultPoint and the
                // instrument's DialErrorInfo for its figures.
                InitialRTDDialPartResultPnl(processResultPointLists, contactResultPointLists, RunningInfo.Task.Instruments[0], SecondPanel, out dialPassed);
                _IsPassed[0] = _IsPassed[0] && dialPassed;
            }
            else if (RunningInfo.Task.InstrumentsCount > 1)
            {
                 // Each instrument gets its own tab and its own point lists, converted by index 0
                 // and 1.
                 ucTabPage tpg_ma1 = new ucTabPage();
                tpg_ma1.TitleText = RunningInfo.Task.Instruments[0].Name;
                tpg_ma1.Location = new System.Drawing.Point(0, 55);
                tpg_ma1.Size = new System.Drawing.Size(540, 425);
                tpg_ma1.AutoScroll = true;

                ucTabPage tpg_ma2 = new ucTabPage();
                tpg_ma2.TitleText = RunningInfo.Task.Instruments[1].Name;
                tpg_ma2.Location = new System.Drawing.Point(0, 55);
                tpg_ma2.Size = new System.Drawing.Size(540, 425);
                tpg_ma2.AutoScroll = true;

                TabControl = new ucTabControl();
                TabControl.Controls.Add(tpg_ma1);
                TabControl.Controls.Add(tpg_ma2);
                TabControl.HeadAlignment = HorizontalAlignment.Center;
                TabControl.Location = new System.Drawing.Point(0, 0);
                TabControl.SelectedIndex = 0;
                TabControl.Size = new System.Drawing.Size(540, 480);
                TabControl.Parent = this.TestForm;

                FirstPanel = TabControl.TabPages[0];
                SecondPanel = TabControl.TabPages[1];

                List<TProcessResultPointList> processResultPointLists = RunningInfo.ConvertToProcessResultPointLists(0);
                List<TProcessResultPointList> processResultPointLists_2 = RunningInfo.ConvertToProcessResultPointLists(1);
                // Both tabs share one empty contact list, so contact results are not shown in this
                // layout.
                List<TContactResultPointList> contactResultPointLists = new List<TContactResultPointList>();
                InitialResultPnl(processResultPointLists, contactResultPointLists, RunningInfo.Task.Instruments[0], FirstPanel, out _IsPassed[0]);
                // Each call writes its own pass slot. The second call also overwrites the
                // tableScrollInfo captured by the first.
                InitialResultPnl(processResultPointLists_2, contactResultPointLists, RunningInfo.Task.Instruments[1], SecondPanel, out _IsPassed[1]);
            }
            else
            {
                // Only this layout converts contact results, so setpoint tables appear only for a
                // single-instrument task.
                List<TProcessResultPointList> processResultPointLists = RunningInfo.ConvertToProcessResultPointLists(0);
                List<TContactResultPointList> contactResultPointLists = RunningInfo.ConvertToContactResultPointLists();

                // A plain 540x480 panel at the form's origin takes the place of the tab control.
                FirstPanel = new ucPanel();
                FirstPanel.Location = new System.Drawing.Point(0, 0);
                FirstPanel.Size = new System.Drawing.Size(540, 480);

                InitialResultPnl(processResultPointLists, contactResultPointLists, RunningInfo.Task.Instruments[0], FirstPanel, out _IsPassed[0]);
                // AutoScroll is enabled and the panel parented to the form only after its tables
                // have been added.
                FirstPanel.AutoScroll = true;
                FirstPanel.Parent = this.TestForm;
            }
        }

        /// <summary>
        /// Fills pnl with vertically stacked tables for one instrument. The summary from
        /// CreateGeneralTableControls goes at the top. A detail table follows for the first process
        /// list, then a second one if a second list exists, then a contact detail table if contact
        /// lists exist. Each table is placed at the previous control's Bottom minus 1, so
        /// neighbours overlap by one pixel; a summary ending at y=200 puts the next table at y=199.
        /// ispassed comes only from the summary table.
        /// </summary>
        protected virtual void InitialResultPnl(List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists,TInstrument instrument ,ucPanel pnl, out bool ispassed)
        {
            pnl.SuspendLayout();
            // Clearing first removes tables left from an earlier fill of the same panel before the
            // new ones are added.
            pnl.Controls.Clear();
            ispassed = false;

            List<Control> controls = null;

            if (controls == null)
            {
                controls = CreateGeneralTableControls(0, 0, pnl, instrument.ErrorInfo, processResultPointLists, contactResultPointLists, out ispassed);
                // The summary method always returns exactly one table, so top becomes that table's
                // Bottom.
                int top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                if (processResultPointLists.Count > 0 && processResultPointLists[0] !=null)
                {
                    // The first detail table uses the instrument's main ErrorInfo and the units
                    // from its input and output info.
                    List<Control> datacontrols = CreateResultDataTableControls(0, top - 1, pnl, instrument.ErrorInfo, processResultPointLists[0], instrument.InputInfo.UnitText, instrument.OutputInfo.UnitText);
                    if (datacontrols.Count > 0) controls.AddRange(datacontrols);
                    top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                    if (processResultPointLists.Count > 1 && processResultPointLists[1] != null)
                    {
                        // The second process list is treated as the analog part. The instrument is
                        // cast to DigitGaugeInstrument for AnalogErrorInfo and AnalogOutputInfo,
                        // so this branch needs a DigitGaugeInstrument. The input unit is the same
                        // as for the first list.
                        List<Control> datacontrols2 = CreateResultDataTableControls(0, top - 1, pnl, ((instrument as DigitGaugeInstrument).AnalogErrorInfo), processResultPointLists[1], (instrument as DigitGaugeInstrument).InputInfo.UnitText, ((instrument as DigitGaugeInstrument).AnalogOutputInfo).UnitText);
                        if (datacontrols.Count > 0) controls.AddRange(datacontrols2);
                        top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;
                    }
                }

                if (contactResultPointLists.Count > 0)
                {
                    // Contact tables go below the process tables and use the instrument's main
                    // ErrorInfo.
                    List<Control> datacontrols = CreateContactResultDataTableControls(0, top - 1, pnl, instrument.ErrorInfo, contactResultPointLists);
                    if (datacontrols.Count > 0) controls.AddRange(datacontrols);
                }

                // Scroll state is initialised and captured while layout is still suspended, before
                // the tables are shown. The captured SCROLLINFO is reapplied after ShowControls.
                pnl.InitializeScrollBar();
                tableScrollInfo = pnl.GetScrollInfo();
            }

            // ShowControls re-parents each table to pnl and makes it visible; the creator methods
            // have already parented them there.
            ShowControls(controls, true, pnl);
            pnl.SetScrollInfo(tableScrollInfo);
            // ResumeLayout(true) performs the layout deferred since SuspendLayout.
            pnl.ResumeLayout(true);
        }

        /// <summary>
        /// Uses the same stacking as InitialResultPnl, but for the dial part of an RTD dial gauge.
        /// The summary uses the instrument's DialErrorInfo, and the detail tables come from
        /// CreateRTDDialPartResultDataTableControls. No contact detail table is added here, even
        /// when contact lists are passed in.
        /// </summary>
        protected virtual void InitialRTDDialPartResultPnl(List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists, TInstrument instrument, ucPanel pnl, out bool ispassed)
        {
            pnl.SuspendLayout();
            pnl.Controls.Clear();
            ispassed = false;

            List<Control> controls = null;

            if (controls == null)
            {
                TErrorInfo errorInfo=null;
                // errorInfo stays null when the instrument is not an RTDDialGaugeInstrument, and
                // it is passed on as null.
                if(instrument as RTDDialGaugeInstrument!=null)
                    errorInfo=(instrument as RTDDialGaugeInstrument).DialErrorInfo;
                controls = CreateRTDDialGeneralTableControls(0, 0, pnl,errorInfo , processResultPointLists, contactResultPointLists, out ispassed);
                int top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                if (processResultPointLists.Count > 0 && processResultPointLists[0] != null)
                {
                    // The detail call gets the instrument's main ErrorInfo. There it picks the
                    // column layout and some unit texts, while the per-row errors use
                    // DialErrorInfo.
                    List<Control> datacontrols = CreateRTDDialPartResultDataTableControls(0, top - 1, pnl, instrument.ErrorInfo, processResultPointLists[0], instrument.InputInfo.UnitText, instrument.OutputInfo.UnitText);
                    if (datacontrols.Count > 0) controls.AddRange(datacontrols);
                    top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                    if (processResultPointLists.Count > 1 && processResultPointLists[1] != null)
                    {
                        // As in InitialResultPnl, a second list requires a DigitGaugeInstrument
                        // for its analog error and output info.
                        List<Control> datacontrols2 = CreateRTDDialPartResultDataTableControls(0, top - 1, pnl, ((instrument as DigitGaugeInstrument).AnalogErrorInfo), processResultPointLists[1], (instrument as DigitGaugeInstrument).InputInfo.UnitText, ((instrument as DigitGaugeInstrument).AnalogOutputInfo).UnitText);
                        if (datacontrols.Count > 0) controls.AddRange(datacontrols2);
                        top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;
                    }
                }


                pnl.InitializeScrollBar();
                // This overwrites the tableScrollInfo captured for the first tab.
                tableScrollInfo = pnl.GetScrollInfo();
            }

            ShowControls(controls, true, pnl);
            pnl.SetScrollInfo(tableScrollInfo);
            pnl.ResumeLayout(true);
        }

        /// <summary>
        /// Attaches or detaches a batch of controls. With bShow true each control is parented to
        /// parent and made visible; with false each loses its parent and is hidden. A null list
        /// does nothing.
        /// </summary>
        public void ShowControls(List<Control> controls, bool bShow, Control parent)
        {
            if (controls != null)
            {
                Control control = bShow ? parent : null;
                foreach (Control c in controls)
                {
                    c.Parent = control;
                    c.Visible = bShow;
                } 
            }
        }

        /// <summary>
        /// Builds the four-column summary table of label/value pairs, in cells 0-1 and 2-3. For a
        /// process list it adds a title row merged over all four cells, a tolerance row and a
        /// hysteresis/repeatability row, with over-limit values coloured red. A second process list
        /// is shown the same way using an analog error info. Each contact list adds a setpoint
        /// title row plus rows for setpoint error, dead band and repeatability. isPassed starts
        /// true and is combined with the first process list's result and each contact list's
        /// result; the second process list does not affect it.
        /// </summary>
        public List<Control> CreateGeneralTableControls(int left, int top, Control parent, IError ierror, List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists, out bool isPassed)
        {            
            List<Control> controls = new List<Control>();
            ucTable table = new ucTable();
            table.PaddingTop = 0;
            // Column heads get zero height and empty titles; all labels are written into data rows
            // instead.
            table.ColumnHeadHeight = 0;
            table.Location = new System.Drawing.Point(left, top);

            // Widths 135+135+135+133 total 538 pixels, which fits the 540-pixel-wide panels.
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 133);

            isPassed = true;
            if (processResultPointLists.Count > 0)
            {
                TProcessResultPointList processResultPointList = processResultPointLists[0];
                IError processIError = ierror;

                // An empty list adds no rows and leaves isPassed true for this part.
                if (processResultPointList.Count > 0)
                {
                    MultiErrorResults multiErrorResults = processIError.CalculateErrors(processResultPointList);
                    isPassed = isPassed && multiErrorResults.IsPassed;

                    TableRow tableRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_IndicationTestResults"));
                    // MergeCells takes the start cell, a row count and a column count; here the
                    // title spans one row and four columns.
                    table.MergeCells(tableRow[0], 1, 4);

                    TableRow tableRow2 = null;
                    // The tolerance row has three forms. With no error definition it shows '-----'
                    // placeholders. A TReadingError shows only its text, merged over cells 1 to 3,
                    // with no maximum error. Any other error type shows the tolerance plus the
                    // maximum error, which turns red when over the limit.
                    if (multiErrorResults.MaxError.Error != null)
                    {
                        if (multiErrorResults.MaxError.Error is ALVENEX.Documenting.Errors.TReadingError)
                        {
                            tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString());
                            table.MergeCells(tableRow2[1], 1, 3);
                        }
                        else {
                            tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString(), 
                            ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), multiErrorResults.MaxError.ResultErrorText);
                            table.SetTableCellColor(tableRow2.Number, 3, multiErrorResults.MaxError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                        }
                    }
                    else
                    {
                        tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), "-----",
                        ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), "-----");
                    }

                    // Hysteresis goes in cell 1 and repeatability in cell 3, each coloured by its
                    // own IsOver.
                    TableRow tableRow3 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_MaxHysteresis"), multiErrorResults.MaxHysteresis.ResultErrorText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), multiErrorResults.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(tableRow3.Number, 1, multiErrorResults.MaxHysteresis.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                    table.SetTableCellColor(tableRow3.Number, 3, multiErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                }
                
                if (processResultPointLists.Count > 1 && processResultPointLists != null)
                {
                    processResultPointList = processResultPointLists[1];
                    // The second process list is evaluated with the analog error info of the
                    // instrument whose error info was passed in.
                    DigitGaugeInstrument digitInstrument = RunningInfo.Task.Instruments[0] as DigitGaugeInstrument;
                    // The owner is found by reference equality with ierror, not Equals. If nothing
                    // matches, instrument 0 stays selected, and a later match replaces an earlier
                    // one.
                    for (int n = 0; n < RunningInfo.Task.InstrumentsCount; n++)
                    {
                        if (object.ReferenceEquals(RunningInfo.Task.Instruments[n].ErrorInfo, ierror)) digitInstrument = RunningInfo.Task.Instruments[n] as DigitGaugeInstrument;
                    }
                    processIError = digitInstrument.AnalogErrorInfo; 

                    // The rows below repeat the first list's layout with the analog results.
                    if (processResultPointList.Count > 0)
                    {
                        MultiErrorResults multiErrorResults = processIError.CalculateErrors(processResultPointList);

                        TableRow tableRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_IndicationTestResults"));
                        table.MergeCells(tableRow[0], 1, 4);

                        TableRow tableRow2 = null;
                        if (multiErrorResults.MaxError.Error != null)
                        {
                            if (multiErrorResults.MaxError.Error is ALVENEX.Documenting.Errors.TReadingError)
                            {
                                tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString());
                                table.MergeCells(tableRow2[1], 1, 3);
                            }
                            else
                            {
                                tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString(),
                                ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), multiErrorResults.MaxError.ResultErrorText);
                                table.SetTableCellColor(tableRow2.Number, 3, multiErrorResults.MaxError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                            }
                        }
                        else
                        {
                            tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), "-----",
                            ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), "-----");
                        }

                        TableRow tableRow3 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_MaxHysteresis"), multiErrorResults.MaxHysteresis.ResultErrorText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), multiErrorResults.RepeatabilityError.ResultErrorText);
                        table.SetTableCellColor(tableRow3.Number, 1, multiErrorResults.MaxHysteresis.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                        table.SetTableCellColor(tableRow3.Number, 3, multiErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);

                    }
                }
            }

            if (contactResultPointLists.Count > 0)
            {
                foreach (TContactResultPointList l in contactResultPointLists)
                {
                    SelreFen.Application.Core.TValue setpointValue = TContactResultPointList.GetSetpointValue(l.List);
                    // Contact errors are computed with ierror itself, not with an analog error
                    // info.
                    SwitchErrorResults switchErrorResults = ierror.CalculateContactErrors(l.List);
                    isPassed = isPassed && switchErrorResults.IsPassed;

                    // The title puts the setpoint, formatted to its own number of decimals, and
                    // instrument 0's output unit in parentheses before the localized title text.
                    // The unit comes from instrument 0 whichever instrument ierror belongs to.
                    TableRow tableRow = table.AddRow(rowHeight, string.Format("({0}{1}){2}", SelreFen.Conversion.TextConverter.Format((float)setpointValue, setpointValue.Decimals, false), RunningInfo.Task.Instruments[0].OutputInfo.UnitText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_SetpointTestResults")));
                    table.MergeCells(tableRow[0], 1, 4);

                    // Setpoint error and its tolerance share one row, with dead band and
                    // repeatability on the next.
                    TableRow tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), switchErrorResults.SetpointError.ToleranceText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), switchErrorResults.SetpointError.ResultErrorText);
                    TableRow tableRow3 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), switchErrorResults.Deadband.ResultErrorText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), switchErrorResults.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(tableRow2.Number, 3, switchErrorResults.SetpointError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                    table.SetTableCellColor(tableRow3.Number, 1, switchErrorResults.Deadband.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                    table.SetTableCellColor(tableRow3.Number, 3, switchErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                }
            }

            // Sizing to TotalWidth and TotalHeight makes Bottom reflect the content, which the
            // panel builders use to place the next table.
            table.Size = new System.Drawing.Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }


        /// <summary>
        /// Builds the detail table for one process list: a title row with the result-error unit, a
        /// header row, then each repeat with its points. The column layout depends on the
        /// instrument and the error type. A TransmitterInstrument at index 0 gets five columns: set
        /// point, input, output, absolute error and result error. When the maximum error is a
        /// TReadingError there are also five columns, ending in result error and tolerance.
        /// Otherwise there are four columns, ending in the error.
        /// </summary>
        public List<Control> CreateResultDataTableControls(int left, int top, Control parent, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            List<Control> controls = new List<Control>();
            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
           table.Location = new System.Drawing.Point(left, top);

            bool isnoerr = false;
            MultiErrorResults multiErrorResults = ierror.CalculateErrors(processResultPointList);
            // isnoerr is true only when the maximum error's definition is a TReadingError. It
            // selects the tolerance-column layout and the matching cell contents below.
            if (multiErrorResults.MaxError.Error != null && multiErrorResults.MaxError.Error is ALVENEX.Documenting.Errors.TReadingError) isnoerr = true;

            TableRow newRow = null;
            // The instrument type is taken from instrument 0 of the task, not from the instrument
            // whose list is shown.
            if (RunningInfo.Task.InstrumentsCount > 0 && RunningInfo.Task.Instruments[0] is TransmitterInstrument)
            {
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 98);

                // ierror is cast to TErrorInfo for its unit texts, so this method needs a
                // TErrorInfo rather than another IError implementation.
                newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData") + string.Format(" {0}", (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText));
                table.MergeCells(newRow[0], 1, 5);
                table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Input") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Output_Indication") + "\n" + outputUnit,
                ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error") + "\n" + (ierror as ALVENEX.Documenting.Errors.TErrorInfo).AbsoluteErrorUnitText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error") + "\n" + (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText);
            }
            else
            {
                if (isnoerr)
                {
                    // Four columns of 110 plus one of 98 also total 538 pixels, matching the
                    // four-column layout.
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 98);

                    newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData") + string.Format(" {0}", (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText));
                    table.MergeCells(newRow[0], 1, 5);
                    table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Input_Ref") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Output_Indication") + "\n" + outputUnit,
                    ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error") + "\n" + (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance") + "\n" + (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText);
                }
                else
                {
                    table.AddColumn(string.Empty, 135);
                    table.AddColumn(string.Empty, 135);
                    table.AddColumn(string.Empty, 135);
                    table.AddColumn(string.Empty, 133);

                    newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData") + string.Format(" {0}", (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText));
                    table.MergeCells(newRow[0], 1, 4);
                    table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Input_Ref") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Output_Indication") + "\n" + outputUnit,
                    ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error") + "\n" + (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText);
                }
            }

            // Only the first three repeats are listed; a list with five repeats shows repeats 1 to
            // 3.
            for (int i = 0; i < processResultPointList.Count && i < 3; i++)
            {
                List<TProcessResultPoint> processResultPoints = processResultPointList[i];
                newRow = table.AddRow(rowHeight, string.Format("{0} {1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Repeats"), i + 1));
                // The repeat title spans every column, four or five depending on the layout chosen
                // above.
                table.MergeCells(newRow[0], 1, table.ColumnHead.Count);

                foreach (TProcessResultPoint point in processResultPoints)
                {
                    // A point with several readings gets ReadingCount rows. The first row holds
                    // the set value and the first readings, and each following row holds reading
                    // j. A cell stays empty where a reading list is shorter than ReadingCount.
                    if (point.ReadingCount > 1 && point.InputProcessValues != null && point.OutputProcessValues != null)
                    {
                        newRow = table.AddRow(new string[]{point.SetValue.ToString(), point.InputProcessValues[0].ToString(), point.OutputProcessValues[0].ToString()});
                        for (int j = 1; j < point.ReadingCount; j++)
                        {
                            table.AddRow(new string[] { string.Empty, j < point.InputProcessValues.Count ? point.InputProcessValues[j].ToString() : string.Empty, 
                                j < point.OutputProcessValues.Count ? point.OutputProcessValues[j].ToString() : string.Empty });
                        }

                        // The set value (column 0) and the error columns (3, plus 4 in five-column
                        // layouts) are merged down over those rows. With ReadingCount 3, three
                        // rows are merged, so the single error written below covers the whole
                        // group.
                        table.MergeCells(newRow[0], point.ReadingCount, 1);
                        table.MergeCells(newRow[3], point.ReadingCount, 1);
                        if (table.ColumnHead.Count >= 5) table.MergeCells(newRow[4], point.ReadingCount, 1);
                    }
                    else
                    {
                        newRow = table.AddRow(new string[]{point.SetValue.ToString(), point.InputValue.ToString(), point.OutputValue.ToString()});
                    }
                    // The error is computed from the point's single InputValue and OutputValue,
                    // not from the individual readings, and it is written to newRow, the first row
                    // of the group.
                    ALVENEX.Documenting.Errors.ErrorResult errorResult = ierror.CalculateError(point.SetValue, point.InputValue, point.OutputValue);

                    // Cell contents depend on the layout. Five columns without a TReadingError
                    // show the absolute error in cell 3 and the result error in cell 4. Five
                    // columns with a TReadingError show the result error in cell 3 and the
                    // tolerance in cell 4. Four columns show the result error in cell 3.
                    // Over-limit values use the theme's alarm text colour.
                    if (table.ColumnHead.Count >= 5 && !isnoerr)
                    {
                        table.SetCellText(newRow.Number, 3, errorResult.AbsErrorValue.ToString(), errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        table.SetCellText(newRow.Number, 4, errorResult.ResultErrorValueText, errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                    }
                    else if (table.ColumnHead.Count >= 5 && isnoerr)
                    {
                        table.SetCellText(newRow.Number, 3, errorResult.ResultErrorValueText, errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        table.SetCellText(newRow.Number, 4, errorResult.Tolerance.ToString(), TableCell.DefaultForeColor);
                    }
                    else
                    {
                        table.SetCellText(newRow.Number, 3, errorResult.ResultErrorValueText, errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                    }

                }
            }

            table.Size = new System.Drawing.Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }


        /// <summary>
        /// Builds the contact detail table, where each contact list takes a pair of Open/Close
        /// columns from column 1 onward: list 1 in columns 1-2, list 2 in 3-4. The rows are: title,
        /// setpoint, Open/Close header, one numbered row per repeat up to the longest list, then
        /// setpoint error and dead band. A repeatability row follows when any list has more than
        /// one point. An empty input returns an empty list.
        /// </summary>
        public List<Control> CreateContactResultDataTableControls(int left, int top, Control parent, IError ierror, List<TContactResultPointList> contactResultPointLists)
        {
            List<Control> controls = new List<Control>();
            int count = contactResultPointLists.Count;
            if (count <= 0) return controls;

            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.Location = new System.Drawing.Point(left, top);
            table.ColumnHeadHeight = 0;
            TableRow newRow = null;

            // One list uses three columns, a label plus one Open/Close pair; more lists use five
            // columns, enough for two pairs. Both layouts total 538 pixels.
            if (count == 1) 
            {
                table.AddColumn(string.Empty, 220);
                table.AddColumn(string.Empty, 160);
                table.AddColumn(string.Empty, 158);
                newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData"));
                table.MergeCells(newRow[0], 1, 3);
            }
            else
            {
                table.AddColumn(string.Empty, 140);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 98);
                newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData"));
                table.MergeCells(newRow[0], 1, 5);
            }

            string unit = RunningInfo.Task.Instruments[0].OutputInfo.UnitText;
            // The second setpoint text is empty when only one list exists. Each setpoint value is
            // merged over its Open/Close pair.
            newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint") + "\n" + unit, count >= 1 ? TContactResultPointList.GetSetpointValue(contactResultPointLists[0].List).ToString() : string.Empty, string.Empty, count >= 2 ? TContactResultPointList.GetSetpointValue(contactResultPointLists[1].List).ToString() : string.Empty);
            table.MergeCells(newRow[1], 1, 2);
            table.MergeCells(newRow[3], 1, 2);

            table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Repeats"), ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_Open") + "\n" + unit,
                ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_Close") + "\n" + unit,
                ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_Open") + "\n" + unit,
                ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_Close") + "\n" + unit);

            // maxPointCount starts at 1, so at least one numbered row appears even when every list
            // is empty. Lists with 3 and 2 points give rows 1 to 3.
            int maxPointCount = 1;
            foreach (TContactResultPointList l in contactResultPointLists)
            {
                if (maxPointCount < l.Count) maxPointCount = l.Count;
            }

            int firsthead = 0;
            for (int i = 0; i < maxPointCount; i++)
            {
                TableRow tmpr = table.AddRow(new string[] { (i + 1).ToString() });
                // firsthead records the table row number of repeat 1, so repeat i lives at row
                // firsthead + i.
                if (i == 0) firsthead = tmpr.Number;
            }

            int j = 1;
            foreach (TContactResultPointList l in contactResultPointLists)
            {
                for (int i = 0; i < maxPointCount; i++)
                {
                    // Open and Close action values for repeat i are looked up separately; a null
                    // result leaves that cell blank.
                    TContactResultPoint point = l[i, ALVENEX.Core.Module.SwitchStatus.Open];
                    if (point != null) table.SetCellText(firsthead + i, j, point.ActionValue.ToString());

                    point = l[i, SwitchStatus.Closed];
                    if (point != null) table.SetCellText(firsthead + i, j + 1, point.ActionValue.ToString());                     
                }

                // Moving j by 2 steps to the next list's Open/Close pair.
                j += 2;
            }

            // These rows are 45 pixels high to hold a two-line label. Their value cells are merged
            // in pairs to match the Open/Close columns.
            TableRow otherRow = table.AddRow(45, string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), unit));
            table.MergeCells(otherRow[1], 1, 2);
            table.MergeCells(otherRow[3], 1, 2);

            otherRow = table.AddRow(45, string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), unit));
            table.MergeCells(otherRow[1], 1, 2);
            table.MergeCells(otherRow[3], 1, 2);

            if (maxPointCount > 1)
            {
                otherRow = table.AddRow(45, string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), unit));
                table.MergeCells(otherRow[1], 1, 2);
                table.MergeCells(otherRow[3], 1, 2);
            }

            table.Size = new System.Drawing.Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;

            j = 1;
            // k is the offset of the dead band row from the end of the table: 1 without a
            // repeatability row, 2 with one.
            int k = 1;
            foreach (TContactResultPointList l in contactResultPointLists)
            {
                // Errors for each list are computed here with ierror.
                ALVENEX.Documenting.Errors.SwitchErrorResults switchErrorResults = ierror.CalculateContactErrors(l.List);

                if (maxPointCount > 1)
                {
                    k = 2;
                    table.SetCellText(table.RowCount - 1, j, (switchErrorResults.RepeatabilityError).ToString(), switchErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : TableCell.DefaultForeColor);
                }

                // Error rows are addressed from the end of the table. With a repeatability row (k
                // = 2), setpoint error is at RowCount-3, dead band at RowCount-2 and repeatability
                // at RowCount-1. Without it (k = 1), setpoint error and dead band are at
                // RowCount-2 and RowCount-1. Each list writes into its pair's first column j.
                table.SetCellText(table.RowCount - k - 1, j, (switchErrorResults.SetpointError).ToString(), switchErrorResults.SetpointError.IsOver ? System.Drawing.Color.Red : TableCell.DefaultForeColor);
                table.SetCellText(table.RowCount - k, j, (switchErrorResults.Deadband).ToString(), switchErrorResults.Deadband.IsOver ? System.Drawing.Color.Red : TableCell.DefaultForeColor);

                j += 2;
            } 

            controls.Add(table);

            return controls;

        } 




        /// <summary>
        /// Dial-part counterpart of CreateGeneralTableControls, with the same four-column summary.
        /// The first process list is evaluated on each point's SecondlyResultPoint using the ierror
        /// passed in, which is the dial error info. The second list always uses instrument 0's
        /// AnalogErrorInfo. isPassed combines the dial evaluation of the first list with each
        /// contact list.
        /// </summary>
        public List<Control> CreateRTDDialGeneralTableControls(int left, int top, Control parent,IError ierror, List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists, out bool isPassed)
        {
            List<Control> controls = new List<Control>();
            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
            table.Location = new System.Drawing.Point(left, top);

            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 133);

            isPassed = true;
            if (processResultPointLists.Count > 0)
            {
                TProcessResultPointList processResultPointList = processResultPointLists[0];
                IError processIError = ierror;

                if (processResultPointList.Count > 0)
                {
                    // A list is built from the original with the TProcessResultPointList
                    // constructor. Each entry at [list][point] is then replaced by that point's
                    // SecondlyResultPoint, so CalculateErrors sees the secondary readings in the
                    // same repeat and point positions.
                    TProcessResultPointList processResultPointListSecondly = new TProcessResultPointList(processResultPointList);
                    
                    for(int listcount=0;listcount<processResultPointList.Lists.Count;listcount++)
                    { 
                        for(int pointcount=0;pointcount<processResultPointList.Lists[listcount].Count;pointcount++)
                        {
                            processResultPointListSecondly.Lists[listcount][pointcount]=processResultPointList[listcount][pointcount].SecondlyResultPoint;
                        }
                    }
                    MultiErrorResults multiErrorResults = processIError.CalculateErrors(processResultPointListSecondly);
                    isPassed = isPassed && multiErrorResults.IsPassed;

                    TableRow tableRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_IndicationTestResults"));
                    table.MergeCells(tableRow[0], 1, 4);

                    TableRow tableRow2 = null;
                    if (multiErrorResults.MaxError.Error != null)
                    {
                        if (multiErrorResults.MaxError.Error is ALVENEX.Documenting.Errors.TReadingError)
                        {
                            tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString());
                            table.MergeCells(tableRow2[1], 1, 3);
                        }
                        else {
                            tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString(), 
                            ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), multiErrorResults.MaxError.ResultErrorText);
                            table.SetTableCellColor(tableRow2.Number, 3, multiErrorResults.MaxError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                        }
                    }
                    else
                    {
                        tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), "-----",
                        ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), "-----");
                    }

                    TableRow tableRow3 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_MaxHysteresis"), multiErrorResults.MaxHysteresis.ResultErrorText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), multiErrorResults.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(tableRow3.Number, 1, multiErrorResults.MaxHysteresis.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                    table.SetTableCellColor(tableRow3.Number, 3, multiErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                }
                
                if (processResultPointLists.Count > 1 && processResultPointLists != null)
                {
                    processResultPointList = processResultPointLists[1];
                    // No search over instruments is made here; instrument 0 must be a
                    // DigitGaugeInstrument when a second list is present.
                    processIError = (RunningInfo.Task.Instruments[0] as DigitGaugeInstrument).AnalogErrorInfo; 

                    if (processResultPointList.Count > 0)
                    {
                        MultiErrorResults multiErrorResults = processIError.CalculateErrors(processResultPointList);

                        TableRow tableRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_IndicationTestResults"));
                        table.MergeCells(tableRow[0], 1, 4);

                        TableRow tableRow2 = null;
                        if (multiErrorResults.MaxError.Error != null)
                        {
                            if (multiErrorResults.MaxError.Error is ALVENEX.Documenting.Errors.TReadingError)
                            {
                                tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString());
                                table.MergeCells(tableRow2[1], 1, 3);
                            }
                            else
                            {
                                tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), (multiErrorResults.MaxError.Error).ToString(),
                                ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), multiErrorResults.MaxError.ResultErrorText);
                                table.SetTableCellColor(tableRow2.Number, 3, multiErrorResults.MaxError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                            }
                        }
                        else
                        {
                            tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), "-----",
                            ALVENEX.Resources.StringsManager.GetString("ATC_Task_MaxError"), "-----");
                        }

                        TableRow tableRow3 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_MaxHysteresis"), multiErrorResults.MaxHysteresis.ResultErrorText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), multiErrorResults.RepeatabilityError.ResultErrorText);
                        table.SetTableCellColor(tableRow3.Number, 1, multiErrorResults.MaxHysteresis.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                        table.SetTableCellColor(tableRow3.Number, 3, multiErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);

                    }
                }
            }

            if (contactResultPointLists.Count > 0)
            {
                foreach (TContactResultPointList l in contactResultPointLists)
                {
                    SelreFen.Application.Core.TValue setpointValue = TContactResultPointList.GetSetpointValue(l.List);
                    // Contact errors use the dial error info passed in as ierror.
                    SwitchErrorResults switchErrorResults = ierror.CalculateContactErrors(l.List);
                    isPassed = isPassed && switchErrorResults.IsPassed;

                    TableRow tableRow = table.AddRow(rowHeight, string.Format("({0}{1}){2}", SelreFen.Conversion.TextConverter.Format((float)setpointValue, setpointValue.Decimals, false), RunningInfo.Task.Instruments[0].OutputInfo.UnitText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_SetpointTestResults")));
                    table.MergeCells(tableRow[0], 1, 4);

                    TableRow tableRow2 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance"), switchErrorResults.SetpointError.ToleranceText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), switchErrorResults.SetpointError.ResultErrorText);
                    TableRow tableRow3 = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), switchErrorResults.Deadband.ResultErrorText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_Repeatbility"), switchErrorResults.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(tableRow2.Number, 3, switchErrorResults.SetpointError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                    table.SetTableCellColor(tableRow3.Number, 1, switchErrorResults.Deadband.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                    table.SetTableCellColor(tableRow3.Number, 3, switchErrorResults.RepeatabilityError.IsOver ? System.Drawing.Color.Red : System.Drawing.Color.Empty);
                }
            }

            table.Size = new System.Drawing.Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }


        /// <summary>
        /// Dial-part counterpart of CreateResultDataTableControls. The column layout, five columns
        /// with a tolerance column or four, depends on whether ierror's maximum error on the
        /// primary points is a TReadingError. The rows, however, are filled from each point's
        /// SecondlyResultPoint, and errors come from instrument 0's DialErrorInfo. When instrument
        /// 0 is not an RTDDialGaugeInstrument, the table keeps its columns but gets no rows.
        /// </summary>
        public List<Control> CreateRTDDialPartResultDataTableControls(int left, int top, Control parent, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            List<Control> controls = new List<Control>();
            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
            table.Location = new System.Drawing.Point(left, top);

            bool isnoerr = false;
            MultiErrorResults multiErrorResults = ierror.CalculateErrors(processResultPointList);
            if (multiErrorResults.MaxError.Error != null && multiErrorResults.MaxError.Error is ALVENEX.Documenting.Errors.TReadingError) isnoerr = true;

            TableRow newRow = null;
            if (isnoerr)
            {
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 98);
            }
            else
            {
                table.AddColumn(string.Empty, 135);
                table.AddColumn(string.Empty, 135);
                table.AddColumn(string.Empty, 135);
                table.AddColumn(string.Empty, 133);
            }


            if (RunningInfo.Task.InstrumentsCount > 0 && RunningInfo.Task.Instruments[0] is RTDDialGaugeInstrument)
            {
                RTDDialGaugeInstrument rtddialinstrument = RunningInfo.Task.Instruments[0] as RTDDialGaugeInstrument;
                TErrorInfo dialErrorInfo = rtddialinstrument.DialErrorInfo;
                if (isnoerr)
                {
                    // The title appends the literal text Dial right after the localized title,
                    // then ierror's unit. The column heads in this branch use the dial error
                    // info's unit.
                    newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData")+"Dial"+ string.Format(" {0}", (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText));
                    table.MergeCells(newRow[0], 1, 5);
                    table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Input_Ref") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Output_Indication") + "\n" + outputUnit,
                    ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error") + "\n" + dialErrorInfo.ResultErrorUnitText, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Tolerance") + "\n" + dialErrorInfo.ResultErrorUnitText);
                }
                else
                {
                    newRow = table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Result_DetailData")+"Dial"+ string.Format(" {0}", (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText));
                    table.MergeCells(newRow[0], 1, 4);
                    table.AddRow(rowHeight, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Input_Ref") + "\n" + inputUnit, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Output_Indication") + "\n" + outputUnit,
                    ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error") + "\n" + (ierror as ALVENEX.Documenting.Errors.TErrorInfo).ResultErrorUnitText);
                }

                // Repeats are capped at three, as in the general detail table.
                for (int i = 0; i < processResultPointList.Count && i < 3; i++)
                {
                    List<TProcessResultPoint> processResultPoints = processResultPointList[i];
                    newRow = table.AddRow(rowHeight, string.Format("{0} {1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Repeats"), i + 1));
                    table.MergeCells(newRow[0], 1, table.ColumnHead.Count);

                    foreach (TProcessResultPoint point in processResultPoints)
                    {
                        TProcessResultPoint pointsec = point.SecondlyResultPoint;
                        // The first point without a secondary result ends this repeat's rows; the
                        // loop over repeats still moves on to the next repeat.
                        if (pointsec == null)
                        {
                            break;
                        }
                        if (pointsec.ReadingCount > 1 && pointsec.InputProcessValues != null && pointsec.OutputProcessValues != null)
                        {
                            newRow = table.AddRow(new string[] { pointsec.SetValue.ToString(), pointsec.InputProcessValues[0].ToString(), pointsec.OutputProcessValues[0].ToString() });
                            for (int j = 1; j < pointsec.ReadingCount; j++)
                            {
                                table.AddRow(new string[] { string.Empty, j < pointsec.InputProcessValues.Count ? pointsec.InputProcessValues[j].ToString() : string.Empty, 
                                j < pointsec.OutputProcessValues.Count ? pointsec.OutputProcessValues[j].ToString() : string.Empty });
                            }

                            // Merging follows the general detail table but uses the secondary
                            // point's ReadingCount.
                            table.MergeCells(newRow[0], pointsec.ReadingCount, 1);
                            table.MergeCells(newRow[3], pointsec.ReadingCount, 1);
                            if (table.ColumnHead.Count >= 5) table.MergeCells(newRow[4], pointsec.ReadingCount, 1);
                        }
                        else
                        {
                            newRow = table.AddRow(new string[] { pointsec.SetValue.ToString(), pointsec.InputValue.ToString(), pointsec.OutputValue.ToString() });
                        }
                        // Errors come from the secondary point's own set, input and output values
                        // and DialErrorInfo, not from ierror.
                        ALVENEX.Documenting.Errors.ErrorResult errorResult = dialErrorInfo.CalculateError(pointsec.SetValue, pointsec.InputValue, pointsec.OutputValue);

                        // Cell placement follows the same three cases as the general detail table.
                        if (table.ColumnHead.Count >= 5 && !isnoerr)
                        {
                            table.SetCellText(newRow.Number, 3, errorResult.AbsErrorValue.ToString(), errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                            table.SetCellText(newRow.Number, 4, errorResult.ResultErrorValueText, errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        }
                        else if (table.ColumnHead.Count >= 5 && isnoerr)
                        {
                            table.SetCellText(newRow.Number, 3, errorResult.ResultErrorValueText, errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                            table.SetCellText(newRow.Number, 4, errorResult.Tolerance.ToString(), TableCell.DefaultForeColor);
                        }
                        else
                        {
                            table.SetCellText(newRow.Number, 3, errorResult.ResultErrorValueText, errorResult.IsOver ? ALVENEX.Resources.ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        }

                    }
                }

            }

            // Sizing to the content lets the panel builder read Bottom when stacking.
            table.Size = new System.Drawing.Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }


    }
}
