// Stands in for the WPF Toolkit charting controls (System.Windows.Controls.DataVisualization.Toolkit):
// a chart holding its series, and series that carry their items, value paths and the selected item.
// No drawing of its own beyond the plain item list; the Insights views set and read these members.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Draws nothing, unlike the toolkit's Chart, which lays out the axes, legend and plot area for
    /// its series.
    /// </summary>
    [ContentProperty("Series")]
    public class Chart : Control
    {
        public Collection<DataPointSeries> Series { get; } = new Collection<DataPointSeries>();

        public object Title { get; set; }
    }

    /// <summary>
    /// This is an ItemsControl here, so the items show only as a plain list; the toolkit's series
    /// is not an ItemsControl and plots its items as data points.
    /// </summary>
    public abstract class DataPointSeries : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataPointSeries));

        public static readonly DependencyProperty IsSelectionEnabledProperty =
            DependencyProperty.Register("IsSelectionEnabled", typeof(bool), typeof(DataPointSeries));

        public static readonly DependencyProperty DependentValuePathProperty =
            DependencyProperty.Register("DependentValuePath", typeof(string), typeof(DataPointSeries));

        public static readonly DependencyProperty IndependentValuePathProperty =
            DependencyProperty.Register("IndependentValuePath", typeof(string), typeof(DataPointSeries));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(DataPointSeries));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsSelectionEnabled
        {
            get { return (bool)GetValue(IsSelectionEnabledProperty); }
            set { SetValue(IsSelectionEnabledProperty, value); }
        }

        public string DependentValuePath
        {
            get { return (string)GetValue(DependentValuePathProperty); }
            set { SetValue(DependentValuePathProperty, value); }
        }

        public string IndependentValuePath
        {
            get { return (string)GetValue(IndependentValuePathProperty); }
            set { SetValue(IndependentValuePathProperty, value); }
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }

    public class ColumnSeries : DataPointSeries
    {
    }

    public class BarSeries : DataPointSeries
    {
    }

    public class LineSeries : DataPointSeries
    {
    }
}
