/*
 * Maps the provider's AuthType to a handler: QBDT_OII and PAYMENTS_OII get their own auth
 * handlers, while OII and any other type yield null, so callers must check for null.
 */
namespace FenriVex.Browser.AuthUtils
{
    public class AuthFactory
    {
        public static IAuthHandler GetAuthUtil(AuthProvider authProvider)
        {
            switch(authProvider.AuthType)
            { 
                case AuthType.OII:
                    return null;
                case AuthType.QBDT_OII:
                    return new QBDTAuth(authProvider);
                case AuthType.PAYMENTS_OII:
                    return new QBDTPaymentAuth(authProvider);
            }

            return null;
        }
    }
}
