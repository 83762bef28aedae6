// Stands in for the time-sheets integration (TSheets) (namespace TSheets.UI): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. The integration's sign-in token is kept in the file
// [TSheets] AuthTokenFile of the host settings (else TSheetsAuthToken.dat in [Host] DataFolder); a page URL is hydrated
// with the identity sign-in of the [IUS] user (ROAHelper) and the company's realm; disconnecting is recorded in
// ScreenCalls.log and drops the token.
using System.IO;
using ManagedCommon.Utils;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace TSheets.UI
{
    public static class TSheetsIntegration
    {
        private static string AuthTokenFile()
        {
            string file = HostSettings.Read("TSheets", "AuthTokenFile");
            if (string.IsNullOrEmpty(file))
            {
                file = Path.Combine(HostSettings.Read("Host", "DataFolder") ?? ".", "TSheetsAuthToken.dat");
            }
            return file;
        }

        public static void DeleteAuthTokenFile()
        {
            string file = AuthTokenFile();
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        /// <summary>The URL that opens the page signed in; the URL as it is without a sign-in.</summary>
        public static string GetHydratedUrl(string url)
        {
            var options = new IUSOptions(HostSettings.Read("IUS", "User"));
            return IUSHelper.GetHydrationURLWithUnscopedTicket(options, url, new ManagedCommon.Utils.ProxyToQb().GetIUSRealmId());
        }

        public static void DisconnectTSheets()
        {
            ScreenCalls.Record("TSheetsIntegration.DisconnectTSheets");
            DeleteAuthTokenFile();
        }
    }
}
