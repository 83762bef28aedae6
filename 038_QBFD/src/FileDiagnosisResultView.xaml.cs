/*
 * Shows the result of a file diagnosis and lets the user act on it. Its buttons forward the user's
 * choice (upload, use ADR, accept the fixed file) to the controller reached through the WizardData
 * in DataContext. Back pops the frame's history, Close returns to the home page, and Finish
 * returns Finished to the calling page function. The hyperlinks resolve help article keys through
 * QBUrlBundle and open them with Util.OpenURL.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using Utilities;
using System.Windows;
using System.Windows.Navigation;

namespace QBFD
{
    public partial class FileDiagnosisResultView : System.Windows.Navigation.PageFunction<WizardResult>
    {
        /// <summary>
        /// Empty until the matching hyperlink is clicked; after that it holds the last resolved
        /// help URL.
        /// </summary>
        private string NW_HELP_URL = string.Empty;

        private string DATA_SYNC_HELP_URL = string.Empty;

		
		public MainFileDrWnd NavObj { get; set; }
		/// <summary>
		/// NavObj is not set here; the creator must assign it before Back or Close are used, since
		/// both dereference it.
		/// </summary>
		public FileDiagnosisResultView(ref WizardData wizardData)
        {
            this.InitializeComponent();
            this.DataContext = wizardData;
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            NavObj.FrameObj.GoBack();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            NavObj.GoHome();

        }

        private void finishButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnReturn(new ReturnEventArgs<WizardResult>(WizardResult.Finished));
        }

        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UploadFile_Click(object sender, RoutedEventArgs e)
        {
            WizardData relayData = (WizardData)this.DataContext;
            // The clicked button itself is passed as the action's argument.
            relayData.m_controller.NotifyUserAction(UserAction.UploadFile, sender);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            WizardData relayData = (WizardData)this.DataContext;

            NW_HELP_URL = QBUrlBundle.GetHelpUrl("article000536");
            Util.OpenURL(NW_HELP_URL);
        }

        private void UseADRBtn_Click(object sender, RoutedEventArgs e)
        {
            WizardData relayData = (WizardData)this.DataContext;
            relayData.m_controller.NotifyUserAction(UserAction.UseADR);            
        }

        /// <summary>
        /// donot remove this method, it is being used by the OpenNewFileBtn button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            WizardData relayData = (WizardData)this.DataContext;
            // Sends AcceptFixed with no argument.
            relayData.m_controller.NotifyUserAction(UserAction.AcceptFixed);
        }


        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            WizardData relayData = (WizardData)this.DataContext;
            Util.OpenURL(QBUrlBundle.GetHelpUrl("article000612"));
        }



        private void Hyperlink_Click_here(object sender, RoutedEventArgs e)
        {
            WizardData relayData = (WizardData)this.DataContext;
           
            DATA_SYNC_HELP_URL = QBUrlBundle.GetHelpUrl("article000000");
            Util.OpenURL(DATA_SYNC_HELP_URL);
        }

    }


}
