/*
 * Draws time-series curves for several lines at once, with a left axis labelled "%", a right axis
 * mapped onto a "°C" range, an h:mm:ss time axis and a dashed 4 by 4 grid. AddPoints takes one
 * sample per line per call and appends it to drawLinesData for display. When a window of
 * featureCount samples is complete, it is reduced to its lowest and highest points, which are
 * appended to linesData, and drawLinesData is reset to that reduced history. AddPoints also widens
 * the axis ranges to fit new values, while DrawLines replaces the displayed data and ranges
 * outright. OnPaint renders into an off-screen bitmap and needs ColorList to hold a colour for
 * each line.
 */
namespace ALVENEX.UI.Components
{
    using ALVENEX.Resources;
    using ALVENEX.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using SelreFen.OS;

    public class ucLoggerChart : ucUserControl
    {
        /// <summary>
        /// Window length used by AddPoints: FeatureSample, capped at 400 (0x190).
        /// </summary>
        private int featureCount
        {
            get
            {
                if (this.FeatureSample > 0x190)
                {
                    return 400;
                }
                return this.FeatureSample;
            }
        }

        /// <summary>
        /// Samples per reduced window. Values above 400 also turn on the FCount pass in AddPoints
        /// that collapses linesData, and zero or less stops windows from flushing.
        /// </summary>
        public int FeatureSample
        {
            get
            {
                return this.featureSample;
            }
            set
            {
                this.featureSample = value;
            }
        }

        public double YRangeLow
        {
            get
            {
                return this.yRangeLow;
            }
            set
            {
                this.yRangeLow = value;
            }
        }

        public double YRangeHigh
        {
            get
            {
                return this.yRangeHigh;
            }
            set
            {
                this.yRangeHigh = value;
            }
        }

        public double XRangeLow
        {
            get
            {
                return this.xRangeLow;
            }
            set
            {
                this.xRangeLow = value;
            }
        }

        public double XRangeHigh
        {
            get
            {
                return this.xRangeHigh;
            }
            set
            {
                this.xRangeHigh = value;
            }
        }

        /// <summary>
        /// YTRange is the right-hand axis: a left-axis value v is shown there as v * (YTRangeHigh -
        /// YTRangeLow) / 100 + YTRangeLow, so with the defaults -30 and 150, a value of 50 reads as
        /// 60.
        /// </summary>
        public double YTRangeLow
        {
            get
            {
                return this.yTRangeLow;
            }
            set
            {
                this.yTRangeLow = value;
            }
        }

        public double YTRangeHigh
        {
            get
            {
                return this.yTRangeHigh;
            }
            set
            {
                this.yTRangeHigh = value;
            }
        }

        /// <summary>
        /// Scales the pixel X of each point in OnPaint and the X overflow test in AddPoints; with a
        /// value of 2, a sample lands twice as far right.
        /// </summary>
        public float Interval
        {
            get
            {
                return this.interval;
            }
            set
            {
                this.interval = value;
            }
        }

        public ucLoggerChart()
        {
            this.InitializeComponent();
            this.BackColor = backColor;
        }

        /// <summary>
        /// Resets both sample counters and both histories; axis ranges and colours are kept, and
        /// the next AddPoints starts a fresh window.
        /// </summary>
        public void Clear()
        {
            this.fCount = 0;
            this.FCount = 0;
            this.drawLinesData.Clear();
            this.linesData.Clear();
        }

        /// <summary>
        /// Replaces ColorList with a copy of colorList; OnPaint uses ColorList[j] for line j, so it
        /// needs at least one colour per line.
        /// </summary>
        public void GetLinesColor(List<Color> colorList)
        {
            this.ColorList.Clear();
            for (int i = 0; i < colorList.Count; i++)
            {
                this.ColorList.Add(colorList[i]);
            }
        }

        /// <summary>
        /// xList and yList hold one sample per line at the same index. A call must pass no more
        /// lines than the first call after Clear did, because the per-line lists are created only
        /// then.
        /// </summary>
        public virtual void AddPoints(List<int> xList, List<double> yList)
        {
            int tickCount = Native.GetTickCount();
            // The first sample seeds linesData, so the reduced history starts with it.
            if (this.linesData.Count == 0)
            {
                List<ChartPoint> list;
                for (int j = 0; j < xList.Count; j++)
                {
                    list = new List<ChartPoint>();
                    this.linesData.Add(list);
                }
                for (int j = 0; j < xList.Count; j++)
                {
                    this.linesData[j].Add(new ChartPoint(xList[j], yList[j]));
                }
            }
            if (this.drawLinesData.Count == 0)
            {
                List<ChartPoint> item;
                for (int j = 0; j < xList.Count; j++)
                {
                    item = new List<ChartPoint>();
                    this.drawLinesData.Add(item);
                }
            }
            // Every raw sample goes into drawLinesData, which is what OnPaint draws until the next
            // window flush replaces it.
            for (int j = 0; j < xList.Count; j++)
            {
                this.drawLinesData[j].Add(new ChartPoint(xList[j], yList[j]));
            }
            FCount++;
            // When FeatureSample exceeds the 400 cap, FCount counts up to FeatureSample and then
            // collapses linesData to three points per line.
            if (FeatureSample > 0x190)
            {
                if (FCount >= FeatureSample)
                {
                    FCount = 0;
                    ChartPoint[] maxPoints = new ChartPoint[this.linesData.Count];
                    ChartPoint[] minPoints = new ChartPoint[this.linesData.Count];
                    for(int i = 0;i<this.linesData.Count;i++)
                    {
                        maxPoints[i] = new ChartPoint(this.linesData[i][0].X, this.linesData[i][0].Y);
                        minPoints[i] = new ChartPoint(this.linesData[i][0].X, this.linesData[i][0].Y);
                        for(int j =0;j<this.linesData[i].Count;j++)
                        {
                            // Going by the comparisons, maxPoints ends with each line's lowest-Y
                            // point and minPoints with its highest. Both are added back in X
                            // order, so the result is the same either way.
                            if(maxPoints[i].Y > this.linesData[i][j].Y)
                            {
                                maxPoints[i].X = this.linesData[i][j].X;
                                maxPoints[i].Y = this.linesData[i][j].Y;
                            }
                            if(minPoints[i].Y < this.linesData[i][j].Y)
                            {
                                minPoints[i].X = this.linesData[i][j].X;
                                minPoints[i].Y = this.linesData[i][j].Y;
                            }
                        }
                    }
                    for (int j = 0; j < xList.Count; j++)
                    {
                        // The first point is copied before Clear so the line keeps its start; the
                        // list then becomes start, earlier extreme, later extreme.
                        ChartPoint tempPoint = new ChartPoint(this.linesData[j][0].X, this.linesData[j][0].Y);
                        this.linesData[j].Clear();
                        this.linesData[j].Add(tempPoint);
                        if(maxPoints[j].X< minPoints[j].X)
                        {
                            this.linesData[j].Add(maxPoints[j]);
                            this.linesData[j].Add(minPoints[j]);
                        }
                        else
                        {
                            this.linesData[j].Add(minPoints[j]);
                            this.linesData[j].Add(maxPoints[j]);
                        }
                    }
                }
            }
            // fCount is the position in the current window: the first sample seeds tempMin and
            // tempMax, and later samples widen them.
            if (fCount == 0)
            {
                tempMin = new ChartPoint[xList.Count];
                tempMax = new ChartPoint[xList.Count];
                for(int i = 0;i<xList.Count; i++)
                {
                    tempMin[i] = new ChartPoint(xList[i], yList[i]);
                    tempMax[i] = new ChartPoint(xList[i], yList[i]);
                }
                fCount++;
            }
            else if (fCount < featureCount && featureCount > 0)
            {
                // With featureCount 3, call one seeds the window (fCount 1), call two widens it
                // (fCount 2), and call three widens it and flushes, so each window covers
                // featureCount samples.
                for (int j = 0; j < xList.Count; j++)
                {
                    if (tempMin[j].Y > yList[j])
                    {
                        tempMin[j].X = xList[j];
                        tempMin[j].Y = yList[j];
                    }
                    if (tempMax[j].Y < yList[j])
                    {
                        tempMax[j].X = xList[j];
                        tempMax[j].Y = yList[j];
                    }
                }
                //刷新data
                if (fCount == featureCount - 1)
                {
                    fCount = 0;
                    for (int j = 0; j < xList.Count; j++)
                    {
                        // The pair is stored in X order, and equal X puts tempMax first.
                        if (tempMin[j].X < tempMax[j].X)
                        {
                            //绘制
                            this.linesData[j].Add(tempMin[j]);
                            this.linesData[j].Add(tempMax[j]);
                        }
                        else
                        {
                            this.linesData[j].Add(tempMax[j]);
                            this.linesData[j].Add(tempMin[j]);
                        }
                    }
                    // drawLinesData restarts from the reduced history, so the display keeps all
                    // flushed extremes plus the raw samples of the next window.
                    for (int j = 0; j < linesData.Count; j++)
                    {
                        this.drawLinesData[j].Clear();
                        this.drawLinesData[j].AddRange(this.linesData[j]);
                    }
                }
                else
                    fCount++;
            }
            //重新计算Range
            xList.Sort();
            // Sorting has to come after the samples are stored, because it reorders the caller's
            // lists in place and breaks the per-line pairing of x and y; from here on, index 0 and
            // the last index are just the extremes.
            yList.Sort();
            // A single point in drawLinesData means this is the first sample since Clear, so the
            // point_ bounds are set outright rather than widened.
            if (drawLinesData[0].Count == 1)
            {
                point_Xmin = xList[0];
                point_Xmax = xList[xList.Count - 1];
                point_Ymin = yList[0];
                point_Ymax = yList[yList.Count - 1];
            }
            else
            {
                if (xList[0] < point_Xmin)
                    point_Xmin = xList[0];
                else if (xList[xList.Count - 1] > point_Xmax)
                    point_Xmax = xList[xList.Count - 1];

                if (yList[0] < point_Ymin)
                    point_Ymin = yList[0];
                else if (yList[yList.Count - 1] > point_Ymax)
                    point_Ymax = yList[yList.Count - 1];
            }
            int xRHD;
            // Data X is ten times finer than XRangeHigh. With XRangeHigh 600 and Interval 1, a
            // maximum X of 7000 gives (700 - 600) * 2 = 200 and a new high of 800; a maximum X of
            // 6005 gives 0, so the fallback adds 600 / 4 = 150 for 750.
            if (xList[xList.Count - 1] * Interval > this.XRangeHigh * 10)
            {
                xRHD = (int)((xList[xList.Count - 1] / 10) - this.XRangeHigh) * 2;
                if (!(xRHD > 0))
                {
                    xRHD = (int)this.XRangeHigh / 4;
                }
                this.XRangeHigh += xRHD;
            }
            // Raises the top by the whole-number overshoot, or by 5 when that truncates below 1:
            // with YRangeHigh 100, y 100.4 gives 105 and y 130 gives 130.
            if (yList[yList.Count - 1] >= this.YRangeHigh)
            {
                xRHD = (int)(yList[yList.Count - 1] - this.YRangeHigh);
                if (xRHD < 1)
                    this.YRangeHigh += 5;
                else
                    this.YRangeHigh += xRHD;
            }
            // Mirror of the top case: with YRangeLow 0, y -0.6 truncates to 0 and gives -5, while
            // y -12 gives -12.
            if (yList[0] < this.YRangeLow)
            {
                xRHD = (int)(yList[0] - this.YRangeLow);
                if (xRHD > -1)
                    this.YRangeLow += -5;
                else
                    this.YRangeLow += xRHD;
            }
            int tickCount2 = Native.GetTickCount();
            int elapsed = tickCount2 - tickCount;
        }

        public virtual void RefreshPoints()
        {
            this.Refresh();
        }

        /// <summary>
        /// Shows a prepared set of lines instead of live data; the inner lists are stored by
        /// reference, and XRangeHigh is raised to at least 60.
        /// </summary>
        public virtual void DrawLines(List<List<ChartPoint>> linesdatas, float xrangeHigh, float yrangeLow, float yrangeHigh)
        {
            this.XRangeHigh = xrangeHigh < 60f ? 60f : xrangeHigh;
            this.YRangeLow = yrangeLow;
            this.YRangeHigh = yrangeHigh;
            this.drawLinesData.Clear();
            this.drawLinesData.AddRange(linesdatas);
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing goes to a bitmap the size of the control, which is then copied over in one
            // DrawImage call.
            using (Bitmap image = new Bitmap(base.Width, base.Height))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    // 坐标轴点
                    int px = 0;
                    int py = 0;
                    // 绘制背景
                    graphics.Clear(backColor);
                    // 辅助绘制数据
                    String s;
                    // The text height sets the bottom margin so the time labels fit under the plot
                    // rectangle.
                    int digitHeight = (int)e.Graphics.MeasureString(this.XRangeLow.ToString(), this.Font).Height;
                    SizeF strSz;

                    // 绘制坐标系
                    // 上下右左
                    this.yTopMargin = 25;
                    this.yBottomMargin = digitHeight + 5;
                    this.xRightMargin = 50;
                    this.xLeftMargin = 50;
                    this.drawRec = new Rectangle(this.xLeftMargin, this.yTopMargin, base.Width - this.xLeftMargin - this.xRightMargin, base.Height - yTopMargin - this.yBottomMargin);
                    Pen CoorLinePen = new Pen(coordinateLineColor, 2);
                    graphics.DrawRectangle(CoorLinePen, this.drawRec);
                    CoorLinePen.Dispose();
                    // The plot is split into quarters. Each loop pass draws the dashed lines and
                    // labels for one of the three inner quarter marks, and the two ends are
                    // labelled after the loop.
                    int xUnitPixel = (drawRec.Right - drawRec.Left) / 4;
                    int yUnitPixel = (drawRec.Bottom - drawRec.Top) / 4;
                    double yUnitDigit = (this.YRangeHigh - this.YRangeLow) / 4;
                    double xUnitDigit = (this.XRangeHigh - this.XRangeLow) / 4;

                    // 绘制标定坐标数据
                    SolidBrush numberBrush = new SolidBrush(numColor);
                    Pen CoorSplitLinePen = new Pen(coordinateLineColor);
                    CoorSplitLinePen.DashStyle = DashStyle.Dash;
                    for (int i = 0; i < 3; i++)
                    {
                        // 绘制水平分割线
                        graphics.DrawLine(CoorSplitLinePen, this.drawRec.Left, this.drawRec.Top + (i + 1) * yUnitPixel, this.drawRec.Right, this.drawRec.Top + (i + 1) * yUnitPixel);
                        s = ((this.YRangeLow + (i + 1) * yUnitDigit).ToString());
                        strSz = e.Graphics.MeasureString(s, this.Font);
                        graphics.DrawString(s, Font, numberBrush, drawRec.Left - strSz.Width - 3, drawRec.Bottom - (i + 1) * yUnitPixel - strSz.Height / 2);
                        s = ((this.YRangeLow + (i + 1) * yUnitDigit) * (this.YTRangeHigh - this.YTRangeLow) / 100 + this.YTRangeLow).ToString();
                        strSz = e.Graphics.MeasureString(s, this.Font);
                        graphics.DrawString(s, Font, numberBrush, base.Width - 47, drawRec.Bottom - (i + 1) * yUnitPixel - strSz.Height / 2);

                        // 绘制垂直分割线
                        graphics.DrawLine(CoorSplitLinePen, this.drawRec.Left + (i + 1) * xUnitPixel, drawRec.Bottom, drawRec.Left + (i + 1) * xUnitPixel, drawRec.Top);
                        // XRange values are read as seconds and labelled h:mm:ss.
                        int seconds = (int)(this.XRangeLow + (i + 1) * xUnitDigit);
                        s = GetTimeString(seconds);
                        strSz = e.Graphics.MeasureString(s, this.Font);
                        graphics.DrawString(s, Font, numberBrush, drawRec.Left + (i + 1) * xUnitPixel - strSz.Width / 2, drawRec.Bottom + 3);
                    }

                    strSz = e.Graphics.MeasureString(this.YRangeLow.ToString(), this.Font);
                    graphics.DrawString(this.YRangeLow.ToString(), Font, numberBrush, drawRec.Left - strSz.Width - 3, drawRec.Bottom - strSz.Height);
                    graphics.DrawString((this.YRangeLow * (this.YTRangeHigh - this.YTRangeLow) / 100 + this.YTRangeLow).ToString(), Font, numberBrush,this.Width- 47,drawRec.Bottom - strSz.Height);
                    strSz = e.Graphics.MeasureString(this.YRangeHigh.ToString(), this.Font);
                    graphics.DrawString(this.YRangeHigh.ToString(), Font, numberBrush, drawRec.Left - strSz.Width - 3, drawRec.Top);
                    graphics.DrawString((this.YRangeHigh * (this.YTRangeHigh - this.YTRangeLow) / 100 + this.YTRangeLow).ToString(), Font, numberBrush, this.Width - 47, drawRec.Top);
                    graphics.DrawString("°C", Font, numberBrush, this.Width - strSz.Width - 3, 0);
                    graphics.DrawString("%", Font, numberBrush, drawRec.Left - strSz.Width - 3, 0);
                    s = GetTimeString((int)this.XRangeLow);
                    strSz = e.Graphics.MeasureString(s, this.Font);
                    graphics.DrawString(s, Font, numberBrush, drawRec.Left - strSz.Width / 2, drawRec.Bottom + 3);
                    s = GetTimeString((int)this.XRangeHigh);
                    strSz = e.Graphics.MeasureString(s, this.Font);
                    graphics.DrawString(s, Font, numberBrush, drawRec.Right - strSz.Width / 2, drawRec.Bottom + 3);

                    CoorSplitLinePen.Dispose();
                    numberBrush.Dispose();

                    // 绘制数据曲线
                    double timeRange = (this.XRangeHigh - this.XRangeLow)* 10;
                    double xRangeLow = XRangeLow * 10,xRangeHigh = XRangeHigh * 10;
                    // points[j] collects the pixel points of line j.
                    List<List<Point>> points = new List<List<Point>>();
                    List<int> downList = new List<int>();
                    List<int> upList = new List<int>();
                    // Pixels per data unit: a 540-pixel-wide plot over XRange 0 to 600 gives 540 /
                    // 6000 = 0.09, so X 1234 maps to (int)111.06 = 111, plus the 50-pixel margin,
                    // for 161.
                    double xRate = drawRec.Width / timeRange;
                    // Screen Y grows downward, so values are measured from YRangeHigh: with a
                    // height of 400 over 0 to 100, yRate is 4 and y 25 lands 300 pixels below the
                    // top margin.
                    double yRate = drawRec.Height / (YRangeHigh - YRangeLow);
                    for (int j = 0; j < drawLinesData.Count; j++)
                    {
                        int chartIndex = 0;
                        downList.Add(-1);
                        upList.Add(-1);
                        for (int i = 0; i < drawLinesData[j].Count; i++)
                        {
                            List<Point> p = new List<Point>();
                            points.Add(p);
                            if (drawLinesData[j][i].X >= xRangeLow && drawLinesData[j][i].X <= xRangeHigh)
                            {
                                py = DecimalRound(yRate * (this.YRangeHigh - drawLinesData[j][i].Y)) + this.yTopMargin;// Y
                                px = DecimalRound((int)(xRate * (drawLinesData[j][i].X - xRangeLow)) * this.Interval) + this.xLeftMargin;//X
                                // After the first two points, a point is kept only if its pixel
                                // column differs from the last kept one, so dense data adds at
                                // most one point per column.
                                if (points[j].Count < 2)
                                    points[j].Add(new Point(px, py));
                                else if (px != points[j][points[j].Count - 1].X)
                                    points[j].Add(new Point(px, py));
                                chartIndex = i;
                            }
                            else
                            {
                                // downList[j] and upList[j] track, as indices, the nearest samples
                                // just left and right of the visible window, with -1 meaning none.
                                if (drawLinesData[j][i].X < xRangeLow)//找出比左边界小，最小里面的最大值
                                {
                                    if (downList[j] == -1)
                                        downList[j] = i;
                                    else if (drawLinesData[j][i].X > drawLinesData[j][downList[j]].X)
                                        downList[j] = i;
                                }
                                else
                                {
                                    if (upList[j] == -1)
                                        upList[j] = i;
                                    else if (drawLinesData[j][i].X < drawLinesData[j][upList[j]].X)
                                        upList[j] = i;
                                }
                            }
                        }
                        // Adding those neighbours at both ends lets the curve run out toward the
                        // edges instead of stopping at the first and last visible samples.
                        if (downList[j] != -1)
                        {
                            py = (int)(Math.Round(yRate * (this.YRangeHigh - drawLinesData[j][downList[j]].Y))) + this.yTopMargin;
                            px = DecimalRound((int)(xRate * (drawLinesData[j][downList[j]].X - xRangeLow)) * this.Interval) + this.xLeftMargin;
                            points[j].Insert(0, new Point(px, py));
                        }
                        if (upList[j] != -1)
                        {

                            py = (int)(Math.Round(yRate * (this.YRangeHigh - drawLinesData[j][upList[j]].Y))) + this.yTopMargin;
                            px = DecimalRound((int)(xRate * (drawLinesData[j][upList[j]].X - xRangeLow)) * this.Interval) + this.xLeftMargin;
                            points[j].Add(new Point(px, py));
                        }
                        // 绘制Lines
                        if (points.Count > 0 && points[j].Count > 1)
                        {
                            Pen linePen = new Pen(ColorList[j], 2);
                            graphics.DrawLines(linePen, points[j].ToArray());
                            linePen.Dispose();
                        }
                    }
                }
                using (Graphics g = base.CreateGraphics())
                {
                    g.DrawImage(image, 0, 0);
                }
            }
        }
        /// <summary>
        /// Running lowest- and highest-Y points of each line in the current window; they are
        /// recreated whenever a window starts.
        /// </summary>
        private ChartPoint[] tempMin;
        private ChartPoint[] tempMax;
       
         
        /// <summary>
        /// Rounds half away from zero, since the int cast truncates toward zero: 2.5 gives 3 and
        /// -2.5 gives -3.
        /// </summary>
        protected int DecimalRound(double value)
        {
            if (value >= 0)
            {
                return (int)(value + 0.5);
            }
            else
            {
                return (int)(value - 0.5);
            }
        }
        /// <summary>
        /// 3725 seconds gives 1:02:05; hours are not padded and can exceed 24.
        /// </summary>
        protected string GetTimeString(int seconds)
        {
            int tempValue = seconds;
            int hours = tempValue / 3600;
            int mins = (tempValue - hours * 3600) / 60;
            int secs = tempValue - hours * 3600 - mins * 60;
            return string.Format("{0}:{1}:{2}",hours, mins.ToString("d2"), secs.ToString("d2"));
        }
        /// <summary>
        /// Each call appends the newest displayed point to every reduced line so the history ends
        /// at the latest sample, then returns the live linesData, not a copy.
        /// </summary>
        public List<List<ChartPoint>> GetFeatureData()
        {
            for (int i = 0; i < this.linesData.Count; i++)
            {
                this.linesData[i].Add(this.drawLinesData[i][drawLinesData[i].Count - 1]);
            }
            return this.linesData;
        }
        /// <summary>
        /// 绘制的线集合
        /// </summary>
        protected List<List<ChartPoint>> linesData = new List<List<ChartPoint>>();
        private int featureSample = 400;
        /// <summary>
        /// 绘制的所有点集合
        /// </summary>
        protected List<List<ChartPoint>> drawLinesData = new List<List<ChartPoint>>();
        /// <summary>
        /// 绘制的线的颜色集合
        /// </summary>
        protected List<Color> ColorList = new List<Color>();

        /// <summary>
        /// 绘制部分图像区域
        /// </summary>
        protected Rectangle drawRec = new Rectangle();
        /// <summary>
        /// Margins and drawRec are recomputed on each OnPaint.
        /// </summary>
        protected int xLeftMargin = 0;
        protected int xRightMargin = 0;
        protected int yTopMargin = 0;
        protected int yBottomMargin = 0;
        /// <summary>
        /// Bounds of all sampled values, set on the first sample after Clear and widened by later
        /// ones.
        /// </summary>
        protected double point_Ymin = 0.0;
        protected double point_Ymax = 0.0;
        protected int point_Xmin = 0;
        protected int point_Xmax = 0;
        private double yRangeLow = 0.0; // value range to resize matrix
        private double yRangeHigh = 100.0;

        private double xRangeLow = 0.0; // time range to resize matrix
        private double xRangeHigh = 600.0;

        private double yTRangeLow = -30; // value range to resize matrix
        private double yTRangeHigh = 150.0;

        private float interval = 1;
        
        /// <summary>
        /// fCount is the position in the reduced window; FCount, which differs only in case, drives
        /// the extra collapse pass used when FeatureSample exceeds 400.
        /// </summary>
        private int fCount = 0;
        private int FCount = 0;
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            base.AutoScaleMode = AutoScaleMode.Dpi;
        }

        /// <summary>
        /// These static colours are read from the theme once, when the type is first used, and are
        /// shared by every chart.
        /// </summary>
        protected static Color backColor = ThemesManager.Theme.LoggerChartBackClr;
        protected static Color coordinateLineColor = ThemesManager.Theme.LoggerChartBorderClr;
        protected static Color numColor = ThemesManager.Theme.LoggerChartForeClr;
    }
}
