/*
 * Modal window that lists new features. The constructor sets the native parent handle and shows
 * the window at once, so creating it blocks until the window closes. Closing goes through
 * CloseWindowCommand, and the secondary button opens a resource URL.
 */
using Intuit.Applications.ProSeries.Utils.MVVM.Abstract_Classes;
using Intuit.Applications.ProSeries.Utils.Resources;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;
using System;
using System.Windows;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    public partial class NewFeaturesDialog : MainWindowFrame
    {
        private RelayCommand _CloseWindowCommand;
        public RelayCommand CloseWindowCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always get the same
                // command object.
                if (_CloseWindowCommand == null)
                {
                    _CloseWindowCommand = new RelayCommand(p => this.Close());
                }

                return _CloseWindowCommand;
            }
        }

        public NewFeaturesDialog(IntPtr parent)
        {
            this.InitializeComponent();

            this.ParentHwnd = parent;

            this.ShowDialog();
        }

        private void SecondaryButton_Click(object sender, RoutedEventArgs e)
        {
            UIUtilities.LaunchUrl(NewFeaturesResources.TrustedCustomerSetupFirmUrl);
        }
    }
}
