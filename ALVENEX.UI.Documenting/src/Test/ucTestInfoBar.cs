/*
 * Shows a one-line status strip for a running test. Assigning RunningPointList subscribes the
 * control to that list's point-change events. Each change is marshalled to the UI thread, where
 * the newest non-skipped point is stored and the bar repaints. Painting draws that point's
 * direction, set value and repeat number, then either reading progress for a process point or the
 * switch type for a contact point. The whole bar is drawn into an off-screen bitmap and copied to
 * the screen in one step.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Runtime;
using ALVENEX.UI.Documenting.Test.Channels;


namespace ALVENEX.UI.Documenting.Test
{
    public class ucTestInfoBar : ucUserControl
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucTestInfoBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ucTestInfoBar";
            this.Size = new System.Drawing.Size(540, 30);
            this.ResumeLayout(false);
        }
        #endregion
        
        /// <summary>
        /// Stays null until the first qualifying change event arrives; until then the bar paints
        /// only its background and bottom border.
        /// </summary>
        private TRunningPoint _CurrentPoint = null;
        private TRunningPoint CurrentPoint
        {
            get { return _CurrentPoint; }
            set { _CurrentPoint = value; }
        }
        private TRunningPointList _RunningPointList = null;
        public TRunningPointList RunningPointList
        {
            get { return _RunningPointList; }
            set
            {
                // Reassigning the same list does nothing, so its handler is not attached twice.
                if (_RunningPointList != value)
                {
                    if (_RunningPointList != null) _RunningPointList.OnRunningPointChanged -= new RunningPointChangedHandler(_RunningPointList_OnRunningPointChanged);
                    _RunningPointList = value;
                    if (_RunningPointList != null)
                    {
                        // Removing before adding means a list that already carries this handler
                        // still ends up with just one copy.
                        _RunningPointList.OnRunningPointChanged -= new RunningPointChangedHandler(_RunningPointList_OnRunningPointChanged);
                        _RunningPointList.OnRunningPointChanged += new RunningPointChangedHandler(_RunningPointList_OnRunningPointChanged);
                    }
                }
            }
        }

        void _RunningPointList_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            UIHelper.UIThreadSafe(this, () => 
            {
                // A null or auto-skipped point leaves the previously shown point in place, but the
                // bar still refreshes below.
                if (curPoint != null && !curPoint.IsAutoSkipped)
                {
                    this.CurrentPoint = curPoint;
                    // Only process points with more than one reading need reading-index events.
                    // The remove-then-add pair keeps one handler when the same point is reported
                    // again.
                    if (this.CurrentPoint is TProcessRunningPoint && this.CurrentPoint.ReadingCount > 1)
                    {
                        this.CurrentPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(CurrentPoint_OnReadingIndexChanged);
                        this.CurrentPoint.OnReadingIndexChanged += new RunningPointReadingIndexChangedHandler(CurrentPoint_OnReadingIndexChanged);
                    }
                }
                if (this.Visible) this.Refresh();
            });
        }

        void CurrentPoint_OnReadingIndexChanged(TRunningPoint processRunningPoint, int readingIndex)
        {
            // Repaints so the reading counter shows the new index.
            UIHelper.UIThreadSafe(this, () => { if (this.Visible) this.Refresh(); });
        }

        public ucTestInfoBar()
        {
            InitializeComponent();
            // Border comes from the base control; its colour and width are used for the bottom
            // line in OnPaint.
            Border = true;
            this.BackColor = ALVENEX.Resources.ThemesManager.Theme.TitleBackClr;
            this.ForeColor = ALVENEX.Resources.ThemesManager.Theme.InfoTextClr;
            this.Font = new System.Drawing.Font("Lucida Sans Unicode", 12, FontStyle.Regular);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The bitmap, graphics, region and pen created for each paint are sized to the current
            // control.
            Bitmap imgBuffer = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(imgBuffer);
            Region rect = new Region(this.ClientRectangle);
            g.Clip = rect;
            g.Clear(this.BackColor);
            Pen borderPen = new Pen(this.BorderColor, this.BorderWidth);
            // Only the bottom pixel row gets a border line, separating the bar from the content
            // beneath.
            g.DrawLine(borderPen, 0, this.Height - 1, this.Width, this.Height - 1);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            if (CurrentPoint != null)
            {
                Image img;
                // The arrow is drawn at x=10 in its own image size, left of the text columns.
                if (CurrentPoint.ProcessDirection == ProcessDirection.UP) img = ImagesManager.UpArrow; else img = ImagesManager.DownArrow;
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img, new Rectangle(10, 0, img.Width, img.Height), Alignment.MiddleCenter);

                // Text columns sit at fixed x positions: label 30 to 120, value 120 to 210,
                // repeats 210 to 350, and readings or switch type 350 to 510. All fit inside the
                // 540-pixel default width.
                String temp = String.Format("{0}:", StringsManager.GetString("ATC_SetPoint"));
                g.DrawString(temp, this.Font, new SolidBrush(this.ForeColor), new Rectangle(30, 0, 90, this.Height), sf);
                g.DrawString(CurrentPoint.SetValue.ToString(), this.Font, new SolidBrush(this.ForeColor), new Rectangle(120, 0, 90, this.Height), sf);


                Rectangle rectRepeatInfo = new Rectangle(210, 0, 140, this.Height);
                // RepeatIndex is zero-based, so an index of 0 is shown as 1.
                String repeatInfo = String.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), CurrentPoint.RepeatIndex + 1);
                g.DrawString(repeatInfo, this.Font, new SolidBrush(this.ForeColor), rectRepeatInfo, sf);

                if (CurrentPoint is TProcessRunningPoint)
                {
                    TProcessRunningPoint process = CurrentPoint as TProcessRunningPoint;
                    if (process.ReadingCount > 1)
                    {
                        // Index and count are shown one-based, so ReadingIndex 1 of ReadingCount 3
                        // reads "2/3".
                        String readingInfo = String.Format("{0}: {1}/{2}", StringsManager.GetString("ATC_Task_Readings"), process.ReadingIndex + 1, process.ReadingCount);
                        g.DrawString(readingInfo, this.Font, new SolidBrush(this.ForeColor), new Rectangle(350, 0, 160, this.Height), sf);
                    }
                }
                else if (CurrentPoint is TContactRunningPoint)
                {
                    TContactRunningPoint contact = CurrentPoint as TContactRunningPoint;

                    Rectangle rectSwitchPoint = new Rectangle(350, 0, 160, this.Height);
                    // The enum's description text is used as a resource key to get the displayed
                    // label.
                    String switchPoint = StringsManager.GetString(EnumDescription.GetEnumDescription(contact.SwitchType));

                    g.DrawString(switchPoint, this.Font, new SolidBrush(this.ForeColor), rectSwitchPoint, sf);
                }
            }
            // Copying the finished buffer in one draw call avoids showing a partly painted bar.
            e.Graphics.DrawImage(imgBuffer, 0, 0, new Rectangle(0, 0, imgBuffer.Width, imgBuffer.Height), GraphicsUnit.Pixel);
            g.Dispose();
            imgBuffer.Dispose();
            rect.Dispose();
        }
    }
}
