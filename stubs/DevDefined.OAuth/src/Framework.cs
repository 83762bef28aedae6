// Stand-in for the DevDefined.OAuth library's framework types (tokens, URL encoding, the signing context),
// written from its callers in parts 015 and 025: OAuth 1.0a with HMAC-SHA1 signatures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DevDefined.OAuth.Framework
{
    public interface IToken
    {
        string Token { get; set; }
        string TokenSecret { get; set; }
        string ConsumerKey { get; set; }
    }

    public class TokenBase : IToken
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public string ConsumerKey { get; set; }
    }

    public static class UriUtility
    {
        private const string Unreserved = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~";

        /// <summary>Percent-encodes as RFC 3986 (and OAuth 1.0a) require: every byte but the unreserved characters.</summary>
        public static string UrlEncode(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                if (Unreserved.IndexOf((char)b) >= 0)
                {
                    sb.Append((char)b);
                }
                else
                {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }

        /// <summary>Splits a query or form string into decoded name/value pairs.</summary>
        public static List<KeyValuePair<string, string>> ParseQuery(string query)
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (string pair in (query ?? string.Empty).TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string val = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                list.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(name.Replace('+', ' ')), Uri.UnescapeDataString(val.Replace('+', ' '))));
            }
            return list;
        }
    }

    public interface IOAuthContext
    {
        string RequestMethod { get; set; }
        Uri RawUri { get; set; }
        string Nonce { get; set; }
        string GenerateOAuthParametersForHeader();
        Uri GenerateUri();
    }

    /// <summary>One request to sign: method, URI, form parameters and the oauth_* parameters.</summary>
    public class OAuthContext : IOAuthContext
    {
        public OAuthContext()
        {
            OAuthParameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
            FormParameters = new Dictionary<string, string>();
        }

        public string RequestMethod { get; set; }
        public Uri RawUri { get; set; }
        public string Nonce { get; set; }
        public IDictionary<string, string> FormParameters { get; private set; }
        public SortedDictionary<string, string> OAuthParameters { get; private set; }

        /// <summary>Fills the oauth_* parameters and the HMAC-SHA1 signature with the consumer's and the token's secrets.</summary>
        public void Sign(string consumerKey, string consumerSecret, string token, string tokenSecret, IDictionary<string, string> extra)
        {
            OAuthParameters.Clear();
            OAuthParameters["oauth_consumer_key"] = consumerKey ?? string.Empty;
            OAuthParameters["oauth_nonce"] = string.IsNullOrEmpty(Nonce) ? Guid.NewGuid().ToString("N") : Nonce;
            // The method is fixed here, so the consumer context's SignatureMethod has no effect in
            // this stub, unlike DevDefined.OAuth, which signs with whichever method the context
            // names.
            OAuthParameters["oauth_signature_method"] = "HMAC-SHA1";
            OAuthParameters["oauth_timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            OAuthParameters["oauth_version"] = "1.0";
            if (!string.IsNullOrEmpty(token))
            {
                OAuthParameters["oauth_token"] = token;
            }
            if (extra != null)
            {
                foreach (var p in extra)
                {
                    OAuthParameters[p.Key] = p.Value;
                }
            }
            OAuthParameters["oauth_signature"] = Signature(RequestMethod, RawUri, OAuthParameters.Concat(FormParameters), consumerSecret, tokenSecret);
        }

        /// <summary>HMAC-SHA1 over the signature base string of OAuth 1.0a (method, normalized URL, sorted parameters).</summary>
        public static string Signature(string method, Uri uri, IEnumerable<KeyValuePair<string, string>> parameters, string consumerSecret, string tokenSecret)
        {
            var all = UriUtility.ParseQuery(uri.Query).Concat(parameters.Where(p => p.Key != "oauth_signature"))
                .Select(p => UriUtility.UrlEncode(p.Key) + "=" + UriUtility.UrlEncode(p.Value))
                .OrderBy(s => s, StringComparer.Ordinal);
            string normalizedUrl = uri.Scheme + "://" + uri.Authority.ToLowerInvariant() + uri.AbsolutePath;
            string baseString = method.ToUpperInvariant() + "&" + UriUtility.UrlEncode(normalizedUrl) + "&" + UriUtility.UrlEncode(string.Join("&", all));
            string key = UriUtility.UrlEncode(consumerSecret) + "&" + UriUtility.UrlEncode(tokenSecret);
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
        }

        public string GenerateOAuthParametersForHeader()
        {
            return "OAuth " + string.Join(",", OAuthParameters.Select(p => p.Key + "=\"" + UriUtility.UrlEncode(p.Value) + "\""));
        }

        public Uri GenerateUri()
        {
            var builder = new UriBuilder(RawUri);
            string oauth = string.Join("&", OAuthParameters.Select(p => UriUtility.UrlEncode(p.Key) + "=" + UriUtility.UrlEncode(p.Value)));
            builder.Query = string.IsNullOrEmpty(builder.Query) ? oauth : builder.Query.Substring(1) + "&" + oauth;
            return builder.Uri;
        }
    }
}
