using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    /// <summary>Message panel shown in place of the browser.</summary>
    public partial class QBPreRoaNotAnAdminMsg : UserControl
    {
        public QBPreRoaNotAnAdminMsg()
        {
            InitializeComponent();
        }
    }
}
