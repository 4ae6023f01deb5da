/*
 * Paints a single image on a themed background through an off-screen bitmap. SizeMode sets where
 * the image goes, and ImageDrawingMode sets how it is drawn: with an exact-color transparency key,
 * with GraphicsHelper's default key, or plainly. Each property setter repaints only when the new
 * value differs, and in design mode a dashed outline marks the control's bounds.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using ALVENEX.Windows;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Represents a Windows picture box control for displaying an image.
    /// </summary>
    public class ucPictureBox : ucBaseControl {

        Image image;
        PictureBoxSizeMode sizeMode;

        /// <summary>
        /// Gets or sets the image that is displayed by ucPictureBox.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set {
                // Compares references, so assigning the same Image object again does not repaint,
                // even if its pixels have changed.
                if (image != value) {
                    image = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the default drawing type for the image displayed in the ucPictureBox.
        /// </summary>
        public PictureBoxSizeMode SizeMode
        {
            get { return sizeMode; }
            set
            {
                if (sizeMode!=value)
                {
                    sizeMode = value;
                    Refresh();
                }
            }
        }
        /// <summary>
        /// With the matching method for ImageDrawingMode, this keeps designer defaults out of
        /// serialization: SizeMode Normal and ImageDrawingMode DefaultKeyColor are not written.
        /// </summary>
        private bool ShouldSerializeSizeMode() {
            return SizeMode != PictureBoxSizeMode.Normal;
        }

        private ImageDrawingMode imageDrawingMode = ImageDrawingMode.DefaultKeyColor;
        /// <summary>
        /// Image drawing mode
        /// </summary>
        public ImageDrawingMode ImageDrawingMode {
            get { return imageDrawingMode; }
            set {
                if (imageDrawingMode != value) {
                    imageDrawingMode = value;
                    Refresh();
                }
            }
        }
        private bool ShouldSerializeImageDrawingMode() {
            return this.ImageDrawingMode != ImageDrawingMode.DefaultKeyColor;
        }

        /// <summary>
        /// Used as both ends of the color-key range in SetKeyColor mode, so only pixels of exactly
        /// this color become transparent.
        /// </summary>
        private Color keyColor = Color.Empty;
        /// <summary>
        /// Key color of image
        /// </summary>
        public Color KeyColor {
            get { return keyColor; }
            set {
                if (keyColor != value) {
                    keyColor = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// PictureBox Contructor
        /// </summary>
        public ucPictureBox() {
            BackColor =  ALVENEX.Resources.ThemesManager.Theme.PictureBoxBackClr;
        }

        /// <summary>
        /// Dispose PictureBox
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Only the reference is dropped; the image object itself is not disposed here.
                image = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Image rendering, double buffering
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e) {
            //When show image be scaled, spot will dirty autoly, so add in double buffering manually...
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            // OnPaintBackground does nothing, so clearing to BackColor here supplies the whole
            // background.
            graphics.Clear(BackColor);
            if (ucBaseControl.IsDesignMode) {
                // Width - 1 and Height - 1 keep the outline inside the bitmap, since DrawRectangle
                // covers one pixel more than the given width and height.
                Rectangle rectangle = new Rectangle(0, 0, Width - 1, Height - 1);
                Pen pen = new Pen(ForeColor);
                pen.DashStyle = DashStyle.Dash;
                graphics.DrawRectangle(pen, rectangle);
                pen.Dispose();
            }

            if (Image != null) {
                // The whole image is always the source, and only the destination changes.
                // CenterImage on a 200×100 control with a 120×60 image places it at (40, 20),
                // while a larger image gets negative offsets and is cut on both sides by the
                // bitmap edge. Normal and every other mode draw the image unscaled at the top-left
                // corner.
                Rectangle destRect = Rectangle.Empty, srcRect = new Rectangle(0, 0, Image.Width, Image.Height);
                switch (SizeMode) {
                    case PictureBoxSizeMode.StretchImage:
                        destRect = ClientRectangle; break;
                    case PictureBoxSizeMode.CenterImage:
                        destRect = new Rectangle((Width - Image.Width) / 2, (Height - Image.Height) / 2, Image.Width, Image.Height);
                        break;
                    case PictureBoxSizeMode.Normal:
                    default:
                        destRect = srcRect; break;
                }
                switch (ImageDrawingMode) {
                    case ImageDrawingMode.SetKeyColor:
                        ImageAttributes imageAttr = new ImageAttributes();
                        // keyColor and KeyColor hold the same value, so the range covers a single
                        // color.
                        imageAttr.SetColorKey(keyColor, KeyColor);
                        graphics.DrawImage(image, destRect, srcRect.Left, srcRect.Top, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imageAttr);
                        break;
                    case ImageDrawingMode.DefaultKeyColor:
                        GraphicsHelper.DrawImageWithDefaultColorKey(graphics, Image, destRect, srcRect);
                        break;
                    default:
                        graphics.DrawImage(Image, destRect, srcRect, GraphicsUnit.Pixel);
                        break;
                }
            }
            e.Graphics.DrawImage(bitmap, 0, 0);
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Overrid OnPaintBackground
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e) { }
    }
}
