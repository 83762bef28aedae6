/*
 * Wraps an authorization error code in an exception and turns that code into text for the user.
 * Two codes have their own resource message, and every other code falls to the general failure
 * text.
 */
using PAuthHelper.Resource;
using PAuthHelper.Utils;
using System;

namespace PAuthHelper.Model
{
    public class AuthorizationException : Exception
    {
        /// <summary>
        /// Public field that each throw site sets with an object initializer. If it is left unset
        /// it is 0, which matches no member, so UserMessage gives the general failure text.
        /// </summary>
        public AuthorizationErrorCode ErrorCode;

        public string UserMessage
        {
            get
            {
                switch (ErrorCode)
                {
                    case AuthorizationErrorCode.ErrorNoConnectivity:
                        {
                            return StingResource.ErrorNoConnectivityMessage;
                        }
                    case AuthorizationErrorCode.ErrorInNetwork:
                        {
                            return StingResource.ErrorInNetworkMessage;
                        }
                    default:
                        {
                            return StingResource.ErrorPAuthAuthorizationFailedMessage;
                        }
                }
            }
        }
    }
}
