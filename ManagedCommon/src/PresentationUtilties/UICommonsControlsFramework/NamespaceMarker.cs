namespace ManagedCommon.PresentationUtilties.UICommonsControlsFramework
{
    // 036 RuleModel.cs imports this namespace and calls nothing in it yet; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
