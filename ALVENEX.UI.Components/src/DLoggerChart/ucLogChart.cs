/*
 * Draws a live-updating line chart of named series on a time X axis with left and right value Y
 * axes. For each series it keeps both the points shown and a thinned copy holding only the
 * extremes of each bin of samples. AddPoint appends each sample to the shown series and folds it
 * into the current bin's minimum and maximum. When a bin closes, those two extremes go to the
 * thinned series, which then replaces the shown series; AddPoint also widens the axes to fit the
 * sample. OnPaint renders grid, labels, series and split lines off-screen and copies the result to
 * the screen in one step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Linq;

using ALVENEX.Resources;
using ALVENEX.Windows.Forms;



namespace ALVENEX.UI.Components.DLoggerChart
{
	public partial class ucLogChart : ucUserControl
	{
		/// <summary>
		/// Series by name as drawn by OnPaint; receives every raw sample, then is overwritten by
		/// the thinned series each time a bin closes.
		/// </summary>
		Dictionary<string, DLine> displayLines = new Dictionary<string, DLine>();
		/// <summary>
		/// Thinned series by name holding only bin extremes; entries are created only by AddPoint,
		/// and GetFeatureData reads from here.
		/// </summary>
		Dictionary<string, DLine> lines = new Dictionary<string, DLine>();
		private int featureSample = 400;

		/// <summary>
		/// Position of the next sample within the current bin for each series; 0 means the next
		/// sample opens a new bin.
		/// </summary>
		Dictionary<string, int> fCount = new Dictionary<string, int>();
		/// <summary>
		/// Samples since the thinned series was last collapsed; acted on only when FeatureSample
		/// exceeds 400.
		/// </summary>
		Dictionary<string, int> FCount = new Dictionary<string, int>();
		/// <summary>
		/// Lowest-Y and highest-Y samples seen so far in the current bin for each series.
		/// </summary>
		Dictionary<string, DPoint> tempMin = new Dictionary<string, DPoint>();
		Dictionary<string, DPoint> tempMax = new Dictionary<string, DPoint>();
		DAxis _yAxisLeft;
		DAxis _yAxisRight;
		DAxis _xAxis;
		bool _yAxisRightVisiable = true;
		Pen _gridPen = new Pen(ThemesManager.Theme.LogChartGridClr, 1f);
		Pen _borderPen = new Pen(ThemesManager.Theme.LogChartBorderClr, 2f);
		Margin _margins = new Margin(50, 25, 50, 25);
		/// <summary>
		/// Bin size used by AddPoint: FeatureSample capped at 400, so 1000 gives 400 while 250
		/// stays 250.
		/// </summary>
		int featureCount
		{
			get
			{
				if (FeatureSample > 400)
					return 400;
				return FeatureSample;
			}
		}
		
		Color? leftAxisYForeColor = null;
		Color? rightAxisYForeColor = null;
		
		[DescriptionAttribute("keep the feature data above 120 ps "),
		BrowsableAttribute(false), DefaultValue(500),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int FeatureSample
		{
			get
			{
				return featureSample;
			}
			set
			{
				featureSample = value;
			}
		}
		
		[DescriptionAttribute("set y axis Left"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DAxis YAxisLeft
		{
			get
			{
				return _yAxisLeft;
			}
			set
			{
				_yAxisLeft = value;
			}
		}
		/// <summary>
		/// Returning false keeps the designer from writing this axis into generated code, so an
		/// instance starts with the axis built in the constructor.
		/// </summary>
		private bool ShouldSerializeYAxisLeft()
		{
			return false;
		}

		[DescriptionAttribute("set y axis Right"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DAxis YAxisRight
		{
			get
			{
				return _yAxisRight;
			}
			set
			{
				_yAxisRight = value;
			}
		}
		private bool ShouldSerializeYAxisRight()
		{
			return false;
		}

		[DescriptionAttribute("Y right Axis Visiable")]
		public bool YAxisRightVisiable
		{
			get
			{
				return _yAxisRightVisiable;
			}
			set
			{
				_yAxisRightVisiable = value;
			}
		}
		[DescriptionAttribute("Left ForeColer Y Axis")]
		public Color LeftAxisYForeColoer
		{
			get
			{
				// With a stored color, returns its RGB as a fully opaque color, dropping alpha;
				// with none, falls back to the control's ForeColor.
				if (leftAxisYForeColor == null)
					return this.ForeColor;
				return Color.FromArgb(leftAxisYForeColor.Value.R, leftAxisYForeColor.Value.G, leftAxisYForeColor.Value.B);
			}
			set
			{
				leftAxisYForeColor = value;
			}
		}

		[DescriptionAttribute("Right ForeColer Y Axis")]
		public Color RightAxisYForeColor
		{
			get
			{
				if (rightAxisYForeColor == null)
					return this.ForeColor;
				return Color.FromArgb(rightAxisYForeColor.Value.R, rightAxisYForeColor.Value.G, rightAxisYForeColor.Value.B);
			}
			set
			{
				rightAxisYForeColor = value;
			}
		}

		[DescriptionAttribute("set X axis"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DAxis XAxis
		{
			get
			{
				return _xAxis;
			}
			set
			{
				_xAxis = value;
			}
		}
		private bool ShouldSerializeXAxis()
		{
			return false;
		}

		[DescriptionAttribute("Get grid area"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Size GridArea
		{
			get
			{
				// Width and height of the plot area inside the margins; this can be zero or
				// negative on a small control, which OnPaint checks before drawing.
				return new Size(this.Width - Margins.Left - Margins.Right, this.Height - Margins.Top - Margins.Bottom);
			}
		}

		[DescriptionAttribute("set grid pen"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Pen GridPen
		{
			get
			{
				return _gridPen;
			}
			set
			{
				_gridPen = value;
			}
		}

		[DescriptionAttribute("set border pen"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Pen BorderPen
		{
			get
			{
				return _borderPen;
			}
			set
			{
				_borderPen = value;
			}
		}

		[DescriptionAttribute("set margin"),
		BrowsableAttribute(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Margin Margins
		{
			get
			{
				return _margins;
			}
			set
			{
				_margins = value;
			}
		}

		#region constructor

		/// <summary>
		/// create a new instance of this control
		/// </summary>
		public ucLogChart()
		{
			XAxis = new DAxis("Time", GridArea.Width, 5, 0, 600, 1);
			YAxisLeft = new DAxis("°C", GridArea.Height, 4, -30, 150, 2);
			YAxisRight = new DAxis("%", GridArea.Height, 5, 0, 100, 0);
		}

		#endregion

		#region methods
		public void Clear()
		{
			// Empties both series stores, the bin state and the split lines together, because
			// AddPoint expects a name's entries in lines, fCount, FCount, tempMin and tempMax to
			// exist as a set.
			splitLines.Clear();
			displayLines.Clear();
			lines.Clear();
			fCount.Clear();
			FCount.Clear();
			tempMax.Clear();
			tempMin.Clear();
			Invalidate();
		}

		/// <summary>
		/// Add datum point to curve
		/// </summary>
		public void AddPoint(string lineName, DPoint point, Color lineClr, int lineWidth, bool isLeftYAxis)
		{
			// Two separate checks are needed because AddLine can put a name in displayLines
			// without creating its thinned entry or bin state.
			if (!displayLines.ContainsKey(lineName))
			{
				displayLines.Add(lineName, new DLine(lineName, lineClr, lineWidth, isLeftYAxis));
			}
			if (!lines.ContainsKey(lineName))
			{
				lines.Add(lineName, new DLine(lineName, lineClr, lineWidth, isLeftYAxis));
				fCount.Add(lineName, 0);
				FCount.Add(lineName, 0);
				// A new series seeds its bin extremes with its first sample.
				tempMin.Add(lineName, point);
				tempMax.Add(lineName, point);
			}

			displayLines[lineName].Add(point);
			FCount[lineName]++;
			// When FeatureSample is above 400, the thinned series collapses every FeatureSample
			// samples to its first point plus its overall lowest and highest points in X order;
			// with 1000, this happens after every 1000 samples.
			if (FeatureSample > 400)
			{
				if (FCount[lineName] >= FeatureSample)
				{
					FCount[lineName] = 0;
					DPoint min = lines[lineName].Data[0];
					DPoint max = lines[lineName].Data[0];
					for (int i = 0; i < lines[lineName].Data.Count; i++)
					{
						if (min.Y > lines[lineName].Data[i].Y)
						{
							min = lines[lineName].Data[i];
						}
						if (max.Y < lines[lineName].Data[i].Y)
						{
							max = lines[lineName].Data[i];
						}
					}
					DPoint start = lines[lineName].Data[0];
					lines[lineName].Data.Clear();
					lines[lineName].Add(start);
					if (min.X < max.X)
					{
						lines[lineName].Add(min);
						lines[lineName].Add(max);
					}
					else
					{
						lines[lineName].Add(max);
						lines[lineName].Add(min);
					}
				}
			}
			// The sample seen at fCount 0 opens a bin and the next featureCount - 1 samples update
			// its extremes. With a featureCount of 400, a bin therefore closes on every 400th
			// sample and adds two points.
			if (fCount[lineName] == 0)
			{
				tempMin[lineName] = point;
				tempMax[lineName] = point;
				fCount[lineName]++;
			}
			else if (fCount[lineName] < featureCount && featureCount > 0)
			{
				if (tempMin[lineName].Y > point.Y)
				{
					tempMin[lineName] = point;
				}
				if (tempMax[lineName].Y < point.Y)
				{
					tempMax[lineName] = point;
				}
				// The two extremes are appended in X order so the thinned series stays sorted by
				// X, which OnPaint's forward search depends on.
				if (fCount[lineName] == featureCount - 1)
				{
					fCount[lineName] = 0;
					if (tempMin[lineName].X < tempMax[lineName].X)
					{
						lines[lineName].Add(tempMin[lineName]);
						lines[lineName].Add(tempMax[lineName]);
					}
					else
					{
						lines[lineName].Add(tempMax[lineName]);
						lines[lineName].Add(tempMin[lineName]);
					}
					displayLines[lineName].Data.Clear();
					displayLines[lineName].Data.AddRange(lines[lineName].Data);
				}
				else
				{
					fCount[lineName]++;
				}
			}

			// update axis boundaries
			// X
			if (point.X > XAxis.Upper)
			{
				// The X range grows to end exactly at the sample; because of the else, one sample
				// moves at most one bound.
				XAxis.Upper += point.X - XAxis.Upper;
			}
			else if (point.X < XAxis.Lower)
			{
				XAxis.Lower += point.X - XAxis.Lower;
			}

			// Y
			if (isLeftYAxis)
			{
				if (point.Y > YAxisLeft.Upper)
				{
					// Y bounds move past the sample by 2 units of headroom, so with Upper at 150 a
					// sample at 160 makes it 162.
					YAxisLeft.Upper += point.Y - YAxisLeft.Upper + 2;
				}
				else if (point.Y < YAxisLeft.Lower)
				{
					YAxisLeft.Lower += point.Y - YAxisLeft.Lower - 2;
				}
			}
			else
			{
				if (point.Y > YAxisRight.Upper)
				{
					YAxisRight.Upper += point.Y - YAxisRight.Upper + 2;
				}
				else if (point.Y < YAxisRight.Lower)
				{
					YAxisRight.Lower += point.Y - YAxisRight.Lower - 2;
				}
			}
		}

		/// <summary>
		/// Add line to chart
		/// </summary>
		public void AddLine(DLine line)
		{
			// The series is added for drawing only and gets no thinned entry or bin state, so
			// GetFeatureData needs the name to have gone through AddPoint too.
			if (!displayLines.ContainsKey(line.Name))
				displayLines.Add(line.Name, line);
		}

		List<DPoint> splitLines = new List<DPoint>();
		/// <summary>
		/// Add a vertical line
		/// </summary>
		/// <param name="point"></param>
		public void AddSplitLine(DPoint point)
		{
			// Each split point is drawn as a dashed vertical line at its X and is removed only by
			// Clear.
			splitLines.Add(point);
		}

		/// <summary>
		/// Get line count
		/// </summary>
		public int GetLineCount()
		{
			return displayLines.Values.Count;
		}

		/// <summary>
		/// set visible
		/// </summary>
		public void SetLineVisible(string lineName, bool visible)
		{
			if (displayLines.ContainsKey(lineName))
			{
				displayLines[lineName].Visible = visible;
			}
		}

		/// <summary>
		/// get
		/// </summary>
		public bool IsContainLine(string lineName)
		{
			if (!displayLines.ContainsKey(lineName))
				return false;
			return true;
		}

		/// <summary>
		/// 获取特征数据
		/// </summary>
		public DLine GetFeatureData(string lineName)
		{
			// Throws KeyNotFoundException for a name never passed to AddPoint; appends the latest
			// shown sample as the series' end point before returning it.
			DLine line = lines[lineName];
			line.Add(displayLines[lineName].Data[displayLines[lineName].Data.Count - 1]);
			return line;
		}
		#endregion

		#region overrode method
		/// <summary>
		/// OnPaint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is drawn when the margins leave no plot area, since a bitmap of zero or
			// negative size cannot be created.
			if (GridArea.Width <= 0 || GridArea.Height <= 0)
			{
				e.Graphics.Clear(this.BackColor);
				return;
			}
			// 所有的控制界面
			Bitmap control = new Bitmap(this.Width, this.Height);
			// Everything is composed on an off-screen bitmap of the whole control and copied to
			// the screen once at the end. Together with the empty OnPaintBackground, this avoids
			// flicker.
			Graphics g_control = Graphics.FromImage(control);
			g_control.Clear(this.BackColor);

			Rectangle r = new Rectangle(Margins.Left, Margins.Top, this.Width - Margins.Left - Margins.Right, this.Height - Margins.Top - Margins.Bottom);
			// Grid, border, series and split lines go on a bitmap the size of the plot area, so
			// their coordinates start at 0,0 and anything outside is clipped. The bitmap is then
			// placed at the margin offset.
			Bitmap bitmapGrid = new Bitmap(GridArea.Width, GridArea.Height);
			Graphics g = Graphics.FromImage(bitmapGrid);

			try
			{
				g.Clear(this.BackColor);

				Brush axisClr = new SolidBrush(this.ForeColor);

				// 水平格线
				StringFormat formatX = new StringFormat();
				formatX.Alignment = StringAlignment.Center;
				for (int i = 0; i <= XAxis.GridCount; i++)
				{
					g.DrawLine(GridPen, i * XAxis.GridPixels, r.Bottom, i * XAxis.GridPixels, 0);
					// Each X label is centred under its grid line in a box one grid step wide; its
					// value is Lower plus the pixel offset times Scale, so Scale is axis units per
					// pixel.
					g_control.DrawString(XAxis.Format(XAxis.Lower + i * XAxis.GridPixels * XAxis.Scale, true), this.Font, axisClr, new RectangleF(i * XAxis.GridPixels + Margins.Left - XAxis.GridPixels / 2, this.Height - Margins.Bottom + 5, XAxis.GridPixels, Margins.Bottom), formatX);
				}

				// 垂直格线
				g_control.DrawString(YAxisLeft.Title, this.Font, new SolidBrush(LeftAxisYForeColoer), new RectangleF(Margins.Left, 0, Margins.Left, Margins.Top), formatX);//left左上角单位文本
				for (int i = 0; i <= YAxisLeft.GridCount; i++)
				{
					g.DrawLine(GridPen, 0, i * YAxisLeft.GridPixels, GridArea.Width, i * YAxisLeft.GridPixels);
					// Y labels start at Upper at the top and drop by GridPixels * Scale for each
					// grid line.
					g_control.DrawString(YAxisLeft.Format((YAxisLeft.Upper - i * YAxisLeft.GridPixels * YAxisLeft.Scale), false), this.Font, new SolidBrush(LeftAxisYForeColoer), new RectangleF(0, i * YAxisLeft.GridPixels + Margins.Top / 2, Margins.Left - 5, YAxisLeft.GridPixels), formatX);//left左标尺文本
				}
				if (YAxisRightVisiable)
				{
					g_control.DrawString(YAxisRight.Title, this.Font, new SolidBrush(RightAxisYForeColor), new RectangleF(this.Width - Margins.Right * 2, 0, Margins.Right, Margins.Top), formatX);//右上角单位文本
					for (int i = 0; i <= YAxisRight.GridCount; i++)
					{
						g_control.DrawString(YAxisRight.Format((YAxisRight.Upper - i * YAxisRight.GridPixels * YAxisRight.Scale), false), this.Font, new SolidBrush(RightAxisYForeColor), new RectangleF(this.Width - Margins.Right, i * YAxisRight.GridPixels + Margins.Top / 2, Margins.Right - 5, YAxisRight.GridPixels), formatX);//右边标尺文本
					}
				}

				// 绘制边框
				g.DrawLine(BorderPen, 0, GridArea.Height, GridArea.Width, GridArea.Height);
				g.DrawLine(BorderPen, 0, 0, GridArea.Width, 0);
				g.DrawLine(BorderPen, GridArea.Width, GridArea.Height, GridArea.Width, 0);
				g.DrawLine(BorderPen, 0, GridArea.Height, 0, 0);

				// 绘制数据
				foreach (DLine line in displayLines.Values)
				{
					// 把X坐标定位到起点
					int dataIndex = 0;
					DLine t = line;
					if (t.Visible)
					{
						// 绘制数据区域
						List<Point> Locations = new List<Point>(t.Data.Count);
						// 加快数据量大时查找速度
						if (t.Data.Count > 0 && t.Data.Last().X > XAxis.Lower)
						{
							// Jumps halfway toward the end while that midpoint is still left of
							// XAxis.Lower. With 1000 samples and the range starting near sample
							// 700, it stops at 500, and the scan below continues from there. The
							// search assumes samples sorted by X; the guard above keeps the last
							// sample right of Lower, so the jumps end.
							while (t.Data[dataIndex + (t.Data.Count - dataIndex) / 2].X < XAxis.Lower)
							{
								dataIndex += (t.Data.Count - dataIndex) / 2;
							}
						}
						// 绘制线
						for (; dataIndex < t.Data.Count; dataIndex++)
						{
							// 判断是否超出X轴范围
							if (t.Data[dataIndex].X < XAxis.Lower && (dataIndex >= (t.Data.Count - 1) || t.Data[dataIndex + 1].X >= XAxis.Lower))
								continue;
							if (t.Data[dataIndex].X > XAxis.Upper && (dataIndex < 1 || t.Data[dataIndex - 1].X <= XAxis.Upper))
								continue;
							// 根据X轴坐标，计算出所对应的线条上的点
							int i = (int)((t.Data[dataIndex].X - XAxis.Lower) / XAxis.Scale);
							int j = 0;
							if (t.IsYAxisLeft)
								j = GridArea.Height - (int)((t.Data[dataIndex].Y - YAxisLeft.Lower) / YAxisLeft.Scale);
							else
								j = GridArea.Height - (int)((t.Data[dataIndex].Y - YAxisRight.Lower) / YAxisRight.Scale);

							Locations.Add(new Point(i, j));
						}
						// 将线绘制到图层上
						if (Locations.Count > 1)
							g.DrawLines(t.LinePen, Locations.ToArray());
					}
				}
				for (int i = 0; i < splitLines.Count; i++)
				{
					Pen p = new Pen(ThemesManager.Theme.LogChartBorderClr);
					p.DashStyle=System.Drawing.Drawing2D.DashStyle.Dash;
					// Split lines use the same X mapping as the series points.
					int x = (int)((splitLines[i].X - XAxis.Lower) / XAxis.Scale);
					g.DrawLine(p, x, GridArea.Height, x, 0);
				}
			}
			finally
			{
				g.Dispose();
			}

			// 将中间层自动出到控制界面上
			g_control.DrawImage(bitmapGrid, Margins.Left, Margins.Top);
			bitmapGrid.Dispose();

			// 将控制界面绘制到屏幕上
			e.Graphics.DrawImage(control, 0, 0);
			control.Dispose();
			g_control.Dispose();
		}
		/// <summary>
		/// OnPaintBackground
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		#endregion
	}
}
