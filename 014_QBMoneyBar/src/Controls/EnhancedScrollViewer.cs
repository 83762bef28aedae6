using System.Windows;
using System.Windows.Controls;

namespace QBMoneyBar.Controls
{
    /// <summary>
    /// ScrollViewer with four flags that say whether content lies beyond each edge of the viewport.
    /// </summary>
    public class EnhancedScrollViewer : ScrollViewer
    {
        #region Dependency properties
        /// <summary>
        /// Get if the scroll viewer can scroll up
        /// </summary>
        public bool CanContentScrollUp
        {
            // There is no public setter; OnScrollChanged is the only place that writes these
            // values.
            get { return (bool)GetValue(CanContentScrollUpProperty); }
        }
        public static readonly DependencyProperty CanContentScrollUpProperty = DependencyProperty.Register("CanContentScrollUp", typeof(bool), typeof(EnhancedScrollViewer), new UIPropertyMetadata(false));

        /// <summary>
        /// Get if the scroll viewer can scroll down
        /// </summary>
        public bool CanContentScrollDown
        {
            get { return (bool)GetValue(CanContentScrollDownProperty); }
        }
        public static readonly DependencyProperty CanContentScrollDownProperty = DependencyProperty.Register("CanContentScrollDown", typeof(bool), typeof(EnhancedScrollViewer), new UIPropertyMetadata(false));

        /// <summary>
        /// Get if the scroll viewer can scroll left
        /// </summary>
        public bool CanContentScrollLeft
        {
            get { return (bool)GetValue(CanContentScrollLeftProperty); }
        }
        public static readonly DependencyProperty CanContentScrollLeftProperty = DependencyProperty.Register("CanContentScrollLeft", typeof(bool), typeof(EnhancedScrollViewer), new UIPropertyMetadata(false));

        /// <summary>
        /// Get if the scroll viewer can scroll right
        /// </summary>
        public bool CanContentScrollRight
        {
            get { return (bool)GetValue(CanContentScrollRightProperty); }
        }
        public static readonly DependencyProperty CanContentScrollRightProperty = DependencyProperty.Register("CanContentScrollRight", typeof(bool), typeof(EnhancedScrollViewer), new UIPropertyMetadata(false));
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes static members of the EnhancedScrollViewer class
        /// </summary>
        static EnhancedScrollViewer()
        {
            // WPF looks up the default style under EnhancedScrollViewer rather than ScrollViewer,
            // so a matching style must exist in the theme resources to supply the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EnhancedScrollViewer), new FrameworkPropertyMetadata(typeof(EnhancedScrollViewer)));
        }
        #endregion

        #region Override methods
        /// <summary>
        /// Is called when a scroll on the scroll viewer is performed
        /// </summary>
        /// <param name="e">Event data</param>
        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);

            // ScrollChanged also fires when the extent or viewport changes, so all four flags stay
            // current after content or size changes and not only after scrolling.
            if (e.VerticalOffset > 0)
                SetValue(CanContentScrollUpProperty, true);
            else
                SetValue(CanContentScrollUpProperty, false);

            // Down is possible while the part from the offset to the end is larger than the
            // viewport. For example, extent 500, offset 100 and viewport 300 give 400 > 300, which
            // is true; at offset 200, 300 is not greater, so the flag is false at the bottom.
            if ((e.ExtentHeight - e.VerticalOffset) > e.ViewportHeight)
                SetValue(CanContentScrollDownProperty, true);
            else
                SetValue(CanContentScrollDownProperty, false);

            if (e.HorizontalOffset > 0)
                SetValue(CanContentScrollLeftProperty, true);
            else
                SetValue(CanContentScrollLeftProperty, false);

            // Same rule horizontally, using widths.
            if ((e.ExtentWidth - e.HorizontalOffset) > e.ViewportWidth)
                SetValue(CanContentScrollRightProperty, true);
            else
                SetValue(CanContentScrollRightProperty, false);
        }

        /// <summary>
        /// Is called when the control property was changed
        /// </summary>
        /// <param name="e">Event data</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Is called when the control content was changed
        /// </summary>
        /// <param name="newContent">New content</param>
        /// <param name="oldContent">Old content</param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
        }

        /// <summary>
        /// Is called when the renderer size has changed
        /// </summary>
        /// <param name="sizeInfo">Event data</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
        }
        #endregion
    }
}
