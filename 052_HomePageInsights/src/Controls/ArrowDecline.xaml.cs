namespace HomePageInsights.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ArrowDecline.xaml
    /// </summary>
    public partial class ArrowDecline : UserControl
    {
        public ArrowDecline()
        {
            // This loads the control's XAML content.
            InitializeComponent();
        }
    }
}
