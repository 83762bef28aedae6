// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.DashBoard.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the dashboard control, bound to its view model.
using System;
using System.Windows;
using System.Windows.Controls;
using QBProActiveView.DashBoard.ViewModel;

namespace QBProActiveView.DashBoard.View
{
    public class DashboardUserControl : UserControl
    {
        public DashboardUserControl(DashboardViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }
}
