using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using QBMoneyBar.Compare;

/// <summary>
/// Implements the necessary functions to sort the email list
/// </summary>
namespace QBMoneyBar.Utils
{
    #region Using Directives

    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using global::QBMoneyBar.Compare;

    #endregion

    /// <summary>
    /// Implements the necessary functions to sort the email list
    /// </summary>
    internal class SortEmailGroupStrategy : SortEmailGroupBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the SortEmailGroupStrategy class
        /// </summary>
        public SortEmailGroupStrategy()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set the sort order
        /// </summary>
        /// <param name="ascending">true for ascending, false for descending</param>
        protected override void SetSortDirection(bool ascending)
        {
            // Ascending is the default, and only an explicit false switches to descending.
            this.SortDirection = ListSortDirection.Ascending;
            if (ascending == false)
            {
                this.SortDirection = ListSortDirection.Descending;
            }
        }

        /// <summary>
        /// Use to set the column by which to sort on
        /// </summary>
        /// <param name="criteria">the column by which to sort</param>
        protected override void SetSortCriteria(string criteria)
        {
            // Any value other than the exact, case-sensitive "Name" sorts by balance, including
            // null or an empty string.
            this.SortCriteria = ListSortCriteria.Balance;
            if (criteria == "Name")
            {
                this.SortCriteria = ListSortCriteria.Name;
            }
        }

        /// <summary>
        /// Carries out the email list sorting
        /// </summary>
        protected override void DoSort(CollectionView cv)
        {
            // The wait cursor covers both the sort assignment and the refresh, and is cleared only
            // after both finish.
            Mouse.OverrideCursor = Cursors.Wait;

            // The cast requires the default view to be a ListCollectionView; any other view type
            // throws InvalidCastException here.
            ListCollectionView lvc = (ListCollectionView)CollectionViewSource.GetDefaultView(cv);
            EmailGroupSort sortObj = new EmailGroupSort(this.SortDirection, this.SortCriteria);
            // CustomSort takes precedence over any SortDescriptions on the view, so the comparer
            // built from the current direction and criteria decides the order.
            lvc.CustomSort = sortObj;
            // Refresh makes bound lists pick up the new order.
            cv.Refresh();

            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets sort order
        /// </summary>
        /// <example>
        /// In this case, its either ascending or descending
        /// </example>
        private ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// Gets or sets the column by which to sort on
        /// </summary>
        /// <example>
        /// Either name or balance
        /// </example>
        private ListSortCriteria SortCriteria { get; set; }

        #endregion
    }
}
