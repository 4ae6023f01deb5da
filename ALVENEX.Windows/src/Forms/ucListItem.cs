/*
 * A single list row control drawn off-screen. The row is cleared to its back colour, or to the
 * pressed colour while Active; optional bottom and top border lines follow; then either OnDrawItem
 * or the built-in head and tail painters fill it. The head painter uses the left part of the row,
 * leaving the right half to the tail when TailText is set. The tail painter works leftward from
 * the right edge and places the ItemStyle image first. A press sets Active until release; a click
 * sets or toggles Checked by style and then raises Click and Tapped, unless the row is locked,
 * disabled or ending a drag of a parent ucPanel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A row of a list: a head (image, title and an optional second title row) at the left and a
    /// tail (text, additional text above it, image) at the right. ItemStyle picks the tail image:
    /// an arrow for Next, a check box for Check, a radio mark for Radio, TailImage for Custom. A
    /// handler of OnDrawItem draws the row's content itself, over the row's back and borders.
    /// </summary>
    public class ucListItem : ucBaseControl
    {
        public delegate void OnDrawItemHandler(ucListItem listItem, Graphics g);

        public event EventHandler Tapped;
        /// <summary>
        /// This is a public field, not an event, so it holds one handler, which is assigned rather
        /// than added; when set, it replaces the head and tail painting.
        /// </summary>
        public OnDrawItemHandler OnDrawItem;

        /// <summary>
        /// Backing field used only by the Custom style; the other styles ignore it.
        /// </summary>
        protected Image _tailImage;
        protected SolidBrush textBrush;

        private string headText;
        private string headSecondRowText;
        private string tailText;
        private string tailAdditionalText;
        private string localizableHeadTextKeyword;
        private Image headImage;
        private bool headImageVisible;
        private ListItemStyle itemStyle = ListItemStyle.None;
        private VerticalAlignment headTextAlign = VerticalAlignment.Middle;
        /// <summary>
        /// These colours are read from the current theme when the row is created.
        /// </summary>
        private Color tailTextColor = ThemesManager.Theme.ListItemForeClr;
        private Color borderColor = ThemesManager.Theme.ListItemBorderClr;
        private int borderWidth = 1;
        private bool border = true;
        private bool topBorder;
        private bool active;
        private bool isChecked;
        private bool isSpecial;
        private bool autoAdjustmentFont;
        /// <summary>
        /// This font is used for the second head row and the tail text; the head text uses Font,
        /// which the constructor sets.
        /// </summary>
        private Font textFont = new Font("Arial", 14f, FontStyle.Regular);

        public ucListItem()
        {
            Size = new Size(538, 55);
            Font = new Font("Arial", 16f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.ListItemBackClr;
            ForeColor = ThemesManager.Theme.ListItemForeClr;
            textBrush = new SolidBrush(ThemesManager.Theme.ListItemForeClr);
        }

        public string HeadText
        {
            get { return headText; }
            set { headText = value; Invalidate(); }
        }

        /// <summary>
        /// The key of the head text in the language file; setting it sets HeadText.
        /// </summary>
        public string LocalizableHeadTextKeyword
        {
            get { return localizableHeadTextKeyword; }
            set
            {
                localizableHeadTextKeyword = value;
                // A null or empty key is stored but leaves HeadText unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    HeadText = StringsManager.GetString(value);
                }
            }
        }

        public string HeadSecondRowText
        {
            get { return headSecondRowText; }
            set { headSecondRowText = value; Invalidate(); }
        }

        public string TailText
        {
            get { return tailText; }
            set { tailText = value; Invalidate(); }
        }

        public string TailAdditionalText
        {
            get { return tailAdditionalText; }
            set { tailAdditionalText = value; Invalidate(); }
        }

        public Color TailTextColor
        {
            get { return tailTextColor; }
            set { tailTextColor = value; Invalidate(); }
        }

        public Image HeadImage
        {
            get { return headImage; }
            set { headImage = value; Invalidate(); }
        }

        public bool HeadImageVisible
        {
            get { return headImageVisible; }
            set { headImageVisible = value; Invalidate(); }
        }

        public VerticalAlignment HeadTextAlign
        {
            get { return headTextAlign; }
            set { headTextAlign = value; Invalidate(); }
        }

        /// <summary>
        /// The image at the right end, as ItemStyle says.
        /// </summary>
        public Image TailImage
        {
            get
            {
                // The image is chosen from ItemStyle when read, so changing ItemStyle or Checked
                // changes it without touching _tailImage.
                switch (ItemStyle)
                {
                    case ListItemStyle.Next:
                        return ImagesManager.DetailArrow;
                    case ListItemStyle.Check:
                        return Checked ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
                    case ListItemStyle.Radio:
                        return Checked ? ImagesManager.Radio_Checked : ImagesManager.Radio_UnChecked;
                    case ListItemStyle.Custom:
                        return _tailImage;
                    default:
                        return null;
                }
            }
            set
            {
                // The value is stored for every style but is only read back in the Custom style.
                _tailImage = value;
                Invalidate();
            }
        }

        public ListItemStyle ItemStyle
        {
            get { return itemStyle; }
            set { itemStyle = value; Invalidate(); }
        }

        /// <summary>
        /// The state of a Check or Radio row; a tap toggles it (Check) or sets it (Radio, clearing
        /// the other Radio rows of the same parent).
        /// </summary>
        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Invalidate(); }
        }

        public object BindingObject { get; set; }

        /// <summary>
        /// Shows the head text in the highlight colour.
        /// </summary>
        public bool IsSpecial
        {
            get { return isSpecial; }
            set { isSpecial = value; Invalidate(); }
        }

        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; Invalidate(); }
        }

        public bool AutoAdjustmentFont
        {
            get { return autoAdjustmentFont; }
            set { autoAdjustmentFont = value; Invalidate(); }
        }

        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        public bool TopBorder
        {
            get { return topBorder; }
            set { topBorder = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; Invalidate(); }
        }

        /// <summary>
        /// True while the row is held.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                // The row repaints only on a real change, so repeated mouse events cause no extra
                // paints.
                if (active != value)
                {
                    active = value;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                Active = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Active is cleared on release even when the row is locked or disabled, so a row never
            // stays highlighted.
            Active = false;
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // A click that ends a drag of a ucPanel parent (Moved) is ignored, so scrolling a
            // panel of rows does not select one.
            if (Locked || !Enabled || (Parent is ucPanel && ((ucPanel)Parent).Moved))
            {
                return;
            }
            if (ItemStyle == ListItemStyle.Check)
            {
                // Check rows toggle, so two taps return them to their first state.
                Checked = !Checked;
            }
            else if (ItemStyle == ListItemStyle.Radio)
            {
                if (Parent != null)
                {
                    // Only rows under the same parent are cleared, and only those whose style is
                    // Radio.
                    foreach (Control c in Parent.Controls)
                    {
                        ucListItem item = c as ucListItem;
                        if (item != null && item != this && item.ItemStyle == ListItemStyle.Radio)
                        {
                            item.Checked = false;
                        }
                    }
                }
                // A Radio row is set rather than toggled, so tapping the checked row leaves it
                // checked.
                Checked = true;
            }
            // Click and Tapped are raised after the state change, so handlers read the new
            // Checked.
            base.OnClick(e);
            if (Tapped != null)
            {
                Utils.TouchingSound();
                Tapped(this, e);
            }
        }

        /// <summary>
        /// Draws the head: the head image (when HeadImageVisible), the head text and its second
        /// row, in the left part of the row.
        /// </summary>
        public void OnDrawListHead(Graphics g)
        {
            // The head content starts 10 pixels from the left edge.
            int x = 10;
            if (HeadImageVisible && HeadImage != null)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(g, HeadImage, new Rectangle(x, (Height - HeadImage.Height) / 2, HeadImage.Width, HeadImage.Height));
                // The image and a 6-pixel gap push the text to the right.
                x += HeadImage.Width + 6;
            }
            // The text stops at the middle of the row when there is tail text, otherwise 10 pixels
            // from the right edge. For example, a 538-wide row with a 32-pixel head image and tail
            // text gives x = 48 and width = 269 - 48 = 221.
            int width = (string.IsNullOrEmpty(TailText) ? Width - 10 : Width / 2) - x;
            // The disabled colour takes precedence over IsSpecial.
            Color fore = !Enabled ? ThemesManager.Theme.DisabledTextClr : (IsSpecial ? ThemesManager.Theme.HighlightTextClr : ForeColor);
            if (!string.IsNullOrEmpty(HeadSecondRowText))
            {
                // With a second row, the title sits at the bottom of the upper half and the second
                // row at the top of the lower half, so they meet at the centre.
                GraphicsHelper.DrawString(g, HeadText, FitFont(g, HeadText, Font, width), fore, new Rectangle(x, 0, width, Height / 2), Alignment.BottomLeft);
                GraphicsHelper.DrawString(g, HeadSecondRowText, TextFont, fore, new Rectangle(x, Height / 2, width, Height / 2), Alignment.TopLeft);
                return;
            }
            // Top and Bottom map to the left-aligned variants; any other value is centred
            // vertically.
            Alignment align = HeadTextAlign == VerticalAlignment.Top ? Alignment.TopLeft : (HeadTextAlign == VerticalAlignment.Bottom ? Alignment.BottomLeft : Alignment.MiddleLeft);
            // The text rectangle keeps a 2-pixel margin above and below.
            GraphicsHelper.DrawString(g, HeadText, FitFont(g, HeadText, Font, width), fore, new Rectangle(x, 2, width, Height - 4), align);
        }

        /// <summary>
        /// Draws the tail: the tail image at the right end, the tail text before it and the
        /// additional text above the tail text.
        /// </summary>
        protected void DrawListTail(Graphics g)
        {
            int right = Width - 10;
            Image tail = TailImage;
            if (tail != null)
            {
                // For example, in a 538-wide row a 24-pixel tail image spans x 504 to 528, and the
                // text must end at 498.
                right -= tail.Width;
                GraphicsHelper.DrawImageWithDefaultColorKey(g, tail, new Rectangle(right, (Height - tail.Height) / 2, tail.Width, tail.Height));
                right -= 6;
            }
            // The tail text always starts at the middle of the row, which is where the head text
            // stops when TailText is set.
            int left = Width / 2;
            Color color = Enabled ? TailTextColor : ThemesManager.Theme.DisabledTextClr;
            if (string.IsNullOrEmpty(TailAdditionalText))
            {
                GraphicsHelper.DrawString(g, TailText, FitFont(g, TailText, TextFont, right - left), color, new Rectangle(left, 0, right - left, Height), Alignment.MiddleRight);
            }
            else
            {
                // The additional text takes the upper half and the tail text the lower half; only
                // the tail text is shrunk to fit.
                GraphicsHelper.DrawString(g, TailAdditionalText, TextFont, color, new Rectangle(left, 2, right - left, Height / 2 - 2), Alignment.MiddleRight);
                GraphicsHelper.DrawString(g, TailText, FitFont(g, TailText, TextFont, right - left), color, new Rectangle(left, Height / 2, right - left, Height / 2 - 2), Alignment.MiddleRight);
            }
        }

        /// <summary>
        /// With AutoAdjustmentFont, a smaller font (not below 9 points) that fits the width; the
        /// fonts made here are kept by the row for the next paints.
        /// </summary>
        private Font FitFont(Graphics g, string s, Font font, int width)
        {
            // Without AutoAdjustmentFont, or with no text, the given font is returned unchanged.
            if (!AutoAdjustmentFont || string.IsNullOrEmpty(s))
            {
                return font;
            }
            Font f = font;
            // The font shrinks one point at a time while the text, measured on one line, is too
            // wide, stopping at 9 points. For example, 16-point text that is too wide at 16 and 15
            // but fits at 14 returns a new 14-point font.
            while (f.Size > 9 && g.MeasureString(s, f).Width > width)
            {
                f = new Font(f.Name, f.Size - 1, f.Style);
            }
            return f;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Math.Max avoids a zero-size Bitmap when the row is collapsed.
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // A held row shows the theme's pressed back colour.
                    g.Clear(Active ? ThemesManager.Theme.ListItemActivedBackClr : BackColor);
                    if (Border)
                    {
                        using (Pen pen = new Pen(BorderColor, BorderWidth))
                        {
                            if (TopBorder)
                            {
                                // The lines are offset by half the pen width, so a thicker border
                                // stays inside the row; for example, BorderWidth 3 draws the top
                                // line at y 2 and the bottom one at Height - 2.
                                g.DrawLine(pen, 0, (BorderWidth + 1) / 2, Width, (BorderWidth + 1) / 2);
                            }
                            g.DrawLine(pen, 0, Height - (BorderWidth + 1) / 2, Width, Height - (BorderWidth + 1) / 2);
                        }
                    }
                    // A handler draws over the cleared back and the borders, and the built-in head
                    // and tail are then skipped.
                    if (OnDrawItem != null)
                    {
                        OnDrawItem(this, g);
                    }
                    else
                    {
                        OnDrawListHead(g);
                        DrawListTail(g);
                    }
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// This is empty because OnPaint fills the whole row.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
