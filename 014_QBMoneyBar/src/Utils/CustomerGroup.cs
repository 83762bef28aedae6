using System.Collections.ObjectModel;
using QBMoneyBar.Model;

/// <summary>
/// Implements the necessary functions on a customer group that wrties to the memory model
/// </summary>
namespace QBMoneyBar.Utils
{
    #region Using Directives

    using System.Collections.ObjectModel;

    using QBMoneyBar.Model;

    #endregion

    /// <summary>
    /// Implements the necessary functions on a CustomerGroup
    /// </summary>
    public sealed class CustomerGroup
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the CustomerGroup class
        /// </summary>
        /// <param name="customerName">name of the customer</param>
        /// <param name="transactions">transaction list</param>
        public CustomerGroup(string customerName, Collection<QBAllIncomeTransactionEntity> transactions)
        {
            // The collection is stored by reference, not copied. The private setters fix the name
            // and collection reference after construction, but the collection's contents can still
            // be changed by callers.
            this.CustomerName = customerName;
            this.Transactions = transactions;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets name of the customer
        /// </summary>
        public string CustomerName { get; private set; }

        /// <summary>
        /// Gets collection of transactions for the customer
        /// </summary>
        public Collection<QBAllIncomeTransactionEntity> Transactions { get; private set; }
        #endregion
    }
}
