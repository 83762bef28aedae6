/*
 * Provides one lazily created instance that attaches its dismiss-alert handler to any dashboard
 * view model given to it. The private constructor forces callers to go through getInstance.
 */
using QBProActiveView.DashBoard.ViewModel;
using QBProActiveView.AlertsEngine;

partial class QBDiagnosticsDashboardViewModelEvents
{
	private static QBDiagnosticsDashboardViewModelEvents Instance = null;

	private QBDiagnosticsDashboardViewModelEvents()
	{

	}

	public static QBDiagnosticsDashboardViewModelEvents getInstance()
	{
		if (Instance == null)
		{
			Instance = new QBDiagnosticsDashboardViewModelEvents();
		}
		return Instance;
	}

	public void SetDashboardViewModelEvent(DashboardViewModel dashboardViewModel)
	{
		 dashboardViewModel.DismissAlertClicked += OnDismissAlertClicked;
	}
};
