namespace ManagedCommon.UIUtils
{
    // 052 InsightsRepository.cs imports this namespace and calls nothing in it yet; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
