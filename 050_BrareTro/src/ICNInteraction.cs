/*
 * Wraps HTTP calls to two web services: the ICN endpoint under baseICNUrl, where invoice JSON is
 * posted, updated, voided or deleted and invoice PDFs are uploaded, and the IUS realm-attributes
 * endpoint, where a per-realm consent value is read and written. Each public call first gets auth
 * headers from BrareTroSignInAdapter, then a private helper builds and sends an HttpWebRequest and
 * hands back either the response or the response carried by a WebException. On a 401, every public
 * call except the PDF uploads clears the adapter's cache, signs in again through ProxyToQB and
 * runs itself again. Arguments for that rerun are saved in instance fields by
 * InitalizeMembersForRetry, alongside a shared retryCount, and all of it lives on the object
 * returned by Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using System.Web.Script.Serialization;
using IPPLogin;
using ManagedCommon.Utils;
using ManagedCommon.QBEnvironment;

namespace BrareTro
{
    /// <summary>
    /// Holds the per-call retry state in instance fields, so a rerun after a 401 reads the same
    /// domain id, PDF path and metadata that the first attempt stored.
    /// </summary>
    public class ICNInteraction
    {
        /// <summary>
        /// Bounds and default, in milliseconds, for _icnRequestTimeout;
        /// InitalizeICNTimeoutFromConfigFile clamps the ini value into 10000..300000.
        /// ICN_MINTIMEOUT is also the fixed timeout for every JSON request sent to ICN.
        /// </summary>
        private const Int32 ICN_MINTIMEOUT = 10000;
        private const Int32 ICN_MAXTIMEOUT = 300000;
        private const Int32 ICN_DEFAULTTIMEOUT = 120000;

        /// <summary>
        /// IUS_MINTIMEOUT is the fixed 10 second timeout used by both IUS requests.
        /// </summary>
        private const Int32 IUS_MINTIMEOUT = 10000;
        private const Int32 IUS_MAXTIMEOUT = 300000;
        private const Int32 IUS_DEFAULTTIMEOUT = 120000;

        /// <summary>
        /// These three keys are passed to URLHelper.GetWebURL in the constructor to look up the ICN
        /// base URL; the group key is also the group read by GetURLFromDCEConfig.
        /// </summary>
        private const string EINVOICE_DCE_KEY = "EInvoicingURL";
        private const string EINVOICE_DCE_GROUP_KEY= "QBDT_EINVOICE";
        private const string EINVOICE_CSE_KEY = "EINVOICE_URL";
        /// <summary>
        /// Ceiling on retryCount. The first call plus at most two nested reruns after a 401 gives
        /// at most three attempts per public call.
        /// </summary>
        private const int MAX_RETRY_COUNT = 2;

        #region public methods
        /// <summary>
        /// Creates the single shared object on first access and returns that same object
        /// afterwards. Every caller of Instance therefore shares the retry fields and the cached
        /// URLs.
        /// </summary>
        public static ICNInteraction Instance
        {
            get
            {
                if (_icnIntegration == null)
                {
                    _icnIntegration = new ICNInteraction();
                }
                return _icnIntegration;
            }
        }
        #endregion
        #region protected methods

        #region c'tors

        /// <summary>
        /// Protected so callers go through Instance. Resolves the ICN base URL, then the PDF
        /// timeout, then the IUS URL, all once per object.
        /// </summary>
        protected ICNInteraction()
        {
            _proxyToQB = new ProxyToQB();
            // GetWebURL is tried first. Only when it gives null or empty does eInvoiceDefaultUrl
            // take its place, and that fallback is traced.
            baseICNUrl = URLHelper.GetWebURL(EINVOICE_CSE_KEY, EINVOICE_DCE_GROUP_KEY, EINVOICE_DCE_KEY);
            if (string.IsNullOrEmpty(baseICNUrl))
            {
                baseICNUrl = eInvoiceDefaultUrl;
                TraceMessage.Info("EINVOICE: URL Value Read from default value");
            }
           
            // Starts the retry arguments empty; each public ICN call overwrites them and
            // ReInitializeMembers empties them again on return.
            _domainID = string.Empty;
            _pdfFilePath = string.Empty;
            _invoiceMetaData = string.Empty;
            // Must run before the trace on the next line, which logs the clamped value rather than
            // the field's initial default.
            InitalizeICNTimeoutFromConfigFile();
            TraceMessage.Info(string.Format("Maximum timeout for ICN Requests is:  {0}", _icnRequestTimeout.ToString()));
            // Caches the IUS base here, though both IUS request helpers call GetIUSUrl again
            // before each request, so the cached value is refreshed every time.
            IUS_URL = GetIUSUrl();
        }

        /// <summary>
        /// Starts at the 120000 ms default; the constructor replaces it with the clamped ini value.
        /// </summary>
        private int _icnRequestTimeout = ICN_DEFAULTTIMEOUT;

        /// <summary>
        /// Reads one value from the config engine group and falls back to defaultValue when the
        /// read throws or yields null or empty. A thrown exception is only traced as a warning,
        /// never rethrown.
        /// </summary>
        private string GetURLFromDCEConfig(string key, string defaultValue)
        {
            string url = null;
            try
            {
                url = ConfigEngine.Instance.GetValue(EINVOICE_DCE_GROUP_KEY, key);
            }
            catch (Exception ex)
            {
                TraceMessage.Warning("EINVOICE: Exception:" + ex.Message + ": in Reading " + key + " URL Value from DCE");
            }
            if (string.IsNullOrEmpty(url)) { url = defaultValue; }
            return url;
        }

        /// <summary>
        /// Returns the built-in realms URL unless the current environment supplies a base URL under
        /// the "IUS" key. In that case "/v1/realms/" is appended, so a base of B becomes B +
        /// "/v1/realms/".
        /// </summary>
        private static string GetIUSUrl()
        {
            string IUS_URL= "https://accounts.platform.example/v1/realms/";
            QBEnvironment _currentEnvironment;
            try
            {
                // Any failure creating or reading the environment is caught and logged below, and
                // the built-in URL is returned unchanged.
                _currentEnvironment = QBEnvironment.CreateQBEnvironment();
                if (_currentEnvironment.currentEnvironment != null)
                {
                    string qbEnvURL = _currentEnvironment.ReadBaseURLForKey("IUS");
                    // An empty environment value is ignored, so a blank entry never produces a
                    // bare "/v1/realms/" URL.
                    if (!string.IsNullOrEmpty(qbEnvURL)) {
                        var endpoint = "/v1/realms/";
                        qbEnvURL += endpoint;
                        IUS_URL = qbEnvURL;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("GetIUSUrl Web Exception: " + ex.ToString());
            }
            return IUS_URL;
        }

        #endregion      //c'tors
        #region interact with ICN
        /// <summary>
        /// Posts the invoice JSON to ICN and returns the URI parsed out of the response body, or an
        /// empty string on failure. When the headers can't be built, it returns empty without
        /// sending anything.
        /// </summary>
        public string GetInvoicePaylink(string invoiceMetadata, string domainId)
        {
            string invoiceUri = string.Empty;
            WebResponse ICNResponse = null;
            try
            {
                TraceMessage.Info(string.Format("Getting the paylink for: {0} ", domainId));
                // Saves the arguments so ProcessICNRequest can rerun this same call after a fresh
                // sign-in.
                InitalizeMembersForRetry(domainId, string.Empty, invoiceMetadata);
                WebHeaderCollection webHeaders = null;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    // A false result may still carry a response: the body and status of an HTTP
                    // error are read in the else branch.
                    if (PostRequestToICN(webHeaders, invoiceMetadata, domainId, "POST", out ICNResponse))
                    {
                        if (ICNResponse != null)
                        {
                            string strICNResponse = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                            // ExtractURIFromResponse throws if the body has fewer than four
                            // quote-separated pieces; the catch below traces that and the method
                            // returns empty.
                            invoiceUri = ExtractURIFromResponse(strICNResponse);
                        }
                    }
                    else
                    {
                        string strErrorMsg = string.Empty;
                        if (ICNResponse != null)
                            strErrorMsg = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with ICN (GetInvoiceUri) for Domain ID: {0} - Error: {1}", domainId, strErrorMsg));

                        // Only a 401 starts a rerun. For example, on the first failure retryCount
                        // 0 becomes 1 and the nested call runs. If it also gets a 401, the count
                        // becomes 2 and a third call runs. That third call sees 2, is not below
                        // MAX_RETRY_COUNT, and stops.
                        if (HandleWebException(ICNResponse) && (retryCount < MAX_RETRY_COUNT))
                        {
                            ++retryCount;
                            //re-initalize web headers
                            ClearWebHeadersFromCache();
                            if (_proxyToQB.SignInToPayments())
                            {
                                int nErrorCode = 0;
                                // The nested call is this same method with the stored arguments;
                                // its string result replaces the empty invoiceUri. If sign-in
                                // fails, the method returns empty.
                                object objResult = ProcessICNRequest(ICN_OPERATAION.ICN_OPERATION_GETLINK, ref nErrorCode);
                                if (objResult != null)
                                    invoiceUri = (string)objResult;
                            }
                        }
                        else
                            retryCount = 0; //reset if done
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception Interacting with ICN (GetInvoiceUri) for Domain ID: {0} - Exception: {1}", domainId, ex.Message));
            }
            finally
            {
                // Runs after any nested rerun has returned, so the counter is zero for the next
                // public call whatever path was taken.
                retryCount = 0; //reset retryCount to '0'
                if (ICNResponse != null)
                    ICNResponse.Close();
            }
            // Clears the saved arguments. A nested rerun has already cleared them once; this
            // second clear has no further effect.
            ReInitializeMembers();
            return invoiceUri;
        }

        /// <summary>
        /// Reads the consent value for one realm from IUS. Returns "None" for an empty body, the
        /// first entry of the first attribute's value list otherwise, and an empty string when
        /// headers fail, when parsing throws, or when a non-401 error occurs.
        /// </summary>
        public string GetEInvoiceL3MerchantConsentFromIUS(string realmID)
        {
            string l3Data = string.Empty;
            WebResponse iusResponse = null;
            try
            {
                TraceMessage.Info(string.Format("Getting IUS consent for RealmID: {0} ", realmID));
                WebHeaderCollection webHeaders = null;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    // The helper builds the attributes URL itself, so only the realm id is passed;
                    // the method string is set on the request as given.
                    if (GetRequestToIUS(webHeaders, realmID, "GET", out iusResponse))
                    {
                        if (iusResponse != null)
                        {
                            string strIUSResponse = new StreamReader(iusResponse.GetResponseStream()).ReadToEnd();
                            l3Data = ParseIUSResponseForConsent(strIUSResponse);
                        }
                    }
                    else
                    {
                        string strErrorMsg = string.Empty;
                        if (iusResponse != null)
                            strErrorMsg = new StreamReader(iusResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with IUS (GetL3ConsentString-ius) for RealmID: {0} - Error: {1}", realmID, strErrorMsg));

                        // Same 401 rule as the ICN calls, but the rerun is a direct recursive call
                        // with realmID, not a dispatch through ProcessICNRequest, so no saved
                        // fields are needed.
                        if (HandleWebException(iusResponse) && (retryCount < MAX_RETRY_COUNT))
                        {
                            ++retryCount;
                            //re-initalize web headers
                            ClearWebHeadersFromCache();
                            if (_proxyToQB.SignInToPayments())
                            {
                                string l3Consent = GetEInvoiceL3MerchantConsentFromIUS(realmID);
                                // A nested call returns a non-null string, so its result,
                                // including an empty string on failure, always replaces l3Data.
                                if (l3Consent != null)
                                {
                                    l3Data = l3Consent;
                                }
                            }
                        }
                        else
                            retryCount = 0; //reset if done
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception Interacting with IUS (GetL3ConsentString-ius) for RealmID: {0} - Exception: {1}", realmID, ex.Message));
            }
            finally
            {
                retryCount = 0; //reset retryCount to '0'
                if (iusResponse != null)
                    iusResponse.Close();
            }
            return l3Data;
        }

        /// <summary>
        /// Writes a consent value for one realm to IUS. Returns "SUCCESS" when the PUT succeeds,
        /// "FAILED" on an error that is not a retriable 401, the nested call's result after a
        /// rerun, and an empty string when headers fail or an exception escapes.
        /// </summary>
        public string SetEInvoiceL3MerchantConsentToIUS(string realmID, string consent)
        {
            string l3Data = string.Empty;
            WebResponse iusResponse = null;
            try
            {
                TraceMessage.Info("Setting the IUS consent for RealmID: " + realmID);
                WebHeaderCollection webHeaders = null;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    if (PutRequestToIUS(webHeaders, realmID, consent, "PUT", out iusResponse))
                    {
                        if (iusResponse != null)
                        {
                            // The body is read only to drain the response; any successful reply
                            // counts as "SUCCESS" whatever it contains.
                            string strIUSResponse = new StreamReader(iusResponse.GetResponseStream()).ReadToEnd();
                            l3Data = "SUCCESS";
                        }
                    }
                    else
                    {
                        string strErrorMsg = string.Empty;
                        if (iusResponse != null)
                            strErrorMsg = new StreamReader(iusResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with IUS (UpdateL3ConsentString-ius) for RealmID: {0} - Error: {1}", realmID, strErrorMsg));

                        if (HandleWebException(iusResponse) && (retryCount < MAX_RETRY_COUNT))
                        {
                            ++retryCount;
                            //re-initalize web headers
                            ClearWebHeadersFromCache();
                            if (_proxyToQB.SignInToPayments())
                            {
                                // Recurses with the same realm and consent; the nested call's
                                // "SUCCESS", "FAILED" or empty result is returned as-is.
                                string l3Consent = SetEInvoiceL3MerchantConsentToIUS(realmID, consent);
                                if (l3Consent != null)
                                {
                                    l3Data = l3Consent;
                                }
                            }
                        }
                        else
                        {
                            // Reached on any non-401 error, on a null response, or once retryCount
                            // has hit MAX_RETRY_COUNT.
                            retryCount = 0; //reset if done
                            l3Data = "FAILED";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception Interacting with IUS (PostL3ConsentString-ius) for RealmID: {0} - Exception: {1}", realmID, ex.Message));
            }
            finally
            {
                retryCount = 0; //reset retryCount to '0'
                if (iusResponse != null)
                    iusResponse.Close();
            }
            return l3Data;
        }

        /// <summary>
        /// Expects a shape like {"offeringAttribute":[{"value":["Accepted"]}]}, which yields
        /// "Accepted". Anything else, such as a missing key or an empty list, throws to the
        /// caller's catch instead of returning "None".
        /// </summary>
        private string ParseIUSResponseForConsent(string iusResponse)
        {
            string consent = "None";
            // Only an exactly empty body short-circuits to "None". A null or whitespace body
            // reaches the serializer and throws there.
            if (iusResponse != string.Empty)
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // JavaScriptSerializer turns JSON objects into Dictionary<string, object> and
                // arrays into object[], which is why the first attribute can be indexed by key and
                // then by position.
                dynamic json = serializer.DeserializeObject(iusResponse);
                object value = json["offeringAttribute"][0];
                System.Collections.IDictionary d = (System.Collections.IDictionary)value;
                var dict = new Dictionary<string, object>();
                // Copies the non-generic dictionary into a typed one keyed by string so "value"
                // can be looked up directly. A missing "value" key throws KeyNotFoundException.
                foreach (object o in d.Keys)
                {
                    dict.Add(o.ToString(), d[o]);
                }
                TraceMessage.Info("value object is: " + dict["value"]);
                dynamic valueObj = dict["value"];
                consent = valueObj[0].ToString();
                TraceMessage.Info("IUS consent: " + consent);
            }
            return consent;
        }

        /// <summary>
        /// Sends the IUS attribute read for one realm. Returns true with the response on success.
        /// Returns false with the error response when a WebException occurs, which is null if no
        /// HTTP reply arrived, and false with null for any other exception.
        /// </summary>
        private bool GetRequestToIUS(WebHeaderCollection webHeaders, string realmId, string requestMethod, out WebResponse IUSResponse)
        {
            string strException = string.Empty;
            string sTransactionId = Guid.NewGuid().ToString();
            string ipAddress = GetLocalIPAddress();
            string offeringId = "Intuit.sbg.fenrivex-win-us";
            IUS_URL = GetIUSUrl();
            try
            {
                // For a realm id of 123, this gives the IUS base followed by
                // "123/attributes?attr_namespace=" and the offering id. The base already ends with
                // "/v1/realms/", so no separator is added here.
                string endpoint = IUS_URL + realmId + "/attributes?attr_namespace="+offeringId;
                var uri = new Uri(endpoint);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                webRequest.ContentType = "application/json";
                webRequest.Headers["intuit_tid"] = Guid.NewGuid().ToString();
                webRequest.Headers["intuit_originatingip"] = ipAddress;
                webRequest.Headers["intuit_offeringid"] = "Intuit.sbg.fenrivex-win-us";
                webRequest.Accept = "application/json";
                // The adapter's auth headers are merged after the fixed tracing headers.
                webRequest.Headers.Add(webHeaders);
                webRequest.Method = requestMethod;
                // HttpWebRequest.Timeout is in milliseconds, so this call waits at most 10
                // seconds, independent of the ini-based ICN timeout.
                webRequest.Timeout = IUS_MINTIMEOUT;
                IUSResponse = webRequest.GetResponse();
            }
            catch (WebException appException)
            {
                // An HTTP error status reaches here with its response attached. That response is
                // handed back so the caller can read the body and check for 401.
                IUSResponse = appException.Response;
                _proxyToQB.LogErrorMessage(string.Format("Web Exception Interacting with IUS (GetConsentStringFromIUS) for DomainID: {0} - TID - {1} Exception: {2}", realmId, sTransactionId, appException.Message));
                return false;
            }
            catch (Exception ex)
            {
                IUSResponse = null;
                _proxyToQB.LogErrorMessage(string.Format("Exception Interacting with IUS (GetConsentStringFromIUS) for DomainID: {0} - TID - {1} Exception: {2}", realmId, sTransactionId, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the IUS attribute write for one realm, with the same return rules as
        /// GetRequestToIUS.
        /// </summary>
        private bool PutRequestToIUS(WebHeaderCollection webHeaders, string realmId, string consent, string requestMethod, out WebResponse IUSResponse)
        {
            string strException = string.Empty;
            string sTransactionId = Guid.NewGuid().ToString();
            string ipAddress = GetLocalIPAddress();
            IUS_URL = GetIUSUrl();
            HttpWebRequest webRequest;
            try
            {
                string endpoint = IUS_URL + realmId + "/attributes";
                var uri = new Uri(endpoint);
                // A null consent throws here and lands in the general catch, which returns false
                // with a null response. An empty consent is sent as "Accepted".
                if(consent.Equals(string.Empty))
                {
                    consent = "Accepted";
                }
                // The value is spliced into the JSON text unescaped, so it is sent exactly as
                // given.
                string sBody = "{\"offeringAttribute\": [{\"namespace\": \"Intuit.sbg.fenrivex-win-us\", \"name\": \"agreedTermsToSendL3Data\",\"value\": \"" + consent + "\"}]}";
                webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                webRequest.ContentType = "application/json";
                webRequest.Headers["intuit_tid"] = Guid.NewGuid().ToString();
                webRequest.Headers["intuit_originatingip"] = ipAddress;
                webRequest.Headers["intuit_offeringid"] = "Intuit.sbg.fenrivex-win-us";
                webRequest.Accept = "application/json";
                webRequest.Headers.Add(webHeaders);
                webRequest.Method = requestMethod;
                webRequest.Timeout = IUS_MINTIMEOUT;
                // The body is never empty here, so this branch always runs and sets ContentLength
                // to the UTF-8 byte count before the stream is opened, as HttpWebRequest requires.
                if (!sBody.IsNullOrWhiteSpace())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(sBody);
                    webRequest.ContentType = "application/json";
                    webRequest.ContentLength = bytes.Length;

                    Stream stream = webRequest.GetRequestStream();
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();
                }
                    IUSResponse = webRequest.GetResponse();
            }
            catch (WebException appException)
            {
                IUSResponse = appException.Response;
                _proxyToQB.LogErrorMessage(string.Format("Web Exception Interacting with IUS (PutConsentStringToIUS) for DomainID: {0} - TID - {1} Exception: {2}", realmId, sTransactionId, appException.Message));
                return false;
            }
            catch (Exception ex)
            {
                IUSResponse = null;
                _proxyToQB.LogErrorMessage(string.Format("Exception Interacting with IUS (PutConsentStringToIUS) for DomainID: {0} - TID - {1} Exception: {2}", realmId, sTransactionId, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves this machine's host name and returns the last IPv4 address in its list.
        /// "InterNetwork" is the enum name of IPv4. Returns an empty string when there is none, and
        /// a DNS failure propagates to the caller.
        /// </summary>
        private static string GetLocalIPAddress()
        {
            string ipAddress = string.Empty;
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    ipAddress = ip.ToString();
                }
            }
            return ipAddress;
        }

        /// <summary>
        /// Sends the invoice JSON to ICN with PUT and returns the URI from the reply. On failure,
        /// refHTTPStatusCode receives the HTTP status, or 0 when there was no response.
        /// </summary>
        public string UpdateInvoiceData(string invoiceMetadata, string domainId, ref int refHTTPStatusCode)
        {
            string invoiceUri = string.Empty;
            WebResponse ICNResponse = null;
            // Cleared first so a caller never sees a status left over from an earlier call.
            refHTTPStatusCode = 0;
            try
            {
                TraceMessage.Info(string.Format("Updating the Invoice for:  {0} ", domainId));
                InitalizeMembersForRetry(domainId, string.Empty, invoiceMetadata);
                WebHeaderCollection webHeaders = null;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    if (PostRequestToICN(webHeaders, invoiceMetadata, domainId, "PUT", out ICNResponse))
                    {
                        if (ICNResponse != null)
                        {
                            string strICNResponse = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                            invoiceUri = ExtractURIFromResponse(strICNResponse);
                        }
                    }
                    else
                    {
                        string strErrorMsg = string.Empty;
                        if (ICNResponse != null)
                            strErrorMsg = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with ICN (UpdateInvoiceUri) for Domain ID: {0} - Error: {1}", domainId, strErrorMsg));

                        // The status is captured before any rerun. If a 401 leads to a rerun,
                        // ProcessICNRequest resets it to 0 and the nested call refills it, so a
                        // successful rerun leaves 0 rather than 401.
                        refHTTPStatusCode = ExtractErrorStatusCodeFromResponse(ICNResponse);
                        if (HandleWebException(ICNResponse) && (retryCount < MAX_RETRY_COUNT))
                        {
                            ++retryCount;
                            //re-initalize web headers
                            ClearWebHeadersFromCache();
                            if (_proxyToQB.SignInToPayments())
                            {
                                object objResult = ProcessICNRequest(ICN_OPERATAION.ICN_OPERATION_UPDATE, ref refHTTPStatusCode);
                                if (objResult != null)
                                    invoiceUri = (string)objResult;
                            }
                        }
                        else
                            retryCount = 0; //reset retryCount to '0'
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception Interacting with ICN (UpdateInvoiceUri) for Domain ID: {0} - Error: {1}", domainId, ex.Message));
            }
            finally
            {
                retryCount = 0; //reset retryCount to '0'
                if (ICNResponse != null)
                    ICNResponse.Close();
            }
            ReInitializeMembers();
            return invoiceUri;
        }

        /// <summary>
        /// Static entry that goes through Instance and returns the upload result. The response is
        /// also closed here before returning.
        /// </summary>
        public static bool UploadInvoicePDFViaTaskQueue(string domainId, string pdfPath, out WebResponse ICNResponse, out string LastError, out string tId)
        {
            bool bResult = false;
            ICNResponse = null;
            LastError = string.Empty;
            tId = string.Empty;
            bResult = Instance.UploadInvoicePDFToICN(domainId, pdfPath, out ICNResponse, out LastError, out tId);
            if (ICNResponse != null)
                ICNResponse.Close();
            return bResult;
        }

        /// <summary>
        /// Returns a fixed success message when the upload succeeds, otherwise an empty string; the
        /// error text and tid from the upload are discarded.
        /// </summary>
        public string UploadInvoicePDF(string domainId, string pdfPath)
        {
            string retVal = string.Empty;
            WebResponse ICNResponse = null;
            string LastError = string.Empty;
            string tId = string.Empty;
            if (UploadInvoicePDFToICN(domainId, pdfPath, out ICNResponse, out LastError, out tId))
                retVal = "Invoice PDF uploaded successfully";
            if (ICNResponse != null)
                ICNResponse.Close();
            return retVal;
        }

        /// <summary>
        /// Uploads the PDF once; a 401 does not trigger a sign-in or retry here. bResult starts
        /// false, so it is still false if the headers can't be built or an exception is caught.
        /// Only a successful PostInvoicePDFToICN sets it to true.
        /// </summary>
        public bool UploadInvoicePDFToICN(string domainId, string pdfPath, out WebResponse ICNResponse, out string LastError, out string tId)
        {
            bool bResult = false;
            ICNResponse = null;
            LastError = string.Empty;
            tId = string.Empty;
            try
            {
                TraceMessage.Info(string.Format("Uploading the PDF for:  {0}, {1}", domainId, pdfPath));
                InitalizeMembersForRetry(domainId, pdfPath, string.Empty);
                WebHeaderCollection webHeaders = null;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    if (!PostInvoicePDFToICN(webHeaders, domainId, pdfPath, out ICNResponse, out LastError, out tId))
                    {
                        string strErrorMsg = string.Empty;
                        if (ICNResponse != null)
                            strErrorMsg = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with ICN (UploadInvoicePDF) for Domain ID: {0} - Error: {1}", domainId, strErrorMsg));
                        bResult = false;
                    }
                    else
                        bResult = true;
                }
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                TraceMessage.Error(string.Format("Exception Interacting with ICN (UploadInvoicePDF) for Domain ID: {0} - Exception: {1}", domainId, ex.Message));
            }
            finally
            {
                if (ICNResponse != null)
                    ICNResponse.Close();
            }
            ReInitializeMembers();
            return bResult;
        }

        /// <summary>
        /// Sends an ICN DELETE with no body and returns true only on success, or the nested result
        /// after a 401 rerun.
        /// </summary>
        public bool DeleteInvoice(string domainId)
        {
            bool bResult = false;
            WebResponse ICNResponse = null;
            try
            {
                InitalizeMembersForRetry(domainId, string.Empty, string.Empty);
                WebHeaderCollection webHeaders = null;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    // Passing an empty metadata string makes PostRequestToICN skip writing a body.
                    if (!PostRequestToICN(webHeaders, string.Empty, domainId, "DELETE", out ICNResponse))
                    {
                        string strErrorMsg = string.Empty;
                        if (ICNResponse != null)
                            strErrorMsg = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with ICN (SetDeleteInvoiceStatus) for Domain ID: {0} - Error: {1}", domainId, strErrorMsg));
                        if (HandleWebException(ICNResponse) && (retryCount < MAX_RETRY_COUNT))
                        {
                            ++retryCount;
                            //re-initalize web headers
                            ClearWebHeadersFromCache();
                            if (_proxyToQB.SignInToPayments())
                            {
                                int nErrorCode = 0;
                                object objResult = ProcessICNRequest(ICN_OPERATAION.ICN_OPERATION_DELETE, ref nErrorCode);
                                if (objResult != null)
                                    bResult = (bool)objResult;
                            }
                        }
                        else
                            retryCount = 0; //reset retryCount to '0'
                    }
                    else
                        bResult = true;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception Interacting with ICN (SetDeleteInvoiceStatus) for Domain ID: {0} - Exception: {1}", domainId, ex.Message));
            }
            finally
            {
                retryCount = 0; //reset retryCount to '0'
                if (ICNResponse != null)
                    ICNResponse.Close();
            }
            ReInitializeMembers();
            return bResult;
        }

        /// <summary>
        /// Returns the numeric HTTP status of an error response, for example 404 for NotFound.
        /// Returns 0 when the response is null or the cast to HttpWebResponse throws.
        /// </summary>
        private int ExtractErrorStatusCodeFromResponse(WebResponse webResponse)
        {
            int errorStatusCode = 0;
            try
            {
                if (webResponse != null)
                {
                    HttpStatusCode statusCode = ((HttpWebResponse)webResponse).StatusCode;
                    errorStatusCode = (Int32)statusCode;
                }
            }
            catch (Exception we)
            {
                TraceMessage.Error("Exception in IsUnauthorizedAuth: " + we.Message);
            }
            return errorStatusCode;
        }

        /// <summary>
        /// Sends the void request as a PUT of the given JSON and returns true on success. The
        /// arguments are saved before the try, unlike the other public calls, so the save happens
        /// even if the header lookup throws.
        /// </summary>
        public bool VoidInvoice(string invoiceMetadata, string domainId)
        {
            bool bResult = false;
            // Saved for ProcessICNRequest, which reruns this method on a 401.
            InitalizeMembersForRetry(domainId, string.Empty, invoiceMetadata);
            WebResponse ICNResponse = null;
            try
            {
                WebHeaderCollection webHeaders = null;
                // Declared but not read; success is judged from the return value of
                // PostRequestToICN alone.
                string strICNResponse = string.Empty;
                if (GetWebRequestHeaders(out webHeaders))
                {
                    if (PostRequestToICN(webHeaders, invoiceMetadata, domainId, "PUT", out ICNResponse))
                    {
                        bResult = true;
                    }
                    else
                    {
                        string strErrorMsg = string.Empty;
                        if (ICNResponse != null)
                            strErrorMsg = new StreamReader(ICNResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(string.Format("Error Interacting with ICN (SetVoidInvoiceStatus) for Domain ID: {0} - Error: {1}", domainId, strErrorMsg));
                        if (HandleWebException(ICNResponse) && (retryCount < MAX_RETRY_COUNT))
                        {
                            ++retryCount;
                            //re-initalize web headers
                            ClearWebHeadersFromCache();
                            if (_proxyToQB.SignInToPayments())
                            {
                                int nErrorCode = 0;
                                object objResult = ProcessICNRequest(ICN_OPERATAION.ICN_OPERATION_VOID, ref nErrorCode);
                                if (objResult != null)
                                    bResult = (bool)objResult;
                            }
                        }
                        else
                            retryCount = 0; //reset retryCount to '0'
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception Interacting with ICN (SetVoidInvoiceStatus) for Domain ID: {0} - Exception: {1}", domainId, ex.Message));
            }
            finally
            {
                retryCount = 0; //reset retryCount to '0'
                if (ICNResponse != null)
                    ICNResponse.Close();
            }
            ReInitializeMembers();
            return bResult;
        }

        /// <summary>
        /// Shared sender for every ICN JSON call: GET-link POST, update and void PUT, and DELETE.
        /// The target is baseICNUrl + "/" + domainId. It returns true only when GetResponse
        /// succeeds, so any non-success HTTP status surfaces as a WebException and a false result.
        /// </summary>
        private bool PostRequestToICN(WebHeaderCollection webHeaders, string invoiceMetaData, string domainId,
                                       string requestMethod, out WebResponse ICNResponse)
        {
            string strException = string.Empty;
            string sTransactionId = Guid.NewGuid().ToString();
            try
            {
                string endpoint = string.Format("{0}/{1}", baseICNUrl, domainId);
                var uri = new Uri(endpoint);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                webRequest.ContentType = "application/json";
                webRequest.Method = requestMethod;
                webRequest.Timeout = ICN_MINTIMEOUT;
                // Auth headers are added first and the three tracing headers after, so these fixed
                // values win if the adapter's collection holds the same names.
                webRequest.Headers.Add(webHeaders);
                webRequest.Headers["intuit_tid"] = Guid.NewGuid().ToString();
                webRequest.Headers["intuit_locale"] = Thread.CurrentThread.CurrentCulture.ToString();
                // The country header is the two-letter region of the current thread's culture, for
                // example "US" for en-US.
                webRequest.Headers["intuit_country"] = new System.Globalization.RegionInfo(Thread.CurrentThread.CurrentCulture.Name).TwoLetterISORegionName;
                // Whitespace-only metadata sends no body at all, which is the DELETE case.
                if (!invoiceMetaData.IsNullOrWhiteSpace())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(invoiceMetaData);
                    webRequest.ContentType = "application/json";
                    webRequest.ContentLength = bytes.Length;

                    Stream stream = webRequest.GetRequestStream();
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();
                }
                ICNResponse = webRequest.GetResponse();
            }
            catch (WebException appException)
            {
                ICNResponse = appException.Response;
                _proxyToQB.LogErrorMessage(string.Format("Web Exception Interacting with ICN (GetUriFromICN) for Domain ID: {0} - TID - {1} Exception: {2}", domainId, sTransactionId, appException.Message));
                return false;
            }
            catch (Exception ex)
            {
                ICNResponse = null;
                _proxyToQB.LogErrorMessage(string.Format("Exception Interacting with ICN (GetUriFromICN) for Domain ID: {0} - TID - {1} Exception: {2}", domainId, sTransactionId, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Streams a local PDF to the ICN domain endpoint with PUT. The timeout comes from the ini
        /// file, not the fixed JSON timeout. tId returns the transaction id used in the log lines.
        /// </summary>
        private bool PostInvoicePDFToICN(WebHeaderCollection webHeaders, string domainId, string pdfPath, out WebResponse ICNResponse, out string LastError, out string tId)
        {
            string strException = string.Empty;
            string sTransactionId = Guid.NewGuid().ToString();
            LastError = string.Empty;
            tId = sTransactionId;
            try
            {
                string endpoint = string.Format("{0}/{1}", baseICNUrl, domainId);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(endpoint);
                webRequest.ContentType = "application/pdf";
                webRequest.Method = "PUT";
                webRequest.Timeout = _icnRequestTimeout;
                webRequest.Headers.Add(webHeaders);
                webRequest.Headers["intuit_tid"] = Guid.NewGuid().ToString();
                webRequest.Headers["intuit_locale"] = Thread.CurrentThread.CurrentCulture.ToString();
                webRequest.Headers["intuit_country"] = new System.Globalization.RegionInfo(Thread.CurrentThread.CurrentCulture.Name).TwoLetterISORegionName;

                FileInfo fileInfo = new FileInfo(pdfPath);
                // The whole file is buffered in memory; its length is cast to int and sent as
                // ContentLength.
                int nTotalBytes = (int)fileInfo.Length;
                // FileShare.ReadWrite lets the upload open a PDF that another process still has
                // open for writing.
                using (FileStream fileStream = new FileStream(pdfPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] bytes = new byte[nTotalBytes];
                    webRequest.ContentLength = bytes.Length;

                    using (Stream stream = webRequest.GetRequestStream())
                    {
                        int j = 0;
                        int length = nTotalBytes;
                        // Stream.Read may return fewer bytes than asked, so the loop advances the
                        // offset until the buffer is full. For 1000 bytes read as 600 then 400, j
                        // ends at 1000. A zero-byte read ends the loop early, leaving the rest of
                        // the buffer zero-filled.
                        while (length > 0)
                        {
                            int nBytesRead = fileStream.Read(bytes, j, length);
                            if (nBytesRead == 0)
                            {
                                break;
                            }
                            j += nBytesRead;
                            length -= nBytesRead;
                        }
                        // The full buffer is written even after an early break, so the byte count
                        // always matches ContentLength.
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                ICNResponse = webRequest.GetResponse();
            }
            catch (WebException appException)
            {
                ICNResponse = appException.Response;
                LastError = appException.Message;
                _proxyToQB.LogErrorMessage(string.Format("Web Exception Interacting with ICN (SendPDFToICN) for Domain ID: {0} - TID - {1} Exception: {2}", domainId, sTransactionId, appException.Message));
                return false;
            }
            catch (Exception ex)
            {
                ICNResponse = null;
                LastError = ex.Message;
                _proxyToQB.LogErrorMessage(string.Format("Exception Interacting with ICN (SendPDFToICN) for Domain ID: {0} - TID - {1} Exception: {2}", domainId, sTransactionId, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the fourth piece of the body split on double quotes. For {"uri":"X"}, the pieces
        /// are {, uri, :, X and }, so "X" is returned. Fewer than four pieces throws
        /// IndexOutOfRangeException to the caller.
        /// </summary>
        private string ExtractURIFromResponse(string strICNResponse)
        {
            string invoiceUri = string.Empty;
            string[] strICNResponseArr = strICNResponse.Split('"');
            return strICNResponseArr[3];
        }

        /// <summary>
        /// Single point where every request obtains its auth headers. A false result makes the
        /// public callers return their default result without sending anything.
        /// </summary>
        private bool GetWebRequestHeaders(out WebHeaderCollection webHeaders)
        {
            return BrareTroSignInAdapter.Instance.GetWebRequestHeaders(out webHeaders);
        }

        /// <summary>
        /// Returns true only for an HttpWebResponse whose status is 401 Unauthorized; this is what
        /// gates every rerun. Null, any other status, or a failing cast yields false.
        /// </summary>
        private bool HandleWebException(WebResponse webResponse)
        {
            bool bResult = false;
            try
            {
                if (webResponse != null)
                {
                    HttpStatusCode statusCode = ((HttpWebResponse)webResponse).StatusCode;
                    if (statusCode == HttpStatusCode.Unauthorized)
                    {
                        TraceMessage.Error("Authentication Failure While interacting with ICN");
                        bResult = true;
                    }
                }
            }
            catch (Exception we)
            {
                TraceMessage.Error("Exception in IsUnauthorizedAuth: " + we.Message);
            }
            return bResult;
        }
        #endregion          //interact with ICN

        /// <summary>
        /// Called after each 401 and before SignInToPayments, resetting the adapter's payment cache
        /// and then calling determineMethodToUse with this caller's tag.
        /// </summary>
        private void ClearWebHeadersFromCache()
        {
            BrareTroSignInAdapter.Instance.InitalizePaymentCache();
            BrareTroSignInAdapter.Instance.determineMethodToUse("icn-interaction");
        }

        /// <summary>
        /// Reruns one public ICN call using the arguments saved by InitalizeMembersForRetry, boxing
        /// its result: a string for get-link, update and PDF upload, a bool for void and delete. An
        /// unlisted value returns null, which callers treat as no result.
        /// </summary>
        private object ProcessICNRequest(ICN_OPERATAION eOperation, ref int refHTTPStatusCode) {
            object objResult = null;
            // Reset before dispatch; only the update case passes it on, so the other operations
            // always report 0.
            refHTTPStatusCode = 0;
            switch (eOperation)
            {
                case ICN_OPERATAION.ICN_OPERATION_GETLINK:
                    objResult = GetInvoicePaylink(_invoiceMetaData, _domainID);
                    break;
                case ICN_OPERATAION.ICN_OPERATION_UPDATE:
                    objResult = UpdateInvoiceData(_invoiceMetaData, _domainID, ref refHTTPStatusCode);
                    break;
                case ICN_OPERATAION.ICN_OPERATION_SENDPDF:
                    objResult = UploadInvoicePDF(_domainID, _pdfFilePath);
                    break;
                case ICN_OPERATAION.ICN_OPERATION_VOID:
                    objResult = VoidInvoice(_invoiceMetaData, _domainID);
                    break;
                case ICN_OPERATAION.ICN_OPERATION_DELETE:
                    objResult = DeleteInvoice(_domainID);
                    break;
            }
            return objResult;
        }
        /// <summary>
        /// Called at the end of each public ICN call so stale arguments can't be picked up by a
        /// later rerun.
        /// </summary>
        private void ReInitializeMembers()
        {
            _domainID = string.Empty;
            _pdfFilePath = string.Empty;
            _invoiceMetaData = string.Empty;
        }

        /// <summary>
        /// Must run before the first request of a public call. ProcessICNRequest reads these three
        /// fields, and each operation stores empty strings for the arguments it doesn't use.
        /// </summary>
        private void InitalizeMembersForRetry(string domainID, string pdfFilePath, string invoiceMetaData)
        {
            _domainID = domainID;
            _pdfFilePath = pdfFilePath;
            _invoiceMetaData = invoiceMetaData;
        }

        /// <summary>
        /// Reads ICNRequestTimeout from the [EInvoicing] ini section, defaulting to 120000, and
        /// clamps it. For example, 500000 becomes 300000 and 5000 becomes 10000. Any exception
        /// restores the 120000 default.
        /// </summary>
        private void InitalizeICNTimeoutFromConfigFile()
        {
            try
            {
                IniFileReader iniFile = new IniFileReader();
                _icnRequestTimeout = Convert.ToInt32(iniFile.GetPrivateProfileInt("EInvoicing", "ICNRequestTimeout", ICN_DEFAULTTIMEOUT, null));
                if (_icnRequestTimeout > ICN_MAXTIMEOUT) _icnRequestTimeout = ICN_MAXTIMEOUT;
                if (_icnRequestTimeout < ICN_MINTIMEOUT) _icnRequestTimeout = ICN_MINTIMEOUT;
            }
            catch (Exception ex)
            {
                _icnRequestTimeout = ICN_DEFAULTTIMEOUT;
                TraceMessage.Error(string.Format("Exception in InitalizeTimeoutFromConfigFile : {0}", ex.Message));
            }
        }
        #endregion
        #region private data
        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        private static ICNInteraction _icnIntegration = null;
        private ProxyToQB _proxyToQB;
        private const string icnURL = "MAS.EInvoicing.IcnURL";
        private string _domainID;
        private string _pdfFilePath;
        private string _invoiceMetaData;
        /// <summary>
        /// IUS base URL ending in "/v1/realms/", rewritten by each IUS request before use.
        /// </summary>
        private string IUS_URL;
        /// <summary>
        /// Set once in the constructor; each ICN request appends "/" and the domain id to it.
        /// </summary>
        private string baseICNUrl;
        /// <summary>
        /// Shared counter for nested 401 reruns. It is raised before each rerun and zeroed in every
        /// public call's finally block and on non-retriable failures.
        /// </summary>
        private int retryCount = 0;
        /// <summary>
        /// ICN base used when URLHelper.GetWebURL yields nothing.
        /// </summary>
        private const string eInvoiceDefaultUrl = "https://salescheckout.api.example/v1/qbdtinvoice";
        #endregion         //private data
    }
}
