/*
 * Shows the business-growth chart bound to the InsightsRepository singleton. In print preview, the
 * constructor hides the info button and filter, and shows filter text copied from
 * BusinessGrowthModelInstance.FilterViewSelection. It also zeroes the margin and number-box
 * columns so the graph spans all five columns. The number box is then overlaid as a 180-wide panel
 * on the right. A mouse-up on a bar series stores that series' SelectedItem as SelectedBarKey on
 * the business-growth model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using HomePageInsights.Model;


namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for BusinessGrowthControl.xaml
    /// </summary>
    public partial class BusinessGrowthControl : UserControl
    {
        public BusinessGrowthControl()
        {
            InitializeComponent();
            this.DataContext = InsightsRepository.Instance;

            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {

                

                //Graph 
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness(0, 15, 0, 20);

                InfoButton.Visibility = System.Windows.Visibility.Collapsed;
                Business_Growth_Filter.Visibility = System.Windows.Visibility.Collapsed;
                Business_Growth_FilterText.Visibility = System.Windows.Visibility.Visible;
                Business_Growth_FilterText.Margin = new Thickness(0, 4, 0, 0);
                // This is a one-time copy, not a binding, so later changes to FilterViewSelection
                // are not shown in this instance.
                Business_Growth_FilterText.Text = InsightsRepository.Instance.BusinessGrowthModelInstance.FilterViewSelection;

                AccuralBasisText.Visibility = System.Windows.Visibility.Visible;

                Grid.SetRow(GraphAndLegendAreaGrid, 1);
                Grid.SetColumn(GraphAndLegendAreaGrid, 0);
                GraphAndLegendAreaGrid.Margin = new Thickness(0);

               
                GraphAndLegendAreaGrid.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                // Zero widths collapse these four columns, so the graph spanning all five columns
                // fills the row.
                LeftMarginColumn.Width = new GridLength(0);
                RightMarginColumn.Width = new GridLength(0);
                NumberBoxColumn.Width = new GridLength(0);
                CenterMarginColumn.Width = new GridLength(0);

                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 5);

                GraphGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

                // The 202 right margin reserves space for the 180-wide box set below plus a 22
                // gap, so the box does not cover the graph.
                GraphGrid.Margin = new Thickness(0, 0, 202, 0);

                // Number Box

                CurrentPeriodText.Visibility = System.Windows.Visibility.Collapsed;
                // In print mode, the current period is shown through the stack panel instead of
                // the plain text.
                CurrentPeriodStackPanel.Visibility = System.Windows.Visibility.Visible;


                PercentageTextInsideBox.FontSize = 25;
                PercentageTextInsideBox.Foreground = new SolidColorBrush(Color.FromArgb(255, 70, 70, 70));
            


                // The box grid spans all rows and columns, then is narrowed to 180 and
                // right-aligned, so it sits over the space kept free by the graph margin.
                Grid.SetRow(RightSideBoxGrid, 0);
                Grid.SetColumn(RightSideBoxGrid, 0);
                Grid.SetRowSpan(RightSideBoxGrid, 3);
                Grid.SetColumnSpan(RightSideBoxGrid, 5);


                RightSideBoxGrid.Width = 180;
                RightSideBoxGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                RightSideBoxRectangle.StrokeThickness = 1;


                Grid.SetRow(GridForNumberBox, 0);
                Grid.SetColumn(GridForNumberBox, 0);
                Grid.SetColumnSpan(GridForNumberBox, 2);

                GridForNumberBox.Height = 120;
                // Matches the 180 box width so the number area fills the box.
                GridForNumberBox.Width = RightSideBoxGrid.Width;
                GridForNumberBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                GridForNumberBox.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                Grid.SetRow(GridForTextBesideNumberBox, 0);
                Grid.SetColumn(GridForTextBesideNumberBox, 0);
                Grid.SetColumnSpan(GridForTextBesideNumberBox, 2);

                // The top margin is 120 + 12 = 132. Since both grids share row 0 and are
                // top-aligned, the text starts just below the number box.
                GridForTextBesideNumberBox.Margin = new Thickness(10, GridForNumberBox.Height + 12, 10, 10);

                GridForTextBesideNumberBox.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                RowForMarginAboveTrendText.Height = new GridLength(14);

                TrendDetailedText.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                // This copies the grid's Width property. If that is Auto (NaN), the text sizes to
                // its content.
                TrendDetailedText.Width = GridForTextBesideNumberBox.Width;
                TrendDetailedText.Foreground = new SolidColorBrush(Color.FromArgb(255, 89, 89, 89));

                MultiplierText.Foreground = new SolidColorBrush(Color.FromArgb(255, 129, 129, 129));
            }
        }

        /// <summary>
        /// The handler does nothing unless the DataContext is the repository and the sender is a
        /// DataPointSeries.
        /// </summary>
        private void BgGraphBar_MouseUp(object sender, MouseButtonEventArgs e)
        {
            HomePageInsights.Model.InsightsRepository instancemodel = this.DataContext as HomePageInsights.Model.InsightsRepository;
            if (instancemodel != null)
            {
                var source = sender as System.Windows.Controls.DataVisualization.Charting.DataPointSeries;
                if (source != null)
                {
                    // The series' currently selected data item becomes the business-growth model's
                    // selected bar.
                    instancemodel.BusinessGrowthModelInstance.SelectedBarKey = source.SelectedItem;
                }
            }

        }
    }
}
