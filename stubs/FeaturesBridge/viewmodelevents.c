/* Stands in for FeaturesBridge.DLL: the functions the features bridge's event classes (040's *ViewModelEvent(s)
   and *CmdHandler classes) call when a screen's view model raises an event for the host (load requests, commands,
   saved notes and to-dos, closed windows, alert clicks). The host and its screens are not here: each call is recorded in HostCalls.log
   (LogFolder setting) with its arguments. Arguments handed over as a managed object's handle are recorded as "args"
   (null: "-"); the host's answers through them (more to load, a task done, a new customer) are not given. */
#include "hostsettings.h"
#include <stdio.h>

static void record(const char* name, const char* detail)
{
    char line[8192];
    snprintf(line, sizeof line, "FeaturesBridge %s %s", name, detail ? detail : "");
    host_log_call(line);
}

static const char* text(const char* s) { return s ? s : ""; }
static const char* handed(const void* args) { return args ? "args" : "-"; }

static void record_args(const char* name, const void* args) { record(name, handed(args)); }

static void record_text_args(const char* name, const char* s, const void* args)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%s %s", text(s), handed(args));
    record(name, detail);
}

static void record_int_args(const char* name, int n, const void* args)
{
    char detail[64];
    snprintf(detail, sizeof detail, "%d %s", n, handed(args));
    record(name, detail);
}

static void record_int_text(const char* name, int n, const char* s)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%d %s", n, text(s));
    record(name, detail);
}

/* Company information editor (HomeBase). */
void CompanyInfoEditSaveExecuted(void) { record("CompanyInfoEditSaveExecuted", NULL); }
void CompanyInfoEditValidateDataChange(const char* fieldName, const char* value)
{
    char detail[8200];
    snprintf(detail, sizeof detail, "%s %s", text(fieldName), text(value));
    record("CompanyInfoEditValidateDataChange", detail);
}
void CompanyInfoEditButtonPressed(const char* commandName) { record("CompanyInfoEditButtonPressed", commandName); }

/* Doc Center windows: window 0 the Doc Center, 1 the attach dialog, 2 the mini Doc Center. */
void DocCenterLoadData(int window) { record_int_text("DocCenterLoadData", window, NULL); }
void DocCenterCommandExecuted(int window, const char* command, int docCount, void* args)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%d %s %d %s", window, text(command), docCount, handed(args));
    record("DocCenterCommandExecuted", detail);
}

/* A transaction load request: dates yyyy-mm-dd; *moreToLoad is the host's answer, left as the screen sent it. */
static void record_load(const char* name, const char* fromDate, const char* toDate, int partialLoad, const char* entityType)
{
    char detail[4300];
    snprintf(detail, sizeof detail, "%s %s %d %s", text(fromDate), text(toDate), partialLoad, text(entityType));
    record(name, detail);
}

/* Merge vendors, batch delete and expense tracker windows. */
void MergeVendorsLoadVendors(void) { record("MergeVendorsLoadVendors", NULL); }
void MergeVendorsWindowClosed(void) { record("MergeVendorsWindowClosed", NULL); }
void BatchDeleteLoadTransactions(const char* fromDate, const char* toDate, int partialLoad, const char* entityType, int* moreToLoad)
{
    record_load("BatchDeleteLoadTransactions", fromDate, toDate, partialLoad, entityType);
    (void)moreToLoad;
}
void BatchDeleteLoadEntities(void) { record("BatchDeleteLoadEntities", NULL); }
void BatchDeleteWindowClosed(void) { record("BatchDeleteWindowClosed", NULL); }
void ExpenseTrackerLoadTransactions(const char* fromDate, const char* toDate, int partialLoad, const char* entityType, int* moreToLoad)
{
    record_load("ExpenseTrackerLoadTransactions", fromDate, toDate, partialLoad, entityType);
    (void)moreToLoad;
}
void ExpenseTrackerLoadVendors(void) { record("ExpenseTrackerLoadVendors", NULL); }
void ExpenseTrackerWindowClosed(void) { record("ExpenseTrackerWindowClosed", NULL); }

/* 1099 wizard: entityData names the wizard's data set. */
void QB1099LoadEntities(const char* entityData, void* args) { record_text_args("QB1099LoadEntities", entityData, args); }
void QB1099UpdateEntities(const char* entityData, void* args) { record_text_args("QB1099UpdateEntities", entityData, args); }

/* Money bar. */
void MoneyBarLoadTransactions(const char* fromDate, const char* toDate, int partialLoad, const char* entityType, int* moreToLoad)
{
    record_load("MoneyBarLoadTransactions", fromDate, toDate, partialLoad, entityType);
    (void)moreToLoad;
}
void MoneyBarLoadCustomers(void) { record("MoneyBarLoadCustomers", NULL); }
void MoneyBarClosed(void) { record("MoneyBarClosed", NULL); }
void MoneyBarEmailCCommandExecuted(int command, const char* qbCommand) { record_int_text("MoneyBarEmailCCommandExecuted", command, qbCommand); }

/* Transaction left pane. */
void TransactionLeftPaneCommandExecuted(int command, const char* qbCommand) { record_int_text("TransactionLeftPaneCommandExecuted", command, qbCommand); }
void TransactionLeftPaneLoadInvoiceData(void) { record("TransactionLeftPaneLoadInvoiceData", NULL); }

/* Calendar: request FromToMonth, MonthNavigate or MonthsNavigate with the months' first days. */
void CalendarOpenTransaction(const char* txnType, const char* qbUniqueId)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%s %s", text(txnType), text(qbUniqueId));
    record("CalendarOpenTransaction", detail);
}
void CalendarLoadData(const char* request, const char* fromMonth, const char* toMonth)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%s %s %s", text(request), text(fromMonth), text(toMonth));
    record("CalendarLoadData", detail);
}

/* Proactive alerts: action Dismiss, Ignore or RemindLater. */
static void record_alert(const char* name, const char* action, const char* alertId)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%s %s", text(action), text(alertId));
    record(name, detail);
}
void MaintenanceAlertClicked(const char* action, const char* alertId) { record_alert("MaintenanceAlertClicked", action, alertId); }
void ComplianceAlertClicked(const char* action, const char* alertId) { record_alert("ComplianceAlertClicked", action, alertId); }
void DashboardAlertDismissed(const char* alertId) { record("DashboardAlertDismissed", alertId); }

/* E-mail editor, send forms and template editor commands: group 0 an e-mail message, 1 a group e-mail. */
void QBEmailCommand(void* args) { record_args("QBEmailCommand", args); }
void QBSendFormCommand(void* args) { record_args("QBSendFormCommand", args); }
void QBEmailUpdateNameInfo(int group, void* args) { record_int_args("QBEmailUpdateNameInfo", group, args); }
void QBTemplateCommand(void* args) { record_args("QBTemplateCommand", args); }

/* Payment center: rest 0 the first load, 1 the rest of the data. */
void PaymentCenterCommandExecuted(int command, const char* qbCommand) { record_int_text("PaymentCenterCommandExecuted", command, qbCommand); }
void PaymentItemPropertyChanged(long long custRecNum, const char* propertyName)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%lld %s", custRecNum, text(propertyName));
    record("PaymentItemPropertyChanged", detail);
}
void PaymentCenterSizeChanged(double width, double height)
{
    char detail[96];
    snprintf(detail, sizeof detail, "%g %g", width, height);
    record("PaymentCenterSizeChanged", detail);
}
void PaymentCenterLoadData(int rest) { record_int_text("PaymentCenterLoadData", rest, NULL); }

/* To-do center, sticky note, setup tasks. */
/* toDo: the native ToDoModel (recorded as "args"); toDoId -1 for a new to-do. */
void ToDoSaved(void* toDo, int toDoId, int isNew)
{
    char detail[64];
    snprintf(detail, sizeof detail, "%d %d %s", toDoId, isNew, handed(toDo));
    record("ToDoSaved", detail);
}
void ToDoDeleted(void* toDo, int toDoId) { record_int_args("ToDoDeleted", toDoId, toDo); }
static void record_note(const char* name, const char* note, int startX, int startY, int width, int height)
{
    char detail[4200];
    snprintf(detail, sizeof detail, "%d %d %d %d %s", startX, startY, width, height, text(note));
    record(name, detail);
}
void StickyNoteSaved(const char* note, int startX, int startY, int width, int height) { record_note("StickyNoteSaved", note, startX, startY, width, height); }
void StickyNoteClosed(const char* note, int startX, int startY, int width, int height) { record_note("StickyNoteClosed", note, startX, startY, width, height); }
void SetUpTasksLoadData(void) { record("SetUpTasksLoadData", NULL); }
/* A setup task with its entries (XML); *succeeded is the host's answer, left as the screen sent it. */
void SetUpTaskCommandExecuted(const char* taskName, const char* data, int* succeeded)
{
    char detail[8000];
    snprintf(detail, sizeof detail, "%s %s", text(taskName), text(data));
    record("SetUpTaskCommandExecuted", detail);
    (void)succeeded;
}

/* Lead Center: args is the native ConvertCustomerCommandEventArgs (the host answers through SetCustomerRecNum ...). */
void LeadCenterLoadData(void) { record("LeadCenterLoadData", NULL); }
void LeadConvertCustomer(void* args) { record_args("LeadConvertCustomer", args); }
void LeadCenterSetFocusOnParent(void) { record("LeadCenterSetFocusOnParent", NULL); }
