/*
 * Code-behind for a user control that, whenever its DataContext becomes an
 * InteractiveColorBarViewModel, publishes that view model through the static CurrentInstance
 * field.
 */
namespace PelbeTec.WPF
{
    using System.Windows;
    using System.Windows.Controls;
    using PelbeTec.WPF.ViewModel;

    /// <summary>
    /// Interaction logic for InteractiveColorBar.xaml.
    /// </summary>
    public partial class InteractiveColorBar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the InteractiveColorBar class.
        /// </summary>
        public InteractiveColorBar()
        {
            this.InitializeComponent();
            // Subscribed after InitializeComponent, so only DataContext changes made afterwards,
            // inherited ones included, reach the handler.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.InteractiveColorBar_DataContextChanged);
        }

        private void InteractiveColorBar_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InteractiveColorBarViewModel viewModel = e.NewValue as InteractiveColorBarViewModel;

            // A cleared or foreign DataContext yields null here and is ignored, so CurrentInstance
            // keeps the previous view model.
            if (viewModel != null)
            {
                InteractiveColorBarViewModel.CurrentInstance = viewModel;
            }
        }
    }
}
