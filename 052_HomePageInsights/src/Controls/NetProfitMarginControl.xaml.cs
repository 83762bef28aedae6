// using HomePageInsights.Classes.Business_Logic; (declared nowhere; nothing from it is used)
using HomePageInsights.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for NetProfitMarginControl.xaml
    /// </summary>
    public partial class NetProfitMarginControl : UserControl
    {
        /// <summary>
        /// Builds the control, binds it to the shared InsightsRepository singleton and, only when
        /// print preview is on, rearranges the layout for a static page. Outside print preview the
        /// XAML layout is used as it stands. The print branch reads IsPrintPreviewOn once, so the
        /// layout is fixed for this instance's lifetime.
        /// </summary>
        public NetProfitMarginControl()
        {
            InitializeComponent();

            // DataContext must be set before the bar click handler runs, because that handler
            // reads the repository back from here.
            DataContext = InsightsRepository.Instance;

            // Print layout: interactive controls are hidden or replaced by text, and the graph and
            // number box are moved onto one grid row.
            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness(0, 15, 0, 20);

                // The filter dropdown cannot be used on paper, so it is collapsed and the current
                // selection is shown as plain text from the model's FilterViewSelection.
                InfoButton.Visibility = Visibility.Collapsed;
                Net_Profit_Margin_Filter.Visibility = Visibility.Collapsed;
                Net_Profit_Margin_FilterText.Visibility = Visibility.Visible;
                Net_Profit_Margin_FilterText.Margin = new Thickness(0, 4, 0, 0);
                Net_Profit_Margin_FilterText.Text = InsightsRepository.Instance.NetProfitMarginModelInstance.FilterViewSelection;
                AccuralBasisText.Visibility = Visibility.Visible;

                Grid.SetRow(GraphAndLegendAreaGrid, 1);
                Grid.SetColumn(GraphAndLegendAreaGrid, 0);
                GraphAndLegendAreaGrid.Margin = new Thickness(0);
                GraphAndLegendAreaGrid.VerticalAlignment = VerticalAlignment.Stretch;

                // Zeroing these four columns frees their width, so the graph can span all five
                // columns of the grid.
                LeftMarginColumn.Width = new GridLength(0);
                RightMarginColumn.Width = new GridLength(0);
                NumberBoxColumn.Width = new GridLength(0);
                CenterMarginColumn.Width = new GridLength(0);

                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 5);
                GraphGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
                // A right margin of 202 keeps the graph clear of the 180-wide box placed on the
                // right below, leaving a 22-unit gap between them.
                GraphGrid.Margin = new Thickness(0, 0, 202, 0);

                CurrentPeriodText.Visibility = Visibility.Collapsed;
                CurrentPeriodStackPanel.Visibility = Visibility.Visible;

                PercentageTextInsideBox.FontSize = 25;
                PercentageTextInsideBox.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 70, 70, 70));

                // The box spans all three rows and five columns but is pinned right at width 180,
                // so it sits over the area the graph margin leaves empty.
                Grid.SetRow(RightSideBoxGrid, 0);
                Grid.SetColumn(RightSideBoxGrid, 0);
                Grid.SetRowSpan(RightSideBoxGrid, 3);
                Grid.SetColumnSpan(RightSideBoxGrid, 5);
                RightSideBoxGrid.Width = 180;
                RightSideBoxGrid.HorizontalAlignment = HorizontalAlignment.Right;

                RightSideBoxRectangle.StrokeThickness = 1;

                Grid.SetRow(GridForNumberBox, 0);
                Grid.SetColumn(GridForNumberBox, 0);
                Grid.SetColumnSpan(GridForNumberBox, 2);
                GridForNumberBox.Height = 120;
                // The number box takes its width from the box so both stay 180 wide; its height of
                // 120 is reused for the text offset below.
                GridForNumberBox.Width = RightSideBoxGrid.Width;
                GridForNumberBox.HorizontalAlignment = HorizontalAlignment.Stretch;
                GridForNumberBox.VerticalAlignment = VerticalAlignment.Top;

                Grid.SetRow(GridForTextBesideNumberBox, 0);
                Grid.SetColumn(GridForTextBesideNumberBox, 0);
                Grid.SetColumnSpan(GridForTextBesideNumberBox, 2);
                // The top margin is the number box height plus 12, here 120 + 12 = 132, so the
                // trend text starts just below the number box.
                GridForTextBesideNumberBox.Margin = new Thickness(10, GridForNumberBox.Height + 12, 10, 10);
                GridForTextBesideNumberBox.VerticalAlignment = VerticalAlignment.Top;

                RowForMarginAboveTrendText.Height = new GridLength(14);

                TrendDetailedText.HorizontalAlignment = HorizontalAlignment.Left;
                TrendDetailedText.Width = GridForTextBesideNumberBox.Width;
                TrendDetailedText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 89, 89, 89));

                // The on-screen percentage-point text is blanked and its print counterpart shown,
                // so only one of the two appears in print.
                PercentagePointText.Text = string.Empty;
                PercentagePointTextForPrint.Visibility = Visibility.Visible;

                MultiplierText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 129, 129, 129));
            }
        }

        // When a bar is clicked
        private void NpmGraphBar_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The repository is read back from DataContext with a null-checked cast, so the
            // handler does nothing if the context is not an InsightsRepository.
            InsightsRepository repo = this.DataContext as InsightsRepository;
            if (repo != null)
            {
                DataPointSeries dps = sender as DataPointSeries;
                if (dps != null)
                {
                    // The series' SelectedItem is the data item behind the clicked bar; storing it
                    // as SelectedBarKey passes the clicked bar to the model.
                    repo.NetProfitMarginModelInstance.SelectedBarKey = dps.SelectedItem;
                }
            }
        }
    }
}
