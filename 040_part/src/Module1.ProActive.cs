using System;
using System.Collections.Generic;
using QBProActiveView.AlertTemplates;
using std;

// The proactive-alert lookups Module1.12/13 call and define nowhere: an alert of the proactive configuration by its ID,
// and the IDs of the alerts the host shows in the dashboard.
internal partial class Module1
{
    #region proactive alerts

    /// <summary>The configured alert with the native ID (case ignored); null when none has it.</summary>
    internal static unsafe QBProactiveAlert kgj(sbyte* id)
    {
        QBProactive configuration = QBProActiveConfigurationHolder.GetConfigurationInstance();
        if (configuration == null || configuration.Alerts == null || id == null)
        {
            return null;
        }
        string alertId = new string(id);
        return configuration.Alerts.Find(alert => string.Equals(alert.ID, alertId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The IDs of the configured alerts the host shows in the dashboard (GetAlertVisibilityInDashboard).</summary>
    internal static unsafe List<string> GetVisibleAlerts()
    {
        List<string> visible = new List<string>();
        QBProactive configuration = QBProActiveConfigurationHolder.GetConfigurationInstance();
        if (configuration == null || configuration.Alerts == null)
        {
            return visible;
        }
        AlertName* name = (AlertName*)@new(32uL);
        try
        {
            foreach (QBProactiveAlert alert in configuration.Alerts)
            {
                SetAlertName(name, alert.ID ?? string.Empty);
                if (GetAlertVisibilityInDashboard(name))
                {
                    visible.Add(alert.ID);
                }
            }
        }
        finally
        {
            DestroyString(name);
            delete(name, 32uL);
        }
        return visible;
    }

    #endregion
}
