using System;
using System.Windows;

/// <summary>
/// The setup tasks window's events for the host: the host builds one (ViewModelEventsSetUpTasksWrapper,
/// SetViewModelEventsTarget) and each event of the shared view model goes on to its FeaturesBridge export.
/// </summary>
partial class SetUpTasksViewModelEvents
{
	public SetUpTasksViewModelEvents()
	{
		var viewModel = SetUp.ViewModel.SetUpTasksWPFViewModel.Instance;
		viewModel.LoadDataExecuted += new RoutedEventHandler(OnLoadData);
		viewModel.SetUpTaskCommandExecuted += OnSetUpTaskCommandExecuted;
	}

	/// <summary>The host answers with SetContactCounts, SetAccountCounts, SetItemCounts and the name lists.</summary>
	private void OnLoadData(object sender, RoutedEventArgs e)
	{
		ViewModelEventsBridge.SetUpTasksLoadData();
	}

	/// <summary>The host carries out the task with its entries and answers whether it did.</summary>
	private void OnSetUpTaskCommandExecuted(object sender, SetUp.ViewModel.SetUpTaskCommandEventArgs e)
	{
		int succeeded = e.Succeeded ? 1 : 0;
		ViewModelEventsBridge.SetUpTaskCommandExecuted(e.TaskName, e.Data, ref succeeded);
		e.Succeeded = succeeded != 0;
	}
}
