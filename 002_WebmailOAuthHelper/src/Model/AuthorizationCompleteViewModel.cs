/*
 * Turns the outcome of a system-browser sign-in into the text of its result dialog. The
 * constructor stores the state and picks one fixed title and message for it, and IsSuccess is read
 * from the same stored state, so the text and the success flag always agree.
 */
namespace WebmailOAuthHelper.Model
{
    /// <summary>
    /// Title and message of the result dialog shown after the system-browser sign-in.
    /// </summary>
    public class AuthorizationCompleteViewModel
    {
        public AuthorizationCompleteViewModel(AuthorizationState authorizationState)
        {
            AuthorizationState = authorizationState;
            switch (authorizationState)
            {
                case AuthorizationState.AuthorizationComplete:
                    Title = "Email account connected";
                    Message = "Your email account is now connected. You can close your browser tab.";
                    break;
                case AuthorizationState.UserDeniedAuthorization:
                    Title = "Access not allowed";
                    Message = "Access to your email account was not allowed, so it was not connected.";
                    break;
                // For the cancelled state the text names Internet Explorer as the default browser
                // and asks for another one, rather than reporting a plain cancel.
                case AuthorizationState.AuthorizationCancelled:
                    Title = "Choose another browser";
                    Message = "Internet Explorer is your default browser and can't be used to sign in. Set another default browser and try again.";
                    break;
                // Any other state gets the generic failure text.
                default:
                    Title = "Email account not connected";
                    Message = "We couldn't connect your email account. Please try again.";
                    break;
            }
        }

        public AuthorizationState AuthorizationState { get; private set; }

        public string Title { get; private set; }

        public string Message { get; private set; }

        /// <summary>
        /// Only AuthorizationComplete counts as success; denied, cancelled and every other state
        /// give false.
        /// </summary>
        public bool IsSuccess
        {
            get { return AuthorizationState == AuthorizationState.AuthorizationComplete; }
        }
    }
}
