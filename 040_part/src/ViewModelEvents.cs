using System;
using System.ComponentModel;
using System.Windows;

/// <summary>
/// The payment center's events for the host: the host builds one (its PaymentCenterViewModelEventWrapper
/// holds it through SetViewModelEventsTarget) and each event of the shared view model goes on to the
/// host's FeaturesBridge export that says what happened.
/// </summary>
partial class ViewModelEvents
{
	public ViewModelEvents()
	{
		var viewModel = PaymentCenter.ViewModel.PaymentCenterViewModel.Instance;
		viewModel.PaymentItemCommandExecuted += OnCommandExecuted;
		viewModel.PaymentItemPropertyChanged += OnPaymentItemPropertyChanged;
		viewModel.PaymentCenterSizeChanged += OnPaymentCenterSizeChanged;
		viewModel.PaymentLoadDataExecuted += new RoutedEventHandler(OnLoadData);
		viewModel.PaymentLoadRestDataExecuted += new RoutedEventHandler(OnLoadRestData);
	}

	/// <summary>The sender carries the command text (the item's qbw: command).</summary>
	private void OnCommandExecuted(object sender, PaymentCenter.Commands.ExecutedCommandEventArgs e)
	{
		ViewModelEventsBridge.PaymentCenterCommandExecuted((int)e.Command, ViewModelEventsBridge.CommandText(sender));
	}

	/// <summary>The sender is the payment item whose property changed; the host knows it by its customer.</summary>
	private void OnPaymentItemPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		var item = sender as PaymentCenter.ViewModel.PaymentItem;
		ViewModelEventsBridge.PaymentItemPropertyChanged(item != null ? item.CustRecNum : 0L, e.PropertyName);
	}

	private void OnPaymentCenterSizeChanged(object sender, PaymentCenter.Commands.PaymentCenterSizeChangedEventArgs e)
	{
		ViewModelEventsBridge.PaymentCenterSizeChanged(e.NewSize.Width, e.NewSize.Height);
	}

	private void OnLoadData(object sender, RoutedEventArgs e)
	{
		ViewModelEventsBridge.PaymentCenterLoadData(0);
	}

	private void OnLoadRestData(object sender, RoutedEventArgs e)
	{
		ViewModelEventsBridge.PaymentCenterLoadData(1);
	}
}
