namespace QBMoneyBar.Utils
{
    using ManagedCommon.Utils.Tracing;
    using QBMoneyBar.Items;
    using QBMoneyBar.ViewModel;
    using static QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModelWrapper;

    /// <summary>
    /// Abstract base class that takes care of sorting emails.
    /// </summary>
    abstract class EmailCSortBase
    {
        /// <summary>
        /// resets the sort settings in the view model.
        /// </summary>
        protected abstract void ResetSortSettings();

        /// <summary>
        /// Applies sort to the collection view.
        /// </summary>
        protected abstract void ApplySort(bool? ascending);

        /// <summary>
        /// Processes sorting.
        /// </summary>
        public void Process(bool? ascending)
        {
            try
            {
                // A null direction means no sort: neither the reset nor the apply step runs.
                if (ascending.HasValue)
                {
                    /// Reset FS Settings to Null in emailC, setting them here narrowing down the event
                    ResetSortSettings();

                    /// Now that we have reset, get a new reference.
                    ApplySort(ascending);
                }
            }
            catch (System.Exception ex)
            {
                // Controlled Exit.
                TraceMessage.Error(ex.ToString());
                // A failure is logged and the view model is told to reset. The exception is not
                // rethrown to the caller.
                QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.
                        TriggerPropertyChangedNotification(@"ResetViewModel");
            }
        }
    }

    /// <summary>
    /// Sorts on name.
    /// </summary>
    class SortOnName : EmailCSortBase
    {
        // Describes the viewmodel
        QBMoneyBarEmailCViewModel mvm;
        /// <summary>
        /// The constructor caches the active view model. ResetSortSettings reads it again just
        /// before sorting, so the sort targets whichever view model is active at that point.
        /// </summary>
        public SortOnName()
        {
            // Cache just in case we are called when the bg worker is still working.
            mvm = QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel;
        }

        /// <summary>
        /// Resets sort settings.
        /// </summary>
        protected override void ResetSortSettings()
        {
            // Re-initialize for sort on Name.
            mvm = QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel;
        }

        /// <summary>
        /// Delegate to the SortEmailGroupStrategy to apply the sort.
        /// </summary>
        protected override void ApplySort(bool? ascending)
        {
            SortEmailGroupStrategy sorter = new SortEmailGroupStrategy();
            // Calling .Value is safe here because Process calls ApplySort only when the direction
            // has a value.
            sorter.Sort(mvm.EmailGroupCollectionView, "Name", ascending.Value);
        }
    }

    /// <summary>
    /// A base class that sorts a emailgroups collections of txns within a email group.
    /// the basic process is the same for all sorts - except that it will kick into different
    /// methods based on actual element to sort upon.
    /// </summary>
    abstract class SortEmailGroupTxnStrategyBase
    {
        /// <summary>
        /// Method to called when the strategy desired to be implemented is sorting on amount,
        /// </summary>
        protected abstract void SortOnAmount(EmailGroup emailGroup,
                                            System.Windows.Data.CollectionView cv,
                                            string criteria,
                                            bool ascending);

        /// <summary>
        /// Method to called when the strategy desired to be implemented is sorting on date,
        /// </summary>
        protected abstract void SortOnCreateDate(EmailGroup emailGroup,
                                                System.Windows.Data.CollectionView cv,
                                                string criteria,
                                                bool ascending);

        /// <summary>
        /// Does the decision process and calls the SortOnXXX method based on which decision to call.
        /// </summary>
        public virtual void Sort(System.Windows.Data.CollectionView cv, string criteria, bool ascending)
        {
            // The criteria comparison is an exact, case-sensitive match. Any value other than
            // "Amount" or "CreateDate" leaves every group unchanged.
            foreach (EmailGroup emailGroup in cv)
            {
                if (criteria == "Amount")
                {
                    SortOnAmount(emailGroup, cv, criteria, ascending);
                }
                else if (criteria == "CreateDate")
                {
                    SortOnCreateDate(emailGroup, cv, criteria, ascending);
                }
            }
        }
    }

    /// <summary>
    /// Sorts out on EmailGroup.
    /// </summary>
    abstract class SortEmailGroupBase
    {
        /// <summary>
        /// Abstract method to set the sort direction
        /// </summary>
        protected abstract void SetSortDirection(bool ascending);

        /// <summary>
        /// Abstract method to set the sort criteria.
        /// </summary>
        protected abstract void SetSortCriteria(string criteria);

        /// <summary>
        /// Abstract method called by Sort - to do the actual sorting.
        /// </summary>
        protected abstract void DoSort(System.Windows.Data.CollectionView cv);

        /// <summary>
        /// Calls the concrete method to do the actual sorting.
        /// </summary>
        public void Sort(System.Windows.Data.CollectionView cv, string criteria, bool ascending)
        {
            // The direction and criteria must be set before DoSort, which sorts using them.
            SetSortDirection(ascending);
            SetSortCriteria(criteria);
            DoSort(cv);
        }
    }
}
