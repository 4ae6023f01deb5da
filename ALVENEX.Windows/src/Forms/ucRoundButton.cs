/*
 * Replaces the button's border drawing with a circle centred in the control and sized to its
 * shorter side. When Active, the circle is first filled with the themed active colour, then
 * outlined with a 2 pixel themed pen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A button drawn as a circle inside its bounds.
    /// </summary>
    public class ucRoundButton : ucButton
    {
        protected override void DrawBorder(Graphics g)
        {
            // Two pixels smaller than the shorter side so the 2 pixel pen stays inside the bounds;
            // for 80 by 60 the circle is 58 across at (11, 1).
            int d = System.Math.Min(Width, Height) - 2;
            Rectangle circle = new Rectangle((Width - d) / 2, (Height - d) / 2, d, d);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (Active)
            {
                using (SolidBrush brush = new SolidBrush(ThemesManager.Theme.RoundButtonActivedBackClr))
                {
                    g.FillEllipse(brush, circle);
                }
            }
            using (Pen pen = new Pen(ThemesManager.Theme.ButtonBorderClr, 2f))
            {
                g.DrawEllipse(pen, circle);
            }
            // Antialiasing is switched back to the default so later drawing on the same Graphics
            // is not smoothed.
            g.SmoothingMode = SmoothingMode.Default;
        }

        protected override Color FaceColor
        {
            get { return BackColor; }
        }
    }
}
