/*
 * Holds one lazily created instance that wires its dismiss, ignore and remind-later handlers into
 * each alerts view model handed to SetAlertsViewModelEvent.
 */
using QBProActiveView.Alerts.ViewModel;
using QBProActiveView.AlertsEngine;

partial class QBMaintenanceAlertViewModelEvents
{
	private static QBMaintenanceAlertViewModelEvents Instance = null;

	private QBMaintenanceAlertViewModelEvents()
	{
		
	}

	public static QBMaintenanceAlertViewModelEvents getInstance()
	{
		if(Instance == null)
		{
			Instance = new QBMaintenanceAlertViewModelEvents();
		}
		return Instance;
	}

	/// <summary>
	/// Repeating this call for one view model adds duplicate handlers, so each click would run its
	/// handler twice.
	/// </summary>
	public void SetAlertsViewModelEvent(AlertsViewModel alertsViewModel)
	{
		alertsViewModel.DismissAlertClicked += OnDismissAlertClicked;
		alertsViewModel.IgnoreAlertClicked += OnIgnoreAlertClicked;
		alertsViewModel.RemindAlertLaterClicked += OnRemindAlertLaterClicked;
	}
};
