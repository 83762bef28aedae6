// URL hydration: the identity service turns a page URL into one that opens signed in.
// No identity service here: the hydrated URL is the page URL with the signed-in user's ticket and the realm added
// as query parameters (ticket=, realmId=); without a kept sign-in for the user it fails.
using System;
using System.Web;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace BrareTro
{
    /// <summary>A hydrated URL: the page URL that opens signed in.</summary>
    public class HydV2Result
    {
        public string authUrl { get; set; }
    }
}

namespace BrareTro.HydrationV2
{
    /// <summary>Hydration of payments pages for the payments user.</summary>
    public static class Payments
    {
        public static HydV2Result GetHydratedURL(IntPtr parent, string realmId, string userEmail, string url)
        {
            var options = new IUSOptions(userEmail, true, null) { OfferingId = OfferingID.kPay };
            OAuthCredentials creds = IUSHelper.GetCredentials(options);
            if (creds == null)
            {
                throw new InvalidOperationException("NOT_SIGNED_IN");
            }
            string separator = url.Contains("?") ? "&" : "?";
            string authUrl = url + separator + "ticket=" + HttpUtility.UrlEncode(creds.Ticket);
            if (!string.IsNullOrEmpty(realmId))
            {
                authUrl += "&realmId=" + HttpUtility.UrlEncode(realmId);
            }
            return new HydV2Result { authUrl = authUrl };
        }
    }
}
