using ManagedCommon.Utils;

namespace ManagedCommon.QBEnvironment
{
    /// <summary>
    /// The cloud environment the host talks to: the base URL of each service, by key, from section
    /// [BaseURLs] of the host settings (QBHOST_INI). A key that is not set gives an empty string, so
    /// callers keep their own default. The environment's name is Environment in [Host].
    /// </summary>
    public class QBEnvironment
    {
        private const string BaseUrlSection = "BaseURLs";

        private QBEnvironment()
        {
        }

        public static QBEnvironment CreateQBEnvironment()
        {
            return new QBEnvironment();
        }

        /// <summary>The name of the environment the host runs against, or null when the host names none.</summary>
        public string currentEnvironment
        {
            get { return HostSettings.Read("Host", "Environment"); }
        }

        public string ReadBaseURLForKey(string key)
        {
            return HostSettings.Read(BaseUrlSection, key) ?? string.Empty;
        }
    }
}
