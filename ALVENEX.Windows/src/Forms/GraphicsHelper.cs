/*
 * Collects static drawing routines shared by owner-drawn controls. They map the nine-way Alignment
 * to its horizontal and vertical parts and place a box inside a rectangle. They also draw
 * colour-keyed images and single-line text, and fill backgrounds, rectangles and radio marks.
 * Every use of an alignment goes through HorizonAlign and VerticalAlign, and Align,
 * CreateStringFormat and DrawString build on those two. The image overloads all end in one method
 * that makes a fresh ImageAttributes per call and disposes it afterwards. GDI objects are created
 * and disposed inside each call, except the StringFormat returned by CreateStringFormat, which the
 * caller owns.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Drawing;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Drawing helpers shared by the owner-drawn controls. Images carry their transparent colour
    /// in their top-left pixel ("default colour key").
    /// </summary>
    public static class GraphicsHelper
    {
        public static HorizontalAlignment HorizonAlign(Alignment alignment)
        {
            // Any value not in the left or right column, including the centre ones, maps to
            // Center.
            switch (alignment)
            {
                case Alignment.TopLeft:
                case Alignment.MiddleLeft:
                case Alignment.BottomLeft:
                    return HorizontalAlignment.Left;
                case Alignment.TopRight:
                case Alignment.MiddleRight:
                case Alignment.BottomRight:
                    return HorizontalAlignment.Right;
                default:
                    return HorizontalAlignment.Center;
            }
        }

        public static VerticalAlignment VerticalAlign(Alignment alignment)
        {
            // Any value not in the top or bottom row maps to Middle.
            switch (alignment)
            {
                case Alignment.TopLeft:
                case Alignment.TopCenter:
                case Alignment.TopRight:
                    return VerticalAlignment.Top;
                case Alignment.BottomLeft:
                case Alignment.BottomCenter:
                case Alignment.BottomRight:
                    return VerticalAlignment.Bottom;
                default:
                    return VerticalAlignment.Middle;
            }
        }

        /// <summary>
        /// The rectangle of size w x h placed in rect as the alignment says.
        /// </summary>
        private static Rectangle Align(Rectangle rect, int w, int h, Alignment alignment)
        {
            int x, y;
            switch (HorizonAlign(alignment))
            {
                case HorizontalAlignment.Left: x = rect.Left; break;
                case HorizontalAlignment.Right: x = rect.Right - w; break;
                // Centring uses integer division: a 30-wide box in a 100-wide rect whose left is
                // 10 gets x 45. A box larger than rect gets a negative offset and spills out on
                // both sides.
                default: x = rect.Left + (rect.Width - w) / 2; break;
            }
            switch (VerticalAlign(alignment))
            {
                case VerticalAlignment.Top: y = rect.Top; break;
                case VerticalAlignment.Bottom: y = rect.Bottom - h; break;
                default: y = rect.Top + (rect.Height - h) / 2; break;
            }
            return new Rectangle(x, y, w, h);
        }

        private static ImageAttributes KeyAttributes(Image image)
        {
            ImageAttributes attr = new ImageAttributes();
            Color key = ImageHelper.BackgroundKeyColor(image);
            // When no key colour is found, the attributes stay empty and the image is drawn
            // opaque.
            if (key != Color.Empty)
            {
                // Using the same colour as both the low and the high bound makes exactly that
                // colour transparent.
                attr.SetColorKey(key, key);
            }
            return attr;
        }

        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle destRect, Rectangle srcRect)
        {
            if (image == null)
            {
                return;
            }
            using (ImageAttributes attr = KeyAttributes(image))
            {
                g.DrawImage(image, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, attr);
            }
        }

        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle destRect)
        {
            if (image != null)
            {
                DrawImageWithDefaultColorKey(g, image, destRect, new Rectangle(0, 0, image.Width, image.Height));
            }
        }

        /// <summary>
        /// Draws the image at its own size, placed in rect by the alignment.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle rect, Alignment alignment)
        {
            if (image != null)
            {
                DrawImageWithDefaultColorKey(g, image, Align(rect, image.Width, image.Height, alignment), new Rectangle(0, 0, image.Width, image.Height));
            }
        }

        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, int x, int y)
        {
            if (image != null)
            {
                DrawImageWithDefaultColorKey(g, image, new Rectangle(x, y, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height));
            }
        }

        /// <summary>
        /// Draws srcRect of the image at its own size, placed in destRect by the alignment, with the
        /// given attributes (none: no colour key).
        /// </summary>
        public static void DrawImage(Graphics g, Image image, Rectangle destRect, Rectangle srcRect, Alignment alignment, ImageAttributes attr)
        {
            if (image == null)
            {
                return;
            }
            // The drawn size is the smaller of the source and destination sizes, and the same size
            // is read from the source, so the image is cropped, never scaled. A 100 by 40 source
            // in a 60 by 60 destination draws the source's first 60 by 40 pixels.
            Rectangle dest = Align(destRect, System.Math.Min(srcRect.Width, destRect.Width), System.Math.Min(srcRect.Height, destRect.Height), alignment);
            g.DrawImage(image, dest, srcRect.X, srcRect.Y, dest.Width, dest.Height, GraphicsUnit.Pixel, attr);
        }

        public static void DrawImage(Graphics g, Image image, Rectangle destRect, Rectangle srcRect, Alignment alignment)
        {
            DrawImage(g, image, destRect, srcRect, alignment, null);
        }

        /// <summary>
        /// Draws one line of text in rect, placed by the alignment and cut with an ellipsis where it
        /// does not fit. enableFontGdiCompatibility measures with GDI (TextRenderer).
        /// </summary>
        public static void DrawString(Graphics g, string text, Font font, Color color, Rectangle rect, Alignment alignment, bool enableFontGdiCompatibility = false)
        {
            // Null or empty text draws nothing, in both the GDI and the GDI+ paths.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (enableFontGdiCompatibility)
            {
                // NoPrefix shows an ampersand as itself. Left and top need no flag because they
                // are TextRenderer's defaults.
                TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                switch (HorizonAlign(alignment))
                {
                    case HorizontalAlignment.Center: flags |= TextFormatFlags.HorizontalCenter; break;
                    case HorizontalAlignment.Right: flags |= TextFormatFlags.Right; break;
                }
                switch (VerticalAlign(alignment))
                {
                    case VerticalAlignment.Middle: flags |= TextFormatFlags.VerticalCenter; break;
                    case VerticalAlignment.Bottom: flags |= TextFormatFlags.Bottom; break;
                }
                TextRenderer.DrawText(g, text, font, rect, color, flags);
                return;
            }
            using (StringFormat sf = CreateStringFormat(alignment))
            using (SolidBrush brush = new SolidBrush(color))
            {
                // Text that does not fit in rect is cut at a character and ended with an ellipsis.
                sf.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(text, font, brush, rect, sf);
            }
        }

        /// <summary>
        /// The caller must dispose the returned StringFormat, as DrawString does with its using
        /// block.
        /// </summary>
        public static StringFormat CreateStringFormat(Alignment alignment)
        {
            StringFormat sf = new StringFormat();
            switch (HorizonAlign(alignment))
            {
                case HorizontalAlignment.Left: sf.Alignment = StringAlignment.Near; break;
                case HorizontalAlignment.Right: sf.Alignment = StringAlignment.Far; break;
                default: sf.Alignment = StringAlignment.Center; break;
            }
            switch (VerticalAlign(alignment))
            {
                case VerticalAlignment.Top: sf.LineAlignment = StringAlignment.Near; break;
                case VerticalAlignment.Bottom: sf.LineAlignment = StringAlignment.Far; break;
                default: sf.LineAlignment = StringAlignment.Center; break;
            }
            return sf;
        }

        /// <summary>
        /// Fills rect with what lies behind the control: its own back colour, or the parent's when
        /// the control's back colour is transparent.
        /// </summary>
        public static void DrawBackground(Graphics g, Control control, Rectangle rect)
        {
            Color back = control.BackColor;
            Control c = control;
            // The walk stops at the first colour with any alpha at all, so a half-transparent back
            // colour is used as it is. If every ancestor is fully transparent, the top one's
            // colour is used.
            while (back.A == 0 && c.Parent != null)
            {
                c = c.Parent;
                back = c.BackColor;
            }
            using (SolidBrush brush = new SolidBrush(back))
            {
                g.FillRectangle(brush, rect);
            }
        }

        public static void DrawBackground(Graphics g, Control control)
        {
            DrawBackground(g, control, control.ClientRectangle);
        }

        public static void DrawVLine(Graphics g, Pen pen, int x, int y1, int y2)
        {
            g.DrawLine(pen, x, y1, x, y2);
        }

        /// <summary>
        /// Draws the rectangle inside rect, whatever the pen width.
        /// </summary>
        public static void DrawRectangle(Graphics g, Pen pen, Rectangle rect)
        {
            // GDI+ draws a rectangle one pixel wider and taller than given and centres the stroke
            // on the edge. The box is therefore shrunk by 1 and inset by half the pen width: a 100
            // by 50 rect with a 4-pixel pen is drawn at (2, 2) with size 95 by 45.
            int half = (int)(pen.Width / 2);
            g.DrawRectangle(pen, rect.Left + half, rect.Top + half, rect.Width - 1 - 2 * half, rect.Height - 1 - 2 * half);
        }

        /// <summary>
        /// The round mark at the left of a radio button: an empty ring, a filled one when checked,
        /// a ring in the pressed colour while held.
        /// </summary>
        public static void DrawRadioRoundRect(Graphics g, Rectangle rect)
        {
            DrawRadioMark(g, rect, ThemesManager.Theme.RadioButtonBorderClr, false);
        }

        public static void DrawRadioCheckedRoundRect(Graphics g, Rectangle rect)
        {
            DrawRadioMark(g, rect, ThemesManager.Theme.RadioButtonCheckedBorderClr, true);
        }

        public static void DrawRadioActiveRoundRect(Graphics g, Rectangle rect)
        {
            DrawRadioMark(g, rect, ThemesManager.Theme.RadioButtonActivedBorderClr, false);
        }

        private static void DrawRadioMark(Graphics g, Rectangle rect, Color color, bool filled)
        {
            // The ring is at most 24 pixels across and keeps 4 pixels clear of the top and bottom.
            // In a 55-high rect it is 24 across, 15 pixels down, and ends 12 pixels in from the
            // right edge.
            int d = System.Math.Min(24, rect.Height - 8);
            Rectangle ring = new Rectangle(rect.Right - d - 12, rect.Top + (rect.Height - d) / 2, d, d);
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(color, 2f))
            {
                g.DrawEllipse(pen, ring);
            }
            if (filled)
            {
                // The filled dot is 10 pixels smaller than the ring, leaving a 5-pixel gap on each
                // side.
                ring.Inflate(-5, -5);
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, ring);
                }
            }
            // Restores the caller's smoothing mode so that anti-aliasing does not carry over into
            // later drawing.
            g.SmoothingMode = old;
        }
    }
}
