using System;

namespace ManagedCommon.Dialogs
{
    /// <summary>The view model of a dialog: it says when it is finished or cancelled, with a result.</summary>
    public interface IViewModel<T>
    {
        bool CanCancel { get; }

        event EventHandler<CancelledEventArgs<T>> Cancelled;

        event EventHandler<FinishedEventArgs<T>> Finished;
    }
}
