/*
 * Shows a two-device test run as a table: one setpoint/standard column pair, then an output column
 * and an error column for each of two units under test. CreatTable builds a fixed two-row header
 * and a body with one title row per repeat and one row per reading of each recordable process
 * point. The row-to-point link, kept in both directions through BindingObject, and the flag bits
 * on each row let the event handlers find rows and know which reading a row holds. Live channel
 * readings are written into the highlighted row while the test runs. SynchronizeData, point-change
 * events and reading-index events write the stored results back through UpdateRowText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.UI.Documenting.Test.Channels;

using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Instruments;

using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Adds a second unit-under-test channel to the single-table view and widens the layout to six
    /// columns. Column 0 is the setpoint, 1 the standard, 2–3 the first device's output and error,
    /// and 4–5 the second device's output and error.
    /// </summary>
    internal class ucTwoTableTestingView : ucTableTestingView
    {
        /// <summary>
        /// The second channel only gets a setter here, in the constructor. CreatTable reads its
        /// image and InitializeEvents hooks its value event, so it has to be set before either of
        /// those is used.
        /// </summary>
        protected TestChannel SecondUUTChannel { get; private set; }
        /// <summary>
        /// The reference channel and first UUT channel go to the base view unchanged; only the
        /// second UUT channel is kept by this class.
        /// </summary>
        public ucTwoTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel)
        {
            this.SecondUUTChannel = secondUUTChannel;
        }

        /// <summary>
        /// Builds the header table and the data table side by side under the given parent. Both
        /// tables must keep the same six column widths (90, 90, 90, 88, 90, 88) so the header cells
        /// line up with the data columns.
        /// </summary>
        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            #region 初始化TableHead
            // The header is a separate 90-pixel-high table whose own column-head strip is hidden;
            // its two rows (35 + 55) fill that height.
            this.TableHead = new ucTable();
            this.TableHead.Location = location;
            this.TableHead.Size = new Size(sz.Width, 90);
            this.TableHead.Visible = this.Visible;
            this.TableHead.Parent = parent;

            // Column names are left empty because the visible header text comes from the two rows
            // added below, not from column heads.
            this.TableHead.ColumnHeadAlwaysVisible = false;
            this.TableHead.AddColumn(string.Empty, 90);
            this.TableHead.AddColumn(string.Empty, 90);
            this.TableHead.AddColumn(string.Empty, 90);
            this.TableHead.AddColumn(string.Empty, 88);
            this.TableHead.AddColumn(string.Empty, 90);
            this.TableHead.AddColumn(string.Empty, 88);
            this.TableHead.ColumnHeadHeight = 0;

            // Units stay blank when the matching instrument entry is null, so the header still
            // renders with labels but no units.
            string firstOutputUnit = string.Empty;
            string outputUnit = string.Empty;
            string errorUnit = string.Empty;
            string secondOutputUnit = string.Empty;
            string secondErrorUnit = string.Empty;

            // The setpoint and standard columns both show the first instrument's input unit, and
            // the first device's output and error columns use its output and error units.
            TInstrument instrument = this.RunningInfo.Task.Instruments[0];
            if (instrument != null)
            {
                firstOutputUnit = instrument.InputInfo.UnitText;
                outputUnit = instrument.OutputInfo.UnitText;
                errorUnit = instrument.ErrorInfo.ResultErrorUnitText;
            }
            // Only the output and error units are read from the second instrument; its input unit
            // is not shown anywhere.
            TInstrument secondInstrument = this.RunningInfo.Task.Instruments[1];
            if (secondInstrument != null)
            {
                secondOutputUnit = secondInstrument.OutputInfo.UnitText;
                secondErrorUnit = secondInstrument.ErrorInfo.ResultErrorUnitText;
            }

            // The first header row holds the setpoint and standard labels; columns 2–5 stay empty
            // here because they are merged below into the device image cells.
            this.TableHead.AddRow(35,
                    string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), firstOutputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Data_Standard"), firstOutputUnit),
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty);
            // The second header row holds the per-device labels: output indication and error for
            // the first device in columns 2–3, and the same pair for the second device in columns
            // 4–5.
            this.TableHead.AddRow(55,
                    string.Empty,
                    string.Empty,
                    string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), errorUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), secondOutputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), secondErrorUnit));

            // These two merges join columns 0 and 1 across both header rows, so their labels
            // appear once and span the full header height.
            this.TableHead.MergeCells(0, 0, 1, 0);
            this.TableHead.MergeCells(0, 1, 1, 1);
            // The first row's columns 2–3 and 4–5 are joined into one cell per device, and each
            // cell shows that channel's image above its own output/error pair.
            MergedTableCell cell1 = this.TableHead.MergeCells(0, 2, 0, 3);
            MergedTableCell cell2 = this.TableHead.MergeCells(0, 4, 0, 5);
            cell1.Image = this.UUTChannel.Image;
            cell2.Image = this.SecondUUTChannel.Image;
            #endregion

            // The data table uses the full size passed in and hides its column heads, since the
            // header table above stands in for them.
            this.Table = new ucTable();
            // The Y position is taken from the header's height, so the body sits directly under
            // the header.
            this.Table.Location = new Point(location.X, this.TableHead.Height);
            this.Table.Size = sz;
            this.Table.Visible = this.Visible;
            this.Table.Parent = parent;

            this.Table.ColumnHeadHeight = 0;
            this.Table.ColumnHeadAlwaysVisible = false;
            this.Table.AddColumn(string.Empty, 90);
            this.Table.AddColumn(string.Empty, 90);
            this.Table.AddColumn(string.Empty, 90);
            this.Table.AddColumn(string.Empty, 88);
            this.Table.AddColumn(string.Empty, 90);
            this.Table.AddColumn(string.Empty, 88);

            // Builds one block per repeat: a shaded title row, then rows for that repeat's points
            // in list order. With Repeats = 0, no data rows are created.
            for (int rt = 0; rt < this.RunningInfo.RunningPoints.Repeats; rt++)
            {
                // The title text is the localized repeat label followed by the 1-based repeat
                // number, for example "… 2" when rt = 1.
                TableRow repeatRow = this.Table.AddRow(30, string.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), rt + 1));
                this.Table.MergeCells(repeatRow[0], 1, 6);
                this.Table.SetRowText(repeatRow.Number, null, null, Color.Empty, ALVENEX.Resources.ThemesManager.Theme.ListDarkBackClr);

                // Only recordable points that are process points get rows; other points in the
                // list produce nothing in the table.
                List<TRunningPoint> points = this.RunningInfo.RunningPoints[rt];
                foreach (TRunningPoint point in points)
                {
                    if (point.RecordAble)
                    {
                        #region 填充数据
                        if (point is TProcessRunningPoint)
                        {
                            TProcessRunningPoint processRunningPoint = point as TProcessRunningPoint;
                            // The first row of a point shows the setpoint in column 0 and uses
                            // Flag 0, meaning reading 0.
                            TableRow row = this.Table.AddRow(40, point.SetValue.ToString());
                            row.Flag = 0;//表示当前行显示的是UUT的第一读数
                            row.BindingObject = point;
                            // The point keeps a reference to its first row.
                            // curPoint_OnReadingIndexChanged finds the row for reading n by adding
                            // n to this row's number, so the reading rows must follow it with
                            // nothing between them.
                            point.BindingObject = row;
                            // For multi-reading points, one extra row is added per additional
                            // reading, with Flag holding the reading index. With ReadingCount = 3,
                            // the rows carry flags 0, 1 and 2, and all of them bind to the same
                            // point.
                            if (processRunningPoint.ReadingCount > 1)
                            {
                                for (int rdg = 1; rdg < processRunningPoint.ReadingCount; rdg++)
                                {
                                    TableRow row1 = this.Table.AddRow(40, null);
                                    row1.Flag = rdg;//用于表示当前行是的ｐｏｉｎｔ的那个装置和第几读数
                                    row1.BindingObject = point;
                                }
                                // The setpoint and both error cells are merged down across all
                                // reading rows of the point. Only the standard and output columns
                                // (1, 2, 4) keep a separate cell per reading.
                                this.Table.MergeCells(row[0], processRunningPoint.ReadingCount, 1);
                                this.Table.MergeCells(row[3], processRunningPoint.ReadingCount, 1);
                                this.Table.MergeCells(row[5], processRunningPoint.ReadingCount, 1);
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes or unsubscribes the same four handlers, depending on the flag. The two
        /// branches must stay symmetric, or handlers would stay attached after the view is torn
        /// down.
        /// </summary>
        protected override void  InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                this.RunningInfo.RunningPoints.OnRunningPointChanged += RunningPoints_OnRunningPointChanged;
                this.RefChannel.OnPVTextChanged += RefChannel_OnPVTextChanged;
                this.UUTChannel.OnPVTextChanged += UUTChannel_OnPVTextChanged;
                this.SecondUUTChannel.OnPVTextChanged += SecondUUTChannel_OnPVTextChanged;
            }
            else
            {
                this.RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;
                this.RefChannel.OnPVTextChanged -= RefChannel_OnPVTextChanged;
                this.UUTChannel.OnPVTextChanged -= UUTChannel_OnPVTextChanged;
                this.SecondUUTChannel.OnPVTextChanged -= SecondUUTChannel_OnPVTextChanged;
            }
        }

        /// <summary>
        /// Writes the first UUT channel's live value into column 2 of the highlighted row. The work
        /// is marshalled to the table's UI thread because the channel can raise this event from
        /// elsewhere.
        /// </summary>
        void UUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // The second delegate passed to UIThread detaches this handler from the first UUT
            // channel; when it runs is decided by UIThread.
            SelreFen.OS.UIHelper.UIThread(this.Table, () =>
                {
                    // With no highlighted row, live values are dropped.
                    if (this.CurrentRow != null)
                    {
                        TRunningPoint foundPoint = this.CurrentRow.BindingObject as ALVENEX.Documenting.Runtime.TRunningPoint;
                        if (foundPoint != null && foundPoint is TCompositionRunningPoint)
                        {
                            TCompositionRunningPoint cpt = foundPoint as TCompositionRunningPoint;
                            // When the current row belongs to a composition point that has no
                            // first-device point, the live value is ignored, so that device's
                            // output cell stays as it is.
                            if (cpt.FirstDevicePoint == null)
                            {
                                return;
                            }
                        }

                        // Colour priority: over-range gives the alarm colour, otherwise a stable
                        // reading gives the stable colour, otherwise the normal active colour is
                        // used.
                        Color colour = TableCell.ActiveForeColor;
                        if (testCh.IsOverRange)
                            colour = AlarmColor;
                        else if (testCh.Stabled)
                            colour = StabledColor;


                        // Column 2 is the first device's output indication.
                        this.Table.SetCellText(this.CurrentRow.Number, 2, pvText, colour);
                    }
                },
                () =>
                {
                    // Detaches this handler from the second UUT channel; when it runs is decided
                    // by UIThread.
                    this.UUTChannel.OnPVTextChanged -= UUTChannel_OnPVTextChanged;
                });
        }


        /// <summary>
        /// Mirrors the first-channel handler for the second device: it checks SecondDevicePoint
        /// instead of FirstDevicePoint and writes to column 4.
        /// </summary>
        void SecondUUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            SelreFen.OS.UIHelper.UIThread(this.Table, () =>
            {
                if (this.CurrentRow != null)
                {
                    TRunningPoint foundPoint = this.CurrentRow.BindingObject as ALVENEX.Documenting.Runtime.TRunningPoint;
                    if (foundPoint != null && foundPoint is TCompositionRunningPoint)
                    {
                        TCompositionRunningPoint cpt = foundPoint as TCompositionRunningPoint;
                        if (cpt.SecondDevicePoint == null)
                        {
                            return;
                        }
                    }

                    Color colour = TableCell.ActiveForeColor;
                    if (testCh.IsOverRange)
                        colour = AlarmColor;
                    else if (testCh.Stabled)
                        colour = StabledColor;


                    // Column 4 is the second device's output indication.
                    this.Table.SetCellText(this.CurrentRow.Number, 4, pvText, colour);
                }
            },
            () =>
            {
                this.SecondUUTChannel.OnPVTextChanged -= SecondUUTChannel_OnPVTextChanged;
            });
        }


        /// <summary>
        /// Writes the reference channel's live value into the standard column of the highlighted
        /// row. Unlike the UUT handlers, it does not check composition points, because the standard
        /// column is shared by both devices.
        /// </summary>
        void RefChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            SelreFen.OS.UIHelper.UIThread(this.Table, () =>
            {
                if (this.CurrentRow != null)
                {
                    Color colour = TableCell.ActiveForeColor;
                    if (testCh.IsOverRange)
                        colour = AlarmColor;
                    else if (testCh.Stabled)
                        colour = StabledColor;
                    // Column 1 is the standard reading, shared by both devices.
                    this.Table.SetCellText(this.CurrentRow.Number, 1, pvText, colour);
                }
            },
            () =>
            {
                this.RefChannel.OnPVTextChanged -= RefChannel_OnPVTextChanged;
            });
        }

        /// <summary>
        /// Brings every bound row up to date with the stored results, then re-applies the highlight
        /// for the current point. It returns early for no row; rows already carrying the
        /// synchronized flag are skipped, so repeated calls only touch rows still waiting for data
        /// or marked for update.
        /// </summary>
        protected override void SynchronizeData()
        {
            bool isUsefullData = false;
            TRunningPoint currentRunningPoint = this.RunningInfo.RunningPoints.Current;
            foreach (TableRow row in this.Table.Rows)
            {
                // Title rows have no binding object, so only point rows are processed.
                if ((row.BindingObject != null) && ((row.Flag & FLAG_SYNCHRONIZED) != FLAG_SYNCHRONIZED))
                {
                    TRunningPoint runningPoint = row.BindingObject as TRunningPoint;
                    TRunningPoint firstPoint = runningPoint;
                    TRunningPoint secondPoint = runningPoint;
                    // For a composition point, each device's result is looked up under its own
                    // device point; otherwise the point itself is the key in both result lists.
                    if (runningPoint is TCompositionRunningPoint)
                    {
                        TCompositionRunningPoint cptPoint = runningPoint as TCompositionRunningPoint;
                        firstPoint = cptPoint.FirstDevicePoint;
                        secondPoint = cptPoint.SecondDevicePoint;
                    }

                    // Result lists are indexed by point. The null checks below show that a point
                    // with no stored result yields null, and in that case UpdateRowText fills
                    // blanks.
                    TRunningProcessResultPoint firstResultPoint = this.RunningInfo.FirstRunningResultPointList[firstPoint];
                    TRunningProcessResultPoint secondResultPoint = this.RunningInfo.SecondRunningResultPointList[secondPoint];
                    // The low 8 bits of Flag are the reading index set in CreatTable; the higher
                    // bits are status flags.
                    int readingIndex = row.Flag & 0xff;
                    // A row marked as needing an update is redrawn and has bit 0x200 cleared, but
                    // it is not marked synchronized, so it can be refreshed again on a later call.
                    if ((row.Flag & FLAG_UPDATEREQUIRED) == FLAG_UPDATEREQUIRED)
                    {
                        UpdateRowText(row, runningPoint, firstResultPoint, secondResultPoint, readingIndex, false);

                        row.Flag &= ~0x200;
                        isUsefullData = true;
                    }
                    else if (firstResultPoint != null || secondResultPoint != null)
                    {
                        // A row with at least one device result is written once and then marked
                        // synchronized, which keeps later calls from redrawing it.
                        UpdateRowText(row, runningPoint, firstResultPoint, secondResultPoint, readingIndex, false);
                        row.Flag |= FLAG_SYNCHRONIZED;
                        isUsefullData = true;
                    }
                }
            }

            // Replays a Detatch event for the current point with no previous point. This
            // re-highlights the current row after the rewrite above has restored default styling.
            RunningPoints_OnRunningPointChanged(this.RunningInfo.RunningPoints, this.RunningInfo.RunningPoints.Current, null, RunningPointChangedType.Detatch);

            // The table is repainted only if at least one row was rewritten.
            if (isUsefullData)
            {
                this.Table.Invalidate();
            }
        }

        /// <summary>
        /// Moves the highlight between points. Rows of the previous point are rewritten with their
        /// stored results in normal style, and the matching row of the new point becomes CurrentRow
        /// and is drawn in the active style. Attatch highlights reading 0 of the new point; Detatch
        /// highlights the row matching its current ReadingIndex.
        /// </summary>
        protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            SelreFen.OS.UIHelper.UIThread(this.Table, () =>
            {
                // Runs only while the view is visible and the new point is a process point, or
                // when the run has moved off a process point to no point. In that last case only
                // the previous point's rows are refreshed.
                if ((this.Visible && curPoint is TProcessRunningPoint) || (curPoint == null && prePoint is TProcessRunningPoint))
                {
                    this.Table.SuspendLayout();

                    // Layout stays suspended for the whole loop, so the many cell updates cause a
                    // single layout pass at the end.
                    if (changedType == RunningPointChangedType.Attatch)
                    {
                        foreach (TableRow row in this.Table.Rows)
                        {
                            // Every row bound to the previous point is rewritten, each with its
                            // own reading index taken from its flag. Passing null as the running
                            // point keeps UpdateRowText from applying the active style.
                            if ((prePoint != null) && ((row.BindingObject as TRunningPoint) == prePoint))
                            {
                                // The previous point's reading-index subscription is removed so it
                                // no longer moves the highlight.
                                prePoint.OnReadingIndexChanged -= this.curPoint_OnReadingIndexChanged;

                                TRunningPoint firstPoint = prePoint;
                                TRunningPoint secondPoint = prePoint;
                                if (prePoint is TCompositionRunningPoint)
                                {
                                    TCompositionRunningPoint cptPoint = prePoint as TCompositionRunningPoint;
                                    firstPoint = cptPoint.FirstDevicePoint;
                                    secondPoint = cptPoint.SecondDevicePoint;
                                }

                                TRunningProcessResultPoint firstResultPoint = this.RunningInfo.FirstRunningResultPointList[firstPoint];
                                TRunningProcessResultPoint secondResultPoint = this.RunningInfo.SecondRunningResultPointList[secondPoint];
                                int readingIndex = row.Flag & 0xff;

                                // The last argument is false because one Invalidate is issued
                                // after the loop.
                                UpdateRowText(row, null, firstResultPoint, secondResultPoint, readingIndex, false);
                            }
                            else if ((curPoint != null) && ((row.BindingObject as TRunningPoint) == curPoint))
                            {
                                // For composition points, a device with no device point is
                                // excluded from highlighting. Plain process points highlight both
                                // devices.
                                bool IsFirstAble = true;
                                bool IsSecondAble = true;
                                if (curPoint is TCompositionRunningPoint)
                                {
                                    TCompositionRunningPoint cptPoint = curPoint as TCompositionRunningPoint;
                                    IsFirstAble = cptPoint.FirstDevicePoint != null ? true : false;
                                    IsSecondAble = cptPoint.SecondDevicePoint != null ? true : false;
                                }

                                // On attach, the point's first row is the highlighted one: its
                                // only row, or its reading-0 row.
                                if (curPoint.ReadingCount == 1 || (row.Flag & 0xff) == 0)
                                {
                                    this.CurrentRow = row;

                                    //更新UUTText
                                    this.Table.SetCellText(row[0], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    this.Table.SetCellText(row[1], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    if (IsFirstAble)
                                        this.Table.SetCellText(row[2], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    if (IsSecondAble)
                                        this.Table.SetCellText(row[4], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);

                                    // Multi-reading points listen for reading-index changes to
                                    // move the highlight down their rows, and the error cells
                                    // (merged across readings) are left alone. Single-reading
                                    // points highlight the error cells right away. Removing the
                                    // handler before adding it keeps it attached only once.
                                    if (curPoint.ReadingCount > 1)
                                    {
                                        curPoint.OnReadingIndexChanged -= this.curPoint_OnReadingIndexChanged;
                                        curPoint.OnReadingIndexChanged += this.curPoint_OnReadingIndexChanged;
                                    }
                                    else
                                    {
                                        if (IsFirstAble)
                                            this.Table.SetCellText(row[3], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        if (IsSecondAble)
                                            this.Table.SetCellText(row[5], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    }
                                    if (curPoint.ReadingCount > 1)
                                    {
                                        curPoint.OnReadingIndexChanged -= this.curPoint_OnReadingIndexChanged;
                                        curPoint.OnReadingIndexChanged += this.curPoint_OnReadingIndexChanged;
                                    }
                                    else
                                    {
                                        if (IsFirstAble)
                                            this.Table.SetCellText(row[3], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        if (IsSecondAble)
                                            this.Table.SetCellText(row[5], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    }


                                }

                            }
                        }

                    }
                    else if (changedType == RunningPointChangedType.Detatch)
                    {
                        // Detatch handles the current point the same way but picks the row
                        // matching the live reading index. It also flags previous-point rows that
                        // already have results.
                        foreach (TableRow row in this.Table.Rows)
                        {
                            if ((prePoint != null) && ((row.BindingObject as TRunningPoint) == prePoint))
                            {
                                TRunningPoint firstPoint = prePoint;
                                TRunningPoint secondPoint = prePoint;
                                if (prePoint is TCompositionRunningPoint)
                                {
                                    TCompositionRunningPoint cptPoint = prePoint as TCompositionRunningPoint;
                                    firstPoint = cptPoint.FirstDevicePoint;
                                    secondPoint = cptPoint.SecondDevicePoint;
                                }
                                TRunningProcessResultPoint firstResultPoint = this.RunningInfo.FirstRunningResultPointList[firstPoint];
                                TRunningProcessResultPoint secondResultPoint = this.RunningInfo.SecondRunningResultPointList[secondPoint];
                                int readingIndex = row.Flag & 0xff;
                                // Bit 0x100 is set on the previous point's rows only if some
                                // device result exists. Rows without results stay unflagged.
                                if (firstResultPoint != null || secondResultPoint != null)
                                {
                                    row.Flag |= 0x100;
                                }

                                // Rewritten in default style, with the stored texts or blanks.
                                UpdateRowText(row, null, firstResultPoint, secondResultPoint, readingIndex, false);
                            }
                            else if ((curPoint != null) && ((row.BindingObject as TRunningPoint) == curPoint))
                            {
                                bool IsFirstAble = true;
                                bool IsSecondAble = true;
                                if (curPoint is TCompositionRunningPoint)
                                {
                                    TCompositionRunningPoint cptPoint = curPoint as TCompositionRunningPoint;
                                    IsFirstAble = cptPoint.FirstDevicePoint != null ? true : false;
                                    IsSecondAble = cptPoint.SecondDevicePoint != null ? true : false;
                                }
                                // Selects the row whose reading index equals the point's current
                                // ReadingIndex. For example, with ReadingIndex 2, the row flagged
                                // 2 becomes CurrentRow.
                                if (curPoint.ReadingCount == 1 || (row.Flag & 0xff) == curPoint.ReadingIndex)
                                {
                                    this.CurrentRow = row;

                                    //更新UUTText
                                    this.Table.SetCellText(row[0], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    this.Table.SetCellText(row[1], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    if (IsFirstAble)
                                        this.Table.SetCellText(row[2], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    if (IsSecondAble)
                                        this.Table.SetCellText(row[4], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);


                                    if (curPoint.ReadingCount > 1)
                                    {
                                        curPoint.OnReadingIndexChanged -= this.curPoint_OnReadingIndexChanged;
                                        curPoint.OnReadingIndexChanged += this.curPoint_OnReadingIndexChanged;
                                    }
                                    else
                                    {
                                        if (IsFirstAble)
                                            this.Table.SetCellText(row[3], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        if (IsSecondAble)
                                            this.Table.SetCellText(row[5], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    }

                                }
                            }
                        }

                    }
                    // The table repaints, scrolls to keep CurrentRow visible, and then resumes
                    // layout.
                    this.Table.Invalidate();
                    this.Table.EnableRowVisible(this.CurrentRow);
                    this.Table.ResumeLayout();
                }
            });
        }

        /// <summary>
        /// Advances the highlight within a multi-reading point and writes out the reading that just
        /// finished. The start row comes from the point's BindingObject set in CreatTable, and
        /// reading rows follow it in order.
        /// </summary>
        void curPoint_OnReadingIndexChanged(TRunningPoint processRunningPoint, int readingIndex)
        {
            SelreFen.OS.UIHelper.UIThread(this.Table, () =>
            {
                if (this.Visible)
                {
                    TableRow processStartRow = processRunningPoint.BindingObject as TableRow;
                    // Reading 0 is handled by the point-change handler, so only indexes from 1 to
                    // ReadingCount − 1 are handled here. Out-of-range indexes are ignored.
                    if ((processStartRow != null) && (readingIndex > 0) && (readingIndex < processRunningPoint.ReadingCount))
                    {
                        // Example: if the start row is number 7 and readingIndex is 2, row 9 is
                        // highlighted and row 8 (reading 1) is refreshed. Only columns 0, 1, 2 and
                        // 4 are styled; the error columns are merged cells owned by the start row.
                        TableRow highlightedRow = this.Table[processStartRow.Number + readingIndex];
                        if (highlightedRow != null)
                        {
                            this.CurrentRow = highlightedRow;
                            this.Table.SetCellText(highlightedRow[0], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                            this.Table.SetCellText(highlightedRow[1], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                            this.Table.SetCellText(highlightedRow[2], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                            this.Table.SetCellText(highlightedRow[4], null, this.activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                        }
                        //刷新前一读数状态
                        TableRow lastRow = this.Table[processStartRow.Number + readingIndex - 1];
                        // The previous reading's row is rewritten with that reading's results
                        // (readingIndex − 1) and gets bit 0x100. If neither device has a result
                        // yet, the row is left untouched.
                        if (lastRow != null)
                        {
                            TRunningPoint firstPoint = processRunningPoint;
                            TRunningPoint secondPoint = processRunningPoint;
                            if (processRunningPoint is TCompositionRunningPoint)
                            {
                                TCompositionRunningPoint cptPoint = processRunningPoint as TCompositionRunningPoint;
                                firstPoint = cptPoint.FirstDevicePoint;
                                secondPoint = cptPoint.SecondDevicePoint;
                            }
                            TRunningProcessResultPoint firstResultPoint = this.RunningInfo.FirstRunningResultPointList[firstPoint];
                            TRunningProcessResultPoint secondResultPoint = this.RunningInfo.SecondRunningResultPointList[secondPoint];

                            // Passing the point itself (not null) keeps the merged setpoint cell
                            // in the active style, because CurrentRow is still bound to this
                            // point.
                            if (firstResultPoint != null || secondResultPoint != null)
                            {
                                this.UpdateRowText(lastRow, processRunningPoint, firstResultPoint, secondResultPoint, readingIndex - 1, false);
                                lastRow.Flag |= 0x100;
                            }
                        }
                        //解除当前测试点ReadingIndexChanged事件的关联
                        if ((processRunningPoint.ReadingCount - 1) == readingIndex)
                        {
                            // Once the last reading is reached, the handler detaches itself. A
                            // later point change re-subscribes it when needed.
                            processRunningPoint.OnReadingIndexChanged -= this.curPoint_OnReadingIndexChanged;
                        }
                        this.Table.Invalidate();
                        this.Table.EnableRowVisible(this.CurrentRow);
                    }
                }
            });
        }

        /// <summary>
        /// Fills all six cells of one row from the two devices' results and sets each cell's style.
        /// The active style is used only when CurrentRow is bound to the given point, and the row's
        /// own cells get the full highlight only when the row is CurrentRow. Passing null as
        /// runningPoint always gives the default style.
        /// </summary>
        protected void UpdateRowText(TableRow row, TRunningPoint runningPoint, TRunningProcessResultPoint firstRunningReusltPoint, TRunningProcessResultPoint secondRunningReusltPoint, int readingIndex, bool isInvalidate)
        {
            Color foreColor = TableCell.DefaultForeColor;
            Color backColor = TableCell.DefaultBackColor;
            Font font = this.Table.RowFont;
            Color firstForeColor = TableCell.DefaultForeColor;
            Color firstBackColor = TableCell.DefaultBackColor;
            Font firstFont = this.Table.RowFont;
            Color secondForeColor = TableCell.DefaultForeColor;
            Color secondBackColor = TableCell.DefaultBackColor;
            Font secondFont = this.Table.RowFont;
            // Each device's texts come from its result at the given reading index. With no result,
            // placeholder arrays are used: null entries for the current row, and null in slot 0
            // with empty strings in slots 1–2 for other rows.
            string[] firstValueTexts = null;
            string firstErrorText = string.Empty;
            bool firstIsOver = false;
            string[] secondValueTexts = null;
            string secondErrorText = string.Empty;
            bool secondIsOver = false;
            if (firstRunningReusltPoint != null)
            {
                firstValueTexts = firstRunningReusltPoint.ProcessResultPoint.ToValueTexts(readingIndex);
                firstErrorText = firstRunningReusltPoint.ErrorResult.ResultErrorValueText;
                firstIsOver = firstRunningReusltPoint.ErrorResult.IsOver;
            }
            // The placeholder arrays always have three entries, so indexes 1 and 2 used below are
            // present.
            if (firstValueTexts == null)
            {
                if (this.CurrentRow != null && this.CurrentRow == row)
                {
                    firstValueTexts = new string[] { null, null, null };
                }
                else
                {
                    firstValueTexts = new string[] { null, string.Empty, string.Empty };
                }
            }
            if (secondRunningReusltPoint != null)
            {
                secondValueTexts = secondRunningReusltPoint.ProcessResultPoint.ToValueTexts(readingIndex);
                secondErrorText = secondRunningReusltPoint.ErrorResult.ResultErrorValueText;
                secondIsOver = secondRunningReusltPoint.ErrorResult.IsOver;
            }
            if (secondValueTexts == null)
            {
                if (this.CurrentRow != null && this.CurrentRow == row)
                {
                    secondValueTexts = new string[] { null, null, null };
                }
                else
                {
                    secondValueTexts = new string[] { null, string.Empty, string.Empty };
                }
            }

            // Cell texts are combined as follows: slots 0–2 from the first device, slot 3 unused
            // (error text goes there instead), and slot 4 from the second device's slot 2. The
            // copy takes firstValueTexts.Length entries, so that array must not be longer than
            // five.
            string[] valueTexts = new string[5];
            Array.Copy(firstValueTexts, valueTexts, firstValueTexts.Length);
            valueTexts[3] = null;
            valueTexts[4] = secondValueTexts[2];

            // The standard column falls back to the second device's standard text when the first
            // device supplies none. This way a row whose only result belongs to the second device
            // still shows its standard value.
            if (string.IsNullOrEmpty(valueTexts[1])) valueTexts[1] = secondValueTexts[1];

            // Active colours apply only when the current row's point is the point being written.
            // With runningPoint null this check can only pass if CurrentRow has no bound point.
            if ((this.CurrentRow != null) && ((this.CurrentRow.BindingObject as TRunningPoint) == runningPoint))
            {
                if (this.CurrentRow == row)
                {
                    foreColor = TableCell.ActiveForeColor;
                    backColor = TableCell.ActiveBackColor;
                    font = this.activedFont;
                }
                if (runningPoint != null)
                {
                    // For a single-reading point, the setpoint and error cells follow the row's
                    // own style. For a multi-reading point, the setpoint cell (merged across
                    // readings) always stays active while the error cells keep the default style.
                    if (runningPoint.ReadingCount == 1)
                    {
                        firstForeColor = foreColor;
                        firstBackColor = backColor;
                        firstFont = this.activedFont;
                        secondForeColor = foreColor;
                        secondBackColor = backColor;
                        secondFont = font;
                    }
                    else
                    {
                        firstForeColor = TableCell.ActiveForeColor;
                        firstBackColor = TableCell.ActiveBackColor;
                        firstFont = this.activedFont;
                    }
                }

            }
            // The setpoint uses the "first" style set, columns 1, 2 and 4 use the row style, and
            // both error columns use the "second" style set.
            this.Table.SetCellText(row[0], valueTexts[0], firstFont, firstForeColor, firstBackColor, isInvalidate);
            this.Table.SetCellText(row[1], valueTexts[1], font, foreColor, backColor, isInvalidate);
            this.Table.SetCellText(row[2], valueTexts[2], font, foreColor, backColor, isInvalidate);
            // Both error cells switch to the alarm colour when their device's result is over the
            // limit, whatever the style chosen above.
            this.Table.SetCellText(row[3], firstErrorText, secondFont, firstIsOver ? AlarmColor : secondForeColor, secondBackColor, isInvalidate);
            this.Table.SetCellText(row[4], valueTexts[4], font, foreColor, backColor, isInvalidate);
            this.Table.SetCellText(row[5], secondErrorText, secondFont, secondIsOver ? AlarmColor : secondForeColor, secondBackColor, isInvalidate);
        }
    }
}
