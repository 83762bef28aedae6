namespace DLP.UI.Framework
{
    // SelectFields.cs imports this namespace and uses nothing in it; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
