using ManagedCommon.Utils;

namespace Utilities
{
    /// <summary>Help article links: [QBFD] HelpUrl of the host settings followed by the article id.</summary>
    public static class QBUrlBundle
    {
        public static string GetHelpUrl(string article)
        {
            string baseUrl = HostSettings.Read("QBFD", "HelpUrl");
            if (string.IsNullOrEmpty(baseUrl))
            {
                return null;
            }
            return baseUrl.TrimEnd('/') + "/" + article;
        }
    }
}
