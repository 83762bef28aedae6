/*
 * Wraps the three partner-authorization web calls. GetAuthorizationURI fetches the address of the
 * authorization page, and GetPAUTTokens exchanges a response token for a partner auth token id.
 * GetAccessToken posts that id to the token endpoint and returns the credential part of the
 * standard header it gets back. Each call sends the caller's header, asks for JSON and applies the
 * ConstAndStatics timeouts. Failures are reported as AuthorizationException: web errors go through
 * Helper.ConvertWebExceptionToAuthorizationException, and other errors are logged and given a code
 * for that method.
 */
using ManagedCommon.Log;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json.Linq;
using PAuthHelper.Model;
using System;
using System.Net;
namespace PAuthHelper.Utils
{
    public class PAUTHelper
    {
        /// <summary>
        /// Takes a complete URL or builds one from the options, sends a GET to it, and returns the
        /// first entry of the uris array in the JSON reply.
        /// </summary>
        public static string GetAuthorizationURI(string authHeader, PAUTHOptions pauthOptions)
        {
            string authorizationUrl = string.Empty;
            try
            {
                string authURL = string.Empty;
                string allowedDomain = string.Empty;

                // A complete URL takes precedence, and the property, partner, redirect, scope,
                // hint, prompt and custom fields are then all ignored.
                if (!string.IsNullOrEmpty(pauthOptions.COMPLETE_PAUTH_AUTHORIZATION_URL))
                {
                    authURL = pauthOptions.COMPLETE_PAUTH_AUTHORIZATION_URL;
                }
                else
                {
                    authURL = PAUTHOptions.PAUTH_AUTHORIZATION_URL + "?intuit_property=" + pauthOptions.INTUIT_PROPERTY + "&partner_uid=" + pauthOptions.PARTNER_UID + "&offering_redirect_uri=" + System.Web.HttpUtility.UrlEncode(pauthOptions.RedirectURL);

                    if (!string.IsNullOrWhiteSpace(pauthOptions.AuthorizationScopes))
                    {
                        // Uri.EscapeDataString turns a space into %20, whereas the UrlEncode call
                        // above would give +.
                        authURL = authURL + "&oauth2_scopes=" + Uri.EscapeDataString(pauthOptions.AuthorizationScopes);
                    }
                    if (!string.IsNullOrEmpty(pauthOptions.LOGIN_HINT))
                    {
                        authURL = authURL + "&login_hint=" + pauthOptions.LOGIN_HINT;
                    }
                    if (!string.IsNullOrEmpty(pauthOptions.PROMPT))
                    {
                        authURL = authURL + "&prompt=" + pauthOptions.PROMPT;
                    }
                    if (!string.IsNullOrEmpty(pauthOptions.CUSTOM_QUERY_PARAM))
                    {
                        // Appended exactly as given, with no ampersand added.
                        authURL += pauthOptions.CUSTOM_QUERY_PARAM;
                    }
                }

                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(authURL);
                webrequest.Method = "GET";
                webrequest.Accept = "application/json";
                webrequest.Headers.Add("Cache-Control", "no-cache");
                // Headers.Add with a single string expects the whole "Name: value" form, so
                // authHeader must include its header name.
                webrequest.Headers.Add(authHeader);
                // Allows 15 s to get a response and 30 s for each read or write on the stream.
                webrequest.Timeout = ConstAndStatics.INT_TIMEOUT;
                webrequest.ReadWriteTimeout = ConstAndStatics.INT_READ_WRITE_TIMEOUT;
                using (System.Net.WebResponse webResponse = webrequest.GetResponse())
                using (System.IO.StreamReader sr = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string jsonResponse = sr.ReadToEnd();
                    var _jar = JObject.Parse(jsonResponse.ToString());
                    // Expects {"uris":["..."]} and takes only the first element.
                    authorizationUrl = (string)_jar["uris"][0];
                }
            }
            catch (WebException webEx)
            {
                throw Helper.ConvertWebExceptionToAuthorizationException(webEx);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PAUTHelper.GetAuthorizationURI Exception: " + ex.ToString());
                // Any other failure, such as a reply with no uris array, is logged and reported as
                // ErrorGettingAuthorizationURI.
                throw new PAuthHelper.Model.AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorGettingAuthorizationURI };
            }
            return authorizationUrl;
        }

        public static string GetPAUTTokens(string authHeader, string responseToken)
        {
            string pauthToken = string.Empty;
            try
            {
                // The response token is escaped so that characters such as & or = cannot break the
                // query.
                string authURL = string.Format("{0}?response_token={1}", PAUTHOptions.PAUTH_TOKEN_URL, Uri.EscapeDataString(responseToken));
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(authURL);
                webrequest.Method = "GET";
                webrequest.Accept = "application/json";
                webrequest.Headers.Add("Cache-Control", "no-cache");
                webrequest.Headers.Add(authHeader);
                webrequest.Timeout = ConstAndStatics.INT_TIMEOUT;
                webrequest.ReadWriteTimeout = ConstAndStatics.INT_READ_WRITE_TIMEOUT;

                using (System.Net.WebResponse webResponse = webrequest.GetResponse())
                using (System.IO.StreamReader sr = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string jsonResponse = sr.ReadToEnd();
                    var _jar = JObject.Parse(jsonResponse.ToString());
                    // Reads {"partnerAuthTokens":[{"partnerAuthTokenId":"..."}]} and uses the
                    // first token only.
                    pauthToken = (string)_jar["partnerAuthTokens"][0]["partnerAuthTokenId"];
                }
            }
            catch (PAuthHelper.Model.AuthorizationException algsAuthrzEx)
            {
                throw algsAuthrzEx;
            }
            catch (WebException webEx)
            {
                throw Helper.ConvertWebExceptionToAuthorizationException(webEx);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PAuthAuthorizationWindow.GetPAUTTokens Exception: " + ex.ToString());
                throw new PAuthHelper.Model.AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorGettingAuthorizationURI };
            }
            return pauthToken;
        }

        /// <summary>
        /// Turns a partner auth token id into an access token by sending a POST to &lt;token
        /// endpoint&gt;/&lt;id&gt;/auth_headers. With forceRefresh set, force_refresh=true is added
        /// to the query.
        /// </summary>
        public static string GetAccessToken(string pauthToken, string authHeader, bool forceRefresh)
        {
            string accessToken = string.Empty;
            string authURL = string.Empty;
            if (forceRefresh)
            {
                authURL = string.Format(("{0}/{1}/auth_headers?force_refresh=true"), PAUTHOptions.PAUTH_TOKEN_URL, pauthToken);
            }
            else
            {
                authURL = string.Format(("{0}/{1}/auth_headers"), PAUTHOptions.PAUTH_TOKEN_URL, pauthToken);
            }

            try
            {
                // Throws ErrorNoConnectivity before any request is made when offline, and the
                // first catch below passes that exception on with its code unchanged.
                Helper.IsInternetConnectionAvailable();
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(authURL);
                webrequest.Method = "POST";
                // No body: sent as Content-Length 0 (Mono's client otherwise sends no length, which servers refuse with 411).
                webrequest.ContentLength = 0;
                webrequest.Accept = "application/json";
                webrequest.Headers.Add("Cache-Control", "no-cache");
                webrequest.Headers.Add(authHeader);
                webrequest.Timeout = ConstAndStatics.INT_TIMEOUT;
                webrequest.ReadWriteTimeout = ConstAndStatics.INT_READ_WRITE_TIMEOUT;

                using (System.Net.WebResponse webResponse = webrequest.GetResponse())
                using (System.IO.StreamReader sr = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string jsonResponse = sr.ReadToEnd();
                    var _jar = JObject.Parse(jsonResponse.ToString());
                    // standardHeader.value is split on spaces and the second word is returned, so
                    // "Bearer abc123" gives "abc123". A value with no space throws, which the
                    // general catch reports as ErrorGettingAccessToken.
                    accessToken = ((string)_jar["standardHeader"]["value"]).Split(' ')[1];
                }

            }
            catch (PAuthHelper.Model.AuthorizationException algsAuthrzEx)
            {
                throw algsAuthrzEx;
            }
            catch (WebException webEx)
            {
                throw Helper.ConvertWebExceptionToAuthorizationException(webEx);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PAUTHelper.GetAccessToken Exception: " + ex.ToString());
                throw new PAuthHelper.Model.AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorGettingAccessToken };
            }
            return accessToken;
        }
    }
}
