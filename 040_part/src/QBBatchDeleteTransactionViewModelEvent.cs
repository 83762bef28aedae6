/*
 * Subscribes this object to three commands on the batch-delete transaction loader: loading all
 * transactions, closing the window and loading all entities, each with its own handler.
 */
using WPFTransactionsCommon.Commands;
using WPFTransactionsCommon.DataAccess;

partial class QBBatchDeleteTransactionViewModelEvent
{
	public QBBatchDeleteTransactionViewModelEvent()
	{
		WPFEntityLoaderFactory.WPFEntityLoaderBDT.AllTransactionLoadCommand += OnAllBDTTransactionLoadCommandExecute;
		WPFEntityLoaderFactory.WPFEntityLoaderBDT.WindowCloseCommand += OnBatchDeleteTransactionCloseCommandExecute;
		WPFEntityLoaderFactory.WPFEntityLoaderBDT.AllEntityLoadCommand += OnAllEntityLoadCommandExecute;
	}
};
