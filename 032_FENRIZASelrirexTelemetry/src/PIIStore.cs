/*
 * Keeps personal data in one case-insensitive dictionary whose keys are lowercased and prefixed
 * with "s_", so "Email" is stored as "s_email". Adding an existing key replaces its value. A null
 * key is logged and rejected with ArgumentNullException.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FENRIZA.Selrirex.Telemetry
{
    internal class PIIStore:IPIIStore
    {
        private const String PREFIX = "s_";
        private Dictionary<String, String> piiLogData;
        public PIIStore()
        {
            piiLogData = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
        public IDictionary<String, String> GetPIIInfo()
        {
            // Returns the live dictionary rather than a copy, so later additions show up in it and
            // callers can change it.
            return piiLogData;
        }

        public void AddPIIInfo(String key, String value)
        {
            AddToDictionary(piiLogData, key, value);
        }

        private void AddToDictionary(IDictionary<String, String> dictionary, String key, String value)
        {
            EnsureKeyNotNull(key);
            // The indexer overwrites an existing entry instead of throwing; null values are stored
            // as given.
            dictionary[PrefixString(key.ToLowerInvariant(), PREFIX)] = value;
        }

        private void EnsureKeyNotNull(String key)
        {
            if (key == null)
            {
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("Telemetry", "Key cannot be null");
                throw new ArgumentNullException("Key cannot be null");
            }
        }

        private static String PrefixString(String originalstring, String prefix)
        {
            StringBuilder builder = new StringBuilder(prefix);
            builder.Append(originalstring);
            return builder.ToString();
        }
    }
}
