/*
 * Edits a list of calibration setpoints between a lower and an upper range value. The user chooses
 * how many points there are and can retype any single point on a numeric pad. A count change goes
 * through PointsCount, which regenerates every point with GetTestPoints, using remainder to round
 * step sizes to tidy values, and then redraws the grid of index buttons in ShowPoints. Point edits
 * write straight into _points, and OK closes the dialog only when the optional check handler
 * accepts the points; callers read the result from Points.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Conversion;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Core;
using ALVENEX.Module;
using ALVENEX.Module.Controller;


#endregion


namespace ALVENEX.UI.Setup.Service.ControllerCal
{
	public class SetpointListEditForm : ucForm
	{
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnCountUp;
        private ucToolButton btnCount;
        private ucToolButton btnCountDown;
        private ucPanel pnlPoints;

        private int _minPointNumber = 3;
        public int MinPointNumber
        {
            set
            {
                // Values below 2 are raised to 2.
                _minPointNumber = value >= 2 ? value : 2;
            }
            get
            {
                return _minPointNumber;
            }
        }

        private int _maxPointNumber = 7;
        public int MaxPointNumber
        {
            set
            {
                // Capped at 14, the most ShowPoints fits in its two columns of seven buttons.
                _maxPointNumber = value > 14 ? 14 : value;
            }
            get
            {
                return _maxPointNumber;
            }
        }

        List<ucIndexButton> indexButtonList = new List<ucIndexButton>();
        /// <summary>
        /// _lrv and _urv go into the titles and limit a typed point; caLrv and caUrv are the range
        /// GetTestPoints regenerates points from.
        /// </summary>
        float _lrv, _urv;
        float caLrv;
        float caUrv;
        List<float> _points = new List<float>();
        public float[] Points
        {
            get
            {
                // ToArray returns a copy, so callers cannot change the form's list through it.
                return _points.ToArray();
            }
        }
        int _decimals;

        CheckSetpointDataHandler checkSetpoints = null;

        public SetpointListEditForm(float lrv, float urv, int decimals, List<float> pointList, int minCount, int maxCount, CheckSetpointDataHandler checkHandler)
		{            
			InitializeComponent();

            // lrv와 urv값에 해당하는 값을 사용한다.
            this._lrv = lrv;
            this._urv = urv;
            switch (Controller.Entity.ControllerType)
            {
                case ControllerType.HighTemperatureDryBlock:
                    // For high-temperature dry blocks, generated points never start below 50,
                    // while a typed point may still go down to lrv. Example: lrv 20 gives caLrv
                    // 50.
                    this.caLrv = Math.Max(lrv, 50.0f);
                    this.caUrv = urv;
                    break;
                case ControllerType.LowTemperatureDryBlock:
                default:
                    this.caLrv = lrv;
                    this.caUrv = urv;
                    break;
            }

			this._decimals = decimals;
			this.MinPointNumber = minCount;
			this.MaxPointNumber = maxCount;
			this.checkSetpoints = checkHandler; 

			this.SuspendLayout();

			titleBar.Title = string.Format("({0} ~ {1})", TextConverter.Format(lrv, decimals, false), TextConverter.Format(urv, decimals, false));

			btnCountDown.Image = ImagesManager.SpinDown;
			btnCountUp.Image = ImagesManager.SpinUp;

			// The Tag holds the current count as a boxed int that the three count handlers read
			// and write.
			btnCount.Text = pointList.Count.ToString();
			btnCount.Tag = pointList.Count;
			this._pointsCount = pointList.Count;

			this._points.Clear();
			this._points.AddRange(pointList);

			// With no dialog result on the bottom button, the form stays open until OnOkClick sets
			// OK.
			toolBar.BottomButton.DialogResult = DialogResult.None;
			toolBar.BottomButton.Tapped += new EventHandler(this.OnOkClick);

			this.ShowPoints(this._points, this._decimals);

			this.ResumeLayout(false);
		}

        private void OnOkClick( object sender, EventArgs e )
        {
            if( checkSetpoints != null )
            {
                // A false result keeps the form open with the points as they are.
                if( checkSetpoints( this.Points, this._lrv, this._urv ) )
                    this.DialogResult = DialogResult.OK;
            }
            else 
                this.DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// lrv~urv 까지의 범위를 count 개수로 나누었을 때의 리턴값
        /// </summary>
        private List<float> GetTestPoints(float vlrv, float vurv, int count)
        {
            // Each inner point steps from the previous one by the remaining span divided by the
            // points still to place, rounded by remainder and truncated to an integer, so the last
            // step absorbs the rounding. The two ends are always the exact range values, and any
            // other controller type returns an empty list.
            List<float> list = new List<float>();
            switch (Controller.Entity.ControllerType)
            {
                case ControllerType.HighTemperatureDryBlock:
                    {
                        // Normal 전 resolution 적용에 대한 고민, lrv~urv의 중간값이 resolution 이 적용되지 않는 정수라서 test setpoint 가 소수로 표시되는 문제 수정
                        float len = vurv - vlrv;
                        // Example: 50 to 300 with count 5 gives steps of 62.5, 66.7 and 75, which
                        // all round to 50, so the points are 50, 100, 150, 200 and 300.
                        list.Add(vlrv); // lrv
                        float j = vlrv;
                        for (int i = 1; i < count - 1; i++)
                        {
                            float per = remainder(len / (count - i));
                            j = (int)(j + per);
                            list.Add(j);
                            len = vurv - j;
                        }
                        list.Add(vurv); // urv
                    }
                    break;
                case ControllerType.LowTemperatureDryBlock:
                    {
                        // A negative lower end forces 0 into the list, and the span from 0 to urv
                        // is then divided on its own.
                        if (vlrv < 0)
                        {
                            float vlrv_1m = -vlrv;
                            float len = vurv - vlrv;
                            float per = remainder(len / count);
                            list.Add(vlrv);
                            int ms = count - 1;
                            // When the negative part is wider than one and a half normal steps, an
                            // extra point sits about halfway below zero. Example: -80 to 100 with
                            // count 6 gives per 30, and 80 > 45, so -40 and 0 are added, followed
                            // by 30, 60 and 100.
                            if (vlrv_1m > 1.5 * per)
                            {
                                float per_1m = remainder(vlrv_1m / 2);
                                list.Add((int)(vlrv + per_1m));
                                list.Add(0.0f);
                                ms--;
                            }
                            else
                            {
                                // Example: -40 to 100 with count 5 gives per 30, and 40 is not
                                // above 45, so only 0 is added, followed by 30, 60 and 100.
                                list.Add(0.0f);
                            }
                            float vw = vurv - 0.0f;
                            float j = 0.0f;
                            // ms counts the points from 0 up to urv, so this loop adds ms - 2
                            // inner points between them.
                            for (int i = 1; i < ms - 1; i++)
                            {
                                float per1 = remainder(vw / (ms - i));
                                j = (int)(j + per1);
                                list.Add(j);
                                vw = vurv - j;
                            }
                            list.Add(vurv); // urv
                        }
                        else
                        {
                            float len = vurv - vlrv;
                            list.Add(vlrv); // lrv
                            float j = vlrv;
                            for (int i = 1; i < count - 1; i++)
                            {
                                float per = remainder(len / (count - i));
                                j = (int)(j + per);
                                list.Add(j);
                                len = vurv - j;
                            }
                            list.Add(vurv); // urv
                        }
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// Rounds a step to the nearest of a fixed set. Above 40 it picks a multiple of 50 from 50
        /// to 300, above 5 it picks 10, 20, 30 or 40, and otherwise it rounds to an integer with
        /// halves going to even. A tie keeps the smaller candidate, so 75 gives 50 and 35 gives 30,
        /// and steps above 300 still give 300.
        /// </summary>
        private float remainder(float per)
        {
            int[] result = new int[] { };
            if (per > 40.0f)
            {
                result = new int[] { 50, 100, 150, 200, 250, 300 };
            }
            else if (per > 5.0f)
            {
                result = new int[] { 10, 20, 30, 40 };
            }
            else
            {
                return (int)Math.Round(per, 0);
            }

            float min = result[0];
            float temp = Math.Abs(per - result[0]);
            for (int i = 1; i < result.Length; i++)
            {
                if (Math.Abs(result[i] - per) < temp)
                {
                    min = result[i];
                    temp = Math.Abs(result[i] - per);
                }
            }
            return min;
        }

        int _pointsCount = 0;
		public int PointsCount
		{
			get { return this._pointsCount; }

			set 
			{ 
				// _pointsCount starts at the count of the list passed to the constructor, so
				// confirming that count again keeps the points. Any later count change rebuilds
				// every point from the range and discards manual edits.
				if (this._pointsCount == value) 
					return;
				this._pointsCount = value;

				this._points.Clear();
				this._points.AddRange(this.GetTestPoints(this.caLrv, this.caUrv, this._pointsCount));
				this.pnlPoints.SuspendLayout();
				this.ShowPoints(this._points, this._decimals);
				this.pnlPoints.ResumeLayout();
			}
		}

        /// <summary>
        /// Clears the panel and parents one button per point, reusing buttons made on earlier calls
        /// so each keeps a single Tapped subscription.
        /// </summary>
        private void ShowPoints(List<float> points, int decimals)
		{
			int height = 50;

			int row = 2;
			int width = 320;
			int count = points.Count;
			// Here row holds the number of columns. Example with 10 points: width is 200, there
			// are two columns, and the spare 540 - 400 = 140 splits into gaps of 46, so column c
			// sits at x = 46 + 246c and row r at y = 15 + 57r.
			if (count <= 7)
			{
				width = 320;
				row = 1;
			}
			else if (count <= 14)
			{
				width = 200;
				row = 2;
			}

			this.pnlPoints.Controls.Clear();

			int index = 0;
			int perRow = 0;
			int perColumn = 0;

			int removeWidth = 540 - width * row;
			int left = removeWidth / (row + 1);

			int between = 7;
			foreach (float val in points)
			{
				ucIndexButton btn = null;
				if (index >= this.indexButtonList.Count)
				{
					btn = new ucIndexButton();
					btn.Name = string.Format("btnPoint{0}", index);

					btn.Border = true;
					btn.AutoAdjustmentFont = true;
					btn.Tapped += new EventHandler(this.btn_Click);

					this.indexButtonList.Add(btn);
				}
				else
				{
					btn = this.indexButtonList[index];
				}

				// The Tag is the point's position in _points, which btn_Click uses to write the
				// edited value back.
				btn.Tag = index;
				btn.Location = new Point(left + (left + width) * perColumn, 15 + (between + height) * perRow);
				btn.Size = new Size(width, height);

				btn.IndexText = string.Format("({0})", index + 1);
				btn.Text = TextConverter.Format(val, decimals);
                btn.Parent = this.pnlPoints;

				index++;
				perRow++;

				// After the seventh and fourteenth buttons the layout moves to the next column.
				if (index == 7 || index == 14)
				{
					perRow = 0;
					perColumn++;
				}
			}
		}

		private void btn_Click( object sender, EventArgs e )
		{
			ucIndexButton btn = sender as ucIndexButton;
			int index = (int)btn.Tag;

			NumericBox numpad = new NumericBox();
			// The pad is limited to _lrv.._urv, and the result is rounded to the form's decimals
			// before it is stored and shown.
			numpad.Value = (float)Math.Round(this._points[index], this._decimals);
			numpad.Decimals = this._decimals;
            numpad.LowLimit = this._lrv;
            numpad.HighLimit = this._urv;
			numpad.Title = string.Format("({0} ~ {1})", TextConverter.Format(numpad.LowLimit, this._decimals, false), TextConverter.Format(numpad.HighLimit, this._decimals, false));
			if (numpad.ShowDialog() == DialogResult.OK)
			{
				this._points[index] = (float)Math.Round(numpad.ValueF, this._decimals);
				btn.Text = TextConverter.Format(this._points[index], this._decimals);
			}

			numpad.Dispose();
		}

		private void btnCountUp_Tapped( object sender, EventArgs e )
		{
			// The step is refused with an error sound once MaxPointNumber is reached.
			int count = (int)this.btnCount.Tag;
			if (count >= this.MaxPointNumber)
			{
				Sound.Error();
				return;
			}

			count++;
			this.btnCount.Tag = count;
			this.btnCount.Text = count.ToString();
			this.PointsCount = count;
		}

		private void btnCount_Tapped( object sender, EventArgs e )
		{
			NumericBox numpad = new NumericBox();
			numpad.Style = TextStyle.Integer;
			numpad.Decimals = 0;            
			// The pad's limits keep a typed count within MinPointNumber..MaxPointNumber.
			numpad.Value = (int)this.btnCount.Tag;
			numpad.LowLimit = this.MinPointNumber;
			numpad.HighLimit = this.MaxPointNumber;
			numpad.Title = string.Format("({0} ~ {1})", (int)numpad.LowLimit, (int)numpad.HighLimit);
			if (numpad.ShowDialog() == DialogResult.OK)
			{
				int tempCount = (int)numpad.ValueF;
				this.btnCount.Text = tempCount.ToString();
				this.btnCount.Tag = tempCount;
				this.PointsCount = tempCount;
			}

			numpad.Dispose();
		}

        private void btnCountDown_Tapped( object sender, EventArgs e )
        {
            int count = (int)this.btnCount.Tag;
            // The step is refused with an error sound at MinPointNumber.
            if (count <= this.MinPointNumber)
            {
                Sound.Error();
                return;
            }

            count--;
            this.btnCount.Tag = count;
            this.btnCount.Text = count.ToString();
            this.PointsCount = count;
        }

		#region Component Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Stacks the three count buttons in the right-hand toolbar, places the points panel in the
        /// 540-pixel area to its left, and wires each count button's Tapped handler.
        /// </summary>
        private void InitializeComponent()
		{
			this.titleBar = new ucTitleBar();
			this.toolBar = new ALVENEX.UI.Components.ucToolBar();
			this.btnCountUp = new ALVENEX.Windows.Forms.ucToolButton();
			this.btnCount = new ALVENEX.Windows.Forms.ucToolButton();
			this.btnCountDown = new ALVENEX.Windows.Forms.ucToolButton();
			this.pnlPoints = new ALVENEX.Windows.Forms.ucPanel();
			this.toolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "";
			// 
			// toolBar
			// 
			this.toolBar.AutoScroll = true;
			this.toolBar.Controls.Add(this.btnCountUp);
			this.toolBar.Controls.Add(this.btnCount);
			this.toolBar.Controls.Add(this.btnCountDown);
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// btnCountUp
			// 
			this.btnCountUp.IsDownBorder = true;
			this.btnCountUp.Location = new System.Drawing.Point(10, 80);
			this.btnCountUp.Name = "btnCountUp";
			this.btnCountUp.Size = new System.Drawing.Size(80, 80);
			this.btnCountUp.TabIndex = 13;
			this.btnCountUp.TransParent = true;
			this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Tapped);
			// 
			// btnCount
			// 
			this.btnCount.IsDownBorder = true;
			this.btnCount.Location = new System.Drawing.Point(10, 160);
			this.btnCount.Name = "btnCount";
			this.btnCount.Size = new System.Drawing.Size(80, 80);
			this.btnCount.TabIndex = 14;
			this.btnCount.TransParent = true;
			this.btnCount.Tapped += new System.EventHandler(this.btnCount_Tapped);
			// 
			// btnCountDown
			// 
			this.btnCountDown.IsDownBorder = true;
			this.btnCountDown.Location = new System.Drawing.Point(10, 240);
			this.btnCountDown.Name = "btnCountDown";
			this.btnCountDown.Size = new System.Drawing.Size(80, 80);
			this.btnCountDown.TabIndex = 15;
			this.btnCountDown.TransParent = true;
			this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Tapped);

			// 
			// pnlPoints
			// 
			this.pnlPoints.AutoScroll = true;
			this.pnlPoints.Location = new System.Drawing.Point(0, 55);
			this.pnlPoints.Name = "pnlPoints";
			this.pnlPoints.Size = new System.Drawing.Size(540, 425);
			// 
			// PointListEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnlPoints);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "PointListEditForm";
			this.Text = "PointListEditForm";
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

        private System.ComponentModel.IContainer components = null;
	}
}
