// Stand-in for the IUS helper's calls the features bridge (040) makes (Module1.10): the OAuth2 header refresh, the
// sign-out of an offering's tokens and the ECR submission status ([IUS] EcrStatus of the host settings for the
// signed-in user).
using System;
using ManagedCommon.Utils;
using ROAHelper.Model;

namespace ROAHelper.Utils
{
    public static partial class IUSHelper
    {
        /// <summary>Asks the identity service again for the kept user's tokens; false when none are kept or it refuses.</summary>
        public static bool RefreshOAuth2HeaderInfo(string userEmailID)
        {
            var options = new IUSOptions(userEmailID);
            if (GetCredentials(options) == null)
            {
                return false;
            }
            OAuthCredentials creds = SignIn(options);
            if (creds == null)
            {
                return false;
            }
            SaveCredentials(options, creds);
            return true;
        }

        /// <summary>Drops the user's (id) tokens of the offering (an OfferingID name; core when not one).</summary>
        public static bool SignOutFromTokens(string offeringID, string id)
        {
            OfferingID offering;
            if (!Enum.TryParse(offeringID, true, out offering))
            {
                offering = OfferingID.kCore;
            }
            return SignOutFromTokens(new IUSOptions(id) { OfferingId = offering });
        }

        public static string GetECRSubmissionStatus(string userName, string userEmail)
        {
            string user = HostSettings.Read("IUS", "User");
            if (string.IsNullOrEmpty(user) || !(user.Equals(userEmail, StringComparison.OrdinalIgnoreCase) || user.Equals(userName, StringComparison.OrdinalIgnoreCase)))
            {
                return string.Empty;
            }
            return HostSettings.Read("IUS", "EcrStatus") ?? string.Empty;
        }
    }
}
