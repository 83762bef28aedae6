using System.Windows;
using WebmailOAuthHelper.Model;

namespace WebmailOAuthHelper.View
{
    /// <summary>
    /// Result dialog of the system-browser sign-in (connected, denied, failed or cancelled).
    /// </summary>
    public partial class WebmailAuthorizationCompleteWindow : Window
    {
        public WebmailAuthorizationCompleteWindow(AuthorizationCompleteViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        public void ShowAuthorizationCompleteDialog()
        {
            ShowDialog();
        }

        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
