/*
 * Control whose Request_Click handler sends the fixed command string qbw:PaymentsSignIn through
 * LaunchNoRealmAccessWindow on a new ProxyToQB each time; no state is kept between clicks.
 */
using FenriVex.Browser.Utils;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    public partial class QBNoRealmAccessCtrl : UserControl
    {
        public QBNoRealmAccessCtrl()
        {
            this.InitializeComponent();
        }

        private void Request_Click(object sender, RoutedEventArgs e)
        {
            string qbCommand = "qbw:PaymentsSignIn";
            ProxyToQB proxyTOQB = new ProxyToQB();
            proxyTOQB.LaunchNoRealmAccessWindow(qbCommand);


        }
    }

}
