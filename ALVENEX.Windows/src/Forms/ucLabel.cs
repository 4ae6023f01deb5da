/*
 * A themed text label drawn by hand into an off-screen bitmap, which is then copied to the screen
 * in one step. DrawLabel draws the back (the parent's background when Transparent is set,
 * otherwise BackColor), an optional border and the image placed by TextImageRelationStyle. It then
 * passes the remaining rectangle to DrawText, which may shrink, wrap or trim the text. Every
 * appearance property invalidates the label when set, and a Text change repaints it too. Clicks
 * are ignored while the label is locked, passed to the parent when forwarding is on, and otherwise
 * raise Click and then Tapped with a touch sound.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Text with an optional image, placed by Alignment and TextImageRelationStyle. A tap raises
    /// Tapped, or goes on to the parent when IsForwardingClickToParent is set.
    /// </summary>
    public class ucLabel : ucBaseControl
    {
        public event EventHandler Tapped;

        private Alignment alignment = Alignment.MiddleLeft;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.Overlay;
        private Image image;
        private bool transparent;
        private bool border;
        private bool autoAdjustmentFont;
        private bool isEllipsis;
        private bool wrapped;
        private string localizableTextKeyword;

        public ucLabel()
        {
            Size = new Size(150, 40);
            Font = new Font("Arial", 14f, FontStyle.Regular);
            ForeColor = ThemesManager.Theme.LabelForeClr;
            BackColor = ThemesManager.Theme.LabelBackClr;
        }

        public Alignment Alignment
        {
            get { return alignment; }
            set { alignment = value; Invalidate(); }
        }

        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; Invalidate(); }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// Draws over what lies behind the label instead of its own back colour.
        /// </summary>
        public bool Transparent
        {
            get { return transparent; }
            set { transparent = value; Invalidate(); }
        }

        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        /// <summary>
        /// Shrinks the font, down to 8 points, until the text fits.
        /// </summary>
        public bool AutoAdjustmentFont
        {
            get { return autoAdjustmentFont; }
            set { autoAdjustmentFont = value; Invalidate(); }
        }

        /// <summary>
        /// Cuts text that does not fit with "...".
        /// </summary>
        public bool IsEllipsis
        {
            get { return isEllipsis; }
            set { isEllipsis = value; Invalidate(); }
        }

        /// <summary>
        /// Breaks the text into lines at the label's width.
        /// </summary>
        public bool Wrapped
        {
            get { return wrapped; }
            set { wrapped = value; Invalidate(); }
        }

        public bool IsForwardingClickToParent { get; set; }

        /// <summary>
        /// The key of the text in the language file; setting it sets Text.
        /// </summary>
        public string LocalizableTextKeyword
        {
            get { return localizableTextKeyword; }
            set
            {
                localizableTextKeyword = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // A null or empty key is stored but leaves Text unchanged.
                    Text = StringsManager.GetString(value);
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (Locked)
            {
                // A locked label raises neither Click nor Tapped.
                return;
            }
            if (IsForwardingClickToParent && Parent != null)
            {
                // Forwarding skips this label's own Click and Tapped entirely.
                InvokeOnClick(Parent, e);
                return;
            }
            base.OnClick(e);
            // The sound plays only when Tapped has a handler; a plain Click handler gets no sound.
            if (Tapped != null)
            {
                Utils.TouchingSound();
                Tapped(this, e);
            }
        }

        /// <summary>
        /// Draws the back, border, image and text into g, over the whole client area.
        /// </summary>
        protected void DrawLabel(Graphics g, Color foreColor)
        {
            if (Transparent)
            {
                // When there is no parent, the label uses itself as the background source.
                GraphicsHelper.DrawBackground(g, Parent ?? (Control)this, new Rectangle(0, 0, Width, Height));
            }
            else
            {
                g.Clear(BackColor);
            }
            if (Border)
            {
                using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
                {
                    // Width - 1 and Height - 1 keep the outline inside the client area, because
                    // DrawRectangle covers one extra pixel in each direction.
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }

            // The text gets a two-pixel margin on the left and right; when an image is placed, the
            // out parameter narrows this rectangle further.
            Rectangle textRect = new Rectangle(2, 0, Width - 4, Height);
            if (Image != null)
            {
                // A disabled label draws a grey copy of the image, made anew on each paint.
                Image img = Enabled ? Image : ALVENEX.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(Image);
                Rectangle imageRect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, textRect, img, out textRect);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img, imageRect, Alignment.MiddleCenter);
                // Only the temporary grey copy is disposed; the Image set by the caller is left
                // alone.
                if (img != Image)
                {
                    img.Dispose();
                }
            }
            DrawText(g, Text, Font, foreColor, textRect, Alignment);
        }

        protected void DrawText(Graphics g, string s, Font font, Color color, Rectangle rect, Alignment align)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            Font drawFont = font;
            // The loop shrinks the font one point at a time while the text is too wide, stopping
            // at 8 points. For example, text that is too wide at 14, 13 and 12 points but fits at
            // 11 ends at 11 after three new fonts; the two in between are disposed.
            if (AutoAdjustmentFont)
            {
                // With Wrapped, the text is measured as wrapped at rect.Width; otherwise it is
                // measured as one unbroken line.
                while (drawFont.Size > 8 && g.MeasureString(s, drawFont, Wrapped ? rect.Width : int.MaxValue).Width > rect.Width)
                {
                    Font smaller = new Font(drawFont.Name, drawFont.Size - 1, drawFont.Style);
                    // Only fonts made inside this loop are disposed, never the caller's font.
                    if (drawFont != font)
                    {
                        drawFont.Dispose();
                    }
                    drawFont = smaller;
                }
            }
            using (StringFormat sf = GraphicsHelper.CreateStringFormat(align))
            using (SolidBrush brush = new SolidBrush(color))
            {
                if (!Wrapped)
                {
                    // NoWrap keeps unwrapped text on one line, and the rectangle clips or trims
                    // whatever overflows.
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                }
                if (IsEllipsis)
                {
                    // EllipsisCharacter cuts the text at a character and appends an ellipsis.
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                }
                g.DrawString(s, drawFont, brush, rect, sf);
            }
            // A smaller font made above is released once the text is drawn.
            if (drawFont != font)
            {
                drawFont.Dispose();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Math.Max avoids a zero-size Bitmap, which the constructor rejects, when the label is
            // collapsed.
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // A disabled label uses the theme's disabled text colour instead of ForeColor.
                    DrawLabel(g, Enabled ? ForeColor : ThemesManager.Theme.DisabledTextClr);
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// This is empty because OnPaint fills every pixel itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The explicit repaint makes a new Text appear at once, including one set through
            // LocalizableTextKeyword.
            Invalidate();
        }
    }
}
