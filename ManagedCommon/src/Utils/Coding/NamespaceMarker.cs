namespace ManagedCommon.Utils.Coding
{
    // 040 Module1.3.cs imports this namespace and calls nothing in it yet; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
