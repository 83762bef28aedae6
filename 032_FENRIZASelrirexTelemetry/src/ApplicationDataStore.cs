using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Collections.Generic;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Application values keyed case-insensitively; a repeated key overwrites the earlier value and
    /// an unknown key gives null.
    /// </summary>
    internal class ApplicationDataStore : IApplicationDataStore
    {
        private Dictionary<String, String> appInfo = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void AddApplicationInfo(string key, string value)
        {
            appInfo[key] = value;
        }

        public string GetAppInfoValueByKey(string key)
        {
            string value;
            appInfo.TryGetValue(key, out value);
            return value;
        }

        public IDictionary<string, string> GetApplicationInfo()
        {
            return appInfo;
        }
    }
}
