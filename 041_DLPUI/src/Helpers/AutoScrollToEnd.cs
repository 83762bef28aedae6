using System.Windows;
using System.Windows.Controls;

namespace DLP.UI.Helpers
{
    /// <summary>
    /// Attached property that scrolls a ScrollViewer to its end when a counter bound to it grows.
    /// </summary>
    public static class AutoScrollToEnd
    {
        /// <summary>
        /// Gets and sets the AutoScroll attached dependency property.
        /// </summary>
        /// <remarks>
        /// This property can be manually set after the content of a ScrollViewer has changed to cause it to scroll to the end.
        /// </remarks>
        public static readonly DependencyProperty AutoScrollProperty = DependencyProperty.RegisterAttached(
            "AutoScroll", typeof(int), typeof(AutoScrollToEnd), new PropertyMetadata(0, AutoScrollPropertyChanged));

        public static int GetAutoScroll(DependencyObject obj)
        {
            return (int)obj.GetValue(AutoScrollProperty);
        }

        public static void SetAutoScroll(DependencyObject obj, int value)
        {
            obj.SetValue(AutoScrollProperty, value);
        }

        /// <summary>
        /// Scrolls only on an increase from a value already above zero. A change from 0 to 1 (the
        /// first load) does not scroll. A change from 3 to 5 does.
        /// </summary>
        private static void AutoScrollPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = d as ScrollViewer;
            if (scrollViewer != null &&
                (int)e.NewValue > (int)e.OldValue
                && (int)e.OldValue > 0)
            {
                if(scrollViewer.VerticalScrollBarVisibility.Equals(ScrollBarVisibility.Auto) || scrollViewer.VerticalScrollBarVisibility.Equals(ScrollBarVisibility.Visible))
                {
                    scrollViewer.ScrollToBottom();
                }
                // The horizontal scroll is also gated on the vertical visibility, the same test as
                // the line above.
                if (scrollViewer.VerticalScrollBarVisibility.Equals(ScrollBarVisibility.Auto) || scrollViewer.VerticalScrollBarVisibility.Equals(ScrollBarVisibility.Visible))
                {
                    scrollViewer.ScrollToRightEnd();
                }
            }
        }
    }
}
