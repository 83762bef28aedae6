/*
 * Hosts the sign-in widget used for payments auth and builds hydrated URLs for plugins.
 * LoadWidgetWithCallback must run first: it creates the widget control, wires the caller's login
 * callback into it and hands the control back through the ref parameter, and both browser getters
 * return null until then. GetHydratedURL does not use the widget and scopes the ticket to the
 * company realm only when the user belongs to that realm.
 */
using ROAHelper;
using ROAHelper.Model;
using ROAHelper.Utils;
using ROAHelper.View;
using System;
using System.Windows.Controls;
using CefSharp.Wpf;
using LeftNavigationPane.MyApplications.Model;
using FenriVex.Browser.Utils;

namespace FenriVex.Browser.AuthUtils
{
    class QBDTPaymentAuthRoaProvider : IRoaProvider
    {
        
        private QBBrowserLogger _qblogger = new QBBrowserLogger();
        private IUSWPFUserControl _roaControl;

        public bool LoadWidgetWithCallback(ref UserControl roaControl, object roaOptions, object rfaOptions, object roaCallback)
        {
            IUSOptions iusOptions = null;
            DelegateLoginSuccessful OnSaveOauth = null;
            // Both type checks return false before any control is created, so a wrong argument
            // leaves _roaControl and the ref argument untouched.
            if (roaOptions == null || !(roaOptions is IUSOptions))
            {
                return false;
            }

            if (roaCallback == null || !(roaCallback is DelegateLoginSuccessful ))
            {
                return false;
            }
            iusOptions = (IUSOptions)Convert.ChangeType(roaOptions, typeof(IUSOptions));
            OnSaveOauth = (DelegateLoginSuccessful)Convert.ChangeType(roaCallback, typeof(DelegateLoginSuccessful));
            _roaControl = new IUSWPFUserControl();
            // The caller's delegate is adapted to the widget's callback type, with its return
            // value cast to IUSStatusCode.
            _roaControl._cb += (object sender, OAuthCredentials creds) => { return (ROAHelper.Model.IUSStatusCode)OnSaveOauth(sender, creds); };
            // Options are set before LoadIUSWidget so the widget loads with them.
            _roaControl.IUSOptions = iusOptions;
            _roaControl.LoadIUSWidget();
            
            roaControl = _roaControl;
            
            return true;
        }
        public string GetHydratedURL(string pluginUrl)
        {
            string roaURL = string.Empty;
            string realmId = QIMWrapper.GetRealmId();
            ProxyToQB proxyToQb = new ProxyToQB();
            bool isUserPartOfRealm = proxyToQb.IsUserPartOfRealm();
            _qblogger.Info("pluginUrl " + pluginUrl);
            _qblogger.Info("Realm " + realmId);
            _qblogger.Info("IsUserPartOfRealm " + isUserPartOfRealm.ToString());
            try
            {
                // An empty realm is sent when the user is not part of the realm; realm "123" with
                // membership false sends "".
                string scopedRealm = isUserPartOfRealm ? realmId : "";
                roaURL = IUSHelper.GetHydrationURLWithUnscopedTicket(new IUSOptions(QIMWrapper.GetSignedInUserName()
                                                                            ,false
                                                                            ,null)
                                                                ,pluginUrl 
                                                                ,scopedRealm);
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the method returns an empty string instead of
                // throwing.
                _qblogger.Error("AppshellV2:" + ex.ToString());
            }
            
            return roaURL;
        }

        public WebBrowser GetEmbededBrowser()
        {
            if (_roaControl != null)
                return _roaControl.EmbBrowser;

            return null;
        }

        /**
        * AU-15132 : This method will return the cef object which will help in further process.
        * Old Method i.e GetEmbededBrowser will still point to WebBrowser control which will cause issue after CEF introduction.
        */
        public ChromiumWebBrowser GetCefBrowserObject()
        {
            if (_roaControl != null)
            {
                return _roaControl.EmbBrowserCef;
            }

            return null;
        }
    }
}
