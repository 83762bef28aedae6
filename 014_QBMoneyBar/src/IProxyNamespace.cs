// The QBMoneyBar.IProxy namespace that the features bridge (040) imports. Declarations only so far.
namespace QBMoneyBar.IProxy
{
    internal static class NamespaceMarker
    {
    }
}
