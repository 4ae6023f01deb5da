/*
 * Lets the user view, edit, add and delete a list of setpoints within a range, each shown as a
 * numbered button on a panel. All edits go to a working copy (_originPoints) taken from the
 * constructor's list. Adding or deleting relays out the buttons through ShowPoints, while tapping
 * a button edits its single value in a NumericBox dialog. Only the toolbar's bottom button copies
 * the working list into Points and closes the form with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using Conversion=SelreFen.Conversion;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// Setpoints编辑界面
    /// </summary>
    public partial class SetpointsEditForm : ucForm
    {
        #region Fields
        private double _Lrv;
        private double _Urv;
        private int _Decimals;
        /// <summary>
        /// Caps how many points can be added; ShowPoints hides the add button when the count
        /// reaches it.
        /// </summary>
        private int maxPointNumber = 20;
        private List<double> _Points = new List<double>();
        /// <summary>
        /// Working copy changed by every edit, add and delete; copied into _Points only by the
        /// bottom button.
        /// </summary>
        private List<double> _originPoints = new List<double>();
        private string _RangeText = string.Empty;
        /// <summary>
        /// Buttons are kept across ShowPoints calls and reused by position, so each is created and
        /// wired to btn_Click once.
        /// </summary>
        private List<ucIndexButton> indexButtonList = new List<ucIndexButton>();
        #endregion Fields

        #region Properties

        /// <summary>
        /// 获取或设置最大设定点个数，范围[2-20]
        /// </summary>
        public int MaxPointNumber 
        {
            get { return maxPointNumber; }
            // Values outside 2 to 20 fall back to 20, e.g. 1 or 25 both give 20.
            set { maxPointNumber = (value <= 20 && value >= 2) ? value : 20; }
        }

        /// <summary>
        /// 获取或设置点集，类型List<double>
        /// </summary>
        public List<double> Points 
        {
            get { return _Points; }
            set { _Points = value; }
        }
       #endregion Properties

        #region Ctor

        public SetpointsEditForm(double lrv,double urv, int decimals, SelreFen.Application.Core.Unit unit,
            List<double> points)
        {            
            this.InitializeComponent();

            this._Lrv = lrv;
            this._Urv = urv;
            this._Decimals = decimals;

            // Range text shaped "lrv~urv unit", with both limits formatted to the given decimals;
            // reused in the title and the NumericBox titles.
            this._RangeText = String.Format("{0}~{1} {2}",
                Conversion.TextConverter.Format(lrv, decimals, false),
                Conversion.TextConverter.Format(urv, decimals, false),
                unit.Name);

            this.SuspendLayout();

            this.titleBar.Title = String.Format("{0}\r{1}", StringsManager.GetString("ATC_Step_Setpoints"), this._RangeText);
            this.toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Click);
            // DialogResult None keeps the button from closing the form on its own;
            // BottomButton_Click sets OK after copying the points.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;

            this.btnPointAdd.Image = ImagesManager.File_Add;
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;

            this._originPoints.Clear();
            // Both lists receive copies of the elements, so edits never change the caller's list.
            this._originPoints.AddRange(points.ToArray());

            this._Points.Clear();
            this._Points.AddRange(points.ToArray());

            this.ShowPoints(this._originPoints, this._Decimals);

            this.ResumeLayout(false);
        }
        #endregion Ctor

        #region Members

        private void BottomButton_Click(object sender, EventArgs e)
        {
            this._Points.Clear();
            // Commits the working list into Points; setting the form's DialogResult closes the
            // modal dialog with OK.
            this._Points.AddRange(this._originPoints.ToArray());

            this.DialogResult = DialogResult.OK;
        }

        #region ShowPoints

        private void ShowPoints(List<double> points,int decimals)
        {
            // SpaceY holds the column count, with up to five buttons per column: up to 4 points
            // use one 320-wide column, up to 9 two of 200, up to 14 three of 140, else four of
            // 120, leaving a slot for the add button.
            int height = 68,SpaceY=4,buttonWidth=120;// 每个按钮的尺寸
            int pointCount = points.Count;

            if (pointCount <= 4)
            {
                buttonWidth = 320;
                SpaceY = 1;
            }
            else if (pointCount <= 9)
            {
                buttonWidth = 200;
                SpaceY = 2;
            }          
            else if (pointCount <= 14)
            {
                buttonWidth = 140;
                SpaceY = 3;
            }         
         
            // Clearing the panel detaches every button, including the add button; only the buttons
            // reused below are attached again.
            this.pnlPoints.Controls.Clear();

            int index = 0;
            int spaceX = 0;
            int spaceY=0;
            // beginX is the gap that spreads the columns evenly across the 538-pixel panel; e.g. 6
            // points give (538 - 2*200) / 3 = 46.
            int beginX = (538-buttonWidth*SpaceY)/(SpaceY+1), beginY = 15;
            
            foreach (double p in points)
            {
                ucIndexButton pButton = null;

                if (index >= this.indexButtonList.Count)
                {
                    pButton = new ucIndexButton();
                    pButton.Name = string.Format("btnPoint{0}", index);
                    pButton.Border = true;
                    pButton.AutoAdjustmentFont = true;
                    pButton.Tapped += new EventHandler(this.btn_Click);
                    this.indexButtonList.Add(pButton);
                    
                }
                else
                {
                    pButton = this.indexButtonList[index];
                }

                // The tag holds the list index that btn_Click edits.
                pButton.Tag = index;
                // spaceX holds the row (index % 5) and spaceY the column (index / 5); with 6
                // points, index 5 lands at column 1, row 0: X = (46 + 200) * 1 + 46 = 292, Y = 10,
                // and rows step 83 pixels.
                pButton.Location = new Point((beginX + buttonWidth) * spaceY+beginX, 10 + (beginY + height) * spaceX);
                pButton.Size = new Size(buttonWidth, height);
                pButton.IndexText = string.Format("({0})", index+1);
                pButton.Text = Conversion.TextConverter.Format(p, decimals, false);
                pButton.Parent = this.pnlPoints;

                index++;
                spaceX = index % 5;
                spaceY = index / 5;
            }

            // The add button takes the next free slot unless the count equals MaxPointNumber,
            // where it is hidden.
            if (index==this.MaxPointNumber)
            {
                this.btnPointAdd.Visible = false;
            }
            else
            {
                this.btnPointAdd.Visible = true;
                this.btnPointAdd.Location = new Point((beginX + buttonWidth) * spaceY+beginX, 10 + (beginY + height) * spaceX);
                this.btnPointAdd.Size = new Size(buttonWidth, height);
            }
            
            this.btnPointAdd.Parent = this.pnlPoints;
        }

        private void btn_Click(object sender, EventArgs e)
        {
            ucIndexButton btn = sender as ucIndexButton;
            int index = (int)btn.Tag;

            using (NumericBox nb = new NumericBox())
            {
                // Opens a modal NumericBox limited to the range. On OK it writes the new value
                // into the working list and updates only this button's text, since the layout is
                // unchanged.
                nb.Value = (float)this._originPoints[index];
                nb.Decimals = this._Decimals;
                nb.LowLimit = this._Lrv;
                nb.HighLimit = this._Urv;
                nb.Title = this._RangeText;

                if (DialogResult.OK == nb.ShowDialog())
                {
                    this._originPoints[index] = nb.Value;
                    btn.Text = Conversion.TextConverter.Format(this._originPoints[index], this._Decimals, false);
                }
            }
        }

        private void btnPointAdd_Click(object sender, EventArgs e)
        {
            // Refuses a new point once the working list holds MaxPointNumber, with an error sound.
            if (this._originPoints.Count >= MaxPointNumber)
            {
                Core.Sound.Error();
                return;
            }

            using (NumericBox nb = new NumericBox())
            {
                nb.LowLimit = this._Lrv;
                nb.HighLimit = this._Urv;

                // The new point starts at the last point's value, or at the lower range value when
                // the list is empty.
                nb.Value = (this._originPoints.Count>=1) ? this._originPoints[this._originPoints.Count - 1] : this._Lrv;
                nb.Decimals = this._Decimals;

                nb.Title = String.Format("{0}\r{1}", StringsManager.GetString("ATC_Settings_Range"), this._RangeText);

                if (DialogResult.OK == nb.ShowDialog())
                {
                    this._originPoints.Add(nb.Value);

                    // Relayout is needed because the larger count can move the add button and
                    // change the column width.
                    this.ShowPoints(this._originPoints, this._Decimals);
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            using (SetpointsDeleteForm frmSetpointsDelete = new SetpointsDeleteForm(this._RangeText, this._Decimals, this._originPoints))
            {
                frmSetpointsDelete.ShowDialog();

                // The working list is replaced by the delete form's Points whatever the dialog
                // result, then redrawn.
                this._originPoints.Clear();
                this._originPoints.AddRange(frmSetpointsDelete.Points);

                this.ShowPoints(this._originPoints, this._Decimals);
            }
        }

        #endregion ShowPoints 
        #endregion Members
    }
}
