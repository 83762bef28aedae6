/*
 * Host callback that OAuthLib hands OAuthData to after setting its Url.
 */
namespace OAuthHelper
{
    public interface IOAuthQBBridge
    {
        void browser(OAuthData authData);
    };
}
