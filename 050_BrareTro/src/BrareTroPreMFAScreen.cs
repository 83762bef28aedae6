// The payments pre-MFA screen (the notice shown to the payments user before multi-factor sign-in is required) and the
// values the features bridge (040) reads around it: the payments user's e-mail and auth id (kept by the payments
// identity in the user's preferences) and Windows user name, the screen's status and its lock in a multi-user company
// (company preferences, as the MMA status and its lock).
using System;
using System.Windows;
using System.Windows.Controls;
using BrareTro.PaymentsIdentity;

namespace BrareTro
{
    public class BrareTroPreMFAScreen
    {
        private const string PREMFA_STATUS_KEY = "PAYMENTS_PREMFA_STATUS";
        private const string PREMFA_LOCK_KEY = "PAYMENTS_PREMFA_STATUS_LOCK";

        private static readonly BrareTroPreMFAScreen instance = new BrareTroPreMFAScreen();
        private readonly ProxyToQB proxyToQb = new ProxyToQB();
        private string paymentEmail = string.Empty;
        private string paymentAuthId = string.Empty;
        private string paymentUserName = string.Empty;

        public static BrareTroPreMFAScreen Instance
        {
            get { return instance; }
        }

        /// <summary>Forgets the payments user read last.</summary>
        public void InitializePaymentUserInfo()
        {
            paymentEmail = paymentAuthId = paymentUserName = string.Empty;
        }

        /// <summary>Reads the payments user of this company user; false when there is none.</summary>
        public bool GetPaymentUserInfo()
        {
            PaymentsIdentityStorage storage = PaymentsIdentityStorage.Instance;
            paymentEmail = storage.ReadUserKeyValueFromDB(PaymentsIdentityManager.PAYMENTS_USER_EMAIL_ID) ?? string.Empty;
            paymentAuthId = storage.ReadUserKeyValueFromDB(PaymentsIdentityManager.PAYMENTS_USER_AUTH_ID) ?? string.Empty;
            paymentUserName = proxyToQb.GetCurrentUserName() ?? string.Empty;
            return paymentEmail.Length != 0;
        }

        public string GetPaymentEmailAddress() { return paymentEmail; }

        public string GetPaymentAuthId() { return paymentAuthId; }

        public string GetPaymentUserName() { return paymentUserName; }

        /// <summary>Shows the notice for the payments user (e-mail) of the licence, modal over the host's main window.</summary>
        public static void ShowPreMFAScreenForPayments(string paymentEmail, string license)
        {
            var text = new TextBlock
            {
                Margin = new Thickness(16),
                TextWrapping = TextWrapping.Wrap,
                Text = "Payments sign-in for " + paymentEmail + " (licence " + license + ") will soon need a second verification step (multi-factor authentication).",
            };
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, Margin = new Thickness(16), HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(text);
            var window = new Window { Title = PaymentsIdentityManager.LOGIN_WINDOW_TITLE, Width = 460, Height = 220, Content = panel };
            ok.Click += (s, e) => window.Close();
            new System.Windows.Interop.WindowInteropHelper(window).Owner = Instance.proxyToQb.GetQBMainWindow();
            window.ShowDialog();
        }

        public void WritePPreMFAStatusToDB(string status)
        {
            PaymentsIdentityStorage.Instance.WriteSharedKeyValueToDB(PREMFA_STATUS_KEY, status);
        }

        public string ReadPPreMFAStatusFromDB()
        {
            return PaymentsIdentityStorage.Instance.ReadSharedKeyValueFromDB(PREMFA_STATUS_KEY);
        }

        /// <summary>The pre-MFA lock of a multi-user company: taken when free or already this user's.</summary>
        public bool AcquireRowLockForPaymentsPreMFA()
        {
            PaymentsIdentityStorage storage = PaymentsIdentityStorage.Instance;
            string owner = storage.ReadSharedKeyValueFromDB(PREMFA_LOCK_KEY);
            string me = proxyToQb.GetCurrentUserName();
            if (!string.IsNullOrEmpty(owner) && !owner.Equals(me, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            storage.WriteSharedKeyValueToDB(PREMFA_LOCK_KEY, me);
            return true;
        }

        public void ReleaseRowLockForPaymentsPreMFA()
        {
            PaymentsIdentityStorage.Instance.WriteSharedKeyValueToDB(PREMFA_LOCK_KEY, "");
        }
    }
}
