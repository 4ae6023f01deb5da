/*
 * A thin separator control. When Image is set, the image is stretched over the whole control.
 * Otherwise the parent's background is painted and a one-pixel line in LineColor is drawn across
 * the middle, along the longer side.
 */
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A separating line: Image stretched over the control, or a line in the theme's line colour
    /// along its longer side.
    /// </summary>
    public class ucLine : ucBaseControl
    {
        private Image image;

        public ucLine()
        {
            Size = new Size(500, 2);
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// This is virtual, so subclasses may return another colour; by default it is the theme's
        /// line colour.
        /// </summary>
        protected virtual Color LineColor
        {
            get { return ThemesManager.Theme.LineClr; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                return;
            }
            // The background behind the control is painted first, so everything except the line
            // matches what lies behind it.
            GraphicsHelper.DrawBackground(e.Graphics, Parent ?? (Control)this);
            using (SolidBrush brush = new SolidBrush(LineColor))
            {
                if (Width >= Height)
                {
                    // For the default 500 x 2 size the line is drawn at y = (2 - 1) / 2 = 0; a 500
                    // x 5 control draws it at y 2, the centre row.
                    e.Graphics.FillRectangle(brush, 0, (Height - 1) / 2, Width, 1);
                }
                else
                {
                    e.Graphics.FillRectangle(brush, (Width - 1) / 2, 0, 1, Height);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
