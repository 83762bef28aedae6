/*
 * Runs the payments sign-in flow for a hosted browser. Authenticate reports success at once when
 * the auth provider's payments login state is SIGNIN or SIGNIN_NO_REALM. Otherwise it builds IUS
 * options prefilled with the known payments user, asks QBDTPaymentAuthRoaProvider for a widget and
 * adds it to the hosting grid. The widget calls SaveOAuth with OAuth credentials; SaveOAuth
 * records them, removes the widget on the UI thread, refreshes the login state and reports the
 * resulting status to the caller's callback. The identity queries answer only while one of the two
 * signed-in states holds.
 */
using BrareTro.PaymentsIdentity;
using System;
using System.Windows;
using System.Windows.Controls;
using FenriVex.Browser.AuthUtils;
using ROAHelper.Model;
using ROAHelper.Utils;
using SetUp.Utils;
using Microsoft.Win32;

using FenriVex.Browser.Exceptions;
using FenriVex.Browser.Utils;
using CefSharp.Wpf;

namespace FenriVex.Browser.AuthUtils
{
    class QBDTPaymentAuth : IAuthHandler, IAuthUserIdentity
          {
        private UserControl _roaControl;
        private Action<RoaStatus, QBDTPaymentAuth> _callback;
        /// <summary>
        /// Only SaveOAuth sets this to Success. A sign-in that ends in any other state leaves the
        /// earlier value, which is PREROA on a new instance, and that value goes to the callback.
        /// </summary>
        private RoaStatus _roaState = RoaStatus.PREROA;
        private IRoaProvider _roaProvider;
        /// <summary>
        /// Public and rebuilt on each Authenticate call that does not return early.
        /// </summary>
        public IUSOptions _iusOptions;
        private Grid _mainUIGrid;
        private AuthProvider _authProvider;

        public QBDTPaymentAuth(AuthProvider authProvider)
        {
            _roaProvider = new QBDTPaymentAuthRoaProvider();
            _authProvider = authProvider;
        }

        /// <summary>
        /// Matches DelegateLoginSuccessful and is handed to the widget as its login callback. creds
        /// must be a ROAHelper OAuthCredentials, otherwise the cast throws before anything else
        /// runs. Inside the UI-thread block, SetPostLoginState runs before the state refresh, so
        /// the refresh sees the newly stored user. The return value is a fixed 12 whatever the
        /// outcome.
        /// </summary>
        int SaveOAuth(object sender, object creds)
        {
            ROAHelper.Model.OAuthCredentials OAuthCreds = (ROAHelper.Model.OAuthCredentials)creds;
            _mainUIGrid.Dispatcher.Invoke(() =>
            {
                // In QBD desktop once the OII is success we invoke setPostLoginState 
                // This will set payments user in INI file. the subsequent call to SSO will also catch the payments user 
                PaymentsIdentitySignIn.Instance.SetPostLoginState(OAuthCreds);
                _mainUIGrid.Children.Remove(_roaControl);
                _roaControl.Visibility = Visibility.Collapsed;

                // instance.LoginState() will post web header and bring back the
                // qboauthtoken, consequently set the _paymentsLoginState
                _authProvider.PaymentsLoginState = PaymentsIdentitySignIn.Instance.LoginStateWithWebHeaderRefresh(true);

                // Example: a refreshed state of SIGNIN_NO_REALM still counts, so the callback gets
                // Success even without a realm.
                if (_authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN ||
                   _authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN_NO_REALM)
                {
                    _roaState = RoaStatus.Success;
                }
                    _callback(_roaState, this);
            }
            );
            return 12;
        }

        /// <summary>
        /// Public here, unlike the explicit implementation in QBDTAuth. The already-signed-in path
        /// calls the callback synchronously and returns true. With no hosting grid, no widget
        /// loads, false is returned and the callback is not invoked.
        /// </summary>
        public bool Authenticate(AuthParams authParam)
        {
            bool result = false;
            _callback = authParam.callback;

            // check whether the current runtime session (already before calling the api) is logged in with OAuthToken (LoggedIn, LoggedInRealmLess)
            if (_authProvider != null )
            {
                if (_authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN ||
                   _authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN_NO_REALM)
                {
                    _callback(RoaStatus.Success, this);
                    return true;
                }
            }

            // The widget options are prefilled with the email from PaymentsIdentityManager and
            // given the offering, signup-link, read-only and flow settings for the payments
            // sign-in.
            string loggedInOrDefaultUser = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
            _iusOptions = new IUSOptions(loggedInOrDefaultUser, false, null);
            _iusOptions.OfferingId = OfferingID.GDN;
            _iusOptions.ShowSignupLink = false;
            _iusOptions.IsUserIdReadOnly = false;

            _iusOptions.FlowString = "user_identity";
            try
            {
                //launching iusWidget
                if (_mainUIGrid != null)
                {
                    // RFA options are passed as null because this flow carries only IUS options,
                    // and completion arrives through SaveOAuth.
                    result = _roaProvider.LoadWidgetWithCallback(ref _roaControl, _iusOptions, null, new DelegateLoginSuccessful(SaveOAuth));
                    if (_roaControl != null)
                    {
                        _mainUIGrid.Children.Add(_roaControl);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading the widget is rethrown as UNABLE_TO_LAUNCH_SIGN_IN
                // with the original message.
                throw new QBBrowserException(QBBrowserException.QBBrowserErrors.UNABLE_TO_LAUNCH_SIGN_IN,
                                             ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Hydration goes through PaymentsIdentitySignIn instead of the roa provider, unlike in
        /// QBDTAuth.
        /// </summary>
        public string GetHydratedURL(string plugInUrl)
        {
            string hydratedUrl = string.Empty;
            hydratedUrl = PaymentsIdentitySignIn.Instance.GetHydratedURL(plugInUrl, true);
            return hydratedUrl;
        }

        public void SetHostingGrid(Grid mainGrid)
        {
            _mainUIGrid = mainGrid;
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IAuthHandler reference.
        /// </summary>
        AuthProvider IAuthHandler.GetAuthProvider()
        {
            return _authProvider;
        }

        public System.Windows.Controls.WebBrowser GetEmbededBrowser()
        {
            if (_roaProvider != null)
            {
                return _roaProvider.GetEmbededBrowser();
            }

            return null;
        }

        public ChromiumWebBrowser GetCefBrowserObject()
        {
            if (_roaProvider != null)
            {
                return _roaProvider.GetCefBrowserObject();
            }

            return null;
        }

        public void SetVisibility(Visibility visibilityStatus)
        {
            if (_roaControl != null)
            {
                _roaControl.Visibility = visibilityStatus;
            }
        }

        /// <summary>
        /// Returns null unless the payments login state is SIGNIN or SIGNIN_NO_REALM. No refresh is
        /// done here, so the result reflects the state last stored on the auth provider.
        /// </summary>
        public string getLoggedInUserName()
        {
            string userName = null;
            if (_authProvider != null)
            {
                if (_authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN ||
                       _authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN_NO_REALM)
                {
                    userName = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
                }
            }

            return userName;             
        }

        /// <summary>
        /// Applies the same signed-in test as the user name and returns the payments user's auth id
        /// as the realm value.
        /// </summary>
        public string getLoggedInUserRealm()
        {
            string realmId = null;
            if (_authProvider != null)
            {
                if (_authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN ||
                       _authProvider.PaymentsLoginState == PaymentsLoginState.SIGNIN_NO_REALM)
                {
                    realmId = PaymentsIdentityManager.Instance.GetPaymentsUserAuthId();
                }
            }

            return realmId;
        }
    }
}
