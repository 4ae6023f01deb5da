/*
 * Wraps an AnimationScroller in a control. The scroller is built on this control's window handle
 * with a callback that repaints the control. Position, range and flick scrolling all pass through
 * to the scroller, and OnPaint draws the background and then the scroller's bar at its current
 * position.
 */
using System.Windows.Forms;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A scroll bar control over an AnimationScroller: it keeps the position, glides after flicks
    /// and paints the thumb.
    /// </summary>
    public abstract class ucAnimationScrollBar : ucBaseControl
    {
        private readonly AnimationScroller scroller;

        protected ucAnimationScrollBar(bool vertical, int page, int min, int max, bool alwaysDisplayed)
        {
            // Reading Handle creates the window here, so the scroller gets a handle from the
            // start; the callback only invalidates and returns true.
            scroller = new AnimationScroller(vertical, Handle, page, min, max, delegate { Invalidate(); return true; });
            scroller.ScrollBarAlwaysDisplayed = alwaysDisplayed;
        }

        public int Pos
        {
            get { return scroller.Pos; }
        }

        public void SetScrollInfo(int pos, int page, int min, int max)
        {
            // Page and bounds are set before the position so that the position is applied to the
            // new range.
            scroller.SetScrollInfo(page, min, max);
            scroller.Pos = pos;
            Invalidate();
        }

        public bool Scroll(int delta)
        {
            return scroller.Scroll(delta);
        }

        public void Start(SBCommand command, int velocity)
        {
            scroller.Start(command, velocity);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsHelper.DrawBackground(e.Graphics, this);
            scroller.ShowScrollBar(e.Graphics, true, scroller.Pos);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                scroller.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
