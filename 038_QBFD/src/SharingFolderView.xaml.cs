/*
 * Page asking whether to share the company file folder. Next stores the answer in the shared
 * WizardData and notifies the controller. Back rebuilds the network-access question page from the
 * same data.
 */
using System.Windows;
using System.Windows.Controls;

namespace QBFD
{
    /// <summary>
    /// Interaction logic for SharingFolderView.xaml
    /// </summary>
    public partial class SharingFolderView : Page
    {
        public MainFileDrWnd NavObj { get; set; }

        private WizardData wizData;

        public SharingFolderView(ref WizardData data)
        {
            this.DataContext = data;
            InitializeComponent();
        }

        /// <summary>
        /// next button handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            wizData = this.DataContext as WizardData;
            // The yes radio button decides both IsShareFolderSel and the action the controller
            // receives: ShareCompanyFileFolder for yes, ShowFileDiagnosisResult otherwise.
            wizData.IsShareFolderSel = ShareFolderYesRadioBtn.IsChecked.Value;
            if (wizData.IsShareFolderSel)
            {
                wizData.m_controller.NotifyUserAction(UserAction.ShareCompanyFileFolder);
            }
            else
            {
                wizData.m_controller.NotifyUserAction(UserAction.ShowFileDiagnosisResult);
            }
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            wizData = this.DataContext as WizardData;

            // A new QueryNetworkAccessView is built instead of going back through the frame's
            // journal, so its constructor re-reads the file name and the option that decides
            // whether its Back button is shown.
            QueryNetworkAccessView newPage = new QueryNetworkAccessView(ref wizData);
            newPage.NavObj = NavObj;
            NavObj.FrameObj.Navigate(newPage);
        }
    }
}
