/*
 * A dialog that edits a list of test setpoints lying between lrv and urv. The constructor shows
 * the caller's list as is. The up, down and count buttons keep the count in btnCount.Tag and pass
 * it to PointsCount, which replaces the whole list with an even spread from GetTestPoints and
 * rebuilds the buttons through ShowSetpoints. Tapping a point button opens a NumericBox and writes
 * the rounded result back into _points at the button's index. Callers read the final list through
 * Points.
 */
namespace ALVENEX.UI.Components
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;

    using ALVENEX.Resources;
    using ALVENEX.Core;
    using ALVENEX.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Conversion;

    /// <summary>
    /// Dialog for choosing how many test points (1 to 17) lie between lrv and urv and for editing
    /// each point.
    /// </summary>
    public class SetpointsAvgConfigForm : ALVENEX.Windows.Forms.ucForm
    {
        #region UI

        private const int MinPointNumber = 1;
        private const int MaxPointNumber = 17;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucPanel pnlPoints;
        private ALVENEX.Windows.Forms.ucToolButton btnCountUp;
        private ALVENEX.Windows.Forms.ucToolButton btnCount;
        private ALVENEX.Windows.Forms.ucToolButton btnCountDown;
        private string _unitName = string.Empty;

        /// <summary>
        /// A cache of point buttons that grows to the largest count shown so far and never shrinks,
        /// so lowering the count and raising it again reuses the same controls.
        /// </summary>
        private List<ucIndexButton> indexButtonList = new List<ucIndexButton>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnlPoints = new ALVENEX.Windows.Forms.ucPanel();
            this.btnCountUp = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnCount = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnCountDown = new ALVENEX.Windows.Forms.ucToolButton();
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
            // pnlPoints
            // 
            this.pnlPoints.AutoScroll = true;
            this.pnlPoints.Location = new System.Drawing.Point(0, 55);
            this.pnlPoints.Name = "pnlPoints";
            this.pnlPoints.Size = new System.Drawing.Size(540, 425);
            // 
            // btnCountUp
            // 
            this.btnCountUp.IsDownBorder = true;
            this.btnCountUp.Location = new System.Drawing.Point(10, 80);
            this.btnCountUp.Name = "btnCountUp";
            this.btnCountUp.Size = new System.Drawing.Size(80, 80);
            this.btnCountUp.TabIndex = 16;
            this.btnCountUp.TransParent = true;
            this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Tapped);
            // 
            // btnCount
            // 
            this.btnCount.IsDownBorder = true;
            this.btnCount.Location = new System.Drawing.Point(10, 160);
            this.btnCount.Name = "btnCount";
            this.btnCount.Size = new System.Drawing.Size(80, 80);
            this.btnCount.TabIndex = 17;
            this.btnCount.TransParent = true;
            this.btnCount.Tapped += new System.EventHandler(this.btnCount_Tapped);
            // 
            // btnCountDown
            // 
            this.btnCountDown.IsDownBorder = true;
            this.btnCountDown.Location = new System.Drawing.Point(10, 240);
            this.btnCountDown.Name = "btnCountDown";
            this.btnCountDown.Size = new System.Drawing.Size(80, 80);
            this.btnCountDown.TabIndex = 18;
            this.btnCountDown.TransParent = true;
            this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Tapped);
            // 
            // SetpointsConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlPoints);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointsConfigForm";
            this.Text = "SetpointsConfigForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        /// <summary>
        /// Returns a copy, so callers cannot change the points held by the form.
        /// </summary>
        public double[] Points
        {
            get { return this._points.ToArray(); }
        }

        public int PointsCount
        {
            get { return _pointsCount; }
            // Any real change replaces every point, including edited ones, with an even spread
            // over lrv..urv.
            set
            {
                // Setting the count it already has does nothing, so confirming the count dialog
                // with an unchanged number keeps any edited points.
                if (this._pointsCount != value)
                {
                    this._pointsCount = value;

                    this._points.Clear();
                    this._points.AddRange(GetTestPoints(_lrv, _urv, _pointsCount));

                    // Every point button is moved and resized, so layout is held until all changes
                    // are made and then applied once.
                    pnlPoints.SuspendLayout();
                    this.ShowSetpoints(_points, this._decimals);
                    pnlPoints.ResumeLayout();
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The range limits are fixed at construction and also bound every point edit in
        /// btn_Tapped.
        /// </summary>
        private double _lrv;
        private double _urv;
        /// <summary>
        /// Used both for the text shown on buttons and for rounding stored edits.
        /// </summary>
        private int _decimals;
        
        /// <summary>
        /// Element i belongs to the button whose Tag is i, so list order and button order must stay
        /// the same.
        /// </summary>
        private List<double> _points = new List<double>();
        /// <summary>
        /// Must match btnCount.Tag. Every count handler updates both, and the constructor sets this
        /// field directly so the caller's points are not regenerated.
        /// </summary>
        private int _pointsCount = 0;

        /// <summary>
        /// The given points are shown as passed, unrounded; only a later count change regenerates
        /// them.
        /// </summary>
        public SetpointsAvgConfigForm(double lrv, double urv, int decimals, Unit unit, List<double> pointList)
        {
            InitializeComponent();

            _lrv = lrv;
            _urv = urv;
            _decimals = decimals;
            _unitName = unit.Name;

            this.SuspendLayout();

            this.titleBar.Title = string.Format("({0} ~ {1}) {2}", TextConverter.Format(lrv, decimals, false), TextConverter.Format(urv, decimals, false), unit.Name);
            this.btnCountDown.Image = ImagesManager.SpinDown;
            this.btnCountUp.Image = ImagesManager.SpinUp;

            this.btnCount.Text = (pointList.Count).ToString();
            // The count handlers read the current count back from this Tag as a boxed int.
            this.btnCount.Tag = pointList.Count;
            this._pointsCount = pointList.Count;

            this._points.Clear();
            this._points.AddRange(pointList);
            this.ShowSetpoints(this._points, this._decimals);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Up to 6 points fill one column, up to 12 fill two, more fill three, with 6 points per
        /// column.
        /// </summary>
        private void ShowSetpoints(List<double> points, int decimals)
        {
            int buttonHeight = 60;
            int spacing = 7;

            // Despite its name, this is the button width. The default of three columns at 140
            // pixels applies to 13 or more points.
            int buttonWeight = 140;
            int countButtons = points.Count;

            // For 17 points, marginLeft is (540 - 420) / 4 = 30, so the columns start at x = 30,
            // 200 and 370.
            int line = 3;
            if (countButtons <= 6)
            {
                line = 1;
                buttonWeight = 320;
            }
            else if (countButtons <= 12) 
            {
                line = 2;
                buttonWeight = 200;
            }

            // Existing buttons are reused; only the first points.Count are re-parented, and the
            // rest stay detached in indexButtonList.
            pnlPoints.Controls.Clear();

            {
                int idx = 0;
                int topPos = 0;
                int column = 0;
                // Spreads the spare width of the 540-pixel panel over line + 1 equal gaps, e.g.
                // two columns: (540 - 400) / 3 = 46.
                int marginLeft = (540 - buttonWeight * line) / (line + 1);
                // Buttons are placed down a column first. The index, not the row, decides when to
                // move to the next column.
                foreach (double p in points)
                {
                    ucIndexButton btnPoint = null;

                    if (idx >= indexButtonList.Count)
                    {
                        btnPoint = new ucIndexButton();
                        btnPoint.Name = string.Format("btnPoint{0}", idx);
                        btnPoint.Border = true;
                        btnPoint.AutoAdjustmentFont = true;
                        // Subscribed only when a button is first created, so reuse never adds a
                        // second handler.
                        btnPoint.Tapped += new EventHandler(btn_Tapped);
                        indexButtonList.Add(btnPoint);
                    }
                    else
                    {
                        btnPoint = indexButtonList[idx];
                    }

                    // btn_Tapped uses this index into _points.
                    btnPoint.Tag = idx;
                    // Rows are 60 pixels tall with 7 between them, so row r starts at y = 15 + 67
                    // * r.
                    btnPoint.Location = new Point(marginLeft + (buttonWeight + marginLeft) * column, 15 + (spacing + buttonHeight) * topPos);
                    btnPoint.Size = new Size(buttonWeight, buttonHeight);
                    btnPoint.IndexText = string.Format("({0})", idx + 1);
                    btnPoint.Text = TextConverter.Format(p, decimals);
                    // Setting Parent adds the button to pnlPoints.Controls, which was just
                    // cleared.
                    btnPoint.Parent = pnlPoints as Control;

                    idx++;
                    topPos++;
                    // After the sixth and twelfth buttons, placement moves to the top of the next
                    // column.
                    if (idx == 6 || idx == 12)
                    {
                        topPos = 0;
                        column++;
                    }
                }
            }
        }

        private void btn_Tapped(object sender, EventArgs e)
        {
            ucIndexButton btn = sender as ucIndexButton;
            // The Tag was set to the button's list index by ShowSetpoints.
            int idx = (int)btn.Tag;

            NumericBox dialog = new NumericBox();
            // The edit is limited to lrv..urv and rounded to the form's decimals both when shown
            // and when stored.
            dialog.Value = (float)Math.Round(_points[idx], this._decimals);
            dialog.Decimals = this._decimals;
            dialog.LowLimit = this._lrv;
            dialog.HighLimit = this._urv;
            dialog.Title = string.Format("({0} ~ {1}) {2}", TextConverter.Format(dialog.LowLimit, this._decimals, false), TextConverter.Format(dialog.HighLimit, this._decimals, false), this._unitName);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // ValueF is a float, so widening it brings in noise, e.g. 0.1f becomes
                // 0.10000000149011612. Rounding to 1 decimal gives 0.1 again.
                _points[idx] = Math.Round((double)dialog.ValueF, this._decimals);
                // Only this button's text changes. The layout and the other points stay the same.
                btn.Text = TextConverter.Format(_points[idx], this._decimals);
            }
            // The dialog is disposed whether the edit was confirmed or cancelled.
            dialog.Dispose();
        }

        /// <summary>
        /// Spreads count points evenly over both ends inclusive, e.g. 0..100 with 5 gives 0, 25,
        /// 50, 75, 100. A count of 1 or less yields lrv alone.
        /// </summary>
        private List<double> GetTestPoints(double lrv, double urv, int count)
        {
            List<double> testPoints = new List<double>();
            if (count > 1)
            {
                // For example, 4..20 with 3 points gives a step of 8 and the points 4, 12 and 20.
                double step = (urv - lrv) / (count - 1);

                for (int i = 0; i < count; i++)
                {
                    // Each point is worked out from lrv rather than by adding step repeatedly, so
                    // rounding error does not build up. The last point can still differ from urv
                    // by a tiny rounding amount.
                    double p = lrv + i * step;
                    testPoints.Add(p);
                }
            }
            else 
            {
                testPoints.Add(lrv);
            }
            return testPoints;
        }

        private void btnCountUp_Tapped(object sender, EventArgs e)
        {
            // At 17, an error sound plays and the count stays unchanged.
            int tag = (int)btnCount.Tag;
            if (tag >= MaxPointNumber)
            {
                Sound.Error();
                return;
            }

            // Tag, text and PointsCount change together. The PointsCount setter then discards all
            // edited points and spreads the new count evenly.
            tag++;
            this.btnCount.Tag = tag;
            this.btnCount.Text = tag.ToString();
            PointsCount = tag;
        }

        private void btnCount_Tapped(object sender, EventArgs e)
        {
            NumericBox dialog = new NumericBox();
            dialog.Style = TextStyle.Integer;
            dialog.Decimals = 0;
            // The dialog opens with the current count from the Tag.
            dialog.Value = (int)btnCount.Tag;
            dialog.LowLimit = MinPointNumber;
            dialog.HighLimit = MaxPointNumber;
            dialog.Title = string.Format("({0} ~ {1})", (int)dialog.LowLimit, (int)dialog.HighLimit);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The dialog limits input to 1..17, and the value is truncated to an int.
                int tag = (int)dialog.ValueF;
                this.btnCount.Text = tag.ToString();
                this.btnCount.Tag = tag;
                // Going through the property regenerates the points only when the number really
                // changed.
                PointsCount = tag;
            }

            dialog.Dispose();
        }

        private void btnCountDown_Tapped(object sender, EventArgs e)
        {
            int tag = (int)btnCount.Tag;
            // At 1 an error sound plays. This also happens at 0, when the form was built with an
            // empty list, so the down button cannot go lower. The up button can then raise the
            // count to 1.
            if (tag <= MinPointNumber)
            {
                Sound.Error();
                return;
            }

            tag--;
            this.btnCount.Tag = tag;
            this.btnCount.Text = tag.ToString();
            PointsCount = tag;
        }
    }
}
