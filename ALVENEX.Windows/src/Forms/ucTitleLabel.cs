using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// The head line of a group of rows: the head text on the title back colour, or on the
    /// control's own back colour when DrawTitleBack is off.
    /// </summary>
    public class ucTitleLabel : ucListItem
    {
        private bool drawTitleBack = true;

        public ucTitleLabel()
        {
            Size = new Size(538, 40);
            ForeColor = ThemesManager.Theme.LableTitleForeColor;
            Border = false;
        }

        public bool DrawTitleBack
        {
            get { return drawTitleBack; }
            set { drawTitleBack = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap bitmap = new Bitmap(System.Math.Max(Width, 1), System.Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(DrawTitleBack ? ThemesManager.Theme.LableTitleBackColor : BackColor);
                    OnDrawListHead(g);
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }
    }
}
