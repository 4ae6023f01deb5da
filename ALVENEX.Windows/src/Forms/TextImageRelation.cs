/*
 * Splits a client rectangle into an image area and a text area for a chosen
 * TextImageRelationStyle, returning the image area and passing the text area out.
 */
using System.Drawing;
using System.Drawing.Text;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    internal static class TextImageRelation
    {
        public static Rectangle CalculateTextImageRelationRectangle(TextImageRelationStyle relation, Rectangle clientRectangle, Image image, out Rectangle textRectangle)
        {
            textRectangle = clientRectangle;
            // With no image, the text keeps the whole client area and the image area is
            // Rectangle.Empty.
            if (image == null) return Rectangle.Empty;

            switch (relation)
            {
                case TextImageRelationStyle.ImageBeforeText:
                    // The image sits 2 px from the left edge, centred vertically, and the text
                    // starts 4 px past the image width: client (0,0,200,40) with a 32x32 image
                    // gives image (2,4,32,32) and text (36,0,164,40).
                    textRectangle = new Rectangle(clientRectangle.Left + 4 + image.Width, clientRectangle.Top,
                        clientRectangle.Width - 4 - image.Width, clientRectangle.Height);
                    return new Rectangle(clientRectangle.Left + 2, clientRectangle.Top + (clientRectangle.Height - image.Height) / 2, image.Width, image.Height);
                case TextImageRelationStyle.ImageAboveText:
                    // The image size is ignored here: the bottom band of 2/5 of the height, at
                    // most 60, goes to text and the rest goes to the image. Height 100 gives text
                    // (0,60,w,40) and image (0,0,w,60).
                    int imageheight = clientRectangle.Height * 2 / 5;
                    if (imageheight > 60)
                    {
                        imageheight = 60;
                    }
                    int y = clientRectangle.Height - imageheight;
                    textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top + y, clientRectangle.Width, imageheight);
                    return new Rectangle(clientRectangle.Left, clientRectangle.Top,
                        clientRectangle.Width, y);

                case TextImageRelationStyle.TextBeforeImage:
                    textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top,
                        clientRectangle.Width - image.Width - 4, clientRectangle.Height);
                    return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width - 2),
                        clientRectangle.Top + (clientRectangle.Height - image.Height) / 2, image.Width, image.Height);

                case TextImageRelationStyle.TextAboveImage:
                    // Halves the height with integer division, so an odd height such as 41 gives
                    // two 20-pixel halves.
                    textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top,
                        clientRectangle.Width, clientRectangle.Height / 2);
                    return new Rectangle(clientRectangle.Left, clientRectangle.Top + clientRectangle.Height / 2,
                        clientRectangle.Width, clientRectangle.Height / 2);
                case TextImageRelationStyle.Overlay:
                default:
                    textRectangle = clientRectangle;
                    return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width) / 2,
                        clientRectangle.Top + (clientRectangle.Height - image.Height) / 2, image.Width, image.Height);
            }
        }
    }
}
