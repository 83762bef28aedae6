namespace QBMoneyBar.Utils
{
    using ManagedCommon.BusienssObjects;
    using ManagedCommon.Utils.Tracing;
    using QBMoneyBar.ViewModel;
    using static QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModelWrapper;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// 
    /// A wrapper over the emailc backgroung work. It encpsulates the background work
    /// and the ResetEvent. Encapsulation is not perfect yet. eg - The BackGroundWorker
    /// so that it can be disposed of properly when the backgroundworker has finished. 
    /// 
    /// </summary>
    internal class EmailCBackgroundWorkerWrapper : BusinessBase, IDisposable
    {
        #region Member Variables
        private BackgroundWorker _Worker;
        private IEmailGroupAddBase _addStrategy;
        private AutoResetEvent _ResetEvent;
        private QBMoneyBarEmailCViewModel _ViewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Ctor for EmailCBackgroundWorkerWrapper
        /// </summary>
        internal EmailCBackgroundWorkerWrapper(QBMoneyBarEmailCViewModel viewModel)
        {
            _ViewModel = viewModel;
            _Worker = new BackgroundWorker();
            _Worker.WorkerSupportsCancellation = true;
            _Worker.DoWork += new DoWorkEventHandler(DoWork);
            _Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            // Created signalled, so anyone waiting on ResetEvent before the first run does not
            // block. DoWork resets it for the duration of the build and sets it again in its
            // finally block.
            _ResetEvent = new AutoResetEvent(true);
        }
        #endregion

        #region Public Interface to stay in sync with other objects in the system.
        /// <summary>
        /// Starts the Background Worker with the specified payload
        /// </summary>
        internal void StartWork(Tuple<string, IEnumerable<CustomerGroup>, IEnumerable<IEnumerable<int>>, IEnumerable<IEnumerable<string>>> payload)
        {
            // A StartWork call while the worker is busy is dropped, not queued, and its payload is
            // ignored.
            if (!_Worker.IsBusy)
            {
                _Worker.RunWorkerAsync(payload);
            }
        }

        /// <summary>
        /// Stops the background worker and cleans up unmanaged resources.
        /// </summary>
        internal void StopWork()
        {
            // Cancellation is cooperative. DoWork checks CancellationPending only before it
            // starts, so a build already in progress runs on, and the worker is left for Dispose
            // to release.
            if (_Worker.IsBusy)
            {
                _Worker.CancelAsync();
            }
            else
            {
                // An idle worker is released at once and the field is nulled. StartWork must not
                // be called on this wrapper afterwards, and Dispose skips the null worker.
                _Worker.Dispose();
                _Worker = null;
            }
        }

        /// <summary>
        /// Type safe read only property for reset event encapsulated within this wrapper.
        /// </summary>
        internal AutoResetEvent ResetEvent
        {
            get
            {
                return _ResetEvent;
            }
        }
        #endregion

        #region Private Event Handlers
        /// <summary>
        /// EventHandler that builds the email groups from the payload in the background.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Just in case someone cancels it just at the point it is about to do work.
            if (_Worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Outer Try/Catch block to catch any exception.
            try
            {
                // Prevent Reset.
                _ResetEvent.Reset();

                // Why the strategy pattern, why? 1 reason to get the logical grouping already
                // placed in two different files into one file + some one may come up with 
                // a stratgey to group emails - eg - By Due date instead of Customer names.
                _addStrategy = new EmailGroupAddImpl(_ViewModel.Model);
                // This runs on the worker thread. Groups are collected in the strategy's own list
                // and reach the model only in RunWorkerCompleted.
                _addStrategy.Process(e.Argument);
             }
            // Catch all - Any exception killls the background worker immidiately.
            catch (Exception ex)
            {
                // Marking the run as cancelled makes RunWorkerCompleted drop any partly built
                // groups. Because the exception is swallowed here, e.Error stays null.
                e.Cancel = true;
                TraceMessage.Debug(ex.ToString());
            }
            finally
            {
                // Set the Reset event so that whoever was blocked on this event - wakesup
                _ResetEvent.Set();
            }
        }

        /// <summary>
        /// Call back when the background worker is finished working. It notifies the view model that
        /// it has finished working. Also checks whether its view model is still the active one
        /// before adding the email groups to the model.
        /// </summary>
        void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Check if the result is canceld or has an error. Give a chance to close the window 
            // if someone cancels it even at this point. If successful check if the view model
            // of this worker is egual to the active view model.
            if (!e.Cancelled && e.Error == null && _ViewModel.Equals(QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel))
            {
                // This branch runs only when not cancelled, and every path that leaves
                // _addStrategy unassigned sets Cancel, so it is non-null here.
                var emailGroups = _addStrategy.AddedEmailGroupCollection;
                // Results from a worker whose view model is no longer the active one are discarded
                // rather than added to a replaced model.
                _ViewModel.Model.AddEmailGroupToCollectionRange(emailGroups);
            }

            // Notify the view model that this background work has completed.
            NotifyPropertyChanged("BackGroundWorkerCompleted");
        }

        /// <summary>
        /// Implements the IDisposable Pattern.
        /// </summary>
        #region IDisposable Members

        /// <summary>
        /// Disposes of Managed and Unmanaged Resources held by this object.
        /// </summary>
        public void Dispose()
        {
            // Release Managed and Unmanaged resources.
            Dispose(true);

            // Suppress the Finalize - No need to call since this has already been called explicitly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases Unmanaged and Managed Resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Clean up unmanaged resource.
            if (disposing)
            {
                // If the background worker is alive dispose it of properly.
                if (_Worker != null)
                {
                    // This runs only on the disposing path. The finalizer path touches no other
                    // objects, since they may already have been finalized.
                    _Worker.Dispose();
                    _Worker = null;
                }

                // if the resetevent is allocated remove that - handle.
                if (_ResetEvent != null)
                {
                    _ResetEvent.Dispose();
                    _ResetEvent = null;
                }
            }
        }

        /// <summary>
        /// The finalizer that will make sure Unmanaged resources are relased eg - AutoResetEvent
        /// </summary>
        ~EmailCBackgroundWorkerWrapper()
        {
            // This cleans up resrouces that are unmanaged. - Works only in case the object is getting removed from 
            // GC.
            Dispose(false);
        }


        #endregion

        #endregion
    }
}
