/*
 * Draws a watermark element over a control as an adorner whose single visual child is a
 * ContentPresenter holding the watermark, sized to the adorned control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace DLP.UI.Helpers
{
    /// <summary>
    /// An adorner used for hanling the waters mark functionality
    /// </summary>
    internal class WatermarkAdorner : Adorner
    {
        private readonly ContentPresenter contentPresenter;
        public WatermarkAdorner(UIElement adornedElement, FrameworkElement watermark) : base(adornedElement)
        {
            // Hit testing is off so clicks and focus reach the control beneath the watermark.
            this.IsHitTestVisible = false;

            this.contentPresenter = new ContentPresenter();
            this.contentPresenter.Content = watermark;
            this.contentPresenter.VerticalAlignment = watermark.VerticalAlignment;
            // The adorner's Visibility follows the adorned element's IsVisible, so hiding the
            // control collapses the watermark too.
            var binding = new Binding("IsVisible");
            binding.Source = adornedElement;
            binding.Converter = new BooleanToVisibilityConverter();
            this.SetBinding(VisibilityProperty, binding);
        }

        protected override int VisualChildrenCount { get { return 1; } }

        private Control Control
        {
            get { return (Control)this.AdornedElement; }
        }

        /// <summary>
        /// Any index returns the presenter, matching the child count of one.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return this.contentPresenter;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Measures against the control's rendered size rather than the constraint; the cast
            // throws if the adorned element is not a Control.
            this.contentPresenter.Measure(Control.RenderSize);
            return Control.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
