/*
 * Code-behind for a doughnut view. The parameterless constructor hides the bill link in print
 * preview, while the view-model constructor only sets the data context.
 */
using HomePageInsights.ViewModel;
using System.Windows;
using ManagedCommon.Utils.Tracing;
using HomePageInsights.Model;

namespace HomePageInsights.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InsightsDoughnutControl.xaml
    /// </summary>
    public partial class InsightsDoughnutControl 
    {
        public InsightsDoughnutControl()
        {
            InitializeComponent();

            // Hidden, unlike Collapsed, keeps the link's layout space.
            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                linkBtnForCreateBill.Visibility = Visibility.Hidden;
            }

        }

        public InsightsDoughnutControl(InsightsViewModelBase viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
