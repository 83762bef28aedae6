// Stands in for BBDeviceManager: 050's payments identity files import its namespace and call nothing in it.
namespace BBDeviceManager
{
    internal static class NamespaceMarker
    {
    }
}
