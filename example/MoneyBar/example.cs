// The host's part for 014 (README, 014_QBMoneyBar): the blocks from the company database, the host's transactions
// (an invoice due ten days ago, an estimate), the Overdue block clicked and a batch print.
using System;
using System.Linq;
using QBMoneyBar.DataAccess;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;

class Example
{
    /// <summary>
    /// Builds one QBAllTxnData element. The id serves as both TransactionId and DocNum, and the
    /// amount as both QBAmount and BalanceDue. Dates are today minus the given days, in the current
    /// culture's short form. A null dueDaysAgo leaves QBDueDate empty. For example, Row(11,
    /// "Invoice", "Adams", 600m, 40, 10) is dated forty days back and due ten days back.
    /// </summary>
    static string Row(int id, string type, string name, decimal amount, int daysAgo, int? dueDaysAgo)
    {
        string date = DateTime.Today.AddDays(-daysAgo).ToShortDateString();
        string due = dueDaysAgo.HasValue ? DateTime.Today.AddDays(-dueDaysAgo.Value).ToShortDateString() : "";
        return "<QBAllTxnData><TransactionId>" + id + "</TransactionId><QBTransactionView>" + type + "</QBTransactionView><QBCustName>" + name +
               "</QBCustName><DocNum>" + id + "</DocNum><QBNoPost>false</QBNoPost><Paid>false</Paid><QBAmount>" + amount + "</QBAmount><BalanceDue>" +
               amount + "</BalanceDue><QBTransactionDate>" + date + "</QBTransactionDate><QBDueDate>" + due + "</QBDueDate><QBStatus>Open</QBStatus>" +
               "<SentStatus/><Aging/><Memo/><PhoneNumber/><EmailId/><TimeAmount>0</TimeAmount><ExpenseAmount>0</ExpenseAmount>" +
               "<MileageAmount>0</MileageAmount><ItemsAmount>0</ItemsAmount></QBAllTxnData>";
    }

    static void Main()
    {
        var entityData = QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData;
        // The block totals are read only after IsBlockUpdateComplete turns true. The loop below
        // polls every 100 ms with no time limit.
        entityData.LoadMoneyBarBlockData();
        while (!QBMoneyBarDataRepository.Instance.IsBlockUpdateComplete) System.Threading.Thread.Sleep(100);
        TransactionAmountCounts b = QBMoneyBarDataRepository.Instance.TransAmtCnt;
        Console.WriteLine("estimates " + b.EstimateAmount + "/" + b.EstimateCount + ", open invoices " + b.InvoiceAmount + "/" + b.InvoiceCount +
                          ", overdue " + b.OverDueInvoicesAmount + "/" + b.OverDueInvoicesCount + ", paid " + b.PaiditemAmount + "/" + b.PaidItemCount);

        // The handler must be attached before LoadInitialMoneyBarData runs. It answers with both
        // rows at once and clears moreToLoad.
        entityData.AllTransactionLoadCommand += (s, a) =>
        {
            QBMoneyBarViewModal.Instance.MoneyBarXML = "<MoneyBar><AllTxnList>" + Row(11, "Invoice", "Adams", 600m, 40, 10) + "</AllTxnList><AllTxnList>" +
                                                       Row(12, "Estimate", "Baker", 250m, 5, null) + "</AllTxnList></MoneyBar>";
            a.moreToLoad = false;
        };
        entityData.LoadInitialMoneyBarData();
        foreach (QBAllIncomeTransactionEntity t in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            Console.WriteLine(t.TransId + " " + t.Type + " " + t.Name + " " + t.AmountDue);

        // The same cache list is printed again after the command, so the output shows the rows the
        // Overdue command left in it.
        QBMoneyBarViewModal.Instance.OverdueInvoices.Execute(null);
        Console.WriteLine("overdue rows: " + string.Join(",", QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId)));
        // Every remaining row is marked selected before the batch print command runs, so the
        // selection must come before Execute.
        foreach (QBAllIncomeTransactionEntity t in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList) t.Isselected = true;
        QBMoneyBarViewModal.Instance.BatchPrintInvoices.Execute(null);
    }
}
