using System.Drawing;

namespace ALVENEX.Windows.Drawing
{
    public static class ImageHelper
    {
        /// <summary>
        /// The colour that stands for "transparent" in an image: the colour of its top-left pixel.
        /// </summary>
        public static Color BackgroundKeyColor(Image image)
        {
            Bitmap bitmap = image as Bitmap;
            if (bitmap == null || bitmap.Width == 0 || bitmap.Height == 0)
            {
                return Color.Empty;
            }
            return bitmap.GetPixel(0, 0);
        }

        public static Color InvertColor(Color color)
        {
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }
    }
}
