/*
 * Animates a GIF inside a WPF Image. Setting GifSource decodes every frame and shows the first
 * one. A 100 ms DispatcherTimer, running only while the control is visible, advances Source by one
 * frame per tick and wraps back to the start. The GIF's own per-frame delays are not read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// Shows an animated GIF (the refresh spinner of the Insights tab) by stepping through its frames.
    /// </summary>
    public class GifAnimation : Image
    {
        private GifBitmapDecoder _decoder;
        private int _frame;
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so the Tick handler can set Source directly.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };

        public GifAnimation()
        {
            _timer.Tick += (s, e) =>
            {
                if (_decoder == null || _decoder.Frames.Count == 0)
                {
                    return;
                }
                // With 4 frames, frame 3 wraps to (3 + 1) % 4 = 0.
                _frame = (_frame + 1) % _decoder.Frames.Count;
                Source = _decoder.Frames[_frame];
            };
            IsVisibleChanged += (s, e) =>
            {
                if (IsVisible) _timer.Start(); else _timer.Stop();
            };
        }

        /// <summary>The GIF to animate.</summary>
        public Uri GifSource
        {
            // The property is set-only; the decoder it creates replaces any previous GIF.
            set
            {
                _decoder = new GifBitmapDecoder(value, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                // Reset so that the next tick shows frame 1 of the new GIF.
                _frame = 0;
                Source = _decoder.Frames.Count > 0 ? _decoder.Frames[0] : null;
            }
        }
    }
}
