// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.DashBoard.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the dashboard's view model over the visible alerts; a dismiss click is
// forwarded by the bridge to the host.
using System;
using System.Collections.Generic;
using QBProActiveView.AlertsEngine;

namespace QBProActiveView.DashBoard.ViewModel
{
    public class DashboardViewModel
    {
        public DashboardViewModel(List<string> alertIDs)
        {
            AlertIDs = new List<string>(alertIDs ?? new List<string>());
        }

        public List<string> AlertIDs { get; private set; }

        public event EventHandler<AlertEventArgs> DismissAlertClicked;
    }
}
