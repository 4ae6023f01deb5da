using System.Drawing;

namespace ALVENEX.Windows.Drawing
{
    /// <summary>
    /// Grey copies of images, for disabled buttons.
    /// </summary>
    public static class ImageConverter
    {
        public static Bitmap ConvertToGray(Image image)
        {
            return ToGray(image, false);
        }

        /// <summary>
        /// Like ConvertToGray, but pixels of the image's key colour keep that colour, so the copy
        /// is still drawn transparent where the original was.
        /// </summary>
        public static Bitmap ConvertToGrayWithoutDefaultKeyColor(Image image)
        {
            return ToGray(image, true);
        }

        private static Bitmap ToGray(Image image, bool keepKeyColor)
        {
            Bitmap gray = new Bitmap(image);
            Color key = ImageHelper.BackgroundKeyColor(gray);
            for (int y = 0; y < gray.Height; y++)
            {
                for (int x = 0; x < gray.Width; x++)
                {
                    Color c = gray.GetPixel(x, y);
                    if (keepKeyColor && c.ToArgb() == key.ToArgb())
                    {
                        continue;
                    }
                    int l = (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
                    gray.SetPixel(x, y, Color.FromArgb(c.A, l, l, l));
                }
            }
            return gray;
        }
    }
}
