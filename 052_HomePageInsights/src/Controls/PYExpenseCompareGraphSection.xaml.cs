/*
 * Draws the prior-year versus current-year expense graph and reports bar clicks to the shared
 * repository model. In print preview, the legend moves under the graph as a horizontal row. Each
 * of the two column series has its own handler, and each handler writes a separate selected-bar
 * key on PYExpenseCompareModel.
 */
using HomePageInsights.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for PYExpenseCompareGraphSection.xaml
    /// </summary>
    public partial class PYExpenseCompareGraphSection : UserControl
    {
        public PYExpenseCompareGraphSection()
        {
            InitializeComponent();

            DataContext = InsightsRepository.Instance;

            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphAndLegendAreaGrid.Margin = new Thickness(0);

                // In print, the graph spans all three columns of row 0, and the legend is placed
                // on row 1 below it.
                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 3);

                LegendStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness(0, 23, 0, 23);

                Grid.SetRow(LegendStackPanel, 1);
                Grid.SetColumn(LegendStackPanel, 0);
                Grid.SetColumnSpan(LegendStackPanel, 3);

                StackPanelLegendPY.Margin = new Thickness(0, 0, 20, 0);
                StackPanelLegendCY.Margin = new Thickness(0, 0, 20, 0);

                // One grey brush instance is shared by the multiplier text and both legend labels.
                MultiplierText.Foreground = LegendTextA1o1.Foreground = LegendTextB1o1.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 129, 129, 129));
            }
        }

        // When a bar is clicked
        private void PrevYearExpenseColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The handler does nothing unless DataContext is the InsightsRepository and the sender
            // is a DataPointSeries.
            InsightsRepository repo = this.DataContext as InsightsRepository;
            if (repo != null)
            {
                DataPointSeries dps = sender as DataPointSeries;
                if (dps != null)
                {
                    // The clicked prior-year bar's data item is stored as the prior-year key only;
                    // the current-year key is left unchanged.
                    repo.PYExpenseCompareModel.SelectedPrevYearExpenseBarKey = dps.SelectedItem;
                }
            }
        }

        // When a bar is clicked
        private void ThisYearExpenseColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            InsightsRepository repo = this.DataContext as InsightsRepository;
            if (repo != null)
            {
                DataPointSeries dps = sender as DataPointSeries;
                if (dps != null)
                {
                    // Same as the prior-year handler, but the item is stored in the current-year
                    // key.
                    repo.PYExpenseCompareModel.SelectedThisYearExpenseBarKey = dps.SelectedItem;
                }
            }
        }
    }
}
