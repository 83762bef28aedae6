namespace DLP.UI.ViewModel.CreateGroup
{
    /// <summary>
    /// The view model of one step of the create-group wizard, as its Stage drives it: entered when
    /// shown, validated (a message, or blank when valid) and written to the model before moving on.
    /// </summary>
    public interface IViewModel
    {
        bool IsBusy { get; }

        bool IsDataValid { get; }

        bool IsDirty { get; }

        void Enter();

        string GetBusyMessage();

        void UpdateModel();

        string Validate();
    }
}
