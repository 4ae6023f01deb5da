/*
 * Draws the outline of one tab button for a row of tab buttons. A Left button rounds its two left
 * corners, a Right button its two right corners, and any other type is a plain rectangle. The
 * themed colours set in the constructor replace those of the base button.
 */
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A button of a row of tab buttons; TabButtonType says its place in the row, and the outer
    /// ends (Left, Right) get rounded corners.
    /// </summary>
    public class ucTabButton : ucButton
    {
        private TabButtonType tabButtonType = TabButtonType.Middle;

        public ucTabButton()
        {
            BackColor = ThemesManager.Theme.TabControlBackClr;
            ForeColor = ThemesManager.Theme.TabControlForeClr;
        }

        public TabButtonType TabButtonType
        {
            get { return tabButtonType; }
            set { tabButtonType = value; Invalidate(); }
        }

        protected override void DrawBorder(Graphics g)
        {
            // Corner radius in pixels; each arc is drawn in a 2r square, so the straight edges
            // stop r pixels short of the corners.
            const int r = 12;
            using (Pen pen = new Pen(ThemesManager.Theme.TabButtonNormalBorderClr))
            {
                // One less than the size keeps the one pixel outline inside the control.
                int w = Width - 1;
                int h = Height - 1;
                if (TabButtonType == TabButtonType.Left)
                {
                    g.DrawArc(pen, 0, 0, 2 * r, 2 * r, 180, 90);
                    g.DrawArc(pen, 0, h - 2 * r, 2 * r, 2 * r, 90, 90);
                    g.DrawLine(pen, r, 0, w, 0);
                    g.DrawLine(pen, r, h, w, h);
                    g.DrawLine(pen, 0, r, 0, h - r);
                    // The right side of a Left button is a full straight line from top to bottom.
                    g.DrawLine(pen, w, 0, w, h);
                }
                else if (TabButtonType == TabButtonType.Right)
                {
                    g.DrawArc(pen, w - 2 * r, 0, 2 * r, 2 * r, 270, 90);
                    g.DrawArc(pen, w - 2 * r, h - 2 * r, 2 * r, 2 * r, 0, 90);
                    // A Right button draws no line at x 0; only its top, bottom and right side are
                    // outlined.
                    g.DrawLine(pen, 0, 0, w - r, 0);
                    g.DrawLine(pen, 0, h, w - r, h);
                    g.DrawLine(pen, w, r, w, h - r);
                }
                else
                {
                    g.DrawRectangle(pen, 0, 0, w, h);
                }
            }
        }
    }
}
