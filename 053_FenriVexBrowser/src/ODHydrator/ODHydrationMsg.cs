using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace FenriVex.Browser.ODHydrator
{
    // Represents a hydration message which is used to load hydrator
    internal sealed class ODHydrationMsg
    {
        /// <summary>
        /// Null means not initialized; initialize succeeds only once per instance.
        /// </summary>
        private Dictionary<string, string> m_MessageDict = null;
        
        public ODHydrationMsg()
        {
            m_MessageDict = null;
        }

        /// <summary>
        /// Only message should be in the form of a dictionary of key and value constituting a JSON string.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        /// 
        public bool initialize(string message)
        {
            // Returns false on a second call or on JSON that cannot be read as a flat map of
            // strings; nested values make it fail.
            bool returnStatus = false;
            if (m_MessageDict == null)
            {
                try
                {
                    // Null or empty text returns true yet leaves the message uninitialized, so
                    // every lookup gives null.
                    if (!String.IsNullOrEmpty(message))
                    {
                        m_MessageDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(message);
                    }
                    returnStatus = true;
                }
                catch (Exception) {
                }
            }
            return returnStatus;
        }

        public bool isInitialized()
        {
            return (m_MessageDict != null);
        }

        public string getValueFromMessage(string name)
        {
            string returnValue = null;
            if (isInitialized())
            {
                // A missing key leaves the out value null.
                m_MessageDict.TryGetValue(name, out returnValue);
            }
            return returnValue;
        }
    }
}
