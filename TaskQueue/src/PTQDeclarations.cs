// The task queue's manager and its model/view-model namespaces that the features bridge (040) drives and this
// assembly lacks. Declarations only so far; the members 040 calls come next.
namespace TaskQueue
{
    public class PTQManager
    {
    }

    public static class TQAPI
    {
    }
}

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
