using System;

namespace Intuit.Applications.ProSeries.Utils.MVVM.ViewModels.Helpers
{
    /// <summary>
    /// Arguments of IScreensManagerViewModel.RequestCloseScreensManager.
    /// </summary>
    public class ScreensManagerViewModelEventArgs : EventArgs
    {
    }
}
