using System.Windows;

namespace ManagedCommon.Dialogs
{
    /// <summary>What a dialog shows: the view, the view model behind it and the title.</summary>
    public class Container<T>
    {
        public Container(FrameworkElement view, IViewModel<T> viewModel)
            : this(view, viewModel, null)
        {
        }

        public Container(FrameworkElement view, IViewModel<T> viewModel, string title)
            : this(view, viewModel, title, null, false)
        {
        }

        /// <summary>helpId names the help topic of the dialog; canResize lets the user resize it.</summary>
        public Container(FrameworkElement view, IViewModel<T> viewModel, string title, string helpId, bool canResize)
        {
            View = view;
            ViewModel = viewModel;
            Title = title;
            HelpId = helpId;
            CanResize = canResize;
        }

        public FrameworkElement View { get; private set; }

        public IViewModel<T> ViewModel { get; private set; }

        public string Title { get; private set; }

        public string HelpId { get; private set; }

        public bool CanResize { get; private set; }
    }
}
