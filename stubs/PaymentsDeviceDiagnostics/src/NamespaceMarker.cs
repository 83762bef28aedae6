// Stands in for PaymentsDeviceDiagnostics: 050's payments identity files import its namespace and call nothing in it.
namespace PaymentsDeviceDiagnostics
{
    internal static class NamespaceMarker
    {
    }
}
