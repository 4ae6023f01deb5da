using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Container panel. With AutoScroll its content is scrolled by dragging it up and down; the
    /// scroll state (position, page, range) can be read and set as a SCROLLINFO, and a thin bar at
    /// the right edge shows where the page lies.
    /// </summary>
    public class ucPanel : Panel
    {
        private const int BarWidth = 5;

        private bool locked;
        private bool border;
        private bool transParent;
        private bool autoScroll;
        private Image image;
        private int scrollPos;
        private int scrollMax;
        private bool dragging;
        private bool moved;
        private int dragY;

        public ucPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = ThemesManager.Theme.PanelBackClr;
            ForeColor = ThemesManager.Theme.PanelForeClr;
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

        public bool TransParent
        {
            get { return transParent; }
            set { transParent = value; Invalidate(); }
        }

        /// <summary>
        /// True when the pointer moved while it was held: the row under it takes no tap.
        /// </summary>
        public bool Moved
        {
            get { return moved; }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// Lets the content be dragged; no system scroll bars are shown.
        /// </summary>
        public new bool AutoScroll
        {
            get { return autoScroll; }
            set
            {
                autoScroll = value;
                InitializeScrollBar();
            }
        }

        /// <summary>
        /// Measures the content (the lowest child) and keeps the position inside the new range.
        /// </summary>
        public void InitializeScrollBar()
        {
            int bottom = 0;
            foreach (Control c in Controls)
            {
                if (c.Visible && c.Bottom + scrollPos > bottom)
                {
                    bottom = c.Bottom + scrollPos;
                }
            }
            scrollMax = bottom;
            ScrollTo(scrollPos);
        }

        public SCROLLINFO GetScrollInfo()
        {
            return new SCROLLINFO(scrollPos, Height, 0, scrollMax);
        }

        public void SetScrollInfo(SCROLLINFO si)
        {
            scrollMax = si.nMax;
            ScrollTo(si.nPos);
        }

        private void ScrollTo(int pos)
        {
            int top = Math.Max(0, scrollMax - Height);
            pos = pos < 0 ? 0 : (pos > top ? top : pos);
            int delta = pos - scrollPos;
            if (delta == 0)
            {
                return;
            }
            scrollPos = pos;
            SuspendLayout();
            foreach (Control c in Controls)
            {
                c.Top -= delta;
            }
            ResumeLayout(false);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            dragging = autoScroll && !locked;
            moved = false;
            dragY = e.Y;
            // The rows are measured again: while the form was not shown they counted as hidden.
            if (dragging)
            {
                InitializeScrollBar();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragging && e.Button == MouseButtons.Left)
            {
                moved |= e.Y != dragY;
                ScrollTo(scrollPos + dragY - e.Y);
                dragY = e.Y;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // A drag that starts on a row scrolls the panel as one on the panel itself does; a
            // row takes a tap only when the pointer did not move.
            e.Control.MouseDown += delegate(object sender, MouseEventArgs me) { OnMouseDown(ToPanel(sender, me)); };
            e.Control.MouseMove += delegate(object sender, MouseEventArgs me) { OnMouseMove(ToPanel(sender, me)); };
            e.Control.MouseUp += delegate(object sender, MouseEventArgs me) { OnMouseUp(ToPanel(sender, me)); };
            // The child's Top is its position in the content: while scrolled it is moved as the
            // others are.
            e.Control.Top -= scrollPos;
            if (autoScroll)
            {
                InitializeScrollBar();
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // It leaves with its position in the content, so that adding it again puts it back
            // there; an empty panel has nothing to scroll.
            e.Control.Top += scrollPos;
            if (Controls.Count == 0)
            {
                scrollPos = 0;
            }
            base.OnControlRemoved(e);
        }

        private MouseEventArgs ToPanel(object child, MouseEventArgs e)
        {
            Point p = PointToClient(((Control)child).PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (TransParent && Parent != null)
            {
                GraphicsHelper.DrawBackground(e.Graphics, Parent, ClientRectangle);
            }
            else
            {
                e.Graphics.Clear(BackColor);
            }
            if (Image != null)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, Image, 0, 0);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Border)
            {
                using (Pen pen = new Pen(ThemesManager.Theme.PanelBorderClr))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
            if (autoScroll && scrollMax > Height)
            {
                int thumb = Math.Max(20, Height * Height / scrollMax);
                int y = (Height - thumb) * scrollPos / (scrollMax - Height);
                using (SolidBrush brush = new SolidBrush(ThemesManager.Theme.ScrollHandleClr))
                {
                    e.Graphics.FillRectangle(brush, Width - BarWidth - 1, y, BarWidth, thumb);
                }
            }
            base.OnPaint(e);
        }
    }
}
