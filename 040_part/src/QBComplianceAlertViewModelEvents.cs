/*
 * Keeps one lazily created instance. Its dismiss, ignore and remind-later handlers are attached to
 * each compliance alerts view model passed in.
 */
using QBProActiveView.Alerts.ViewModel;
using QBProActiveView.AlertsEngine;

partial class QBComplianceAlertViewModelEvents
{
	private static QBComplianceAlertViewModelEvents Instance = null;

	private QBComplianceAlertViewModelEvents()
	{

	}

	public static QBComplianceAlertViewModelEvents getInstance()
	{
		if (Instance == null)
		{
			Instance = new QBComplianceAlertViewModelEvents();
		}
		return Instance;
	}

	/// <summary>
	/// Each call adds all three handlers again, so passing the same view model twice makes every
	/// click be handled twice.
	/// </summary>
	public void SetAlertsViewModelEvent(ComplianceAlertsViewModel complianceAlertsViewModel)
	{
		complianceAlertsViewModel.DismissAlertClicked += OnDismissAlertClicked;
		complianceAlertsViewModel.IgnoreAlertClicked += OnIgnoreAlertClicked;
		complianceAlertsViewModel.RemindAlertLaterClicked += OnRemindAlertLaterClicked;
	}
};
