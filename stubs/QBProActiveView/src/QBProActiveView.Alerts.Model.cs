// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.Alerts.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the shared model of the active (visible) maintenance alerts.
using System;
using System.Collections.Generic;

namespace QBProActiveView.Alerts.Model
{
    public class ActiveAlertsModel
    {
        private static ActiveAlertsModel activeAlertsModel;

        public static ActiveAlertsModel GetActiveAlertsModel()
        {
            if (activeAlertsModel == null)
            {
                activeAlertsModel = new ActiveAlertsModel();
            }
            return activeAlertsModel;
        }

        public List<string> AlertIDs { get; private set; } = new List<string>();

        public void RefreshAlertsListAfterQbProactiveStart(List<string> alertIDs)
        {
            AlertIDs = new List<string>(alertIDs ?? new List<string>());
        }
    }
}
