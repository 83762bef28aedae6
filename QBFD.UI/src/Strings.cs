/*
 * Maps message keys to fixed English texts for the upload and support screens. GetString returns
 * the text, or the key itself for an unknown key, so a missing entry shows its key instead of
 * throwing.
 */
using System.Collections.Generic;

namespace QBFD.UI
{
    /// <summary>The upload and support messages of the tool, by key; an unknown key gives itself.</summary>
    public class Strings
    {
        /// <summary>
        /// Keys are matched case-sensitively with the default comparer. NEED_HELP ends in a space
        /// so a code can be appended directly.
        /// </summary>
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "FILE_IN_USE", "The company file is in use. Close the program and any other program that has the file open, then try again." },
            { "NO_INTERNET", "No Internet connection was found. Check your connection and resume the upload." },
            { "SERVER_DOWN", "The upload server cannot be reached right now. Resume the upload later." },
            { "SLOW_INTERNET", "Your Internet connection is slow: the upload will take 5 hours or more." },
            { "SLOW_INTERNET2", "You can keep working while the file uploads." },
            { "SLOW_INTERNET3", "If you cancel, the upload resumes where it stopped the next time." },
            { "SLOW_INTERNET4", "Do not change the company file until the upload finishes." },
            { "FILE_TOO_BIG", "The company file is larger than 2 GB and cannot be uploaded." },
            { "FILE_TOO_SMALL", "The company file is smaller than 5 KB and cannot be uploaded." },
            { "NEED_HELP", "For help, contact support and give the code " },
            { "NEED_HELP_LINK", "Support contacts are listed on the help site." },
            { "NO_ENTITLEMENT", "Your product registration does not include file support." },
        };

        public string GetString(string key)
        {
            // A null key makes TryGetValue throw ArgumentNullException; any other unknown key
            // comes back unchanged.
            return Texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
