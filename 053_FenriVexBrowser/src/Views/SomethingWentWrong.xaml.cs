using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    /// <summary>Message panel shown in place of the browser.</summary>
    public partial class SomethingWentWrong : UserControl
    {
        public SomethingWentWrong()
        {
            InitializeComponent();
        }
    }
}
