namespace DLP.UI.ViewModel.Events
{
    // GroupDetailViewModel.cs and SelectFields.cs import this namespace and use nothing in it; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
