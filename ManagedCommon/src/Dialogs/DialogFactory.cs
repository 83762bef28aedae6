using System.Windows;

namespace ManagedCommon.Dialogs
{
    /// <summary>Makes modal dialogs that show a container's view over the host's main window.</summary>
    public class DialogFactory
    {
        public IDialog<T> CreateNativeModelDialog<T>(Container<T> container)
        {
            return new ModalDialog<T>(container, container.Title);
        }

        /// <summary>The title given here is shown instead of the container's; helpId names the help topic.</summary>
        public IDialog<T> CreateNativeModelDialog<T>(Container<T> container, string title, string helpId)
        {
            return new ModalDialog<T>(container, title);
        }

        private class ModalDialog<T> : IDialog<T>
        {
            private readonly Container<T> container;
            private readonly string title;

            public ModalDialog(Container<T> container, string title)
            {
                this.container = container;
                this.title = title;
            }

            /// <summary>Shows the view modally until the view model finishes or cancels; gives its result.</summary>
            public T Show()
            {
                T result = default(T);
                bool closing = false;
                Window window = new Window
                {
                    Title = title ?? string.Empty,
                    Content = container.View,
                    DataContext = container.ViewModel,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ResizeMode = container.CanResize ? ResizeMode.CanResize : ResizeMode.NoResize,
                    ShowInTaskbar = false
                };
                if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
                {
                    window.Owner = Application.Current.MainWindow;
                }
                System.EventHandler<FinishedEventArgs<T>> finished = (s, e) => { result = e.Result; closing = true; window.Close(); };
                System.EventHandler<CancelledEventArgs<T>> cancelled = (s, e) =>
                {
                    if (e.IsForced || container.ViewModel.CanCancel)
                    {
                        result = e.Result;
                        closing = true;
                        window.Close();
                    }
                };
                // The window's own close button asks the view model, as a cancel from the view would.
                window.Closing += (s, e) => { e.Cancel = !closing && !container.ViewModel.CanCancel; };
                container.ViewModel.Finished += finished;
                container.ViewModel.Cancelled += cancelled;
                try
                {
                    window.ShowDialog();
                }
                finally
                {
                    container.ViewModel.Finished -= finished;
                    container.ViewModel.Cancelled -= cancelled;
                    window.Content = null;
                }
                return result;
            }
        }
    }
}
