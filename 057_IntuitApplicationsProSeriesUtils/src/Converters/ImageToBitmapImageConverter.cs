/*
 * Turns a System.Drawing image into a WPF BitmapImage for one-way binding. Convert casts the bound
 * value and returns null for anything that is not an image. Otherwise the helper re-encodes the
 * image as PNG into a memory stream and loads it into a frozen BitmapImage. ConvertBack throws, so
 * the converter works in one direction only.
 */
using System.Windows.Data;
using System.Drawing.Imaging;
using SWImg = System.Drawing;
using System;
using System.Windows.Media.Imaging;


namespace Intuit.Applications.ProSeries.Utils.Converters
{
    public class ImageToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var image = value as SWImg.Image;

            if (image == null) return null;
            
            return ImageToBitmapImage(image);
        }
       
        /// <summary>
        /// Convert System.Drawing.Image to a frozen BitmapImage
        /// </summary>       
        private static BitmapImage ImageToBitmapImage(SWImg.Image image)
        {
            var bitmapImage = new BitmapImage();
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                image.Save(outStream, ImageFormat.Png);
                // Rewind after saving so the decoder reads the PNG data from its start instead of
                // from the stream's end.
                outStream.Seek(0, System.IO.SeekOrigin.Begin);

                bitmapImage.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the bitmap stays usable after
                // the using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = outStream;
                bitmapImage.EndInit();
                // Freezing makes the bitmap immutable, so it can be handed across threads.
                bitmapImage.Freeze();
            }
            return bitmapImage;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Not implemented for logo image type conversion
            throw new NotImplementedException();
        }
    }
}
