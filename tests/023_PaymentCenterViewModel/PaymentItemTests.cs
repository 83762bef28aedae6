/*
 * Builds customer rows with their invoices, then checks three things: how PaymentItemSort orders
 * whole customers, how one customer reorders its own invoice collection in place, and how the
 * group title decides overdue state and the e-mail argument string.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using PaymentCenter.Compare;
using PaymentCenter.ViewModel;
using Xunit;

namespace Tests.PaymentCenterViewModel
{
    /// <summary>
    /// The customer rows as the bridge fills them, and the orderings the collections center's lists
    /// use (the view model itself is WPF and does not load under Mono).
    /// </summary>
    public class PaymentItemTests
    {
        /// <summary>
        /// Each invoices array is read as {id, aging, balance}. It is passed to AddInvoiceItem with
        /// a fixed type and dates and a second reference made of "N" plus the id.
        /// </summary>
        private static PaymentItem Customer(string name, long recNum, string group, string total, params string[][] invoices)
        {
            var item = new PaymentItem { Name = name, CustRecNum = recNum, GroupTitle = group, TotalAmount = total };
            foreach (var i in invoices)
                item.AddInvoiceItem(i[0], "Invoice", "01/02/2026", "02/01/2026", i[1], i[2], "N" + i[0]);
            return item;
        }

        [Fact]
        public void CustomersSortByBalanceAgingAndName()
        {
            var a = Customer("beta", 1, "Overdue", "1,200.50", new[] { "10", "40", "100" });
            var b = Customer("Alpha", 2, "Overdue", "80", new[] { "11", "95", "80" }, new[] { "12", "3", "0" });
            var c = Customer("gamma", 3, "Overdue", "300", new[] { "13", "7", "300" });
            var rows = new ArrayList { a, b, c };

            // Balance is read from the TotalAmount text: "1,200.50" ranks above 300 and 80, so the
            // order is a, c, b.
            rows.Sort(new PaymentItemSort(ListSortDirection.Descending, SortColumn.Balance));
            Assert.Equal(new object[] { a, c, b }, rows.ToArray());
            // The invoice ages are a 40, c 7, and b 95 and 3. b still comes last, so the order is
            // c, a, b.
            rows.Sort(new PaymentItemSort(ListSortDirection.Ascending, SortColumn.Aging));
            Assert.Equal(new object[] { c, a, b }, rows.ToArray());
            // Alpha, beta, gamma gives b, a, c.
            rows.Sort(new PaymentItemSort(ListSortDirection.Ascending, SortColumn.Name));
            Assert.Equal(new object[] { b, a, c }, rows.ToArray());
        }

        [Fact]
        public void InvoicesOfACustomerSortInPlaceByBalanceOrAging()
        {
            var item = Customer("Alpha", 2, "Overdue", "480",
                new[] { "11", "5", "80" }, new[] { "12", "60", "100" }, new[] { "13", "30", "300" });
            var bound = item.InvoiceItemCollection;

            // Balances 300, 100 and 80 give 13, 12, 11.
            item.UpdateBalanceSortingInInvoiceItemCollection(ListSortDirection.Descending);
            Assert.Equal(new[] { "13", "12", "11" }, bound.Select(i => i.Id));
            // Ages 5, 30 and 60 give 11, 13, 12. The list is reordered inside the same collection
            // object, so a view bound to it beforehand sees the new order.
            item.UpdateAgingSortingInInvoiceItemCollection(ListSortDirection.Ascending);
            Assert.Equal(new[] { "11", "13", "12" }, bound.Select(i => i.Id));
            Assert.Same(bound, item.InvoiceItemCollection);
            // MaxAging is the largest invoice age: 60, from invoice 12.
            Assert.Equal(60, item.MaxAging);
        }

        [Fact]
        public void GroupDecidesOverdueAndTheEmailArguments()
        {
            var overdue = Customer("Alpha", 12, "Overdue", "12", new[] { "5", "40", "7" }, new[] { "7", "35", "5" });
            var almostDue = Customer("Beta", 30, "Almost Due", "9", new[] { "9", "0", "9" });

            Assert.True(overdue.IsOverdue());
            Assert.False(almostDue.IsOverdue());
            // The string is the type letter (O for the Overdue group, A for Almost Due), then the
            // customer's record number and '=', then each invoice id followed by ';', then a
            // closing '&'. For this customer that gives 12=5;7;.
            Assert.Equal("type=O&12=5;7;&", overdue.GetQBCommandSendEmailArgStr());
            Assert.Equal("type=A&30=9;&", almostDue.GetQBCommandSendEmailArgStr());
            // Invoice 7 belongs to this customer, while 9 belongs only to the other one.
            Assert.True(overdue.DoesContainInvoiceItemByRecNum("7"));
            Assert.False(overdue.DoesContainInvoiceItemByRecNum("9"));
        }
    }
}
