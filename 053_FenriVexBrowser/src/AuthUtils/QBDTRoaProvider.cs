/*
 * Supplies a WPF sign-in widget control and builds authenticated plugin URLs. GetControl or
 * LoadWidgetWithCallback stores the control in the shared _roaControl field, which
 * GetEmbededBrowser and Track then read. Until one of those two runs, GetEmbededBrowser returns
 * null and Track does nothing. GetHydratedURL works on its own, using the signed-in user name and
 * realm id.
 */
using System;
using System.Windows.Controls;
using FenriVex.Browser.Utils;
using ROAHelper;
using ROAHelper.Model;
using ROAHelper.Utils;
using ROAHelper.View;

namespace FenriVex.Browser.AuthUtils
{
    internal class QBDTRoaProvider : IRoaProvider
    {

        ROAHelper.View.IUSWPFUserControl _roaControl;
        QBBrowserLogger _qblogger = new QBBrowserLogger();
        public UserControl GetControl()
        {
            _roaControl = new IUSWPFUserControl();
            return _roaControl;
        }

        public bool LoadWidgetWithCallback(UserControl roaControl, IUSOptions iusOptions, DelegateLoginSuccessful SaveOauth)
        {
            _roaControl = (IUSWPFUserControl)roaControl;
            // The lambda casts SaveOauth's result to the widget's status code type; each call adds
            // another handler, so loading the same control twice subscribes SaveOauth twice.
            _roaControl._cb += (s, creds) => (ROAHelper.IUSStatusCode)SaveOauth(s, creds);
            _roaControl.IUSOptions = iusOptions;
            _roaControl.LoadIUSWidget();
            return true;

        }

        public string GetHydratedURL(string pluginUrl)
        {
            string mUrl = string.Empty;
            string QID = LeftNavigationPane.MyApplications.Model.QIMWrapper.GetRealmId();
            var proxy = new ProxyToQB();
            bool isPartOfRealm = proxy.IsUserPartOfRealm();
            _qblogger.Info("pluginUrl "+ pluginUrl);
            _qblogger.Info("Realm "+QID);
            _qblogger.Info("IsUserPartOfRealm "+isPartOfRealm.ToString());
            try
            {
                // The realm id is passed only when the user belongs to that realm; otherwise an
                // empty id is sent.
                string dynamicQid = isPartOfRealm ?QID : "";

                mUrl = ROAHelper.Utils.IUSHelper.GetHydrationURLWithUnscopedTicket(
                    new IUSOptions(LeftNavigationPane.MyApplications.Model.QIMWrapper.GetSignedInUserName(), false, null),
                    pluginUrl, dynamicQid
                    );
            }
            catch (Exception e)
            {
                // Failures are logged and the empty string is returned instead of throwing.
                _qblogger.Error("AppshellV2:" + e.ToString());
            }

            return mUrl;
        }
        public WebBrowser GetEmbededBrowser()
        {
            
            if(_roaControl!=null)
                return _roaControl.EmbBrowser;

            return null;
        }

        public void Track(string pluginId)
        {
            if (_roaControl != null)
                _roaControl.ROAOptions = new ROAOptions(pluginId, "");
        }
    }
}
