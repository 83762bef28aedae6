/*
 * Maps a provider type name, compared case-insensitively, to a new IAuthProvider built with the
 * given configuration.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    public class AuthProviderFactory
    {
        public static IAuthProvider CreateInstance(string type, IConfigurationManager config)
        {
            IAuthProvider retVal = null;

            if (string.Compare(type, "OAuth2", true) == 0)
            {
                retVal = new OAuth2Provider(config);
            }
            else if (string.Compare(type, "Simple", true) == 0)
            {
                retVal = new SimpleAuthProvider(config);
            }

            // Any other name gives null, and so does a null name, because Compare ranks null below
            // "OAuth2" and "Simple".
            return retVal;
        }
    }
}
