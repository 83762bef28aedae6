/*
 * Sends one HTTP request through HttpWebRequest and reports the outcome as an HttpStatusCode, with
 * the response text in an out string. SendRequest is a thin wrapper: it passes its payload and
 * content type to SendCommand and logs any status other than OK. SendCommand builds the request,
 * writes an optional UTF-8 body and reads the reply. It turns each failure it catches into a
 * status code instead of an exception. Callers therefore branch on the returned status and read
 * the body, which holds the server's error text for HTTP errors and is empty for other failures.
 */
using Intuit.Spc.Authorization;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.Logger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.APIHelper
{
    public class NetworkCommands
    {
        /// <summary>
        /// Returns OK only when SendCommand read a reply without error; any other code comes from
        /// SendCommand's mapping of the failure.
        /// </summary>
        public static HttpStatusCode SendRequest(string url, string payload, string verb, string contentType, int timeout, out string response, IDictionary<string,string> headers =null, string intuitTid="")
        {
            // An out parameter must be assigned on every path, including the catch blocks below,
            // so it starts empty.
            response = String.Empty;
            HttpStatusCode status = HttpStatusCode.OK;

            //do basic request and validation   
            try
            { 
                // Accept is passed as null; SendCommand sets the Accept header to JSON itself.
                status = SendCommand(url, verb, timeout, out response, headers, contentType, null, payload);

                if (status != HttpStatusCode.OK)
                {
                    Log.Error($"Failed to get response. Error : {status.ToString()}");
                }
            }
            catch (WebException ex)
            {
                Log.Error($"WebException details : {ex.ToString()}");
            }
            catch (Exception ex)
            {
                Log.Error($"Exception details : {ex.ToString()}");
            }
            return status;
        }

        public static HttpStatusCode SendCommand(string url, string method, int timeout, out String response_data, 
            IDictionary<string, string> headers = null, string contentType = null, string accept = null, string data = null)
        {

            // This default is replaced by OK on success or by the code each catch block picks.
            HttpStatusCode statusCode = HttpStatusCode.InternalServerError;

            try
            {
                //Enable TLS 1.2 
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                string appName = "Fenrivex Desktop";
                //Build HttpWebRequest
                HttpWebRequest httpClient = (HttpWebRequest)WebRequest.Create(url);
                // The User-Agent is a fixed application name, not taken from any argument.
                httpClient.UserAgent = appName;
                httpClient.Accept = "application/json";

                httpClient.Method = method;
                // Both values are in milliseconds. Timeout bounds getting the request stream and
                // the response; ReadWriteTimeout bounds each read or write on those streams.
                httpClient.Timeout = timeout;
                httpClient.ReadWriteTimeout = timeout;
                
                // A null, empty or whitespace content type falls back to JSON.
                if (!String.IsNullOrWhiteSpace(contentType))
                {
                    httpClient.ContentType = contentType;
                }
                else
                {
                    httpClient.ContentType = "application/json";
                }
                
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        // Each entry is added as one "name:value" string. A restricted header such
                        // as Content-Type makes Add throw, which the general catch below turns
                        // into InternalServerError.
                        httpClient.Headers.Add(header.Key +":"+ header.Value);
                    }

                }

                //Write Request body If present
                if (!String.IsNullOrWhiteSpace(data))
                {
                    //Encode Request body
                    byte[] requestBody = System.Text.Encoding.UTF8.GetBytes(data);

                    // ContentLength must be set before GetRequestStream and counts bytes, not
                    // characters: "é" is one character but two UTF-8 bytes.
                    httpClient.ContentLength = requestBody.Length;

                    // A payload of only whitespace skips this block, so no body is sent at all.
                    using (var stream = httpClient.GetRequestStream())
                    {
                        stream.Write(requestBody, 0, requestBody.Length);
                    }
                }

                //Send Request and Get Response                
                using (WebResponse response = httpClient.GetResponse())
                {
                    using (Stream streamResponse = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            // Success means any reply the server answered without an HTTP error;
                            // the body is returned as read, without parsing.
                            response_data = reader.ReadToEnd();
                        }
                    }
                }

                //Status code to be send back to calling method.
                statusCode = HttpStatusCode.OK;

            }
            catch (WebException webEx)
            {
                response_data = String.Empty;

                // A timeout maps to 408 and leaves the response empty.
                if (webEx.Status == WebExceptionStatus.Timeout)
                {
                    Log.Error("SendCommand:: Request Timeout");
                    statusCode = HttpStatusCode.RequestTimeout;
                }
                else if (webEx.Response != null)
                {
                    var httpResponse = (HttpWebResponse)webEx.Response;
                    // HTTP error codes such as 404 or 500 arrive as a WebException that carries
                    // the response. The real status is returned and the error body is read into
                    // response_data.
                    statusCode = ((HttpWebResponse)webEx.Response).StatusCode;

                    using (Stream stream = httpResponse.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            response_data = reader.ReadToEnd();
                        }
                    }
                }
                else
                {
                    // No response at all, for example a refused connection or a failed name
                    // lookup, is reported as 503.
                    statusCode = HttpStatusCode.ServiceUnavailable;
                }
            }
            catch (Exception ex)
            {
                response_data = String.Empty;
                // Any other exception, including a bad URL or a rejected header, becomes 500 with
                // an empty response.
                statusCode = HttpStatusCode.InternalServerError;
                Log.Error("Failed to execute send command. Exception:" + ex);
            }

            Log.Debug("sendCommand() completed.");
            return statusCode;
        }
    }
}
