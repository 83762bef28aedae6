// Stand-in for RealmMgmtManaged's sign-in (ROA) and request-for-access (RFA) widget and its options. No sign-in
// page here: the widget ends its flow once it is shown, Success when the host settings name a signed-in
// user ([IUS] User) whose company realm is known ([Host] RealmId is read by the caller), else Cancel.
using System;
using System.Windows.Controls;
using SetUp.Utils;
using RealmMgmtManaged.UserManagement;

namespace RealmMgmtManaged
{
    public delegate void DelegateRFAFlowCompleted(RoaStatus status);

    public class RMOptions
    {
        public RMOptions(string windowName) { WindowName = windowName; }
        public string WindowName { get; private set; }
        public string url { get; set; }
        public bool isShowPreROA { get; set; }
        public bool ShowMessageforCancel { get; set; }
        public bool ShowMessageforNonAdmin { get; set; }
        public bool canRMCreateRealm { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowRemindMe { get; set; }
    }

    public class RFAOptions
    {
        public RFAOptions(PointOfNeed pointOfNeed, bool isDelayedRfa, string preRFAURL, bool isSignUpConversion, OfferingRole[] offeringRoles,
            string rfaURL, bool isEducationPopUp, bool isRfaEnabled, BusinessRole businessRole)
        {
            PointOfNeed = pointOfNeed; IsDelayedRfa = isDelayedRfa; PreRFAURL = preRFAURL; IsSignUpConversion = isSignUpConversion;
            OfferingRoles = offeringRoles; RFAURL = rfaURL; IsEducationPopUp = isEducationPopUp; IsRfaEnabled = isRfaEnabled; BusinessRole = businessRole;
        }
        public PointOfNeed PointOfNeed { get; private set; }
        public bool IsDelayedRfa { get; private set; }
        public string PreRFAURL { get; private set; }
        public bool IsSignUpConversion { get; private set; }
        public OfferingRole[] OfferingRoles { get; private set; }
        public string RFAURL { get; private set; }
        public bool IsEducationPopUp { get; private set; }
        public bool IsRfaEnabled { get; private set; }
        public BusinessRole BusinessRole { get; private set; }
    }
}

namespace RealmMgmtManaged.UserManagement
{
    public enum PointOfNeed { QBO_CUST_EMAIL, GENERIC }
    public enum OfferingRole { GENERIC, PAYMENTS, PAYROLL }
    public enum BusinessRole { OWNER, ACCOUNTANT, EMPLOYEE }
}

namespace RealmMgmtManaged.window
{
    public class RFA_PREROA_UC : UserControl
    {
        public RFA_PREROA_UC(RMOptions rmOptions, RFAOptions rfaOptions)
        {
            RMOptions = rmOptions;
            RFAOptions = rfaOptions;
            Loaded += (sender, e) => EndFlow();
        }

        public RMOptions RMOptions { get; private set; }
        public RFAOptions RFAOptions { get; private set; }
        public event DelegateRFAFlowCompleted _cb;

        /// <summary>Once shown, ends the flow: Success when the host settings name a signed-in user, else Cancel.</summary>
        private void EndFlow()
        {
            string user = ManagedCommon.Utils.HostSettings.Read("IUS", "User");
            if (_cb != null) _cb(string.IsNullOrEmpty(user) ? SetUp.Utils.RoaStatus.Cancel : SetUp.Utils.RoaStatus.Success);
        }

        public WebBrowser GetEmbeddedBrowserOfIUS() { return null; }
        public CefSharp.Wpf.ChromiumWebBrowser GetCefBrowserObject() { return null; }
    }
}
