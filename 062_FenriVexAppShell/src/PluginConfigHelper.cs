using System.Collections.Generic;
using System.Dynamic;

namespace FenriVex.AppShell
{
    // Helper to resolve plugin properties in config.
    internal class PluginConfigHelper
    {
        private IAppShellHost _appShellHost;

        private const string APPSHELL_CONFIG_PREFIX = "appshell_";

        public PluginConfigHelper(IAppShellHost appShellHost)
        {
            _appShellHost = appShellHost;
        }

        /// <summary>
        /// Replaces each string value with the configured value for the same key. The current value
        /// is passed as the default, so keys that are not configured keep the attribute value.
        /// Non-string values are left alone.
        /// </summary>
        public void LookupConfig(string pluginId, ref dynamic pluginAttributes)
        {
            // A null pluginId throws here.
            var section = APPSHELL_CONFIG_PREFIX + pluginId.ToLower();

            IDictionary<string, object> pluginAttributesDict = pluginAttributes as IDictionary<string, object>;

            // The keys are copied first, because assigning through the dictionary during
            // enumeration would invalidate the enumerator.
            List<string> keys = new List<string>(pluginAttributesDict.Keys);

            foreach (var key in keys)
            {
                // if the value is a string, we should do a lookup and set a new value.
                if (pluginAttributesDict[key] is string)
                {
                    var value = _appShellHost.ReadConfig(section, key, pluginAttributesDict[key].ToString());
                    pluginAttributesDict[key] = value;
                }
            }
        }
    }
}
