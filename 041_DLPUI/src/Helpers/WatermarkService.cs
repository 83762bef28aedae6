using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace DLP.UI.Helpers
{
    public static class WatermarkService
    {
        /// <summary>
        /// Attached property that holds the element shown as a placeholder. Setting it wires the
        /// update handlers.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.RegisterAttached(
                "Watermark",
                typeof(FrameworkElement),
                typeof(WatermarkService),
                new FrameworkPropertyMetadata(null, OnWatermarkChanged));

        public static FrameworkElement GetWatermark(DependencyObject d)
        {
            return (FrameworkElement)d.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject d, FrameworkElement value)
        {
            d.SetValue(WatermarkProperty, value);
        }

        // when watermark changed we need to check if the element related to this watermark has been loaded
        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (Control)d;
            control.Loaded += UpdateWaterMark;
            control.GotFocus += UpdateWaterMark;
            control.LostFocus += UpdateWaterMark;

            if (d is ComboBox)
            {
                (control as ComboBox).SelectionChanged += UpdateWaterMark;
            }

            if (d is TextBox)
            {
                (control as TextBox).TextChanged += UpdateWaterMark;
            }
        }

        private static void UpdateWaterMark(object sender, RoutedEventArgs e)
        {
            var control = (Control)sender;

            // Shows or removes on each event. Any older adorner is removed before a new one is
            // added.
            if (ShouldShowWatermark(control))
            {
                RemoveWatermark(control);
                ShowWatermark(control);
            }
            else
            {
                RemoveWatermark(control);
            }
        }

        // remove watermark from control
        private static void RemoveWatermark(UIElement control)
        {
            // first we need AdornerLayer from control
            var layer = AdornerLayer.GetAdornerLayer(control);
            // here we will hold all control adorners
            // should be just one because we just have one Watermark ControlTemplate
            // but in general watermark could be many
            var adorners = layer?.GetAdorners(control);
            // No adorner layer, or no adorners on this control, means there is nothing to remove.
            if (adorners == null)
            {
                return;
            }

            // here we handle each watermark we have
            foreach (var adorner in adorners)
            {
                if (adorner is WatermarkAdorner)
                {
                    // Hidden before removal so it does not flash while the layer updates.
                    adorner.Visibility = Visibility.Hidden;
                    layer.Remove(adorner);
                }
            }
        }

        // add watermark to control
        private static void ShowWatermark(Control control)
        {
            // Null before the control is in a visual tree with an adorner layer. The watermark is
            // then skipped.
            var layer = AdornerLayer.GetAdornerLayer(control);
            // create our adorner passing byt control reference and the watermark to be shown
            layer?.Add(new WatermarkAdorner(control, GetWatermark(control)));
        }

        private static bool ShouldShowWatermark(Control c)
        {
            if (c is ComboBox)
            {
                // A combo box shows its watermark while nothing is selected. SelectedIndex is -1
                // then.
                return (c as ComboBox).SelectedIndex < 0; // -1
            }

            // Other text boxes show it only when they are unfocused and empty. A RichTextBox
            // passes the TextBoxBase test, but the TextBox cast gives null there and throws.
            return c is TextBoxBase && (!c.IsFocused && (c as TextBox).Text == string.Empty);
        }
    }
}
