/*
 * Exercises the webmail sign-in helpers against a local partner-auth server. Answer picks each
 * reply from the request path, and StartServer writes PAUTH and WEBMAIL settings whose URLs point
 * at that server. Each test opens the server in a using block so it is disposed at the end. The
 * first test walks the system-browser flow in the order the helpers need: authorization URI,
 * partner token, access token, then the user's address. The others cover user-info failures, the
 * secured-webmail switches and the per-provider options.
 */
using System;
using System.Net;
using Tests.PAuthHelperTests;
using WebmailOAuthHelper.Model;
using WebmailOAuthHelper.Utils;
using Xunit;
using AuthorizationErrorCode = PAuthHelper.Utils.AuthorizationErrorCode;
using AuthorizationException = PAuthHelper.Model.AuthorizationException;

namespace Tests.WebmailOAuthHelperTests
{
    public class WebmailOAuthHelperTests
    {
        /// <summary>
        /// The caller's identity header, passed unchanged to every PAUTHelper call in these tests.
        /// </summary>
        private const string AuthHeader = "Authorization: Intuit_IAM_Authentication intuit_token=t1";

        /// <summary>The partner-auth service and a provider's user-info endpoint, as the sign-in windows meet them.</summary>
        private static Tuple<int, string> Answer(HttpListenerRequest request)
        {
            // Only the path is matched, never the query, so the query strings the helpers add do
            // not change which reply is chosen.
            string path = request.Url.AbsolutePath;
            // The token and URI routes are matched by suffix, so any prefix the settings put
            // before them still reaches these replies; the user-info routes below must match
            // exactly.
            if (path.EndsWith("/authorization_uris"))
                return Tuple.Create(200, "{\"uris\":[\"https://accounts.test/o/oauth2?state=1\"]}");
            if (path.EndsWith("/auth_headers"))
                return Tuple.Create(200, "{\"standardHeader\":{\"value\":\"Bearer google-access\"}}");
            if (path.EndsWith("/pa_tokens"))
                return Tuple.Create(200, "{\"partnerAuthTokens\":[{\"partnerAuthTokenId\":\"pat-gmail\"}]}");
            // Answers 200 only when the bearer token is the one /auth_headers hands out, so a
            // stale token gets 401.
            if (path == "/userinfo")
                return request.Headers["Authorization"] == "Bearer google-access"
                    ? Tuple.Create(200, "{\"sub\":\"1\",\"email\":\"someone@mail.test\"}")
                    : Tuple.Create(401, "{}");
            // A reply with a subject but no email field, for the ErrorGettingUserEmailId case.
            if (path == "/userinfo-noemail")
                return Tuple.Create(200, "{\"sub\":\"1\"}");
            return Tuple.Create(404, "{}");
        }

        private static PartnerAuthServer StartServer()
        {
            var server = new PartnerAuthServer(Answer);
            // Every URL is built from server.BaseUrl so the helpers' requests land on this server;
            // GMAIL_SECURED true and OUTLOOK_SECURED 0 are what the switches test first reads.
            server.WriteSettings("<Section name=\"PAUTH\"><Key name=\"PAUTH_AUTHORIZATION_URL\">" + server.BaseUrl + "v1/authorization_uris</Key>"
                + "<Key name=\"PAUTH_TOKEN_URL\">" + server.BaseUrl + "v1/pa_tokens</Key>"
                + "<Key name=\"GMAIL_PARTNER_UID\">google-mail</Key>"
                + "<Key name=\"GMAIL_USER_INFO_URL\">" + server.BaseUrl + "userinfo</Key></Section>"
                + "<Section name=\"WEBMAIL\"><Key name=\"GMAIL_SECURED\">true</Key><Key name=\"OUTLOOK_SECURED\">0</Key></Section>",
                "[Host]\nConnectionState=2\n");
            return server;
        }

        [Fact]
        public void SystemBrowserSignInGetsTheUriForTheLoopbackRedirectThenTradesTokensForTheEmailAddress()
        {
            using (var server = StartServer())
            {
                // what LaunchWebmailAuthorizationInSysBrowser and its background worker do, window aside
                var options = new PAUTHOptions(EmailType.GMAIL);
                // The loopback redirect carries this port, and the port shows up again in
                // offering_redirect_uri of the first request.
                int port = Helper.GetRandomUnusedPort();
                options.RedirectURL = string.Format("http://{0}:{1}/", IPAddress.Loopback, port);

                Assert.Equal("https://accounts.test/o/oauth2?state=1", PAUTHelper.GetAuthorizationURI(AuthHeader, options, "some+one@mail.test"));
                // Requests[0][1] is the path and query of the first request: the partner id,
                // redirect and scopes come from the options, and the login hint is sent with its
                // plus sign as given.
                Assert.Equal("/v1/authorization_uris?intuit_property=qbdt&partner_uid=google-mail&offering_redirect_uri=http://127.0.0.1:" + port
                    + "/&oauth2_scopes=https://mail.google.com/ openid email&login_hint=some+one@mail.test", server.Requests[0][1]);

                // The partner token comes back as partnerAuthTokenId, and GetAccessToken asks
                // auth_headers for that id; from the header value "Bearer google-access" the
                // asserts expect just "google-access".
                string pauthToken = PAUTHelper.GetPAUTTokens(AuthHeader, "resp-1", options);
                string accessToken = PAUTHelper.GetAccessToken(pauthToken, AuthHeader);
                Assert.Equal("pat-gmail", pauthToken);
                Assert.Equal("google-access", accessToken);
                Assert.Equal("/v1/pa_tokens?response_token=resp-1", server.Requests[1][1]);
                Assert.Equal("/v1/pa_tokens/pat-gmail/auth_headers", server.Requests[2][1]);

                // UserInfoURL comes from GMAIL_USER_INFO_URL, so this call reaches /userinfo with
                // the token /userinfo accepts.
                Assert.Equal("someone@mail.test", Helper.GetUserEmailID(options.EmailType, options.UserInfoURL, accessToken));
            }
        }

        [Fact]
        public void GetUserEmailIDFailuresBecomeAuthorizationExceptions()
        {
            using (var server = StartServer())
            {
                // A 401 from the user-info endpoint surfaces as ErrorInProtocol; a 200 without an
                // email surfaces as ErrorGettingUserEmailId.
                Assert.Equal(AuthorizationErrorCode.ErrorInProtocol,
                    Assert.Throws<AuthorizationException>(() => Helper.GetUserEmailID(EmailType.GMAIL, server.BaseUrl + "userinfo", "stale")).ErrorCode);
                Assert.Equal(AuthorizationErrorCode.ErrorGettingUserEmailId,
                    Assert.Throws<AuthorizationException>(() => Helper.GetUserEmailID(EmailType.GMAIL, server.BaseUrl + "userinfo-noemail", "google-access")).ErrorCode);
            }
        }

        [Fact]
        public void SecuredWebmailSwitchesAreReadFromTheConfigEngine()
        {
            using (var server = StartServer())
            {
                Assert.True(Helper.IsGmailSecuredEnabledByDCE());
                Assert.False(Helper.IsOutlookSecuredEnabledByDCE());
                Assert.False(Helper.IsQBWebmailSecuredEnabledByDCE());

                // The settings are rewritten mid-test and the switches flip, so they are read
                // again on each call. "1" and "TRUE" count as on here, and GMAIL_SECURED, now
                // absent, counts as off.
                server.WriteSettings("<Section name=\"WEBMAIL\"><Key name=\"QBWEBMAIL_SECURED\">1</Key><Key name=\"OUTLOOK_SECURED\">TRUE</Key></Section>", "[Host]\n");
                Assert.False(Helper.IsGmailSecuredEnabledByDCE());
                Assert.True(Helper.IsOutlookSecuredEnabledByDCE());
                Assert.True(Helper.IsQBWebmailSecuredEnabledByDCE());
            }
        }

        [Fact]
        public void ProviderOptionsTakeTheConfiguredValuesElseTheProvidersOwn()
        {
            using (var server = StartServer())
            {
                var gmail = new PAUTHOptions(EmailType.GMAIL);
                // The Gmail user-info URL is the configured one, and PAUTH_TOKEN_URL is a static
                // value taken from the same settings.
                Assert.Equal(server.BaseUrl + "userinfo", gmail.UserInfoURL);
                Assert.Equal(server.BaseUrl + "v1/pa_tokens", PAUTHOptions.PAUTH_TOKEN_URL);

                // No OUTLOOK keys are written, so Outlook keeps its own partner id and user-info
                // URL.
                var outlook = new PAUTHOptions(EmailType.OUTLOOK);
                Assert.Equal("outlook", outlook.PARTNER_UID);
                Assert.Equal("https://graph.microsoft.com/oidc/userinfo", outlook.UserInfoURL);
            }
        }
    }
}
