// The Intuit.QBWindows.QBPlatform namespace that the features bridge (040) imports. Declarations only so far.
namespace Intuit.QBWindows.QBPlatform
{
    internal static class NamespaceMarker
    {
    }
}
