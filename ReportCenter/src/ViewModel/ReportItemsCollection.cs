using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace ReportCenter.ViewModel
{
    /// <summary>
    /// The reports list the center's view is bound to. It belongs to the thread that made it (the UI thread): the
    /// Threaded* calls from other threads are handed to that thread's dispatcher, waiting for it when wait is true.
    /// </summary>
    public class ReportItemsCollection : ObservableCollection<ReportItem>
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public void ThreadedAdd(ReportItem item, bool wait) => OnOwnerThread(() => Add(item), wait);

        public void ThreadedRemove(ReportItem item, bool wait) => OnOwnerThread(() => Remove(item), wait);

        public void ThreadedRemoveAt(int index, bool wait) => OnOwnerThread(() => RemoveAt(index), wait);

        private void OnOwnerThread(Action action, bool wait)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else if (wait)
            {
                dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
            else
            {
                dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
        }
    }
}
