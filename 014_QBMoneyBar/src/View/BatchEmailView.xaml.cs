using System;
using System.ComponentModel;
using System.Windows;
using QBMoneyBar.ViewModel;

namespace QBMoneyBar1
{
    /// <summary>
    /// The consolidated e-mail window: the chosen transactions per customer beside the mail editor.
    /// It loads the groups when shown and closes when the view model allows it (Send or Cancel).
    /// </summary>
    public partial class BatchEmailView : Window
    {
        private readonly QBMoneyBarEmailCViewModelWrapper.QBMoneyBarEmailCViewModel viewModel;

        public BatchEmailView()
        {
            InitializeComponent();
            viewModel = QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel;
            viewModel.ConsolidatedEmailWindow = this;
            DataContext = viewModel;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            Loaded += (sender, e) => viewModel.OnViewLoadComplete();
            Closed += BatchEmailView_Closed;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanBeClosed" && viewModel.CanBeClosed)
            {
                Close();
            }
        }

        private void BatchEmailView_Closed(object sender, EventArgs e)
        {
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            viewModel.ViewUnloaded();
        }
    }
}
