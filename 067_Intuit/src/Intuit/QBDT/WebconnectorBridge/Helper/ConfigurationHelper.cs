/*
 * Reads single string settings from a JSON configuration file. The file path is fixed when the
 * lazily created, lock-guarded singleton is first requested. GetValue rereads and reparses the
 * whole file on every call. It returns null when the file is absent or empty, the key is missing,
 * or parsing fails. The machine identifier is the one value cached, in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebConnectorBridge;

namespace Intuit.QBDT.WebconnectorBridge.Helper
{
    public class ConfigurationHelper
    {
        private string configFile;

        private ConfigurationHelper() { }

        private static readonly object lockInstance = new object();

        private static ConfigurationHelper _instance = null;

        public static ConfigurationHelper ConfigHelperInstance
        {
            get
            {
                lock (lockInstance)
                {
                    if (_instance == null)
                    {
                        _instance = new ConfigurationHelper();
                        _instance.configFile = DCEConfigHelper.GetWC3QBConfigurationDataFilePath();
                    }

                    return _instance;
                }
            }
        }

        private static string _machineIdentifier = null;

        /// <summary>
        /// Only a non-empty value is cached. If the key is absent, the file is read again on the
        /// next call.
        /// </summary>
        public string GetWC3MachineIdentifier()
        {
            if (string.IsNullOrEmpty(_machineIdentifier))
                _machineIdentifier = GetValue(DCEConfigHelper.GetMachineIdentifierKey());

            return _machineIdentifier;
        }

        public string GetValue(string key)
        {
            string val = null;
            try
            {
                String jsonAsString = GetConfigAsJsonText();
                if (String.IsNullOrEmpty(jsonAsString))
                    return val;

                JObject configAsJson = JObject.Parse(jsonAsString);
                JToken t = null;
                if (configAsJson.TryGetValue(key, out t))
                {
                    val = t.ToObject<string>();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(String.Format("WC_3_0_ERROR : ConfigurationHelper :: Exception in GetConfigValue: {0}", ex.Message));
            }
            return val;
        }

        private String GetConfigAsJsonText()
        {
            IEnumerable<String> content = File.Exists(configFile) ? ReadLines(configFile) : null;
            if (content != null)
            {
                // Lines are joined with no separator, so line breaks disappear; the JSON grammar
                // needs no line breaks between tokens.
                return String.Join("", content);
            }

            return null;
        }

        private IEnumerable<String> ReadLines(string path)
        {
            // The iterator opens the file only when String.Join enumerates it and closes it when
            // enumeration ends. FileShare.Read lets other readers open the file meanwhile.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }
    }
}
