namespace QBMoneyBar.Utils
{
    using System;
    using System.Windows.Data;

    using ManagedCommon.Utils.Tracing;
    using QBMoneyBar.Model;
    using QBMoneyBar.Items;

    /// <summary>
    /// Base class for doing the additional job that needs to be done when there is data in emailc.
    /// </summary>
    abstract class EmailCDataLoadFinishedBase
    {
        /// <summary>
        /// Abstract method to determine if the emailc datagrid has any items
        /// </summary>
        protected abstract bool CollectionHasItems(CollectionView lv);

        /// <summary>
        /// Abstract helper method to determine if there is any item selected
        /// </summary>
        protected abstract bool NoItemSelected { get; }

        /// <summary>
        /// Abstract helper method to set the selected item in the datagrid.
        /// </summary>
        protected abstract void SetSelectedItem(CollectionView lv);

        /// <summary>
        /// Abstract method post the intialization to do the posting.
        /// </summary>
        protected abstract void Post();

        /// <summary>
        /// Process Initializes the EmailCDataLoadFinished. 
        /// </summary>
        /// <param name="lv"></param>
        public void Process(CollectionView lv)
        {
            try
            {
                // Works on empty list with enumerators so ok.
                if (CollectionHasItems(lv) && NoItemSelected)
                {
                    // The first item is selected only when the view has items and nothing is
                    // selected yet, so an existing selection survives a reload.
                    SetSelectedItem(lv);
                }

                // De jure post.
                Post();
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown to the caller.
                TraceMessage.Error("Exception in EmailCDataLoadFinishedBase::Process" + ex.ToString());

                // Do not deal with this kind of exception
                throw;
            }
        }

    }

    class DataLoadFinishedStrategy : EmailCDataLoadFinishedBase
    {
        /// <summary>
        /// This is a multicast delegate invoked in the order the handlers were added. Any handler
        /// appended through this public field runs after UpdateCounters.
        /// </summary>
        public ActionHandlers _delegateChain;

        public delegate void ActionHandlers();

        public DataLoadFinishedStrategy(EmailCModelXml model)
        {
            // EnableSend is added before UpdateCounters, so it always runs first. If a handler
            // throws, the ones after it do not run.
            _delegateChain += new ActionHandlers(EnableSend);
            _delegateChain += new ActionHandlers(UpdateCounters);
            Model = model;
        }

        protected override bool CollectionHasItems(CollectionView lv)
        {
            return !lv.IsEmpty;
        }

        protected override bool NoItemSelected
        {
            get
            {
                return Model.EmailGroupItemSelected == null;
            }
        }

        protected override void SetSelectedItem(CollectionView lv)
        {
            // Making the first item current keeps the view's current position in step with the
            // model's selected item.
            lv.MoveCurrentToFirst();
            // Index 0 is the first item in the view's sorted and filtered order, not in the source
            // collection.
            var item = (EmailGroup)lv.GetItemAt(0);
            Model.EmailGroupItemSelected = item;
        }

        protected override void Post()
        {
            _delegateChain();
        }

        private void EnableSend()
        {
            // Send is enabled only when at least one transaction is marked to send. A count of
            // zero disables it.
            Model.EnableSend = Model.TransactionsToSend != 0;
        }

        private void UpdateCounters()
        {
            Model.UpdateCounters();   
        }

        private EmailCModelXml Model { get; set; }

    }
}
