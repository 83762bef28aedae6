/*
 * Shows the prior-year income comparison with the shared InsightsRepository as its data context.
 * In print preview, the category and duration dropdowns are collapsed and replaced by one text
 * line built from PYIncomeCompareModel's selections.
 */
using HomePageInsights.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for PYIncomeCompareControl.xaml
    /// </summary>
    public partial class PYIncomeCompareControl : UserControl
    {
        public PYIncomeCompareControl()
        {
            InitializeComponent();

            DataContext = InsightsRepository.Instance;

            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness(0, 15, 0, 20);

                PYIC_CategoryFilter.Visibility = Visibility.Collapsed;
                PYIC_DurationFilter.Visibility = Visibility.Collapsed;
                PYIC_FiltersText.Visibility = Visibility.Visible;
                PYIC_FiltersText.Margin = new Thickness(0, 4, 0, 0);

                var categoryFilter = InsightsRepository.Instance.PYIncomeCompareModel.SelectedCategoryFilter;
                var durationFilter = InsightsRepository.Instance.PYIncomeCompareModel.SelectedDurationFilter;

                // Only "All" is expanded to "All Accounts"; any other category is used as it
                // stands.
                if (categoryFilter.Equals("All"))
                {
                    categoryFilter = categoryFilter + " Accounts";
                }

                // The result reads "category | duration Comparison". For example, "All" and
                // "Month" give "All Accounts | Month Comparison".
                PYIC_FiltersText.Text = categoryFilter + " | " + durationFilter + " Comparison";
                AccuralBasisText.Visibility = Visibility.Visible;
            }
        }
    }
}
