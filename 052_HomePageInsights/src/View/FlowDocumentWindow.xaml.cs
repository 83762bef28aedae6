/*
 * Portrait layout window whose content is sized to a printed page; GetFdsForPrinting creates it
 * and reads its Page1Box to Page5Box boxes for printing.
 */
namespace HomePageInsights.View
{
    using System.Windows;

    /// <summary>
    ///     Interaction logic for FlowDocumentWindow.xaml
    /// </summary>
    public partial class FlowDocumentWindow : Window
    {
        #region Data Members

        /// <summary>
        ///     Flow Document Window
        /// </summary>
        public FlowDocumentWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public FlowDocumentWindow(
            double pageWidth,
            double pageHeight)
        {
            InitializeComponent();
            // All three inner grids get the same width and height, so each is laid out at the
            // printable area from the print dialog.
            InnerGrid02.Width = InnerGrid03.Width = this.InnerGrid01.Width = pageWidth;
            InnerGrid02.Height = InnerGrid03.Height = this.InnerGrid01.Height = pageHeight;
        }

        #endregion
    }
}
