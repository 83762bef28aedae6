/*
 * Code-behind for the top-customers-by-sales chart, bound to the shared InsightsRepository
 * instance. In print preview the constructor replaces the filter with its text, shows the basis
 * text and stacks the single legend entry under the graph. The one mouse-up handler stores the
 * clicked column's data item as the selected customer bar key on the repository's
 * TopCustomersBySalesModel.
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
    /// Interaction logic for TopCustomersBySalesControl.xaml
    /// </summary>
    public partial class TopCustomersBySalesControl : UserControl
    {
        public TopCustomersBySalesControl()
        {            
            InitializeComponent();
            this.DataContext = InsightsRepository.Instance;
            // Read only at construction, so turning print preview on later does not rearrange an
            // existing control.
            if ( InsightsRepository.Instance.IsPrintPreviewOn )
            {
                GraphHeaderStackPanel.Orientation = Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness( 0, 15, 0, 20 );
                TopCustomersBySalesFilter.Visibility = Visibility.Hidden;
                TopCustomersBySalesFilterText.Visibility = Visibility.Visible;
                TopCustomersBySalesFilterText.Margin = new Thickness( 0, 4, 0, 0 );
                AccuralBasisText.Visibility = Visibility.Visible;
                GraphAndLegendAreaGrid.Margin = new Thickness( 0 );

                Grid.SetRow( GraphGrid, 0 );
                Grid.SetColumn( GraphGrid, 0 );
                Grid.SetColumnSpan( GraphGrid, 3 );

                LegendStackPanel.Orientation = Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness( 0, 23, 0, 23 );

                Grid.SetRow( LegendStackPanel, 1 );
                Grid.SetColumn( LegendStackPanel, 0 );
                Grid.SetColumnSpan( LegendStackPanel, 3 );

                MultiplierText.Foreground = LegendTextA1o1.Foreground = new SolidColorBrush( Color.FromArgb( 255, 129, 129, 129 ) );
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
                    // If DataContext is not the repository or the sender is not a DataPointSeries,
                    // the casts give null and no key is stored.
                    repository.TopCustomersBySalesModel.SelectedCustomerBarKey = series.SelectedItem;
                }
            }
        }        
    }
}
