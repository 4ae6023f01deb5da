using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Asked before the scroller moves to newPos; the scroller keeps the new position only when the
    /// handler returns true.
    /// </summary>
    public delegate bool ScrollingHandler(AnimationScroller scroller, int newPos);

    /// <summary>
    /// Scroll position of a view whose content (Max - Min) is larger than its page: moves by
    /// drags, glides after a flick and draws a thin scroll bar at the edge of the view.
    /// </summary>
    public class AnimationScroller : IDisposable
    {
        private const int BarThickness = 6;

        private readonly bool vertical;
        private readonly IntPtr hwnd;
        private readonly ScrollingHandler scrolling;
        private int page;
        private int min;
        private int max;
        private int pos;
        private Timer timer;
        private int velocity;

        public AnimationScroller(bool vertical, IntPtr hwnd, int page, int min, int max, ScrollingHandler scrolling)
        {
            this.vertical = vertical;
            this.hwnd = hwnd;
            this.scrolling = scrolling;
            SetScrollInfo(page, min, max);
        }

        public bool ScrollBarAlwaysDisplayed { get; set; }

        /// <summary>
        /// Offset of the scrolled area inside the view.
        /// </summary>
        public Point Location { get; set; }

        public bool Scrollable
        {
            get { return max - min > page; }
        }

        public int Pos
        {
            get { return pos; }
            set { pos = Clamp(value); }
        }

        public void SetScrollInfo(int page, int min, int max)
        {
            this.page = page;
            this.min = min;
            this.max = max;
            pos = Clamp(pos);
        }

        private int Clamp(int value)
        {
            int top = Math.Max(min, max - page);
            return value < min ? min : (value > top ? top : value);
        }

        /// <summary>
        /// Moves by delta pixels (positive: towards the end). False when the position stays, at an
        /// end or refused by the handler.
        /// </summary>
        public bool Scroll(int delta)
        {
            int newPos = Clamp(pos + delta);
            if (newPos == pos || !Scrollable)
            {
                return false;
            }
            if (scrolling != null && !scrolling(this, newPos))
            {
                return false;
            }
            pos = newPos;
            return true;
        }

        /// <summary>
        /// Glides in the command's direction, starting at velocity pixels a step and slowing down
        /// until it stops or reaches an end.
        /// </summary>
        public void Start(SBCommand command, int velocity)
        {
            this.velocity = Math.Max(1, Math.Abs(velocity) / 20);
            if (command == SBCommand.Up || command == SBCommand.Left)
            {
                this.velocity = -this.velocity;
            }
            if (timer == null)
            {
                timer = new Timer();
                timer.Interval = 30;
                timer.Tick += delegate
                {
                    if (!Scroll(this.velocity) || Math.Abs(this.velocity) <= 1)
                    {
                        timer.Enabled = false;
                        return;
                    }
                    this.velocity = this.velocity * 9 / 10;
                };
            }
            timer.Enabled = true;
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// Draws the bar at the right (vertical) or bottom edge of the view, its thumb at position
        /// atPos; nothing when there is nothing to scroll, unless the bar is always displayed.
        /// </summary>
        public void ShowScrollBar(Graphics g, bool show, int atPos)
        {
            Control view = Control.FromHandle(hwnd);
            if (!show || view == null || (!Scrollable && !ScrollBarAlwaysDisplayed))
            {
                return;
            }
            int length = vertical ? view.Height - Location.Y : view.Width - Location.X;
            int range = Math.Max(max - min, 1);
            int thumb = Math.Max(20, length * Math.Min(page, range) / range);
            int start = range > page ? (length - thumb) * (atPos - min) / (range - page) : 0;
            Rectangle rc = vertical
                ? new Rectangle(view.Width - BarThickness - 1, Location.Y + start, BarThickness, thumb)
                : new Rectangle(Location.X + start, view.Height - BarThickness - 1, thumb, BarThickness);
            using (SolidBrush brush = new SolidBrush(ThemesManager.Theme.LineClr))
            {
                g.FillRectangle(brush, rc);
            }
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
    }
}
