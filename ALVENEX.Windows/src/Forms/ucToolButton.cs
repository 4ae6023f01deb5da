/*
 * A tool bar button that fills its face with the theme's tool bar colour, or the active colour
 * while Active, and draws border lines only on the top, bottom or right sides whose flags are set.
 */
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Button of a tool bar: an image on the bar's back, with border lines only on the sides the
    /// bar asks for.
    /// </summary>
    public class ucToolButton : ucButton
    {
        public ucToolButton()
        {
            Size = new Size(98, 80);
            BackColor = ThemesManager.Theme.ToolBarBackClr;
        }

        public bool IsUpBorder { get; set; }
        public bool IsDownBorder { get; set; }
        public bool IsRightBorder { get; set; }

        protected override Color FaceColor
        {
            // Uses the BackColor set in the constructor unless Active is set.
            get { return Active ? ThemesManager.Theme.ToolButtonActivedBackClr : BackColor; }
        }

        /// <summary>
        /// Lines use Width - 1 and Height - 1 so they stay inside the control. No left line is ever
        /// drawn, and with all three flags at their default of false no border shows.
        /// </summary>
        protected override void DrawBorder(Graphics g)
        {
            using (Pen pen = new Pen(ThemesManager.Theme.ToolBarBorderClr))
            {
                if (IsUpBorder)
                {
                    g.DrawLine(pen, 0, 0, Width - 1, 0);
                }
                if (IsDownBorder)
                {
                    g.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
                }
                if (IsRightBorder)
                {
                    g.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
