/*
 * A wizard page that shows the selected company file's name and folder and sends the typed
 * administrator login to the shared controller. Its DataContext is the WizardData passed in, and
 * every handler casts it back. The creator must set NavObj before Back is used. Cancel and any
 * returned child page both end this page function through OnReturn.
 */
using System;
using System.Windows;
using System.Windows.Navigation;

using Utilities;

namespace QBFD
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : PageFunction<WizardResult>
    {
 
        public LoginView( ref WizardData wizardData)
        {
            InitializeComponent();
            this.DataContext = wizardData;
            SetFileNameAndLocation(wizardData.FileNameSelected);
 
        }
        public MainFileDrWnd NavObj
        {
            get;
            set;
        }

        /// <summary>
        /// Splits at the last backslash, so "C:\Data\co.qbw" gives the name "co.qbw" and the folder
        /// "C:\Data". With no backslash, start is -1: the label gets the whole string, then
        /// Substring(0, -1) throws and the error is logged.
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

        private void nextButton_Click(object sender,
       RoutedEventArgs e)
        {

            
            WizardData wizData = (WizardData)this.DataContext;
            // Only a blank user name is rejected, and the password may be empty. A name of only
            // spaces counts as blank, but a valid name is sent untrimmed.
            if (textBox1.Text.Trim().Length  > 0)
            {
                LoginInfo lgInfo = new LoginInfo(textBox1.Text, passwordBox1.Password);
                // m_controller must already exist on WizardData, because this page never creates
                // it.
                wizData.m_controller.NotifyUserAction(UserAction.Login, lgInfo);
            }
            else
            {
                LoginErr.Content = "Please enter your FenriVex Desktop administrator user name.";
                LoginErr.Visibility = Visibility.Visible;
                
            }
        }

        private void cancelButton_Click(object sender,
       RoutedEventArgs e)
        {
            OnReturn(new ReturnEventArgs<WizardResult>(
           WizardResult.Canceled));
        }
        public void wizardPage_Return(object sender,
        ReturnEventArgs<WizardResult> e)
        {
          
             OnReturn(e);
        }



        private void backButton_Click(object sender,
        RoutedEventArgs e)
        {

            WizardData wData = (WizardData)this.DataContext;
            // Back builds a new first screen from the same WizardData instead of going back
            // through the frame history.
            FileDrFirstScreen mWnd = new FileDrFirstScreen(ref wData);
            mWnd.NavObj = NavObj;
            NavObj.FrameObj.Navigate(mWnd);
        }



        private void PageFunction1_Return(object sender, ReturnEventArgs<WizardResult> e)
        {

        }











    }
}
