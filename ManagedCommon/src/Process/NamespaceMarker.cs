namespace ManagedCommon.Process
{
    // 064 CCConfigurationManager.cs imports this namespace and calls nothing in it yet; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
