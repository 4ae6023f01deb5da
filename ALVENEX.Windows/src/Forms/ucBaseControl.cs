using System;
using System.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Base of the owner-drawn controls: keeps its own text, can be locked by the screen locker,
    /// and turns touches into taps. Window messages pass through DefWndProc first, so a control
    /// can take over a message by returning from it without calling the base.
    /// </summary>
    public class ucBaseControl : Control
    {
        public static readonly bool IsDesignMode = Utility.IsDesignTime;

        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// A touch that moves less than this many pixels between press and release is a tap.
        /// </summary>
        private const int TapTolerance = 10;

        protected string text = string.Empty;
        private bool locked;
        private bool defaultProcessing;
        private bool visibleReal = true;
        private bool pressed;
        private int pressX;
        private int pressY;

        public ucBaseControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// A locked control ignores touches while the screen locker is on.
        /// </summary>
        public virtual bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        /// <summary>
        /// The control's own Visible setting, true even while a parent is hidden (a form not yet
        /// shown), where Visible reads false.
        /// </summary>
        public bool VisibleReal
        {
            get { return visibleReal; }
        }

        protected override void SetVisibleCore(bool value)
        {
            visibleReal = value;
            base.SetVisibleCore(value);
        }

        public override string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A click is swallowed while a splash form blocks its parent, once after ClickEnabled was
        /// cleared, and on a locked control while the screen locker is on.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!Utils.IsClickEventHandled(Locked))
            {
                base.OnClick(e);
            }
        }

        protected virtual void OnTap(GestureEventArgs e)
        {
        }

        protected virtual void OnDoubleTap(GestureEventArgs e)
        {
        }

        /// <summary>
        /// Handles a window message; the base hands it to the default processing of the control.
        /// </summary>
        protected virtual IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            defaultProcessing = true;
            return IntPtr.Zero;
        }

        protected override void WndProc(ref Message m)
        {
            int x = (short)((long)m.LParam & 0xffff);
            int y = (short)(((long)m.LParam >> 16) & 0xffff);
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                    pressed = true;
                    pressX = x;
                    pressY = y;
                    break;
                case WM_LBUTTONDBLCLK:
                    pressed = false;
                    if (Enabled && !Locked)
                    {
                        OnDoubleTap(new GestureEventArgs(x, y));
                    }
                    break;
            }

            defaultProcessing = false;
            IntPtr result = DefWndProc(m.HWnd, (WM)m.Msg, m.WParam, m.LParam);
            if (defaultProcessing)
            {
                base.WndProc(ref m);
            }
            else
            {
                m.Result = result;
            }

            if (m.Msg == WM_LBUTTONUP && pressed)
            {
                pressed = false;
                if (Math.Abs(x - pressX) < TapTolerance && Math.Abs(y - pressY) < TapTolerance && Enabled && !Locked && !IsDisposed)
                {
                    OnTap(new GestureEventArgs(x, y));
                }
            }
        }
    }
}
