/*
 * Sends HTTP requests signed with OAuth 1.0 HMAC-SHA1 using the consumer and access keys held in
 * Credentials, and returns the response body as text. Each public method builds a fresh consumer
 * context and session with the preset access token, so nothing but Credentials carries over
 * between calls. SendWebRequest lets the OAuth library build the web request, putting the data
 * into the query string for GET or into signed form parameters otherwise. The two XML methods sign
 * only the method and URL, then build a plain request, attach the Authorization header themselves
 * and write the XML body. Private helpers turn a query string into form parameters and pick the
 * IPv4 address sent in a request header.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using System.Web;

namespace OnBoardingServiceAccess.Utils
{
    /// <summary>
    /// This class processes OAuth requests
    /// </summary>
    public class OAuthWebRequestProcessor
    {
        #region # Instance Properties

        /// <summary>
        /// The session constructor needs these three endpoints. The methods here sign with an
        /// access token already present in Credentials instead of running the token exchange.
        /// </summary>
        private string m_UrlRequestToken = "https://oauth.example/oauth/v1/get_request_token";
        private string m_UrlAuthorizeRequest = "https://authmgr.example/AuthMgr/Authorize";
        private string m_Url_AccessToken = "https://oauth.example/oauth/v1/get_access_token";

        #endregion

        #region # Instance Methods

        /// <summary>
        /// Credentials is not checked here. Every send method dereferences it, so it must be set
        /// before the first request.
        /// </summary>
        public OAuthWebRequestProcessor(Intuit.CynoRen.SyncManagerServiceCommonTypes.OAuthCredentials credentials)
        {
            Credentials = credentials;
        }

        /// <summary>
        /// Read anew on each call, so replacing it changes the keys used by the next request
        /// without creating a new processor.
        /// </summary>
        public Intuit.CynoRen.SyncManagerServiceCommonTypes.OAuthCredentials Credentials
        {
            get;
            set;
        }

        /// <summary>
        /// sData must not be null, because its Length is read, and it is expected to be a
        /// URL-encoded query string such as "a=1&amp;b=2". Errors reach the caller, including the
        /// WebException that GetResponse raises for an error status.
        /// </summary>
        public string SendWebRequest(string sUrl, string sMethod, string sData)
        {
            string responseData = string.Empty;

            try
            {
                // Create Authorized OAuth Session
                OAuthConsumerContext consumerContext = new OAuthConsumerContext
                {
                    ConsumerKey = Credentials.ConsumerKey,
                    ConsumerSecret = Credentials.ConsumerKeySecret,
                    SignatureMethod = "HMAC-SHA1"
                };

                IOAuthSession session = new OAuthSession(consumerContext, m_UrlRequestToken, m_UrlAuthorizeRequest, m_Url_AccessToken);
                session.AccessToken = new TokenBase { Token = Credentials.AccessKey, ConsumerKey = session.ConsumerContext.ConsumerKey, TokenSecret = Credentials.AccessKeySecret };
                // Puts the oauth_ parameters in the Authorization header instead of the URL or the
                // body.
                session.ConsumerContext.UseHeaderForOAuthParameters = true;

                // Sign Request
                IConsumerRequest conencreq = session.Request();
                // The comparison ignores case, so "get" also takes the query-string path.
                if (sMethod.ToUpperInvariant() == "GET")
                {
                    // sData is appended verbatim, so it must already be URL-encoded and must not
                    // start with "?". For example, a URL ending in /orders with sData "id=7" is
                    // signed as /orders?id=7.
                    Uri reqUri = new Uri((sData.Length > 0) ? (sUrl + "?" + sData) : sUrl);
                    conencreq = session.Request().ForMethod("GET").ForUri(reqUri);
                }
                else
                {
                    Uri reqUri = new Uri(sUrl);
                    if (sData.Length > 0)
                    {
                        var data = ConvertQueryStringToDictionary(sData);
                        // Passing the pairs through WithFormParameters brings them into the
                        // signature base string, as OAuth 1.0 requires for form-encoded bodies.
                        conencreq = session.WithFormParameters(data).Request().ForMethod(sMethod).ForUri(reqUri);
                    }
                    else
                    {
                        conencreq = session.Request().ForMethod(sMethod).ForUri(reqUri);
                    }

                }

                // A new GUID gives each request a fresh nonce before signing, and the nonce is
                // part of what gets signed.
                conencreq.Context.Nonce = Guid.NewGuid().ToString();
                conencreq = conencreq.SignWithToken();

                // ToWebRequest exists only on the concrete ConsumerRequest type, so any other
                // signed result is rejected with an exception.
                if (!(conencreq is ConsumerRequest))
                {
                    throw new Exception("Error: IConsumerRequest instance not found to be ConsumerRequest type.");
                }

                // Make Connection and Obtain Response
                HttpWebRequest connReq = ((ConsumerRequest)conencreq).ToWebRequest();
                connReq.Method = sMethod;
                // Every request from this overload carries the local IPv4 address and a new GUID
                // in two extra headers.
                connReq.Headers.Add("intuit_originatingip", GetIP());
                connReq.Headers.Add("intuit_tid", Guid.NewGuid().ToString());
                if (connReq != null)
                {
                    // The response and its reader are disposed before the text is returned.
                    using (WebResponse theResp = connReq.GetResponse())
                    {
                        using (var respStream = new StreamReader(theResp.GetResponseStream()))
                        {
                            responseData = respStream.ReadToEnd();
                        }
                    }
                }
                else
                {
                    throw new Exception("Error: Could not convert to web request.");
                }
            } // try
            catch (Exception ex)
            {
                throw ex;
            }

            return responseData;
        }

        /// <summary>
        /// Signs and sends in the same way as the three-argument overload, except that the caller's
        /// headers take the place of the IP and GUID headers. headers must not be null. Headers.Add
        /// throws for names that must be set through request properties, such as Content-Type.
        /// </summary>
        public string SendWebRequest(string sUrl, string sMethod, string sData, Dictionary<string, string> headers)
        {
            string responseData = string.Empty;

            try
            {
                // Create Authorized OAuth Session
                OAuthConsumerContext consumerContext = new OAuthConsumerContext
                {
                    ConsumerKey = Credentials.ConsumerKey,
                    ConsumerSecret = Credentials.ConsumerKeySecret,
                    SignatureMethod = "HMAC-SHA1"
                };

                IOAuthSession session = new OAuthSession(consumerContext, m_UrlRequestToken, m_UrlAuthorizeRequest, m_Url_AccessToken);
                session.AccessToken = new TokenBase { Token = Credentials.AccessKey, ConsumerKey = session.ConsumerContext.ConsumerKey, TokenSecret = Credentials.AccessKeySecret };
                session.ConsumerContext.UseHeaderForOAuthParameters = true;
                               
                // Sign Request
                IConsumerRequest conencreq = session.Request();
                if (sMethod.ToUpperInvariant() == "GET")
                {
                    Uri reqUri = new Uri((sData.Length > 0) ? (sUrl + "?" + sData) : sUrl);
                    conencreq = session.Request().ForMethod("GET").ForUri(reqUri);
                }
                else
                {
                    Uri reqUri = new Uri(sUrl);
                    if (sData.Length > 0)
                    {
                        var data = ConvertQueryStringToDictionary(sData);
                        conencreq = session.WithFormParameters(data).Request().ForMethod(sMethod).ForUri(reqUri);
                    }
                    else
                    {
                        conencreq = session.Request().ForMethod(sMethod).ForUri(reqUri);
                    }
                }

                conencreq.Context.Nonce = Guid.NewGuid().ToString();
                conencreq = conencreq.SignWithToken();

                if (!(conencreq is ConsumerRequest))
                {
                    throw new Exception("Error: IConsumerRequest instance not found to be ConsumerRequest type.");
                }

                // Make Connection and Obtain Response
                HttpWebRequest connReq = ((ConsumerRequest)conencreq).ToWebRequest();
                connReq.Method = sMethod;
                foreach (KeyValuePair<string, string> o in headers)
                {
                    connReq.Headers.Add(o.Key, o.Value);
                }

                if (connReq != null)
                {
                    using (WebResponse theResp = connReq.GetResponse())
                    {
                        using (var respStream = new StreamReader(theResp.GetResponseStream()))
                        {
                            responseData = respStream.ReadToEnd();
                        }
                    }
                }
                else
                {
                    throw new Exception("Error: Could not convert to web request.");
                }
            } // try
            catch (Exception)
            {
                throw;
            }

            return responseData;
        }

        /// <summary>
        /// Signs only "PUT" and the URL. The XML body is not form-encoded, so under OAuth 1.0 it
        /// stays out of the signature and is written raw after the request is built.
        /// </summary>
        public string PutWebRequestForXmlContentType(string sUrl, string sData)
        {
            string sReturn = string.Empty;

            try
            {
                // Create Authorized OAuth Session
                OAuthConsumerContext consumerContext = new OAuthConsumerContext
                {
                    ConsumerKey = Credentials.ConsumerKey,
                    ConsumerSecret = Credentials.ConsumerKeySecret,
                    SignatureMethod = "HMAC-SHA1"
                };

                IOAuthSession session = new OAuthSession(consumerContext, m_UrlRequestToken, m_UrlAuthorizeRequest, m_Url_AccessToken);
                session.AccessToken = new TokenBase { Token = Credentials.AccessKey, ConsumerKey = session.ConsumerContext.ConsumerKey, TokenSecret = Credentials.AccessKeySecret };
                session.ConsumerContext.UseHeaderForOAuthParameters = true;

                // Sign Request
                IConsumerRequest conencreq = session.Request();
                // The nonce is set before SignWithToken, so the signature covers this fresh value.
                conencreq.Context.Nonce = Guid.NewGuid().ToString();
                Uri reqUri = new Uri(sUrl);
                // GenerateOAuthParametersForHeader turns the signed context into the Authorization
                // header value; the actual request is built separately below with
                // WebRequest.Create.
                string sOAuth = conencreq.ForMethod("PUT").ForUri(reqUri).SignWithToken().Context.GenerateOAuthParametersForHeader();

                // Data and Content-Type
                HttpWebRequest request = WebRequest.Create(reqUri) as HttpWebRequest;
                request.Method = "PUT";
                // This method sends application/xml, while the POST overload that takes headers
                // sends text/xml.
                request.ContentType = "application/xml";
  
                // Headers
                request.Headers.Add("Authorization", sOAuth);
                request.Headers.Add("intuit_originatingip", GetIP());
                request.Headers.Add("intuit_tid", Guid.NewGuid().ToString());

                // Write Request Data
                using (Stream requestStream = request.GetRequestStream())
                {
                    using (var streamWriter = new StreamWriter(requestStream))
                    {
                        // Disposing the writer flushes the body and closes the request stream
                        // before GetResponse is called, so the full body is sent.
                        streamWriter.Write(sData);
                    }
                }

                // GetResponse throws a WebException for error statuses, and the exception reaches
                // the caller through the rethrow.
                using (HttpWebResponse theResp = (HttpWebResponse)request.GetResponse())
                {
                    using (var respStream = new StreamReader(theResp.GetResponseStream()))
                    {
                        sReturn = respStream.ReadToEnd();
                    }
                }
            } // try
            catch (Exception)
            {
                throw;
            }

            return sReturn;
        }

        /// <summary>
        /// Follows the same steps as PutWebRequestForXmlContentType, with POST as both the signed
        /// and the sent method.
        /// </summary>
        public string PostWebRequestForXmlContentType(string sUrl, string sData)
        {
            string sReturn = string.Empty;

            try
            {
                // Create Authorized OAuth Session
                OAuthConsumerContext consumerContext = new OAuthConsumerContext
                {
                    ConsumerKey = Credentials.ConsumerKey,
                    ConsumerSecret = Credentials.ConsumerKeySecret,
                    SignatureMethod = "HMAC-SHA1"
                };

                IOAuthSession session = new OAuthSession(consumerContext, m_UrlRequestToken, m_UrlAuthorizeRequest, m_Url_AccessToken);
                session.AccessToken = new TokenBase { Token = Credentials.AccessKey, ConsumerKey = session.ConsumerContext.ConsumerKey, TokenSecret = Credentials.AccessKeySecret };
                session.ConsumerContext.UseHeaderForOAuthParameters = true;

                // Sign Request
                IConsumerRequest conencreq = session.Request();
                conencreq.Context.Nonce = Guid.NewGuid().ToString();
                Uri reqUri = new Uri(sUrl);
                string sOAuth = conencreq.ForMethod("POST").ForUri(reqUri).SignWithToken().Context.GenerateOAuthParametersForHeader();

                // Data and Content-Type
                HttpWebRequest request = WebRequest.Create(reqUri) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/xml";

                // Headers
                request.Headers.Add("Authorization", sOAuth);
                request.Headers.Add("intuit_originatingip", GetIP());
                request.Headers.Add("intuit_tid", Guid.NewGuid().ToString());

                // Write Request Data
                using (Stream requestStream = request.GetRequestStream())
                {
                    using (var streamWriter = new StreamWriter(requestStream))
                    {
                        streamWriter.Write(sData);
                    }
                }

                using (HttpWebResponse theResp = (HttpWebResponse)request.GetResponse())
                {
                    using (var respStream = new StreamReader(theResp.GetResponseStream()))
                    {
                        sReturn = respStream.ReadToEnd();
                    }
                }
            } // try
            catch (Exception)
            {
                throw;
            }

            return sReturn;
        }

        /// <summary>
        /// POST variant that sends text/xml and adds only the caller's headers after Authorization,
        /// so the IP and GUID headers are present only if the caller supplies them. headers must
        /// not be null.
        /// </summary>
        public string PostWebRequestForXmlContentType(string sUrl, string sData, Dictionary<string, string> headers)
        {
            string sReturn = string.Empty;

            try
            {
                // Create Authorized OAuth Session
                OAuthConsumerContext consumerContext = new OAuthConsumerContext
                {
                    ConsumerKey = Credentials.ConsumerKey,
                    ConsumerSecret = Credentials.ConsumerKeySecret,
                    SignatureMethod = "HMAC-SHA1"
                };

                IOAuthSession session = new OAuthSession(consumerContext, m_UrlRequestToken, m_UrlAuthorizeRequest, m_Url_AccessToken);
                session.AccessToken = new TokenBase { Token = Credentials.AccessKey, ConsumerKey = session.ConsumerContext.ConsumerKey, TokenSecret = Credentials.AccessKeySecret };
                session.ConsumerContext.UseHeaderForOAuthParameters = true;

                // Sign Request
                IConsumerRequest conencreq = session.Request();
                conencreq.Context.Nonce = Guid.NewGuid().ToString();
                Uri reqUri = new Uri(sUrl);
                string sOAuth = conencreq.ForMethod("POST").ForUri(reqUri).SignWithToken().Context.GenerateOAuthParametersForHeader();

                // Data and Content-Type
                HttpWebRequest request = WebRequest.Create(reqUri) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "text/xml";

                // Headers
                request.Headers.Add("Authorization", sOAuth);
                foreach (KeyValuePair<string, string> o in headers)
                {
                    request.Headers.Add(o.Key, o.Value);
                }

                // Write Request Data
                using (Stream requestStream = request.GetRequestStream())
                {
                    using (var streamWriter = new StreamWriter(requestStream))
                    {
                        streamWriter.Write(sData);
                    }
                }

                using (HttpWebResponse theResp = (HttpWebResponse)request.GetResponse())
                {
                    using (var respStream = new StreamReader(theResp.GetResponseStream()))
                    {
                        sReturn = respStream.ReadToEnd();
                    }
                }
            } // try
            catch (Exception)
            {
                throw;
            }

            return sReturn;
        }

        /// <summary>
        /// ParseQueryString URL-decodes names and values. Repeated names arrive as one entry with
        /// their values joined by commas, so "a=1&amp;a=2" gives a single key "a" with "1,2". Null
        /// or empty input returns an empty dictionary.
        /// </summary>
        private Dictionary<string, string> ConvertQueryStringToDictionary(string sQueryString)
        {
            Dictionary<string, string> dicData = new Dictionary<string, string>();

            if (sQueryString != null && sQueryString.Length > 0)
            {
                NameValueCollection nvcData = HttpUtility.ParseQueryString(sQueryString);
                if (nvcData != null && nvcData.Count > 0)
                {
                    for (int i = 0; i < nvcData.Count; i++)
                    {
                        dicData.Add(nvcData.Keys[i], nvcData[i]);
                    }
                }
            }

            return dicData;
        }

        /// <summary>
        /// Matches the certificate validation callback shape and accepts a server certificate only
        /// when there are no SSL policy errors.
        /// </summary>
        private static bool ValidateRemoteCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Falls back to GetLocalIP when ip holds no address. The result is empty when the host has
        /// no IPv4 address.
        /// </summary>
        private string GetIP()
        {
            var ip = new string("".ToCharArray());

            if (ip.Length == 0)
            {
                ip = GetLocalIP();
            }

            return ip;
        }

        /// <summary>
        /// Asks a public web service for the caller's address as seen from outside, waiting at most
        /// 6 seconds, and returns an empty string when the request or the parsing fails.
        /// </summary>
        private string GetPublicIP()
        {
            var ip = new string("".ToCharArray());

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://checkip.dyndns.org/");
                request.Accept = "*/*";
                request.AllowAutoRedirect = true;
                request.UserAgent = "http_requester/0.1";
                request.Timeout = 6000;
                request.Method = "GET";

                var response = (HttpWebResponse)request.GetResponse();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    //Retreive the ip from the returned html
                    ip = new StreamReader(response.GetResponseStream()).ReadToEnd();

                    // Takes the text between the "Address: " marker and the last closing body tag;
                    // the +9 skips the marker's nine characters. For example, a marker at index 30
                    // makes the address start at index 39.
                    int first = ip.IndexOf("Address: ") + 9;
                    int last = ip.LastIndexOf("</body>");
                    ip = ip.Substring(first, last - first);
                }

                //Must close the response
                response.Close();
            }
            catch (Exception)
            {
                // Timeouts, network errors and parse failures all end here with an empty result.
                ip = new string("".ToCharArray());
            }

            return ip;
        }

        /// <summary>
        /// Resolves the host's own name and keeps the last IPv4 address in the list, skipping IPv6
        /// entries; with no IPv4 address the result is empty. DNS errors from GetHostEntry are not
        /// caught here and pass up through GetIP to the send method.
        /// </summary>
        private string GetLocalIP()
        {
            var ip = new string("".ToCharArray());

            foreach (var addr in System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList)
            {
                if (addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    ip = addr.ToString();
                }
            }

            return ip;
        }        

        #endregion
    }
}
