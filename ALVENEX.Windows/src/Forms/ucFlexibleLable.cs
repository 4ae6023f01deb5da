/*
 * Paints a list row itself only when it has a single-row head and a tail text; otherwise
 * ucListItem paints it. The layout runs from the right: a 10-pixel margin, the tail image with a
 * 6-pixel gap, then the tail text at its measured width. The head text gets whatever is left on
 * the left.
 */
using System.Drawing;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A list row whose head text takes the width the tail text leaves free, instead of the
    /// fixed left half of a ucListItem.
    /// </summary>
    public class ucFlexibleLable : ucListItem
    {
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (string.IsNullOrEmpty(TailText) || !string.IsNullOrEmpty(HeadSecondRowText))
            {
                base.OnPaint(e);
                return;
            }
            using (Bitmap bitmap = new Bitmap(System.Math.Max(Width, 1), System.Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Active ? ALVENEX.Resources.ThemesManager.Theme.ListItemActivedBackClr : BackColor);
                    if (Border)
                    {
                        using (Pen pen = new Pen(BorderColor, BorderWidth))
                        {
                            // The line sits (BorderWidth + 1) / 2 pixels above the bottom so that
                            // a wider pen is not drawn mostly outside the row; width 2 draws at
                            // Height - 1.
                            g.DrawLine(pen, 0, Height - (BorderWidth + 1) / 2, Width, Height - (BorderWidth + 1) / 2);
                        }
                    }
                    int right = Width - 10;
                    Image tail = TailImage;
                    if (tail != null)
                    {
                        right -= tail.Width;
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, tail, new Rectangle(right, (Height - tail.Height) / 2, tail.Width, tail.Height));
                        right -= 6;
                    }
                    int tailWidth = (int)g.MeasureString(TailText, TextFont).Width + 4;
                    // Example: Width 400 with no image and a 100-pixel tail gives right = 390 and
                    // left = 290, and the head is drawn from 10 to 284. left never drops below 10.
                    int left = System.Math.Max(10, right - tailWidth);
                    Color fore = Enabled ? ForeColor : ALVENEX.Resources.ThemesManager.Theme.DisabledTextClr;
                    GraphicsHelper.DrawString(g, HeadText, Font, fore, new Rectangle(10, 0, left - 16, Height), Alignment.MiddleLeft);
                    // A disabled row draws the tail text in the disabled colour as well.
                    GraphicsHelper.DrawString(g, TailText, TextFont, Enabled ? TailTextColor : fore, new Rectangle(left, 0, right - left, Height), Alignment.MiddleRight);
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }
    }
}
