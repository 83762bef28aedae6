// Stands in for ROAHelper's sign-in pieces the features bridge (040) calls and the stand-in lacked: the OAuth token
// manager, the .dat file (OAuth1) migration, the realm user roles and the step-up checks. The identity service is not
// here: as IUSHelper, they answer from the kept tokens and section [IUS] of the host settings ($QBHOST_INI; StepUpLevel:
// the level the signed-in session is stepped up to, 0 when not).
using System;
using ManagedCommon.Utils;
using ROAHelper.Model;

namespace ROAHelper.Utils
{
    public static class ManageOAuthToken
    {
        /// <summary>
        /// Keeps the user's OAuth2 tokens for the offering (payments when isPaymentId) alive: tokens that are missing or
        /// expire within a day are asked for again. True when the user holds valid tokens afterwards.
        /// </summary>
        public static bool ManageToken(string oiiEmailID, bool isShowPreMFA, string licenseID, bool isPaymentId)
        {
            var options = new IUSOptions(oiiEmailID) { OfferingId = isPaymentId ? OfferingID.kPay : OfferingID.kCore };
            if (IUSHelper.GetTimeUntilAutomaticSignOut(options) > TimeSpan.FromDays(1))
            {
                return true;
            }
            OAuthCredentials creds = IUSHelper.SignIn(options);
            if (creds == null)
            {
                return false;
            }
            IUSHelper.SaveCredentials(options, creds);
            return true;
        }
    }

    /// <summary>Moves a user's OAuth1 credentials (the old .dat file's tokens) to OAuth2 tokens.</summary>
    public class MigrateDatFile
    {
        public static MigrateDatFile Instance { get; } = new MigrateDatFile();

        /// <summary>The credentials of the last migration (null before one succeeded).</summary>
        public OAuthCredentials OAuthCreds { get; private set; }

        /// <summary>
        /// Nothing to do (true) when the database already records the migration; else the user signs in for OAuth2
        /// tokens, which are kept with the OAuth1 tokens as their auth id. False when the sign-in is refused.
        /// </summary>
        public static bool Migrate(string emailID, bool webregFlag, string prevVersion, int currMajorVersion, bool isMigrationFlagAvailableInDB, string nirvanaTokens)
        {
            if (isMigrationFlagAvailableInDB)
            {
                return true;
            }
            var options = new IUSOptions(emailID);
            OAuthCredentials creds = IUSHelper.SignIn(options);
            if (creds == null)
            {
                return false;
            }
            creds.AuthId = nirvanaTokens;
            IUSHelper.SaveCredentials(options, creds);
            Instance.OAuthCreds = creds;
            return true;
        }
    }

    public enum RealmUserBusinessRole
    {
        Unknown = 0,
        MasterAdmin = 1,
        CompanyAdmin = 2,
        User = 3,
    }
}

namespace ROAHelper.StepUpUtils
{
    public enum IUSStatusDetailCode
    {
        eSuccess = 0,
        kUnknown = 1,
        kNotSignedIn = 2,
        kTicketMismatch = 3,
    }

    public class StepUpMgr
    {
        /// <summary>True when the user's session is stepped up to at least the level.</summary>
        public static bool isSteppedUp(IUSOptions options, uint stepUpLevel, ref IUSStatusDetailCode detailStatus)
        {
            if (ROAHelper.Utils.IUSHelper.GetCredentials(options) == null)
            {
                detailStatus = IUSStatusDetailCode.kNotSignedIn;
                return false;
            }
            detailStatus = IUSStatusDetailCode.eSuccess;
            return SessionLevel() >= stepUpLevel && stepUpLevel > 0;
        }

        public static bool isTicketSteppedUpForUser(IUSOptions options, string ticket, string userIdentifier, ref IUSStatusDetailCode detailStatus)
        {
            if (!TicketMatches(options, ticket, userIdentifier, ref detailStatus))
            {
                return false;
            }
            return SessionLevel() > 0;
        }

        /// <summary>Drops the user's tokens when the ticket is theirs.</summary>
        public static bool revokeTicket(IUSOptions options, string ticket, string userIdentifier, ref IUSStatusDetailCode detailStatus)
        {
            if (!TicketMatches(options, ticket, userIdentifier, ref detailStatus))
            {
                return false;
            }
            return ROAHelper.Utils.IUSHelper.SignOutFromTokens(options);
        }

        private static bool TicketMatches(IUSOptions options, string ticket, string userIdentifier, ref IUSStatusDetailCode detailStatus)
        {
            OAuthCredentials creds = ROAHelper.Utils.IUSHelper.GetCredentials(options);
            if (creds == null)
            {
                detailStatus = IUSStatusDetailCode.kNotSignedIn;
                return false;
            }
            if (creds.Ticket != ticket || (!string.IsNullOrEmpty(userIdentifier) && !string.Equals(creds.UserId, userIdentifier, StringComparison.OrdinalIgnoreCase)))
            {
                detailStatus = IUSStatusDetailCode.kTicketMismatch;
                return false;
            }
            detailStatus = IUSStatusDetailCode.eSuccess;
            return true;
        }

        private static uint SessionLevel()
        {
            uint level;
            return uint.TryParse(HostSettings.Read("IUS", "StepUpLevel"), out level) ? level : 0;
        }
    }
}
