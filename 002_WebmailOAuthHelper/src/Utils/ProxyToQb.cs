namespace WebmailOAuthHelper.Utils
{
    /// <summary>
    /// The host main window handle, from 031's proxy (the built copy of the same import).
    /// </summary>
    internal class ProxyToQb : PAuthHelper.Utils.ProxyToQb
    {
    }
}
