/*
 * Shows the income and expense chart bound to the InsightsRepository singleton. In print preview,
 * the constructor swaps the filter for read-only text. It also widens the graph across three
 * columns and moves the legend below it as a horizontal strip with spaced entries and gray text.
 * Two mouse-up handlers record selections separately. A click on the income series sets
 * SelectedIncomeBarKey, and a click on the expense series sets SelectedExpenseBarKey, both on
 * IncomeExpenseTrendModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using HomePageInsights.Model;


namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for IncomeAndExpenseControl.xaml
    /// </summary>
    public partial class IncomeAndExpenseControl : UserControl
    {
        public IncomeAndExpenseControl()
        {
            InitializeComponent();

            this.DataContext = InsightsRepository.Instance;

            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness(0, 15, 0, 20);

                InE_Filter.Visibility = System.Windows.Visibility.Collapsed;
                InE_FilterText.Visibility = System.Windows.Visibility.Visible;
                InE_FilterText.Margin = new Thickness(0, 4, 0, 0);

                AccuralBasisText.Visibility = System.Windows.Visibility.Visible;

                GraphAndLegendAreaGrid.Margin = new Thickness(0);

                // The graph takes row 0 across all three columns, leaving row 1 for the legend.
                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 3);

                LegendStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness(0, 23, 0, 23);

                Grid.SetRow(LegendStackPanel, 1);
                Grid.SetColumn(LegendStackPanel, 0);
                Grid.SetColumnSpan(LegendStackPanel, 3);

                // With the legend now horizontal, a right margin of 20 keeps the two entries
                // apart.
                DockPanelLegend1.Margin = new Thickness(0, 0, 20, 0);
                DockPanelLegend2.Margin = new Thickness(0, 0, 20, 0);

                // The chained assignment gives all three text elements the same gray brush
                // instance.
                MultiplierText.Foreground = LegendTextA2o2.Foreground = LegendTextB2o2.Foreground = new SolidColorBrush(Color.FromArgb(255, 129, 129, 129));

            }
        }

        /// <summary>
        /// Acts only when the DataContext is the repository and the sender is a DataPointSeries;
        /// otherwise the click is ignored.
        /// </summary>
        private void IncomeColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            InsightsRepository instancemodel = this.DataContext as InsightsRepository;
            if (instancemodel != null)
            {
                var source = sender as System.Windows.Controls.DataVisualization.Charting.DataPointSeries;
                if (source != null)
                {
                    instancemodel.IncomeExpenseTrendModel.SelectedIncomeBarKey = source.SelectedItem;
                }
            }

        }

        /// <summary>
        /// Mirrors the income handler but writes to the expense key, so the two selections are
        /// tracked independently.
        /// </summary>
        private void ExpenseColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            InsightsRepository instancemodel = this.DataContext as InsightsRepository;
            if (instancemodel != null)
            {
                var source = sender as System.Windows.Controls.DataVisualization.Charting.DataPointSeries;
                if (source != null)
                {
                    instancemodel.IncomeExpenseTrendModel.SelectedExpenseBarKey = source.SelectedItem;
                }
            }
        }
    }
}
