/*
 * Code-behind for an arrow user control that only loads its XAML-defined content and has no logic
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for RightArrowUserControl.xaml
    /// </summary>
    public partial class RightArrowUserControl : UserControl
    {
        public RightArrowUserControl()         
        {
            InitializeComponent();                      
        }
    }
}
