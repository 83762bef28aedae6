using System;
using System.Runtime.InteropServices;

/// <summary>
/// The host's FeaturesBridge exports that the event classes (the *ViewModelEvent(s) classes and the
/// *CmdHandler classes) forward the view models' events to. Like Module1's FeaturesBridge imports
/// they use Cdecl; strings go as the host's narrow strings. Where an event's arguments hold what the
/// host reads or fills in (a list, documents, a mail command), they go as the handle of the managed
/// object (a GCHandle), alive for the call only, as the bridge hands the host its other managed objects.
/// </summary>
internal static class ViewModelEventsBridge
{
	[DllImport("FeaturesBridge.dll", EntryPoint = "CompanyInfoEditSaveExecuted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void CompanyInfoEditSaveExecuted();

	[DllImport("FeaturesBridge.dll", EntryPoint = "CompanyInfoEditValidateDataChange", CallingConvention = CallingConvention.Cdecl)]
	public static extern void CompanyInfoEditValidateDataChange(string fieldName, string value);

	[DllImport("FeaturesBridge.dll", EntryPoint = "CompanyInfoEditButtonPressed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void CompanyInfoEditButtonPressed(string commandName);

	/// <summary>window: DocCenterWindow, AttachDialogWindow or MiniDocCenterWindow.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "DocCenterLoadData", CallingConvention = CallingConvention.Cdecl)]
	public static extern void DocCenterLoadData(int window);

	/// <summary>The command's name and how many documents it acts on; args holds the documents.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "DocCenterCommandExecuted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void DocCenterCommandExecuted(int window, string command, int docCount, IntPtr args);

	public const int DocCenterWindow = 0;
	public const int AttachDialogWindow = 1;
	public const int MiniDocCenterWindow = 2;

	[DllImport("FeaturesBridge.dll", EntryPoint = "MergeVendorsLoadVendors", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MergeVendorsLoadVendors();

	[DllImport("FeaturesBridge.dll", EntryPoint = "MergeVendorsWindowClosed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MergeVendorsWindowClosed();

	/// <summary>entityData names the wizard's data set (SelectVendor, Vendor, Threshold, Account, AllAccount).</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "QB1099LoadEntities", CallingConvention = CallingConvention.Cdecl)]
	public static extern void QB1099LoadEntities(string entityData, IntPtr args);

	[DllImport("FeaturesBridge.dll", EntryPoint = "QB1099UpdateEntities", CallingConvention = CallingConvention.Cdecl)]
	public static extern void QB1099UpdateEntities(string entityData, IntPtr args);

	/// <summary>As MoneyBarLoadTransactions, for the batch delete window.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "BatchDeleteLoadTransactions", CallingConvention = CallingConvention.Cdecl)]
	public static extern void BatchDeleteLoadTransactions(string fromDate, string toDate, int partialLoad, string entityType, ref int moreToLoad);

	[DllImport("FeaturesBridge.dll", EntryPoint = "BatchDeleteLoadEntities", CallingConvention = CallingConvention.Cdecl)]
	public static extern void BatchDeleteLoadEntities();

	[DllImport("FeaturesBridge.dll", EntryPoint = "BatchDeleteWindowClosed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void BatchDeleteWindowClosed();

	/// <summary>As MoneyBarLoadTransactions, for the expense tracker.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "ExpenseTrackerLoadTransactions", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ExpenseTrackerLoadTransactions(string fromDate, string toDate, int partialLoad, string entityType, ref int moreToLoad);

	[DllImport("FeaturesBridge.dll", EntryPoint = "ExpenseTrackerLoadVendors", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ExpenseTrackerLoadVendors();

	[DllImport("FeaturesBridge.dll", EntryPoint = "ExpenseTrackerWindowClosed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ExpenseTrackerWindowClosed();

	/// <summary>
	/// Dates as yyyy-MM-dd. The host loads the transactions into the money bar and says through
	/// moreToLoad (0/1) whether another batch follows.
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "MoneyBarLoadTransactions", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MoneyBarLoadTransactions(string fromDate, string toDate, int partialLoad, string entityType, ref int moreToLoad);

	[DllImport("FeaturesBridge.dll", EntryPoint = "MoneyBarLoadCustomers", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MoneyBarLoadCustomers();

	[DllImport("FeaturesBridge.dll", EntryPoint = "MoneyBarClosed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MoneyBarClosed();

	[DllImport("FeaturesBridge.dll", EntryPoint = "MoneyBarEmailCCommandExecuted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MoneyBarEmailCCommandExecuted(int command, string qbCommand);

	[DllImport("FeaturesBridge.dll", EntryPoint = "TransactionLeftPaneCommandExecuted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void TransactionLeftPaneCommandExecuted(int command, string qbCommand);

	[DllImport("FeaturesBridge.dll", EntryPoint = "TransactionLeftPaneLoadInvoiceData", CallingConvention = CallingConvention.Cdecl)]
	public static extern void TransactionLeftPaneLoadInvoiceData();

	/// <summary>The transaction the user opens from the calendar, by its type and id.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "CalendarOpenTransaction", CallingConvention = CallingConvention.Cdecl)]
	public static extern void CalendarOpenTransaction(string txnType, string qbUniqueId);

	/// <summary>
	/// request: "FromToMonth" (the first load), "MonthNavigate" or "MonthsNavigate"; the months'
	/// first days as yyyy-MM-dd (one month: both the same).
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "CalendarLoadData", CallingConvention = CallingConvention.Cdecl)]
	public static extern void CalendarLoadData(string request, string fromMonth, string toMonth);

	/// <summary>action: "Dismiss", "Ignore" or "RemindLater".</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "MaintenanceAlertClicked", CallingConvention = CallingConvention.Cdecl)]
	public static extern void MaintenanceAlertClicked(string action, string alertId);

	[DllImport("FeaturesBridge.dll", EntryPoint = "ComplianceAlertClicked", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ComplianceAlertClicked(string action, string alertId);

	[DllImport("FeaturesBridge.dll", EntryPoint = "DashboardAlertDismissed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void DashboardAlertDismissed(string alertId);

	[DllImport("FeaturesBridge.dll", EntryPoint = "QBEmailCommand", CallingConvention = CallingConvention.Cdecl)]
	public static extern void QBEmailCommand(IntPtr args);

	[DllImport("FeaturesBridge.dll", EntryPoint = "QBSendFormCommand", CallingConvention = CallingConvention.Cdecl)]
	public static extern void QBSendFormCommand(IntPtr args);

	/// <summary>group: 0 for a single e-mail message, 1 for a group e-mail message.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "QBEmailUpdateNameInfo", CallingConvention = CallingConvention.Cdecl)]
	public static extern void QBEmailUpdateNameInfo(int group, IntPtr args);

	[DllImport("FeaturesBridge.dll", EntryPoint = "QBTemplateCommand", CallingConvention = CallingConvention.Cdecl)]
	public static extern void QBTemplateCommand(IntPtr args);

	[DllImport("FeaturesBridge.dll", EntryPoint = "PaymentCenterCommandExecuted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void PaymentCenterCommandExecuted(int command, string qbCommand);

	[DllImport("FeaturesBridge.dll", EntryPoint = "PaymentItemPropertyChanged", CallingConvention = CallingConvention.Cdecl)]
	public static extern void PaymentItemPropertyChanged(long custRecNum, string propertyName);

	[DllImport("FeaturesBridge.dll", EntryPoint = "PaymentCenterSizeChanged", CallingConvention = CallingConvention.Cdecl)]
	public static extern void PaymentCenterSizeChanged(double width, double height);

	/// <summary>rest: 0 for the first load, 1 for the rest of the data.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "PaymentCenterLoadData", CallingConvention = CallingConvention.Cdecl)]
	public static extern void PaymentCenterLoadData(int rest);

	/// <summary>
	/// toDo is the native ToDoModel the to-do exports take (see WithNativeObject); toDoId is -1 for a
	/// new to-do.
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "ToDoSaved", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ToDoSaved(IntPtr toDo, int toDoId, int isNew);

	[DllImport("FeaturesBridge.dll", EntryPoint = "ToDoDeleted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ToDoDeleted(IntPtr toDo, int toDoId);

	/// <summary>The note's text and its window bounds.</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "StickyNoteSaved", CallingConvention = CallingConvention.Cdecl)]
	public static extern void StickyNoteSaved(string note, int startX, int startY, int width, int height);

	[DllImport("FeaturesBridge.dll", EntryPoint = "StickyNoteClosed", CallingConvention = CallingConvention.Cdecl)]
	public static extern void StickyNoteClosed(string note, int startX, int startY, int width, int height);

	[DllImport("FeaturesBridge.dll", EntryPoint = "SetUpTasksLoadData", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetUpTasksLoadData();

	/// <summary>data: the task's entries as XML; the host answers succeeded (0/1).</summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "SetUpTaskCommandExecuted", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetUpTaskCommandExecuted(string taskName, string data, ref int succeeded);

	[DllImport("FeaturesBridge.dll", EntryPoint = "LeadCenterLoadData", CallingConvention = CallingConvention.Cdecl)]
	public static extern void LeadCenterLoadData();

	/// <summary>
	/// args is the native ConvertCustomerCommandEventArgs the Lead exports take (see WithNativeObject):
	/// the host answers through SetCustomerRecNum, SetErrorType and SetErrorParam.
	/// </summary>
	[DllImport("FeaturesBridge.dll", EntryPoint = "LeadConvertCustomer", CallingConvention = CallingConvention.Cdecl)]
	public static extern void LeadConvertCustomer(IntPtr args);

	[DllImport("FeaturesBridge.dll", EntryPoint = "LeadCenterSetFocusOnParent", CallingConvention = CallingConvention.Cdecl)]
	public static extern void LeadCenterSetFocusOnParent();

	/// <summary>Calls the host with a GCHandle of args, freed when the host returns.</summary>
	public static void WithArgsHandle(object args, Action<IntPtr> call)
	{
		GCHandle handle = GCHandle.Alloc(args);
		try
		{
			call(GCHandle.ToIntPtr(handle));
		}
		finally
		{
			handle.Free();
		}
	}

	/// <summary>
	/// Calls the host with a managed object as the native object of the bridge's wrappers: an 8-byte
	/// block whose slot points at the 8-byte wrapper holding the object's GCHandle (as the Lead and
	/// to-do exports read it). Both blocks and the handle are released when the host returns.
	/// </summary>
	public static void WithNativeObject(object managed, Action<IntPtr> call)
	{
		GCHandle handle = GCHandle.Alloc(managed);
		IntPtr wrapper = Marshal.AllocHGlobal(8);
		IntPtr native = Marshal.AllocHGlobal(8);
		try
		{
			Marshal.WriteIntPtr(wrapper, GCHandle.ToIntPtr(handle));
			Marshal.WriteIntPtr(native, wrapper);
			call(native);
		}
		finally
		{
			Marshal.FreeHGlobal(native);
			Marshal.FreeHGlobal(wrapper);
			handle.Free();
		}
	}

	/// <summary>A date as the exports take it.</summary>
	public static string Date(DateTime date)
	{
		return date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>The text of a command that travels in the sender slot of an event (null otherwise).</summary>
	public static string CommandText(object sender)
	{
		return sender as string;
	}
}
