/*
 * Reads optional settings from a remote JSON document whose URL comes from the IDNUrl app setting,
 * or the built-in default when that setting is absent. Each public getter calls
 * GetValueFromCloudConfig, which downloads and parses the whole document again on every call,
 * blocking the caller until it finishes. A fetch failure, an empty body, bad JSON or a missing key
 * all produce an empty string, and each getter then falls back to its default.
 */
using System;
using System.Configuration;
using System.Net.Cache;
using System.Net.Http;
using System.Threading.Tasks;
using Intuit.QBDT.Webconnector.Logger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    public class IDNConfig
    { 
        /// <summary>
        /// Not read-only because the static constructor may replace it with the configured URL
        /// before any getter runs.
        /// </summary>
        private static string IDNUrl = "https://config-cdn.webconnector.example/clientapp-prd-wcdesktopclient_config.json";
        private const string WC3CONFIGFOLDERKEY = "Intuit\\WebConnector 3.0\\Config";
        private const string DEFAULTSTATUSAPIENDPOINT = "https://api.webconnector.example/v1/qbdt/appwssstatus";
        private const int DEFAULTWEBREQUESTCONNECTIONTIMEOUT = 30000;
        /// <summary>
        /// One HttpClient is shared by every request from this class.
        /// </summary>
        private static readonly HttpClient httpClient;

        static IDNConfig()
        {
            httpClient = new HttpClient();
            // A missing IDNUrl key yields null, so the built-in URL is kept.
            IDNUrl = ConfigurationSettings.AppSettings["IDNUrl"] ?? IDNUrl; 
        }

        /// <summary>
        /// Checks if client connections are allowed
        /// </summary>
        /// <returns>True if connections are allowed</returns>
        public static bool AreConnectionsAllowed()
        {
            bool allowConnection = true;
            string value = GetValueFromCloudConfig("AllowOutboundConnections");
            // Only a non-empty value other than "true" (compared ignoring case) disables
            // connections; "False" gives false, while "TRUE", a missing key or a failed fetch all
            // give true.
            if (!string.IsNullOrEmpty(value) && string.Compare(value,"true",true) != 0)
            {
                allowConnection = false;
            }
            return allowConnection;
        }

        /// <summary>
        /// Gets QBConfiguration.xml file path form idn config. Default value will be Environment.SpecialFolder.CommonApplicationData\Intuit\WebConnector 3.0\Config
        /// </summary>
        public static string GetQBConfigurationFilePath()
        {
            string defaultFilePath = GetQBConfigurationDefaultFilePath();
            string filePath = GetValueFromCloudConfig("QBConfigurationPath");
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    // The configured value is joined to the root of the system drive; with system
                    // directory C:\Windows\system32 and value "ProgramData\Cfg" the result is
                    // "C:\ProgramData\Cfg", and a value that is itself rooted is returned as it is
                    // by Path.Combine.
                    return System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.SystemDirectory), filePath);
                }
                catch (Exception e)
                {
                    // Invalid path characters end up here, and the default path is returned
                    // instead.
                    Log.Error(string.Format("Exception occured while retrieving GetQBConfigurationFilePath {0}", e.Message));
                }
            }
            return defaultFilePath;
        }

        /// <summary>
        /// Gets Status API endpoint 
        /// </summary>
        public static string GetStatusAPIEndpoint()
        {
            string value = GetValueFromCloudConfig("StatusAPIEndpoint");
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            return DEFAULTSTATUSAPIENDPOINT;
        }

        /// <summary>
        /// Gets WebRequest timeout. Returns default value
        /// </summary>
        public static int GetWebRequestTimeOut()
        {
            int timeout;
            // A failed parse leaves timeout at 0, so a missing, non-numeric or zero value all
            // become 30000; negative numbers are returned unchanged.
            int.TryParse(GetValueFromCloudConfig("WebRequestTimeout"), out timeout);
            if (timeout != 0)
            {
                return timeout;
            }
            return DEFAULTWEBREQUESTCONNECTIONTIMEOUT;
        }

        /// <summary>
        /// Gets the given key value from cloud config
        /// If value is empty returns null
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Value or Empty</returns> 
        private static string GetValueFromCloudConfig(string key)
        {
            string response = string.Empty;
            string value = string.Empty;
            try
            {
                // Task.Run followed by .Result blocks the calling thread; a failed download
                // arrives wrapped in an AggregateException and is caught below.
                response = Task.Run(() =>
                {
                    return httpClient.GetStringAsync(IDNUrl);
                }).Result;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Exception occured while retrieving config from IDN. URL: {0} {1}", IDNUrl, e.Message));
                return value;
            }

            if (string.IsNullOrEmpty(response))
            {
                Log.Warning("IDN configuration is empty. Please fix the configuration. Default values will be used");
                return value;
            }

            try
            {
                // The document must be a JSON object at the top level; any other shape throws and
                // is logged, leaving value empty.
                var json = JObject.Parse(response);
                if (json.ContainsKey(key))
                {
                    // JToken.ToString gives the raw text for a JSON string, but a JSON boolean
                    // true becomes "True", which the case-insensitive compare in
                    // AreConnectionsAllowed still accepts.
                    value = json[key].ToString();
                }
            }
            catch (JsonReaderException jsonReaderException)
            {
                Log.Error("Json parsing exception occured while reading IDN Config", jsonReaderException);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Exception occured while reading IDN Config for key {0}", key), e);
            }
            return value;
        }

        /// <summary>
        /// Returns program data path as default path.
        /// </summary>
        private static string GetQBConfigurationDefaultFilePath()
        {
            string programDataFileLocation =
            Environment.GetFolderPath(
            Environment.SpecialFolder.CommonApplicationData);
            // Produces "<CommonApplicationData>\Intuit\WebConnector 3.0\Config".
            return string.Format(@"{0}\{1}", programDataFileLocation, WC3CONFIGFOLDERKEY);
        }
    }
}
