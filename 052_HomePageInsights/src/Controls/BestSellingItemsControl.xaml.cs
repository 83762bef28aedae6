/*
 * Binds the best-selling-items chart to the shared InsightsRepository singleton. When print
 * preview is on, the constructor rearranges the layout for a static page. The interactive filter
 * and amount/quantity pickers are hidden and replaced by read-only filter text. The graph then
 * takes the full width in row 0, with the legend as a horizontal strip below it. The layout is
 * chosen once, at construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using HomePageInsights.Model;
// using HomePageInsights.Utilities.DataValueListConverters; (declared nowhere; nothing from it is used)

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for BestSellingItemsControl.xaml
    /// </summary>
    public partial class BestSellingItemsControl : UserControl
    {
        public BestSellingItemsControl()
        {
            InitializeComponent();

            // XAML bindings resolve against the same singleton that the print-preview check reads
            // below.
            this.DataContext = InsightsRepository.Instance;

            if(InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness(0, 15, 0, 20);

                BestSellingItemsFilter.Visibility = System.Windows.Visibility.Collapsed;
                AmountQuantityComboBox.Visibility = System.Windows.Visibility.Collapsed;
                BSI_FiltersText.Visibility = System.Windows.Visibility.Visible;
                BSI_FiltersText.Margin = new Thickness(0, 4, 0, 0);

                AccuralBasisText.Visibility = System.Windows.Visibility.Visible;

                GraphAndLegendAreaGrid.Margin = new Thickness(0);

                // Moving the graph to row 0, column 0 with a span of 3 gives it the full width and
                // frees row 1 for the legend.
                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 3);

                LegendStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness(0, 20, 0, 20);

                Grid.SetRow(LegendStackPanel, 1);
                Grid.SetColumn(LegendStackPanel, 0);
                Grid.SetColumnSpan(LegendStackPanel, 3);
            }
        }
       

        private void IncomeColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
