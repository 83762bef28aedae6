/*
 * Produces the three JSON configuration strings for the browser. Each one takes a section of the
 * built-in default JSON from QBPlatformJSON and merges over it the JSON stored under the same key
 * in the config engine's QBBrowserPlatform section. Merges replace arrays and ignore nulls from
 * the host JSON, and when the host entry is missing or invalid the default section is returned
 * alone. The constructor also reads three integer flags from that section, switching each property
 * off only when its entry parses as exactly 0. The engine config further has placeholder tokens
 * replaced with user-agent, version and cache-mode values from ProxyToQB.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace FenriVex.Browser.Utils
{
    public class QBHostConfigAdapter
    {
        public bool IsQBBrowserPlatformEnabled { get; set; } = true;

        public bool IsRfaEnabled { get; set; } = true;

        public bool IsNonAdminNoRealmCheckEnabled { get; set; } = true;

        /// <summary>
        /// _res and _value are scratch slots reused by the three parses in the constructor.
        /// </summary>
        bool _res;

        int _value;

        const string _isQBBrowserPlatformEnabledKey = "IsQBBrowserPlatformEnabled";

        const string _sectionKey = "QBBrowserPlatform";
        const string _qbBrowserkey = "QBBrowserConfig";
        const string _browserCorekey = "BrowserCoreConfig";
        const string _browserEnginekey = "BrowserEngineConfig";

        const string _isRfaEnabledKey = "IsRfaEnabled";

        const string _isNonAdminNoRealmCheckEnabledKey = "IsNonAdminNoRealmCheckEnabled";

        string _defaultJSON = "";

        ProxyToQB proxyToQB = new ProxyToQB();

        public QBHostConfigAdapter()
        {
            _defaultJSON = GetDefaultJSON();
            // A missing entry reads as an empty string, which fails to parse and leaves the flag
            // true; "0" turns it off, while "1", "2" or "false" leave it on.
            _res = int.TryParse(ReadHostConfig(_sectionKey, _isQBBrowserPlatformEnabledKey), out _value);
            if (_value == 0 && _res)
            {
                IsQBBrowserPlatformEnabled = false;
            }

            _res = int.TryParse(ReadHostConfig(_sectionKey, _isRfaEnabledKey), out _value);
            if (_value == 0 && _res)
            {
                IsRfaEnabled = false;
            }

            _res = int.TryParse(ReadHostConfig(_sectionKey, _isNonAdminNoRealmCheckEnabledKey), out _value);
            if (_value == 0 && _res)
            {
                IsNonAdminNoRealmCheckEnabled = false;
            }

        }

        public string GetDefaultJSON()
        {
            return QBPlatformJSON.qbPlatformJSON;
        }

        JObject GetDefaultSectionConfig(string key)
        {

            // Parses the whole default JSON on each call; a key that is absent or not an object
            // gives null.
            return JObject.Parse(_defaultJSON)[key] as JObject;

        }

        string dynamicStringReplace(string orignalString, Dictionary<string, string> stringsToBeReplaced)
        {

            string outputString = orignalString;

            foreach (var pair in stringsToBeReplaced)
            {
                // Each pair is replaced across the whole text one after another, so text inserted
                // by one pair is still visible to the pairs after it.
                outputString = outputString.Replace(pair.Key, pair.Value);
            }

            return outputString;
        }

        public string GetQBBrowserConfig()
        {

            JObject jsonDefault = null;
            JObject HostPlatformJSON;
            string finalJSON = "";

            try
            {
                jsonDefault = GetDefaultSectionConfig(_qbBrowserkey);
                // An empty config value makes JObject.Parse throw, so the catch serializes the
                // unmerged default; if the default section itself is missing, the result is
                // "null".
                HostPlatformJSON = JObject.Parse(ReadHostConfig(_sectionKey, _qbBrowserkey));
                if (HostPlatformJSON != null)
                {
                    // For example, default {"a":1,"list":[1,2]} merged with host
                    // {"list":[3],"b":null} gives {"a":1,"list":[3]}: arrays are swapped whole and
                    // host nulls are skipped.
                    jsonDefault.Merge(HostPlatformJSON, new JsonMergeSettings
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        MergeNullValueHandling = MergeNullValueHandling.Ignore
                    });
                }
                finalJSON = JsonConvert.SerializeObject(jsonDefault);

                return finalJSON;
            }
            catch
            {
                return JsonConvert.SerializeObject(jsonDefault);
            }
        }

        string ReadHostConfig(string section, string key)
        {
            return proxyToQB.GetValueFromDCE(section, key);
        }

        public string GetBrowserCoreConfig()
        {
            JObject host = null;
            JObject defaultHost = null;
            // Read before the try so that the catch has a default to serialize if the host value
            // cannot be read or parsed.
            defaultHost = GetDefaultSectionConfig(_browserCorekey);

            string finalJSON = "";

            try
            {
                var hostStr = ReadHostConfig(_sectionKey, _browserCorekey);
                defaultHost = GetDefaultSectionConfig(_browserCorekey);
                host = JObject.Parse(hostStr);

                if (host != null)
                {
                    defaultHost.Merge(host, new JsonMergeSettings
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        MergeNullValueHandling = MergeNullValueHandling.Ignore
                    });
                }
                finalJSON = JsonConvert.SerializeObject(defaultHost);
                return finalJSON;
            }
            catch
            {
                return JsonConvert.SerializeObject(defaultHost);
            }
        }

        public string GetBrowserEngineConfig()
        {
            string engineConfigStr = "";
            string ua = "";
            string version = "";
            string incognitoModStr = "";
            string clearCacheOnCloseStr = "";

            Dictionary<string, string> replacementStrings = new Dictionary<string, string>();
            // These values are fetched outside the try, so failures here reach the caller; the
            // results are used on both the success and the failure path.
            ua = proxyToQB.GetUserAgentStringRuntime();
            version = proxyToQB.GetProductVersion();
            incognitoModStr = proxyToQB.GetIncognitoAndCacheMode(out clearCacheOnCloseStr);
            // Tokens are matched in the serialized JSON text, not in parsed values, so each
            // replacement is inserted as raw text.
            replacementStrings.Add("###USERAGENT###", ua);
            replacementStrings.Add("###PRODUCTVERSION###", version);
            replacementStrings.Add("###INCOGNITOMODE###", incognitoModStr);
            replacementStrings.Add("###CLEARCACHEONCLOSE###", clearCacheOnCloseStr);

            JObject host = null;
            JObject defaultHost = null;
            defaultHost = GetDefaultSectionConfig(_browserEnginekey);

            //Merge the host JObject with default
            string finalJSON = "";
            string rString = "";
            try
            {
                host = JObject.Parse(ReadHostConfig(_sectionKey, _browserEnginekey));

                if (host != null)
                {
                    defaultHost.Merge(host, new JsonMergeSettings
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        MergeNullValueHandling = MergeNullValueHandling.Ignore
                    });
                }
                engineConfigStr = JsonConvert.SerializeObject(defaultHost);
                // Replacing after the merge fills in tokens that come from the host JSON as well
                // as those from the default.
                rString = dynamicStringReplace(engineConfigStr, replacementStrings);
            }
            catch
            {
                // When the host value is missing or invalid, the default section is serialized and
                // still has its tokens replaced.
                engineConfigStr = JsonConvert.SerializeObject(defaultHost);
                rString = dynamicStringReplace(engineConfigStr, replacementStrings);

                return rString;
            }

            return rString;
        }
    }
}
