/*
 * Builds one form post per record and passes it to the CLSWebRequest chosen at construction, which
 * makes the HTTP call. LogSync assembles the fields, logs a debug line to the optional ICLSLogger,
 * posts the record, and logs a warning on a non-success status. LogAsync runs LogSync on a
 * thread-pool thread. Any exception becomes a Failure response, which is handed to the callback.
 * The overloads without a scenario send the diagnostics scenario.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using CLSCLientLibrary.Interface;

namespace CLSCLientLibrary
{
    /// <summary>
    /// Sends each record as one form post: token, appname, appcontext, scenario, message and
    /// messagetype, followed by the basic and the additional log data entries.
    /// </summary>
    internal class CloudLoggingService : ICloudLoggingService
    {
        private const string DefaultScenario = "diagnostics";

        private readonly string m_token;
        private readonly string m_appName;
        private readonly string m_appContext;
        private readonly Configuration m_configuration;
        private readonly CLSWebRequest m_webRequest;
        /// <summary>
        /// This logger may be null; every use checks for null first, so the library's own
        /// diagnostics are simply dropped.
        /// </summary>
        private readonly ICLSLogger m_logger;

        public CloudLoggingService(string token, string appname, string appcontext, Configuration configuration, CLSWebRequest webRequest, ICLSLogger logger)
        {
            m_token = token;
            m_appName = appname;
            m_appContext = appcontext;
            m_configuration = configuration;
            m_webRequest = webRequest;
            m_logger = logger;
            // The gateway URL is parsed once, here; a null or malformed URL in the configuration
            // makes the constructor throw.
            CurrentCloudLoggingServiceUrl = new Uri(configuration.Client.ApiGatewayUrl);
        }

        public Uri CurrentCloudLoggingServiceUrl { get; private set; }

        public string ConfigurationFilepath
        {
            get { return m_configuration.ConfigurationFilepath; }
        }

        /// <summary>
        /// Sends on a pool thread and hands the response to callBack; a send that throws gives a
        /// Failure response whose Payload is the error message.
        /// </summary>
        public void LogAsync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null)
        {
            // Returns at once. Only the callback reports when the send finished and how it went.
            ThreadPool.QueueUserWorkItem(state =>
            {
                CLSResponse response;
                try
                {
                    // Exceptions from LogSync, such as a WebException with no reply, are caught
                    // below and never escape the pool thread.
                    response = LogSync(scenario, message, type, basicLogData, additionalLogData);
                }
                catch (Exception e)
                {
                    if (m_logger != null)
                    {
                        m_logger.LogErrorMessage("Sending {0} message failed: {1}", type, e.Message);
                    }
                    response = new CLSResponse { CLSStatus = Status.Failure, Payload = e.Message };
                }

                // Without a callback, the response is dropped, whether it succeeded or failed.
                if (callBack != null)
                {
                    callBack(response);
                }
            });
        }

        public void LogAsync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null)
        {
            LogAsync(DefaultScenario, message, type, basicLogData, additionalLogData, callBack);
        }

        public CLSResponse LogSync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData)
        {
            // Keys compare ordinally, and the fixed fields go in first. Because
            // NameValueCollection.Add appends to an existing key, a log data entry named like a
            // fixed field joins it. Example: message "hi" plus a basic entry message=x posts
            // message=hi,x.
            NameValueCollection data = new NameValueCollection(StringComparer.Ordinal)
            {
                { "token", m_token },
                { "appname", m_appName },
                { "appcontext", m_appContext },
                { "scenario", scenario },
                { "message", message },
                { "messagetype", type.ToString() }
            };
            // Basic entries come before additional ones; a null dictionary adds nothing.
            AddEntries(data, basicLogData);
            AddEntries(data, additionalLogData);

            if (m_logger != null)
            {
                m_logger.LogDebugMessage("Posting {0} message to {1}", type, CurrentCloudLoggingServiceUrl);
            }

            // Post throws only when no reply arrives; an error reply comes back as a Failure
            // response carrying the body.
            CLSResponse response = m_webRequest.Post(data);

            // A refusal is logged as a warning and the response is still returned, not thrown.
            if (response.CLSStatus != Status.Success && m_logger != null)
            {
                m_logger.LogMessage(MessageType.Warning, "{0} message was refused: {1}", type, response.Payload);
            }
            return response;
        }

        public CLSResponse LogSync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData)
        {
            return LogSync(DefaultScenario, message, type, basicLogData, additionalLogData);
        }

        private static void AddEntries(NameValueCollection data, IDictionary<string, string> entries)
        {
            if (entries != null)
            {
                foreach (KeyValuePair<string, string> entry in entries)
                {
                    data.Add(entry.Key, entry.Value);
                }
            }
        }
    }
}
