// Stands in for LeftNavigationPane: 050's payments identity files import its namespace and call nothing in it.
namespace LeftNavigationPane
{
    internal static class NamespaceMarker
    {
    }
}
