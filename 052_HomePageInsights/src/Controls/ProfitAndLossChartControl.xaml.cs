/*
 * Code-behind for the profit-and-loss chart, bound to the shared InsightsRepository instance. In
 * print preview the constructor replaces the interactive filter with its text form, shows the
 * basis text and moves the legend under the graph; otherwise the XAML layout stands. Three
 * mouse-up handlers, for the expense column, income column and net-income line series, each write
 * the series' SelectedItem to a different key on the repository's PAndLModel.
 */
using HomePageInsights.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using CalleRel.CalleRel.PieChart;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for ProfitAndLossChartControl.xaml
    /// </summary>
    public partial class ProfitAndLossChartControl : UserControl
    {
        public ProfitAndLossChartControl()
        {            
            InitializeComponent();
            this.DataContext = InsightsRepository.Instance;
            // Read only at construction, so turning print preview on later does not rearrange an
            // existing control.
            if ( InsightsRepository.Instance.IsPrintPreviewOn )
            {
                GraphHeaderStackPanel.Orientation = Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness( 0, 15, 0, 20 );
                // Hidden, unlike Collapsed, still reserves the filter's layout space while the
                // static filter text is shown in its place.
                PnL_Filter.Visibility = Visibility.Hidden;
                PnL_FilterText.Visibility = Visibility.Visible;
                PnL_FilterText.Margin = new Thickness( 0, 4, 0, 0 );
                AccuralBasisText.Visibility = Visibility.Visible;
                GraphAndLegendAreaGrid.Margin = new Thickness( 0 );

                // Rows 0 and 1, both spanning three columns, stack the graph above the now
                // horizontal legend.
                Grid.SetRow( GraphGrid, 0 );
                Grid.SetColumn( GraphGrid, 0 );
                Grid.SetColumnSpan( GraphGrid, 3 );

                LegendStackPanel.Orientation = Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness( 0, 23, 0, 23 );

                Grid.SetRow( LegendStackPanel, 1 );
                Grid.SetColumn( LegendStackPanel, 0 );
                Grid.SetColumnSpan( LegendStackPanel, 3 );

                DockPanelLegend1.Margin = DockPanelLegend2.Margin = DockPanelLegend3.Margin = new Thickness( 0, 0, 20, 0 );
                // All legend texts and the multiplier text share one opaque gray brush in print.
                MultiplierText.Foreground = LegendTextA2o2.Foreground = LegendTextB2o2.Foreground = LegendTextC2o2.Foreground = new SolidColorBrush( Color.FromArgb( 255, 129, 129, 129 ) );
            }
        }

        private void ExpenseColumnSeries_MouseUp( object sender, MouseButtonEventArgs e )
        {
            // Both casts use as, so a DataContext that is not the repository, or a sender that is
            // not a DataPointSeries, makes the handler do nothing.
            InsightsRepository repository = this.DataContext as InsightsRepository;
            if ( repository != null )
            {
                DataPointSeries series = sender as DataPointSeries;
                if ( series != null )
                {
                    repository.PAndLModel.SelectedExpenseBarKey = series.SelectedItem;
                }
            }
        }

        private void NetIncomeLineSeries_MouseUp( object sender, MouseButtonEventArgs e )
        {
            InsightsRepository repository = this.DataContext as InsightsRepository;
            if ( repository != null )
            {
                DataPointSeries series = sender as DataPointSeries;
                if ( series != null )
                {
                    // Unlike the two column handlers, this one sets the trend-line key, taken from
                    // the line series.
                    repository.PAndLModel.SelectedTrendLineKey = series.SelectedItem;
                }
            }
        }

        private void IncomeColumnSeries_MouseUp( object sender, MouseButtonEventArgs e )
        {
            InsightsRepository repository = this.DataContext as InsightsRepository;
            if ( repository != null )
            {
                DataPointSeries series = sender as DataPointSeries;
                if ( series != null )
                {
                    repository.PAndLModel.SelectedIncomeBarKey = series.SelectedItem;
                }
            }
        }
    }
}
