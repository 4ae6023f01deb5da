/*
 * Shows a live table of a contact test: open and close action values per contact for each repeat,
 * followed by setpoint error, deadband and, when there is more than one repeat, repeatability.
 * CreatTable lays out rows and columns from the contact points and the repeat count.
 * SynchronizeData fills every cell from the current result lists and subscribes to their change
 * events; after that, runningResultPointList_OnContactResultPointListChanged rewrites one repeat
 * row at a time. Positions are computed, not looked up: contact ProcessIndex p uses column p*2+1
 * for open and p*2+2 for close, and repeat rows start at row 3. Running-point changes and becoming
 * visible reattach the matching switch channel's status handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ALVENEX.UI.Documenting.Test.Channels;

using ALVENEX.Documenting.Runtime;
using ALVENEX.Core.Module;
using SelreFen.Application.Core;
using ALVENEX.Windows.Forms;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Errors;
using SelreFen.OS;
using ALVENEX.Resources;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    class ucContactTableTestingView : ucTableTestingView
    {
        #region Constructor

        /// <summary>
        /// The third base argument is null. The two switch channels are kept here and get their
        /// status handlers only when a contact running point is reported for them.
        /// </summary>
        public ucContactTableTestingView(TestForm testForm,
            RefTestChannel refChannel, SwitchTestChannel swTestCh, SwitchTestChannel secondSwTestCh)
            : base(testForm, refChannel, null)
        {
            FirstSWTestCh = swTestCh;
            SecondSWTestCh = secondSwTestCh;
        }

        #endregion

        #region Override

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Acting only on an actual change stops repeated assignments from replaying the
                // running point.
                if (base.Visible != value)
                {
                    base.Visible = value;
                    if (base.Visible)
                    {
                        // Becoming visible replays the current running point with no previous
                        // point, so the handler reattaches the status event of that contact's
                        // channel. While hidden, that handler does nothing.
                        RunningPoints_OnRunningPointChanged(RunningInfo.RunningPoints, RunningInfo.RunningPoints.Current, null, RunningPointChangedType.PointChanged);
                    }
                }
            }
        }

        #endregion

        #region Data Member



        private SwitchTestChannel _firstSWTestCh;
        /// <summary>
        /// Null when no channel was given, and set to null again on disposal; each use checks for
        /// null.
        /// </summary>
        private SwitchTestChannel FirstSWTestCh
        {
            get { return _firstSWTestCh; }
            set { _firstSWTestCh = value; }
        }

        private SwitchTestChannel _secondSWTestCh;
        private SwitchTestChannel SecondSWTestCh
        {
            get { return _secondSWTestCh; }
            set { _secondSWTestCh = value; }
        }

        #endregion

        #region Method

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached before the references are dropped, so the channels stop
                // calling into a disposed view.
                if (FirstSWTestCh != null)
                {
                    FirstSWTestCh.OnSwitchStatusChanged -= new SwitchTestChannel.OnSwitchStatusChangeHandler(FirstSWTestCh_OnSwitchStatusChanged);
                    FirstSWTestCh = null;
                }
                if (SecondSWTestCh != null)
                {
                    SecondSWTestCh.OnSwitchStatusChanged -= new SwitchTestChannel.OnSwitchStatusChangeHandler(SecondSWTestCh_OnSwitchStatusChanged);
                    SecondSWTestCh = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With R repeats, the rows are: row 0 for the set point and contact images, row 1 for
        /// contact titles, row 2 for open and close headers, rows 3 to 2+R with one row per repeat,
        /// then setpoint error, deadband and, when R &gt; 1, repeatability. With R = 3, the last
        /// three rows are 6, 7 and 8, which matches the startRow + repeats offsets the fill methods
        /// use.
        /// </summary>
        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            int count = RunningInfo.ContactPoints.Count;
            int repeats = RunningInfo.Task.TestInfo.ProcessSetting.Repeats;
            string title1 = string.Empty;
            System.Drawing.Image image1 = null;
            string title2 = string.Empty;
            System.Drawing.Image image2 = null;

            // Only the first two contact points supply titles and images. With no contact points,
            // both stay empty.
            if (count >= 1)
            {
                title1 = RunningInfo.ContactPoints[0].ToString();
                if (FirstSWTestCh != null) image1 = FirstSWTestCh.Image;
            }

            if (count >= 2)
            {
                title2 = RunningInfo.ContactPoints[1].ToString();
                if (SecondSWTestCh != null) image2 = SecondSWTestCh.Image;
            }
            Table = new ucTable();
            Table.Location = location;
            Table.Size = sz;
            Table.Visible = Visible;
            Table.Parent = parent;
            Table.PaddingTop = 0;
            Table.ColumnHeadHeight = 0;
            Table.IsForwardingClickToParent = false;
            // One contact gives a label column plus one open and close pair; any other count,
            // including zero, gives two pairs.
            if (count == 1)
            {
                Table.AddColumn(string.Empty, 235);
                Table.AddColumn(string.Empty, 150);
                Table.AddColumn(string.Empty, 150);
            }
            else
            {
                Table.AddColumn(string.Empty, 135);
                Table.AddColumn(string.Empty, 100);
                Table.AddColumn(string.Empty, 100);
                Table.AddColumn(string.Empty, 100);
                Table.AddColumn(string.Empty, 100);
            }
            string inputUnitText = string.Empty;
            string errorUnitText = string.Empty;
            // Unit texts come from the task's first instrument. If that entry is null, the labels
            // show only their captions.
            ALVENEX.Documenting.Instruments.TInstrument instrument = RunningInfo.Task.Instruments[0];
            if (instrument != null)
            {
                inputUnitText = instrument.InputInfo.UnitText;
                errorUnitText = instrument.ErrorInfo.ResultErrorUnitText;
            }
            TableRow row1 = Table.AddRow(30, new string[] { string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), inputUnitText) });
            MergedTableCell temp = Table.MergeCells(row1[1], 1, 2);
            if (temp != null) temp.Image = image1;
            // The second contact's image cell is merged only when the table has two column pairs.
            temp = count != 1 ? Table.MergeCells(row1[3], 1, 2) : null;
            if (temp != null) temp.Image = image2;

            TableRow row2 = Table.AddRow(40, new string[] { string.Empty, title1, String.Empty, title2 });
            // Column 0 of row 0 is merged down over row 1, so the set point label spans the title
            // row too.
            Table.MergeCells(row1[0], 2, 1);

            Table.MergeCells(row2[1], 1, 2);
            if (count != 1) Table.MergeCells(row2[3], 1, 2);
            Table.AddRow(45, new string[] { StringsManager.GetString("ATC_Task_Repeats"), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), inputUnitText), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), inputUnitText), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), inputUnitText), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), inputUnitText) });
            // One row per repeat, labelled 1 to R; SynchronizeData fills in their value cells
            // later.
            for (int i = 0; i < repeats; i++)
            {
                Table.AddRow(45, new string[] { (i + 1).ToString() });
            }
            TableRow row3 = Table.AddRow(45, new string[] { string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), inputUnitText) });
            Table.MergeCells(row3[1], 1, 2);
            if (count != 1) Table.MergeCells(row3[3], 1, 2);
            TableRow row4 = Table.AddRow(45, new string[] { string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), inputUnitText) });
            Table.MergeCells(row4[1], 1, 2);
            if (count != 1) Table.MergeCells(row4[3], 1, 2);
            // The repeatability row exists only for more than one repeat. Both fill methods check
            // repeats > 1 before writing to row startRow + repeats + 2.
            if (repeats > 1)
            {
                TableRow row5 = Table.AddRow(45, new string[] { string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Result_Repeatbility"), inputUnitText) });
                Table.MergeCells(row5[1], 1, 2);
                if (count != 1) Table.MergeCells(row5[3], 1, 2);
            }
        }

        #region Synchronize

        /// <summary>
        /// A contact whose ProcessIndex has no entry in ContactRunningResultPointListArray is
        /// skipped. The table is repainted once at the end, and only if at least one contact was
        /// written.
        /// </summary>
        protected override void SynchronizeData()
        {
            bool refreshed = false;
            int repeats = RunningInfo.Task.TestInfo.ProcessSetting.Repeats;
            int startRow = 3;
            TRunningContactResultPointList runningResultPointList;
            TRunningContactResultPoint runningResultPoint;
            int actStatusColumn;
            SwitchErrorResults switchErrResults;
            foreach (TContactRunningPoint swPoint in RunningInfo.ContactPoints)
            {
                runningResultPointList = swPoint.ProcessIndex < RunningInfo.ContactRunningResultPointListArray.Length ? RunningInfo.ContactRunningResultPointListArray[swPoint.ProcessIndex] : null;
                if (runningResultPointList != null)
                {
                    // Removing before adding keeps a single subscription per list however often
                    // SynchronizeData runs, since removing a handler that is not attached has no
                    // effect.
                    runningResultPointList.OnContactResultPointListChanged -= new OnContactResultPointListChangedHandler(runningResultPointList_OnContactResultPointListChanged);
                    runningResultPointList.OnContactResultPointListChanged += new OnContactResultPointListChangedHandler(runningResultPointList_OnContactResultPointListChanged);
                    for (int i = 0; i < repeats; i++)
                    {
                        // Example: ProcessIndex 1 writes open values to column 3 and closed values
                        // to column 4, and repeat i goes to row 3 + i.
                        actStatusColumn = swPoint.ProcessIndex * 2 + 1;

                        runningResultPoint = runningResultPointList[i, ALVENEX.Core.Module.SwitchStatus.Open];
                        // A missing open or closed result for a repeat leaves its cell unchanged.
                        if (runningResultPoint!=null)
                        {
                            Table.SetCellText(Table[startRow + i, actStatusColumn], runningResultPoint.ContactResultPoint.ActionValue.ToString(), TableCell.DefaultForeColor, false);
                        }
                        runningResultPoint = runningResultPointList[i, ALVENEX.Core.Module.SwitchStatus.Closed];
                        if (runningResultPoint!=null)
                        {
                            Table.SetCellText(Table[startRow + i, actStatusColumn + 1], runningResultPoint.ContactResultPoint.ActionValue.ToString(), TableCell.DefaultForeColor, false);
                        }
                    }

                    // Errors are recomputed from the contact's full result list and written into
                    // the first column of its pair. The text turns AlarmColor when that result's
                    // IsOver is set.
                    switchErrResults = swPoint.ErrorInfo.CalculateContactErrors(runningResultPointList.ConvertToList());
                    Table.SetCellText(Table[startRow + repeats, swPoint.ProcessIndex * 2 + 1 ], switchErrResults.SetpointError.ToString(), switchErrResults.SetpointError.IsOver ? AlarmColor : TableCell.DefaultForeColor, false);
                    Table.SetCellText(Table[startRow + repeats + 1, swPoint.ProcessIndex * 2 + 1], switchErrResults.Deadband.ToString(), switchErrResults.Deadband.IsOver ? AlarmColor : TableCell.DefaultForeColor, false);
                    if (repeats > 1)
                    {
                        Table.SetCellText(Table[startRow + repeats + 2, swPoint.ProcessIndex * 2 + 1], switchErrResults.RepeatabilityError.ToString(), switchErrResults.RepeatabilityError.IsOver ? AlarmColor : TableCell.DefaultForeColor, false);
                    }
                    refreshed = true;
                }
            }
            if (refreshed)
            {
                Table.Invalidate();
            }
        }

        /// <summary>
        /// Runs on TestForm's UI thread through UIHelper.UIThread and rewrites only the row of the
        /// repeat that changed, and only while the view is visible. The second delegate detaches
        /// this handler from the list that raised the event.
        /// </summary>
        private void runningResultPointList_OnContactResultPointListChanged(TRunningContactResultPointList sender, int repeatIndex)
        {
            SelreFen.OS.UIHelper.UIThread(TestForm, delegate()
            {
                if (Visible)
                {
                    int repeats = RunningInfo.Task.TestInfo.ProcessSetting.Repeats;
                    TRunningContactResultPointList runningResultPointList = sender;
                    Dictionary<int, TRunningContactResultPoint> repeatResultPoints = runningResultPointList[repeatIndex];
                    int statusColumn;
                    int startRow = 3;
                    foreach (TRunningContactResultPoint runningResultPoint in repeatResultPoints.Values)
                    {
                        TContactRunningPoint actPoint = runningResultPoint.RunningPoint;
                        TContactResultPoint resultPoint = runningResultPoint.ContactResultPoint;
                        // Open results go to column p*2+1 and any other state to p*2+2; for
                        // example, contact 1 closed gives column 4.
                        statusColumn = actPoint.ProcessIndex * 2 + (resultPoint.SWState == SwitchStatus.Open ? 1 : 2);
                        Table.SetCellText(startRow + repeatIndex, statusColumn, resultPoint.ActionValue.ToString());

                        // The error rows are recomputed for every result point in the repeat, each
                        // time from the same whole list.
                        SwitchErrorResults switchErrResults = actPoint.ErrorInfo.CalculateContactErrors(runningResultPointList.ConvertToList());
                        Table.SetCellText(Table[startRow + repeats, actPoint.ProcessIndex * 2 + 1], switchErrResults.SetpointError.ToString(), switchErrResults.SetpointError.IsOver ? AlarmColor : TableCell.DefaultForeColor, false);
                        Table.SetCellText(Table[startRow + repeats + 1, actPoint.ProcessIndex * 2 + 1], switchErrResults.Deadband.ToString(), switchErrResults.Deadband.IsOver ? AlarmColor : TableCell.DefaultForeColor, false);
                        if (repeats > 1)
                        {
                            Table.SetCellText(Table[startRow + repeats + 2, actPoint.ProcessIndex * 2 + 1], switchErrResults.RepeatabilityError.ToString(), switchErrResults.RepeatabilityError.IsOver ? AlarmColor : TableCell.DefaultForeColor, false);
                        }
                    }

                }
            },
            delegate()
            {
                sender.OnContactResultPointListChanged -= new OnContactResultPointListChangedHandler(runningResultPointList_OnContactResultPointListChanged);
            });
        }

        #endregion

        #region Events

        /// <summary>
        /// Only the running-point event is handled here. Result-list subscriptions are managed in
        /// SynchronizeData, and switch-status subscriptions in RunningPoints_OnRunningPointChanged.
        /// </summary>
        protected override void InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                RunningInfo.RunningPoints.OnRunningPointChanged += new ALVENEX.Documenting.Runtime.RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            }
            else
            {
                RunningInfo.RunningPoints.OnRunningPointChanged -= new ALVENEX.Documenting.Runtime.RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            }
        }

        protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // Marshalled onto Table's UI thread. When the view is visible and the current point is
            // a contact point, ProcessIndex 0 reattaches the first channel's handler and
            // ProcessIndex 1 the second's. Other indexes and non-contact points change nothing.
            SelreFen.OS.UIHelper.UIThread(Table, delegate()
            {
                if (Visible && curPoint is TContactRunningPoint)
                {
                    TContactRunningPoint swRunningPoint = curPoint as TContactRunningPoint;
                    if (swRunningPoint.ProcessIndex == 0)
                    {
                        if (FirstSWTestCh != null)
                        {
                            FirstSWTestCh.OnSwitchStatusChanged -= new SwitchTestChannel.OnSwitchStatusChangeHandler(FirstSWTestCh_OnSwitchStatusChanged);
                            // Removing first keeps one subscription however many times the same
                            // contact point is reported.
                            FirstSWTestCh.OnSwitchStatusChanged += new SwitchTestChannel.OnSwitchStatusChangeHandler(FirstSWTestCh_OnSwitchStatusChanged);
                        }
                    }
                    else if (swRunningPoint.ProcessIndex == 1)
                    {
                        if (SecondSWTestCh != null)
                        {
                            SecondSWTestCh.OnSwitchStatusChanged -= new SwitchTestChannel.OnSwitchStatusChangeHandler(SecondSWTestCh_OnSwitchStatusChanged);
                            SecondSWTestCh.OnSwitchStatusChanged += new SwitchTestChannel.OnSwitchStatusChangeHandler(SecondSWTestCh_OnSwitchStatusChanged);
                        }
                    }
                }
            });
        }

        #endregion

        #region DAQ Event

        void FirstSWTestCh_OnSwitchStatusChanged(TestChannel testCh, SwitchAction swAction)
        {
            UIHelper.UIThreadSafe(Table, delegate()
            {
            });
        }

        void SecondSWTestCh_OnSwitchStatusChanged(TestChannel testCh, SwitchAction swAction)
        {
            UIHelper.UIThreadSafe(Table, delegate()
            {
            });
        }

        #endregion

        #endregion
    }
}
