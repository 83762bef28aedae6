/*
 * StoreCredentials joins the OAuth token, provider version, extra data and base64 username and
 * password with newlines. It encrypts that text with DPAPI for the current user and overwrites the
 * realm's file. GetCredentials decrypts the file and throws CFAuthorizationException unless the
 * stored token matches the given one. It then re-protects the username and password with DPAPI,
 * using protectKey as extra entropy. Both methods build the path through FileOf, so a realm's file
 * is found only under the same DataFolder setting.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Intuit.CynoRen.SyncManagerProxy.Common;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using ManagedCommon.Utils;

namespace Intuit.CynoRen.SyncManagerProxy.AuthManagement
{
    /// <summary>
    /// Keeps the sync manager's credentials of a realm with the OAuth token they were authorized with, in a
    /// file per realm under &lt;DataFolder&gt;/SyncManager (DataFolder of the host's settings), protected for
    /// the current user. They are handed back only for the same OAuth token, protected with the caller's key.
    /// </summary>
    internal class CredentialStore : ICredentialStore
    {
        public void StoreCredentials(string realmId, QBCredentials credentials, OAuthCredentials oAuthCredentials)
        {
            // Username and Password are base64-encoded, so their bytes cannot contain the newline
            // separator; the token and ExtraData go in as plain text.
            string[] fields =
            {
                TokenOf(oAuthCredentials), credentials.CredentialProviderVersion.ToString(), credentials.ExtraData ?? string.Empty,
                Convert.ToBase64String(credentials.Username), Convert.ToBase64String(credentials.Password)
            };
            byte[] protectedData = ProtectedData.Protect(Encoding.UTF8.GetBytes(string.Join("\n", fields)), null, DataProtectionScope.CurrentUser);
            string file = FileOf(realmId);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, protectedData);
        }

        public QBCredentials GetCredentials(string realmId, OAuthCredentials oAuthCredentials, byte[] protectKey)
        {
            string file = FileOf(realmId);
            // A missing file gives null fields, which leads to the same exception as a token
            // mismatch.
            string[] fields = File.Exists(file)
                ? Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(file), null, DataProtectionScope.CurrentUser)).Split('\n')
                : null;
            if (fields == null || fields[0] != TokenOf(oAuthCredentials))
            {
                throw new CFAuthorizationException(CompanyFileAuthorizationStatusCodes.InternalErrorOccurred,
                                                   "No credentials are stored for the realm with these OAuth credentials");
            }
            return new QBCredentials
            {
                CredentialProviderVersion = int.Parse(fields[1]),
                ExtraData = fields[2],
                Username = ProtectedData.Protect(Convert.FromBase64String(fields[3]), protectKey, DataProtectionScope.CurrentUser),
                Password = ProtectedData.Protect(Convert.FromBase64String(fields[4]), protectKey, DataProtectionScope.CurrentUser)
            };
        }

        private static string TokenOf(OAuthCredentials oAuthCredentials)
        {
            // Example: AccessKey "k" and AccessKeySecret "s" give the token "k&s", which
            // GetCredentials compares as a whole.
            return oAuthCredentials.AccessKey + "&" + oAuthCredentials.AccessKeySecret;
        }

        private static string FileOf(string realmId)
        {
            return Path.Combine(HostSettings.Read("Host", "DataFolder") ?? ".", "SyncManager", realmId + ".cred");
        }
    }
}
