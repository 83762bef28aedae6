// The HomePageInsights.Utilities namespace that the features bridge (040) imports. Declarations only so far.
namespace HomePageInsights.Utilities
{
    internal static class NamespaceMarker
    {
    }
}
