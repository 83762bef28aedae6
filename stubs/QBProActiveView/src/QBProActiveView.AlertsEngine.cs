// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.AlertsEngine): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the alerts generator that builds the dashboard's view model from the visible
// alerts, the load reasons, and the arguments the alert view models' click events carry.
using System;
using System.Collections.Generic;
using QBProActiveView.DashBoard.ViewModel;

namespace QBProActiveView.AlertsEngine
{
    public class AlertsControl
    {
        public const int QBPA_ALERTS_INITIAL_DASHBOARD_LOAD = 1;
    }

    /// <summary>The alert a dismiss, ignore or remind-later click was made on.</summary>
    public class AlertEventArgs : EventArgs
    {
        public AlertEventArgs(string alertID)
        {
            AlertID = alertID;
        }

        public string AlertID { get; private set; }
    }

    public class AlertsGenerator
    {
        private readonly DashboardViewModel dashboardViewModel;

        /// <summary>Set by the host before it reads the mode-specific thresholds and types of an alert.</summary>
        public static bool IsMultiUserMode { get; set; }

        public AlertsGenerator(int loadReason, List<string> alertIDs)
        {
            LoadReason = loadReason;
            dashboardViewModel = new DashboardViewModel(alertIDs);
        }

        public int LoadReason { get; private set; }

        public DashboardViewModel GetDashboardViewModel()
        {
            return dashboardViewModel;
        }
    }
}
