/*
 * Subscribes this object to the money bar estimate entity data's commands for loading all
 * transactions, closing the money bar and loading all customers.
 */
using QBMoneyBar.DataAccess;
using QBMoneyBar.Commands;

partial class QBMoneyBarViewModelEvent
{
	public QBMoneyBarViewModelEvent()
	{
		QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.AllTransactionLoadCommand += OnAllTransactionLoadCommandExecute;
		QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.MoneyBarCloseCommand += OnMoneyBarCloseCommandExecute;
		QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.AllCustomerLoadCommand += OnAllCustomerLoadCommandExecute;
	}
};
