// Stands in for the native identity-service wrapper: 050's payments identity files import its namespaces
// (IUSWrapper, IUS_Wrapper) and call nothing in them.
namespace IUSWrapper
{
    internal static class NamespaceMarker
    {
    }
}

namespace IUS_Wrapper
{
    internal static class NamespaceMarker
    {
    }
}
