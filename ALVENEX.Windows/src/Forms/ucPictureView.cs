/*
 * Shows an image inside a scrollable view. PictureSize sets the picture's drawn size and the
 * scroll ranges, and TopLeftPoint holds the clamped scroll offset. OnPaint draws the image shifted
 * by that offset into an off-screen bitmap, then copies it to the screen. Touch input arrives
 * through DefWndProc, which hands gesture messages to GestureProc: pan gestures move both scroll
 * bars and TopLeftPoint, and scroll gestures start the scroll bars scrolling. Image,
 * ImageDrawingMode and KeyColor repaint when they change, and the mode chooses plain drawing, a
 * chosen transparent key color or the helper's default key color.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

//
using SelreFen.OS;
using SelreFen.Conversion;

namespace ALVENEX.Windows.Forms
{
    public class ucPictureView : ucBaseControl
    {
	    #region Precondition

        private Size _pictureSize = new Size();
        /// <summary>
        /// Setting this also resets both scroll bars, passing each the view size and the amount the
        /// picture overflows the view. For example, a 1000-pixel-tall picture in a 400-pixel-tall
        /// view passes 400 and 600.
        /// </summary>
        public Size PictureSize
        {
            get
            {
                return _pictureSize;
            }
            set
            {
                _pictureSize = value;

                VScrollBar.SetScrollInfo(0, this.Height, 0, value.Height - this.Height);
                HScrollBar.SetScrollInfo(0, this.Width, 0, value.Width - this.Width);
            }
        }
        /// <summary>
        /// Returning false keeps the designer from writing PictureSize into generated code, so it
        /// has to be set in code at runtime.
        /// </summary>
        private Boolean ShouldSerializePictureSize()
        {
            return false;
        }

        private Image image;
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                // Compares references, so assigning the same Image object again does not repaint.
                if (image != value)
                {
                    image = value;
                    Refresh();
                }
            }
        }

        private ImageDrawingMode imageDrawingMode = ImageDrawingMode.DefaultKeyColor;
        public ImageDrawingMode ImageDrawingMode
        {
            get
            {
                return imageDrawingMode;
            }
            set
            {
                if (imageDrawingMode != value)
                {
                    imageDrawingMode = value;
                    Refresh();
                }
            }
        }
        /// <summary>
        /// The designer writes the mode only when it differs from the DefaultKeyColor starting
        /// value.
        /// </summary>
        private Boolean ShouldSerializeImageDrawingMode()
        {
            return this.ImageDrawingMode != ImageDrawingMode.DefaultKeyColor;
        }

        private Color keyColor = Color.Empty;
        public Color KeyColor
        {
            get
            {
                return keyColor;
            }
            set
            {
                if (keyColor != value)
                {
                    keyColor = value;
                    Refresh();
                }
            }
        }

        //
        private ucVAnimationScrollBar _VScrollBar = new ucVAnimationScrollBar(0, 0, 0, true); // Current
        private ucVAnimationScrollBar VScrollBar
        {
            get
            {
                return _VScrollBar;
            }
            set
            {
                _VScrollBar = value;
            }
        }

        private ucHAnimationScrollBar _HScrollBar = new ucHAnimationScrollBar(0, 0, 0);  // Current
        private ucHAnimationScrollBar HScrollBar
        {
            get
            {
                return _HScrollBar;
            }
            set
            {
                _HScrollBar = value;
            }
        }

        private Boolean _AutoScroll = true;
        public Boolean AutoScroll
        {
            get
            {
                return _AutoScroll;
            }
            set
            {
                _VScrollBar.Visible = true; // !! ALWAYS !!

                _AutoScroll = value;
            }
        }
        /// <summary>
        /// Written to generated code only when turned off, since true is the starting value.
        /// </summary>
        private Boolean ShouldSerializeAutoScroll()
        {
            return !this.AutoScroll;
        }

        // Current
        private Point topLeftPoint = new Point(0, 0);  // Scrolled - X/Y
        /// <summary>
        /// Scroll offset of the view into the picture. The setter clamps each axis to between zero
        /// and picture size minus view size, then invalidates so the next paint uses the new
        /// offset.
        /// </summary>
        private Point TopLeftPoint
        {
            get
            {
                return topLeftPoint;
            }
            set
            {
                // X
                Int32 value1 = value.X;
                if (value1 < 0)
                {
                    value1 = 0;
                }
                else if (value1 > this.PictureSize.Width - this.Width)  // x > Width of picture - Width of view
                {
                    // For example, a picture 800 wide in a 300-wide view limits X to 500, so 650
                    // becomes 500. A 200-wide picture gives Math.Max(0, -100), so X stays 0.
                    value1 = Math.Max(0, this.PictureSize.Width - this.Width);
                }
                // Y
                Int32 value2 = value.Y;
                if (value2 < 0)
                {
                    value2 = 0;
                }
                else if (value2 > this.PictureSize.Height - this.Height)
                {
                    value2 = Math.Max(0, this.PictureSize.Height - this.Height);
                }

                topLeftPoint = new Point(value1, value2);
                Invalidate();
            }
        }

        // Gesture
        private POINTS _PanStartPt = new POINTS();

        #endregion

        //
        public ucPictureView() 
        {
            // None
        }

        /// <summary>
        /// Each scroll bar is taken out of Controls before it is disposed, and the field is then
        /// set to null so a second Dispose call skips it.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                image = null;

                if (VScrollBar != null)
                {
                    this.Controls.Remove(VScrollBar);
                    VScrollBar.Dispose();
                    VScrollBar = null;
                }
                if (HScrollBar != null)
                {
                    this.Controls.Remove(HScrollBar);
                    HScrollBar.Dispose();
                    HScrollBar = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only gesture messages are intercepted. When GestureProc reports a message handled, zero
        /// is returned and base default processing is skipped; every other message goes to the
        /// base.
        /// </summary>
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            Boolean isProcessed = false;

            switch (msg)
            {
                case WM.GESTURE:
                    isProcessed = GestureProc(lParam);
                    break;
            }

            return isProcessed == true ?  // true means you're done to process a message
                System.IntPtr.Zero :
                base.DefWndProc(hWnd, msg, wParam, lParam);
        }
        private Boolean GestureProc(IntPtr lParam)
        {
            Boolean isProcessed = true;

            GESTUREINFO gi = new GESTUREINFO();
            // cbSize must hold the structure's marshalled size before the native call fills the
            // structure in.
            gi.cbSize = Marshal.SizeOf(gi);

            Native.GetGestureInfo(lParam, ref gi);

            // Convert screen pos. to client pos.
            this.PointToClient(new Point(gi.ptsLocation.X, gi.ptsLocation.Y));

            // Only the cases labelled pan and scroll are handled. Any other gesture ID sets
            // isProcessed to false, so the message goes on to default processing.
            switch (gi.dwID)
            {
                case 4:  // Pan
                    // With flag bit 1 set, the gesture position is only recorded as the start
                    // point for later pan messages.
                    if ((gi.dwFlags & 1) != 0)
                    {
                        _PanStartPt = gi.ptsLocation;
                    }
                    else if (gi.dwFlags == 0)
                    {
                        // Deltas are start minus current. Dragging a finger up by 20 pixels (start
                        // Y 200, now 180) gives +20 and moves TopLeftPoint 20 pixels further down
                        // the picture.
                        Int32 nScrollV = _PanStartPt.Y - gi.ptsLocation.Y;
                        Int32 nScrollH = _PanStartPt.X - gi.ptsLocation.X;

                        // Because && short-circuits, the horizontal bar is not scrolled when the
                        // vertical bar's Scroll returns false. The start point and offset move
                        // only when both calls return true; otherwise the next delta is measured
                        // from the old start.
                        if (VScrollBar.Scroll(nScrollV) && HScrollBar.Scroll(nScrollH))
                        {
                            _PanStartPt = gi.ptsLocation;

                            this.TopLeftPoint = new Point(this.TopLeftPoint.X + nScrollH, this.TopLeftPoint.Y + nScrollV);
                        }
                    }
                    else if ((gi.dwFlags & 4) != 0 
                        && (gi.dwFlags & 2) == 0)
                    {
                        // With bit 4 set and bit 2 clear, the delta from the stored start is
                        // applied to both bars and to the offset, whatever Scroll returns.
                        Int32 nScrollV = _PanStartPt.Y - gi.ptsLocation.Y;
                        Int32 nScrollH = _PanStartPt.X - gi.ptsLocation.X;

                        VScrollBar.Scroll(nScrollV);
                        HScrollBar.Scroll(nScrollH);

                        this.TopLeftPoint = new Point(this.TopLeftPoint.X + nScrollH, this.TopLeftPoint.Y + nScrollV);
                    }
                    break;
                case 8:  // Scroll
                    GID_SCROLL_DIR d = Native.GetGIDScrollDirection(gi.ullArguments);
                    Int32 nSpeed = Native.GetGIDScrollVelocity(gi.ullArguments);
                    // Direction and speed are unpacked from ullArguments. UP starts the vertical
                    // bar with SBCommand.Down and DOWN starts it with SBCommand.Up, while LEFT and
                    // RIGHT map straight to Left and Right.
                    if (d == GID_SCROLL_DIR.UP || d == GID_SCROLL_DIR.DOWN)  // up,down
                    {                
                        VScrollBar.Start(d == GID_SCROLL_DIR.UP ? SBCommand.Down : SBCommand.Up, nSpeed);
                    }
                    if (d == GID_SCROLL_DIR.RIGHT || d == GID_SCROLL_DIR.LEFT)  // left,right
                    {
                        HScrollBar.Start(d == GID_SCROLL_DIR.LEFT ? SBCommand.Left : SBCommand.Right, nSpeed);
                    }
                    break;
                default:
                    isProcessed = false;
                    break;
            }

            return isProcessed;
        }

        /// <summary>
        /// Everything is drawn into a bitmap the size of the control, which is copied to the screen
        /// in one DrawImage call at the end.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap pictureBuffer = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(pictureBuffer);

            System.Drawing.Region region = new Region(this.ClientRectangle);
            g.Clip = region;

            if (IsDesignMode)
            {
                // Border
                Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
                Pen pen = new Pen(ForeColor);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawRectangle(pen, rect);
                pen.Dispose();
            }

            // Image
            if (Image != null)
            {
                // The picture is placed at the negated scroll offset and stretched to PictureSize.
                // With TopLeftPoint (100, 50) it starts at (-100, -50), so picture point (100, 50)
                // lands on the view's top-left corner. The whole image is the source, so an image
                // whose size differs from PictureSize is scaled.
                Rectangle destRect = new Rectangle(-this.topLeftPoint.X,
                                                  -this.topLeftPoint.Y,
                                                   PictureSize.Width,
                                                   PictureSize.Height);
                Rectangle source = new Rectangle(0, 0, Image.Width, Image.Height);
                
                switch (this.ImageDrawingMode)
                {
                    case ImageDrawingMode.SetKeyColor:
                        ImageAttributes imageAttributes = new ImageAttributes();
                        // The low and high key colors are the same, so only that exact color is
                        // drawn transparent.
                        imageAttributes.SetColorKey(keyColor, KeyColor);

                        g.DrawImage(image, destRect,
                                    source.Left, source.Top, source.Width, source.Height, GraphicsUnit.Pixel, imageAttributes);

                        break;
                    case ImageDrawingMode.DefaultKeyColor:
                        // Here the transparent color comes from GraphicsHelper, not from KeyColor.
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, destRect, source);

                        break;
                    case ImageDrawingMode.Normal:
                    default:
                        g.DrawImage(Image, destRect, source, GraphicsUnit.Pixel);

                        break;
                }
            }

            // Transfer buffer
            e.Graphics.DrawImage(pictureBuffer, 0, 0);

            g.Dispose();
            pictureBuffer.Dispose();
        }
        /// <summary>
        /// Left empty so the background is not erased before painting; OnPaint copies its full-size
        /// buffer over the whole control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // None
        }
    }
}
