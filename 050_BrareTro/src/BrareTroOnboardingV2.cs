// The payments onboarding wizard the features bridge (040) launches: the payments identity window in its onboarding
// mode (sign in or sign up, then the sign-up pages, 050's PaymentsIdentityUI), modal over the host's main window,
// with the payment access code the host handed in.
using System.Windows;
using BrareTro.PaymentsIdentity;
using ManagedCommon.Utils.Tracing;

namespace BrareTro
{
    public class BrareTroOnboardingV2
    {
        private static readonly BrareTroOnboardingV2 instance = new BrareTroOnboardingV2();

        public static BrareTroOnboardingV2 Instance
        {
            get { return instance; }
        }

        /// <summary>The payment access information the host hands the wizard.</summary>
        public string PaymentAccessCode { get; set; }

        public void LaunchWizard()
        {
            TraceMessage.Info("Payments onboarding wizard" + (string.IsNullOrEmpty(PaymentAccessCode) ? "" : " with access code"));
            Size size = PaymentsIdentityConfiguration.Instance.GetIdentityWindowSize();
            var ui = new PaymentsIdentityUI(PaymentsIdentityUIMode.UI_PAYMENTS_ONBOARDING, PaymentsIdentityManager.LOGIN_WINDOW_TITLE, size, new Point());
            new System.Windows.Interop.WindowInteropHelper(ui).Owner = new ProxyToQB().GetQBMainWindow();
            ui.ShowDialog();
        }
    }
}
