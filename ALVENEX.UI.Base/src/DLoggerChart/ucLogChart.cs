/*
 * Draws a WinForms chart of named DPoint series against a paged time x-axis and two y-axes.
 * AddPoint and AddPoints create a series on first use. When a sample passes the x upper bound they
 * move the x window forward, and in Stable mode with IsAutoRange on they widen the y-axes. The
 * SetLogChartStatus methods choose how sample Y values become plot values. Measure and Control use
 * a percentage of a lower-to-upper range; Stable uses the deviation from a stable value times
 * 1000. OnPaint rebuilds the whole picture from the stored series on each repaint. The scale table
 * and its index are static, so every chart instance shares them.
 */
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelreFen.Application.Core;
using static ALVENEX.Resources.ThemesManager;

namespace ALVENEX.UI.Base.DLoggerChart
{
    public class ucLogChart : ucUserControl
    {
        /// <summary>
        /// Read from the theme once, when the type is first used; the grid pen, border pen and
        /// dashed split markers take their colors from these.
        /// </summary>
        private static Color LogChartGridClr = Theme.LogChartGridClr;

        private static Color LogChartBorderClr = Theme.LogChartBorderClr;

        /// <summary>
        /// Steps the Stable left axis and GetGridCount choose from. Static, so it is shared by all
        /// charts.
        /// </summary>
        private static int[] coordinateScaleArray = null;
        
        /// <summary>
        /// Static and shared by all charts; SetLogChartStatusStable resets it to 1, so switching
        /// one chart to Stable also resets the step used by any other chart.
        /// </summary>
        private static int index_CoordinateScaleArray = 1;

        public static int[] CoordinateScaleArray
        {
            get
            {
                // Filled lazily on first read, and again if it is ever null or empty.
                if (ucLogChart.coordinateScaleArray == null || ucLogChart.coordinateScaleArray.Length < 1)
                {
                    ucLogChart.coordinateScaleArray = new int[]
                    {
                        5,
                        10,
                        20,
                        50,
                        100,
                        200,
                        300
                    };
                }
                return ucLogChart.coordinateScaleArray;
            }
        }

        public static int Index_CoordinateScaleArray
        {
            get
            {
                // Reads are clamped to the last entry while the setter stores anything. Repeated
                // increments keep counting up, but every read past the end yields index 6, the
                // value 300.
                return Math.Min(ucLogChart.index_CoordinateScaleArray, ucLogChart.CoordinateScaleArray.Length - 1);
            }
            set
            {
                ucLogChart.index_CoordinateScaleArray = value;
            }
        }

		/// <summary>
		/// Series by name that receive points and are painted. AddLine keeps the first line given
		/// for a name and ignores later ones.
		/// </summary>
		private Dictionary<string, DLine> displayLines = new Dictionary<string, DLine>();

		/// <summary>
		/// A copy of each series made in AddLine through DLine's copy constructor, so it carries
		/// style but no samples.
		/// </summary>
		private Dictionary<string, DLine> lines = new Dictionary<string, DLine>();

		/// <summary>
		/// Lowest and highest sample by Y per series. AddPoint seeds both with the first point of a
		/// series it creates. AddPoints folds in each batch and uses the results for Stable
		/// auto-ranging.
		/// </summary>
		private Dictionary<string, DPoint> tempMin = new Dictionary<string, DPoint>();

		private Dictionary<string, DPoint> tempMax = new Dictionary<string, DPoint>();

		private TemperatureUnit tempUnit = TemperatureUnit.C;

        private DAxis _yAxisLeft;

        private DAxis _yAxisRight;

        private DAxis _xAxis;

        private bool _yAxisRightVisiable = true;

        public DAxis YAxisLeft
        {
            get
            {
                return this._yAxisLeft;
            }
            set
            {
                this._yAxisLeft = value;
            }
        }

        /// <summary>
        /// WinForms designer convention: returning false keeps this property out of
        /// designer-generated code.
        /// </summary>
        private bool ShouldSerializeYAxisLeft()
        {
            return false;
        }

        public DAxis YAxisRight
        {
            get
            {
                return this._yAxisRight;
            }
            set
            {
                this._yAxisRight = value;
            }
        }

        private bool ShouldSerializeYAxisRight()
        {
            return false;
        }

        public bool YAxisRightVisiable
        {
            get
            {
                return this._yAxisRightVisiable;
            }
            set
            {
                this._yAxisRightVisiable = value;
            }
        }

        private Color? leftAxisYForeColor = null;

        public Color LeftAxisYForeColoer
        {
            get
            {
                Color result;
                // When no color was set, the label color follows the control's ForeColor.
                if (!this.leftAxisYForeColor.HasValue)
                {
                    result = this.ForeColor;
                }
                else
                {
                    // Rebuilt from R, G and B only, so any alpha in the assigned color is dropped
                    // and labels are always drawn opaque.
                    result = Color.FromArgb(this.leftAxisYForeColor.Value.R, this.leftAxisYForeColor.Value.G, this.leftAxisYForeColor.Value.B);
                }
                return result;
            }
            set
            {
                this.leftAxisYForeColor = new Color?(value);
            }
        }

        private Color? rightAxisYForeColor = null;

        public Color RightAxisYForeColor
        {
            get
            {
                Color result;
                if (!this.rightAxisYForeColor.HasValue)
                {
                    result = this.ForeColor;
                }
                else
                {
                    result = Color.FromArgb(this.rightAxisYForeColor.Value.R, this.rightAxisYForeColor.Value.G, this.rightAxisYForeColor.Value.B);
                }
                return result;
            }
            set
            {
                this.rightAxisYForeColor = new Color?(value);
            }
        }

        public DAxis XAxis
        {
            get
            {
                return this._xAxis;
            }
            set
            {
                this._xAxis = value;
            }
        }

        private bool ShouldSerializeXAxis()
        {
            return false;
        }

        /// <summary>
        /// Width of one x page. See AddPoint for how it combines with XMaxSample.
        /// </summary>
        private int xPerPage = 1800;

        public int XPerPage
        {
            get
            {
                return this.xPerPage;
            }
            set
            {
                this.xPerPage = value;
            }
        }

        /// <summary>
        /// Once the x upper bound passes this value, each later page step moves the lower bound
        /// too, so the visible span stops growing.
        /// </summary>
        private int xMaxSample = 7200;

        public int XMaxSample
        {
            get
            {
                return this.xMaxSample;
            }
            set
            {
                this.xMaxSample = value;
            }
        }

        public TemperatureUnit TempUnit
        {
            get
            {
                return this.tempUnit;
            }
            set
            {
                this.tempUnit = value;
            }
        }

        private bool ShouldSerializeTempUnit()
        {
            return false;
        }

        public Size GridArea
        {
            get
            {
                // Control size minus margins. With the default margins (50, 25, 50, 25), a 600×300
                // control gives a 500×250 grid.
                return new Size(base.Width - this.Margins.Left - this.Margins.Right, base.Height - this.Margins.Top - this.Margins.Bottom);
            }
        }

        private Pen _gridPen = new Pen(LogChartGridClr, 1f);

        public Pen GridPen
        {
            get
            {
                return this._gridPen;
            }
            set
            {
                this._gridPen = value;
            }
        }

        private Pen _borderPen = new Pen(LogChartBorderClr, 2f);

        public Pen BorderPen
        {
            get
            {
                return this._borderPen;
            }
            set
            {
                this._borderPen = value;
            }
        }

		private Margin _margins = new Margin(50, 25, 50, 25);

        public Margin Margins
        {
            get
            {
                return this._margins;
            }
            set
            {
                this._margins = value;
            }
        }

        public LogStatus LogPaintStatus
        {
            get
            {
                return this.logPaintStatus;
            }
            // Raises OnLogPaintStatusChanged after storing the value, on every assignment, even
            // when the status is unchanged.
            private set
            {
                this.logPaintStatus = value;
                if (this.OnLogPaintStatusChanged != null)
                {
                    this.OnLogPaintStatusChanged(this.logPaintStatus);
                }
            }
        }

        /// <summary>
        /// X positions of vertical dashed markers drawn across the grid by OnPaint.
        /// </summary>
        private List<DPoint> splitLines = new List<DPoint>();

        private LogStatus logPaintStatus = LogStatus.Measure;

		private bool isAutoRange = false;

		/// <summary>
		/// In Measure and Control, a sample's Y is plotted as (Y − lower) / (upper − lower) × 100.
		/// With lower 20 and upper 120, a Y of 70 plots at 50. Equal bounds make the divisor zero.
		/// </summary>
		private double statusLowerCelsius = 0.0;

		private double statusUpperCelsius = 0.0;

		/// <summary>
		/// In Stable, a sample's Y is plotted as (Y − stable) × 1000. With stable 25.0, a Y of
		/// 25.012 plots at 12.
		/// </summary>
		private double statusStableCelsius = 0.0;

		/// <summary>
		/// Base bounds that MovingYAxis offsets from; they are not updated when the axis itself
		/// changes.
		/// </summary>
		private int lowerLocation = 0;

		private int upperLocation = 100;

		public bool IsAutoRange
		{
			get
			{
				return this.isAutoRange;
			}
			set
			{
				this.isAutoRange = value;
			}
		}

		public double StatusLowerCelsius
		{
			get
			{
				return this.statusLowerCelsius;
			}
			set
			{
				this.statusLowerCelsius = value;
			}
		}

		public double StatusUpperCelsius
		{
			get
			{
				return this.statusUpperCelsius;
			}
			set
			{
				this.statusUpperCelsius = value;
			}
		}

        public int LowerLocation
        {
            get
            {
                return this.lowerLocation;
            }
            set
            {
                this.lowerLocation = value;
            }
        }

        public int UpperLocation
        {
            get
            {
                return this.upperLocation;
            }
            set
            {
                this.upperLocation = value;
            }
        }

        public ucLogChart()
        {
            // The axes receive the grid size the control has at construction, before any later
            // resize.
            this.XAxis = new DAxis("Time", this.GridArea.Width, 5, 0.0, 1800.0, 1);
            this.YAxisLeft = new DAxis("°C", this.GridArea.Height, 4, 0.0, 100.0, 1);
            this.YAxisRight = new DAxis("%", this.GridArea.Height, 5, 0.0, 100.0, 0);
        }

        public void Clear()
        {
            // Removes all series, their min and max records and split markers, then repaints;
            // axes, status and the shared scale index are left as they are.
            this.splitLines.Clear();
            this.displayLines.Clear();
            this.lines.Clear();
            this.tempMax.Clear();
            this.tempMin.Clear();
            base.Invalidate();
        }

        public void AddPoint(string lineName, DPoint point, Color lineClr, int lineWidth, bool isLeftYAxis)
        {
            // A series unknown by name is created with the given style, and its min and max are
            // seeded with this point. A series first made through AddLine is not seeded here.
            if (!this.displayLines.ContainsKey(lineName))
            {
                this.AddLine(new DLine(lineName, lineClr, lineWidth, isLeftYAxis));
                this.tempMin.Add(lineName, point);
                this.tempMax.Add(lineName, point);
            }
            this.displayLines[lineName].Add(point);
            // Only one page step per call, even if the point lies several pages ahead. From
            // 0..1800, X = 1801 gives 0..3600; later steps give 5400, then 7200 (Lower still 0),
            // then 9000, which exceeds 7200 and moves Lower to 1800.
            if (point.X > this.XAxis.Upper)
            {
                this.XAxis.Upper += this.XPerPage;
                if (this.XAxis.Upper > this.XMaxSample)
                {
                    this.XAxis.Lower += this.XPerPage;
                }
                if (this.OnXAxisChanged != null)
                {
                    this.OnXAxisChanged(this.XAxis.Lower, this.XAxis.Upper);
                }
            }
            // Auto-ranging happens only in Stable; in Measure and Control, and when IsAutoRange is
            // off, the y-axes keep their bounds.
            if (this.IsAutoRange)
            {
                if (isLeftYAxis)
                {
                    switch (this.LogPaintStatus)
                    {
                        case LogStatus.Measure:
                        case LogStatus.Control:
                            break;
                        case LogStatus.Stable:
                            {
                                // Left axis: when the plotted deviation leaves the range, the
                                // range becomes ±3 × the current scale step and the step index
                                // advances. After SetLogChartStatusStable (±15, index 1), a
                                // deviation of 20 sets ±30 and index 2. The range grows by one
                                // step per point, however far out the point is.
                                if ((point.Y - this.statusStableCelsius) * 1000.0 > this.YAxisLeft.Upper)
                                {
                                    this.YAxisLeft.Lower = -(ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber);
                                    this.YAxisLeft.Upper = ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber;
                                    ucLogChart.Index_CoordinateScaleArray++;
                                }
                                else
                                {
                                    if ((point.Y - this.statusStableCelsius) * 1000.0 < this.YAxisLeft.Lower)
                                    {
                                        this.YAxisLeft.Lower = -(ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber);
                                        this.YAxisLeft.Upper = ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber;
                                        ucLogChart.Index_CoordinateScaleArray++;
                                    }
                                }
                                // Recomputed on every Stable point for this axis, whether or not
                                // the bounds changed.
                                this.YAxisLeft.GridCount = ucLogChart.GetGridCount(this.YAxisLeft.Upper - this.YAxisLeft.Lower);
                                break;
                            }
                    }
                }
                else
                {
                    switch (this.LogPaintStatus)
                    {
                        case LogStatus.Measure:
                        case LogStatus.Control:
                            break;
                        case LogStatus.Stable:
                            {
                                // Right axis: the bounds widen symmetrically by the excess rounded
                                // up to a multiple of 5. From 0..100, a deviation of 112 is 12
                                // over, so both sides move by 15, giving −15..115.
                                // GetGridCount(130) then returns 6.
                                if ((point.Y - this.statusStableCelsius) * 1000.0 > this.YAxisRight.Upper)
                                {
                                    double widening = Math.Ceiling(((point.Y - this.statusStableCelsius) * 1000.0 - this.YAxisRight.Upper) / 5.0) * 5.0;
                                    this.YAxisRight.Upper += widening;
                                    this.YAxisRight.Lower -= widening;
                                }
                                else
                                {
                                    if ((point.Y - this.statusStableCelsius) * 1000.0 < this.YAxisRight.Lower)
                                    {
                                        double widening = Math.Ceiling(Math.Abs(this.YAxisRight.Lower - (point.Y - this.statusStableCelsius) * 1000.0) / 5.0) * 5.0;
                                        this.YAxisRight.Lower -= widening;
                                        this.YAxisRight.Upper += widening;
                                    }
                                }
                                this.YAxisRight.GridCount = ucLogChart.GetGridCount(this.YAxisRight.Upper - this.YAxisRight.Lower);
                                break;
                            }
                    }
                }
            }
        }

        public void AddPoint(string lineName, DPoint point)
        {
            // Shorthand for a dark green, width-1 series on the left axis.
            this.AddPoint(lineName, point, Color.DarkGreen, 1, true);
        }

        public void AddPoints(string lineName, List<DPoint> points, Color lineClr, int lineWidth, bool isLeftYAxis)
        {
            // An empty batch is ignored entirely, including any x paging.
            if (points.Count != 0)
            {
                if (!this.displayLines.ContainsKey(lineName))
                {
                    this.AddLine(new DLine(lineName, lineClr, lineWidth, isLeftYAxis));
                }
                this.displayLines[lineName].AddRange(points);
                // Starts from the series' stored extremes, or from the first point of the batch if
                // none exist, so the scan yields lifetime lowest and highest values, not just this
                // batch's.
                DPoint lowest = this.tempMin.ContainsKey(lineName) ? this.tempMin[lineName] : points[0];
                DPoint highest = this.tempMax.ContainsKey(lineName) ? this.tempMax[lineName] : points[0];
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i].Y < lowest.Y)
                    {
                        lowest = points[i];
                    }
                    else
                    {
                        if (points[i].Y > highest.Y)
                        {
                            highest = points[i];
                        }
                    }
                }
                this.tempMin[lineName] = lowest;
                this.tempMax[lineName] = highest;
                // Paging looks only at the batch's last point, so batches are expected in
                // ascending X.
                if (points.Last<DPoint>().X > this.XAxis.Upper)
                {
                    this.XAxis.Upper += this.XPerPage;
                    if (this.XAxis.Upper > this.XMaxSample)
                    {
                        this.XAxis.Lower += this.XPerPage;
                    }
                    if (this.OnXAxisChanged != null)
                    {
                        this.OnXAxisChanged(this.XAxis.Lower, this.XAxis.Upper);
                    }
                }
                if (this.IsAutoRange)
                {
                    if (isLeftYAxis)
                    {
                        switch (this.LogPaintStatus)
                        {
                            case LogStatus.Measure:
                            case LogStatus.Control:
                                break;
                            case LogStatus.Stable:
                                {
                                    // Both checks run independently, so a batch that breaks both
                                    // bounds advances the step index twice and ends on the larger
                                    // range.
                                    if ((highest.Y - this.statusStableCelsius) * 1000.0 > this.YAxisLeft.Upper)
                                    {
                                        this.YAxisLeft.Lower = -(ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber);
                                        this.YAxisLeft.Upper = ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber;
                                        ucLogChart.Index_CoordinateScaleArray++;
                                    }
                                    if ((lowest.Y - this.statusStableCelsius) * 1000.0 < this.YAxisLeft.Lower)
                                    {
                                        this.YAxisLeft.Lower = -(ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber);
                                        this.YAxisLeft.Upper = ucLogChart.CoordinateScaleArray[ucLogChart.Index_CoordinateScaleArray] * UnilateralGridNumber;
                                        ucLogChart.Index_CoordinateScaleArray++;
                                    }
                                    this.YAxisLeft.GridCount = ucLogChart.GetGridCount(this.YAxisLeft.Upper - this.YAxisLeft.Lower);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        switch (this.LogPaintStatus)
                        {
                            case LogStatus.Measure:
                            case LogStatus.Control:
                                break;
                            case LogStatus.Stable:
                                {
                                    if ((highest.Y - this.statusStableCelsius) * 1000.0 > this.YAxisRight.Upper)
                                    {
                                        double widening = Math.Ceiling(((highest.Y - this.statusStableCelsius) * 1000.0 - this.YAxisRight.Upper) / 5.0) * 5.0;
                                        this.YAxisRight.Upper += widening;
                                        this.YAxisRight.Lower -= widening;
                                    }
                                    // This check compares against a Lower that the check above may
                                    // already have widened.
                                    if ((lowest.Y - this.statusStableCelsius) * 1000.0 < this.YAxisRight.Lower)
                                    {
                                        double widening = Math.Ceiling(Math.Abs(this.YAxisRight.Lower - (lowest.Y - this.statusStableCelsius) * 1000.0) / 5.0) * 5.0;
                                        this.YAxisRight.Lower -= widening;
                                        this.YAxisRight.Upper += widening;
                                    }
                                    this.YAxisRight.GridCount = ucLogChart.GetGridCount(this.YAxisRight.Upper - this.YAxisRight.Lower);
                                    break;
                                }
                        }
                    }
                }
            }
        }

        public bool RemovePoint(string lineName, int count)
        {
            bool result;
            if (!this.displayLines.ContainsKey(lineName))
            {
                result = false;
            }
            else
            {
                // Fails without change for an unknown series or when count exceeds the sample
                // total. Removes the last count samples from the end. A count of zero or less
                // removes nothing and returns true. Stored min and max and the axes are left
                // untouched.
                if (this.displayLines[lineName].Data.Count < count)
                {
                    result = false;
                }
                else
                {
                    int dataCount = this.displayLines[lineName].Data.Count;
                    for (int i = dataCount - 1; i >= dataCount - count; i--)
                    {
                        this.displayLines[lineName].Data.RemoveAt(i);
                    }
                    result = true;
                }
            }
            return result;
        }

        public void AddLine(DLine line)
        {
            // A name that already exists is ignored. The stored instance is the caller's own
            // object, so later changes to it show on the chart.
            if (!this.displayLines.ContainsKey(line.Name))
            {
                this.displayLines.Add(line.Name, line);
                this.lines.Add(line.Name, new DLine(line));
            }
        }

        public void AddSplitLine(DPoint point)
        {
            this.splitLines.Add(point);
        }

        public int GetLineCount()
        {
            // Counts hidden series as well.
            return this.displayLines.Values.Count;
        }

        public void SetLineVisible(string lineName, bool visible)
        {
            // Unknown names are ignored.
            if (this.displayLines.ContainsKey(lineName))
            {
                this.displayLines[lineName].Visible = visible;
            }
        }

        public bool IsContainLine(string lineName)
        {
            return this.displayLines.ContainsKey(lineName);
        }

        public void SetLogChartStatusControl(string title, double lowerCelsius, double upperCelsius)
        {
            // The status event fires before the axis and range below are replaced, so a handler
            // still sees the previous left axis. The right axis is not changed.
            this.LogPaintStatus = LogStatus.Control;
            this.YAxisLeft = new DAxis(title, this.GridArea.Height, 4, 0.0, 100.0, 1);
            this.statusLowerCelsius = lowerCelsius;
            this.statusUpperCelsius = upperCelsius;
        }

        public void SetLogChartStatusMeasure(string title, double lowerCelsius, double upperCelsius)
        {
            this.LogPaintStatus = LogStatus.Measure;
            this.YAxisLeft = new DAxis(title, this.GridArea.Height, 4, 0.0, 100.0, 1);
            this.statusLowerCelsius = lowerCelsius;
            this.statusUpperCelsius = upperCelsius;
        }

        public void SetLogChartStatusStable(string title, double stableCelsius)
        {
            // Stable starts at the first scale step: the left axis spans −15..15 (3 × 5 each
            // side), with 6 grid cells and the shared index at 1 for the next widening.
            this.LogPaintStatus = LogStatus.Stable;
            ucLogChart.Index_CoordinateScaleArray = 1;
            this.YAxisLeft = new DAxis(title, this.GridArea.Height, 6, -(UnilateralGridNumber * ucLogChart.CoordinateScaleArray[0]), UnilateralGridNumber * ucLogChart.CoordinateScaleArray[0], 0);
            this.statusStableCelsius = stableCelsius;
        }

        public void MovingYAxis(MovingDirection direction, double AmountOfChange)
        {
            // Bounds are set from the stored locations rather than from the current axis, so
            // repeated calls with the same amount do not accumulate. With locations 0..100, up by
            // 10 gives 10..110. None leaves the axis alone.
            switch (direction)
            {
                case MovingDirection.up:
                    {
                        this.YAxisLeft.Upper = this.upperLocation + AmountOfChange;
                        this.YAxisLeft.Lower = this.lowerLocation + AmountOfChange;
                        break;
                    }
                case MovingDirection.Down:
                    {
                        this.YAxisLeft.Upper = this.upperLocation - AmountOfChange;
                        this.YAxisLeft.Lower = this.lowerLocation - AmountOfChange;
                        break;
                    }
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // All drawing goes to an off-screen bitmap that is copied to the screen once at the
            // end; with the empty OnPaintBackground this avoids a separate erase.
            Bitmap bitmap = new Bitmap(base.Width, base.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(this.BackColor);
            Rectangle rect = new Rectangle(this.Margins.Left, this.Margins.Top, base.Width - this.Margins.Left - this.Margins.Right, base.Height - this.Margins.Top - this.Margins.Bottom);
            // The plot area has its own bitmap with its origin at the grid's top-left corner, so
            // grid lines and series use grid-relative pixels and anything outside is clipped. It
            // is placed at the margins afterwards.
            Bitmap gridBitmap = new Bitmap(this.GridArea.Width, this.GridArea.Height);
            Graphics gridGraphics = Graphics.FromImage(gridBitmap);
            try
            {
                gridGraphics.Clear(this.BackColor);
                SolidBrush brush = new SolidBrush(this.ForeColor);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                for (int i = 0; i <= this.XAxis.GridCount; i++)
                {
                    gridGraphics.DrawLine(this.GridPen, i * this.XAxis.GridPixels, rect.Bottom, i * this.XAxis.GridPixels, 0);
                    // Each x label shows Lower + i × GridPixels × Scale and is centred under its
                    // grid line, below the grid.
                    graphics.DrawString(this.XAxis.Format(this.XAxis.Lower + i * this.XAxis.GridPixels * this.XAxis.Scale, true), this.Font, brush, new RectangleF((float)(i * this.XAxis.GridPixels + this.Margins.Left - this.XAxis.GridPixels / 2), (float)(base.Height - this.Margins.Bottom + 5), (float)this.XAxis.GridPixels, (float)this.Margins.Bottom), format);
                }
                graphics.DrawString(this.YAxisLeft.Title, this.Font, new SolidBrush(this.LeftAxisYForeColoer), new RectangleF((float)this.Margins.Left, 0f, (float)this.Margins.Left, (float)this.Margins.Top), format);
                for (int i = 0; i <= this.YAxisLeft.GridCount; i++)
                {
                    gridGraphics.DrawLine(this.GridPen, 0, i * this.YAxisLeft.GridPixels, this.GridArea.Width, i * this.YAxisLeft.GridPixels);
                    // Y labels count down from Upper, so the top grid line carries the largest
                    // value.
                    graphics.DrawString(this.YAxisLeft.Format(this.YAxisLeft.Upper - i * this.YAxisLeft.GridPixels * this.YAxisLeft.Scale, false), this.Font, new SolidBrush(this.LeftAxisYForeColoer), new RectangleF(0f, (float)(i * this.YAxisLeft.GridPixels + this.Margins.Top / 2 - 5), (float)(this.Margins.Left - 5), (float)this.YAxisLeft.GridPixels), format);
                }
                if (this.YAxisRightVisiable)
                {
                    graphics.DrawString(this.YAxisRight.Title, this.Font, new SolidBrush(this.RightAxisYForeColor), new RectangleF((float)(base.Width - this.Margins.Right * 2), 0f, (float)this.Margins.Right, (float)this.Margins.Top), format);
                    // The right axis gets labels only; horizontal grid lines come from the left
                    // axis.
                    for (int i = 0; i <= this.YAxisRight.GridCount; i++)
                    {
                        graphics.DrawString(this.YAxisRight.Format(this.YAxisRight.Upper - i * this.YAxisRight.GridPixels * this.YAxisRight.Scale, false), this.Font, new SolidBrush(this.RightAxisYForeColor), new RectangleF((float)(base.Width - this.Margins.Right), (float)(i * this.YAxisRight.GridPixels + this.Margins.Top / 2), (float)(this.Margins.Right - 5), (float)this.YAxisRight.GridPixels), format);
                    }
                }
                gridGraphics.DrawLine(this.BorderPen, 0, this.GridArea.Height, this.GridArea.Width, this.GridArea.Height);
                gridGraphics.DrawLine(this.BorderPen, 0, 0, this.GridArea.Width, 0);
                gridGraphics.DrawLine(this.BorderPen, this.GridArea.Width, this.GridArea.Height, this.GridArea.Width, 0);
                gridGraphics.DrawLine(this.BorderPen, 0, this.GridArea.Height, 0, 0);
                using (Dictionary<string, DLine>.ValueCollection.Enumerator enumerator = this.displayLines.Values.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        DLine line = enumerator.Current;
                        int i = 0;
                        if (line.Visible)
                        {
                            List<Point> pixels = new List<Point>(line.Data.Count);
                            // Skips ahead to the first visible sample by probing the midpoint of
                            // the remaining samples and jumping there while it lies left of Lower.
                            // This assumes samples are in ascending X. The check that the last
                            // sample is past Lower ensures the probe stops before the end.
                            if (line.Data.Count > 0 && line.Data.Last<DPoint>().X > this.XAxis.Lower)
                            {
                                while (line.Data[i + (line.Data.Count - i) / 2].X < this.XAxis.Lower)
                                {
                                    i += (line.Data.Count - i) / 2;
                                }
                            }
                            for (; i < line.Data.Count; i++)
                            {
                                // A sample just left of Lower is kept when its successor is
                                // visible, so the segment entering from the left edge is still
                                // drawn.
                                if (line.Data[i].X >= this.XAxis.Lower || (i < line.Data.Count - 1 && line.Data[i + 1].X >= this.XAxis.Lower))
                                {
                                    if (!(line.Data[i].X > this.XAxis.Upper && (i < 1 || line.Data[i - 1].X <= this.XAxis.Upper)))
                                    {
                                        // Converts axis units to grid pixels by dividing the
                                        // offset from Lower by Scale.
                                        int x = (int)((line.Data[i].X - this.XAxis.Lower) / this.XAxis.Scale);
                                        int y = 0;
                                        switch (this.LogPaintStatus)
                                        {
                                            case LogStatus.Measure:
                                            case LogStatus.Control:
                                                {
                                                    if (line.IsYAxisLeft)
                                                    {
                                                        // Pixel y grows downward, so the scaled value is
                                                        // subtracted from the grid height.
                                                        y = this.GridArea.Height - (int)(((line.Data[i].Y - this.statusLowerCelsius) / (this.statusUpperCelsius - this.statusLowerCelsius) * 100.0 - this.YAxisLeft.Lower) / this.YAxisLeft.Scale);
                                                    }
                                                    else
                                                    {
                                                        y = this.GridArea.Height - (int)(((line.Data[i].Y - this.statusLowerCelsius) / (this.statusUpperCelsius - this.statusLowerCelsius) * 100.0 - this.YAxisRight.Lower) / this.YAxisRight.Scale);
                                                    }
                                                    break;
                                                }
                                            case LogStatus.Stable:
                                                {
                                                    if (line.IsYAxisLeft)
                                                    {
                                                        y = this.GridArea.Height - (int)(((line.Data[i].Y - this.statusStableCelsius) * 1000.0 - this.YAxisLeft.Lower) / this.YAxisLeft.Scale);
                                                    }
                                                    else
                                                    {
                                                        y = this.GridArea.Height - (int)(((line.Data[i].Y - this.statusStableCelsius) * 1000.0 - this.YAxisRight.Lower) / this.YAxisRight.Scale);
                                                    }
                                                    break;
                                                }
                                        }
                                        pixels.Add(new Point(x, y));
                                    }
                                }
                            }
                            // DrawLines needs at least two points; series with fewer visible
                            // samples are not drawn.
                            if (pixels.Count > 1)
                            {
                                gridGraphics.DrawLines(line.LinePen, pixels.ToArray());
                            }
                        }
                    }
                }
                for (int i = 0; i < this.splitLines.Count; i++)
                {
                    // Each marker gets a new dashed pen in the border color, drawn across the full
                    // grid height at its mapped X.
                    Pen pen = new Pen(LogChartBorderClr);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    int splitX = (int)((this.splitLines[i].X - this.XAxis.Lower) / this.XAxis.Scale);
                    gridGraphics.DrawLine(pen, splitX, this.GridArea.Height, splitX, 0);
                }
            }
            finally
            {
                // The grid graphics object is released even if drawing throws; the bitmaps and
                // outer graphics are released only on the normal path.
                if (gridGraphics != null)
                {
                    gridGraphics.Dispose();
                }
            }
            graphics.DrawImage(gridBitmap, this.Margins.Left, this.Margins.Top);
            gridBitmap.Dispose();
            e.Graphics.DrawImage(bitmap, 0, 0);
            bitmap.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Takes an axis range and returns an even number of grid cells. It first tries a step of
        /// 5; if that gives more than 6 cells, it tries the scale table from 10 upward until the
        /// count is 6 or fewer or the table runs out. Odd counts round up: 25 gives 5, then 6. 130
        /// gives 26, then 13, then 6. 3000 runs out at 300 and returns 10, so the result can exceed
        /// 6.
        /// </summary>
        private static int GetGridCount(double height)
        {
            int gridCount = (int)(height / 5.0);
            int maxGridCount = 6;
            int result;
            if (gridCount <= maxGridCount)
            {
                if (gridCount % 2 != 0)
                {
                    result = gridCount + 1;
                }
                else
                {
                    result = gridCount;
                }
            }
            else
            {
                int scaleIndex = 1;
                while (gridCount > maxGridCount)
                {
                    if (scaleIndex > ucLogChart.CoordinateScaleArray.Length - 1)
                    {
                        break;
                    }
                    gridCount = (int)(height / ucLogChart.CoordinateScaleArray[scaleIndex]);
                    scaleIndex++;
                }
                if (gridCount % 2 != 0)
                {
                    result = gridCount + 1;
                }
                else
                {
                    result = gridCount;
                }
            }
            return result;
        }

        /// <summary>
        /// Left empty because OnPaint covers the whole control with a bitmap already cleared to
        /// BackColor.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Number of scale steps on each side of zero for the Stable left axis.
        /// </summary>
        private const int UnilateralGridNumber = 3;

        public event XAxisChangedEvendHandler OnXAxisChanged;

        public event LogPaintStatusChangedEventHandler OnLogPaintStatusChanged;
    }
}
