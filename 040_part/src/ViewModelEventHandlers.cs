/*
 * Every handler here is a thin forwarder that turns its event arguments into the plain values the
 * exports take and makes one synchronous call to the host on the thread that raised the event.
 * Those values are command names, window constants, alert ids, 0/1 integers for booleans and
 * yyyy-MM-dd strings from ViewModelEventsBridge.Date. Where an arguments object goes as a handle,
 * WithArgsHandle frees the GCHandle as soon as the export returns, so the host may use it only
 * during that call. The transaction loaders also pass a 0/1 flag by reference and copy the host's
 * answer back into the same arguments object. No handler keeps any state between events.
 */
using System;
using System.Windows;
using HBUI.Model;
using QBProActiveView.AlertsEngine;

// The other halves of the bridge's partial event classes: each handler forwards its view model's
// event to the host's FeaturesBridge export that says what happened (ViewModelEventsBridge). Where
// the event's arguments hold what the host reads or fills in (a list, documents, a mail command),
// they go as a handle of the arguments.

partial class CompanyInfoEditViewModelEvent
{
	/// <summary>OK pressed in the company information editor: the host saves the company information.</summary>
	private void OnSaveExecuted(object sender, EventArgs e)
	{
		ViewModelEventsBridge.CompanyInfoEditSaveExecuted();
	}

	/// <summary>The host validates the field's new value.</summary>
	private void OnValidateDataChange(object sender, ValidateDataChangeEventArgs e)
	{
		// Nothing is written back into e, so any verdict the host reaches stays on the host's
		// side.
		ViewModelEventsBridge.CompanyInfoEditValidateDataChange(e.FieldName, e.Value);
	}

	private void OnButtonPressed(object sender, HBUI.Commands.CompanyInfoEditCommandEventArgs e)
	{
		// Only the command's name crosses the boundary, and the host tells the editor's buttons
		// apart by that string.
		ViewModelEventsBridge.CompanyInfoEditButtonPressed(e.CommandName);
	}
}

partial class DocCenterViewModelEvents
{
	private void OnLoadData(object sender, RoutedEventArgs e)
	{
		// All three document windows share DocCenterLoadData and DocCenterCommandExecuted, and
		// only the window constant tells the host which one raised the event: 0 for the document
		// center, 1 for the attach dialog, 2 for the mini document center.
		ViewModelEventsBridge.DocCenterLoadData(ViewModelEventsBridge.DocCenterWindow);
	}

	/// <summary>Both the UI commands and the document item commands come here.</summary>
	private void OnCommandExecuted(object sender, DocCenterUI.Commands.DocCenterCommandEventArgs e)
	{
		// The document count is read from e.DocItems before the call, so the host knows how many
		// documents sit behind the handle; the handle of e is valid only until
		// DocCenterCommandExecuted returns.
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.DocCenterCommandExecuted(ViewModelEventsBridge.DocCenterWindow, e.CommandName, e.DocItems.Count, args));
	}
}

partial class AttachDialogViewModelEvents
{
	private void OnLoadData(object sender, RoutedEventArgs e)
	{
		// This is the same export as the document center's load, told apart by AttachDialogWindow
		// (1).
		ViewModelEventsBridge.DocCenterLoadData(ViewModelEventsBridge.AttachDialogWindow);
	}

	private void OnCommandExecuted(object sender, DocCenterUI.Commands.DocCenterCommandEventArgs e)
	{
		// This is the same round trip as the document center's command, with AttachDialogWindow as
		// the window and e held by a handle for the call only.
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.DocCenterCommandExecuted(ViewModelEventsBridge.AttachDialogWindow, e.CommandName, e.DocItems.Count, args));
	}
}

partial class MiniDocCenterViewModelEvents
{
	private void OnLoadData(object sender, RoutedEventArgs e)
	{
		// This is the same export again, told apart by MiniDocCenterWindow (2).
		ViewModelEventsBridge.DocCenterLoadData(ViewModelEventsBridge.MiniDocCenterWindow);
	}

	private void OnCommandExecuted(object sender, DocCenterUI.Commands.DocCenterCommandEventArgs e)
	{
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.DocCenterCommandExecuted(ViewModelEventsBridge.MiniDocCenterWindow, e.CommandName, e.DocItems.Count, args));
	}
}

partial class MergeVendorsViewModelEvent
{
	/// <summary>The merge window asks for all vendors: the host loads them into the merge entity data.</summary>
	private void OnAllVendorLoadCommandExecute(object sender, EventArgs e)
	{
		// The arguments are not passed on, so the host fills the merge data through its own path.
		ViewModelEventsBridge.MergeVendorsLoadVendors();
	}

	private void OnMergeVendorsCloseCommandExecute(object sender, EventArgs e)
	{
		ViewModelEventsBridge.MergeVendorsWindowClosed();
	}
}

partial class QB1099ViewModelEvent
{
	/// <summary>
	/// Load and Update differ only in the export they call: entityData names the wizard's data set,
	/// and the arguments travel as a handle so the host can read or fill them while the call lasts.
	/// </summary>
	private static void Load(string entityData, EventArgs e)
	{
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.QB1099LoadEntities(entityData, args));
	}

	private static void Update(string entityData, EventArgs e)
	{
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.QB1099UpdateEntities(entityData, args));
	}

	/// <summary>
	/// Each Load/Update pair names one data set, using exactly the names listed on
	/// QB1099LoadEntities: SelectVendor, Vendor, Threshold, Account and AllAccount.
	/// </summary>
	private void OnSelect1099VendorLoadCommandExecute(object sender, EventArgs e) { Load("SelectVendor", e); }
	private void OnSelect1099VendorUpdateCommandExecute(object sender, EventArgs e) { Update("SelectVendor", e); }
	private void OnVendorLoadCommandExecute(object sender, EventArgs e) { Load("Vendor", e); }
	private void OnVendorUpdateCommandExecute(object sender, EventArgs e) { Update("Vendor", e); }
	private void OnThresholdLoadCommandExecute(object sender, EventArgs e) { Load("Threshold", e); }
	private void OnThresholdUpdateCommandExecute(object sender, EventArgs e) { Update("Threshold", e); }
	private void OnAccountLoadCommandExecute(object sender, EventArgs e) { Load("Account", e); }
	private void OnAccountUpdateCommandExecute(object sender, EventArgs e) { Update("Account", e); }
	private void OnAllAccountLoadCommandExecute(object sender, EventArgs e) { Load("AllAccount", e); }
	private void OnAllAccountUpdateCommandExecute(object sender, EventArgs e) { Update("AllAccount", e); }
}

partial class QBBatchDeleteTransactionViewModelEvent
{
	/// <summary>The host loads the transactions dated from..to and answers whether another batch follows.</summary>
	private void OnAllBDTTransactionLoadCommandExecute(object sender, WPFTransactionsCommon.Commands.AllTransactionLoadCmdArgs e)
	{
		// The boolean goes out as a ref int because the export writes its answer into it: true
		// goes in as 1, and if the host sets it to 0 the arguments end with moreToLoad false.
		int moreToLoad = e.moreToLoad ? 1 : 0;
		// partialLoad travels as 0/1, the entity type as its string, and both dates as
		// invariant-culture yyyy-MM-dd text, so the host never sees the local date format.
		ViewModelEventsBridge.BatchDeleteLoadTransactions(ViewModelEventsBridge.Date(e.fromDate), ViewModelEventsBridge.Date(e.toDate), e.partialLoad ? 1 : 0, e._entityType, ref moreToLoad);
		// Copying the answer back after the call lets whoever raised the event read it from the
		// same arguments object once the handler returns.
		e.moreToLoad = moreToLoad != 0;
	}

	private void OnBatchDeleteTransactionCloseCommandExecute(object sender, EventArgs e)
	{
		ViewModelEventsBridge.BatchDeleteWindowClosed();
	}

	private void OnAllEntityLoadCommandExecute(object sender, EventArgs e)
	{
		// Unlike the transaction load, this call takes no arguments; the host loads the entities
		// on its own.
		ViewModelEventsBridge.BatchDeleteLoadEntities();
	}
}

partial class QBExpenseTrackerViewModelEvent
{
	private void OnAllExpenseTrackerLoadCommandExecute(object sender, WPFTransactionsCommon.Commands.AllTransactionLoadCmdArgs e)
	{
		// This is the same 0/1 round trip as the batch delete loader, sent to the expense
		// tracker's export.
		int moreToLoad = e.moreToLoad ? 1 : 0;
		ViewModelEventsBridge.ExpenseTrackerLoadTransactions(ViewModelEventsBridge.Date(e.fromDate), ViewModelEventsBridge.Date(e.toDate), e.partialLoad ? 1 : 0, e._entityType, ref moreToLoad);
		e.moreToLoad = moreToLoad != 0;
	}

	private void OnExpenseTrackerCloseCommandExecute(object sender, EventArgs e)
	{
		ViewModelEventsBridge.ExpenseTrackerWindowClosed();
	}

	private void OnAllVendorLoadCommandExecute(object sender, EventArgs e)
	{
		// The host is only told to load the vendors, and no arguments go with the request.
		ViewModelEventsBridge.ExpenseTrackerLoadVendors();
	}
}

partial class QBMoneyBarViewModelEvent
{
	/// <summary>
	/// The host loads the transactions dated from..to (all of them, or the one type named when
	/// partialLoad is false) into the money bar and answers whether another batch follows.
	/// </summary>
	private void OnAllTransactionLoadCommandExecute(object sender, QBMoneyBar.Commands.QBMoneyBarAllTransactionLoadCmdArgs e)
	{
		// This is the same 0/1 round trip as the batch delete loader: the host's answer ends up in
		// e.moreToLoad.
		int moreToLoad = e.moreToLoad ? 1 : 0;
		ViewModelEventsBridge.MoneyBarLoadTransactions(ViewModelEventsBridge.Date(e.fromDate), ViewModelEventsBridge.Date(e.toDate), e.partialLoad ? 1 : 0, e._entityType, ref moreToLoad);
		e.moreToLoad = moreToLoad != 0;
	}

	private void OnMoneyBarCloseCommandExecute(object sender, EventArgs e)
	{
		ViewModelEventsBridge.MoneyBarClosed();
	}

	private void OnAllCustomerLoadCommandExecute(object sender, EventArgs e)
	{
		// The customers are requested without arguments, just as the vendors are for the expense
		// tracker.
		ViewModelEventsBridge.MoneyBarLoadCustomers();
	}
}

partial class QBMoneyBarEmailCViewModelEvent
{
	/// <summary>The sender carries the command text (the consolidated e-mail's qbw: command).</summary>
	private void OnEmailCCommandExecute(object sender, QBMoneyBar.Commands.EmailCCommandsEventArgs e)
	{
		// The command goes as its integer value. CommandText yields null whenever the sender is
		// not a string, and that null is what the host then receives.
		ViewModelEventsBridge.MoneyBarEmailCCommandExecuted((int)e.Command, ViewModelEventsBridge.CommandText(sender));
	}
}

partial class QBTransactionLeftPaneEvent
{
	/// <summary>The sender carries the command text (e.g. the new-invoice command).</summary>
	private void OnCommandExecuted(object sender, TransactionLeftPane.Commands.ExecutedHomePageCommandEventArgs e)
	{
		// As with the money bar's e-mail command, the enum goes as an integer and the text comes
		// from the sender, which may give null.
		ViewModelEventsBridge.TransactionLeftPaneCommandExecuted((int)e.Command, ViewModelEventsBridge.CommandText(sender));
	}

	private void OnLoadInvoiceData(object sender, RoutedEventArgs e)
	{
		ViewModelEventsBridge.TransactionLeftPaneLoadInvoiceData();
	}
}

partial class QBCalendarViewModelEvents
{
	/// <summary>The user opens a transaction from the calendar: the host opens its form.</summary>
	private void OnCommandExecuted(object sender, QBCalendar.Commands.ExecutedCalendarCommandEventArgs e)
	{
		// The host finds the transaction by its type string and its QBUniqueID, with no date or
		// handle involved.
		ViewModelEventsBridge.CalendarOpenTransaction(e.Transaction.TxnTypeStr, e.Transaction.QBUniqueID);
	}

	/// <summary>The calendar's first load: the host loads the transactions of the months from..to.</summary>
	private void OnLoadCalendarData(object sender, QBCalendar.DataAccess.FromToMonthEventArgs e)
	{
		// The request name tells the host which of the three calendar loads this is, because all
		// three share CalendarLoadData.
		ViewModelEventsBridge.CalendarLoadData("FromToMonth", ViewModelEventsBridge.Date(e.FromMonth), ViewModelEventsBridge.Date(e.ToMonth));
	}

	private void OnLoadCalendarDataForMonthDuringNavigate(object sender, QBCalendar.DataAccess.MonthEventArgs e)
	{
		// A single month goes out as both ends of the range, so the host receives the same
		// yyyy-MM-dd string twice.
		ViewModelEventsBridge.CalendarLoadData("MonthNavigate", ViewModelEventsBridge.Date(e.Month), ViewModelEventsBridge.Date(e.Month));
	}

	private void OnLoadCalendarDataForMonthsDuringNavigate(object sender, QBCalendar.DataAccess.FromToMonthEventArgs e)
	{
		// Several months during navigation are sent as a range, as on the first load, under their
		// own request name.
		ViewModelEventsBridge.CalendarLoadData("MonthsNavigate", ViewModelEventsBridge.Date(e.FromMonth), ViewModelEventsBridge.Date(e.ToMonth));
	}
}

partial class QBMaintenanceAlertViewModelEvents
{
	private void OnDismissAlertClicked(object sender, AlertEventArgs e)
	{
		// The three alert buttons share one export, and the action string ("Dismiss", "Ignore" or
		// "RemindLater") tells them apart.
		ViewModelEventsBridge.MaintenanceAlertClicked("Dismiss", e.AlertID);
	}

	private void OnIgnoreAlertClicked(object sender, AlertEventArgs e)
	{
		ViewModelEventsBridge.MaintenanceAlertClicked("Ignore", e.AlertID);
	}

	private void OnRemindAlertLaterClicked(object sender, AlertEventArgs e)
	{
		ViewModelEventsBridge.MaintenanceAlertClicked("RemindLater", e.AlertID);
	}
}

partial class QBComplianceAlertViewModelEvents
{
	private void OnDismissAlertClicked(object sender, AlertEventArgs e)
	{
		// This mirrors the maintenance alerts with the same three action strings, sent to the
		// compliance export instead.
		ViewModelEventsBridge.ComplianceAlertClicked("Dismiss", e.AlertID);
	}

	private void OnIgnoreAlertClicked(object sender, AlertEventArgs e)
	{
		ViewModelEventsBridge.ComplianceAlertClicked("Ignore", e.AlertID);
	}

	private void OnRemindAlertLaterClicked(object sender, AlertEventArgs e)
	{
		ViewModelEventsBridge.ComplianceAlertClicked("RemindLater", e.AlertID);
	}
}

partial class QBDiagnosticsDashboardViewModelEvents
{
	private void OnDismissAlertClicked(object sender, AlertEventArgs e)
	{
		// The dashboard has only a dismiss action, so its export takes the alert id alone.
		ViewModelEventsBridge.DashboardAlertDismissed(e.AlertID);
	}
}

partial class QBEmailCmdHandler
{
	private void OnQBEmailCmd(object sender, WpfQBMailEdit.QBEMailCmdArgs e)
	{
		// The export itself serves as the callback and receives the handle of e directly, valid
		// only during the call.
		ViewModelEventsBridge.WithArgsHandle(e, ViewModelEventsBridge.QBEmailCommand);
	}
}

partial class QBSendFormCmdHandler
{
	private void OnQBSendFormCmd(object sender, WPFQBSendForms.QBSendFormCmdArgs e)
	{
		ViewModelEventsBridge.WithArgsHandle(e, ViewModelEventsBridge.QBSendFormCommand);
	}

	private void OnQBEmailUpdateNameInfoCmd(object sender, WpfQBMailEdit.EmailMessage.QBEMailUpdateNameCmdArgs e)
	{
		// 0 marks the single e-mail message's arguments; the group message's handler below passes
		// 1 to the same export.
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.QBEmailUpdateNameInfo(0, args));
	}

	private void OnQBGroupEmailUpdateNameInfoCmd(object sender, WpfQBMailEdit.GroupEmailMessage.QBEMailUpdateNameCmdArgs e)
	{
		ViewModelEventsBridge.WithArgsHandle(e, args => ViewModelEventsBridge.QBEmailUpdateNameInfo(1, args));
	}
}

partial class QBTemplateCmdHandler
{
	private void OnQBTemplateCmd(object sender, WpfQBTemplateEditor.QBETemplateCmdArgs e)
	{
		// As with the e-mail and send-form commands, the template editor's arguments reach the
		// host only as a handle that lasts for the call.
		ViewModelEventsBridge.WithArgsHandle(e, ViewModelEventsBridge.QBTemplateCommand);
	}
}
