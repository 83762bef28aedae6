/*
 * Turns a string map into a JSON object string with the framework's JavaScriptSerializer; an empty
 * map gives {}.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace BrareTro
{
    public static class DictionaryExtensions
    {
        /// <summary>The map as a JSON object.</summary>
        public static string ToJsonString(this Dictionary<string, string> map)
        {
            return new JavaScriptSerializer().Serialize(map);
        }
    }
}
