/*
 * Shows one carousel index circle, bound to the CarouselControlCircleModel passed in rather than
 * the shared repository.
 */
using System.Windows;
using System.Windows.Controls;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for CarouselIndexCircleControl.xaml
    /// </summary>
    public partial class CarouselIndexCircleControl : UserControl
    {
        public CarouselIndexCircleControl(HomePageInsights.Model.CarouselControlCircleModel model)
        {
            InitializeComponent();

            this.DataContext = model;

        }


    }



   

}
