/*
 * Drives the desktop sign-in flow for a hosted browser. Authenticate either reports success at
 * once, when the auth provider already holds an OAuth token, or builds RM and RFA options, asks
 * QBDTAuthRoaProvider for a sign-in control and adds that control to the hosting grid. When the
 * control finishes, OnRoaWindowCompleted removes it on the grid's UI thread and passes the final
 * RoaStatus to the caller's callback. SetHostingGrid must run before Authenticate, because without
 * a grid no control is created. The user name and realm queries answer only while a token is
 * present.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenriVex.Browser.Utils;
using RealmMgmtManaged.UserManagement;
using SetUp.Utils;
using Microsoft.Win32;
using FenriVex.Browser.AuthUtils;
using FenriVex.Browser.Exceptions;
using RealmMgmtManaged;
using CefSharp.Wpf;


namespace FenriVex.Browser.AuthUtils
{
    class QBDTAuth : IAuthHandler, IAuthUserIdentity
    {
        private UserControl _roaControl;
        private Action<RoaStatus, QBDTAuth> _callback;
        /// <summary>
        /// Starts at PREROA and is overwritten only by Success on the already-logged-in path or by
        /// the status handed to OnRoaWindowCompleted.
        /// </summary>
        private RoaStatus _roaState = RoaStatus.PREROA;
        private IRoaProvider _roaProvider;
        private Grid _mainUIGrid;
        private AuthProvider _authProvider;
        /// <summary>
        /// Default pre-sign-in page, used only when the browser parameters give no PREROAURL value.
        /// </summary>
        private const string PREROAURL = "http://downloads.example/PreRoaForAppShell/30/PreROAForAppShell.html";
        /// <summary>
        /// These are public and rebuilt on every Authenticate call that reaches the widget branch,
        /// so they hold the options of the most recent launch.
        /// </summary>
        public RMOptions rmOptions;
        public RFAOptions rfaOptions;

        public QBDTAuth(AuthProvider authProvider)
        {
            _roaProvider = new QBDTAuthRoaProvider();
            _authProvider = authProvider;
        }

        /// <summary>
        /// Registered as the widget's DelegateRFAFlowCompleted handler. The removal and the
        /// callback are marshalled with Dispatcher.Invoke because the grid's children may only be
        /// changed on its UI thread, and Invoke waits until they are done. If no control was ever
        /// created, the status is stored but the callback is not called.
        /// </summary>
        void OnRoaWindowCompleted(RoaStatus status)
        {
            _roaState = status;
            if (_roaControl != null)
            {
                _mainUIGrid.Dispatcher.Invoke(() =>
                {
                    _mainUIGrid.Children.Remove(_roaControl);
                    _roaControl.Visibility = Visibility.Collapsed;

                    _callback(_roaState, this);
                }
                );
            }
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IAuthHandler reference.
        /// Returns true when the session was already logged in or the widget loaded. It returns
        /// false when no hosting grid is set, and in that case the callback is never called.
        /// </summary>
        bool IAuthHandler.Authenticate(AuthParams authParam)
        {
            bool result = false;
            _callback = authParam.callback;

            bool isalreadylogged = false;
            string pluginIdWindowName = authParam.GetBrowserParamValue("PluginId", string.Empty);
            string preROAURL = authParam.GetBrowserParamValue(QBBrowserParam.PREROAURL, PREROAURL);
            // check whether the current runtime session (already before calling the api) is logged in with OAuthToken 
            if (_authProvider != null && _authProvider.AuthProviderDetails != null)
            {
                // The token is tested after RefreshOAuthToken, so the decision rests on its
                // post-refresh value.
                _authProvider.AuthProviderDetails.RefreshOAuthToken();
                if (_authProvider.AuthProviderDetails.OAuthToken != null)
                {
                    isalreadylogged = true;
                }
            }
            // The RFASHOWRFA flag forces the widget even for a logged-in session, and the same
            // flag is later passed as isSignUpConversion. Example: a token present with the flag
            // false sends Success to the callback synchronously, before Authenticate returns.
            if (isalreadylogged && !authParam.GetBrowserParamValue(QBBrowserParam.RFASHOWRFA, false))
            {
                _roaState = RoaStatus.Success;
                _callback(_roaState, this);
                result = true;
            }
            else
            {
                try
                {
                    //launching RMWidget with PREROA having registration link
                    if (_mainUIGrid != null)
                    {
                        // Example: PluginId "abc" gives "AppShell : abc"; an absent PluginId
                        // leaves only the prefix.
                        rmOptions = new RMOptions("AppShell : " + pluginIdWindowName);
                        rmOptions.url = preROAURL;
                        rmOptions.isShowPreROA = true;
                        rmOptions.ShowMessageforCancel = false;
                        rmOptions.ShowMessageforNonAdmin = false;
                        rmOptions.canRMCreateRealm = true;
                        rmOptions.ShowCloseButton = true;
                        rmOptions.ShowRemindMe = false;

                        string preRFAURL = authParam.GetBrowserParamValue(QBBrowserParam.RFAPREROAURL, string.Empty);
                        string rFAURL = authParam.GetBrowserParamValue(QBBrowserParam.RFAURL, string.Empty);
                        PointOfNeed pOFN = authParam.GetBrowserParamValue(QBBrowserParam.RFAPOINTOFNEED, PointOfNeed.QBO_CUST_EMAIL);

                        // Delayed RFA is on exactly when a non-empty RFAPREROAURL is supplied.
                        bool isDelayedRfa = string.IsNullOrEmpty(preRFAURL) ? false : true;
                        bool isEducationPopUp = authParam.GetBrowserParamValue(QBBrowserParam.RFAEDUCATIONPOPUP, false);
                        OfferingRole[] offeringRoles = new OfferingRole[] { OfferingRole.GENERIC };
                        // GENERIC is the fallback argument, and the RFAOFFERINGROLES parameter is
                        // read as a list split on commas.
                        offeringRoles = authParam.GetBrowserValuesAsArray(QBBrowserParam.RFAOFFERINGROLES, ',', offeringRoles);
                        BusinessRole businessRole = authParam.GetBrowserParamValue(QBBrowserParam.RFABUSINESSROLES, BusinessRole.OWNER);
                        bool isSignUpConversion = authParam.GetBrowserParamValue(QBBrowserParam.RFASHOWRFA, false);
                        rfaOptions = new RFAOptions(pOFN, isDelayedRfa, preRFAURL, isSignUpConversion, offeringRoles, rFAURL, isEducationPopUp, true, businessRole);

                        // Completion arrives later through OnRoaWindowCompleted. The returned
                        // control is added to the grid so it appears on screen, and SetVisibility
                        // later acts on the same field.
                        result = _roaProvider.LoadWidgetWithCallback(ref _roaControl, rmOptions, rfaOptions, new DelegateRFAFlowCompleted(OnRoaWindowCompleted));
                        if (_roaControl != null)
                        {
                            _mainUIGrid.Children.Add(_roaControl);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building the options or loading the widget is rethrown as
                    // UNABLE_TO_LAUNCH_SIGN_IN carrying the original message.
                    throw new QBBrowserException(QBBrowserException.QBBrowserErrors.UNABLE_TO_LAUNCH_SIGN_IN,
                                                ex.Message);
                }
            }

            return result;
        }

        public void SetHostingGrid(Grid mainGrid)
        {
            _mainUIGrid = mainGrid;
        }

        public string GetHydratedURL(string plugInUrl)
        {
            return _roaProvider.GetHydratedURL(plugInUrl);
        }

        public AuthProvider GetAuthProvider()
        {
            return _authProvider;
        }

        /// <summary>
        /// Both browser accessors forward to the provider, which returns null until a widget has
        /// been loaded.
        /// </summary>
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
        /// Unlike Authenticate, no token refresh happens here. Null is returned when no token is
        /// held or the provider does not implement IAuthUserIdentity, and getLoggedInUserRealm
        /// below applies the same test.
        /// </summary>
        public string getLoggedInUserName()
        {
            string userName = null;
            IAuthUserIdentity qbdtRoaProvider = _roaProvider as IAuthUserIdentity;
            if (qbdtRoaProvider != null && _authProvider != null && _authProvider.AuthProviderDetails != null &&
                (_authProvider.AuthProviderDetails.OAuthToken != null))
            {
                userName = qbdtRoaProvider.getLoggedInUserName();
            }

            return userName;
        }

        public string getLoggedInUserRealm()
        {
            string realmId = null;
            IAuthUserIdentity qbdtRoaProvider = _roaProvider as IAuthUserIdentity;
            if (qbdtRoaProvider != null && _authProvider != null && _authProvider.AuthProviderDetails != null &&
                (_authProvider.AuthProviderDetails.OAuthToken != null))
            {
                realmId = qbdtRoaProvider.getLoggedInUserRealm();
            }
            return realmId;
        }

    }
}
