using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.Windows.XForms
{
    /// <summary>
    /// Base of the frame-buffered controls: the control draws itself once into Frame through
    /// OnDrawFrameBuffer, and paints are copies from Frame until FrameInvalidated is set again.
    /// With IsNotifyParent a new frame also repaints the parent.
    /// </summary>
    public class XControl : Control, IXBufferedAble
    {
        protected static readonly bool IsDesignMode = Utility.IsDesignTime;

        private bool frameInvalidated = true;

        public XControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Bitmap Frame { get; protected set; }

        public virtual Boolean FrameInvalidated
        {
            get { return frameInvalidated; }
            set { frameInvalidated = value; }
        }

        public Boolean IsRenderToParent { get; set; }

        public bool IsNotifyParent { get; set; }

        /// <summary>
        /// The key of the control's text in the language file.
        /// </summary>
        public string LocalizableTextKeyword { get; set; }

        /// <summary>
        /// A locked control ignores touches while the screen locker is on.
        /// </summary>
        public bool Locked { get; set; }

        public new bool CanFocus { get; set; }

        public new bool CanSelect { get; set; }

        /// <summary>
        /// The colour behind the control: its back colour, or the first parent's that is not
        /// transparent.
        /// </summary>
        protected Color GetBackColor()
        {
            Control c = this;
            while (c.BackColor.A == 0 && c.Parent != null)
            {
                c = c.Parent;
            }
            return c.BackColor;
        }

        protected virtual void OnDrawFrameBuffer(Graphics gBuffer)
        {
        }

        /// <summary>
        /// Rebuilds Frame before the paint that needs it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (FrameInvalidated || Frame == null)
            {
                Bitmap old = Frame;
                OnDrawFrameBuffer(e.Graphics);
                if (old != null && old != Frame)
                {
                    old.Dispose();
                }
                frameInvalidated = false;
                if (IsNotifyParent && Parent != null)
                {
                    Parent.Invalidate(Bounds);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            FrameInvalidated = true;
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Frame != null)
            {
                Frame.Dispose();
                Frame = null;
            }
            base.Dispose(disposing);
        }
    }
}
