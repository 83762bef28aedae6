// The HomeBase UI's views, view models, models and commands that the features bridge (040) drives; the tree holds
// only the images of this assembly. Declarations only so far; the members 040 calls come next.
using System.Windows.Controls;

namespace HBUI.View
{
    public class HomeBaseView : UserControl
    {
    }
}

namespace HBUI.ViewModel
{
    public class HomeBaseViewModel
    {
    }

    public class CompanyInfoEditViewModel
    {
    }
}

namespace HBUI.Model
{
    public class CompanyInfoEditModel
    {
    }
}

namespace HBUI.Commands
{
    internal static class NamespaceMarker
    {
    }
}
