/*
 * Draws a trend chart of named lines, point markers and dashed horizontal split lines over a
 * labelled grid. Lines live in a DataSeries keyed by name and markers in a list. Two Axis objects
 * turn values into pixel offsets within the plot rectangle left inside Padding. Layout must run
 * whenever the plot size changes so the axes know their pixel lengths; the constructor, the
 * Padding setter and OnResize do this. Every change calls Invalidate, and OnPaint renders the
 * whole chart into an off-screen bitmap before copying it to the screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// The trend chart of a switch test: value curves over time, marks where a switch acted and
    /// dashed split lines at set values, over a grid. A scrolling X axis moves on as points come,
    /// keeping the newest point SplitAreaScale of the plot width from the right edge.
    /// </summary>
    public class ucSwitchChart : ucBaseControl
    {
        private readonly DataSeries series = new DataSeries();
        private readonly List<Marker> markers = new List<Marker>();
        private readonly Axis axisX = new Axis();
        private readonly Axis axisY = new Axis();
        /// <summary>
        /// Left, top, right and bottom margins around the plot. They leave room for the Y labels on
        /// the left, the titles on top, and the X labels and axis title below.
        /// </summary>
        private Padding padding = new Padding(60, 25, 10, 50);
        /// <summary>
        /// Share of the plot width kept free to the right of the newest point while the X axis
        /// scrolls. AddPoint clamps it to the range 0 to 1.
        /// </summary>
        private double splitAreaScale = 0.2;
        private bool border = true;
        private string title;

        public ucSwitchChart()
        {
            Size = new Size(530, 310);
            Font = new Font("Arial", 12f, FontStyle.Regular);
            BackColor = ThemesManager.Theme.SwitchChartBackClr;
            ForeColor = ThemesManager.Theme.SwitchChartForeClr;
            GridPen = new Pen(ThemesManager.Theme.SwitchChartGridClr);
            BorderPen = new Pen(ThemesManager.Theme.SwitchChartBorderClr);
            Layout();
        }

        public Axis AxisX { get { return axisX; } }
        public Axis AxisY { get { return axisY; } }
        public List<Marker> Markers { get { return markers; } }
        public Pen GridPen { get; private set; }
        public Pen BorderPen { get; private set; }

        public new Padding Padding
        {
            get { return padding; }
            set { padding = value; Layout(); Invalidate(); }
        }

        public double SplitAreaScale
        {
            get { return splitAreaScale; }
            set { splitAreaScale = value; Invalidate(); }
        }

        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        public string Title
        {
            get { return title; }
            set { title = value; Invalidate(); }
        }

        private Rectangle PlotRect
        {
            // With the default 530 by 310 size and the default padding, the plot is 460 by 235 at
            // (60, 25). Math.Max keeps the width and height at least 1 when the control is smaller
            // than its padding.
            get { return new Rectangle(padding.Left, padding.Top, Math.Max(1, Width - padding.Left - padding.Right), Math.Max(1, Height - padding.Top - padding.Bottom)); }
        }

        /// <summary>
        /// Hides the inherited Layout member. It only copies the plot size into the two axes.
        /// </summary>
        private new void Layout()
        {
            axisX.PixelLength = PlotRect.Width;
            axisY.PixelLength = PlotRect.Height;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Layout();
        }

        /// <summary>
        /// Removes every curve, mark and split line.
        /// </summary>
        public void Clear()
        {
            series.Clear();
            markers.Clear();
            // Returns a scrolled X axis to its starting offset, so new points start again from the
            // left.
            axisX.OffsetValue = axisX.OffsetValueLower;
            Invalidate();
        }

        /// <summary>
        /// Adds a point to the curve name, which is made with color and width at its first point.
        /// </summary>
        public void AddPoint(string name, Color color, int width, DataPoint point)
        {
            ILine line;
            // Pen colour and width are fixed by the first point of a name; later calls for the
            // same name ignore color and width.
            if (!series.TryGetValue(name, out line))
            {
                line = new CurveLine(name, new Pen(color, width), LineStyle.None);
                series.Add(name, line);
            }
            line.Add(point);
            if (axisX.IsScroll)
            {
                // keep is how far, in axis units, the newest point may lie past Start. With Scale
                // 0.5, PixelLength 460 and SplitAreaScale 0.2, keep is 0.5 * 460 * 0.8 = 184.
                double keep = axisX.Scale * axisX.PixelLength * (1 - Math.Min(1, Math.Max(0, splitAreaScale)));
                if (point.X - axisX.Start > keep)
                {
                    // Shifts the window so the point sits keep units past the new start. In the
                    // example, a point at X 200 with MinimumValue 0 gives OffsetValue 16.
                    axisX.OffsetValue = point.X - keep - axisX.MinimumValue;
                }
            }
            Invalidate();
        }

        public void AddMarker(double x, double y, MarkerStyle style, Color color)
        {
            markers.Add(new Marker(x, y, style, color));
            Invalidate();
        }

        public void AddSplitLine(string name, double value, Color color)
        {
            Pen pen = new Pen(color);
            pen.DashStyle = DashStyle.Dash;
            CurveLine line = new CurveLine(name, pen, LineStyle.Horizontal);
            line.Value = value;
            // Indexer assignment replaces any line already stored under that name, so calling
            // again with the same name moves the split line.
            series[name] = line;
            Invalidate();
        }

        private PointF ToScreen(Rectangle plot, double x, double y)
        {
            // Screen Y grows downward, so Y pixels are subtracted from the plot bottom.
            return new PointF(plot.Left + axisX.ToPixel(x), plot.Bottom - axisY.ToPixel(y));
        }

        private void DrawAxes(Graphics g, Rectangle plot)
        {
            for (int i = 0; i <= axisX.Divisions; i++)
            {
                // Integer arithmetic spreads the grid lines over the plot. A 460-pixel plot with 5
                // divisions gets lines at 0, 92, 184, 276, 368 and 460. Divisions must be above
                // zero.
                int x = plot.Left + plot.Width * i / axisX.Divisions;
                g.DrawLine(GridPen, x, plot.Top, x, plot.Bottom);
                // Each X label is an 80-pixel box centred on its grid line, just under the plot.
                GraphicsHelper.DrawString(g, axisX.Format(axisX.Start + (axisX.End - axisX.Start) * i / axisX.Divisions), Font, ForeColor, new Rectangle(x - 40, plot.Bottom + 2, 80, 20), Alignment.TopCenter);
            }
            for (int i = 0; i <= axisY.Divisions; i++)
            {
                int y = plot.Bottom - plot.Height * i / axisY.Divisions;
                g.DrawLine(GridPen, plot.Left, y, plot.Right, y);
                GraphicsHelper.DrawString(g, axisY.Format(axisY.Start + (axisY.End - axisY.Start) * i / axisY.Divisions), Font, ForeColor, new Rectangle(0, y - 10, plot.Left - 4, 20), Alignment.MiddleRight);
            }
            GraphicsHelper.DrawString(g, axisX.Title, Font, ForeColor, new Rectangle(plot.Left, plot.Bottom + 22, plot.Width, 22), Alignment.TopCenter);
            GraphicsHelper.DrawString(g, axisY.Title, Font, ForeColor, new Rectangle(0, 0, plot.Left + 40, padding.Top), Alignment.MiddleLeft);
            GraphicsHelper.DrawString(g, Title, Font, ForeColor, new Rectangle(plot.Left, 0, plot.Width, padding.Top), Alignment.MiddleCenter);
            if (Border)
            {
                g.DrawRectangle(BorderPen, plot);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing into a bitmap and copying it once avoids flicker while the chart repaints on
            // every new point.
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(BackColor);
                    Rectangle plot = PlotRect;
                    DrawAxes(g, plot);
                    // Clipping to the plot keeps curves and markers outside the visible axis range
                    // off the labels and margins.
                    g.SetClip(plot);
                    foreach (ILine line in series.Values)
                    {
                        CurveLine curve = line as CurveLine;
                        // Split lines span the full plot width. Point curves are drawn only once
                        // they have two points, because DrawLines needs at least two.
                        if (line.Style == LineStyle.Horizontal)
                        {
                            // Only the Y of a horizontal line matters, so X is passed as 0.
                            float y = ToScreen(plot, 0, line.Value).Y;
                            g.DrawLine(line.Pen, plot.Left, y, plot.Right, y);
                        }
                        else if (curve != null && curve.Points.Count > 1)
                        {
                            PointF[] points = new PointF[curve.Points.Count];
                            for (int i = 0; i < points.Length; i++)
                            {
                                points[i] = ToScreen(plot, curve.Points[i].X, curve.Points[i].Y);
                            }
                            g.DrawLines(line.Pen, points);
                        }
                    }
                    foreach (Marker marker in markers)
                    {
                        PointF p = ToScreen(plot, marker.X, marker.Y);
                        using (SolidBrush brush = new SolidBrush(marker.Color))
                        {
                            if (marker.Style == MarkerStyle.Round)
                            {
                                // Markers are 10-pixel shapes centred on their point. Styles other
                                // than Round and Square draw nothing.
                                g.FillEllipse(brush, p.X - 5, p.Y - 5, 10, 10);
                            }
                            else if (marker.Style == MarkerStyle.Square)
                            {
                                g.FillRectangle(brush, p.X - 5, p.Y - 5, 10, 10);
                            }
                        }
                    }
                    g.ResetClip();
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// Left empty because OnPaint covers the whole client area with the bitmap, so erasing
        /// first would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
