/*
 * Shows a test run as two stacked tables: a fixed header and a body with one block of rows per
 * repeat, where each recordable process running point gets one row per reading. Rows and running
 * points are linked through BindingObject, and each row's Flag carries that row's reading index in
 * its low byte, with the FLAG_ status bits tested separately. Live reference and UUT values from
 * the channel events go into columns 1 and 2 of CurrentRow. Running-point changes, reading-index
 * changes and SynchronizeData move the highlight and fill in finished rows through UpdateRowText.
 * Every handler reaches the cells through UIHelper.UIThread on the table.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.Windows.Forms;
using SelreFen.OS;
using ALVENEX.Resources;

using ALVENEX.Documenting;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Test.Channels;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// 以单表格的描绘(绘制输入输出信号图纸)
    /// </summary>
    internal class ucSingleTableTestingView : ucTableTestingView
    {
        public ucSingleTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }

        /// <summary>
        /// 被测信号通道值改变处理
        /// </summary>
        protected void UUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // The first delegate does the cell update. The second delegate passed to
            // UIHelper.UIThread removes this handler from the UUT channel, so UUT value changes
            // stop reaching this view when that delegate is the one invoked.
            UIHelper.UIThread(Table, delegate
            {
                // Live values only have somewhere to go once a running point has been highlighted
                // and CurrentRow set; before that, changes are dropped.
                if (CurrentRow != null)
                {
                    Color foreColor = TableCell.ActiveForeColor;
                    // Over-range takes precedence over stability, so a reading that is both over
                    // range and stable is shown in AlarmColor.
                    if (testCh.IsOverRange)
                        foreColor = AlarmColor;
                    else if (testCh.Stabled)
                        foreColor = StabledColor;

                    // Column 2 holds the UUT reading, next to the reference value in column 1.
                    Table.SetCellText(CurrentRow.Number, 2, pvText, foreColor);
                }
            },
            delegate
            {
                UUTChannel.OnPVTextChanged -= UUTChannel_OnPVTextChanged;
            });
        }

        /// <summary>
        /// 外部参考信号通道值改变处理
        /// </summary>
        protected void RefChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // This is the same pattern as the UUT handler. The second delegate detaches this
            // handler from the reference channel.
            UIHelper.UIThread(Table, delegate
            {
                if (CurrentRow != null)
                {
                    Color foreColor = TableCell.ActiveForeColor;
                    if (testCh.IsOverRange)
                        foreColor = AlarmColor;
                    else if (testCh.Stabled)
                        foreColor = StabledColor;

                    // Column 1 is the reference (standard) value column, under the header's
                    // standard cell.
                    Table.SetCellText(CurrentRow.Number, 1, pvText, foreColor);
                }
            },
            delegate
            {
                RefChannel.OnPVTextChanged -= RefChannel_OnPVTextChanged;
            });
        }

        #region 表格

        #region 创建表格
        /// <summary>
        /// 创建监视画面表格
        /// </summary>
        /// <param name="location">监视画面位置</param>
        /// <param name="sz">监视画面大小</param>
        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            bool manualInput = UUTChannel is ManualInputTestChannel ? true : false;
            TableHead = new ucTable();
            TableHead.Location = location;
            TableHead.Size = new Size(sz.Width, 90);
            TableHead.Visible = Visible;
            TableHead.Parent = parent;
            TableHead.PaddingTop = 0;
            TableHead.ColumnHeadAlwaysVisible = false;
            // The four widths (140, 140, 140, 115) must match the body table's columns so that
            // header and body cells line up.
            TableHead.AddColumn(string.Empty, 140);
            TableHead.AddColumn(string.Empty, 140);
            TableHead.AddColumn(string.Empty, 140);
            TableHead.AddColumn(string.Empty, 115);
            #region
            TableHead.ColumnHeadHeight = 0;
            string unitText = string.Empty;
            string resultUnitText = string.Empty;
            string errorText = string.Empty;
            // Only the first instrument of the task supplies units. If it is null, all three unit
            // strings stay empty and the headers show just their captions.
            TInstrument ins = RunningInfo.Task.Instruments[0];
            if (ins != null)
            {
                unitText = ins.InputInfo.UnitText;
                resultUnitText = ins.OutputInfo.UnitText;
                errorText = ins.ErrorInfo.ResultErrorUnitText;
            }
            // Header row 0 is 35 high and row 1 is 55 high, making up the 90-pixel header.
            // Setpoint and standard captions sit in row 0, and their row-1 cells are left empty.
            TableHead.AddRow(35, string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitText),
                                                   string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Data_Standard"), unitText),
                                                   string.Empty,
                                                   string.Empty);
            // Output indication and error captions sit in row 1 under columns 2 and 3, leaving row
            // 0 of those columns free for the merged image cell.
            TableHead.AddRow(55, string.Empty,
                                          string.Empty,
                                          string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), resultUnitText),
                                          string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), errorText));
            // The setpoint and standard cells each span both header rows.
            TableHead.MergeCells(0, 0, 1, 0);
            TableHead.MergeCells(0, 1, 1, 1);
            // Row 0 of columns 2 and 3 becomes one merged cell showing the UUT channel's image
            // above the output and error captions.
            MergedTableCell cell = TableHead.MergeCells(0, 2, 0, 3);
            cell.Image = UUTChannel.Image;
            #endregion
            
            Table = new ucTable();
            // The body starts at the header's height (90), directly below it, and uses the same x
            // position.
            Table.Location = new Point(location.X, TableHead.Height);
            Table.Size = sz;
            Table.Visible = Visible;
            Table.Parent = parent;
            Table.PaddingTop = 0;
            Table.ColumnHeadHeight = 0;
            Table.ColumnHeadAlwaysVisible = false;
            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 115);
            #region
            // Each repeat gets a title row followed by the rows of its running points, so the body
            // holds all repeats one after another.
            for (int i = 0; i < RunningInfo.RunningPoints.Repeats; i++)
            {
                // The title row has no BindingObject, so SynchronizeData and the point-change
                // handler never treat it as a data row.
                TableRow row = Table.AddRow(30, string.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), i + 1));
                // The title's single cell is spread over 1 row and all 4 columns, and the next
                // call gives it the dark list background.
                Table.MergeCells(row[0], 1, 4);                
                Table.SetRowText(row.Number, null, null, Color.Empty, ThemesManager.Theme.ListDarkBackClr);

                List<TRunningPoint> pointList = RunningInfo.RunningPoints[i];
                foreach (TRunningPoint runningPoint in pointList)
                {
                    // Only recordable process running points get rows. Other points in the list
                    // produce nothing in the table.
                    if (runningPoint.RecordAble)
                    {
                        if (runningPoint is TProcessRunningPoint)
                        {
                            TProcessRunningPoint prp = runningPoint as TProcessRunningPoint;
                            // The first row of a point shows its set value and carries reading
                            // index 0 in Flag.
                            TableRow newRow = Table.AddRow(40, runningPoint.SetValue.ToString());
                            newRow.Flag = 0;
                            newRow.BindingObject = runningPoint;
                            // The point links back only to this first row.
                            // curPoint_OnReadingIndexChanged relies on it, finding reading N at
                            // this row's Number plus N, because the extra reading rows are added
                            // directly after it.
                            runningPoint.BindingObject = newRow;
                            // For example, ReadingCount 3 gives rows with Flag 0, 1 and 2, all
                            // bound to the point. The set-value cell (column 0) and error cell
                            // (column 3) are merged down over those 3 rows, while each row keeps
                            // its own reading cells in columns 1 and 2.
                            if (prp.ReadingCount > 1)
                            {
                                for (int j = 1; j < prp.ReadingCount; j++)
                                {
                                    TableRow rr = Table.AddRow(40, null);
                                    rr.Flag = j;
                                    rr.BindingObject = runningPoint;
                                }
                                Table.MergeCells(newRow[0], prp.ReadingCount, 1);
                                Table.MergeCells(newRow[3], prp.ReadingCount, 1);
                            }
                        }
                    }
                }

            }
                
            #endregion
        }
        #endregion

        #region 初始化事件
        /// <summary>
        /// 初始化事件
        /// </summary>
        protected override void InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                // The same three handlers are removed below, so calling this with true and then
                // false leaves no subscriptions from this view.
                RunningInfo.RunningPoints.OnRunningPointChanged += RunningPoints_OnRunningPointChanged;
                RefChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
                UUTChannel.OnPVTextChanged += UUTChannel_OnPVTextChanged;
            }
            else
            {
                RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;
                RefChannel.OnPVTextChanged -= RefChannel_OnPVTextChanged;
                UUTChannel.OnPVTextChanged -= UUTChannel_OnPVTextChanged;
            }
        }
        #endregion

        #region 刷新
        protected override void SynchronizeData()
        {
            // This becomes true only when some row's text was rewritten, so the table is repainted
            // only then.
            bool refresh = false;
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            TRunningProcessResultPointList pointList = RunningInfo.FirstRunningResultPointList;
            foreach (TableRow row in this.Table.Rows)
            {
                // Title rows (no binding) and rows already marked FLAG_SYNCHRONIZED are skipped,
                // so each finished row is written once.
                if(row.BindingObject != null && (row.Flag & FLAG_SYNCHRONIZED) != FLAG_SYNCHRONIZED)
                {
                    TRunningPoint rp = row.BindingObject as TRunningPoint;
                    // The result point lookup yields null for a point that has no result yet, and
                    // such rows are left untouched until a later pass.
                    TRunningProcessResultPoint rrp = pointList[rp];
                    int readingIndex = row.Flag & 0x00ff;
                    // A row flagged FLAG_UPDATEREQUIRED is rewritten and has that bit cleared, but
                    // it is not marked synchronized, so it is still checked on later passes until
                    // a result arrives.
                    if((row.Flag & FLAG_UPDATEREQUIRED) == FLAG_UPDATEREQUIRED)
                    {
                        UpdateRowText(row, rp, rrp, readingIndex, false);
                        row.Flag &= ~(FLAG_UPDATEREQUIRED);
                        refresh = true;
                    }
                    else
                    {
                        if(rrp != null)
                        {
                            UpdateRowText(row, rp, rrp, readingIndex, false);
                            // Once its result is present, the row is final and later passes ignore
                            // it.
                            row.Flag |= FLAG_SYNCHRONIZED;//标记刷新已经完成
                            refresh = true;
                        }

                    }
                }
            }

            // Replays a Detatch with no previous point, so only the branch for the current point
            // runs and its row is highlighted again after the texts above may have reset the
            // colours.
            RunningPoints_OnRunningPointChanged(RunningInfo.RunningPoints, RunningInfo.RunningPoints.Current, null, RunningPointChangedType.Detatch);

            if (refresh)
            {
                Table.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// 当程控点发生变化的处理
        /// </summary>
        protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            UIHelper.UIThread(Table, delegate
            {
                // It acts when the view is visible and the new point is a process point, or at the
                // end of a run when there is no current point but the previous one was a process
                // point.
                if ((Visible && curPoint is TProcessRunningPoint) || (curPoint == null && prePoint is TProcessRunningPoint))
                {
                    // All row restyling happens between SuspendLayout and ResumeLayout, followed
                    // by one Invalidate.
                    Table.SuspendLayout();

                    //当前程控点改变
                    if (changedType == RunningPointChangedType.Attatch)
                    {

                        #region
                        foreach (TableRow row in Table.Rows)
                        {
                            // The previous point's rows lose the reading-index handler and are
                            // redrawn from its result. Because runningPoint is passed as null,
                            // UpdateRowText gives them the default, non-active colours.
                            if (prePoint != null && row.BindingObject == prePoint)
                            {
                                prePoint.OnReadingIndexChanged -= curPoint_OnReadingIndexChanged;
                                TRunningProcessResultPoint rp = RunningInfo.FirstRunningResultPointList[prePoint];
                                UpdateRowText(row, null, rp, row.Flag & 0x00ff, false);
                            }
                            else if (curPoint != null && row.BindingObject == curPoint)
                            {
                                // A single-reading point is highlighted across its whole row.
                                if (curPoint.ReadingCount == 1)
                                {
                                    CurrentRow = row;
                                    Table.SetRowText(row, null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                }
                                else
                                {
                                    // For a multi-reading point, only the first row (reading index
                                    // 0) gets columns 0 to 2 highlighted. Later readings are
                                    // highlighted by curPoint_OnReadingIndexChanged.
                                    if ((row.Flag & 0x00ff) == 0)
                                    {
                                        CurrentRow = row;
                                        Table.SetCellText(row[0], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        Table.SetCellText(row[1], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        Table.SetCellText(row[2], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        // Removing before adding keeps the handler attached
                                        // exactly once, even if this point is attached again.
                                        curPoint.OnReadingIndexChanged -= curPoint_OnReadingIndexChanged;
                                        curPoint.OnReadingIndexChanged += curPoint_OnReadingIndexChanged;
                                    }
                                                                        
                                }
                            }
                        }
                        #endregion
                    }
                    //结果改变，当前程控点已经执行，改变其颜色
                    else if (changedType == RunningPointChangedType.Detatch)
                    {
                        #region
                        foreach (TableRow row in Table.Rows)
                        {
                            if (prePoint != null && row.BindingObject == prePoint)
                            {
                                // In a Detatch, the previous point's rows are filled from its
                                // result only when the result exists, and are then marked
                                // synchronized so SynchronizeData skips them.
                                TRunningProcessResultPoint rrp = RunningInfo.FirstRunningResultPointList[prePoint];
                                if (rrp != null)
                                {
                                    UpdateRowText(row, null, rrp, row.Flag & 0x00ff, false);
                                    row.Flag |= FLAG_SYNCHRONIZED;
                                }
                            }
                            else if (row.BindingObject == curPoint && curPoint != null)
                            {
                                // The row to highlight is the only row of a single-reading point,
                                // or the row whose reading index equals the point's current
                                // ReadingIndex.
                                if (curPoint.ReadingCount == 1 || (row.Flag & 0x00ff) == curPoint.ReadingIndex)
                                {
                                    CurrentRow = row;
                                    Table.SetCellText(row[0], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    Table.SetCellText(row[1], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    Table.SetCellText(row[2], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                    // Multi-reading points keep the handler so that later readings
                                    // move the highlight. Single-reading points instead also get
                                    // their error column highlighted.
                                    if (curPoint.ReadingCount > 1)
                                    {
                                        curPoint.OnReadingIndexChanged -= curPoint_OnReadingIndexChanged;
                                        curPoint.OnReadingIndexChanged += curPoint_OnReadingIndexChanged;
                                    }
                                    else
                                    {
                                        Table.SetCellText(row[3], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                        // This body has only four columns, so column 4 is styled
                                        // only when the table has more than four column heads.
                                        if(Table.ColumnHead.Count > 4)
                                            Table.SetCellText(row[4], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                                
                                    }
                                }
                            }
                        }
                        #endregion
                    }

                    Table.Invalidate();

                    // Scrolls so that the highlighted row is visible.
                    Table.EnableRowVisible(CurrentRow);
                    Table.ResumeLayout();

                }
            });
        }
        
        /// <summary>
        /// 当前点读点变化
        /// </summary>
        private void curPoint_OnReadingIndexChanged(TRunningPoint processRunningPoint, int readingIndex)
        {
            UIHelper.UIThread(Table, delegate
            {
                // Reading changes are ignored while the table is hidden.
                if (Table.Visible)
                {
                    TableRow parentRow = processRunningPoint.BindingObject as TableRow;
                    // Index 0 is handled by the running-point change itself. Indexes outside 1 to
                    // ReadingCount-1 have no row of their own and are ignored.
                    if (parentRow != null && readingIndex > 0 && readingIndex < processRunningPoint.ReadingCount)
                    {
                        // For example, with the point's first row at Number 10 and readingIndex 2,
                        // row 12 becomes current and row 11 receives the values of reading 1.
                        TableRow newRow = Table[parentRow.Number + readingIndex];
                        if (newRow != null)
                        {
                            CurrentRow = newRow;
                            Table.SetCellText(newRow[0], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                            Table.SetCellText(newRow[1], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                            Table.SetCellText(newRow[2], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                        }

                        TableRow lastRow = Table[parentRow.Number + readingIndex - 1];
                        if (lastRow != null)
                        {
                            TRunningProcessResultPoint rrp = RunningInfo.FirstRunningResultPointList[processRunningPoint];
                            if (rrp != null)
                            {
                                // The row just left is redrawn with its reading's values. Since
                                // CurrentRow is now another row, its reading cells return to the
                                // default colours.
                                UpdateRowText(lastRow, processRunningPoint, rrp, readingIndex - 1, false);
                                lastRow.Flag |= FLAG_SYNCHRONIZED;
                            }
                        }

                        // At the last reading, no further index changes concern this point, so the
                        // handler removes itself.
                        if (processRunningPoint.ReadingCount - 1 == readingIndex)
                        {
                            processRunningPoint.OnReadingIndexChanged -= curPoint_OnReadingIndexChanged;
                        }
                        
                        Table.Invalidate();
                        Table.EnableRowVisible(CurrentRow);
                    }
                }
            });
        }

        /// <summary>
        /// 更新行文本
        /// </summary>
        protected virtual void UpdateRowText(TableRow row, TRunningPoint runningPoint, TRunningProcessResultPoint runningReusltPoint, int readingIndex, bool isInvalidate)
        {
            //程控未完成状态
            Color foreColor1 = TableCell.DefaultForeColor;
            // The pair foreColor1/backColor1 with font1 styles column 0 (set value). The
            // unsuffixed pair with font0 styles columns 1 and 2 (readings). The pair
            // foreColor2/backColor2 with font2 styles column 3 (error). All start as default
            // styling.
            Color backColor1 = TableCell.DefaultBackColor;
            Font font1 = this.Table.RowFont;
            Color foreColor = TableCell.DefaultForeColor;
            Color backColor = TableCell.DefaultBackColor;
            Font font0 = this.Table.RowFont;
            Color foreColor2 = TableCell.DefaultForeColor;
            Color backColor2 = TableCell.DefaultBackColor;
            Font font2 = this.Table.RowFont;
            string[] values = null;
            string resultErrorText = string .Empty;
            bool error = false;

            if(runningReusltPoint != null)
            {
                // Reading values are taken for this row's own reading index, so each row of a
                // multi-reading point shows its own reading.
                values = runningReusltPoint.ProcessResultPoint.ToValueTexts(readingIndex);
                ErrorResult er = runningReusltPoint.ErrorResult;
                resultErrorText = er.ResultErrorValueText;
                error = er.IsOver;
            }
            // Without a result, the reading cells are blanked while column 0 is passed a null
            // text.
            if (values == null)
                values = new string[] { null, string.Empty, string.Empty };

            //是否为当前程控点
            if (CurrentRow != null && CurrentRow.BindingObject == runningPoint)
            {
                //是否为当前行
                if (CurrentRow == row)
                {
                    // Reading cells are highlighted only on the row that is CurrentRow. Other rows
                    // of the same point keep the default look.
                    foreColor = TableCell.ActiveForeColor;
                    backColor = TableCell.ActiveBackColor;
                    font0 = activedFont;
                }

                //当前程控点
                if (runningPoint != null)
                {
                    //不读点
                    if (runningPoint.ReadingCount == 1)
                    {
                        // With one reading, the error cell follows the reading cells' style.
                        foreColor2 = foreColor;
                        backColor2 = backColor;
                        font2 = font0;
                    }
                    //读点
                    else
                    {
                        // With several readings, the merged set-value cell stays highlighted on
                        // every row of the current point.
                        foreColor1 = TableCell.ActiveForeColor;
                        backColor1 = TableCell.ActiveBackColor;
                        font1 = activedFont;
                    }
                }
            }

            Table.SetCellText(row[0], values[0], font1, foreColor1, backColor1, isInvalidate);
            Table.SetCellText(row[1], values[1], font0, foreColor, backColor, isInvalidate);
            Table.SetCellText(row[2], values[2], font0, foreColor, backColor, isInvalidate);
            // An error beyond its limit (IsOver) is drawn in AlarmColor whatever the other
            // styling.
            Table.SetCellText(row[3], resultErrorText, font2, error ? AlarmColor : foreColor2, backColor2, isInvalidate);
        }
        #endregion
    }
}
