/*
 * Attaches this object's handlers to the expense tracker loader's commands for loading all expense
 * transactions, closing the window and loading all vendors.
 */
using WPFTransactionsCommon.Commands;
using WPFTransactionsCommon.DataAccess;

partial class QBExpenseTrackerViewModelEvent
{
	public QBExpenseTrackerViewModelEvent()
	{
		WPFEntityLoaderFactory.WPFEntityLoaderBT.AllTransactionLoadCommand += OnAllExpenseTrackerLoadCommandExecute;
		WPFEntityLoaderFactory.WPFEntityLoaderBT.WindowCloseCommand += OnExpenseTrackerCloseCommandExecute;
		WPFEntityLoaderFactory.WPFEntityLoaderBT.AllVendorLoadCommand += OnAllVendorLoadCommandExecute;
	}
};
