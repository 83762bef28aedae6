// Stand-in for the sign-in service's client (SetUp.QIM.QBIdentityManager), written from its caller in part 018.
// The sign-in service is not here: the signed-in user and OAuth tokens come from the token file named by the
// environment variable QBIDENTITY_TOKEN_FILE, re-read on every call, one "Name=Value" per line:
//   User, ConsumerKey, ConsumerKeySecret, AccessKey, AccessKeySecret
// No file (or no AccessKey in it) means nobody is signed in. No sign-in page can be shown here: Login succeeds when
// the file holds a signed-in user's tokens; removing the user's identity removes the file.
using System;
using System.Collections.Generic;
using System.IO;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace SetUp.QIM
{
    public class QBIdentityManager
    {
        public const string TokenFileVariable = "QBIDENTITY_TOKEN_FILE";

        private static readonly QBIdentityManager instance = new QBIdentityManager();

        public static QBIdentityManager Instance
        {
            get { return instance; }
        }

        /// <summary>The signed-in user's tokens, or null when nobody is signed in.</summary>
        public OAuthCredentials GetOauthTokens()
        {
            Dictionary<string, string> values = ReadTokenFile();
            string accessKey;
            if (!values.TryGetValue("AccessKey", out accessKey) || accessKey.Length == 0)
            {
                return null;
            }
            return new OAuthCredentials
            {
                ConsumerKey = Value(values, "ConsumerKey"),
                ConsumerKeySecret = Value(values, "ConsumerKeySecret"),
                AccessKey = accessKey,
                AccessKeySecret = Value(values, "AccessKeySecret")
            };
        }

        /// <summary>The signed-in user's id, empty when nobody is signed in.</summary>
        public string GetCurrentIAMUser()
        {
            return Value(ReadTokenFile(), "User");
        }

        /// <summary>Signs in: no sign-in page here, so true when the token file holds a signed-in user's tokens.</summary>
        public bool Login(bool forceLogin, bool silentLogin, string callingContext, bool showCancel, string offeringContext)
        {
            return GetOauthTokens() != null;
        }

        /// <summary>Signs the user out of this machine: the token file goes.</summary>
        public void RemoveUserIdentityInformation()
        {
            string path = Environment.GetEnvironmentVariable(TokenFileVariable);
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>Loads the signed-in user: the token file is read on every call, so nothing is held to load.</summary>
        public void LoadUserInfoFromDB()
        {
        }

        private static string Value(Dictionary<string, string> values, string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static Dictionary<string, string> ReadTokenFile()
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string path = Environment.GetEnvironmentVariable(TokenFileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }
    }
}
