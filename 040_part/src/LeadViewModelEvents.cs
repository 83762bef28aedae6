using System;
using System.Windows;

/// <summary>
/// The Lead Center's events for the host: the host builds one (LeadViewModelEventsWrapper,
/// SetLeadViewModelEvents) and each event of the shared view model goes on to its FeaturesBridge export.
/// </summary>
partial class LeadViewModelEvents
{
	public LeadViewModelEvents()
	{
		var viewModel = LeadCenter.ViewModel.LeadCenterViewModel.Instance;
		viewModel.LoadDataExecuted += new RoutedEventHandler(OnLoadData);
		viewModel.ConvertCustomerCommandExecuted += OnConvertCustomerCommandExecuted;
		viewModel.SetFocusOnParent += OnSetFocusOnParent;
	}

	private void OnLoadData(object sender, RoutedEventArgs e)
	{
		ViewModelEventsBridge.LeadCenterLoadData();
	}

	/// <summary>
	/// The host gets the arguments as the native ConvertCustomerCommandEventArgs its Lead exports
	/// take and answers through SetCustomerRecNum, SetErrorType and SetErrorParam before it returns.
	/// </summary>
	private void OnConvertCustomerCommandExecuted(object sender, LeadCenter.Commands.ConvertCustomerCommandEventArgs e)
	{
		ViewModelEventsBridge.WithNativeObject(e, ViewModelEventsBridge.LeadConvertCustomer);
	}

	private void OnSetFocusOnParent(object sender, EventArgs e)
	{
		ViewModelEventsBridge.LeadCenterSetFocusOnParent();
	}
}
