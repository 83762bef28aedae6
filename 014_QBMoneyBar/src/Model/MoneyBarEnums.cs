namespace QBMoneyBar.Model
{
    /// <summary>The blocks of the income tracker; each view shows the transactions of one block.</summary>
    public enum MoneyBarView
    {
        MoneyBar_AllTransaction,
        MoneyBar_Estimate,
        MoneyBar_SalesOrder,
        MoneyBar_TimeAndExpense,
        MoneyBar_Invoice,
        MoneyBar_Overdueinvoice,
        MoneyBar_Paid
    }

    /// <summary>The filters of the transaction grid (QBMoneyBarDataRepository.ApplyFilterCriteria).</summary>
    public enum FilterCriteria
    {
        FILTER_BY_ALL_TXN,
        FILTER_BY_ALL_OPENTXN,
        FILTER_BY_ALL_INVOICE,
        FILTER_BY_ALL_ESTIMATE,
        FILTER_BY_SALES_ORDER,
        FILTER_BY_TIMEANDEXPENSE,
        FILTER_BY_ALL_INVOICESBLOCK,
        FILTER_BY_OVERDUE_Txn,
        FILTER_BY_OVERDUE_INVOICES,
        FILTER_BY_OVERDUE_CREDITMEMO,
        FILTER_BY_OVERDUE_STATEMENTCHARGES,
        FILTER_BY_PAID_INVOICE,
        FILTER_BY_ALL_SALESRECEIPT,
        FILTER_BY_ALL_RECIEVEPAYMENT,
        FILTER_BY_ALL_CREDITMEMO,
        FILTER_BY_ALL_STATEMENTCHARGES,
        FILTER_BY_ALL_GENJRNL,
        FILTER_BY_UNAPPLIEDPAYMENT
    }

    /// <summary>The built-in date ranges, in the order of the date list (SetDateFilter's index 0..24 after All).</summary>
    public enum DateFilter
    {
        Filter_By_All,
        Filter_By_30days,
        Filter_By_90days,
        Filter_By_Today,
        Filter_By_ThisWeek,
        Filter_By_ThisWeektodate,
        Filter_By_ThisMonth,
        Filter_By_ThisMonthtodate,
        Filter_By_ThisQuater,
        Filter_By_ThisQuatertodate,
        Filter_By_thisFiscalYear,
        Filter_By_ThisFiscalyeartodate,
        Filter_By_Yesterday,
        Filter_By_LastWeek,
        Filter_By_LastWeektodate,
        Filter_By_LastMonth,
        Filter_By_LastMonthtodate,
        Filter_By_LastFiscalQuater,
        Filter_By_LastFiscalQuatertodate,
        Filter_By_LastFiscalYear,
        Filter_By_LastFiscalYeartodate,
        Filter_By_NextWeek,
        Filter_By_Next4Week,
        Filter_By_NextMonth,
        Filter_By_NextFiscalQuater,
        Filter_By_NextFiscalYear
    }

    /// <summary>The block the host opens the income tracker on (QBMoneyBarDataRepository.DefaultFilterValue).</summary>
    public enum DefaultFilter : short
    {
        DEFAULT_ALL_TXN = 0,
        DEFAULT_ESTIMATES = 1,
        DEFAULT_SALES_ORDERS = 2,
        DEFAULT_TIME_AND_EXPENSE = 3,
        DEFAULT_OPEN_INVOICES = 4,
        DEFAULT_OVERDUE = 5,
        DEFAULT_PAID = 6
    }

    /// <summary>How the host sends mail: through the product's e-mail service, SMTP or the desktop mail program (MAPI).</summary>
    public enum EMailSendMethod
    {
        SEND_USING_WEBMAIL,
        SEND_USING_SMTP,
        SEND_USING_MAPI
    }
}

namespace QBMoneyBar
{
    /// <summary>Columns the consolidated e-mail customer list sorts on.</summary>
    public enum ListSortCriteria
    {
        Name,
        Date,
        Balance,
        DocNumber
    }

    /// <summary>Columns a customer's transactions sort on in the consolidated e-mail.</summary>
    public enum TransactionSortCriteria
    {
        Balance,
        CreateDate
    }
}
