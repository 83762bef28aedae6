using System.Collections;
using System.Windows;
using System.Windows.Controls;
using CalleRel.CalleRel.PieChart;

namespace CalleRel.Controls.PieChart
{
    /// <summary>
    /// Lays out a pie (doughnut) chart of the items in its data context: one slice per item, sized by
    /// the property named by PlottedProperty, coloured by ColorSelector.
    /// </summary>
    public class PieChartLayout : ItemsControl
    {
        public static readonly DependencyProperty PlottedPropertyProperty =
            DependencyProperty.Register("PlottedProperty", typeof(string), typeof(PieChartLayout));

        public static readonly DependencyProperty ColorSelectorProperty =
            DependencyProperty.Register("ColorSelector", typeof(IColorSelector), typeof(PieChartLayout));

        public string PlottedProperty
        {
            get { return (string)GetValue(PlottedPropertyProperty); }
            set { SetValue(PlottedPropertyProperty, value); }
        }

        public IColorSelector ColorSelector
        {
            get { return (IColorSelector)GetValue(ColorSelectorProperty); }
            set { SetValue(ColorSelectorProperty, value); }
        }
    }
}
