// The part's files import these namespaces and use nothing in them; the markers keep them in the assembly.
namespace OLB_AliasesMgmt.BusinessRules
{
    internal static class NamespaceMarker { }
}

namespace OLB_AliasesMgmt.Resources
{
    internal static class NamespaceMarker { }
}

namespace OLB_AliasesMgmt.WPF.Model.UIDataTransform
{
    internal static class NamespaceMarker { }
}

// 005 (PelbeTec) has no types in these two namespaces, which RuleModel and AccountComboboxQB import.
namespace PelbeTec.UICommonsControlsFramework
{
    internal static class NamespaceMarker { }
}

namespace PelbeTec.OLBToolBar
{
    internal static class NamespaceMarker { }
}
