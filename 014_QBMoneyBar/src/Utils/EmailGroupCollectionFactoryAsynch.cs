/*
 * Builds email groups on background workers, one wrapper per Create batch. The batch's payload is
 * taken from the model and passed to the worker's StartWork. Each worker and its reset event are
 * tracked in two lists until the worker raises PropertyChanged for "BackGroundWorkerCompleted". At
 * that point it is removed from both lists and disposed. CreationCompleted means the pool is
 * empty. CleanUp stops every worker, then blocks on each tracked reset event before emptying the
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBMoneyBar.Items;
using ManagedCommon.Utils;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using System.Threading;

namespace QBMoneyBar.Utils
{
    internal class EmailGroupCollectionFactoryAsynch : EmailGroupCollectionFactoryTemplate
    {
        protected override void CreateEmailCGroups(int customersInCurrentFetchCyle)
        {
            // GeneratePayLoad, called inside CreateBackGroundWorker, already removes the batch
            // from the model before the worker starts.
            var bgTuple = CreateBackGroundWorker(customersInCurrentFetchCyle);
            bgTuple.Item1.StartWork(bgTuple.Item2);
        }

        Tuple<EmailCBackgroundWorkerWrapper, Tuple<string, IEnumerable<CustomerGroup>,
                IEnumerable<IEnumerable<int>>,
                IEnumerable<IEnumerable<string>>>> CreateBackGroundWorker(int customersInCurrentFetchCyle)
        {
            EmailCBackgroundWorkerWrapper bgemailCWrapper = null;
            Tuple<EmailCBackgroundWorkerWrapper,
                    Tuple<string, IEnumerable<CustomerGroup>,
                    IEnumerable<IEnumerable<int>>,
                    IEnumerable<IEnumerable<string>>>> retValue = null;
            // If any step fails after the wrapper exists, it is taken out of both lists and
            // disposed before the exception is rethrown. List.Remove simply returns false for an
            // entry that was never added.
            try
            {
                bgemailCWrapper = new EmailCBackgroundWorkerWrapper(QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel);
                bgemailCWrapper.PropertyChanged += bgemailCWrapper_PropertyChanged;
                retValue = new Tuple<EmailCBackgroundWorkerWrapper, Tuple<string, IEnumerable<CustomerGroup>, IEnumerable<IEnumerable<int>>, IEnumerable<IEnumerable<string>>>>(bgemailCWrapper, GeneratePayLoad());
                ResetEvents.Add(bgemailCWrapper.ResetEvent);
                BackgroundWorkerPool.Add(bgemailCWrapper);
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.ToString());
                if (bgemailCWrapper != null)
                {
                    RemoveBackGroundWorker(bgemailCWrapper);
                }
                throw;
            }
            return retValue;
        }

        void bgemailCWrapper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Completion is matched by property name string, so the wrapper must raise exactly
            // "BackGroundWorkerCompleted".
            if( e.PropertyName == "BackGroundWorkerCompleted")
            {
                EmailCBackgroundWorkerWrapper b = (EmailCBackgroundWorkerWrapper) sender;
                RemoveBackGroundWorker(b);    
            }
        }
        /// <summary>
        /// The worker leaves both lists before it is disposed, so CleanUp will not stop or wait on
        /// a disposed worker that finished earlier.
        /// </summary>
        private void RemoveBackGroundWorker(EmailCBackgroundWorkerWrapper bgWorker)
        {
            ResetEvents.Remove(bgWorker.ResetEvent);
            BackgroundWorkerPool.Remove(bgWorker);
            if (bgWorker != null)
            {
                bgWorker.Dispose();
            }
        }
        public override void CleanUp()
        {
            // Both lists are copied before work begins because finishing workers remove themselves
            // through the PropertyChanged handler. Enumerating the live lists could then fail. The
            // snapshot also keeps every handle to wait on.
            var resetEvents = ResetEvents.ToArray();
            
            foreach (var bgWorker in BackgroundWorkerPool.ToArray())
            {
                bgWorker.StopWork();
            }

            foreach (var ele in resetEvents)
            {
                // Blocks until each worker signals its reset event; a worker that never signals
                // keeps CleanUp waiting.
                ele.WaitOne();
            }

            ResetEvents.Clear();
            BackgroundWorkerPool.Clear();
        }
        public override bool CreationCompleted
        {
            get 
            {
                return BackgroundWorkerPool.Count == 0;
            }
        }
            
        private List<WaitHandle> ResetEvents { get; set; }
        internal List<EmailCBackgroundWorkerWrapper> BackgroundWorkerPool { get; set; }
        /// <summary>
        /// Create calls Init on every batch, so both lists are replaced with new empty ones each
        /// time.
        /// </summary>
        protected override void Init(EmailCModelXml model)
        {
            base.Init(model);
            ResetEvents = new List<WaitHandle>();
            BackgroundWorkerPool = new List<EmailCBackgroundWorkerWrapper>();
        }
        protected override void Conclude()
        {
            base.Conclude();
        }

    }
}
