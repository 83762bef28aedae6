// Stands in for LeftNavigationPane: the left pane's sections (balances, shortcuts, alerts, open windows, reports,
// my applications) whose models the features bridge (040) hands on. Declarations only so far; the members 040 calls
// come next.
namespace LeftNavigationPane.Balances.Model
{
    public class AccountDetails
    {
    }

    public static class AccountBalancesFactory
    {
    }
}

namespace LeftNavigationPane.QBShortCuts.Model
{
    public class ShortcutItem
    {
    }

    public static class QBShortcutsFactory
    {
    }
}

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    public static class AlertsAndNotificationsFactory
    {
    }
}

namespace LeftNavigationPane.LeftPaneCommon.ViewModel
{
    public static class LeftNavPaneBuilder
    {
    }
}

namespace LeftNavigationPane.MyApplications.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LeftNavigationPane.OpenWindows.Model
{
    public class OpenWindowsModel
    {
    }
}

namespace LeftNavigationPane.Reports.Model
{
    public static class ReportsPanefactory
    {
    }
}

namespace LeftNavigationPane.Utils
{
    public static class LoginStateFactory
    {
    }

    public class LoginState
    {
    }

    public static class IPPCommandHelper
    {
    }
}
