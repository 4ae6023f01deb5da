/*
 * Draws a push button into an off-screen bitmap on each paint. It fills either the parent's
 * background (when transparent and not held) or a face colour, then adds an optional border, then
 * image and text laid out by TextImageRelationStyle inside a 2-pixel inset. Mouse down, move and
 * up drive Active, which switches face, text, border and image to their held variants. A click is
 * ignored while the button is Locked or disabled; otherwise it plays the touch sound, raises Click
 * through the base class and passes DialogResult to the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Push button with text and an optional image; it is drawn pressed while held, and a tap
    /// raises Tapped and closes its form with DialogResult when one is set.
    /// </summary>
    public class ucButton : ucBaseButton
    {
        private Image image;
        private Image activeImage;
        private bool transParent;
        private bool border = true;
        private bool active;
        private bool autoAdjustmentFont;
        private Alignment textAlignment = Alignment.MiddleCenter;
        private Alignment imageAlignment = Alignment.MiddleCenter;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.Overlay;

        public ucButton()
        {
            Size = new Size(120, 60);
            Font = new Font("Arial", 16f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.ButtonBackClr;
            ForeColor = ThemesManager.Theme.ForeColor;
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// Shown instead of Image while the button is held.
        /// </summary>
        public Image ActiveImage
        {
            get { return activeImage; }
            set { activeImage = value; Invalidate(); }
        }

        /// <summary>
        /// Draws over what lies behind the button instead of its own back colour.
        /// </summary>
        public bool TransParent
        {
            get { return transParent; }
            set { transParent = value; Invalidate(); }
        }

        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        public bool AutoAdjustmentFont
        {
            get { return autoAdjustmentFont; }
            set { autoAdjustmentFont = value; Invalidate(); }
        }

        public Alignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value; Invalidate(); }
        }

        public Alignment ImageAlignment
        {
            get { return imageAlignment; }
            set { imageAlignment = value; Invalidate(); }
        }

        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; Invalidate(); }
        }

        public DialogResult DialogResult { get; set; }

        /// <summary>
        /// True while the button is held.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                // Repaints only on a real change, since OnMouseMove sets this on every move.
                if (active != value)
                {
                    active = value;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A locked or disabled button neither shows as pressed nor passes the press to the
            // base class.
            if (Enabled && !Locked)
            {
                Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled && !Locked && e.Button == MouseButtons.Left)
            {
                // While the left button is held, sliding off the button shows it released and
                // sliding back shows it pressed again.
                Active = ClientRectangle.Contains(e.X, e.Y);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Always cleared, even when the press was ignored, so the button never stays drawn as
            // held.
            Active = false;
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (Locked || !Enabled)
            {
                return;
            }
            Utils.TouchingSound();
            base.OnClick(e);
            // With None the form's result is left alone; any other value is set on the containing
            // form, which closes a modal WinForms dialog.
            if (DialogResult != DialogResult.None)
            {
                Form form = FindForm();
                if (form != null)
                {
                    form.DialogResult = DialogResult;
                }
            }
        }

        protected virtual Color FaceColor
        {
            get { return Active ? ThemesManager.Theme.ButtonActivedBackClr : BackColor; }
        }

        protected virtual Color TextColor
        {
            get
            {
                // A disabled button uses the disabled colour even while held.
                if (!Enabled)
                {
                    return ThemesManager.Theme.DisabledTextClr;
                }
                return Active ? ThemesManager.Theme.ActivedTextClr : ForeColor;
            }
        }

        /// <summary>
        /// The border lines around the face; a tool button draws only some of them.
        /// </summary>
        protected virtual void DrawBorder(Graphics g)
        {
            using (Pen pen = new Pen(Active ? ThemesManager.Theme.ButtonActivedBorderClr : ThemesManager.Theme.ButtonBorderClr))
            {
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }

        protected virtual void DrawContent(Graphics g, Rectangle rect)
        {
            Image img = (Active && ActiveImage != null) ? ActiveImage : Image;
            Rectangle textRect = rect;
            if (img != null)
            {
                // A disabled button draws a grey copy. That copy is a new image and is disposed
                // after drawing; the caller's own images are never disposed here.
                Image draw = Enabled ? img : ALVENEX.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(img);
                // Image and text share rect: the helper returns the image rectangle and, through
                // textRect, the room left for the text.
                Rectangle imageRect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, rect, draw, out textRect);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, draw, imageRect, ImageAlignment);
                if (draw != img)
                {
                    draw.Dispose();
                }
            }
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }
            Font font = Font;
            if (AutoAdjustmentFont)
            {
                // Shrinks the font one point at a time until the text fits textRect's width less 4
                // pixels or the size reaches 8 points. With a 116-pixel text area, the loop stops
                // at the first size whose measured width is 112 or less.
                while (font.Size > 8 && g.MeasureString(Text, font).Width > textRect.Width - 4)
                {
                    Font smaller = new Font(font.Name, font.Size - 1, font.Style);
                    // Each intermediate font is disposed once it is replaced, but the control's
                    // own Font never is.
                    if (font != Font)
                    {
                        font.Dispose();
                    }
                    font = smaller;
                }
            }
            GraphicsHelper.DrawString(g, Text, font, TextColor, textRect, TextAlignment);
            if (font != Font)
            {
                font.Dispose();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting into a bitmap and copying it once means the screen only gets the finished
            // button. Math.Max keeps the bitmap at least 1×1 when the control has zero size.
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // A held transparent button is filled with its face colour so that the press
                    // stays visible.
                    if (TransParent && !Active)
                    {
                        GraphicsHelper.DrawBackground(g, Parent ?? (Control)this, new Rectangle(0, 0, Width, Height));
                    }
                    else
                    {
                        g.Clear(FaceColor);
                    }
                    if (Border)
                    {
                        DrawBorder(g);
                    }
                    // The 2-pixel inset keeps image and text off the 1-pixel border.
                    DrawContent(g, new Rectangle(2, 2, Width - 4, Height - 4));
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// Empty because OnPaint covers every pixel with the bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Repaints so that the new text shows.
            Invalidate();
        }
    }
}
