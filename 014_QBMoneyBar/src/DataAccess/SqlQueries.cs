namespace QBMoneyBar.DataAccess
{
    /// <summary>
    /// The block queries of MoneyBarDBInterface.GetAmountAndCount: column 0 is the count, column 1
    /// the amount (NULL when no row matches). They read the company's open estimates and its
    /// receivable transactions (abmc_estimate_header, abmc_ar_transaction), leaving out memorized
    /// transactions, as the sales order query does.
    /// </summary>
    internal static class SqlQueries
    {
        /// <summary>Active estimates not yet fully invoiced, by their open amount.</summary>
        internal const string EstimateDataQuery =
            @"SELECT count(*) AS count, sum(open_balance_amt) AS amount
    FROM abmc_estimate_header
    WHERE (is_active_bool = 1) AND (is_invoiced_bool = 0) AND (is_memorized_transaction_bool = 0)";

        /// <summary>
        /// Open receivables: unpaid invoices, statement charges, credit memos and journal entries by
        /// their open balance, less unapplied payments.
        /// </summary>
        internal const string InvoiceDataQuery =
            @"SELECT count(*) AS count,
           sum(CASE WHEN transaction_type = 'Payment' THEN -abs(open_balance_amt) ELSE open_balance_amt END) AS amount
    FROM abmc_ar_transaction
    WHERE (is_paid_bool = 0) AND (is_memorized_transaction_bool = 0)
      AND (transaction_type IN ('Invoice', 'Stmt Charge', 'Credit Memo', 'General Journal', 'Payment'))";

        /// <summary>Unpaid receivables whose due date has passed, by their open balance.</summary>
        internal const string InvoiceOverDueDataQuery =
            @"SELECT count(*) AS count, sum(open_balance_amt) AS amount
    FROM abmc_ar_transaction
    WHERE (is_paid_bool = 0) AND (is_memorized_transaction_bool = 0) AND (due_date < today())
      AND (transaction_type IN ('Invoice', 'Stmt Charge', 'Credit Memo', 'General Journal'))";

        /// <summary>Payments and sales receipts of the last 30 days (today included), by their amount.</summary>
        internal const string PaidDataQuery =
            @"SELECT count(*) AS count, sum(amount_amt) AS amount
    FROM abmc_ar_transaction
    WHERE (is_memorized_transaction_bool = 0) AND (transaction_type IN ('Payment', 'Sales Receipt'))
      AND (transaction_date BETWEEN today() - 29 AND today())";
    }
}
