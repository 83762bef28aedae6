/*
 * Attaches OnEmailCCommandExecute to the command event of the wrapped money bar view model
 * singleton.
 */
using QBMoneyBar.Commands;
using QBMoneyBar.ViewModel;

partial class QBMoneyBarEmailCViewModelEvent
{
	public QBMoneyBarEmailCViewModelEvent()
	{
		QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.QBMoneyBarEmailCCommand += OnEmailCCommandExecute;
	}
};
