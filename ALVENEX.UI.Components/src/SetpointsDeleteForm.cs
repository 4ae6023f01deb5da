/*
 * Lets the user mark setpoint values for deletion and keeps at least MinPointNumber of them. The
 * constructor copies the given values into Points and ShowPoints lays out one check-style button
 * per value. Select All toggles every button together. The bottom toolbar button removes the
 * checked values from Points and sets DialogResult.OK only when enough values remain; otherwise it
 * shows an error message and sets no result. The caller reads Points afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using System.ComponentModel;
using SelreFen.Conversion;


namespace ALVENEX.UI.Components
{
    public class SetpointsDeleteForm : ucForm
    {
        private const int MinPointNumber = 2;  //保留的设置速度最低个数.
        
        #region fields
        private int _Decimals;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnlPoints;
        private ucToolButton btnSelectAll;
        private bool isAllSelected = false;

        /// <summary>
        /// Working copy of the setpoints: the constructor fills it and BottomButton_Click removes
        /// checked entries, so after OK it holds the values that were kept.
        /// </summary>
        private List<double> _Points = new List<double>();
        public List<double> Points
        {
            get { return _Points; }
            set { _Points = value; }
        }

        private string _RangeText = string.Empty; ////缓存RangeText, 在初始化待删列表时使用.  
        /// <summary>
        /// 待删除点列表
        /// </summary>
        private List<ucIndexButton> indexButtons = new List<ucIndexButton>();

        private IContainer components = null;
        #endregion fields

        public SetpointsDeleteForm(string rangeText, int decimals, List<double> points)
        {
            InitializeComponent();

            _Decimals = decimals;
            _RangeText = rangeText;

            this.SuspendLayout();

            // Copies the caller's values into this form's own list, so deletions change the copy;
            // a null points list throws here.
            Points.Clear();
            Points.AddRange(points.ToArray());

            ShowPoints(Points, _Decimals);

            btnSelectAll.Image = this.isAllSelected ? ImagesManager.File_SelectAll : ImagesManager.File_UnSelectAll;

            #region toolbar
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            toolBar.BottomButton.DialogResult = DialogResult.None;
            #endregion
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 删除多余点,但要保留最小的点个数.
        /// </summary>
        void BottomButton_Click(object sender, EventArgs e)
        {
            //如果删除后剩余点个数小于MinPointNumber， 则阻止用户的删除点操作.
            if (indexButtons.Count - indexButtons.FindAll(x => x.Checked).Count >= MinPointNumber)
            {
                // Walks backwards so that RemoveAt does not shift entries not yet visited; button
                // i matches Points[i] because ShowPoints created the buttons in list order.
                // Example: with 6 points and buttons 1 and 4 checked, index 4 is removed first,
                // then index 1.
                for (int i = indexButtons.Count - 1; i >= 0; i--)
                {
                    if (indexButtons[i].Checked)
                        Points.RemoveAt(i);
                }
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Reached when fewer than MinPointNumber would remain, for example 5 points with 4
                // checked; nothing is removed.
                IMessageBox.Show(StringsManager.GetString("ATC_Step_Setpoints_Delete_Failed_Msg"),
                                 StringsManager.GetString("ATC_Step_Setpoints_Delete_Failed"),
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } 

        ///<summary>
        ///根据点的个数布局并显示当前温度表
        ///</summary>

        #region methods
        private void ShowPoints(List<double> points, int decimals)
        {
            #region point panel layout
            int rowHeight = 68;
            // Four columns of width 120 apply for more than 14 points; fewer points get fewer,
            // wider columns: up to 4 gives 1×320, 5 to 9 gives 2×200, 10 to 14 gives 3×140.
            int columns = 4;
            int columnWidth = 120;

            int pointCnt = points.Count;
            if (pointCnt <= 4)
            {
                columnWidth = 320;
                columns = 1;
            }
            else if (pointCnt <= 9)
            {
                columnWidth = 200;
                columns = 2;
            }
            else if (pointCnt <= 14)
            {
                columnWidth = 140;
                columns = 3;
            }
            #endregion

            pnlPoints.Controls.Clear();
            int indexPoint = 0;
            int indexRow = 0, indexColumn = 0;

            //计算index button的水平间距,可以保证水平位置绝对平均(如果固定把padding的值设置为一个固定值,最后两列的间距和前面几列的间距会有一个微小的差距)
            int hPadding = (538 - columnWidth * columns) / (columns + 1);

            //竖直间距
            const int vPadding = 15;

            foreach (double point in points)
            {
                ucIndexButton ibtnPoint = null;
                // Buttons are reused by position when indexButtons already has one; new ones are
                // created and recorded only for positions beyond its count.
                if (indexPoint >= indexButtons.Count)
                {
                    ibtnPoint = new ucIndexButton();
                    ibtnPoint.Name = string.Format("btnPoint{0}", indexPoint);
                    ibtnPoint.Border = true;
                    ibtnPoint.AutoAdjustmentFont = true;
                    indexButtons.Add(ibtnPoint);
                }
                else
                {
                    ibtnPoint = indexButtons[indexPoint];
                }
                // Tag holds the zero-based position, while IndexText shows it one-based, for
                // example "(1)" for the first point.
                ibtnPoint.Tag = indexPoint;
                // x is hPadding·(column+1) + column·width. With 2 columns, hPadding is (538−400)/3
                // = 46, giving x of 46 and 292; each row moves y down 83 (68 + 15) from 10.
                ibtnPoint.Location = new Point(hPadding * (indexColumn + 1) + indexColumn * columnWidth,
                    10 + indexRow * (vPadding + rowHeight));
                ibtnPoint.Size = new Size(columnWidth, rowHeight);
                ibtnPoint.IndexText = string.Format("({0})", indexPoint + 1);
                ibtnPoint.Text = TextConverter.Format(point, decimals);
                ibtnPoint.ButtonStyle = IndexButtonStyle.Check;
                ibtnPoint.Parent = pnlPoints;
                ++indexPoint;

                // Fills column by column, five per column: after the fifth point indexRow returns
                // to 0 and indexColumn becomes 1. Five rows end at y 10 + 4·83 + 68 = 410, inside
                // the 420-high panel.
                indexRow = indexPoint % 5;
                indexColumn = indexPoint / 5;
            }
        }
        #endregion

        /// <summary>
        /// One flag drives all buttons and the toolbar image; checking single buttons by hand does
        /// not change the flag, so the next tap applies its inverse to every button.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            this.isAllSelected = !this.isAllSelected;
            btnSelectAll.Image = this.isAllSelected ? ImagesManager.File_SelectAll : ImagesManager.File_UnSelectAll;

            for (int i = 0; i < indexButtons.Count; ++i)
            {
                indexButtons[i].Checked = this.isAllSelected;
            }
        }


        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The point panel is 538 wide, the same width ShowPoints divides among its columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPoints = new ALVENEX.Windows.Forms.ucPanel();
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.btnSelectAll = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPoints
            // 
            this.pnlPoints.Location = new System.Drawing.Point(0, 56);
            this.pnlPoints.Name = "pnlPoints";
            this.pnlPoints.Size = new System.Drawing.Size(538, 420);
            this.pnlPoints.TransParent = true;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnSelectAll);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Step_Setpoints_Delete";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Delete Set Points";
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.IsDownBorder = true;
            this.btnSelectAll.Location = new System.Drawing.Point(4, 81);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(86, 79);
            this.btnSelectAll.TabIndex = 2;
            this.btnSelectAll.TransParent = true;
            this.btnSelectAll.Tapped += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // SetpointsDeleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlPoints);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointsDeleteForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
