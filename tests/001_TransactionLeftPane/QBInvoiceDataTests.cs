using System;
using TransactionLeftPane.Model;
using Xunit;

namespace Tests.TransactionLeftPane
{
    /// <summary>
    /// An invoice as the bridge fills it, field by field from the host's strings: the values the
    /// pane's filters, sorts and search read (the pane's view model is WPF and does not load here).
    /// </summary>
    public class QBInvoiceDataTests
    {
        [Fact]
        public void HostStringsGiveTheFilterAndSortValues()
        {
            var invoice = new QBInvoiceData { CustomerName = "Bob's Bikes", InvoiceID = "1042", MasterStr = "77" };
            invoice.DueDateStr = "03/15/2026";
            invoice.DateStr = "02/13/2026";
            invoice.AmountStr = "250.75";
            invoice.PaidStr = "TRUE";
            invoice.VoidStr = "Void";
            invoice.PendingStr = "";

            Assert.Equal(new DateTime(2026, 3, 15), invoice.DueDate);
            Assert.Equal("03/15/2026", invoice.DueDateStr);
            Assert.Equal(new DateTime(2026, 2, 13), invoice.Date);
            Assert.Equal(250.75, invoice.Amount);
            Assert.True(invoice.IsPaid);
            Assert.True(invoice.IsVoid);
            Assert.False(invoice.IsPending);

            invoice.DueDateStr = "";
            Assert.Equal(DateTime.MaxValue, invoice.DueDate);
            Assert.Equal("", invoice.DueDateStr);
            Assert.Throws<FormatException>(() => invoice.DueDateStr = "2026-03-15");
        }
    }
}
