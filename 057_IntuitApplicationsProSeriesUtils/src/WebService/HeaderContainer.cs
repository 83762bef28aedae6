/*
 * Collects request headers in two forms, name/value pairs and preformatted header strings, each in
 * a collection the caller can add to and read but not replace.
 */
using System.Collections.Generic;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class HeaderContainer
    {
        public IDictionary<string, string> KeyValueHeaders
        {
            get;
            private set;
        }

        public IList<string> StringHeaders
        {
            get;
            private set;
        }

        public HeaderContainer()
        {
            KeyValueHeaders = new Dictionary<string, string>();
            StringHeaders = new List<string>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the key is already present, so each name
        /// can be added only once.
        /// </summary>
        public void AddHeader(string key, string value)
        {
            KeyValueHeaders.Add(key, value);
        }

        public void AddHeader(string header)
        {
            StringHeaders.Add(header);
        }
    }
}
