/*
 * Moves images between WPF BitmapSource and GDI+ Bitmap, to and from Base64 JPEG strings, and
 * renders canvases to images. SerializeImage and DeSerializeImage form a JPEG round trip through a
 * MemoryStream. BitmapFromSource and SourceFromBitmap bridge the two bitmap types, the latter
 * through a GDI handle that it frees itself. BitmapFromSource and the stream-based ResizeImage
 * paint fully transparent pixels white before further use. CanvasToPng renders a canvas at four
 * times its size and DPI, then scales it back down with a margin through the ImageSource overload
 * of ResizeImage.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ManagedCommon.Utils.Tracing;
using Color = System.Drawing.Color;

namespace HomePageInsights.Utils
{
    public class ImageSerializer
    {
        /// <summary>
        /// Serializes Image and returns an string
        /// </summary>
        public static string SerializeImage(System.Windows.Media.Imaging.BitmapSource bitmapSource)
        {
            // Creates a "jpeg" encoder 
            JpegBitmapEncoder enc = new JpegBitmapEncoder();
            // Adds the BitmapSource to the encoder
            enc.Frames.Add(BitmapFrame.Create(bitmapSource));
            // Gets a memory stream, the arrays of bytes, which represents a seriallized image
            MemoryStream memStream = new MemoryStream();
            // JPEG is lossy and has no alpha channel, so a deserialized image will not match the
            // original pixels exactly and loses transparency.
            enc.Save(memStream);
            memStream.Seek(0, SeekOrigin.Begin);
            return Convert.ToBase64String(memStream.ToArray());
        }


        /// <summary>
        /// DeSerialize an image from the string and returns a bitmapsource
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource DeSerializeImage(string serializeString)
        {
            // Invalid Base64 makes FromBase64String throw before the try block, so that error
            // reaches the caller rather than the log. Decoding errors inside the try are logged
            // and give null.
            MemoryStream memStream = new MemoryStream(Convert.FromBase64String(serializeString));
            memStream.Seek(0, SeekOrigin.Begin);
            try
            {
                JpegBitmapDecoder decoder = new JpegBitmapDecoder(memStream, BitmapCreateOptions.None,
                    BitmapCacheOption.None);
                // Only the first frame of the decoded stream is returned.
                return decoder.Frames[0];
            }
            catch (Exception e)
            {
                TraceMessage.Error(@"ImageSerializer::DeSerializeImage - " + e);
            }
            return null;
        }

        /// <summary>
        /// Converts a Image of type System.Windows.Media.Imaging.BitmapSource to a bitmap (System.Drawing.Bitmap) object
        /// </summary>
        /// <returns>System.Drawing.Bitmap</returns>
        public static System.Drawing.Bitmap BitmapFromSource(System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            System.Drawing.Bitmap bitmap;
            using (var outStream = new MemoryStream())
            {
                // Encoding to BMP and loading the result into a GDI+ Bitmap copies the pixels
                // across. The second Bitmap is a copy that no longer needs outStream, which GDI+
                // requires to stay open for a Bitmap built from a stream.
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                using (var streamBitmap = new System.Drawing.Bitmap(outStream))
                {
                    bitmap = new System.Drawing.Bitmap(streamBitmap);
                }
            }

            if (!bitmap.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
            {
                // Pixels with alpha 0 become opaque white; for example, ARGB (0,10,20,30) becomes
                // (255,255,255,255). Partly transparent pixels keep their values. Each pixel is
                // read and written with GetPixel and SetPixel, so the cost grows with width times
                // height.
                for (int i = 0; i < bitmap.Width; i++)
                {
                    for (int j = 0; j < bitmap.Height; j++)
                    {
                        Color pixel = bitmap.GetPixel(i, j);
                        if (pixel.A == 0)
                        {
                            bitmap.SetPixel(i, j, Color.FromArgb(Color.White.A, 255, 255, 255));
                        }
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Convert System.Drawing.Bitmap object to  System.Windows.Media.Imaging.BitmapSource object
        /// </summary>
        /// <returns>System.Windows.Media.Imaging.BitmapSource</returns>
        public static System.Windows.Media.Imaging.BitmapSource SourceFromBitmap(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a GDI handle, which this method frees once the source is created.
            IntPtr hBitmap = bitmap.GetHbitmap();
            try
            {
                // Int32Rect.Empty takes the whole bitmap, and IntPtr.Zero means no palette is
                // passed.
                var bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                return bitmapSource;
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// Frees the GDI object behind the handle from GetHbitmap; SourceFromBitmap calls it in a
        /// finally block so the handle is released even if creation fails.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Averages colour over the image, skipping pure white and pure black pixels; an image with
        /// no other pixels gives black. An empty image gives totPix 0 and a divide-by-zero.
        /// </summary>
        public static System.Drawing.Color GetDominantColor(System.Drawing.Bitmap imageBitmap)
        {
            int red = 0;
            int green = 0;
            int blue = 0;
            int totPix = 0;
            int colPix = 0;

            for (int x = 0; x < imageBitmap.Width; x++)
            {
                for (int y = 0; y < imageBitmap.Height; y++)
                {
                    //White Colors
                    Color clr = imageBitmap.GetPixel(x, y);

                    // White and black are tested on RGB only, so alpha is ignored; a fully
                    // transparent black pixel is also skipped.
                    if (!(clr.G == 255 && clr.B == 255 && clr.R == 255))
                    {
                        if (!(clr.G == 0 && clr.B == 0 && clr.R == 0))
                        {
                            red += clr.R;
                            green += clr.G;
                            blue += clr.B;
                            colPix++;
                        }
                    }
                    // Example: 2 pixels of (200,100,50) plus 2 white pixels average to
                    // (200,100,50).
                    totPix++;
                }
            }

            // Switching the divisor to colPix keeps skipped white and black pixels out of the
            // average. Integer division truncates; for example, red values 200 and 101 give 150.
            if (colPix > 0) totPix = colPix;
            red = red/totPix;
            green = green/totPix;
            blue = blue/totPix;

            return Color.FromArgb(red, green, blue);
        }


        public static BitmapSource ResizeImage(MemoryStream imgToResize, System.Drawing.Size size)
        {
            // The new Bitmap reads from imgToResize, so the caller must keep that stream open
            // until this method returns. Invalid image data throws here, before the try block.
            System.Drawing.Bitmap bmpToResize = new System.Drawing.Bitmap(imgToResize);
            BitmapSource bitmapSource = null;

            try
            {
                // GIF images are left unchanged; other formats get fully transparent pixels
                // painted opaque white before drawing.
                if (!bmpToResize.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                {
                    for (int i = 0; i < bmpToResize.Width; i++)
                    {
                        for (int j = 0; j < bmpToResize.Height; j++)
                        {
                            if (bmpToResize.GetPixel(i, j).A == 0) //Mask the Transparent Color
                            {
                                bmpToResize.SetPixel(i, j,
                                    Color.FromArgb(Color.White.A, 255, 255, 255));
                            }
                        }
                    }
                }

                // The image is drawn to exactly size.Width by size.Height with bicubic
                // interpolation, without keeping the aspect ratio. A 200x100 source resized to
                // 50x50 is squashed.
                System.Drawing.Bitmap resizedImg = new System.Drawing.Bitmap(size.Width, size.Height);
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(resizedImg))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(bmpToResize, 0, 0, size.Width, size.Height);
                }
                // SourceFromBitmap frees its GDI handle itself, so the returned source does not
                // depend on it. Any failure up to this point is logged and gives null.
                bitmapSource = SourceFromBitmap(resizedImg);
            }
            catch (Exception e)
            {
                bitmapSource = null;
                TraceMessage.Error(@"ImageSerializer::ResizeImage - " + e);
            }

            return bitmapSource;
        }

        public static System.Windows.Controls.Image CanvasToPng(Canvas canvas)
        {
            Image convertedImg;
            try
            {
                double dpi = 96;
                // Only the canvas width is read, and the output is square.
                int size = (int) canvas.RenderSize.Width;
                int scale = 4;

                // Example: a canvas 100 wide is arranged and rendered at 403x403 pixels at 384
                // DPI, four times the 96 default, then scaled back to 100x100.
                int swidth = size*scale+3;
                int sheight = swidth;
                dpi = scale*dpi;

                // Arrange and UpdateLayout run before Render so the canvas is laid out at the
                // enlarged size when it is drawn. This changes the layout of the live canvas.
                canvas.Arrange(new Rect(new Size(swidth, sheight)));
                canvas.UpdateLayout();

                RenderTargetBitmap renderBitmap = new RenderTargetBitmap(swidth, sheight, dpi, dpi, PixelFormats.Default);
                renderBitmap.Render(canvas);

                BitmapImage bmpImage = new BitmapImage();

                // The render passes through a TIFF-encoded stream into a BitmapImage.
                // CacheOption.OnLoad makes EndInit read all the data at once, which allows the
                // stream to be disposed right after.
                TiffBitmapEncoder tiffEncoder = new TiffBitmapEncoder();
                tiffEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));

                using (MemoryStream memStream = new MemoryStream())
                {
                    tiffEncoder.Save(memStream);
                    memStream.Seek(0, SeekOrigin.Begin);
                    bmpImage.BeginInit();
                    bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImage.StreamSource = memStream;
                    bmpImage.EndInit();
                }

                // A margin of 2 leaves a 2-pixel border on each side, so the drawing fills 96x96
                // of a 100x100 result.
                var img = ResizeImage(bmpImage, size, size, 2);
                if (img != null)
                {
                    convertedImg = new Image();
                    convertedImg.BeginInit();
                    convertedImg.Height = size;
                    convertedImg.Width = size;
                    convertedImg.Source = img;
                    convertedImg.EndInit();
                }
                else
                {
                    convertedImg = null;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(@"ImageSerializer::CanvasToPng  " + ex);
                convertedImg = null;
            }

            return convertedImg;

        }

        public static BitmapFrame ResizeImage(ImageSource source, int width, int height, int margin)
        {
            BitmapFrame bFrame = null;
            try
            {
                // If width or height is less than twice the margin, the rect size is negative,
                // Rect throws, and the exception is logged and null returned.
                var rect = new Rect(margin, margin, width - margin*2, height - margin*2);

                DrawingGroup group = new DrawingGroup();
                // The scaling mode is set on the group so that high-quality scaling applies when
                // the source is stretched into rect.
                RenderOptions.SetBitmapScalingMode(group, BitmapScalingMode.HighQuality);
                group.Children.Add(new ImageDrawing(source, rect));

                var drawingVisual = new DrawingVisual();
                using (var drawingContext = drawingVisual.RenderOpen())
                    drawingContext.DrawDrawing(group);


                var resizedImage = new RenderTargetBitmap(
                    width, height,         // Resized dimensions
                    96, 96,                // Default DPI values
                    PixelFormats.Default); // Standard image format

                resizedImage.Render(drawingVisual);

                bFrame = BitmapFrame.Create(resizedImage);
            }
            catch (Exception ex)
            {
                TraceMessage.Error(@"ImageSerializer::ResizeImage  " + ex);
            }

            return bFrame;
        }
    }
}
