using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Base of the composite controls; a tap raises Tapped, and a locked one ignores touches while the screen locker is on.
    /// With Border a line in BorderColor is drawn around it, unless a derived control paints itself.
    /// </summary>
    public class ucUserControl : UserControl
    {
        public event EventHandler Tapped;

        public static readonly bool IsDesignMode = Utility.IsDesignTime;

        private bool locked;
        private bool border;
        private int borderWidth = 1;
        private Color borderColor = ALVENEX.Resources.ThemesManager.Theme.UserControlBorderClr;

        public ucUserControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; Invalidate(); }
        }

        /// <summary>
        /// Virtual, so a composite control can lay out its parts each time layout resumes.
        /// </summary>
        public new virtual void ResumeLayout(bool performLayout)
        {
            base.ResumeLayout(performLayout);
        }

        protected override void OnClick(EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            base.OnClick(e);
            if (Tapped != null)
            {
                Utils.TouchingSound();
                Tapped(this, e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Border)
            {
                using (Pen pen = new Pen(BorderColor, BorderWidth))
                {
                    e.Graphics.DrawRectangle(pen, BorderWidth / 2, BorderWidth / 2, Width - BorderWidth, Height - BorderWidth);
                }
            }
        }
    }
}
