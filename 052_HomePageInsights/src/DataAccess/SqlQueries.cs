/*
 * Keeps SQL text and stored procedure names as public static strings; the class runs no SQL
 * itself. Two account queries each return one row of two ':'-joined lists: account names, and
 * account IDs in the same account_num order. Three aggregate queries each return one row holding a
 * total count and a total amount. Those totals are summed over UNION ALL branches that each count
 * and sum one kind of line item, so a new source means a new branch with the same two columns. One
 * batch reports through a temp table whether an object with a given name exists. The text relies
 * on dialect features such as LIST with ORDER BY, the FASTFIRSTROW hint, Today() and current date.
 */
using System;
using System.Linq;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly, and every member is
    /// static, so an instance would hold nothing. The fields are neither const nor readonly. Code
    /// in the assembly can reassign one, and every later reader then gets the new text.
    /// </summary>
    class SqlQueries
    {
        /// <summary>
        /// Returns one row with two strings: matching account names and matching account_id values,
        /// each joined with ':' and both ordered by account_num. The nth name and the nth ID
        /// therefore belong to the same account. For example, accounts numbered 100 (name A, id 7)
        /// and 200 (name B, id 3) give 'A:B' and '7:3'. An account is listed only if its type is 10
        /// or 13, its sublevel is the string '0', it is neither hidden nor deleted, and an
        /// abmc_account_internal row shares its account_id. That last condition comes from the
        /// comma join plus the WHERE equality.
        /// </summary>
        public static String PYIncomeCompareFilterQueryString = "SELECT LIST(abmc_account_user.name,':' ORDER BY abmc_account_user.account_num) , LIST(abmc_account_user.account_id,':'  ORDER BY abmc_account_user.account_num) " +
           "FROM abmc_account_user, abmc_account_internal WITH (FASTFIRSTROW) " +
           "WHERE abmc_account_internal.account_id = abmc_account_user.account_id and abmc_account_user.type IN (10,13)  and abmc_account_user.sublevel = '0' and abmc_account_user.is_hidden_bool = '0' and abmc_account_user.is_deleted_bool = '0'";

        /// <summary>
        /// Same two LIST columns, same ordering and same hidden, deleted, sublevel and internal-row
        /// filters as the query above, differing only in the accepted type codes 11, 12 and 14. If
        /// the shared filters change in one string but not the other, the two lists would be built
        /// from differently filtered accounts.
        /// </summary>
        public static String PYExpenseCompareFilterQueryString = "SELECT LIST(abmc_account_user.name,':' ORDER BY abmc_account_user.account_num) , LIST(abmc_account_user.account_id,':'  ORDER BY abmc_account_user.account_num) " +
           "FROM abmc_account_user, abmc_account_internal WITH (FASTFIRSTROW) " +
           "WHERE abmc_account_internal.account_id = abmc_account_user.account_id and abmc_account_user.type IN (11,12,14)  and abmc_account_user.sublevel = '0' and abmc_account_user.is_hidden_bool = '0' and abmc_account_user.is_deleted_bool = '0'";

        /// <summary>
        /// Returns one row: total row count and total amount over 18 UNION ALL branches covering
        /// unpaid credit memo, invoice, statement charge, received payment and general journal line
        /// items. Each source is split on open_balance_amt: when it is set, that column is summed;
        /// when it is NULL, the amount_amt of the line or of its joined inventory row is summed.
        /// Payment branches use -sum(abs(x)), so a stored 50 and a stored -50 both subtract 50. SUM
        /// skips NULL, so empty branches add nothing: branches of 3 rows/300 and 2 rows/-80 give 5
        /// and 220.
        /// </summary>
        public static String InvoiceDataQuery = "SELECT sum(count), sum(amount) FROM\r\n" +
            "            (     \r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0)  AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.is_no_post_bool = 0) \r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0)  AND (abmc_invoice_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)    \r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, -sum(abs(abmc_received_payment_lineitem.open_balance_amt)) AS amount\r\n" +
            "            FROM abmc_received_payment_lineitem, abmc_received_payment_header\r\n" +
            "            WHERE (abmc_received_payment_lineitem.is_paid_bool  = 0)  AND (abmc_received_payment_header.is_bounced_bool = 0) AND (abmc_received_payment_lineitem.open_balance_amt is not null) AND (abmc_received_payment_lineitem.is_source_bool  = 1)  AND (abmc_received_payment_header.transaction_id = abmc_received_payment_lineitem.transaction_id) AND (abmc_received_payment_lineitem.is_memorized_transaction_bool = '0') \r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, -sum(abs(abmc_received_payment_lineitem.amount_amt)) AS amount\r\n" +
            "            FROM abmc_received_payment_lineitem, abmc_received_payment_header\r\n" +
            "            WHERE (abmc_received_payment_lineitem.is_paid_bool  = 0)  AND (abmc_received_payment_header.is_bounced_bool = 0) AND (abmc_received_payment_lineitem.open_balance_amt is null) AND (abmc_received_payment_lineitem.is_source_bool  = 1)  AND (abmc_received_payment_header.transaction_id = abmc_received_payment_lineitem.transaction_id) AND (abmc_received_payment_lineitem.is_memorized_transaction_bool = '0') \r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_general_journal_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_general_journal_lineitem,abmc_general_journal_inventory_lineitem, abmc_general_journal_header, abmc_account_user\r\n" +
            "            WHERE (abmc_general_journal_lineitem.customer_id  IS NOT NULL) AND (abmc_general_journal_lineitem.open_balance_amt is not null) AND (abmc_general_journal_lineitem.customer_id  != '0') AND (abmc_general_journal_lineitem.is_no_post_bool  = 0) AND (abmc_general_journal_lineitem.is_paid_bool  = 0) AND (abmc_account_user.type  IN (1))  AND (abmc_general_journal_header.transaction_id = abmc_general_journal_lineitem.transaction_id) AND abmc_general_journal_lineitem.account_id = abmc_account_user.account_id AND (abmc_general_journal_inventory_lineitem.target_id = abmc_general_journal_lineitem.target_id) AND (abmc_general_journal_lineitem.is_memorized_transaction_bool = '0')\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_general_journal_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_general_journal_lineitem,abmc_general_journal_inventory_lineitem, abmc_general_journal_header, abmc_account_user\r\n" +
            "            WHERE (abmc_general_journal_lineitem.customer_id  IS NOT NULL) AND (abmc_general_journal_lineitem.open_balance_amt is null) AND (abmc_general_journal_lineitem.customer_id  != '0') AND (abmc_general_journal_lineitem.is_no_post_bool  = 0) AND (abmc_general_journal_lineitem.is_paid_bool  = 0) AND (abmc_account_user.type  IN (1))  AND (abmc_general_journal_header.transaction_id = abmc_general_journal_lineitem.transaction_id) AND abmc_general_journal_lineitem.account_id = abmc_account_user.account_id AND (abmc_general_journal_inventory_lineitem.target_id = abmc_general_journal_lineitem.target_id) AND (abmc_general_journal_lineitem.is_memorized_transaction_bool = '0')\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_general_journal_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_general_journal_lineitem, abmc_general_journal_header, abmc_account_user \r\n" +
            "            WHERE (abmc_general_journal_lineitem.customer_id  IS NOT NULL) AND (abmc_general_journal_lineitem.open_balance_amt is not null) AND (abmc_general_journal_lineitem.customer_id  != '0') AND (abmc_general_journal_lineitem.is_no_post_bool  = 0) AND (abmc_general_journal_lineitem.is_paid_bool  = 0) AND (abmc_account_user.type  IN (1))  AND (abmc_general_journal_header.transaction_id = abmc_general_journal_lineitem.transaction_id) AND abmc_general_journal_lineitem.account_id = abmc_account_user.account_id AND (abmc_general_journal_lineitem.is_memorized_transaction_bool = '0')\r\n" +
            "\t        UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_general_journal_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_general_journal_lineitem, abmc_general_journal_header, abmc_account_user \r\n" +
            "            WHERE (abmc_general_journal_lineitem.customer_id  IS NOT NULL) AND (abmc_general_journal_lineitem.open_balance_amt is null) AND (abmc_general_journal_lineitem.customer_id  != '0') AND (abmc_general_journal_lineitem.is_no_post_bool  = 0) AND (abmc_general_journal_lineitem.is_paid_bool  = 0) AND (abmc_account_user.type  IN (1))  AND (abmc_general_journal_header.transaction_id = abmc_general_journal_lineitem.transaction_id) AND abmc_general_journal_lineitem.account_id = abmc_account_user.account_id AND (abmc_general_journal_lineitem.is_memorized_transaction_bool = '0')\r\n" +
            "\t        ) as InvoiceData";
        /// <summary>
        /// Follows the same branch pattern as InvoiceDataQuery but keeps only rows due before
        /// current date. It has 12 branches: credit memo, invoice and statement charge line items,
        /// four each, with no payment or general journal branches, so no amount is negated. A NULL
        /// due_date makes the comparison unknown, so such credit memo and invoice lines drop out.
        /// Statement charges fall back through COALESCE to transaction_date: a charge with no due
        /// date dated yesterday counts as overdue, and one dated today does not. When nothing
        /// matches, the count is 0 and the amount is NULL.
        /// </summary>
        public static String InvoiceOverDueDataQuery = "SELECT sum(count), sum(amount) FROM\r\n" +
            "            (     \r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0)  AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_credit_memo_lineitem, abmc_credit_memo_header\r\n" +
            "            WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0)  AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0) \r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_invoice_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_invoice_lineitem, abmc_invoice_header\r\n" +
            "            WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND  (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_inventory_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE  (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)\r\n" +
            "            UNION ALL \r\n" +
            "            SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_statement_charge_lineitem, abmc_statement_charge_header\r\n" +
            "            WHERE  (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)        \r\n" +
            "            ) as InvoiceOverDueData";
        /// <summary>
        /// Returns one row with the count and amount of received payments and sales receipts whose
        /// transaction_date lies between Today()-29 and Today(), both ends included. That is a
        /// 30-day window: if today is day 100, days 71 to 100 qualify. Payments are summed by
        /// amount_amt, skipping any whose header is marked bounced, and unlike the queries above
        /// there is no is_paid_bool filter. Sales receipts use open_balance_amt when it is set and
        /// amount_amt when it is NULL. The two branches test opposite NULL conditions, so a line
        /// falls in at most one of them.
        /// </summary>
        public static String PaidDataQuery = "SELECT sum(count), sum(amount) FROM\r\n" +
            "            (\r\n" +
            "            SELECT count(*) AS count, sum(abmc_received_payment_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_received_payment_lineitem, abmc_received_payment_header\r\n" +
            "            WHERE (abmc_received_payment_lineitem.is_source_bool  = 1) AND (abmc_received_payment_header.is_bounced_bool = 0) AND (abmc_received_payment_header.transaction_id = abmc_received_payment_lineitem.transaction_id) AND (abmc_received_payment_lineitem.is_memorized_transaction_bool = '0')  AND ((abmc_received_payment_lineitem.transaction_date <= Today()) AND (abmc_received_payment_lineitem.transaction_date >= Today()-29))\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_sales_receipt_lineitem.open_balance_amt) AS amount    \r\n" +
            "            FROM abmc_sales_receipt_lineitem, abmc_sales_receipt_header\r\n" +
            "            WHERE (abmc_sales_receipt_lineitem.open_balance_amt is not null) AND (abmc_sales_receipt_lineitem.is_source_bool  = 1)  AND (abmc_sales_receipt_header.transaction_id = abmc_sales_receipt_lineitem.transaction_id) AND (abmc_sales_receipt_lineitem.is_memorized_transaction_bool = '0')  AND ((abmc_sales_receipt_lineitem.transaction_date <= Today()) AND (abmc_sales_receipt_lineitem.transaction_date >= Today()-29))\r\n" +
            "            UNION ALL\r\n" +
            "            SELECT count(*) AS count, sum(abmc_sales_receipt_lineitem.amount_amt) AS amount\r\n" +
            "            FROM abmc_sales_receipt_lineitem, abmc_sales_receipt_header\r\n" +
            "            WHERE (abmc_sales_receipt_lineitem.open_balance_amt is null) AND (abmc_sales_receipt_lineitem.is_source_bool  = 1)  AND (abmc_sales_receipt_header.transaction_id = abmc_sales_receipt_lineitem.transaction_id) AND (abmc_sales_receipt_lineitem.is_memorized_transaction_bool = '0')  AND ((abmc_sales_receipt_lineitem.transaction_date <= Today()) AND (abmc_sales_receipt_lineitem.transaction_date >= Today()-29))\r\n" +
            "            ) AS PaidData";

        /// <summary>
        /// A multi-statement batch rather than a single SELECT. It creates the temp table #checkSP
        /// with one int column, spExists. It inserts 0 when object_id finds no object named by the
        /// quoted literal and returns NULL, and 1 otherwise. It then selects the table, so the
        /// result is one row holding 0 or 1. Callers reading the result must expect that single int
        /// column, not a boolean.
        /// </summary>
        public static String checkStoredProcQuery = "CREATE TABLE #checkSP\r\n" +
            "        (\r\n" +
            "            spExists int\r\n" +
            "        )\r\n" +
            "        IF (object_id('StoredProcName')) IS NULL\r\n" +
            "            BEGIN\r\n" +
            "                INSERT INTO #checkSP VALUES (0)\r\n" +
            "            END\r\n" +
            "        ELSE\r\n" +
            "            BEGIN\r\n" +
            "                INSERT INTO #checkSP VALUES (1)\r\n" +
            "            END\r\n" +
            "        SELECT * from #checkSP";
        //============= Stored Procedure Names =================

        public static string PnLStoredProcedureName = "PnLInsightsSP";
        /// <summary>
        /// Like every name in this block, the value is a bare identifier with no owner prefix,
        /// brackets or parameter list.
        /// </summary>
        public static string ExpenseDonutStoredProcedureName = "ExpenseDonutInsightsSP";
        /// <summary>
        /// Shares the 'InsightsSP' ending with the PnL, expense donut and top customer names. The
        /// business health names use a prefix instead, so no single pattern fits every name here.
        /// </summary>
        public static string IncomeExpenseStoredProcedureName = "IncomeExpenseInsightsSP";
        /// <summary>
        /// The value says TopCustomer while the field says TopCustomers; the string value, not the
        /// field name, is the procedure name.
        /// </summary>
        public static string TopCustomersStoredProcedureName = "TopCustomerInsightsSP";
        /// <summary>
        /// The only value in this block without the word 'Insights', so a search for names
        /// containing it would miss this one.
        /// </summary>
        public static string PYIncomeCompareStoredProcedureName = "PYIncomeCompareSP";
        /// <summary>
        /// This and the next two values share the InsightsBusinessHealth_ prefix and differ only
        /// after the underscore.
        /// </summary>
        public static string QuickRatioStoredProcedureName = "InsightsBusinessHealth_QuickRatioSP";
        public static string NetProfitMarginStoredProcedureName = "InsightsBusinessHealth_NPMSP";
        public static string BusinessGrowthStoredProcedureName = "InsightsBusinessHealth_BusinessGrowthSP";
        /// <summary>
        /// The field name and the value are spelled differently; only the value is the procedure
        /// name.
        /// </summary>
        public static string PYExpenseComparisonStoredProcedureName = "Insights_PrevYearExpenseComparisonSP";
        /// <summary>
        /// One of the two values using the shorter 'Insights_' prefix; both end directly in SP.
        /// </summary>
        public static string BestSellingItemsStoredProcedureName = "Insights_BestSellingItemsSP";
    }
}
