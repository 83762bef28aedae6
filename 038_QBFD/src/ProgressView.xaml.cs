/*
 * A wizard page shown while the controller runs its diagnosis; it subscribes to controller events
 * in its constructor and turns them into UI changes. A status event updates DiagnosisStatusMsg,
 * builds the backup timestamp text on WizardData, or shows a message box. A close event sends the
 * main window home. The buttons send Login and Cancel to the same controller. DataContext must
 * stay the WizardData passed in, because every handler casts it back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Windows.Controls;

using Utilities;


namespace QBFD
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : PageFunction<WizardResult>
    {
        public BackgroundWorker m_networkBackgroundThread;

        public MainFileDrWnd NavObj
        {
            get;
            set;
        }
        
        public ProgressView(ref WizardData wizardData)
        {
            
            InitializeComponent();
            this.DataContext = wizardData;
            // Both subscriptions need m_controller to be non-null before this page is built.
            wizardData.m_controller.StatusMessageChangeEvent += new StatusMessageChangeEventHandler(m_controller_StatusMessageChangeEvent);

            wizardData.m_controller.CloseAppevent += new CloseAppEventHandler(m_controller_CloseAppevent);

            // When the check targets a remote host, label1 and label3 are hidden, but the file
            // name and location are still filled in below.
            if (wizardData.m_controller.m_remoteHostNDT)
            {
                label1.Visibility = System.Windows.Visibility.Hidden;
                label3.Visibility = System.Windows.Visibility.Hidden;
            }
            SetFileNameAndLocation(wizardData.FileNameSelected);
        }

        /// <summary>
        /// Same split as in LoginView: "C:\Data\co.qbw" gives "co.qbw" and "C:\Data". A path with
        /// no backslash throws on the second Substring, and the error is logged.
        /// </summary>
        private void SetFileNameAndLocation(string filename)
        {
            try
            {
                int start = filename.LastIndexOf('\\');

               CompanyFileNameLbl.Text = filename.Substring(start + 1);
               FileLocationTxtBox.Text = filename.Substring(0, start);
            }
            catch (Exception e)
            {
                Logger.WriteToLog("exception in Setting file name and locaiton" + e.ToString());
            }
        }



        void m_controller_CloseAppevent()
        {
            WizardData Wd = (WizardData)this.DataContext;
            Wd.mainWnd.GoHome();
        }

        void m_controller_StatusMessageChangeEvent(object o, StatusMessageChangeEventArgs e)
        {
            WizardData Wd = (WizardData)this.DataContext;
            switch (e.State)
            {
                case UpdateState.DiagnoseRepair:
                    DiagnosisStatusMsg.Content = e.Message;
                    break;

                // The message must match "MM/dd/yyyy h:mm tt": two-digit month and day, four-digit
                // year, an unpadded hour, then AM or PM. Any other text makes ParseExact throw a
                // FormatException out of this handler. The parsed value is appended with its
                // default ToString, so the displayed format follows the current culture.
                case UpdateState.ADRFound:
                    Wd.ADRTimeStamp2Label = Wd.m_controller.Res.GetString("ADR_BACKUP_TXT");
                    DateTime dt;
                    dt = new DateTime();
                    dt = DateTime.ParseExact(e.Message, "MM/dd/yyyy h:mm tt", null);
                    Wd.ADRTimeStamp2Label += dt;
                    break;

                // Both states share one modal box, which blocks until the user dismisses it.
                case UpdateState.ShowUserErrMsg:
                case UpdateState.Recovery:
                    System.Windows.MessageBox.Show(e.Message, "FenriVex Desktop File Docotor", System.Windows.MessageBoxButton.OK);
                    break;
                default:
                    break;

            }
        }

        private void backButton_Click(object sender,
       RoutedEventArgs e)
        {
            NavObj.NavFrame.GoBack();
        }

        private void nextButton_Click(object sender,
        RoutedEventArgs e)
        {

      
            WizardData wizData = (WizardData)this.DataContext;
            
            // Next sends Login with no LoginInfo, unlike LoginView, which passes the typed
            // credentials.
            wizData.m_controller.NotifyUserAction(UserAction.Login);
            
        }
        private void cancelButton_Click(object sender,
       RoutedEventArgs e)
        {
            WizardData wizData = (WizardData)this.DataContext;

           // The controller is told about the cancel before GoHome closes the host form and shuts
           // down the application.
           wizData.m_controller.NotifyUserAction(UserAction.Cancel);
            NavObj.GoHome();
        }
        /// <summary>
        /// Any returned child page ends this page as Canceled, whatever result it returned.
        /// </summary>
        public void wizardPage_Return(object sender,
       ReturnEventArgs<WizardResult> e)
        {
            OnReturn(new ReturnEventArgs<WizardResult>(
            WizardResult.Canceled));
        }
    }
}
