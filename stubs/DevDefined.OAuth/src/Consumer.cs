// Stand-in for the DevDefined.OAuth library's consumer side (session, token requests, signed requests),
// written from its callers in parts 015 and 025: real OAuth 1.0a token requests over HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DevDefined.OAuth.Framework;

namespace DevDefined.OAuth.Consumer
{
    public interface IOAuthConsumerContext
    {
        string ConsumerKey { get; set; }
        string ConsumerSecret { get; set; }
        string SignatureMethod { get; set; }
        bool UseHeaderForOAuthParameters { get; set; }
    }

    public class OAuthConsumerContext : IOAuthConsumerContext
    {
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        /// <summary>
        /// This stub keeps SignatureMethod but never reads it: every request is signed with
        /// HMAC-SHA1 (see OAuthContext.Sign), whereas DevDefined.OAuth picks its signer by this
        /// value, for example PLAINTEXT or RSA-SHA1.
        /// </summary>
        public string SignatureMethod { get; set; }
        public bool UseHeaderForOAuthParameters { get; set; }
    }

    public interface IConsumerRequest
    {
        IOAuthContext Context { get; }
        IConsumerRequest Get();
        IConsumerRequest Post();
        IConsumerRequest ForMethod(string method);
        IConsumerRequest ForUrl(string url);
        IConsumerRequest ForUri(Uri uri);
        IConsumerRequest SignWithToken();
    }

    public interface IOAuthSession
    {
        IOAuthConsumerContext ConsumerContext { get; }
        IToken AccessToken { get; set; }
        IToken GetRequestToken();
        string GetUserAuthorizationUrlForToken(IToken token);
        string GetUserAuthorizationUrlForToken(IToken token, string callbackUrl);
        IToken ExchangeRequestTokenForAccessToken(IToken requestToken, string verifier);
        IConsumerRequest Request();
        IOAuthSession WithFormParameters(IDictionary<string, string> parameters);
    }

    public class ConsumerRequest : IConsumerRequest
    {
        private readonly OAuthSession session;
        private readonly OAuthContext context = new OAuthContext { RequestMethod = "GET" };

        public ConsumerRequest(OAuthSession session, IDictionary<string, string> formParameters)
        {
            this.session = session;
            foreach (var p in formParameters)
            {
                context.FormParameters[p.Key] = p.Value;
            }
        }

        public IOAuthContext Context { get { return context; } }

        public IConsumerRequest Get() { return ForMethod("GET"); }

        public IConsumerRequest Post() { return ForMethod("POST"); }

        public IConsumerRequest ForMethod(string method)
        {
            context.RequestMethod = method;
            return this;
        }

        public IConsumerRequest ForUrl(string url) { return ForUri(new Uri(url)); }

        public IConsumerRequest ForUri(Uri uri)
        {
            context.RawUri = uri;
            return this;
        }

        public IConsumerRequest SignWithToken()
        {
            IToken token = session.AccessToken;
            return SignWith(token == null ? null : token.Token, token == null ? null : token.TokenSecret, null);
        }

        internal ConsumerRequest SignWith(string token, string tokenSecret, IDictionary<string, string> extra)
        {
            IOAuthConsumerContext consumer = session.ConsumerContext;
            context.Sign(consumer.ConsumerKey, consumer.ConsumerSecret, token, tokenSecret, extra);
            return this;
        }

        /// <summary>The request as signed: OAuth parameters in the Authorization header or the query, form parameters in the body.</summary>
        public HttpWebRequest ToWebRequest()
        {
            bool inHeader = session.ConsumerContext.UseHeaderForOAuthParameters;
            var request = (HttpWebRequest)WebRequest.Create(inHeader ? context.RawUri : context.GenerateUri());
            request.Method = context.RequestMethod;
            if (inHeader)
            {
                request.Headers.Add("Authorization", context.GenerateOAuthParametersForHeader());
            }
            if (context.FormParameters.Count > 0)
            {
                byte[] body = Encoding.UTF8.GetBytes(string.Join("&", context.FormParameters.Select(p => UriUtility.UrlEncode(p.Key) + "=" + UriUtility.UrlEncode(p.Value))));
                request.ContentType = "application/x-www-form-urlencoded";
                // No ContentLength: the body stays buffered until GetResponse, so a caller may still set the
                // method and add headers to the returned request (part 025 does).
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
            }
            return request;
        }

        /// <summary>Sends the request and reads a token from a form-encoded reply (oauth_token, oauth_token_secret).</summary>
        internal IToken ReadToken()
        {
            using (var response = ToWebRequest().GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var values = UriUtility.ParseQuery(reader.ReadToEnd()).ToDictionary(p => p.Key, p => p.Value);
                string token, secret;
                values.TryGetValue("oauth_token", out token);
                values.TryGetValue("oauth_token_secret", out secret);
                return new TokenBase { Token = token, TokenSecret = secret, ConsumerKey = session.ConsumerContext.ConsumerKey };
            }
        }
    }

    public class OAuthSession : IOAuthSession
    {
        private readonly string requestTokenUrl;
        private readonly string userAuthorizeUrl;
        private readonly string accessTokenUrl;
        private readonly Dictionary<string, string> formParameters = new Dictionary<string, string>();

        public OAuthSession(IOAuthConsumerContext consumerContext, string requestTokenUrl, string userAuthorizeUrl, string accessTokenUrl)
        {
            ConsumerContext = consumerContext;
            this.requestTokenUrl = requestTokenUrl;
            this.userAuthorizeUrl = userAuthorizeUrl;
            this.accessTokenUrl = accessTokenUrl;
        }

        public IOAuthConsumerContext ConsumerContext { get; private set; }

        public IToken AccessToken { get; set; }

        public IConsumerRequest Request()
        {
            return new ConsumerRequest(this, formParameters);
        }

        public IOAuthSession WithFormParameters(IDictionary<string, string> parameters)
        {
            foreach (var p in parameters)
            {
                formParameters[p.Key] = p.Value;
            }
            return this;
        }

        public IToken GetRequestToken()
        {
            var request = new ConsumerRequest(this, new Dictionary<string, string>());
            request.ForMethod("GET").ForUrl(requestTokenUrl);
            return request.SignWith(null, null, new Dictionary<string, string> { { "oauth_callback", "oob" } }).ReadToken();
        }

        public string GetUserAuthorizationUrlForToken(IToken token)
        {
            return GetUserAuthorizationUrlForToken(token, null);
        }

        /// <summary>The authorization page with the request token; the callback is appended as given (callers pass it encoded).</summary>
        public string GetUserAuthorizationUrlForToken(IToken token, string callbackUrl)
        {
            string url = userAuthorizeUrl + (userAuthorizeUrl.Contains("?") ? "&" : "?") + "oauth_token=" + UriUtility.UrlEncode(token.Token);
            return string.IsNullOrEmpty(callbackUrl) ? url : url + "&oauth_callback=" + callbackUrl;
        }

        public IToken ExchangeRequestTokenForAccessToken(IToken requestToken, string verifier)
        {
            var request = new ConsumerRequest(this, new Dictionary<string, string>());
            request.ForMethod("GET").ForUrl(accessTokenUrl);
            return request.SignWith(requestToken.Token, requestToken.TokenSecret, new Dictionary<string, string> { { "oauth_verifier", verifier } }).ReadToken();
        }
    }
}
