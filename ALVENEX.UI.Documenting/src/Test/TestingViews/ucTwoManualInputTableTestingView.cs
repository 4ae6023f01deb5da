/*
 * A testing view for two units under test whose readings are typed in by hand. It builds a header
 * table and a six-column body table with one block of rows per repeat and one row per reading of
 * each recordable process point. Clicking a unit's reading cell, or a stable reference reading,
 * opens a modeless numeric box. Its enter callback writes the value into that unit's result point
 * list, refreshes the row, and then either chains to the second unit's cell or advances the test
 * method. The clicked row is carried from the click handler to the callback in _ClickedRow, and
 * channel events repaint the live values of the current row.
 */
namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.OS;
    using ALVENEX.Documenting.Instruments;
    using ALVENEX.Documenting.Runtime;
    using ALVENEX.UI.Documenting.Test.Channels;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;
    using ALVENEX.Resources;

    /// <summary>
    /// Reuses the two-table layout of its base class and adds manual entry: the reading cells of
    /// the current row become clickable, and typed values replace instrument readings.
    /// </summary>
    internal class ucTwoManualInputTableTestingView : ucTwoTableTestingView
    {
        // properties -----
        
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // The setter acts only when visibility actually changes. On becoming visible it
                // replays each unit channel's current PV text through the PV handlers, because
                // those handlers skip all updates while the view is hidden.
                if (base.Visible != value)
                {
                    base.Visible = value;
                    if (base.Visible)
                    {
                        UUTChannel_OnPVTextChanged(this.UUTChannel, this.UUTChannel.PVText);
                        SecondUUTChannel_OnPVTextChanged(this.SecondUUTChannel, this.SecondUUTChannel.PVText);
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

            // When the current row changes to a non-null row, click handlers are attached to
            // column 2 (first unit reading) and column 4 (second unit reading). Nothing is
            // attached when the new value is null or equals the old one.
            set
            {
                if(base.CurrentRow != value)
                {
                    base.CurrentRow = value;
                    if (this.CurrentRow != null)
                    {
                        // If the row is not bound to a running point, the cast gives null, the
                        // composition test fails, and both columns are still made clickable.
                        TRunningPoint bindingObject = this.CurrentRow.BindingObject as TRunningPoint;

                        bool firstNotNull = true;
                        bool secondNotNull = true;

                        // A composition point makes a side clickable only when its device point
                        // exists. For example, a point with no SecondDevicePoint leaves column 4
                        // without a handler, and OnFirstChannelTableCellClick then chooses the
                        // move-next path.
                        if (bindingObject is TCompositionRunningPoint)
                        {
                            TCompositionRunningPoint runningPoint = bindingObject as TCompositionRunningPoint;
                            firstNotNull = runningPoint.FirstDevicePoint != null;
                            secondNotNull = runningPoint.SecondDevicePoint != null;
                        }

                        if (firstNotNull)
                        {
                            // Removing the handler before adding it keeps exactly one
                            // subscription, even if the same row becomes current more than once.
                            this.CurrentRow[2].OnTableCellClick -= this.OnFirstChannelTableCellClick;
                            this.CurrentRow[2].OnTableCellClick += this.OnFirstChannelTableCellClick;
                        }

                        if (secondNotNull)
                        {
                            this.CurrentRow[4].OnTableCellClick -= this.OnSecondChannelTableCellClick;
                            this.CurrentRow[4].OnTableCellClick += this.OnSecondChannelTableCellClick;
                        }
                    }
                }
            }
        }
        
        // fields -----

        private TableRow _ClickedRow = null;

        // constructors -----

        public ucTwoManualInputTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel, secondUUTChannel)
        {
            // 手动需要特殊处理结果集
            if (uutChannel is ManualInputTestChannel)
            {
                // Each manual channel is given the result point list of its own side: the first
                // unit gets the first list and the second unit gets the second. A channel of any
                // other type is left unchanged.
                ManualInputTestChannel currentChannel = uutChannel as ManualInputTestChannel;
                currentChannel.RunningProcessResultPointList = this.RunningInfo.FirstRunningResultPointList;
            }

            if (secondUUTChannel is ManualInputTestChannel)
            {
                ManualInputTestChannel currentChannel = secondUUTChannel as ManualInputTestChannel;
                currentChannel.RunningProcessResultPointList = this.RunningInfo.SecondRunningResultPointList;
            }
        }
        
        // methods -----

        /// <summary>
        /// 创建表格
        /// </summary>
        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            // 表头
            this.TableHead = new ucTable();
            this.TableHead.Location = location;
            // The height of 90 equals the two header rows added below, 35 plus 55.
            this.TableHead.Size = new Size(sz.Width, 90);
            this.TableHead.Visible = this.Visible;
            this.TableHead.Parent = parent;
            this.TableHead.PaddingTop = 0;
            this.TableHead.ColumnHeadAlwaysVisible = false;

            // The column order, kept identical in both tables, is: setpoint, reference reading,
            // first unit reading and error, then second unit reading and error. The widths add up
            // to 536.
            this.TableHead.AddColumn(string.Empty, 90); // ATC_Task_Setpoint	量程点
            this.TableHead.AddColumn(string.Empty, 90); // ATC_Task_Data_Standard	数据源
            this.TableHead.AddColumn(string.Empty, 90); // ATC_Task_Output_Indication
            this.TableHead.AddColumn(string.Empty, 88); // ATC_Task_Error	误差
            this.TableHead.AddColumn(string.Empty, 90); // ATC_Task_Output_Indication
            this.TableHead.AddColumn(string.Empty, 88); // ATC_Task_Error	误差

            // The header table supplies all the titles itself, so its built-in column heads are
            // hidden.
            this.TableHead.ColumnHeadHeight = 0;

            string firstOutputUnit = string.Empty;
            string firstInputUnit = string.Empty;
            string firstErrorUnit = string.Empty;

            string secondOutputUnit = string.Empty;
            string secondErrorUnit = string.Empty;

            // Instruments[0] describes the first unit and Instruments[1] the second. If an
            // instrument is null, its unit texts stay empty and the titles show only the label.
            TInstrument firstInstrument = this.RunningInfo.Task.Instruments[0];
            if (firstInstrument != null)
            {
                firstOutputUnit = firstInstrument.InputInfo.UnitText;
                firstInputUnit = firstInstrument.OutputInfo.UnitText;
                firstErrorUnit = firstInstrument.ErrorInfo.ResultErrorUnitText;
            }

            TInstrument secondInstrument = this.RunningInfo.Task.Instruments[1];
            if (secondInstrument != null)
            {
                secondOutputUnit = secondInstrument.OutputInfo.UnitText;
                secondErrorUnit = secondInstrument.ErrorInfo.ResultErrorUnitText;
            }

            // The 35-pixel top row holds the setpoint and reference titles, both labelled with the
            // first instrument's InputInfo unit. The 55-pixel second row holds the four reading
            // and error titles for the two units.
            this.TableHead.AddRow(35, new string[] {
					string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), firstOutputUnit),
					string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Data_Standard"), firstOutputUnit),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty
			});
            this.TableHead.AddRow(55, new string[] {
                    string.Empty,
					string.Empty,
					string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), firstInputUnit),
					string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), firstErrorUnit),
					string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), secondOutputUnit),
					string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), secondErrorUnit)
			});
            // Setpoint and reference titles span both header rows. Columns 2–3 and 4–5 of the top
            // row are each merged into one cell, which shows that unit channel's image.
            this.TableHead.MergeCells(0, 0, 1, 0);
            this.TableHead.MergeCells(0, 1, 1, 1);
            MergedTableCell firstChannelHeadCell = this.TableHead.MergeCells(0, 2, 0, 3);
            MergedTableCell secondChannelHeadCell = this.TableHead.MergeCells(0, 4, 0, 5);
            firstChannelHeadCell.Image = this.UUTChannel.Image;
            secondChannelHeadCell.Image = this.SecondUUTChannel.Image;

            // 表
            this.Table = new ucTable();
            // The body keeps the same X position and takes its Y from the header's height, so it
            // is placed by the header's size rather than by location.Y.
            this.Table.Location = new Point(location.X, this.TableHead.Height);
            this.Table.Size = sz;
            this.Table.Visible = this.Visible;
            this.Table.Parent = parent;
            this.Table.PaddingTop = 0;
            this.Table.ColumnHeadHeight = 0;
            this.Table.ColumnHeadAlwaysVisible = false;

            this.Table.AddColumn(string.Empty, 90); // ATC_Task_Setpoint	量程点
            this.Table.AddColumn(string.Empty, 90); // ATC_Task_Data_Standard	数据源
            this.Table.AddColumn(string.Empty, 90); // ATC_Task_Output_Indication
            this.Table.AddColumn(string.Empty, 88); // ATC_Task_Error	误差
            this.Table.AddColumn(string.Empty, 90); // ATC_Task_Output_Indication
            this.Table.AddColumn(string.Empty, 88); // ATC_Task_Error	误差

            // Each repeat starts with a 30-pixel title row numbered from 1 (the loop index plus
            // one). The row is merged across all six columns and given the theme's dark list
            // background.
            for (int i = 0; i < this.RunningInfo.RunningPoints.Repeats; i++)
            {
                TableRow repeatsRow = this.Table.AddRow(30, new string[] {
					string.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), i + 1)
				});
                this.Table.MergeCells(repeatsRow[0], 1, 6);
                this.Table.SetRowText(repeatsRow.Number, null, null, Color.Empty, ThemesManager.Theme.ListDarkBackClr);

                List<TRunningPoint> repeatsRunningPoints = this.RunningInfo.RunningPoints[i];
                foreach (TRunningPoint takePoint in repeatsRunningPoints)
                {
                    // Only recordable TProcessRunningPoint instances get rows; any other point
                    // type is skipped.
                    if (takePoint.RecordAble)
                    {
                        // 只允许手动数据点进入
                        if (takePoint is TProcessRunningPoint)
                        {
                            TProcessRunningPoint processPoint = takePoint as TProcessRunningPoint;
                            // The first row of a point shows its set value and has Flag 0. Row and
                            // point are bound to each other, so RefChannel_OnStableChanged can
                            // find the row from the current point.
                            TableRow row = this.Table.AddRow(40, new string[] { takePoint.SetValue.ToString() });
                            row.Flag = 0;
                            row.BindingObject = takePoint;
                            takePoint.BindingObject = row;

                            // Each extra reading gets its own row, whose Flag is the reading
                            // index; these rows are bound to the point but the point is not bound
                            // back to them. For example, ReadingCount 3 gives rows with flags 0, 1
                            // and 2. Columns 0, 3 and 5 are then merged over the three rows, while
                            // columns 1, 2 and 4 keep one value per reading.
                            if (processPoint.ReadingCount > 1)
                            {
                                for (int j = 1; j < processPoint.ReadingCount; j++)
                                {
                                    TableRow readRow = this.Table.AddRow(40, null);
                                    readRow.Flag = j;
                                    readRow.BindingObject = takePoint;
                                }

                                this.Table.MergeCells(row[0], processPoint.ReadingCount, 1);
                                this.Table.MergeCells(row[3], processPoint.ReadingCount, 1);
                                this.Table.MergeCells(row[5], processPoint.ReadingCount, 1);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Handles a click on the first unit's reading cell. It acts only when the first unit is a
        /// manual input channel, and it stores the clicked row for the enter callbacks.
        /// </summary>
        private void OnFirstChannelTableCellClick(object sender, EventArgs e)
        {
            ManualInputTestChannel currentTestChannel = this.UUTChannel as ManualInputTestChannel;
            if (currentTestChannel != null)
            {
                TableCell clickedCell = sender as TableCell;
                _ClickedRow = clickedCell != null ? clickedCell.Row : null;

                // 获取当前选中的运行点
                TRunningPoint selectedRunningPoint = _ClickedRow != null ? (_ClickedRow.BindingObject as TRunningPoint) : null;
                TRunningPoint firstDevicePoint = selectedRunningPoint;
                // For a composition point, the first device point is the key into the first result
                // list, so the box edits the first unit's part of the point.
                if (selectedRunningPoint is TCompositionRunningPoint)
                {
                    // 这里避免的是当前控件永远是显示复合点的前半段!
                    firstDevicePoint = (selectedRunningPoint as TCompositionRunningPoint).FirstDevicePoint;
                }

                // 根据显示层级, 获取当前数据点的实际上相关联的项目集合中的相关设备, 这里可能不是仪表表位!
                TRunningProcessResultPoint resultPoint = this.RunningInfo.FirstRunningResultPointList[firstDevicePoint];

                // The low eight bits of the row's Flag give the reading index; for example, Flag 2
                // reads result index 2. The channel's PV is passed along with the result point and
                // index to produce the value the box starts with.
                double originalValue = TRunningProcessResultPoint.GetRunningResultValue(resultPoint, _ClickedRow.Flag & byte.MaxValue, currentTestChannel.PV);

                // 获取当前行对应的标识
                string title = this.GetModelessNumericBoxTitle(selectedRunningPoint);

                // The callback depends on the row. If the second unit's cell on this row is
                // clickable and the call came with null EventArgs (from the stable event or code),
                // entry chains into the second unit. If the call came from a real click, it only
                // edits. If the second cell is not clickable, entry advances to the next test
                // point.
                if (_ClickedRow != null && _ClickedRow[4].IsOnTableCellClickNotNull)
                {
                    if(e == null)
                        ModelessNumericBox.Show(276, 1, title, currentTestChannel.Image, originalValue, OnFirstModelessNumericBoxPadEnterEventHandlerWithSecondEdit);
                    else
                        ModelessNumericBox.Show(276, 1, title, currentTestChannel.Image, originalValue, OnFirstModelessNumericBoxPadEnterEventHandler);
                }
                else
                {
                    ModelessNumericBox.Show(276, 1, title, currentTestChannel.Image, originalValue, OnFirstModelessNumericBoxPadEnterEventHandlerWithMoveNext);
                }
            }
        }

        /// <summary>
        /// Writes a typed first-unit value. PV changes only when the clicked row is the current
        /// row. The result point is found in the first list through the first device point and
        /// written at the row's reading index. The value is rounded to the channel's indicating
        /// decimals and judged against the first instrument's error info. The row is then redrawn
        /// using only the first result point.
        /// </summary>
        private void EditFirstChannelValue(double value)
        {
            ManualInputTestChannel currentTestChannel = this.UUTChannel as ManualInputTestChannel;
            if (currentTestChannel != null && _ClickedRow != null)
            {
                if (this.CurrentRow == _ClickedRow)
                    currentTestChannel.PV = value;

                TRunningPoint bindingRunningPoint = _ClickedRow.BindingObject as TRunningPoint;
                TRunningPoint firstDevicePoint = bindingRunningPoint;
                TRunningPoint secondDevicePoint = bindingRunningPoint;

                if (bindingRunningPoint is TCompositionRunningPoint)
                {
                    firstDevicePoint = (bindingRunningPoint as TCompositionRunningPoint).FirstDevicePoint;
                    secondDevicePoint = (bindingRunningPoint as TCompositionRunningPoint).SecondDevicePoint;
                }

                // 这里可能不是和仪表表位关联
                TRunningProcessResultPoint resultPoint = this.RunningInfo.FirstRunningResultPointList[firstDevicePoint];
                if (resultPoint != null)
                {
                    int resultIndex = _ClickedRow.Flag & byte.MaxValue;
                    this.SetRunningResultValue(resultPoint, resultIndex, new TValue(value, currentTestChannel.IndicatingValue.Decimals), this.RunningInfo.Task.Instruments[0].ErrorInfo);
                    this.UpdateRowText(_ClickedRow, bindingRunningPoint, resultPoint, null, resultIndex, true);
                }
            }
        }

        private void OnFirstModelessNumericBoxPadEnterEventHandlerWithSecondEdit(double value)
        {
            EditFirstChannelValue(value);
            // After the first value is stored, the second unit's box opens on the same row's
            // column 4 with null EventArgs. OnSecondChannelTableCellClick then picks its callback
            // by comparing the row with CurrentRow.
            this.OnSecondChannelTableCellClick(_ClickedRow[4], null);
        }

        private void OnFirstModelessNumericBoxPadEnterEventHandlerWithMoveNext(double value)
        {
            EditFirstChannelValue(value);

            // The test point advances only during manual running and only when the edited row is
            // the current one. MoveToNextTestPoint runs only if ReadingCurrentTestPoint returns
            // true. _ClickedRow is not cleared on this path.
            if (this.TestMethod != null && !this.TestMethod.IsAutoRunning && this.CurrentRow == _ClickedRow)
            {
                if (this.TestMethod.ReadingCurrentTestPoint())
                    this.TestMethod.MoveToNextTestPoint();
            }
        }

        private void OnFirstModelessNumericBoxPadEnterEventHandler(double value)
        {
            EditFirstChannelValue(value);
            // Clearing the clicked row leaves EditFirstChannelValue nothing to act on until the
            // next click sets it again.
            _ClickedRow = null;
        }

        /// <summary>
        /// Mirrors the first-unit click for the second unit, using SecondDevicePoint, the second
        /// result list and the second channel's PV.
        /// </summary>
        private void OnSecondChannelTableCellClick(object sender, EventArgs e)
        {
            ManualInputTestChannel currentTestChannel = this.SecondUUTChannel as ManualInputTestChannel;
            if (currentTestChannel != null)
            {
                TableCell clickedCell = sender as TableCell;
                _ClickedRow = clickedCell != null ? clickedCell.Row : null;

                // 获取当前选中的运行点
                TRunningPoint selectedRunningPoint = _ClickedRow != null ? (_ClickedRow.BindingObject as TRunningPoint) : null;
                TRunningPoint secondDevicePoint = selectedRunningPoint;
                if (selectedRunningPoint is TCompositionRunningPoint)
                {
                    secondDevicePoint = (selectedRunningPoint as TCompositionRunningPoint).SecondDevicePoint;
                }

                // 根据显示层级, 获取当前数据点的实际上相关联的项目集合中的相关设备, 这里可能不是仪表!
                TRunningProcessResultPoint resultPoint = this.RunningInfo.SecondRunningResultPointList[secondDevicePoint];

                double originalValue = TRunningProcessResultPoint.GetRunningResultValue(resultPoint, _ClickedRow.Flag & byte.MaxValue, currentTestChannel.PV);

                // 获取当前行对应的标识
                string title = this.GetModelessNumericBoxTitle(selectedRunningPoint);

                // On the current row, entry advances the test method; on any other row, entry only
                // stores the value.
                if (_ClickedRow == this.CurrentRow)
                    ModelessNumericBox.Show(276, 1, title, currentTestChannel.Image, originalValue, OnSecondModelessNumericBoxPadEnterEventHandlerWithMoveNext);
                else
                    ModelessNumericBox.Show(276, 1, title, currentTestChannel.Image, originalValue, OnSecondModelessNumericBoxPadEnterEventHandler);
            }
        }

        /// <summary>
        /// This callback sets only the second channel's PV, and only when the clicked row is
        /// current; it writes no result point itself. It then asks the test method to read the
        /// current point and, if that succeeds, to move on. Unlike the first-unit version, it does
        /// not check that the clicked row is current before advancing.
        /// </summary>
        public void OnSecondModelessNumericBoxPadEnterEventHandlerWithMoveNext(double value)
        {
            ManualInputTestChannel currentTestChannel = this.SecondUUTChannel as ManualInputTestChannel;

            if (currentTestChannel != null)
            {
                if(this.CurrentRow == _ClickedRow)
                    currentTestChannel.PV = value;
            }

            if (this.TestMethod != null && !this.TestMethod.IsAutoRunning)
            {
                if (this.TestMethod.ReadingCurrentTestPoint())
                    this.TestMethod.MoveToNextTestPoint();
            }
        }

        /// <summary>
        /// Mirrors EditFirstChannelValue for the second unit, using the second result list,
        /// Instruments[1] error info and the second channel's decimals. The result point is passed
        /// in UpdateRowText's second-unit slot.
        /// </summary>
        public void OnSecondModelessNumericBoxPadEnterEventHandler(double value)
        {
            ManualInputTestChannel currentTestChannel = this.SecondUUTChannel as ManualInputTestChannel;
            if (currentTestChannel != null && _ClickedRow != null)
            {
                if (this.CurrentRow == _ClickedRow)
                    currentTestChannel.PV = value;

                TRunningPoint bindingRunningPoint = _ClickedRow.BindingObject as TRunningPoint;
                TRunningPoint firstDevicePoint = bindingRunningPoint;
                TRunningPoint secondDevicePoint = bindingRunningPoint;

                if (bindingRunningPoint is TCompositionRunningPoint)
                {
                    firstDevicePoint = (bindingRunningPoint as TCompositionRunningPoint).FirstDevicePoint;
                    secondDevicePoint = (bindingRunningPoint as TCompositionRunningPoint).SecondDevicePoint;
                }

                // 这里可能不是和仪表表位关联
                TRunningProcessResultPoint resultPoint = this.RunningInfo.SecondRunningResultPointList[secondDevicePoint];
                if (resultPoint != null)
                {
                    int resultIndex = _ClickedRow.Flag & byte.MaxValue;
                    this.SetRunningResultValue(resultPoint, resultIndex, new TValue(value, currentTestChannel.IndicatingValue.Decimals), this.RunningInfo.Task.Instruments[1].ErrorInfo);
                    this.UpdateRowText(_ClickedRow, bindingRunningPoint, null, resultPoint, resultIndex, true);
                }
            }

            // _ClickedRow is cleared even when nothing was written because the channel was not
            // manual or no result point was found.
            _ClickedRow = null;
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        protected override void InitializeEvents(bool isRegister)
        {
            // Registration and removal are symmetric. Removing works with a newly created delegate
            // because delegates compare equal when they share the same target and method.
            if (isRegister)
            {
                this.RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(this.RunningPoints_OnRunningPointChanged);
                this.RefChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(this.RefChannel_OnPVTextChanged);
                this.RefChannel.OnStableChanged += new TestChannel.OnStableChangeHandler(this.RefChannel_OnStableChanged);
                this.UUTChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(this.UUTChannel_OnPVTextChanged);
                this.SecondUUTChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(this.SecondUUTChannel_OnPVTextChanged);
            }
            else
            {
                this.RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(this.RunningPoints_OnRunningPointChanged);
                this.RefChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(this.RefChannel_OnPVTextChanged);
                this.RefChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(this.RefChannel_OnStableChanged);
                this.UUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(this.UUTChannel_OnPVTextChanged);
                this.SecondUUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(this.SecondUUTChannel_OnPVTextChanged);
            }
        }

        /// <summary>
        /// Marshals onto the table's UI thread. It writes the first unit's PV text into column 2 of
        /// the row for the current running point, and does nothing while the view is hidden or no
        /// row matches.
        /// </summary>
        private void UUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            UIHelper.UIThreadSafe(this.Table, () =>
            {
                if (this.Visible)
                {
                    TableRow row = this.GetCorrespondingRow(this.Table, this.RunningInfo.RunningPoints.Current);
                    if (row != null)
                    {
                        Color foreColor = TableCell.ActiveForeColor;
                        this.Table.SetCellText(row.Number, 2, pvText, foreColor);
                    }
                }
            });
        }

        /// <summary>
        /// Same as the first-unit handler, but writes into column 4 for the second unit.
        /// </summary>
        private void SecondUUTChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            UIHelper.UIThreadSafe(this.Table, () =>
            {
                if (this.Visible)
                {
                    TableRow row = this.GetCorrespondingRow(this.Table, this.RunningInfo.RunningPoints.Current);
                    if (row != null)
                    {
                        Color foreColor = TableCell.ActiveForeColor;
                        this.Table.SetCellText(row.Number, 4, pvText, foreColor);
                    }
                }
            });
        }

        /// <summary>
        /// Writes the reference reading into column 1 of the current row. Over-range takes priority
        /// and shows the alarm color; otherwise a stable reading shows the stable color, and
        /// anything else keeps the active color. Unlike the unit handlers, it does not check
        /// Visible.
        /// </summary>
        private void RefChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            UIHelper.UIThreadSafe(this.Table, () =>
            {
                if (this.CurrentRow != null)
                {
                    Color foreColor = TableCell.ActiveForeColor;
                    if (testCh.IsOverRange)
                        foreColor = this.AlarmColor;
                    else if (testCh.Stabled)
                        foreColor = this.StabledColor;
                    this.Table.SetCellText(this.CurrentRow.Number, 1, pvText, foreColor);
                }
            });
        }

        /// <summary>
        /// Only a change to stable opens manual entry automatically, and only while the view is
        /// visible. It finds the row for the current point and opens the first unit's box if that
        /// cell is clickable, otherwise the second unit's.
        /// </summary>
        private void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            if (stabled)
            {
                UIHelper.UIThreadSafe(this.Table, () =>
                {
                    if (this.Visible)
                    {
                        TableRow clickableCell = null;
                        TRunningPoint current = this.RunningInfo.RunningPoints.Current;
                        if (current != null)
                        {
                            clickableCell = current.BindingObject as TableRow;
                            // For a multi-reading point past its first reading, the target row is
                            // offset from the point's first row. For example, a first row numbered
                            // 7 with ReadingIndex 2 selects row 9, the row with Flag 2.
                            if ((clickableCell != null) && (current.ReadingCount > 1) && (current.ReadingIndex > 0))
                            {
                                clickableCell = this.Table[clickableCell.Number + current.ReadingIndex];
                            }
                        }

                        if (clickableCell != null)
                        {
                            // The null EventArgs marks the call as automatic. On a row where both
                            // cells are clickable, this makes the first-unit entry chain straight
                            // into the second unit's entry.
                            if (clickableCell[2].IsOnTableCellClickNotNull)
                                this.OnFirstChannelTableCellClick(clickableCell[2], null);
                            else if (clickableCell[4].IsOnTableCellClickNotNull)
                                this.OnSecondChannelTableCellClick(clickableCell[4], null);
                        }
                    }
                });
            }
        }
    }
}
