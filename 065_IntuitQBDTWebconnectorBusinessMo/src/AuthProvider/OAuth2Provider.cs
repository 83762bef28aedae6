/*
 * Supplies OAuth2 authorization headers for a connection id. It decrypts that connection's stored
 * identity slot from the configuration manager and asks an AuthorizationClient whether the user is
 * authorized. GetOAuth2Headers is the shared core: it picks the identity environment, rebuilds the
 * client when the connection id changes, and returns headers only in the Authorized state.
 * IsTokenValid and GetAuthHeaders take the static lockObject, so their calls run one at a time
 * across all instances. Both block on async work through Task.Run(...).Result.
 */
using System;
using System.Collections.Generic;
using Intuit.Spc.Authorization;
using System.Net;
using System.Threading.Tasks;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    public class OAuth2Provider : IAuthProvider
    {
        /// <summary>
        /// Static, so one lock is shared by every instance, while the client and connection id it
        /// guards are per instance.
        /// </summary>
        public static object lockObject = new Object();
        /// <summary>
        /// Created on the first successful header request and reused for the same connection id;
        /// a request for another connection id rebuilds it, a change of environment does not.
        /// </summary>
        public AuthorizationClient authorizationClient = null;
        /// <summary>
        /// The connection id the current authorizationClient was built for; GetOAuth2Headers
        /// compares it to decide whether to rebuild.
        /// </summary>
        private string authorizationClientConnectionId = null;
        public IConfigurationManager ConfigManager { get; private set; }

        public OAuth2Provider(IConfigurationManager c)
        {
            ConfigManager = c;

            // This sets a static property, so verbose tracing applies beyond this instance;
            // nothing here lowers it again.
            if (ConfigManager.IUSVerboseMode)
            {
                Intuit.Spc.Authorization.Logger.TraceSourceLevels = System.Diagnostics.SourceLevels.Verbose;
            }
        }

        public bool IsTokenValid(string connectionId)
        {
            lock (lockObject)
            {
                try
                {
                    // This call must come first because it builds or swaps authorizationClient for
                    // this connection id. If the slot is missing, headers stay null and the check
                    // below may get a null client. CheckLoginState then catches the resulting
                    // exception and returns null, so the method returns false.
                    var headers = Task.Run(() => GetOAuth2Headers(connectionId)).Result;
                    var state = Task.Run(() => CheckLoginState(authorizationClient)).Result;
                    if (state != null && state.AuthorizationState == AuthorizationState.Authorized && headers != null)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
                return false;
            }
        }

        private async Task<WebHeaderCollection> GetOAuth2Headers(string connectionId)
        {
            // Any value other than "EndToEnd" in any letter case, including null or empty, selects
            // Production.
            var environment = "Production";

            if (!string.IsNullOrEmpty(ConfigManager.IUSIdentityEnvironment) && ConfigManager.IUSIdentityEnvironment.Equals("EndToEnd", StringComparison.OrdinalIgnoreCase))
            {
                environment = "EndToEnd";
            }

            var identityEnvironment = AuthorizationClient.ConvertIdentityEnvironmentTextToEnumeration(environment);
            // GetIntuitIdentity throws for an unknown realm or empty slot. That exception is not
            // caught in this method: IsTokenValid logs it and returns false, while GetAuthHeaders
            // lets it escape.
            var slot = DataProtection.Unprotect(ConfigManager.GetIntuitIdentity(connectionId));
            if (slot == null)
            {
                Log.Error("Failed to fetch IdSlot from QBConfigFile");
                LogTrackingHelper.AddTracking($"Failed to fetch IdSlot from QBConfigFile.", 
                    "SlotDecryptFailed",
                    "RealmId", connectionId);
                return null;
            }

            if (authorizationClient == null || authorizationClientConnectionId != connectionId)
            {
                authorizationClient = new AuthorizationClient(DataStorageScope.AllUsersOnThisMachine, identityEnvironment, ConfigManager.AppToken, ConfigManager.OfferingId, slot);
                authorizationClientConnectionId = connectionId;
            }

            WebHeaderCollection headerCollection = null;
            try
            {
                // Any state other than Authorized, or an exception here, yields null headers
                // rather than an error.
                var result = await authorizationClient.CheckAuthorizationAsync();
                if (result.AuthorizationState == AuthorizationState.Authorized)
                {
                    headerCollection = result.WebRequestAuthorizationHeaders;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occured while acquiring OAuth2 token", ex);
            }
            return headerCollection;
        }

        private async Task<CheckAuthorizationResult> CheckLoginState(AuthorizationClient client)
        {
            CheckAuthorizationResult state = null; 
            try
            {
                state = await client.CheckAuthorizationAsync();
            }
            catch (Exception ex)
            {
                Log.Error($"CheckLoginState - Exception: {ex.ToString()}");
            }
            return state;
        }

        public IDictionary<string, string> GetAuthHeaders(string connectionId)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            String header = string.Empty;
            lock (lockObject)
            {
                var headerCollection = Task.Run(() => GetOAuth2Headers(connectionId)).Result;
                // Null means the slot could not be decrypted, the user is not authorized, or the
                // check threw. An exception escaping GetOAuth2Headers arrives here wrapped in an
                // AggregateException by Result.
                if (headerCollection == null) throw new Exception("Unable to aquire a valid token");
                // Only the Authorization value is kept; the dictionary is built outside the lock
                // because it uses only local values.
                header = headerCollection["Authorization"];
            }
            headers["Authorization"] = header;
            headers["intuit_realmid"] = connectionId;
            return headers;
        }

        public int GetDaysUntilAutomaticSignOut(string connectionId)
        {
            var daysUntilLogout = 0;
            try
            {
                if (IsTokenValid(connectionId))
                {
                    // TimeSpan.Days keeps whole days only: 36 hours gives 1. The result stays 0
                    // when the token is not valid or the call fails, so 0 also covers less than a
                    // day.
                    daysUntilLogout = Task.Run(() => authorizationClient.GetTimeUntilAutomaticSignOutAsync()).Result.Days;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Error occurred while fetching GetDaysUntilAutomaticSignOut", ex);
            }
            return daysUntilLogout;
        }

        /// <summary>
        /// Has no effect; the provider needs no setup beyond its constructor.
        /// </summary>
        public void Initialize(string args = null)
        {
            
        }
    }
}
