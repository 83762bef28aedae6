/*
 * Provides helpers shared by the authorization flow. They check connectivity through a native call
 * that throws when offline, look up endpoints in the environment, turn web failures into
 * AuthorizationException with a specific code, warn the user about such an exception, and set up
 * the embedded CefSharp browser once. PAUTHelper calls the connectivity check and the
 * web-exception conversion, and PAUTHOptions uses GetConfigValue as its second endpoint source.
 * The enums define the codes AuthorizationException carries and the connection flags and result
 * states used with them.
 */
using ManagedCommon.Log;
using ManagedCommon.QBEnvironment;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json.Linq;
using PAuthHelper.Model;
using PAuthHelper.Resource;
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;

namespace PAuthHelper.Utils
{
    /// <summary>
    /// Bit flags that InternetGetConnectedState writes, and more than one can be set at once; for
    /// example LAN together with PROXY gives 0x6.
    /// </summary>
    public enum InternetConnectionState : int
    {
        INTERNET_CONNECTION_MODEM = 0x1,
        INTERNET_CONNECTION_LAN = 0x2,
        INTERNET_CONNECTION_PROXY = 0x4,
        INTERNET_RAS_INSTALLED = 0x10,
        INTERNET_CONNECTION_OFFLINE = 0x20,
        INTERNET_CONNECTION_CONFIGURED = 0x40
    }

    /// <summary>
    /// Negative codes stored in AuthorizationException.ErrorCode. Only ErrorNoConnectivity and
    /// ErrorInNetwork get their own message and caption, and all others share the general failure
    /// text.
    /// </summary>
    public enum AuthorizationErrorCode
    {
        ErrorNoConnectivity = -1,
        ErrorLaunchingAuthorizationUI = -5,
        ErrorCreatingAuthorizationURL = -6,
        ErrorGettingAuthorizationURI = -7,
        ErrorGettingAccessToken = -8,
        ErrorGettingUserEmailId = -9,
        ErrorInCallback = -10,
        ErrorPAUTHConfigFileNotFound = -11,
        ErrorGetPAUTEmailPartner = -12,
        ErrorOtherException = -15,
        ErrorInProtocol = -20,
        ErrorBadRequest = -21,
        ErrorServiceNameUnResolved = -22,
        ErrorBadRequestInvalidGrant = -23,
        ErrorInNetwork = -30
    }

    public enum AuthorizationState
    {
        Initalized = 0,
        ProcessingTokens = 1,
        UserCancelledAuthorizationWindow = 2,
        AuthrizationRetry = 3,
        AuthorizationFailed = 4,
        UserDeniedAuthorization = 5,
        AuthorizationComplete = 6,
        AuthorizationCancelled = 7
    };

    public class Helper
    {
        /// <summary>
        /// WinINet import: it returns false when the system reports no connection, and it fills the
        /// flags argument.
        /// </summary>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        /// <summary>
        /// Returns nothing when a connection is reported and throws an AuthorizationException with
        /// ErrorNoConnectivity otherwise, so callers use it as a guard before a request.
        /// </summary>
        public static void IsInternetConnectionAvailable()
        {
            InternetConnectionState lpdwFlags = new InternetConnectionState();
            // Only the return value is tested; the flags written into lpdwFlags are not examined.
            if (!InternetGetConnectedState(ref lpdwFlags, 0))
                throw new PAuthHelper.Model.AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorNoConnectivity };
        }

        /// <summary>
        /// Returns the environment's base URL for the key. If no environment is created or the key
        /// has no value, it returns an empty string, so callers never get null from here.
        /// </summary>
        public static string GetConfigValue(string endpointKey)
        {
            QBEnvironment env = QBEnvironment.CreateQBEnvironment();
            if (env != null)
            {
                string qbintuitendpoint = env.ReadBaseURLForKey(endpointKey);
                if (!string.IsNullOrEmpty(qbintuitendpoint))
                {
                    return qbintuitendpoint;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Shows a warning box whose caption depends on the error code and whose text is
        /// UserMessage, and shows nothing when that text is null or empty. It returns
        /// AuthorizationFailed in every case, and any exception raised while showing the box is
        /// logged, not rethrown.
        /// </summary>
        public static AuthorizationState HandleWebAuthorizationException(AuthorizationException authrzExp)
        {
            AuthorizationState rslt = AuthorizationState.AuthorizationFailed;
            try
            {
                if (!string.IsNullOrEmpty(authrzExp.UserMessage))
                {
                    switch (authrzExp.ErrorCode)
                    {
                        case AuthorizationErrorCode.ErrorNoConnectivity:
                            MessageBox.Show(authrzExp.UserMessage, StingResource.ErrorNoConnectivityCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                            break;
                        case AuthorizationErrorCode.ErrorInNetwork:
                            MessageBox.Show(authrzExp.UserMessage, StingResource.ErrorInNetworkCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                            break;
                        default:
                            MessageBox.Show(authrzExp.UserMessage, StingResource.ErrorPAuthAuthorizationFailedCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Helper.HandleWebAuthorizationException, Exception : " + e.ToString());
            }
            return rslt;
        }

        /// <summary>
        /// Maps a WebException to a code for the caller to throw. An HTTP 400 whose first error
        /// code is invalid_grant gives ErrorBadRequestInvalidGrant, and any other 400 gives
        /// ErrorBadRequest. Other HTTP statuses give ErrorInProtocol, and a non-protocol status
        /// such as a timeout gives ErrorInNetwork.
        /// </summary>
        public static AuthorizationException ConvertWebExceptionToAuthorizationException(WebException ex)
        {
            // This starting code stays only for a protocol error that arrives with no response
            // object.
            AuthorizationException authorizationException = new AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorServiceNameUnResolved };
            switch (ex.Status)
            {
                case WebExceptionStatus.ProtocolError:
                    HttpWebResponse webResponse = (HttpWebResponse)ex.Response;
                    if (webResponse != null)
                    {
                        TraceMessage.Error($"ConvertWebExceptionToAuthorizationException.WebException, Status code: {webResponse.StatusCode} Description: {webResponse.StatusDescription}");
                        switch (webResponse.StatusCode)
                        {
                            case HttpStatusCode.BadRequest:
                                // Disposing this wrapper closes the exception's response, so its
                                // body can be read only once here.
                                using (WebResponse errorResponse = webResponse)
                                {
                                    using (StreamReader sr = new StreamReader(errorResponse.GetResponseStream()))
                                    {
                                        string jsonResponse = sr.ReadToEnd();
                                        var _jar = JObject.Parse(jsonResponse.ToString());
                                        // The body is expected to look like
                                        // {"errors":[{"code":"invalid_grant"}]}, and only the
                                        // first error's code is checked.
                                        var errorType = (string)_jar["errors"][0]["code"];
                                        if (errorType == "invalid_grant")
                                        {
                                            TraceMessage.Error($"PAUTH endpoint returned INVALID GRANT");
                                            authorizationException.ErrorCode = AuthorizationErrorCode.ErrorBadRequestInvalidGrant;
                                        }
                                        else
                                        {
                                            authorizationException.ErrorCode = AuthorizationErrorCode.ErrorBadRequest;
                                        }
                                    }
                                }
                                break;
                            default:
                                authorizationException.ErrorCode = AuthorizationErrorCode.ErrorInProtocol;
                                break;
                        }
                    }
                    break;
                default:
                    authorizationException = new AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorInNetwork };
                    break;
            }
            // The full WebException is logged for every status, including those mapped to network
            // errors.
            TraceMessage.Error($"ConvertWebExceptionToAuthorizationException.WebException: {ex.ToString()}");
            return authorizationException;
        }

        /// <summary>
        /// Initialises CefSharp once per process. It does nothing if Cef is already initialised,
        /// and it registers the custom scheme handler before calling Initialize. Failures are
        /// logged and not thrown, so only Cef.IsInitialized tells a caller whether the browser is
        /// ready.
        /// </summary>
        public static void InitialiseCef()
        {
            try
            {
                if (!CefSharp.Cef.IsInitialized)
                {
                    CefSharp.Wpf.CefSettings cefSettings = new CefSharp.Wpf.CefSettings();
                    // Applies CefSharp's suggested arguments for off-screen rendering, the mode
                    // its WPF browser uses.
                    cefSettings.SetOffScreenRenderingBestPerformanceArgs();
                    cefSettings.RegisterScheme(new CefSharp.CefCustomScheme
                    {
                        SchemeName = CefSharpSchemeHandlerFactory.SCHEME_NAME,
                        SchemeHandlerFactory = new CefSharpSchemeHandlerFactory()
                    });
                    CefSharp.IApp app = null;
                    // The false argument skips CefSharp's dependency check, and a false return is
                    // only logged.
                    if (CefSharp.Cef.Initialize(cefSettings, false, app))
                    {
                        TraceMessage.Info("Cef Initialised at startup");
                    }
                    else
                    {
                        TraceMessage.Info("Cef not Initialised at startup");
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceMessage.Error("Exception while initialising CEf" + ex.ToString());
            }
        }
    }
}
