// The task queue's model/view-model namespaces that the features bridge (040) imports and calls nothing in; these
// markers keep the namespaces in the assembly.
namespace TaskQueue.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace TaskQueue.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}
