/*
 * Animates a GIF inside an Image. Setting GifSource decodes the GIF and shows its first frame.
 * After StartAnimation, a 100 ms timer moves on one frame per tick and wraps at the end.
 * StopAnimation only halts the timer, so the current frame stays on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace PAuthHelper.Utils
{
    /// <summary>
    /// Progress image shown while a sign-in page loads: plays the frames of the GIF named by GifSource.
    /// Written once for the sign-in windows of 031 and 002 (002's XAML points here).
    /// </summary>
    public class GifImage : Image
    {
        /// <summary>
        /// The change callback reloads the frames each time GifSource changes, including a change
        /// to null, which clears Source.
        /// </summary>
        public static readonly DependencyProperty GifSourceProperty =
            DependencyProperty.Register("GifSource", typeof(Uri), typeof(GifImage), new PropertyMetadata(null, (d, e) => ((GifImage)d).LoadFrames()));

        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
        private GifBitmapDecoder decoder;
        private int frameIndex;

        public GifImage()
        {
            timer.Tick += (s, e) => ShowFrame(frameIndex + 1);
        }

        public Uri GifSource
        {
            get { return (Uri)GetValue(GifSourceProperty); }
            set { SetValue(GifSourceProperty, value); }
        }

        public void StartAnimation()
        {
            // A GIF with one frame, or none, is never timed and stays as shown.
            if (decoder != null && decoder.Frames.Count > 1)
            {
                timer.Start();
            }
        }

        public void StopAnimation()
        {
            timer.Stop();
        }

        private void LoadFrames()
        {
            decoder = GifSource == null ? null : new GifBitmapDecoder(GifSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            ShowFrame(0);
        }

        private void ShowFrame(int index)
        {
            // This covers a null GifSource and a GIF with no frames. If the timer is still
            // running, each tick keeps setting Source to null.
            if (decoder == null || decoder.Frames.Count == 0)
            {
                Source = null;
                return;
            }
            // The modulo wraps the index: with 8 frames, index 8 becomes 0.
            frameIndex = index % decoder.Frames.Count;
            Source = decoder.Frames[frameIndex];
        }
    }
}
