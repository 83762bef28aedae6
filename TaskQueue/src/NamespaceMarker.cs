namespace TaskQueue.Common
{
    // 050 EmvProcessor.cs imports this namespace and calls nothing in it; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
