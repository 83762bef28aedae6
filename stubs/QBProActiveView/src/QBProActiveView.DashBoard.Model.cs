// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.DashBoard.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the dashboard's shared model (its alert list, the online backup error and the
// conflict resolution tool's link) that the host refreshes through the bridge.
using System;
using System.Collections.Generic;

namespace QBProActiveView.DashBoard.Model
{
    public class DashboardModel
    {
        private static DashboardModel dashboardModel;

        public static DashboardModel GetDashboardModel()
        {
            if (dashboardModel == null)
            {
                dashboardModel = new DashboardModel();
            }
            return dashboardModel;
        }

        public List<string> AlertIDs { get; private set; } = new List<string>();

        public string OnlineBackupError { get; set; }

        public string ConflictMessage { get; private set; }

        public string ConflictToolUrl { get; private set; }

        public string ConflictToolText { get; private set; }

        public int ConflictLinkAction { get; private set; }

        public int ConflictShowTabIcon { get; private set; }

        public string GetOnlineBackupError()
        {
            return OnlineBackupError;
        }

        public void SetConflictResolutionToolInfo(string conflictMessage, string conflictToolUrl, string conflictToolText, int linkAction, int showTabIcon)
        {
            ConflictMessage = conflictMessage;
            ConflictToolUrl = conflictToolUrl;
            ConflictToolText = conflictToolText;
            ConflictLinkAction = linkAction;
            ConflictShowTabIcon = showTabIcon;
        }

        public void RefreshAlertsListAfterQbProactiveProcess(List<string> alertIDs)
        {
            AlertIDs = new List<string>(alertIDs ?? new List<string>());
        }
    }
}
