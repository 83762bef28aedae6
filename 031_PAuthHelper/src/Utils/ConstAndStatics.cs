/*
 * Holds the fallback endpoint addresses used when neither configuration source gives one, and the
 * timeouts, in milliseconds, that every PAUTHelper web request applies.
 */
namespace PAuthHelper.Utils
{
    public class ConstAndStatics
    {
        public const string PAUT_AUTHORIZATION_URL = "https://partnerauth.platform.example/v1/authorization_uris";

        public const string PAUT_TOKEN_URL = "https://partnerauth.platform.example/v1/pa_tokens";

        public const int INT_TIMEOUT = 15000; /*15 seconds*/

        public const int INT_READ_WRITE_TIMEOUT = 30000; /*30 seconds*/
    }
}
