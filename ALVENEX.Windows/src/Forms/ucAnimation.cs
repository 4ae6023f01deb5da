/*
 * Animates a busy indicator with a 100 ms timer that runs only while the control is visible and
 * has a handle. Each tick advances frame and repaints. OnPaint then either copies the current
 * square cell out of the Images strip, centred in the control, or draws a ring of eight dots whose
 * brightness follows frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A busy indicator that plays Images, a strip of square frames side by side, while it is
    /// visible; without Images it turns a ring of dots.
    /// </summary>
    public class ucAnimation : ucBaseControl
    {
        private const int DotCount = 8;
        /// <summary>
        /// Ticks every 100 ms, so the animation runs at ten frames a second; the visibility and
        /// handle handlers below switch it on and off, and Dispose releases it.
        /// </summary>
        private readonly Timer timer = new Timer();
        private Image images;
        private int frame;

        public ucAnimation()
        {
            Size = new Size(48, 48);
            ForeColor = ALVENEX.Resources.ThemesManager.Theme.ForeColor;
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
        }

        public Image Images
        {
            get { return images; }
            // frame goes back to 0 so it can never point past the end of a shorter strip.
            set { images = value; frame = 0; Invalidate(); }
        }

        private int FrameCount
        {
            // A strip's frame count is its width over its height, at least 1: a 480×48 strip gives
            // 10 frames. The inner Math.Max keeps a zero-height image from dividing by zero.
            get { return images == null ? DotCount : Math.Max(1, images.Width / Math.Max(1, images.Height)); }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Wraps to 0 after the last frame; with dots, 7 goes back to 0.
            frame = (frame + 1) % FrameCount;
            Invalidate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            timer.Enabled = Visible && !IsDisposed;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            GraphicsHelper.DrawBackground(g, this);
            if (images != null)
            {
                int size = images.Height;
                Rectangle src = new Rectangle(frame * size, 0, size, size);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, images, new Rectangle((Width - size) / 2, (Height - size) / 2, size, size), src);
                return;
            }
            // The dot diameter is a sixth of the shorter side, at least 2, and the ring radius
            // keeps the dots inside: at 48×48, d = 8 and r = 24 - 8 = 16.
            int d = Math.Max(2, Math.Min(Width, Height) / 6);
            int r = Math.Min(Width, Height) / 2 - d;
            for (int i = 0; i < DotCount; i++)
            {
                double a = 2 * Math.PI * i / DotCount;
                // k = (i - frame) mod 8 counts how far a dot lies after the current one. The dot
                // at frame gets 255, k = 1 gets 224, and k = 7 would get 32, which is raised to
                // the floor of 40 below.
                int alpha = 255 - ((i - frame + DotCount) % DotCount) * 255 / DotCount;
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(Math.Max(40, alpha), ForeColor)))
                {
                    g.FillEllipse(brush, Width / 2 + (int)(r * Math.Cos(a)) - d / 2, Height / 2 + (int)(r * Math.Sin(a)) - d / 2, d, d);
                }
            }
        }

        /// <summary>
        /// Left empty because OnPaint draws the whole background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
