/*
 * Sends log events as JSON over HTTP POST to a URL taken from ITelemetryConfiguration. Each
 * LogAsync and LogSync call formats its data with JsonFormatter. LogAsync uploads through
 * WebClient and reports completion through a callback, while LogSync uses HttpWebRequest and turns
 * the HTTP status into a CLSResponse. The overloads without a scenario use "diagnostics".
 * TrinityServiceFactory returns a new service instance on each call.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using CLSCLientLibrary.Interface;
using System.Collections.Generic;
using FENRIZA.Selrirex.Telemetry.Interfaces;
using CLSCLientLibrary;

namespace FENRIZA.Selrirex.Telemetry
{
    public class TrinityLoggingService : ICloudLoggingService
    {
        private const string Method = "POST";
        /// <summary>
        /// Holds the callback from the most recent SendDataAsync. UploadDataCallback reads it when
        /// an upload completes, so all uploads on one instance share it.
        /// </summary>
        private Action<Status> responseCallBack;
        private string selrirexAppName;
        private ILogger logger;

        public TrinityLoggingService(string appName)
        {
            var telemetryConfiguration = Factory.GetInstance<ITelemetryConfiguration>();
            // Read once here; a null or relative URL from configuration makes the Uri constructor
            // throw out of this constructor.
            CurrentCloudLoggingServiceUrl = new Uri(telemetryConfiguration.TrinityUrl);
            selrirexAppName = appName;

            logger = Factory.GetInstance<ILogger>();
        }

        public Uri CurrentCloudLoggingServiceUrl { get; private set; }

        public string ConfigurationFilepath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// callBack gets the status of the upload. Send failures are logged and not rethrown.
        /// </summary>
        public void LogAsync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null)
        {
            // A formatting error yields an empty string, which is still posted.
            string data = JsonFormatter.FormatData(scenario, message, selrirexAppName, type, basicLogData, additionalLogData);
            try
            {
                // The lambda wraps the plain Status in a CLSResponse; with a null callBack, the ?.
                // operator makes the notification do nothing.
                SendDataAsync(data, status => callBack?.Invoke(new CLSResponse { CLSStatus = status }));
            }
            catch (Exception ex)
            {
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("Telemetry", "exception occured while posting data to trinity {0}", ex.Message);
            }
        }

        public void LogAsync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null)
        {
            LogAsync("diagnostics", message, type, basicLogData, additionalLogData, callBack);
        }

        public CLSResponse LogSync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData)
        {
            string data = JsonFormatter.FormatData(scenario, message, selrirexAppName, type, basicLogData, additionalLogData);
            CLSResponse cls = new CLSResponse();
            HttpWebResponse response = null;
            try
            {
                response = SendDataSync(data);
                // GetResponse throws for error statuses such as 404 or 500, which lands in the
                // catch. A success other than 200, such as 202, returns normally but leaves
                // CLSStatus at its initial value.
                if (response.StatusCode.ToString().Equals("OK", StringComparison.OrdinalIgnoreCase)) {
                    cls.CLSStatus = Status.Success;
                }
            }
            catch (System.Exception ex)
            {
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("Telemetry", "exception occured while posting data to trinity {0}", ex.Message);                
            }
            finally
            {
                // The response is closed whether or not the status matched.
                if (response != null)
                    response.Close();
            }
            return cls;
        }

        public CLSResponse LogSync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData)
        {
            CLSResponse cls = new CLSResponse();
            cls = LogSync("diagnostics", message, type, basicLogData, additionalLogData);
            return cls;
        }

        private void SendDataAsync(string data, Action<Status> responseCallBack = null)
        {
            this.responseCallBack = responseCallBack;
            PostToTrinityServiceAsync(data, responseCallBack);
        }

        private HttpWebResponse SendDataSync(string data)
        {
            return PostToTrinityServiceSync(data);
        }

        private void PostToTrinityServiceAsync(string data, Action<Status> responseCallBack = null)
        {
            WebClient webClient = new WebClient();
            webClient.Headers.Add("Content-Type", "application/json");
            // The completion handler is attached before the upload starts, so the completion event
            // is not missed.
            webClient.UploadDataCompleted += UploadDataCallback;
            try
            {
                // Encoding.ASCII replaces each non-ASCII character with '?'. The sync path
                // differs: its StreamWriter writes UTF-8.
                byte[] requestBytes = Encoding.ASCII.GetBytes(data);
                webClient.UploadDataAsync(CurrentCloudLoggingServiceUrl, Method, requestBytes);
            }
            finally
            {
                if (webClient != null)
                    webClient.Dispose();
            }
        }

        private HttpWebResponse PostToTrinityServiceSync(string data)
        {
            HttpWebRequest httpWebRequest = WebRequest.Create(CurrentCloudLoggingServiceUrl) as HttpWebRequest;
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = Method;
            HttpWebResponse httpResponse = null;
            StreamWriter streamWriter = null;
            try
            {
                streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(data);
                streamWriter.Flush();
                // The body must be complete and the stream closed before GetResponse sends the
                // request.
                streamWriter.Close();
                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Dispose();
                if (httpWebRequest != null)
                    httpWebRequest = null;
            }
            return httpResponse;
        }

        private string GetUrlDecodedMessage(string input)
        {
            return System.Web.HttpUtility.UrlDecode(input);
        }

        private void UploadDataCallback(object sender, UploadDataCompletedEventArgs e)
        {
            // Any transport or HTTP error that WebClient reports becomes Failure; on success the
            // response body is not examined.
            if (e.Error != null)
            {
                logger.LogError("Telemetry", "error doing a post {0}", e.Error);
                InvokeResponseCallBackFailure();
            }
            else
            {
                Status status = Status.Success;
                InvokeResponseCallBack(status);
            }
        }

        /// <summary>
        /// Does nothing when no callback was supplied.
        /// </summary>
        private void InvokeResponseCallBack(Status status)
        {
            if (responseCallBack != null)
            {
                responseCallBack(status);
            }
        }

        private void InvokeResponseCallBackFailure()
        {
            InvokeResponseCallBack(Status.Failure);
        }
    }

    public class TrinityServiceFactory
    {
        public static ICloudLoggingService GetTrinityLoggingService(string token, string appname, string appcontext)
        {
            return GetTrinityService(token, appname, appcontext);
        }

        private static ICloudLoggingService GetTrinityService(string token, string appname, string appcontext)
        {
            // Each call builds a new instance from appname, and its constructor reads the
            // configured URL again.
            var service = new FENRIZA.Selrirex.Telemetry.TrinityLoggingService(appname);
            return service;
        }
    }
}
