/*
 * Page that asks whether to run the network check and whether this machine is a workstation or the
 * server. It shares one WizardData object with the other wizard pages through DataContext. The
 * constructor shows the company file's name and folder. Next records the user's choices on the
 * data and its controller, and Back returns to FileDrFirstScreen with the same data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Utilities;

namespace QBFD
{
    /// <summary>
    /// Interaction logic for QueryNetworkAccessView.xaml
    /// </summary>
    public partial class QueryNetworkAccessView : Page
    {
        public MainFileDrWnd NavObj { get; set; }

        public QueryNetworkAccessView(ref WizardData data)
        {
            this.DataContext = data;

            InitializeComponent();

            // BackButton is made visible only when the network check alone was chosen; otherwise
            // it keeps whatever visibility the markup gives it.
            if(data.eOptionSelected == Options.NETWORK_CHECK_ONLY)
            {
                BackButton.Visibility = Visibility.Visible;
            }

            SetFileNameAndLocation(data.FileNameSelected);
        }

        private void SetFileNameAndLocation(string filename)
        {
            try
            {
                // Splits at the last backslash: "C:\Data\books.dat" gives n = 7, name "books.dat"
                // and folder "C:\Data". With no backslash n is -1, so the name label gets the
                // whole string, Substring(0, -1) throws, the exception is logged, and the folder
                // box keeps its text.
                int n = filename.LastIndexOf('\\');
                CompanyFileNameLbl.Text = filename.Substring((n + 1));
                FileLocationTxtBox.Text = filename.Substring(0, n);
            }
            catch(Exception e)
            {
                Logger.WriteToLog("exception in Setting file name and locaiton" + e.ToString());
            }
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // Next only records choices and notifies the controller; it does not navigate itself.
            WizardData data = (WizardData)this.DataContext;
            data.m_controller.m_localHostNDT = true;
            data.m_controller.NotifyUserAction(UserAction.DoNetworkDiagnosis);
            data.WantToDoNetworkCheck = true;
            // ServerMode is set only for the server choice, and ShowWizard's
            // ParseNetworkResultForDisplay uses it to decide whether folder-sharing and
            // server-service problems are reported; with neither button checked no mode is set.
            if (WorkStationRadioBtn.IsChecked.Value)
            {
                data.m_controller.SetWorkstation(true);
            }
            else if (ServerRadioBtn.IsChecked.Value)
            {
                data.m_controller.SetWorkstation(false);
                data.ServerMode = true;
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            WizardData data = (WizardData)this.DataContext;
            // Clears the flag that Next sets before returning to the first screen.
            data.m_controller.m_localHostNDT = false;

            FileDrFirstScreen newPage = new FileDrFirstScreen(ref data);
            newPage.NavObj = NavObj;
            NavObj.FrameObj.Navigate(newPage);
        }
    }
}
