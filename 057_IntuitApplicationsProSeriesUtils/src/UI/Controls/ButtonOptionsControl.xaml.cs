using System.Windows;
using System.Windows.Controls;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;

namespace Intuit.Applications.ProSeries.Utils.UI.Controls
{
    /// <summary>
    /// The primary ("Sign In Now") and secondary ("Continue") buttons of a dialog; a click raises
    /// OnOptionSelected with the button chosen.
    /// </summary>
    public partial class ButtonOptionsControl : UserControl
    {
        public delegate void OptionSelectedHandler(SelectedButtonOptions selectedButtonOption);
        public event OptionSelectedHandler OnOptionSelected;

        public ButtonOptionsControl()
        {
            InitializeComponent();
        }

        private void PrimaryButton_Click(object sender, RoutedEventArgs e)
        {
            OnOptionSelected?.Invoke(SelectedButtonOptions.ePrimarySelected);
        }

        private void SecondaryButton_Click(object sender, RoutedEventArgs e)
        {
            OnOptionSelected?.Invoke(SelectedButtonOptions.eSecondarySelected);
        }
    }
}
