// Stand-in for the Report Center's share-template dialog (the product's WPF window is not here): an empty window;
// its title and description fields are ReportCenter.ViewModel.ShareTemplateViewModel's.
using System.Windows;

namespace ReportCenter
{
    public class ShareTemplateWindow : Window
    {
    }
}
