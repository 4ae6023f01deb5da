/*
 * Lets the user edit a list of 1 to 17 numeric points, shown as a grid of buttons under a title
 * giving the range and unit. The constructor copies the given list into _points and draws it.
 * Tapping a point opens a NumericBox limited to the range widened by 10%. The up, count and down
 * buttons grow or shrink the list, padding with copies of the last value. btnCount.Tag holds the
 * current count, every change redraws through ShowPoints, and callers read the result from Points.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using ALVENEX.Resources;
using ALVENEX.Core;

namespace ALVENEX.UI.Components
{
	public partial class PointListEditForm : ucForm
	{
		/// <summary>
		/// Bounds on the point count, enforced by the count buttons and the count dialog.
		/// </summary>
		const int MinPointNumber = 1;
		const int MaxPointNumber = 17;

		double _lrv;
		double _urv;
		int _decimals;
		string _unitName = string.Empty;
		List<ucIndexButton> indexButtonList = new List<ucIndexButton>();
		List<double> _points = new List<double>();

		public PointListEditForm(double lrv, double urv, int decimals, Unit unit, List<double> pointList)
		{
			InitializeComponent();

			_lrv = lrv;
			_urv = urv;
			_decimals = decimals;
			_unitName = unit.Name;

			SuspendLayout();
			titleBar.Title = String.Format("({0} ~ {1}) {2}", TextConverter.Format(lrv, decimals, false), TextConverter.Format(urv, decimals, false), unit.Name);
			btnCountDown.Image = ImagesManager.SpinDown;
			btnCountUp.Image = ImagesManager.SpinUp;
			btnCount.Text = pointList.Count.ToString();
			// Tag holds the count as a boxed int that the count handlers unbox, so it must stay an
			// int.
			btnCount.Tag = pointList.Count;

			_points.Clear();
			_points.AddRange(pointList);
			ShowPoints(_points, _decimals);
			ResumeLayout(false);
		}

		public double[] Points
		{
			get
			{
				// ToArray returns a new array, so changes to it do not reach _points.
				return _points.ToArray();
			}
		}

		private void ShowPoints(List<double> points, int decimals)
		{
			int buttonHeight = 60;//每行的高度
			int column = 3;
			int buttonWidth = 140;
			int count = points.Count;

			// Layout depends on the count: up to 6 points use one 320-wide column, up to 12 use
			// two 200-wide columns, and more use three 140-wide columns.
			if (count <= 6)
			{
				buttonWidth = 320;
				column = 1;
			}
			else if (count <= 12)
			{
				buttonWidth = 200;
				column = 2;
			}

			pnlPoints.Controls.Clear();

			int index = 0;
			int row = 0;
			int col = 0;
			// Spreads equal gaps across the 540-pixel panel; three columns give (540 - 420) / 4 =
			// 30, so columns start at 30, 200 and 370.
			int startX = (540 - buttonWidth * column) / (column + 1);
			int startY = 7;
			foreach (double value in points)
			{
				ucIndexButton btn = null;

				// Buttons are cached and reused by index; cached buttons beyond the current count
				// stay off the panel after the Clear above.
				if (index >= indexButtonList.Count)
				{
					btn = new ucIndexButton();
					btn.Name = String.Format("btnPoint{0}", index);
					btn.Border = true;
					btn.AutoAdjustmentFont = true;
					btn.Tapped += btn_Click;
					indexButtonList.Add(btn);
				}
				else
				{
					btn = indexButtonList[index];
				}

				btn.Tag = index;
				btn.Location = new System.Drawing.Point((startX + buttonWidth) * col + startX, 15 + (startY + buttonHeight) * row);
				btn.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
				btn.IndexText = String.Format("({0})", index + 1);
				btn.Text = TextConverter.Format(value, decimals);
				btn.Parent = pnlPoints;

				index++; row++;

				// A new column starts after the 6th and 12th buttons, so 17 points fill columns of
				// 6, 6 and 5 rows.
				if (index == 6 || index == 12)
				{
					row = 0; col++;
				}
			}
		}

		void btn_Click(object sender, EventArgs e)
		{
			ucIndexButton btn = (ucIndexButton)sender;
			int index = (int)btn.Tag;
			NumericBox numericBox = new NumericBox();
			numericBox.Value = (float)Math.Round(_points[index], _decimals);
			numericBox.Decimals = _decimals;
			// Allowed input extends 10% of the span past each end, so a range of 0 to 100 accepts
			// -10 to 110.
			double limitRange = (_urv - _lrv) * 0.1;
			numericBox.LowLimit = _lrv - limitRange;
			numericBox.HighLimit = _urv + limitRange;
			numericBox.Title = String.Format("({0} ~ {1}) {2}",
				TextConverter.Format(numericBox.LowLimit, _decimals, false),
				TextConverter.Format(numericBox.HighLimit, _decimals, false),
				_unitName);

			if (numericBox.ShowDialog() == DialogResult.OK)
			{
				_points[index] = Math.Round(numericBox.ValueF, _decimals);
				btn.Text = TextConverter.Format(_points[index], _decimals);
			}
			numericBox.Dispose();
		}

		private void btnCountUp_Tapped(object sender, EventArgs e)
		{
			int value = (int)btnCount.Tag;

			if (value >= MaxPointNumber)
			{
				Sound.Error();
				return;
			}

			value++;
			btnCount.Tag = value;
			btnCount.Text = value.ToString();
			// The added point copies the current last point.
			_points.Add(_points[_points.Count - 1]);
			ShowPoints(_points, _decimals);
		}

		private void btnCount_Tapped(object sender, EventArgs e)
		{
			NumericBox numericBox = new NumericBox();
			numericBox.Style = TextStyle.Integer;
			numericBox.Decimals = 0;
			numericBox.Value = (int)btnCount.Tag;
			numericBox.LowLimit = MinPointNumber;
			numericBox.HighLimit = MaxPointNumber;
			numericBox.Title = String.Format("({0} ~ {1})", (int)numericBox.LowLimit, (int)numericBox.HighLimit);

			if (numericBox.ShowDialog() == DialogResult.OK)
			{
				int value = (int)numericBox.ValueF;
				btnCount.Text = value.ToString();
				btnCount.Tag = value;

				// Shrinking drops points from the end; growing pads with copies of the last value.
				if (_points.Count >= value)
				{
					_points.RemoveRange(value, _points.Count - value);
				}
				else
				{
					int count = _points.Count;
					double temp = _points[_points.Count - 1];

					for (int i = 0; i < (value - count); i++)
					{
						_points.Add(temp);
					}
				}

				ShowPoints(_points, _decimals);
			}
			numericBox.Dispose();
		}

		private void btnCountDown_Tapped(object sender, EventArgs e)
		{
			int value = (int)btnCount.Tag;

			if (value <= MinPointNumber)
			{
				Sound.Error();
				return;
			}

			value--;
			btnCount.Tag = value;
			btnCount.Text = value.ToString();
			_points.RemoveAt(_points.Count - 1);
			ShowPoints(_points, _decimals);
		}
	}
}
