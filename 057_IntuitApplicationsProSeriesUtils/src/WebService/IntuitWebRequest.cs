/*
 * Sends HTTP requests and file transfers configured through public properties set before each
 * call. PostData builds an HttpWebRequest via CreateWebRequest, which applies only the properties
 * that are set and adds a per-request id header, then returns the response text and lets
 * exceptions propagate. SendData, SendFile, GetFile and GetFileAsync first switch process-wide
 * connection settings to TLS 1.2, catch exceptions raised during the call, return a bool, put the
 * reply, path or error message in the ref result and store an HTTP status or 0 in LastErrorCode.
 * GetFileAsync reports through the two delegate fields and stops when PendingCancel is set.
 */
using System.IO;
using System.Net;
using System.Text;
using System.ComponentModel;
using System;
using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class IntuitWebRequest
    {
        private static readonly ILogWrapper _Logger = new LogWrapper((typeof(IntuitWebRequest).FullName));

        /// <summary>
        /// Milliseconds; when null the HttpWebRequest default is kept. KeepAlive and ContentType
        /// likewise override defaults only when set.
        /// </summary>
        public int? Timeout { get; set; }
        public bool? KeepAlive { get; set; }
        public string ContentType { get; set; }   
        public string AuthorizationHeader { get; set; }
        public string AppId { get; set; }
        public string Method { get; set; }
        public bool IsEfeRequest { get; set; }
        /// <summary>
        /// Read by the progress handler during GetFileAsync, which resets it to false before
        /// starting, so it must be set after the download begins.
        /// </summary>
        public bool PendingCancel { get; set; }

        /// <summary>
        /// Starts at -1; failures caught by the wrapper methods set it to the HTTP status, or to 0
        /// when there is no HTTP response, and successful calls leave it unchanged.
        /// </summary>
        public int LastErrorCode { get; set; }
        public string LastErrorMessage { get; set; }

        public delegate void OnDownloadFileProgressChanged(DownloadProgressChangedEventArgs e);
        public delegate void OnDownloadFileCompleted(AsyncCompletedEventArgs e);

        /// <summary>
        /// Public callback fields for GetFileAsync; null means the event is ignored. Assign them
        /// before starting the download.
        /// </summary>
        public OnDownloadFileCompleted _delegateOnDownloadFileCompleted = null;
        public OnDownloadFileProgressChanged _delegateOnDownloadFileProgressChanged = null;

        public IntuitWebRequest()
        {
            // POST unless changed; PostData treats only the exact string GET as bodiless, since it
            // compares case-sensitively.
            this.Method = "POST";
            this.LastErrorCode = -1;
            this.LastErrorMessage = string.Empty;
        }

        private HttpWebRequest CreateWebRequest(string url)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

            if (this.KeepAlive != null)
                request.KeepAlive = this.KeepAlive.Value;

            if (this.Timeout != null)
                request.Timeout = this.Timeout.Value;

            if (!string.IsNullOrEmpty(this.ContentType))
                request.ContentType = this.ContentType;

            request.Method = this.Method;

            // A new GUID per request, so even repeated calls with the same data carry distinct
            // ids.
            request.Headers.Add("intuit_tid", Guid.NewGuid().ToString());

            if (IsEfeRequest)
            {
                // Swimlane request header
                request.Headers.Add("intuit_swimlane: v1-proseries");
            }

            if (!string.IsNullOrEmpty(this.AuthorizationHeader))
            {
                // Headers.Add(string) parses a single "Name: value" line, so AuthorizationHeader
                // must include the colon or the call throws ArgumentException.
                request.Headers.Add(this.AuthorizationHeader);
            }

            if (!string.IsNullOrEmpty(this.AppId))
            {
                request.Headers.Add("intuit_offeringid", AppId);
            }

            return request;
        }

        /// <summary>
        /// Virtual so the NGA request classes can wrap it. HttpWebRequest.GetResponse throws
        /// WebException for error statuses, with the error response attached, and this method does
        /// not catch it; NGAChargeCCWebRequest relies on that to inspect the status.
        /// </summary>
        public virtual string PostData(string url, string data)
        {
            _Logger.Info("Sending request to " + url);

            HttpWebRequest request = CreateWebRequest(url);

            // The body is sent as UTF-8, the same bytes as ASCII for ASCII text. ContentLength is
            // the byte count; for example, "a=é" gives 4 bytes.
            Encoding writeEncoding = new UTF8Encoding();
            byte[] returnBytes = writeEncoding.GetBytes(data);

            // No body is written for GET, and no ContentLength is declared for it.
            if (request.Method != "GET")
            {
                // ContentLength has to be set before GetRequestStream is called, since
                // HttpWebRequest rejects changes once the stream is open.
                request.ContentLength = returnBytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(returnBytes, 0, returnBytes.Length);
                }
            }

            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                return GetHttpResponseBody(response);
            }
        }

        /// <summary>
        /// StreamReader decodes as UTF-8 unless the body starts with a byte order mark for another
        /// encoding. The stream is disposed here; the response is left to the caller.
        /// </summary>
        public string GetHttpResponseBody(HttpWebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                using (StreamReader streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Both settings are static on ServicePointManager, so they affect every later connection
        /// in the process, not just this object, and new connections then negotiate TLS 1.2 only.
        /// With Expect100Continue, a POST sends its headers and waits for a 100 Continue before the
        /// body.
        /// </summary>
        private void EnableForSecureConnect()
        {
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// contentType replaces ContentType on every call, so omitting it clears any earlier value
        /// and the request goes out without a Content-Type. On success result holds the response
        /// body; on failure it holds the exception message.
        /// </summary>
        public bool SendData(string url, string body, ref string result, string contentType = null)
        {
            result = string.Empty;

            try
            {
                _Logger.Debug("Sending request to " + url);

                this.ContentType = contentType;

                EnableForSecureConnect();

                result = PostData(url, body);

                _Logger.Debug(result);

                return true;
            }
            catch (WebException webEx)
            {
                var errorResponse = webEx.Response as HttpWebResponse;
                // WebException.Response is set when the server answered with an error status and
                // is null for failures such as name resolution errors or timeouts, which record 0.
                this.LastErrorCode = errorResponse != null ? (int)errorResponse.StatusCode : 0;
                result = webEx.Message;

                _Logger.Error(webEx);
            }
            catch (Exception ex)
            {
                this.LastErrorCode = 0;
                result = ex.Message;

                _Logger.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Uses WebClient rather than CreateWebRequest, so Timeout, KeepAlive, ContentType, AppId
        /// and the id header do not apply; only the swimlane and authorization headers are sent.
        /// The whole file is read into memory and posted as the raw body.
        /// </summary>
        public bool SendFile(string url, string theFile, ref string result)
        {
            result = string.Empty;

            try
            {
                _Logger.Debug(string.Format("Sending file {0} to {1}", theFile, url));

                if (!File.Exists(theFile))
                {
                    result = string.Format("Error! File {0} doesn't exits", theFile);
                    _Logger.Error(result);
                    return false;
                }

                EnableForSecureConnect();

                byte[] responseInBytes = null;
                using (WebClient client = new WebClient())
                {
                    if (IsEfeRequest)
                    {
                        // Swimlane request header
                        client.Headers.Add("intuit_swimlane: v1-proseries");
                    }
                    if (!string.IsNullOrEmpty(AuthorizationHeader))
                    {
                        client.Headers.Add(AuthorizationHeader);
                    }

                    var contents = System.IO.File.ReadAllBytes(theFile);
                    responseInBytes = client.UploadData(url, contents);
                }

                if (responseInBytes != null) // responseInBytes could be null in some cases
                {
                    // Decoded as ASCII, unlike PostData's UTF-8, so any byte above 127 becomes
                    // '?'.
                    result = Encoding.ASCII.GetString(responseInBytes);
                }

                _Logger.Debug(result);

                return true;
            }
            catch (WebException ex)
            {
                var errorResponse = ex.Response as HttpWebResponse;
                this.LastErrorCode = errorResponse != null ? (int)errorResponse.StatusCode : 0;
                result = ex.Message;

                _Logger.Error(ex);
            }
            catch (Exception ex)
            {
                this.LastErrorCode = 0;
                result = ex.Message;

                _Logger.Error(ex);
            }

            return false;
        }
       
        /// <summary>
        /// On success result is the full path of the downloaded file; success means only that the
        /// file exists afterwards.
        /// </summary>
        public bool GetFile(string url, string fileName, string destinationDirectory, ref string result)
        {
            result = string.Empty;
            bool returnStatus = false;

            try
            {
                _Logger.Debug(string.Format("Downloading file {0} from {1}", fileName, url));

                // With an empty fileName, UrlCombine returns url unchanged and the name is taken
                // from its last segment below; a null fileName throws here and ends in the general
                // catch.
                string urlComplete = UrlCombine(url, fileName);

                // Create the directory we are supposed to download the file to.
                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = ExtractFileNameFromUrl(urlComplete);
                }

                string destinationFile = System.IO.Path.Combine(destinationDirectory, fileName);

                EnableForSecureConnect();

                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(urlComplete, destinationFile);
                }

                returnStatus = File.Exists(destinationFile);

                if (returnStatus == true)
                {
                    result = destinationFile;
                    _Logger.Debug(string.Format("Downloaded file {0}", destinationFile));
                }
                else
                {
                    result = string.Format("Failed to download file {0}", destinationFile);
                    _Logger.Debug(result);
                }
            }
            catch (WebException ex)
            {
                var errorResponse = ex.Response as HttpWebResponse;
                this.LastErrorCode = errorResponse != null ? (int)errorResponse.StatusCode : 0;
                result = ex.Message;

                _Logger.Error(ex);
            }
            catch (Exception ex)
            {
                this.LastErrorCode = 0;
                result = ex.Message;

                _Logger.Error(ex);
            }

            return returnStatus;
        }

        /// <summary>
        /// Returns the text after the last slash or backslash: "a/b/c.zip" gives "c.zip", while
        /// "a/b/" and "abc" both give an empty string.
        /// </summary>
        public string ExtractFileNameFromUrl(string fileUrl)
        {
            //
            // If fileUrl has a back or forward slash then a file name exists.
            // Return everything after that back or forward slash.
            //

            int nIndex = fileUrl.LastIndexOfAny(new char[] { '\\', '/' });

            if (nIndex < 0 || nIndex >= fileUrl.Length - 1)
            {
                // Invalid
                return string.Empty;
            }

            return fileUrl.Substring(nIndex + 1);
        }

        /// <summary>
        /// Joins with exactly one slash: "dir/" and "/f.zip" give "dir/f.zip", and backslashes at
        /// the join are trimmed the same way. An empty part returns the other unchanged; a null
        /// part throws NullReferenceException.
        /// </summary>
        protected string UrlCombine(string url1, string url2)
        {
            if (url1.Length == 0)
            {
                return url2;
            }

            if (url2.Length == 0)
            {
                return url1;
            }

            url1 = url1.TrimEnd(new char[] { '/', '\\' });
            url2 = url2.TrimStart(new char[] { '/', '\\' });

            return string.Format("{0}/{1}", url1, url2);
        }

        /// <summary>
        /// Returns true once the download has started, not finished, and result already holds the
        /// destination path. Errors during the transfer are reported through the completion
        /// callback's event args.
        /// </summary>
        public bool GetFileAsync(string url, string fileName, string destinationDirectory, ref string result)
        {
            PendingCancel = false;
            result = string.Empty;
            bool returnStatus = false;

            try
            {
                _Logger.Debug(string.Format("Downloading file {0} from {1}", fileName, url));

                string urlComplete = UrlCombine(url, fileName);

                // Create the directory we are supposed to download the file to.
                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = ExtractFileNameFromUrl(urlComplete);
                }

                string destinationFile = System.IO.Path.Combine(destinationDirectory, fileName);

                EnableForSecureConnect();

                result = destinationFile;

                using (WebClient client = new WebClient())
                {
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
                    client.DownloadFileCompleted += new AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);

                    // new Uri throws UriFormatException for a relative or malformed address, which
                    // the general catch reports.
                    client.DownloadFileAsync(new Uri(urlComplete), destinationFile);
                }

                returnStatus = true;
            }
            catch (WebException ex)
            {
                var errorResponse = ex.Response as HttpWebResponse;
                this.LastErrorCode = errorResponse != null ? (int)errorResponse.StatusCode : 0;
                result = ex.Message;

                _Logger.Error(ex);
            }
            catch (Exception ex)
            {
                this.LastErrorCode = 0;
                result = ex.Message;

                _Logger.Error(ex);
            }

            return returnStatus;
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (_delegateOnDownloadFileCompleted != null)
            {
                _delegateOnDownloadFileCompleted(e);
            }
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Cancellation is polled here, so it takes effect at the next progress event, and no
            // further progress is forwarded once it is requested.
            if (PendingCancel == true)
            {
                ((WebClient)sender).CancelAsync();
                return;
            }

            if (_delegateOnDownloadFileProgressChanged != null)
            {
                _delegateOnDownloadFileProgressChanged(e);
            }
        }
    }
}
