// Stands in for the IPP sign-in library: 050 ICNInteraction.cs imports its namespace and calls nothing in it.
namespace IPPLogin
{
    internal static class NamespaceMarker
    {
    }
}
