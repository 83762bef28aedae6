/*
 * Creates the RFA_PREROA_UC sign-in control for QBDTAuth and answers identity and hydration
 * queries from QIMWrapper. LoadWidgetWithCallback keeps the control it creates so that the
 * embedded-browser accessors can reach it later; before that, they return null. GetHydratedURL
 * adds a sign-in ticket to a plug-in URL and passes the realm only when the current user belongs
 * to it.
 */
using System;
using System.Runtime.Remoting;
using System.Windows;
using System.Windows.Controls;
using ROAHelper.Model;
using FenriVex.Browser.Utils;
using RealmMgmtManaged;
using RealmMgmtManaged.window;
using RealmMgmtManaged.UserManagement;
using FenriVex.Browser.AuthUtils;
using LeftNavigationPane.MyApplications.Model;

namespace FenriVex.Browser.AuthUtils
{
    class QBDTAuthRoaProvider : IRoaProvider, IAuthUserIdentity
    {
        /// <summary>
        /// Holds the most recently created control, and each successful LoadWidgetWithCallback
        /// replaces it.
        /// </summary>
        private RFA_PREROA_UC _roaControl;
        private QBBrowserLogger _qblogger = new QBBrowserLogger();

        /// <summary>
        /// IRoaProvider types these arguments as object, so each is checked against its concrete
        /// type; a null or mistyped argument returns false, creates nothing and leaves roaControl
        /// untouched. On success the callback is subscribed to the control's _cb event, and the
        /// control is returned through the ref parameter for the caller to place in its layout.
        /// </summary>
        public bool LoadWidgetWithCallback(ref UserControl roaControl, object roaOptions, object rfaOption, object roaCallback)
        {
            RMOptions params_RMOptions = null;
            DelegateRFAFlowCompleted roaEventhandler = null;
            RFAOptions params_RFAOptions = null;
            /* For whichever calling from SetUpModule, the objects are null. 
             * In that case just exit without invoking the preroa. */
            if (roaOptions == null || !(roaOptions is RMOptions))
                return false;

            if (roaCallback == null || !(roaCallback is DelegateRFAFlowCompleted))
                return false;

            if (rfaOption == null || !(rfaOption is RFAOptions))
                return false;

            params_RMOptions = (RMOptions)Convert.ChangeType(roaOptions, typeof(RMOptions));
            roaEventhandler = ((DelegateRFAFlowCompleted)Convert.ChangeType(roaCallback, typeof(DelegateRFAFlowCompleted)));
            params_RFAOptions = ((RFAOptions)Convert.ChangeType(rfaOption, typeof(RFAOptions)));
            _roaControl = new RFA_PREROA_UC(params_RMOptions, params_RFAOptions);
            _roaControl._cb += roaEventhandler;

            roaControl = _roaControl;

            return true;
        }

        public string GetHydratedURL(string pluginUrl)
        {
            string hydratedUrl = string.Empty;
            // These lookups sit outside the try block, so a failure in them propagates to the
            // caller instead of being logged.
            string realmId = QIMWrapper.GetRealmId();
            ProxyToQB qbproxy = new ProxyToQB();
            bool isUserPartOfRealm = qbproxy.IsUserPartOfRealm();
            _qblogger.Info("pluginUrl " + pluginUrl);
            _qblogger.Info("Realm " + realmId);
            _qblogger.Info("IsUserPartOfRealm " + isUserPartOfRealm);
            try
            {
                // Example: realm "R1" with isUserPartOfRealm false passes an empty string, so no
                // realm goes into the hydration call.
                string realm4ius = isUserPartOfRealm ? realmId : "";
                hydratedUrl = ROAHelper.Utils.IUSHelper.GetHydrationURLWithUnscopedTicket(new IUSOptions(QIMWrapper.GetSignedInUserName(), false, null), pluginUrl, realm4ius);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the empty string is returned, so callers must
                // treat an empty result as no hydrated URL.
                _qblogger.Error("AppshellV2:" + ex.ToString());
            }
            return hydratedUrl;
        }

        public System.Windows.Controls.WebBrowser GetEmbededBrowser()
        {
            if (_roaControl != null)
            {
                return _roaControl.GetEmbeddedBrowserOfIUS();
            }

            return null;
        }

        public CefSharp.Wpf.ChromiumWebBrowser GetCefBrowserObject()
        {
            if (_roaControl != null)
            {
                return _roaControl.GetCefBrowserObject();
            }

            return null;
        }

        /// <summary>
        /// Both identity methods read QIMWrapper directly with no login check; QBDTAuth guards them
        /// behind its token test.
        /// </summary>
        public string getLoggedInUserName()
        {
            return QIMWrapper.GetSignedInUserName();
        }

        public string getLoggedInUserRealm()
        {
            return QIMWrapper.GetRealmId();
        }
    }
}
