partial class DocCenterViewModelEvents
{
    /// <summary>
    /// Attaches three handlers to the doc center view model singleton. Both command events go to
    /// the one OnCommandExecuted, so that handler receives UI commands as well as document-item
    /// commands.
    /// </summary>
    public DocCenterViewModelEvents()
    {
        var viewModel = DocCenterUI.ViewModel.DocCenterViewModel.Instance;
        viewModel.DocCenterLoadDataExecuted += new System.Windows.RoutedEventHandler(OnLoadData);
        viewModel.DocCenterUICommandExecuted += OnCommandExecuted;
        viewModel.DocItemCommandExecuted += OnCommandExecuted;
    }

};


partial class AttachDialogViewModelEvents
{
    /// <summary>
    /// Subscribes to the attach dialog view model singleton. Each new instance adds its own
    /// handlers, and the singleton's events keep every such instance reachable.
    /// </summary>
    public AttachDialogViewModelEvents()
    {
        var viewModel = DocCenterUI.ViewModel.AttachDialogViewModel.Instance;
        viewModel.LoadDataExecuted += new System.Windows.RoutedEventHandler(OnLoadData);
        viewModel.UICommandExecuted += OnCommandExecuted;
    }

};

partial class MiniDocCenterViewModelEvents
{
    /// <summary>
    /// Uses the same wiring as the attach dialog, but against the mini doc center view model
    /// singleton.
    /// </summary>
    public MiniDocCenterViewModelEvents()
    {
        var viewModel = DocCenterUI.ViewModel.MiniDocCenterViewModel.Instance;
        viewModel.LoadDataExecuted += new System.Windows.RoutedEventHandler(OnLoadData);
        viewModel.UICommandExecuted += OnCommandExecuted;
    }

};
