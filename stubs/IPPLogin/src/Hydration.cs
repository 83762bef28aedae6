// Stands in for the IPP sign-in library's hydration helpers (IPPLogin.Utils.Hydration: the hydration URL from IAM),
// which the features bridge (040) calls: the target URL (urlParams) with the signed-in user's ticket and the company's
// realm added. IAM: the session's ticket ([IUS] Ticket of the host settings); OAuth2: the user's kept OAuth2 tokens.
using System;
using ManagedCommon.Utils;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace IPPLogin.Utils.Hydration
{
    public static class Hydration
    {
        public static string GetHydrationURLFromIAM(string urlParams)
        {
            string ticket = HostSettings.Read("IUS", "Ticket");
            if (string.IsNullOrEmpty(ticket) || string.IsNullOrEmpty(urlParams))
            {
                return urlParams;
            }
            string url = urlParams + (urlParams.Contains("?") ? "&" : "?") + "ticket=" + Uri.EscapeDataString(ticket);
            string realmId = HostSettings.Read("Host", "RealmId");
            return string.IsNullOrEmpty(realmId) ? url : url + "&realmId=" + Uri.EscapeDataString(realmId);
        }

        public static string GetHydrationURLFromIAMOAuth2(string urlParams)
        {
            return IUSHelper.GetHydrationURLWithUnscopedTicket(new IUSOptions(HostSettings.Read("IUS", "User") ?? string.Empty), urlParams, HostSettings.Read("Host", "RealmId"));
        }
    }
}
