/*
 * Acts as the wizard's first page: the user picks a company file and a check mode, then Next hands
 * the choice to the controller. The constructor shares the caller's WizardData; if a file name is
 * already set it runs Next straight away and skips showing the page, otherwise it navigates the
 * main frame here. The radio buttons record the mode in WizardData and enable the extra-fix check
 * boxes only for the file-and-network mode. GetUserOption turns the mode into the numeric option
 * the controller reads, and the browse button opens a file dialog seeded from the current
 * selection.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Utilities;


namespace QBFD
{
    public partial class FileDrFirstScreen : Page
    {

        /// <summary>
        /// Shown under the file box when Next is pressed with no file chosen.
        /// </summary>
        public const string CHOOSE_FILE = "Please choose a FenriVex Desktop company file to diagnose.";

        WizardData data = null;
        public MainFileDrWnd NavObj { get; set; }

        public FileDrFirstScreen(ref WizardData wizardData)
        {
            data = wizardData;
            InitializeComponent();
            // Must follow InitializeComponent, which creates the radio button; network-only mode
            // is offered only when the controller's RunNDT is set.
            NetworkOnlyRadioBtn.IsEnabled = data.m_controller.RunNDT;
            this.DataContext = data;
            if (data.FileNameSelected != null &&
                data.FileNameSelected.Length > 0)
            {
                // With a file already chosen the page proceeds at once, and the early return keeps
                // the frame from navigating to it.
                this.NextBtn_Click(new object(), new RoutedEventArgs());
                return;
            }
            data.mainWnd.FrameObj.Navigate(this);
        }

        private void expander1_Expanded(object sender, RoutedEventArgs e)
        {
            expander1.IsExpanded = true;
            expander1.FontFamily = new FontFamily("Arial");
            expander1.FontSize = 12;
            expander1.Header = "Hide advanced settings";
        }

        private void expander1_Collapsed(object sender, RoutedEventArgs e)
        {
            expander1.IsExpanded = false;
            expander1.FontFamily = new FontFamily("Arial");
            expander1.FontSize = 12;
            expander1.Header = "Show advanced settings";
        }

        /// <summary>
        /// Returns 2 for network-only and 1 otherwise; the network-only case also sets the
        /// controller's m_localHostNDT each time it is called.
        /// </summary>
        private int GetUserOption()
        {
            
            if (this.NetworkOnlyRadioBtn.IsChecked.Value)
            {
                data.m_controller.m_localHostNDT = true;
                return 2;
            }
            else
                return 1;
        }

        private void NextBtn_Click(object sender, RoutedEventArgs e)
        {
            if (data.m_controller != null)
            {
                data.m_controller.option = this.GetUserOption();
                // The forced 6130 fix is reported to the controller before the file is passed on.
                if (this.Fix6130CheckBox.IsChecked.Value)
                {
                    this.data.m_controller.NotifyUserAction(UserAction.ForceFix6130);
                }
                // With no stored name, the typed path is saved and an error is shown if it is
                // blank; FileSelected is not called in that branch, so the user must press Next
                // again.
                if (data.FileNameSelected.Length > 0)
                {
                    data.m_controller.FileSelected(data.FileNameSelected);
                }
                else
                {
                    data.Option = this.GetUserOption();

                    data.FileNameSelected = FileSelectTxtBox.Text.Trim();
                    if (FileSelectTxtBox.Text.Trim().Length <= 0)
                    {
                        FileSelErr.Content = CHOOSE_FILE;
                        FileSelErr.Visibility = Visibility.Visible;
                    }
                }
            }
        }


        public void wizardPage_Return(Object sender, ReturnEventArgs<WizardResult> e)
        {
            NavObj.GoHome();
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.DefaultExt = "*.QBW|*.qba";
            dialog.Filter = "FenriVex Desktop Company Files|*.qbw;*.qba"; // Filter files by extension             
            // The starting folder follows the current selection: a folder opens there, a file
            // opens its folder with the file preselected, and anything else opens the process's
            // current directory.
            if (System.IO.Directory.Exists(data.FileNameSelected))
            {
                dialog.FileName = string.Empty;
                dialog.InitialDirectory = data.FileNameSelected;
            }
            else if (System.IO.File.Exists(data.FileNameSelected))
            {
                System.IO.FileInfo info = new System.IO.FileInfo(data.FileNameSelected);
                dialog.InitialDirectory = info.DirectoryName;
                dialog.FileName = info.FullName;
            }
            else
            {
                dialog.FileName = string.Empty;
                string strcurDir = System.IO.Directory.GetCurrentDirectory();
                dialog.InitialDirectory = strcurDir;
            }

            // ShowDialog returns false or null when the dialog is cancelled, so only true updates
            // the selection.
            bool? result = dialog.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                data.FileNameSelected = dialog.FileName;
                FileSelectTxtBox.Text = dialog.FileName;
            }

        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {

        }

        private void OpenHostingCheckScreen(object sender, RequestNavigateEventArgs e)
        {
            MessageBox.Show("test");
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hosting-check page gets the same WizardData and NavObj, so choices made there
            // are seen here.
            var filehandler = new HostingCheckView(ref data);
            filehandler.NavObj = this.NavObj;
            NavObj.FrameObj.Navigate(filehandler);
        }

        private void FileAndNetworkRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            var check = FileAndNetworkRadioBtn.IsChecked.Value;
            if (this.FileAndNetworkRadioBtn.IsChecked.Value == true)
            {
                this.data.eOptionSelected = Options.FILE_AND_NETWORK_CHECK;
            }

            // Checked can fire during InitializeComponent before the check boxes are assigned,
            // which is why they are tested for null.
            if (this.Fix6130CheckBox != null && this.DataSyncCheckBox !=null)
            {
                this.Fix6130CheckBox.IsEnabled = check;
                this.DataSyncCheckBox.IsEnabled = check;

            }
        }

        private void NetworkOnlyRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Checking network-only disables the two extra-check boxes, the reverse of the
            // file-and-network handler.
            var uncheck = !NetworkOnlyRadioBtn.IsChecked.Value;

            if (this.NetworkOnlyRadioBtn.IsChecked.Value == true)
            {
                this.data.eOptionSelected = Options.NETWORK_CHECK_ONLY;
            }
                

            if (this.Fix6130CheckBox != null && this.DataSyncCheckBox != null)
            {
                this.Fix6130CheckBox.IsEnabled = uncheck;
                this.DataSyncCheckBox.IsEnabled = uncheck;

            }
        }
    }


}
