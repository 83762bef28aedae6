/*
 * Loads an EMV parameter JSON file into two lists, which the getters then serve: the CA public
 * keys, and the application IDs with fallback disabled. Parse replaces both lists on success. If
 * reading or deserializing fails, it logs the message, returns false and leaves both lists as they
 * were.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

namespace BrareTro.EMVParameterDownload
{
    /// <summary>A certification authority key of the parameter file.</summary>
    public class CAPKInfo
    {
        public string RID { get; set; }
        public string Index { get; set; }
        public string Modulus { get; set; }
        public string Exponent { get; set; }
        public string Checksum { get; set; }
    }

    /// <summary>
    /// Reads the EMV parameter file the service sends (JSON): the keys to hold and the applications
    /// whose cards may not fall back to the magnetic stripe:
    /// {"capks":[{"rid":"A000000003","index":"92","modulus":"...","exponent":"03","checksum":"..."}],
    ///  "aids":[{"aid":"A0000000031010","fallbackDisabled":true}]}
    /// </summary>
    public class EMVParameterParser
    {
        private List<CAPKInfo> capks = new List<CAPKInfo>();
        private List<string> fallbackDisabledAIDs = new List<string>();

        public bool Parse(string paramFilePath)
        {
            try
            {
                var file = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(paramFilePath));
                // Items skips entries that are not JSON objects, and Text turns a missing field
                // into an empty string, so a key without a rid is still kept.
                capks = Items(file, "capks").Select(k => new CAPKInfo
                {
                    RID = Text(k, "rid"),
                    Index = Text(k, "index"),
                    Modulus = Text(k, "modulus"),
                    Exponent = Text(k, "exponent"),
                    Checksum = Text(k, "checksum"),
                }).ToList();
                // Only a JSON boolean true counts, because true.Equals gives false for the string
                // "true" or the number 1.
                fallbackDisabledAIDs = Items(file, "aids").Where(a => a.ContainsKey("fallbackDisabled") && true.Equals(a["fallbackDisabled"]))
                    .Select(a => Text(a, "aid")).ToList();
                return true;
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("EMV parameter file not read: " + e.Message);
                return false;
            }
        }

        private static IEnumerable<Dictionary<string, object>> Items(Dictionary<string, object> file, string name)
        {
            object list;
            // A missing name or a non-array value gives no items; a string is enumerable, but
            // OfType drops its characters, so it also gives none.
            return file.TryGetValue(name, out list) && list is System.Collections.IEnumerable
                ? ((System.Collections.IEnumerable)list).OfType<Dictionary<string, object>>() : Enumerable.Empty<Dictionary<string, object>>();
        }

        private static string Text(Dictionary<string, object> item, string name)
        {
            object value;
            // A null field and an absent field both become empty; a number becomes its ToString
            // text, so index 92 written unquoted gives "92".
            return item.TryGetValue(name, out value) && value != null ? value.ToString() : string.Empty;
        }

        public List<string> GetFallbackDisabledAIDs()
        {
            // The live list is returned, so a caller's changes alter what this parser holds until
            // the next successful Parse.
            return fallbackDisabledAIDs;
        }

        /// <summary>The file's key for a RID and index (case ignored), or null.</summary>
        public CAPKInfo GetCAPK(string rid, string index)
        {
            // If the file lists the same RID and index twice, the first entry wins.
            return capks.FirstOrDefault(k => string.Equals(k.RID, rid, StringComparison.OrdinalIgnoreCase)
                && string.Equals(k.Index, index, StringComparison.OrdinalIgnoreCase));
        }
    }
}
