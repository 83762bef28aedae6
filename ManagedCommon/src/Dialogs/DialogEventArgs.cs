using System;

namespace ManagedCommon.Dialogs
{
    /// <summary>A dialog was cancelled; IsForced when it must close whatever it is doing (the host shuts down).</summary>
    public class CancelledEventArgs<T> : EventArgs
    {
        public CancelledEventArgs(bool isForced)
            : this(isForced, default(T))
        {
        }

        public CancelledEventArgs(bool isForced, T result)
        {
            IsForced = isForced;
            Result = result;
        }

        public bool IsForced { get; private set; }

        public T Result { get; private set; }
    }

    /// <summary>A dialog finished with a result.</summary>
    public class FinishedEventArgs<T> : EventArgs
    {
        public FinishedEventArgs(T result)
        {
            Result = result;
        }

        public T Result { get; private set; }
    }
}
