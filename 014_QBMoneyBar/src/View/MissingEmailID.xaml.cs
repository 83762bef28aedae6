using System.Windows;
using QBMoneyBar.Model;

namespace QBMoneyBar
{
    /// <summary>
    /// Asks for the e-mail addresses the chosen customers lack before a batch e-mail
    /// (QBMoneyBarDataRepository.QBMissingEmailIdList); DialogResult false abandons the e-mail.
    /// </summary>
    public partial class MissingEmailID : Window
    {
        public MissingEmailID()
        {
            InitializeComponent();
            DataContext = QBMoneyBarDataRepository.Instance;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            MissingEmailGrid.CommitEdit();
            DialogResult = true;
        }
    }
}
