// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.Alerts.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the maintenance and compliance alert view models, whose dismiss, ignore and
// remind-later clicks the bridge forwards to the host.
using System;
using System.Collections.Generic;
using QBProActiveView.AlertsEngine;

namespace QBProActiveView.Alerts.ViewModel
{
    public class AlertsViewModel
    {
        public event EventHandler<AlertEventArgs> DismissAlertClicked;

        public event EventHandler<AlertEventArgs> IgnoreAlertClicked;

        public event EventHandler<AlertEventArgs> RemindAlertLaterClicked;
    }

    public class ComplianceAlertsViewModel
    {
        public event EventHandler<AlertEventArgs> DismissAlertClicked;

        public event EventHandler<AlertEventArgs> IgnoreAlertClicked;

        public event EventHandler<AlertEventArgs> RemindAlertLaterClicked;
    }
}
