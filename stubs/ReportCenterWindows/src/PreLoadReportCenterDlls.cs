// Stand-in for the preloaded Report Center (the product's WPF screen with its web content and page analytics is not
// here): no page opens and nothing is sent; each navigation and tracking call is recorded (ScreenCalls.log). Its view
// is an empty control, made when the host's child window first shows it.
using System.Windows;
using System.Windows.Controls;

namespace ReportCenter
{
    public class PreLoadReportCenterDlls
    {
        private object view;

        public static PreLoadReportCenterDlls Instance { get; } = new PreLoadReportCenterDlls();

        public UIElement GetView() => (UIElement)(view ?? (view = new UserControl()));

        public void NavigateURL(string url) => ScreenCalls.Record("PreLoadReportCenterDlls.NavigateURL", url);

        public void UseQaTrackingURL() => ScreenCalls.Record("PreLoadReportCenterDlls.UseQaTrackingURL");

        public void TrackPage(string pageName, string productName)
            => ScreenCalls.Record("PreLoadReportCenterDlls.TrackPage", pageName, productName);

        public void TrackPageWithVisitorID(string pageName, string productName, string visitorId)
            => ScreenCalls.Record("PreLoadReportCenterDlls.TrackPageWithVisitorID", pageName, productName, visitorId);

        public void TrackCustomLink(string linkName, string productName)
            => ScreenCalls.Record("PreLoadReportCenterDlls.TrackCustomLink", linkName, productName);

        public void TrackEvent(string eventName, string eventOutcome, string detail, string productName)
            => ScreenCalls.Record("PreLoadReportCenterDlls.TrackEvent", eventName, eventOutcome, detail, productName);
    }
}
