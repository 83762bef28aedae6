using System;
using Intuit.Platform.Client.Core;

namespace OAuthHelper
{
    /// <summary>
    /// Specifies the Ids Sets RTB host for Workplace.
    /// </summary>
    public class RtbWorkplaceHost : IPlatformHost
    {
        private const string kConnectionSchemeSecure = "https://";
        private const string kConnectionSchemeUnsecure = "http://";
        private const string kCustomerFacingName = "Intuit Workplace";
        private const string kHostname = "workplace-rtb.example";

        private readonly bool m_secure;

        /// <summary>
        /// Each instance is created on first access and then reused, so callers get the same object
        /// for a given scheme.
        /// </summary>
        private static IPlatformHost s_secureHost;
        private static IPlatformHost s_unsecureHost;

        private RtbWorkplaceHost(bool secure)
        {
            m_secure = secure;
        }

        /// <summary>
        /// Gets the connection scheme for the Production RTB Workplace, either secure or non-secure.
        /// </summary>
        public string ConnectionScheme
        {
            get
            {
                if (!m_secure)
                {
                    return kConnectionSchemeUnsecure;
                }

                return kConnectionSchemeSecure;
            }
        }

        /// <summary>
        /// Gets the string that is to be displayed to customers for the Production RTB Workplace.
        /// </summary>
        public string CustomerFacingName
        {
            get { return kCustomerFacingName; }
        }

        /// <summary>
        /// Gets the host name for the Production RTB Workplace.
        /// </summary>
        public string Hostname
        {
            get { return kHostname; }
        }

        /// <summary>
        /// Gets the deciding factor, whether this is a secure instance of the Production RTB Workplace.
        /// </summary>
        public bool UseSecureConnectionScheme
        {
            get { return m_secure; }
        }

        /// <summary>
        /// Creates a dbid specific URI for this Production RTB Workplace instance.
        /// </summary>
        /// <param name="dbid">The dbid to add to the URI specifier.</param>
        /// <returns>A uri that is specific to the given dbid and host.</returns>
        public Uri MakeDbidUrl(string dbid)
        {
            string uriString = ConnectionScheme + Hostname + "/db/" + dbid;
            return new Uri(uriString);
        }

        /// <summary>
        /// Gets the secure Production Workplace host instance.
        /// </summary>
        public static IPlatformHost RtbWorkplaceSecure
        {
            get
            {
                if (s_secureHost == null)
                {
                    s_secureHost = new RtbWorkplaceHost(true);
                }

                return s_secureHost;
            }
        }

        /// <summary>
        /// Gets the non-secure Production Workplace host instance.
        /// </summary>
        public static IPlatformHost RtbWorkplaceUnsecure
        {
            get
            {
                if (s_unsecureHost == null)
                {
                    s_unsecureHost = new RtbWorkplaceHost(false);
                }

                return s_unsecureHost;
            }
        }
    }
}
