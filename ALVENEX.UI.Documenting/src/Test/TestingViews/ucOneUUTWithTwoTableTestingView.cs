/*
 * Builds and drives a two-table testing view for one reference channel and two unit-under-test
 * channels: a fixed two-row header over a body with one block of rows per repeat and per
 * recordable process point. Channel events, registered through InitializeEvents, write live
 * readings into the table on the UI thread. When the first UUT channel takes manual input, a click
 * on column 2 of the current row, or the reference channel becoming stable, opens a numeric pad.
 * The entered value is stored in that channel's result point and the row is redrawn, with
 * _ClickedRow carrying the target row from the click to the pad's enter handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Resources;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal class ucOneUUTWithTwoTableTestingView : ucTwoTableTestingView
    {
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Only acts on a real change; on becoming visible it replays both UUT channels'
                // last PV text so the current row shows the latest readings at once, since the
                // first UUT handler skips updates while hidden.
                if (Visible != value)
                {
                    base.Visible = value;
                    if (Visible)
                    {
                        UUTChannel_OnPVTextChanged(UUTChannel, UUTChannel.PVText);
                        SecondUUTChannel_OnPVTextChanged(SecondUUTChannel, SecondUUTChannel.PVText);
                    }
                }
            }
        }

        protected override TableRow CurrentRow
        {
            get
            {
                return base.CurrentRow;
            }
            set
            {
                if (CurrentRow != value)
                {
                    base.CurrentRow = value;
                    if (CurrentRow != null)
                    {
                        // Removing before adding keeps a single subscription when the same row
                        // becomes current again; only column 2, the first UUT output indication,
                        // is clickable.
                        CurrentRow[2].OnTableCellClick -= OnFirstChannelTableCellClick;
                        CurrentRow[2].OnTableCellClick += OnFirstChannelTableCellClick;
                    }
                }
            }
        }

        /// <summary>
        /// Row whose column 2 was last clicked; set by OnFirstChannelTableCellClick and read by
        /// EditFirstChannelValue, so the pad's enter handler edits that row even if CurrentRow has
        /// moved on meanwhile.
        /// </summary>
        TableRow _ClickedRow = null;

        public ucOneUUTWithTwoTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel, secondUUTChannel)
        {
        }

        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            TableHead = new ALVENEX.Windows.Forms.ucTable();
            TableHead.Location = location;
            TableHead.Size = new Size(sz.Width, 90);
            TableHead.Visible = Visible;
            TableHead.Parent = parent;
            TableHead.PaddingTop = 0;
            TableHead.ColumnHeadAlwaysVisible = false;
            // Both tables use the same six column widths so header labels line up over the body:
            // setpoint, standard, first UUT indication and error, second UUT indication and error.
            TableHead.AddColumn(string.Empty, 90);
            TableHead.AddColumn(string.Empty, 90);
            TableHead.AddColumn(string.Empty, 90);
            TableHead.AddColumn(string.Empty, 88);
            TableHead.AddColumn(string.Empty, 90);
            TableHead.AddColumn(string.Empty, 88);
            TableHead.ColumnHeadHeight = 0;
            string sUnit = string.Empty, loggedUnit = string.Empty, errUnit = string.Empty, auxUnit = string.Empty, auxErrUnit = string.Empty;
            // Units come from the task's first instrument; the auxiliary columns get units only
            // when it is a DigitGaugeInstrument, otherwise their unit text stays empty.
            TInstrument instrument = RunningInfo.Task.Instruments[0];
            if (instrument != null)
            {
                sUnit = instrument.InputInfo.UnitText;
                loggedUnit = instrument.OutputInfo.UnitText;
                errUnit = instrument.ErrorInfo.ResultErrorUnitText;
            }
            DigitGaugeInstrument digitGaugeInstrument = instrument as DigitGaugeInstrument;
            if (digitGaugeInstrument != null)
            {
                auxUnit = digitGaugeInstrument.AnalogOutputInfo.UnitText;
                auxErrUnit = digitGaugeInstrument.AnalogErrorInfo.ResultErrorUnitText;
            }

            TableHead.AddRow(35, string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), sUnit), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Data_Standard"), sUnit), string.Empty, string.Empty, string.Empty, string.Empty);
            TableHead.AddRow(55, string.Empty, string.Empty, string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), loggedUnit), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), errUnit), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), auxUnit), string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), auxErrUnit));
            // MergeCells takes start row, start column, end row, end column: setpoint and standard
            // span both header rows, while the top row of columns 2-3 and of columns 4-5 each
            // become one cell showing the matching UUT channel image.
            TableHead.MergeCells(0, 0, 1, 0);
            TableHead.MergeCells(0, 1, 1, 1);
            MergedTableCell c1 = TableHead.MergeCells(0, 2, 0, 3);
            MergedTableCell c2 = TableHead.MergeCells(0, 4, 0, 5);
            c1.Image = UUTChannel.Image;
            c2.Image = SecondUUTChannel.Image;

            Table = new ALVENEX.Windows.Forms.ucTable();
            // The body's Y position is the header's height, so it starts directly below the
            // header.
            Table.Location = new Point(location.X, TableHead.Height);
            Table.Size = sz;
            Table.Visible = Visible;
            Table.Parent = parent;
            Table.PaddingTop = 0;
            
            Table.ColumnHeadHeight = 0;
            Table.ColumnHeadAlwaysVisible = false;
            Table.AddColumn(string.Empty, 90);
            Table.AddColumn(string.Empty, 90);
            Table.AddColumn(string.Empty, 90);
            Table.AddColumn(string.Empty, 88);
            Table.AddColumn(string.Empty, 90);
            Table.AddColumn(string.Empty, 88);
            for (int iRepeat = 0; iRepeat < RunningInfo.RunningPoints.Repeats; iRepeat++)
            {
                // Each repeat opens with a separator row whose single text cell is merged across
                // all six columns and drawn on the dark list background.
                TableRow repeatRow = Table.AddRow(30, string.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), iRepeat + 1));
                Table.MergeCells(repeatRow[0], 1, 6);
                Table.SetRowText(repeatRow.Number, null, null, Color.Empty, ThemesManager.Theme.ListDarkBackClr);

                System.Collections.Generic.List<TRunningPoint> points = RunningInfo.RunningPoints[iRepeat];
                foreach (TRunningPoint point in points)
                {
                    // Only recordable process points get rows; any other point does not appear in
                    // the table.
                    if (point.RecordAble && point is TProcessRunningPoint)
                    {
                        TProcessRunningPoint processPoint = point as TProcessRunningPoint;
                        TableRow r = Table.AddRow(40, point.SetValue.ToString());
                        // Flag holds the reading index within the point; row and point are bound
                        // both ways, but the point links back only to this first row.
                        r.Flag = 0;
                        r.BindingObject = point;
                        point.BindingObject = r;
                        // Extra readings get their own rows for columns 1, 2 and 4, while the
                        // setpoint and both error columns are merged down the block. Example:
                        // ReadingCount 3 gives rows flagged 0, 1, 2 and merged cells three rows
                        // tall.
                        if (processPoint.ReadingCount > 1)
                        {
                            for (int i = 1; i < processPoint.ReadingCount; i++)
                            {
                                TableRow row = Table.AddRow(40, null);
                                row.Flag = i;
                                row.BindingObject = point;
                            }
                            Table.MergeCells(r[0], processPoint.ReadingCount, 1);
                            Table.MergeCells(r[3], processPoint.ReadingCount, 1);
                            Table.MergeCells(r[5], processPoint.ReadingCount, 1);
                        }
                    }
                }
            }
        }

        private void OnFirstChannelTableCellClick(object sender, EventArgs e)
        {
            // Only a manual-input first UUT channel can be edited; for any other channel type the
            // click is ignored.
            ManualInputTestChannel ch = UUTChannel as ManualInputTestChannel;
            if (ch != null)
            {
                TableCell cell = sender as TableCell;
                _ClickedRow = cell != null ? cell.Row : null;
                if (_ClickedRow != null)
                {
                    TRunningPoint point = _ClickedRow.BindingObject as TRunningPoint;
                    TRunningProcessResultPoint resultPoint = RunningInfo.FirstRunningResultPointList[point];
                    // The low eight bits of Flag select the reading within the point; the stored
                    // result point and the channel's current PV are passed in to get the value the
                    // pad starts from.
                    double _value = TRunningProcessResultPoint.GetRunningResultValue(resultPoint, _ClickedRow.Flag & 0xff, ch.PV);
                    string title = GetModelessNumericBoxTitle(point);

                    // A null EventArgs selects the enter handler that keeps _ClickedRow for a
                    // further edit; any other argument, including EventArgs.Empty from
                    // RefChannel_OnStableChanged, selects the handler that clears it.
                    if (e == null)
                        ModelessNumericBox.Show((int)ModelessNumericBox.Pads.Right, 1, title, ch.Image, _value, OnFirstModelessNumericBoxPadEnterEventHandlerWithSecondEdit);
                    else
                        ModelessNumericBox.Show((int)ModelessNumericBox.Pads.Right, 1, title, ch.Image, _value, OnFirstModelessNumericBoxPadEnterEventHandler);
                }
            }
        }

        /// <summary>
        /// Applies a value entered on the pad to the row saved in _ClickedRow; nothing happens if
        /// that row has been cleared or the channel is not manual-input.
        /// </summary>
        private void EditFirstChannelValue(double value)
        {
            ManualInputTestChannel ch = UUTChannel as ManualInputTestChannel;
            if (ch != null && _ClickedRow !=null)
            {
                // The live PV is overwritten only when the edited row is the current one, so
                // corrections to earlier rows leave the channel reading alone.
                if (_ClickedRow == CurrentRow)
                    ch.PV = value;
                TRunningPoint point = _ClickedRow.BindingObject as TRunningPoint;
                TRunningProcessResultPoint resultPoint = RunningInfo.FirstRunningResultPointList[point];
                if (resultPoint != null)
                {
                    int index = _ClickedRow.Flag & 0xff;
                    // The value is stored as a TValue carrying the channel's indicating decimals,
                    // using the first instrument's error settings, and the row is then redrawn for
                    // that reading index.
                    SetRunningResultValue(resultPoint, index, new SelreFen.Application.Core.TValue(value, ch.IndicatingValue.Decimals), RunningInfo.Task.Instruments[0].ErrorInfo);
                    UpdateRowText(_ClickedRow, point, resultPoint, null, index, true);
                }
            }
        }

        private void OnFirstModelessNumericBoxPadEnterEventHandlerWithSecondEdit(double value)
        {
            EditFirstChannelValue(value);
        }

        /// <summary>
        /// Clearing _ClickedRow after one entry ends the edit; the WithSecondEdit variant above
        /// leaves the row set.
        /// </summary>
        private void OnFirstModelessNumericBoxPadEnterEventHandler(double value)
        {
            EditFirstChannelValue(value);
            _ClickedRow = null;
        }

        /// <summary>
        /// Pass true to subscribe and false to unsubscribe; removing with a freshly created
        /// delegate works because delegates compare equal by target and method.
        /// </summary>
        protected override void InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
                RefChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
                RefChannel.OnStableChanged += new TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
                UUTChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
                SecondUUTChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(SecondUUTChannel_OnPVTextChanged);
            }
            else
            {
                RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
                RefChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
                RefChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
                UUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
                SecondUUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(SecondUUTChannel_OnPVTextChanged);
            }
        }

        void UUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // Marshals the update onto Table's UI thread; the second action passed to UIThread
            // detaches this handler from the channel.
            SelreFen.OS.UIHelper.UIThread(Table, () =>
            {
                if (Visible)
                {
                    // The target row is looked up from the current running point rather than from
                    // CurrentRow, and the cell always uses the active colour, with no over-range
                    // or stable colouring.
                    TableRow r = GetCorrespondingRow(Table, RunningInfo.RunningPoints.Current);
                    if (r != null)
                    {
                        Color clr = TableCell.ActiveForeColor;
                        Table.SetCellText(r.Number, 2, pvText, clr);
                    }
                }
            }, () =>
            {
                if (UUTChannel != null)
                    UUTChannel.OnPVTextChanged -= UUTChannel_OnPVTextChanged;
            });
        }

        void SecondUUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            SelreFen.OS.UIHelper.UIThread(Table, () =>
            {
                if (CurrentRow != null)
                {
                    Color clr = TableCell.ActiveForeColor;
                    // Over-range takes priority over stable when choosing the colour; the second
                    // UUT reading goes to column 4 of the current row.
                    if (testCh.IsOverRange)
                        clr = AlarmColor;
                    else if (testCh.Stabled)
                        clr = StabledColor;
                    Table.SetCellText(CurrentRow.Number, 4, pvText, clr);
                }
            }, () =>
            {
                if (SecondUUTChannel != null)
                    SecondUUTChannel.OnPVTextChanged -= SecondUUTChannel_OnPVTextChanged;
            });
        }

        void RefChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            SelreFen.OS.UIHelper.UIThread(Table, () =>
            {
                if (CurrentRow != null)
                {
                    Color clr = TableCell.ActiveForeColor;
                    if (testCh.IsOverRange)
                        clr = AlarmColor;
                    else if (testCh.Stabled)
                        clr = StabledColor;
                    // The reference reading goes to column 1 of the current row, coloured by the
                    // same over-range and stable rules as the second UUT.
                    Table.SetCellText(CurrentRow.Number, 1, pvText, clr);
                }
            }, () =>
            {
                if (RefChannel != null)
                    RefChannel.OnPVTextChanged -= RefChannel_OnPVTextChanged;
            });
        }

        void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            // Only a change to stable does anything: the current point's first row is found
            // through its binding and a click on its column 2 is simulated, so the pad opens for
            // manual entry of the first reading once the reference settles.
            if (stabled)
            {
                SelreFen.OS.UIHelper.UIThread(Table,
                    () =>
                    {
                        if (Visible)
                        {
                            TableRow clickedRow = null;
                            TRunningPoint crtPoint = RunningInfo.RunningPoints.Current;
                            if (crtPoint != null)
                                clickedRow = crtPoint.BindingObject as TableRow;
                            if (clickedRow != null)
                                OnFirstChannelTableCellClick(clickedRow[2], EventArgs.Empty);
                        }
                    }, () =>
                    {
                        if (RefChannel != null)
                            RefChannel.OnStableChanged -= RefChannel_OnStableChanged;
                    });
            }
        }
    }
}
