// Stand-in for ROAHelper's IUS helper (the identity service's sign-in and token cache). The identity service is
// not here: a sign-in is answered from section [IUS] of the host settings ($QBHOST_INI: User, Ticket, RealmIds,
// TicketHours); the signed-in users' tokens are kept in IUSTokens.json in [IUS] TokenFolder (else [Host] DataFolder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using ManagedCommon.Utils;
using ROAHelper.Model;

namespace ROAHelper.Utils
{
    public static partial class IUSHelper
    {
        public delegate IUSStatusCode DelegateLoginSuccessful(object sender, OAuthCredentials creds);

        private static readonly object storeLock = new object();

        /// <summary>The identity service's answer to a sign-in of the options' user: null when it refuses.</summary>
        public static OAuthCredentials SignIn(IUSOptions options)
        {
            string user = HostSettings.Read("IUS", "User");
            string ticket = HostSettings.Read("IUS", "Ticket");
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(ticket))
            {
                return null;
            }
            string wanted = options == null ? null : Uri.UnescapeDataString(options.UserEmailID ?? "");
            if (!string.IsNullOrEmpty(wanted) && !wanted.Equals(user, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            int hours;
            if (!int.TryParse(HostSettings.Read("IUS", "TicketHours"), out hours))
            {
                hours = 24;
            }
            var creds = new OAuthCredentials
            {
                Email = user,
                UserId = user,
                Ticket = ticket,
                ExpiresUtc = DateTime.UtcNow.AddHours(hours),
                RealmIds = (HostSettings.Read("IUS", "RealmIds") ?? "").Split(',').Select(r => r.Trim()).Where(r => r.Length > 0).ToList()
            };
            return creds;
        }

        /// <summary>The Authorization header of the options' user's kept tokens, else null.</summary>
        public static System.Net.WebHeaderCollection GetOAuth2Header(IUSOptions options)
        {
            OAuthCredentials creds = GetCredentials(options);
            if (creds == null)
            {
                return null;
            }
            var headers = new System.Net.WebHeaderCollection();
            headers.Add("Authorization", "Bearer " + creds.Ticket);
            return headers;
        }

        /// <summary>The URL with the options' user's kept ticket (and realm when given) added; the URL itself without tokens.</summary>
        public static string GetHydrationURLWithUnscopedTicket(IUSOptions options, string url, string realmId)
        {
            OAuthCredentials creds = GetCredentials(options);
            if (creds == null || string.IsNullOrEmpty(url))
            {
                return url;
            }
            string sep = url.Contains("?") ? "&" : "?";
            string result = url + sep + "ticket=" + Uri.EscapeDataString(creds.Ticket);
            return string.IsNullOrEmpty(realmId) ? result : result + "&realmId=" + Uri.EscapeDataString(realmId);
        }

        /// <summary>Keeps the user's tokens for the options' offering.</summary>
        public static void SaveCredentials(IUSOptions options, OAuthCredentials creds)
        {
            lock (storeLock)
            {
                Dictionary<string, OAuthCredentials> store = ReadStore();
                store[Key(options, creds.Email)] = creds;
                WriteStore(store);
            }
        }

        /// <summary>The kept, unexpired tokens of the options' user, else null.</summary>
        public static OAuthCredentials GetCredentials(IUSOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.UserEmailID))
            {
                return null;
            }
            lock (storeLock)
            {
                OAuthCredentials creds;
                if (!ReadStore().TryGetValue(Key(options, options.UserEmailID), out creds) || creds.ExpiresUtc <= DateTime.UtcNow)
                {
                    return null;
                }
                return creds;
            }
        }

        /// <summary>Drops the options' user's tokens; false when there were none.</summary>
        public static bool SignOutFromTokens(IUSOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.UserEmailID))
            {
                return false;
            }
            lock (storeLock)
            {
                Dictionary<string, OAuthCredentials> store = ReadStore();
                bool removed = store.Remove(Key(options, options.UserEmailID));
                WriteStore(store);
                return removed;
            }
        }

        /// <summary>Time left until the user's ticket expires (zero when signed out).</summary>
        public static TimeSpan GetTimeUntilAutomaticSignOut(IUSOptions options)
        {
            OAuthCredentials creds = GetCredentials(options);
            return creds == null ? TimeSpan.Zero : creds.ExpiresUtc - DateTime.UtcNow;
        }

        private static string Key(IUSOptions options, string email)
        {
            return options.OfferingId + "|" + Uri.UnescapeDataString(email ?? "").ToLowerInvariant();
        }

        private static string StorePath()
        {
            string folder = HostSettings.Read("IUS", "TokenFolder");
            if (string.IsNullOrEmpty(folder))
            {
                folder = HostSettings.Read("Host", "DataFolder");
            }
            return Path.Combine(string.IsNullOrEmpty(folder) ? "." : folder, "IUSTokens.json");
        }

        private static Dictionary<string, OAuthCredentials> ReadStore()
        {
            string path = StorePath();
            if (!File.Exists(path))
            {
                return new Dictionary<string, OAuthCredentials>();
            }
            return new JavaScriptSerializer().Deserialize<Dictionary<string, OAuthCredentials>>(File.ReadAllText(path))
                ?? new Dictionary<string, OAuthCredentials>();
        }

        private static void WriteStore(Dictionary<string, OAuthCredentials> store)
        {
            File.WriteAllText(StorePath(), new JavaScriptSerializer().Serialize(store));
        }
    }
}
