/*
 * Contract for a view model that keeps an ordered list of screen view models and tracks one
 * current screen by index. Screens can be added singly or in bulk, inserted at an index, removed
 * by instance or index, or cleared. They can be looked up by index or by instance, and navigated
 * forward, back or directly. Navigation methods return a bool, and RequestClose pairs with an
 * event carrying ScreensManagerViewModelEventArgs.
 */
using System.Collections.Generic;
using Intuit.Applications.ProSeries.Utils.MVVM.ViewModels.Helpers;

namespace Intuit.Applications.ProSeries.Utils.MVVM.ViewModels.Interfaces
{
    public interface IScreensManagerViewModel
    {
        int ScreenCount { get; }

        int CurrentScreenIndex { get; }

        bool IsOnLastScreen { get; }

        bool IsOnFirstScreen { get; }

        IScreenViewModel CurrentScreen { get; }

        void AddScreen(IScreenViewModel screen);

        void AddScreens(IEnumerable<IScreenViewModel> screenList);

        void InsertScreen(int index, IScreenViewModel screen);

        void RemoveScreen(IScreenViewModel screen);

        void RemoveScreen(int screenIndex);

        void Clear();

        IScreenViewModel GetScreen(int screenIndex);

        int GetScreenIndex(IScreenViewModel screen);

        bool GoToNextScreen();

        bool GoToPreviousScreen();

        bool GoToScreen(int screenIndex);

        bool GoToScreen(IScreenViewModel screen);

        void RequestClose();

        event RequestCloseScreensManagerEventHandler RequestCloseScreensManager;
    }

    //  event handler delegate definitions

    public delegate void RequestCloseScreensManagerEventHandler(object sender, ScreensManagerViewModelEventArgs e);
}
