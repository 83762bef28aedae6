/*
 * Checks PAUTHelper's three partner-auth calls (authorization URI, token exchange, access token)
 * against a PartnerAuthServer opened in a using block. Opening that server points the host
 * settings at its own files, so the library reads the service URLs from the config engine and sees
 * a connected state. Calls must happen inside the block, because Dispose restores the old
 * settings. Every request is recorded as method, decoded path and query, and Authorization header,
 * and the tests compare these with what was sent. The error tests map HTTP status, reply error
 * codes, malformed replies and an unreachable address to AuthorizationErrorCode values.
 */
using System;
using System.Net;
using PAuthHelper.Model;
using PAuthHelper.Utils;
using Xunit;

namespace Tests.PAuthHelperTests
{
    public class PAuthHelperTests
    {
        /// <summary>
        /// The full header line; the tests expect only the part after the "Authorization: " prefix
        /// to reach the server as the header value, as request[2] shows.
        /// </summary>
        private const string AuthHeader = "Authorization: Intuit_IAM_Authentication intuit_token=t1";

        private static Tuple<int, string> Answer(int status, string body)
        {
            return Tuple.Create(status, body);
        }

        [Fact]
        public void GetAuthorizationURIAsksTheConfiguredServiceAndAnswersTheFirstUri()
        {
            // The handler ignores the request and always lists two URIs; the helper is expected to
            // return only the first.
            using (var server = new PartnerAuthServer(r => Answer(200, "{\"uris\":[\"https://signin.test/first\",\"https://signin.test/second\"]}")))
            {
                var options = new PAUTHOptions { AuthorizationScopes = "a b", LOGIN_HINT = "me", CUSTOM_QUERY_PARAM = "&x=1" };

                Assert.Equal("https://signin.test/first", PAUTHelper.GetAuthorizationURI(AuthHeader, options));

                string[] request = server.Requests[0];
                Assert.Equal("GET", request[0]);
                // The expected query has the fixed parameters first, then the scopes and login
                // hint from the options, then CUSTOM_QUERY_PARAM appended verbatim with its
                // leading &. The URL is recorded unescaped, so the space in "a b" appears as is.
                Assert.Equal("/v1/authorization_uris?intuit_property=qbdt&partner_uid=bririvio&offering_redirect_uri=com.fenrivexdesktop.app://oauth2redirect"
                    + "&oauth2_scopes=a b&login_hint=me&x=1", request[1]);
                Assert.Equal("Intuit_IAM_Authentication intuit_token=t1", request[2]);
            }
        }

        [Fact]
        public void GetPAUTTokensTradesTheResponseTokenForTheTokenId()
        {
            using (var server = new PartnerAuthServer(r => Answer(200, "{\"partnerAuthTokens\":[{\"partnerAuthTokenId\":\"pat-7\"},{\"partnerAuthTokenId\":\"pat-8\"}]}")))
            {
                // Of the two token entries in the reply only the first id is returned; the
                // response token travels in the query string.
                Assert.Equal("pat-7", PAUTHelper.GetPAUTTokens(AuthHeader, "rt-1"));
                Assert.Equal("/v1/pa_tokens?response_token=rt-1", server.Requests[0][1]);
            }
        }

        [Fact]
        public void GetPAUTTokensSendsAnEncodedResponseTokenUnchanged()
        {
            // Success comes only when the decoded parameter equals the raw token, so plus, slash
            // and equals must be percent-encoded on the way out; an unencoded plus would decode as
            // a space and draw the 400.
            using (var server = new PartnerAuthServer(r => r.QueryString["response_token"] == "rt+1/a=="
                ? Answer(200, "{\"partnerAuthTokens\":[{\"partnerAuthTokenId\":\"pat-7\"}]}") : Answer(400, "{}")))
            {
                Assert.Equal("pat-7", PAUTHelper.GetPAUTTokens(AuthHeader, "rt+1/a=="));
            }
        }

        [Fact]
        public void GetAccessTokenPostsForAuthHeadersAndAnswersTheBearerValue()
        {
            using (var server = new PartnerAuthServer(r => Answer(200, "{\"standardHeader\":{\"name\":\"Authorization\",\"value\":\"Bearer acc-3\"}}")))
            {
                // The result is the header value after its "Bearer " prefix. Passing true adds
                // force_refresh=true to the same POST path, and each call sends exactly one
                // request, so the two land in Requests[0] and Requests[1].
                Assert.Equal("acc-3", PAUTHelper.GetAccessToken("pat-7", AuthHeader, false));
                Assert.Equal("acc-3", PAUTHelper.GetAccessToken("pat-7", AuthHeader, true));

                Assert.Equal(new[] { "POST", "/v1/pa_tokens/pat-7/auth_headers" }, new[] { server.Requests[0][0], server.Requests[0][1] });
                Assert.Equal("/v1/pa_tokens/pat-7/auth_headers?force_refresh=true", server.Requests[1][1]);
            }
        }

        /// <summary>
        /// Each case runs against all three calls: a 400 with invalid_grant gets its own code, any
        /// other 400 the general bad-request code, and other failing statuses such as 401 and 503
        /// the protocol code.
        /// </summary>
        [Theory]
        [InlineData(400, "{\"errors\":[{\"code\":\"invalid_grant\"}]}", AuthorizationErrorCode.ErrorBadRequestInvalidGrant)]
        [InlineData(400, "{\"errors\":[{\"code\":\"invalid_request\"}]}", AuthorizationErrorCode.ErrorBadRequest)]
        [InlineData(401, "{}", AuthorizationErrorCode.ErrorInProtocol)]
        [InlineData(503, "{}", AuthorizationErrorCode.ErrorInProtocol)]
        public void AServerErrorBecomesTheAuthorizationExceptionWithItsCode(int status, string body, AuthorizationErrorCode expected)
        {
            using (var server = new PartnerAuthServer(r => Answer(status, body)))
            {
                Assert.Equal(expected, Assert.Throws<AuthorizationException>(() => PAUTHelper.GetAuthorizationURI(AuthHeader, new PAUTHOptions())).ErrorCode);
                Assert.Equal(expected, Assert.Throws<AuthorizationException>(() => PAUTHelper.GetPAUTTokens(AuthHeader, "rt")).ErrorCode);
                Assert.Equal(expected, Assert.Throws<AuthorizationException>(() => PAUTHelper.GetAccessToken("pat", AuthHeader, false)).ErrorCode);
            }
        }

        [Fact]
        public void AnUnreachableServiceIsANetworkErrorAndABadReplyTheStepsOwnCode()
        {
            // A 200 whose value has no space fails the access-token step with that step's code,
            // and since the same reply lists no uris, the URI step fails with its own code.
            using (var server = new PartnerAuthServer(r => Answer(200, "{\"standardHeader\":{\"value\":\"NoSpace\"}}")))
            {
                // a reply without the expected parts
                Assert.Equal(AuthorizationErrorCode.ErrorGettingAccessToken,
                    Assert.Throws<AuthorizationException>(() => PAUTHelper.GetAccessToken("pat", AuthHeader, false)).ErrorCode);
                Assert.Equal(AuthorizationErrorCode.ErrorGettingAuthorizationURI,
                    Assert.Throws<AuthorizationException>(() => PAUTHelper.GetAuthorizationURI(AuthHeader, new PAUTHOptions())).ErrorCode);

                // nothing listening on the configured address
                var ex = Assert.Throws<AuthorizationException>(() => PAUTHelper.GetAuthorizationURI(AuthHeader, new PAUTHOptions("http://127.0.0.1:1/v1/authorization_uris")));
                // Nothing listens on loopback port 1, so the connection itself fails; that must
                // surface as a network error carrying the user-facing message, not as the protocol
                // code.
                Assert.Equal(AuthorizationErrorCode.ErrorInNetwork, ex.ErrorCode);
                Assert.Equal("The sign-in service could not be reached. Check your network connection and try again.", ex.UserMessage);
            }
        }

        [Fact]
        public void NoInternetConnectionThrowsErrorNoConnectivityBeforeAnyRequest()
        {
            using (var server = new PartnerAuthServer(r => Answer(200, "{\"standardHeader\":{\"value\":\"Bearer a\"}}")))
            {
                // With ConnectionState=2 the check passes. Once 0 is written it throws
                // ErrorNoConnectivity, and GetAccessToken throws the same before sending anything,
                // which is why Requests stays empty.
                Helper.IsInternetConnectionAvailable();

                server.WriteSettings("", "[Host]\nConnectionState=0\n");
                Assert.Equal(AuthorizationErrorCode.ErrorNoConnectivity, Assert.Throws<AuthorizationException>(() => Helper.IsInternetConnectionAvailable()).ErrorCode);
                var ex = Assert.Throws<AuthorizationException>(() => PAUTHelper.GetAccessToken("pat", AuthHeader, false));
                Assert.Equal(AuthorizationErrorCode.ErrorNoConnectivity, ex.ErrorCode);
                Assert.Empty(server.Requests);
            }
        }

        [Fact]
        public void ServiceUrlsComeFromTheConfigEngineThenTheEnvironmentThenTheBuiltInOnes()
        {
            using (var server = new PartnerAuthServer(r => Answer(200, "{}")))
            {
                // Lookup order is the config engine's PAUTH section, then the BaseURLs section of
                // the host INI, then the ConstAndStatics defaults. WriteSettings pushes the DCE
                // write time forward each time, so each property access here sees the newly
                // written files.
                Assert.Equal(server.BaseUrl + "v1/authorization_uris", PAUTHOptions.PAUTH_AUTHORIZATION_URL);
                Assert.Equal(server.BaseUrl + "v1/pa_tokens", PAUTHOptions.PAUTH_TOKEN_URL);

                server.WriteSettings("", "[BaseURLs]\nPAUTH_AUTHORIZATION=http://127.0.0.1:9/auth\nPAUTH_TOKEN=http://127.0.0.1:9/tokens\n");
                Assert.Equal("http://127.0.0.1:9/auth", PAUTHOptions.PAUTH_AUTHORIZATION_URL);
                Assert.Equal("http://127.0.0.1:9/tokens", PAUTHOptions.PAUTH_TOKEN_URL);

                server.WriteSettings("", "[Host]\n");
                Assert.Equal(ConstAndStatics.PAUT_AUTHORIZATION_URL, PAUTHOptions.PAUTH_AUTHORIZATION_URL);
                Assert.Equal(ConstAndStatics.PAUT_TOKEN_URL, PAUTHOptions.PAUTH_TOKEN_URL);
            }
        }
    }
}
