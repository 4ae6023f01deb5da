/*
 * Shows one double-contact switch test channel: a header with the channel image, unit and live
 * value, above a scrolling panel with three overlapping children (trend chart, result table,
 * connection diagram) chosen through their Set…Visible methods. The chart side keeps a Y range in
 * _chartYmin/_chartYmax that DrawMarker widens or resets. DrawPoint with adjustment lets
 * AdjustGraph ease the axis toward that range. The table's rows are laid out once from the repeat
 * count. DrawRunningTable and ClearTableText write and blank cells at row offsets derived from
 * that count, and DrawRunningTable also sets the pass flag GetIsPassed returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Windows.Forms;
using ALVENEX.Windows.Forms.Chart;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal partial class ucDoubleContactTestingControl : ucChannelControl
    {
        #region Properties

        /// <summary>
        /// 左右量程设定点
        /// </summary>
        private double _setpointLower;
        /// <summary>
        /// 上限点
        /// </summary>
        private double _setpointUpper;

        /// <summary>
        /// 趋势图
        /// </summary>
        private ucSwitchChart Graph;

        //YMin-Ymax：直线
        private double _chartYmin = 0;
        /// <summary>
        /// Together with _chartYmin, the Y range AdjustGraph fits. InitialChart sets it from the
        /// two setpoints, and DrawMarker widens it or collapses it to one value.
        /// </summary>
        private double _chartYmax = 0;
        /// <summary>
        /// 直线调整步骤数（把整个步骤分成_step等)
        /// </summary>
        private int _step = 3;
        /// <summary>
        /// 直线调整偏移百分比（偏移)
        /// </summary>
        private double _percent = 0.35;

        /// <summary>
        /// 第一个点
        /// </summary>
        private double _firstPoint;
        /// <summary>
        /// 第二个点
        /// </summary>
        private double _secondPoint;
        /// <summary>
        /// 次数
        /// </summary>
        private int _repeats;

        /// <summary>
        /// 足迹表
        /// </summary>
        private ucTable Table;

        /// <summary>
        /// Both channels' combined verdict, set only by DrawRunningTable and reset to false by
        /// InitializeTable and ClearTableText.
        /// </summary>
        private bool _isPassed;
        
        #endregion

        #region 构造函数
        public ucDoubleContactTestingControl(
            RefTestChannel refCh, 
            double setpointLower, 
            double setpointUpper, 
            double setpoint,
            double secondPoint,
            int repeat,
            Image connectPic) : base(refCh)
        {
            InitializeComponent();
            // Live process values arrive through this event; Dispose detaches a handler for it
            // when disposing.
            refCh.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);

            lblOptions.Image = refCh.Image;
            // The unit text must be set before the chart and table are built, because both copy
            // lblUnit.Text into the Y axis title and the row labels.
            lblUnit.Text = refCh.UnitText;

            // All three children are parented to pnl and overlap. The chart and table both sit at
            // the panel origin and the picture at (1, 30), so callers show one at a time through
            // the visibility setters.
            InitializeChart(setpointLower, setpointUpper);
            InitializeTable(setpoint, secondPoint, repeat);
            InitializePicture(connectPic);
        }

        private void refCh_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // The new text is applied through UIHelper.UIThreadSafe with lblValue as the target
            // control, since the event is raised by the channel rather than by this control.
            UIHelper.UIThreadSafe(lblValue, delegate() 
            {
                lblValue.Text = pvText;    
            });
        }
        #endregion
    #region 组件

        ///<summary>
        /// 必需的设计器变量。
        /// </summary>
        /// 
        protected ALVENEX.Windows.Forms.ucLabel lblUnit;
        protected ALVENEX.Windows.Forms.ucNumericLabel lblValue;
        protected ALVENEX.Windows.Forms.ucLabel lblOptions;
        protected ALVENEX.Windows.Forms.ucPanel pnl;
        
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TestChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);

                //只释放了用户控件，其他WinformControl需显示释放
                Graph = null;   //用控件释放会报错
                Table = null;
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // ucSwitchTestingControl
            //
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblValue = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.pnl = new ALVENEX.Windows.Forms.ucPanel();
            this.SuspendLayout();
            // 
            // lblUnit
            // 
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblUnit.Location = new System.Drawing.Point(380, 1);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 30);
            this.lblUnit.TabIndex = 2;
            this.lblUnit.Text = "Unit";
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblValue
            // 
            this.lblValue.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblValue.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(110, 1);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(220, 30);
            this.lblValue.TabIndex = 7;
            this.lblValue.Text = "------";
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblOptions
            // 
            this.lblOptions.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;
            this.lblOptions.Location = new System.Drawing.Point(2, 1);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 11;
            this.lblOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Location = new System.Drawing.Point(0, 30);
            this.pnl.Name = "pnlInfo";
            this.pnl.Size = new System.Drawing.Size(538, 340);
            // 
            // ucSwitchTestingControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.pnl);
            this.Name = "ucSwitchTestingControl";
            this.Size = new System.Drawing.Size(538, 370);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

    #region 趋势图

        private void AdjustGraph()
        {
            // Equal bounds, as DrawMarker leaves them after a non-adjusting marker, would make
            // scale zero, and the ratio below divides by it. The axis is left unchanged until the
            // range widens again.
            if ((_chartYmax <= _chartYmin) )
            { return; }
            else
            {
                double ymax = _chartYmax;
                double ymin = _chartYmin;
                //直线的倾斜度
                double scale = (ymax - ymin) / (1 - 2 * _percent) / Graph.AxisY.PixelLength;
                //直线的起点对应的具体值
                double min = ymin - _percent * (ymax - ymin) / (1 - 2 * _percent);
                // Example with _percent 0.35 and a range of 0 to 3: the span is stretched to 3 /
                // 0.3 = 10 units and min = 0 − 0.35 × 3 / 0.3 = −3.5. The axis then runs from −3.5
                // to 6.5, so the data fills the middle 30% with 35% margins. A target scale within
                // 35% of the current one is applied at once.
                if (Math.Abs(scale - Graph.AxisY.Scale) / scale <= _percent)
                {
                    Graph.AxisY.MinimumValue = min;
                    Graph.AxisY.Scale = scale;
                }
                else
                {
                    // Otherwise each call moves a third of the way (_step = 3): a minimum of −9.5
                    // heading for −3.5 becomes −9.5 + 6 / 3 = −7.5. Large range changes therefore
                    // settle over several points instead of jumping.
                    Graph.AxisY.MinimumValue += (min - Graph.AxisY.MinimumValue) / _step;
                    Graph.AxisY.Scale += (scale - Graph.AxisY.Scale) / _step;
                }
            }
        }

        public void InitializeChart(double setpointLower, double setpointUpper)
        {
            _setpointLower = setpointLower;
            _setpointUpper = setpointUpper;

            Graph = new ucSwitchChart();
            Graph.Location = new Point(0, 0);
            Graph.Size = new Size(538, 300);
            Graph.Border = false;
            Graph.Parent = pnl;

            // The setpoints are stored first because InitialChart derives the initial Y range from
            // them.
            InitialChart();
        }
        private void InitialChart()
        {
            // InitialChart is also what ClearGraph runs, so clearing restores the axes and the
            // setpoint-based Y range.
            Graph.Clear();

            Graph.BackColor = ThemesManager.Theme.SwitchChartBackClr;
            Graph.ForeColor = ThemesManager.Theme.SwitchChartForeClr;

            Graph.Padding = new ALVENEX.Windows.Forms.Chart.Padding(60, 25, 10, 50);

            //轴初始化
            Graph.AxisX.Title = "(mm:ss)";
            Graph.AxisX.OffsetValueLower = 0;
            // An unlimited upper offset lets the X axis keep scrolling as points arrive;
            // StopDrawing later caps it at the current offset.
            Graph.AxisX.OffsetValeUpper = Double.MaxValue;
            Graph.AxisX.IsScroll = true;
            Graph.AxisX.Initialize(0, 600, 4);
            // The X span of 0 to 600 is displayed in TimeSpan format, matching the "(mm:ss)"
            // title.
            Graph.AxisX.CoorFormat = CoordinateFormat.TimeSpan;

            Graph.AxisY.Title = lblUnit.Text;
            Graph.AxisY.OffsetValueLower = 0;
            Graph.AxisY.Decimals = 2;
            // Sorting the setpoints makes the range valid whatever order they come in: a lower
            // setpoint of 5 with an upper of 2 gives a Y range of 2 to 5.
            _chartYmin = _setpointLower < _setpointUpper ? _setpointLower : _setpointUpper;
            _chartYmax = _setpointLower < _setpointUpper ? _setpointUpper : _setpointLower;
            Graph.AxisY.Initialize(_chartYmin, _chartYmax, 5);

            //坐标轴分割比例
            Graph.SplitAreaScale = 0.2;     

            //功能线
            Graph.GridPen.Color = ThemesManager.Theme.SwitchChartGridClr;
            Graph.BorderPen.Color = ThemesManager.Theme.SwitchChartBorderClr;
        }
        
        /// <summary>
        /// 极点
        /// </summary>
        /// <param name="pointX"></param>
        /// <param name="pointY"></param>
        /// <param name="isAdjust"></param>
        public void DrawPoint(double pointX, double pointY, bool isAdjust)
        {
            // Every point goes into the single "NormalLine" series. With isAdjust the axis takes
            // one easing step toward the current Y range after each point.
            Graph.AddPoint("NormalLine", ThemesManager.Theme.SwitchChartLineClr, 2, new ALVENEX.Windows.Forms.Chart.DataPoint( pointX, pointY));
            if (isAdjust)
                AdjustGraph();
        }
        /// <summary>
        /// Marker用于绘制值
        /// </summary>
        /// <param name="switchMarker"></param>
        /// <param name="isAdjust"></param>
        public void DrawMarker(Marker switchMarker, bool isAdjust)
        {
            Graph.Markers.Add(switchMarker);
            // An adjusting marker only widens the range: a range of 2–5 with a marker at 6 becomes
            // 2–6. A non-adjusting marker at 4 collapses it to 4–4, which makes AdjustGraph skip
            // until a later adjusting marker widens it. The range itself is not applied here but
            // by the next adjusting DrawPoint.
            if (isAdjust)
            {
                if (switchMarker.Y > _chartYmax)
                    _chartYmax = switchMarker.Y;
                if (switchMarker.Y < _chartYmin)
                    _chartYmin = switchMarker.Y;
            }
            else
            {
                _chartYmax = _chartYmin = switchMarker.Y;
            }
        }

        /// <summary>
        /// 画分割线：手动画点状分割线
        /// </summary>
        /// <param name="value"></param>
        public void DrawSplitLine(double value)
        {
            Graph.AddSplitLine("dashline", value, ThemesManager.Theme.SwitchChatSplitLineClr);
        }

        /// <summary>
        /// 停止画图
        /// </summary>
        public void StopDrawing()
        {
            // Setting the upper limit to the current offset stops further X scrolling, freezing
            // the visible window.
            Graph.AxisX.OffsetValeUpper = Graph.AxisX.OffsetValue;
        }

        /// <summary>
        /// 清除图片
        /// </summary>
        public void ClearGraph()
        {
            InitialChart();
        }

        public void SetGraphVisible(bool visible)
        {
            Graph.Visible = visible;
        }

        #endregion

    #region 足迹表格

        /// <summary>
        /// Table layout, with column 0 for labels, columns 1–2 for channel 1 open/close and columns
        /// 3–4 for channel 2. Rows 0–2 hold the headers, then one row per repeat starting at row 3,
        /// then setpoint error at 3+repeats, deadband at 4+repeats and repeatability at 5+repeats
        /// (present only for more than one repeat). With 3 repeats that is rows 3–5, then 6, 7 and
        /// 8.
        /// </summary>
        public void InitializeTable(double firstSetpoint, double secondSetpoint, int repeat)
        {
            _firstPoint = firstSetpoint;
            _secondPoint = secondSetpoint;
            // _repeats fixes the row offsets that ClearTableText relies on.
            _repeats = repeat;
            _isPassed = false;

            Table = new ucTable();

            Table.Location = new System.Drawing.Point(0, 0);
            Table.Width = 540;
            Table.ColumnHeadHeight = 0;
            Table.ColumnHeadAlwaysVisible = false;
            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 100);
            Table.AddColumn(string.Empty, 100); 
            Table.AddColumn(string.Empty, 100);
            Table.AddColumn(string.Empty, 100);

            //CH1 OUT || CH2 OUT
            TableRow row0 = Table.AddRow(35, StringsManager.GetString("ATC_Applications_SwitchTest_ChannelEnable"), "", "", "", "");
            // Each channel's header, setpoint and error values span that channel's two columns,
            // which is why their text is written to columns 1 and 3 only.
            MergedTableCell strCell00 = Table.MergeCells(row0[1], 1, 2);
            MergedTableCell strCell10 = Table.MergeCells(row0[3], 1, 2);
            strCell00.Image = ImagesManager.Ch_CH1_Item;
            strCell10.Image = ImagesManager.Ch_CH2_Item;
            //设定点
            TableRow row1 = Table.AddRow(35, string.Format("{0}({1})", StringsManager.GetString("ATC_Task_Setpoint"), lblUnit.Text),
                TextConverter.Format(_firstPoint, 2), "", TextConverter.Format(_secondPoint, 2), "");
            Table.MergeCells(row1[1], 1, 2);
            Table.MergeCells(row1[3], 1, 2);
            //次数
            Table.AddRow(35, StringsManager.GetString("ATC_Task_Repeats"),
                string.Format("{0}({1})", StringsManager.GetString("ATC_Task_SwitchTest_Open"), lblUnit.Text),
                string.Format("{0}({1})", StringsManager.GetString("ATC_Task_SwitchTest_Close"), lblUnit.Text),
                string.Format("{0}({1})", StringsManager.GetString("ATC_Task_SwitchTest_Open"), lblUnit.Text),
                string.Format("{0}({1})", StringsManager.GetString("ATC_Task_SwitchTest_Close"), lblUnit.Text) );
            //xx次
            for (int i = 0; i < _repeats; i++)
                Table.AddRow((i + 1).ToString());
            //设定点误差
            TableRow row5 = Table.AddRow(45, string.Format("{0}({1})", StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), lblUnit.Text));
            Table.MergeCells(row5[1], 1, 2);
            Table.MergeCells(row5[3], 1, 2);
            //死区
            TableRow row6 = Table.AddRow(45, string.Format("{0}({1})", StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), lblUnit.Text));
            Table.MergeCells(row6[1], 1, 2);
            Table.MergeCells(row6[3], 1, 2);
            //重复性
            if (_repeats > 1)
            {
                TableRow row8 = Table.AddRow(45, string.Format("{0}{1}", StringsManager.GetString("ATC_Task_Result_Repeatbility"), ""));
                Table.MergeCells(row8[1], 1, 2);
                Table.MergeCells(row8[3], 1, 2);
            }

            // The table is sized to all its rows; pnl's AutoScroll handles a table taller than the
            // panel.
            Table.Height = Table.TotalHeight;
            Table.IsForwardingClickToParent = false;
            Table.ResumeLayout(false);
            Table.Parent = pnl;
        }

        public void SetTableVisible(bool visible)
        {
            Table.Visible = visible;
        }

        public void ClearTableText()
        {
            _isPassed = false;

            // Blanks exactly the value cells DrawRunningTable fills, using the same offsets, and
            // leaves the labels untouched.
            for (int i = 0; i < _repeats; i++)
            {
                Table.SetCellText(3 + i, 1, "");
                Table.SetCellText(3 + i, 2, "");
                Table.SetCellText(3 + i, 3, "");
                Table.SetCellText(3 + i, 4, "");
            }

            Table.SetCellText(3 + _repeats, 1, "");
            Table.SetCellText(4 + _repeats, 1, "");
            Table.SetCellText(3 + _repeats, 3, "");
            Table.SetCellText(4 + _repeats, 3, "");
            
            if (_repeats > 1)
            {
                Table.SetCellText(5 + _repeats, 1, "");
                Table.SetCellText(5 + _repeats, 3, "");
            }
        }

        public bool GetIsPassed()
        {
            return _isPassed;
        }

        /// <summary>
        /// 由数据画出运行中探头表
        /// </summary>
        public void DrawRunningTable(List<ActionPoint> firstOpenPoints, List<ActionPoint> firstClosePoints,
            List<ActionPoint> secondOpenPoints, List<ActionPoint> secondClosePoints, 
            bool isUpDirection, TContactResultPointList firstResultPointList, TContactResultPointList secondResultPointList,
            SwitchType swType, int repeats)
        {
            // The longest of the four action-point lists decides how many repetitions have data.
            // When all four are empty nothing is written and _isPassed keeps its previous value.
            int maxCount = Math.Max(Math.Max(firstOpenPoints.Count, firstClosePoints.Count),Math.Max(secondOpenPoints.Count, secondClosePoints.Count));
            if (maxCount > 0)
            {
                // repeats is expected to equal the count given to InitializeTable, since the
                // result rows at 3+repeats onward were laid out from it.
                if (repeats >= maxCount)
                {
                    // While everything fits, entry i goes to row 3+i; a list shorter than the
                    // others leaves its later cells blank.
                    for (int i = 0; i < maxCount; i++)
                    {
                        Table.SetCellText(3 + i, 1, firstOpenPoints.Count - 1 >= i ? firstOpenPoints[i].ActionValue.ToString() : "");
                        Table.SetCellText(3 + i, 2, firstClosePoints.Count - 1 >= i ? firstClosePoints[i].ActionValue.ToString() : "");
                        Table.SetCellText(3 + i, 3, secondOpenPoints.Count - 1 >= i ? secondOpenPoints[i].ActionValue.ToString() : "");
                        Table.SetCellText(3 + i, 4, secondClosePoints.Count - 1 >= i ? secondClosePoints[i].ActionValue.ToString() : "");
                    }
                }
                else
                {
                    for (int i = 0; i < repeats; i++)
                    {
                        // With more entries than rows, only the last repeats indices are shown.
                        // With maxCount 5 and repeats 3, indices 2, 3 and 4 fill rows 3–5. A list
                        // with only 4 entries fills rows 3 and 4 and leaves row 5 blank, because
                        // all lists share the same index offset.
                        Table.SetCellText(3 + i, 1, (maxCount - repeats + i) < firstOpenPoints.Count ? firstOpenPoints[maxCount - repeats + i].ActionValue.ToString() : "");
                        Table.SetCellText(3 + i, 2, (maxCount - repeats + i) < firstClosePoints.Count ? firstClosePoints[maxCount - repeats + i].ActionValue.ToString() : "");
                        Table.SetCellText(3 + i, 3, (maxCount - repeats + i) < secondOpenPoints.Count ? secondOpenPoints[maxCount - repeats + i].ActionValue.ToString() : "");
                        Table.SetCellText(3 + i, 4, (maxCount - repeats + i) < secondClosePoints.Count ? secondClosePoints[maxCount - repeats + i].ActionValue.ToString() : "");
                    }
                }

                bool isFirstPassed = false, isSecondPassed = false;
                string firstRepeatError = string.Empty, secondRepeatError = string.Empty;
                bool firstRepeatOver = false, secondRepeatOver = false;

                // Channel 1's errors are computed only when the result list, its instrument and
                // its error info are all present. Otherwise its error cells are left as they were
                // and the channel counts as not passed.
                if (firstResultPointList != null && firstResultPointList.Instrument != null
                    && firstResultPointList.Instrument.ErrorInfo != null)
                {
                    IError errorInfo = firstResultPointList.Instrument.ErrorInfo;
                    SwitchErrorResults errorResults = errorInfo.CalculateContactErrors(firstResultPointList.List);
                    // Values are formatted with the controller's decimal count and drawn red when
                    // over their limit.
                    Table.SetCellText(3 + repeats, 1, TextConverter.Format((float)errorResults.SetpointError.AbsErrorValue, Controller.Entity.Decimals, false), errorResults.SetpointError.IsOver ? Color.Red : TableCell.DefaultForeColor);
                    Table.SetCellText(4 + repeats, 1, TextConverter.Format((float)errorResults.Deadband.AbsErrorValue, Controller.Entity.Decimals, false), errorResults.Deadband.IsOver ? Color.Red : TableCell.DefaultForeColor);

                    isFirstPassed = errorResults.IsPassed;
                    firstRepeatError = TextConverter.Format((float)errorResults.RepeatabilityError.AbsErrorValue, Controller.Entity.Decimals, false);
                    firstRepeatOver = errorResults.RepeatabilityError.IsOver;
                }

                if (secondResultPointList != null && secondResultPointList.Instrument != null
                    && secondResultPointList.Instrument.ErrorInfo != null)
                {
                    // Channel 2's errors come from SecondErrorInfo, so this branch expects the
                    // second list's instrument to be a DoubleContactSwitchInstrument.
                    DoubleContactSwitchInstrument switchInstr = secondResultPointList.Instrument as DoubleContactSwitchInstrument;
                    IError secondErrorInfo = switchInstr.SecondErrorInfo;

                    SwitchErrorResults errorResults = secondErrorInfo.CalculateContactErrors(secondResultPointList.List);
                    Table.SetCellText(3 + repeats, 3, TextConverter.Format((float)errorResults.SetpointError.AbsErrorValue, Controller.Entity.Decimals, false), errorResults.SetpointError.IsOver ? Color.Red : TableCell.DefaultForeColor);
                    Table.SetCellText(4 + repeats, 3, TextConverter.Format((float)errorResults.Deadband.AbsErrorValue, Controller.Entity.Decimals, false), errorResults.Deadband.IsOver ? Color.Red : TableCell.DefaultForeColor);

                    isSecondPassed = errorResults.IsPassed;
                    secondRepeatError = TextConverter.Format((float)errorResults.RepeatabilityError.AbsErrorValue, Controller.Entity.Decimals, false);
                    secondRepeatOver = errorResults.RepeatabilityError.IsOver;
                }

                // The test passes only when both channels were evaluated and both passed; a
                // channel skipped above counts as failing.
                _isPassed = isFirstPassed && isSecondPassed;

                // The repeatability row exists only for more than one repeat, matching
                // InitializeTable.
                if (repeats > 1)
                {
                    Table.SetCellText(5 + repeats, 1, firstRepeatError, firstRepeatOver ? Color.Red : TableCell.DefaultForeColor);
                    Table.SetCellText(5 + repeats, 3, secondRepeatError, secondRepeatOver ? Color.Red : TableCell.DefaultForeColor);
                }
            }
        }

    #endregion

    #region 接线图

        private ucPictureBox ConnectionDiagramPicture = null;

        public void InitializePicture(Image connectPic)
        {
            ConnectionDiagramPicture = new ucPictureBox();

            // The diagram sits 30 pixels lower than the chart and the table, in the same panel.
            ConnectionDiagramPicture.Location = new System.Drawing.Point(1, 30);
            ConnectionDiagramPicture.Size = new Size(538, 300);
            ConnectionDiagramPicture.SizeMode = PictureBoxSizeMode.CenterImage;
            ConnectionDiagramPicture.Parent = pnl;
            ConnectionDiagramPicture.Image = connectPic;
        }

        public void SetPictureVisible(bool visible)
        {
            ConnectionDiagramPicture.Visible = visible;
        }

    #endregion
    }
}
