/*
 * Describes the production workplace host through two fixed instances, secure and non-secure, that
 * differ only in their scheme. The private constructor keeps callers to those two instances, and
 * database URLs join the scheme, the host name and a database id.
 */
using System;

namespace Intuit.Platform.Client.Core
{
    /// <summary>
    /// The production workplace host, reached over https (WorkPlaceSecure) or http (WorkPlaceNonSecure).
    /// </summary>
    public class PlatformHost : IPlatformHost
    {
        private const string kHostname = "workplace.example";

        private static readonly IPlatformHost s_secureHost = new PlatformHost(true);
        private static readonly IPlatformHost s_nonSecureHost = new PlatformHost(false);

        private readonly bool m_secure;

        private PlatformHost(bool secure)
        {
            m_secure = secure;
        }

        public static IPlatformHost WorkPlaceSecure
        {
            get { return s_secureHost; }
        }

        public static IPlatformHost WorkPlaceNonSecure
        {
            get { return s_nonSecureHost; }
        }

        public string ConnectionScheme
        {
            // The scheme already ends in "://", so Hostname is appended to it with no separator.
            get { return m_secure ? "https://" : "http://"; }
        }

        public string CustomerFacingName
        {
            get { return "Workplace"; }
        }

        public string Hostname
        {
            get { return kHostname; }
        }

        public bool UseSecureConnectionScheme
        {
            get { return m_secure; }
        }

        public Uri MakeDbidUrl(string dbid)
        {
            // The id is appended as given after "/db/", so dbid "abc" gives the path /db/abc and a
            // null dbid gives /db/. The Uri constructor throws if the joined text is not a valid
            // URI.
            return new Uri(ConnectionScheme + Hostname + "/db/" + dbid);
        }
    }
}
