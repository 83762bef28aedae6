namespace Intuit.Applications.ProSeries.Utils.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// Interface for the data required by a single screen view.
    /// </summary>
    public interface IScreenViewModel
    {
        /// <summary>
        /// If <b>true</b>, then this screen is the current active screen and should be rendered to the user;
        /// otherwise, this screen is not displayed.
        /// </summary>
        bool IsCurrentScreen { get; set; }

        /// <summary>
        /// If <b>true</b>, then the user will be asked for confirmation prior to navigating away from the current screen;
        /// otherwise, the user is navigated without any confirmation dialogs.
        /// </summary>
        bool ShowConfirmationWhenClosing { get; set; }

        /// <summary>
        /// Raises RequestCloseScreenViewModel so the owner can close this screen.
        /// </summary>
        void RequestClose();

        /// <summary>
        /// The handler gets only the sender, with no event arguments.
        /// </summary>
        event RequestCloseScreenViewModelEventHandler RequestCloseScreenViewModel;
    }

    //  event handler delegate definitions

    public delegate void RequestCloseScreenViewModelEventHandler(object sender);
}
