/*
 * Restyles ucButton in the theme's text-button colours. While Active, the face uses the active
 * back colour, and the text uses the active fore colour only if the button is also Enabled. The
 * border is a one-pixel outline in the theme's border colour.
 */
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A button that shows only its text, in the text button colours.
    /// </summary>
    public class ucTextButton : ucButton
    {
        public ucTextButton()
        {
            BackColor = ThemesManager.Theme.TextButtonBackClr;
            ForeColor = ThemesManager.Theme.TextButtonForeClr;
        }

        protected override Color FaceColor
        {
            get { return Active ? ThemesManager.Theme.TextButtonActivedBackClr : BackColor; }
        }

        protected override Color TextColor
        {
            get { return Enabled && Active ? ThemesManager.Theme.TextButtonActivedForeClr : base.TextColor; }
        }

        protected override void DrawBorder(Graphics g)
        {
            using (Pen pen = new Pen(ThemesManager.Theme.TextButtonBorderClr))
            {
                // Width - 1 and Height - 1 keep the right and bottom lines inside the control.
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
