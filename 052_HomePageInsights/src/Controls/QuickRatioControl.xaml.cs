using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for QuickRatioControl.xaml
    /// </summary>
    public partial class QuickRatioControl : UserControl
    {
    }
}
