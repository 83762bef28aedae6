/*
 * Loads the control's XAML, then binds it to the email view model held by the wrapper's shared
 * instance, so every copy of this control works on that one view model.
 */
using System.Windows.Controls;
using QBMoneyBar.ViewModel;

namespace QBMoneyBar.UserControls
{
    /// <summary>
    /// Interaction logic for SendMassEmail.xaml
    /// </summary>
    public partial class SendMassEmail : UserControl
    {
        public SendMassEmail()
        {
            InitializeComponent();
            DataContext = QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel;
        }
    }
}
