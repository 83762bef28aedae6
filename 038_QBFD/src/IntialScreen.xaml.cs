using System.Windows;
using System.Windows.Controls;


namespace QBFD
{
    /// <summary>
    /// Interaction logic for IntialScreen.xaml
    /// </summary>
    public partial class IntialScreen : Window
    {
        /// <summary>
        /// Only loads the XAML layout. image1 and textBlock1 get no content here.
        /// </summary>
        public IntialScreen()
        {
            InitializeComponent();
        }
    }
}
