namespace ManagedCommon.Utils.RegAccess
{
    // 002 WebmailAuthorizationWindow(CEF).xaml.cs imports this namespace and calls nothing in it yet; this marker keeps the namespace in the assembly.
    internal static class NamespaceMarker
    {
    }
}
