/*
 * Sends HTTP requests through HttpWebRequest and records the outcome on the instance. Each public
 * method turns its input into a byte body, or none, and hands it to Send, which resets both status
 * properties, sends, and sets them from the answer. Error statuses arrive as a WebException
 * carrying the response, so Send reads that body too and returns it just like a success body.
 * Callers tell the two apart only by NetworkCallStatus. Every call overwrites both properties, so
 * read them before the next call on the same object.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using ManagedCommon.Utils.Tracing;

namespace ManagedCommon.Utils.Network
{
    /// <summary>
    /// HTTP calls made for the host. After each call NetworkCallStatus tells how it went
    /// (0 answered with a success status, 1 answered with an error status, 2 no answer) and
    /// Statuscode holds the HTTP status of the answer.
    /// </summary>
    public class NetworkCalls
    {
        public const int StatusSuccess = 0;
        public const int StatusHttpError = 1;
        public const int StatusNoResponse = 2;

        public int NetworkCallStatus { get; private set; }

        public HttpStatusCode Statuscode { get; private set; }

        /// <summary>
        /// Sends body with the verb (GET, POST, PUT, ...) and the headers ("Name: value" lines) and
        /// returns the body of the answer ("" when there is none).
        /// </summary>
        public string SendCommand(string webUrl, string xmlRequest, string requestHeaders, string verb, int timeoutSeconds)
        {
            // An empty request string sends no body, so a GET goes out without Content-Length;
            // other text is sent as UTF-8 bytes.
            byte[] body = string.IsNullOrEmpty(xmlRequest) ? null : Encoding.UTF8.GetBytes(xmlRequest);
            return Send(webUrl, body, requestHeaders, verb, timeoutSeconds);
        }

        /// <summary>Posts the EOC of this version and returns the EOC the service gives for the next one.</summary>
        public string SendCommandForNextVersionEoC(string webUrl, string requestHeaders, int timeoutSeconds, string oldEoC)
        {
            // A null oldEoC still posts, with an empty body and Content-Length 0.
            return Send(webUrl, Encoding.UTF8.GetBytes(oldEoC ?? string.Empty), requestHeaders, "POST", timeoutSeconds);
        }

        /// <summary>Puts the file's bytes to a pre-signed upload URL.</summary>
        public string UploadFileToAWSS3UsingPreSignedUrl(string presignedUrl, string filePath, string requestHeaders, int timeoutSeconds)
        {
            // The whole file is read into memory first; a missing file throws before Send runs and
            // leaves the status values of the previous call.
            return Send(presignedUrl, File.ReadAllBytes(filePath), requestHeaders, "PUT", timeoutSeconds);
        }

        private string Send(string url, byte[] body, string requestHeaders, string verb, int timeoutSeconds)
        {
            // Starts from "no answer", so if anything but a WebException escapes below, the caller
            // sees status 2 and Statuscode 0.
            NetworkCallStatus = StatusNoResponse;
            Statuscode = 0;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // For example "post" becomes "POST"; null or empty means GET.
                request.Method = string.IsNullOrEmpty(verb) ? "GET" : verb.ToUpperInvariant();
                request.Timeout = timeoutSeconds * 1000;
                request.ReadWriteTimeout = timeoutSeconds * 1000;
                AddHeaders(request, requestHeaders);
                if (body != null)
                {
                    // ContentLength has to be set before GetRequestStream opens the upload stream.
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Statuscode = response.StatusCode;
                    NetworkCallStatus = StatusSuccess;
                    return ReadBody(response);
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                // With no response at all (refused connection, name lookup failure, timeout) the
                // status stays 2 and "" is returned.
                if (response == null)
                {
                    TraceMessage.Error("NetworkCalls: no answer from " + url + ": " + e.Message);
                    return string.Empty;
                }
                // Disposing the error response releases its connection.
                using (response)
                {
                    Statuscode = response.StatusCode;
                    NetworkCallStatus = StatusHttpError;
                    TraceMessage.Error("NetworkCalls: " + url + " answered " + (int)response.StatusCode);
                    return ReadBody(response);
                }
            }
        }

        private static void AddHeaders(HttpWebRequest request, string requestHeaders)
        {
            if (string.IsNullOrEmpty(requestHeaders))
            {
                return;
            }
            foreach (string line in requestHeaders.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                // Lines with no colon, or starting with one, are skipped; only the first colon
                // splits, so "Authorization: Bearer a:b" keeps "Bearer a:b" as the value.
                if (colon <= 0)
                {
                    continue;
                }
                string name = line.Substring(0, colon).Trim();
                string value = line.Substring(colon + 1).Trim();
                // Content-Type, Accept and User-Agent are restricted headers that the Headers
                // collection refuses, so they go through the matching properties.
                if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    request.ContentType = value;
                }
                else if (string.Equals(name, "Accept", StringComparison.OrdinalIgnoreCase))
                {
                    request.Accept = value;
                }
                else if (string.Equals(name, "User-Agent", StringComparison.OrdinalIgnoreCase))
                {
                    request.UserAgent = value;
                }
                else
                {
                    request.Headers[name] = value;
                }
            }
        }

        private static string ReadBody(HttpWebResponse response)
        {
            // The body is decoded as UTF-8 whatever charset the answer declares.
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
