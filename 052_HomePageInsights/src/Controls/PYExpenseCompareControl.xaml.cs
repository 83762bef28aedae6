/*
 * Shows the prior-year expense comparison with the shared InsightsRepository as its data context.
 * In print preview, the category and duration dropdowns are replaced by one line of text built
 * from the model's current selections.
 */
using HomePageInsights.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for PYExpenseCompareControl.xaml
    /// </summary>
    public partial class PYExpenseCompareControl : UserControl
    {
        public PYExpenseCompareControl()
        {
            InitializeComponent();

            DataContext = InsightsRepository.Instance;

            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new Thickness(0, 15, 0, 20);

                PYEC_CategoryFilter.Visibility = Visibility.Collapsed;
                PYEC_DurationFilter.Visibility = Visibility.Collapsed;
                PYEC_FiltersText.Visibility = Visibility.Visible;
                PYEC_FiltersText.Margin = new Thickness(0, 4, 0, 0);

                var categoryFilter = InsightsRepository.Instance.PYExpenseCompareModel.SelectedCategoryFilter;
                var durationFilter = InsightsRepository.Instance.PYExpenseCompareModel.SelectedDurationFilter;

                // The "All" category alone gets " Accounts" appended. For example, category "All"
                // and duration "Quarter" give "All Accounts | Quarter Comparison".
                if (categoryFilter.Equals("All"))
                {
                    categoryFilter = categoryFilter + " Accounts";
                }

                PYEC_FiltersText.Text = categoryFilter + " | " + durationFilter + " Comparison";
                AccuralBasisText.Visibility = Visibility.Visible;
            }
        }
    }
}
