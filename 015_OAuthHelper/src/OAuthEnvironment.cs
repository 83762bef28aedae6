/*
 * OAuthUtils uses RTB settings for RTB and production settings for any other value.
 */
namespace OAuthHelper
{
    public enum OAuthEnvironment
    {
        Production,
        RTB,
    }; 
}
