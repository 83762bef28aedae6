using System;
using ManagedConfigEngine;

namespace BrareTro
{
    public static class URLHelper
    {
        /// <summary>A service URL: the environment variable named cseKey when set, else the config engine's group/key; null when neither has it.</summary>
        public static string GetWebURL(string cseKey, string dceGroupKey, string dceKey)
        {
            string url = Environment.GetEnvironmentVariable(cseKey);
            if (string.IsNullOrEmpty(url))
            {
                url = ConfigEngine.Instance.GetValue(dceGroupKey, dceKey);
            }
            return string.IsNullOrEmpty(url) ? null : url;
        }
    }
}
