/*
 * A text box built on AutoFormattingTextBox that adds a corner radius and a watermark object for
 * its style to use, and selects all text on focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace Intuit.Applications.ProSeries.Utils.Controls
{
    public class WatermarkTextBox : AutoFormattingTextBox
    {
        /// <summary>
        /// Defaults to a radius of 1 on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(WatermarkTextBox),
                new UIPropertyMetadata(new CornerRadius(1)));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox), new UIPropertyMetadata(null));
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Points the default style lookup at this type so a theme style for WatermarkTextBox
        /// applies. It also registers one class-level GotFocus handler for all instances, with
        /// handledEventsToo set to true, so text is selected even when another handler marked the
        /// event handled.
        /// </summary>
        static WatermarkTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkTextBox), new FrameworkPropertyMetadata(typeof(WatermarkTextBox)));
            EventManager.RegisterClassHandler(typeof(WatermarkTextBox), GotFocusEvent, new RoutedEventHandler(SelectAllText), true);
        }
        /// <summary>
        /// Acts on OriginalSource rather than sender, selecting whichever TextBox raised the focus
        /// event; any other source is ignored.
        /// </summary>
        private static void SelectAllText(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox textBox)
                textBox.SelectAll();
        }
    }
}
