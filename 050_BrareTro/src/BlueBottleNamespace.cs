// The config engine's other namespace, which the payments identity script bridge imports; its calls go to
// ManagedConfigEngine.ConfigEngine, so nothing is declared in it.
namespace Intuit.SDP.BlueBottle.ConfigEngine
{
    internal static class NamespaceMarker
    {
    }
}
