/*
 * Landscape layout window whose content is sized to a printed page; GetFdsForPrinting creates it
 * for landscape tickets and reads its Page1Box to Page5Box boxes.
 */
namespace HomePageInsights.View
{
    using System.Windows;

    /// <summary>
    ///     Interaction logic for FlowDocumentWindowForLandscape.xaml
    /// </summary>
    public partial class FlowDocumentWindowForLandscape : Window
    {
        #region Data Members

        /// <summary>
        ///     Flow Document Window
        /// </summary>
        public FlowDocumentWindowForLandscape()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public FlowDocumentWindowForLandscape(
            double pageWidth,
            double pageHeight)
        {
            InitializeComponent();
            // All three inner grids get the same width and height, so each is laid out at the
            // landscape printable area from the print dialog.
            InnerGrid02.Width = InnerGrid03.Width = this.InnerGrid01.Width = pageWidth;
            InnerGrid02.Height = InnerGrid03.Height = this.InnerGrid01.Height = pageHeight;
        }

        #endregion
    }
}
