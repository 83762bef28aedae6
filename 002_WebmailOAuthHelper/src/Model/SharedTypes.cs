// The webmail windows use the partner-auth part's (031) error codes, states and exception: one copy is built
// there (PAuthHelper.Utils / PAuthHelper.Model) and these names point this assembly's code at it.
global using AuthorizationErrorCode = PAuthHelper.Utils.AuthorizationErrorCode;
global using AuthorizationState = PAuthHelper.Utils.AuthorizationState;
global using AuthorizationException = PAuthHelper.Model.AuthorizationException;
