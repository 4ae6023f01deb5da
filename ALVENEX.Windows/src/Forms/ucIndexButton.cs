/*
 * A themed button that, on top of its base content, paints a small index caption across the top
 * third of its face and, in the Check style, a check image at the top-right corner. In that style
 * a tap flips Checked before the base click handling runs. Setting IndexText or Checked
 * invalidates the button, so the next paint shows the change. The base content is drawn in the
 * area below the top quarter, which leaves the index text and the check mark above it.
 */
using System;
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A button with a small index text in its top-left corner. In the Check style a tap toggles
    /// Checked, which is shown with the check image.
    /// </summary>
    public class ucIndexButton : ucButton
    {
        private string indexText;
        private bool isChecked;

        public ucIndexButton()
        {
            BackColor = ThemesManager.Theme.IdxButtonBackClr;
            ForeColor = ThemesManager.Theme.IdxButtonForeClr;
        }

        public IndexButtonStyle ButtonStyle { get; set; }

        public string IndexText
        {
            get { return indexText; }
            set { indexText = value; Invalidate(); }
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Invalidate(); }
        }

        protected override Color FaceColor
        {
            // A pressed button uses the theme's active back colour; otherwise it uses BackColor,
            // which the constructor or the owner sets.
            get { return Active ? ThemesManager.Theme.IdxButtonActivedBackClr : BackColor; }
        }

        protected override void OnClick(EventArgs e)
        {
            // Checked flips before base.OnClick, so Click handlers already see the new state; a
            // disabled or locked button keeps its state.
            if (ButtonStyle == IndexButtonStyle.Check && Enabled && !Locked)
            {
                Checked = !Checked;
            }
            base.OnClick(e);
        }

        protected override void DrawContent(Graphics g, Rectangle rect)
        {
            if (!string.IsNullOrEmpty(IndexText))
            {
                // A 10-point font is made from the control's font name on each paint and disposed
                // right after drawing.
                using (Font font = new Font(Font.Name, 10f, FontStyle.Regular))
                {
                    GraphicsHelper.DrawString(g, IndexText, font, ThemesManager.Theme.IdxButtonIdxTextClr, new Rectangle(rect.X + 2, rect.Y, rect.Width, rect.Height / 3), Alignment.TopLeft);
                }
            }
            if (ButtonStyle == IndexButtonStyle.Check && Checked)
            {
                Image check = ImagesManager.ItemChecked;
                GraphicsHelper.DrawImageWithDefaultColorKey(g, check, new Rectangle(rect.Right - check.Width, rect.Y, check.Width, check.Height));
            }
            // The index band is rect.Height / 3 high, while the base content starts at rect.Height
            // / 4; for a 60-pixel face that is 20 and 15 pixels, so the two overlap by 5 pixels.
            base.DrawContent(g, new Rectangle(rect.X, rect.Y + rect.Height / 4, rect.Width, rect.Height - rect.Height / 4));
        }
    }
}
