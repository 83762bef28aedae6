/*
 * Code-behind for a color bar view. The parameterless constructor checks the repository's
 * print-preview flag, while the view-model constructor only sets the data context.
 */
using HomePageInsights.Controls;
using HomePageInsights.Model;
using HomePageInsights.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace HomePageInsights.View
{
    /// <summary>
    /// Interaction logic for InsightsColorBarControl.xaml
    /// </summary>
    public partial class InsightsColorBarControl
    {
        public InsightsColorBarControl()
        {
            InitializeComponent();

            // In print preview the invoice link is hidden but keeps its layout space, while the
            // no-data rectangle is collapsed and takes none.
            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                linkBtnForCreateInvoice.Visibility = Visibility.Hidden;
                NoDataRectangle.Visibility = Visibility.Collapsed;
            }
        }

        public InsightsColorBarControl(InsightsViewModelBase viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

    }
}
