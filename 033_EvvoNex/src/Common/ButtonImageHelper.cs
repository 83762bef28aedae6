// Pictures for the Office 2003 command bar buttons: Office takes a picture and a mask (white where the picture shows).
using System.Drawing;

namespace EvvoNex.Common
{
    internal static class ButtonImageHelper
    {
        /// <summary>The background colour of the button pictures, drawn transparent.</summary>
        internal static readonly Color StdTransparentColor = Color.Magenta;

        /// <summary>The picture in the form Office's command bars take (the stand-in keeps the image itself).</summary>
        internal static object GetIPictureDispFromImage(Image image)
        {
            return image;
        }

        /// <summary>Black where the picture has the transparent colour, white elsewhere.</summary>
        internal static Bitmap CreateMaskBitmap(Bitmap image, Color transparent)
        {
            var mask = new Bitmap(image.Width, image.Height);
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    mask.SetPixel(x, y, image.GetPixel(x, y).ToArgb() == transparent.ToArgb() ? Color.Black : Color.White);
                }
            }
            return mask;
        }
    }
}
