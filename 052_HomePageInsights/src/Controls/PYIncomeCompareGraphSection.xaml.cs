/*
 * Code-behind for a section comparing prior-year and this-year income, bound to the shared
 * InsightsRepository instance. The constructor binds the view and, in print preview, reflows the
 * layout. Two mouse-up handlers, one per column series, copy the clicked item into the
 * repository's PYIncomeCompareModel. Both handlers read the repository back from DataContext, so
 * they rely on the constructor having set it.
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
    /// Interaction logic for PYIncomeCompareGraphSection.xaml
    /// </summary>
    public partial class PYIncomeCompareGraphSection : UserControl
    {
        public PYIncomeCompareGraphSection()
        {
            InitializeComponent();
            this.DataContext = InsightsRepository.Instance;
            // The flag is read once here, so only a control built while print preview is on gets
            // this layout; switching it later leaves the layout unchanged.
            if ( InsightsRepository.Instance.IsPrintPreviewOn )
            {
                GraphAndLegendAreaGrid.Margin = new Thickness( 0 );

                // Graph and legend go to rows 0 and 1, each spanning all three columns, so the
                // legend sits under the graph.
                Grid.SetRow( GraphGrid, 0 );
                Grid.SetColumn( GraphGrid, 0 );
                Grid.SetColumnSpan( GraphGrid, 3 );

                LegendStackPanel.Orientation = Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness( 0, 23, 0, 23 );

                Grid.SetRow( LegendStackPanel, 1 );
                Grid.SetColumn( LegendStackPanel, 0 );
                Grid.SetColumnSpan( LegendStackPanel, 3 );

                StackPanelLegend1.Margin = StackPanelLegend2.Margin = new Thickness( 0, 0, 20, 0 );
                MultiplierText.Foreground = LegendTextA1o1.Foreground = LegendTextB1o1.Foreground  = new SolidColorBrush( Color.FromArgb( 255, 129, 129, 129 ) );
            }
        }

        private void PreYearIncomeColumnSeries_MouseUp( object sender, MouseButtonEventArgs e )
        {
            InsightsRepository repository = this.DataContext as InsightsRepository;
            if ( repository != null )
            {
                DataPointSeries series = sender as DataPointSeries;
                if ( series != null )
                {
                    // SelectedItem is stored as-is as the bar key; if DataContext is not the
                    // repository, or the sender is not a DataPointSeries, the casts give null and
                    // nothing is stored.
                    repository.PYIncomeCompareModel.SelectedPreYearIncomeBarKey = series.SelectedItem;
                }
            }
        }

        private void ThisYearIncomeColumnSeries_MouseUp( object sender, MouseButtonEventArgs e )
        {
            InsightsRepository repository = this.DataContext as InsightsRepository;
            if ( repository != null )
            {
                DataPointSeries series = sender as DataPointSeries;
                if ( series != null )
                {
                    repository.PYIncomeCompareModel.SelectedThisYearIncomeBarKey = series.SelectedItem;
                }
            }
        }
    }
}
