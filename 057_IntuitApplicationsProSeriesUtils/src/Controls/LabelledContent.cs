using System.Windows;
using System.Windows.Controls;

namespace Intuit.Applications.ProSeries.Utils.Controls
{
    /// <summary>
    /// Holds only the Label and LabelPosition values. This class does no layout, so placing the
    /// label around the content is left to the template from the default style.
    /// </summary>
    public class LabelledContent : ContentControl
    {
        // We use DependencyPropery to define properties so they can take data binding expressions.
        public static readonly DependencyProperty LabelProperty;

        public object Label
        {
            get { return this.GetValue(LabelProperty); }
            set { this.SetValue(LabelProperty, value); }
        }

        // The position of the label in relation to the content.
        public static readonly DependencyProperty LabelPositionProperty;

        public PositionEnum LabelPosition
        {
            get { return (PositionEnum)this.GetValue(LabelPositionProperty); }
            set { this.SetValue(LabelPositionProperty, value); }
        }

        static LabelledContent()
        {
            // Two-way by default, so a binding on Label with no Mode writes changes back to its
            // source.
            LabelProperty = DependencyProperty.Register("Label", typeof(object), typeof(LabelledContent),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            // When no value is set, the label sits above the content.
            LabelPositionProperty = DependencyProperty.Register("LabelPosition", typeof(LabelledContent.PositionEnum),
                typeof(LabelledContent), new FrameworkPropertyMetadata(PositionEnum.eTop));

            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelledContent), new FrameworkPropertyMetadata(typeof(LabelledContent)));
        }

        public enum PositionEnum
        {
            eTop,
            eBottom,
            eLeft,
            eRight
        }
    }
}
