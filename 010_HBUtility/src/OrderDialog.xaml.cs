/*
 * Modal purchase confirmation window: the second constructor fills the billing and purchase text
 * and puts fixed masked card values in the card fields, and Confirm shows a success message and
 * closes the window.
 */
using System.Windows;

namespace HBUtility
{
    /// <summary>
    /// Interaction logic for OrderDialog.xaml
    /// </summary>
    public partial class OrderDialog : Window
    {
        public OrderDialog()
        {
            InitializeComponent();
        }

        public OrderDialog(string address, string confText)
        {
            InitializeComponent();
            BillingBox.Text = address;
            PurchaseBox.Text = confText;
            CCNo.Text = "XXXXXXXXXXXX1111";
            CVV.Text = "***";
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Your purchase is successful");
            this.Close();
        }

    }
}
