/*
 * Drives Module1's native wrappers the way the host does. Each native object is an 8-byte block
 * from AllocateBlock. Its slot points at a wrapper that roots a managed object through a GCHandle,
 * so setters and getters go through that chain, and adds to a collection reach the managed list
 * behind it. The first test writes host data into a collections-center payment item, a
 * transaction-pane invoice and a money bar income transaction. It reads the data back and adds the
 * item and the transaction to lists. The second test checks that releasing the money bar entity
 * factory logs a MoneyBarClosed call.
 */
extern alias FeaturesInterop;

using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Bridge = FeaturesInterop::Module1;

namespace Tests.FeaturesInteropTests
{
    // The host's data pushed through Module1's GCHandle-backed get/set wrappers, and a view model's event back to the
    // host. Where the host's own constructors do the work (new of the 8-byte blocks, gcnew of the managed object the
    // wrapper's handle roots), the test does it as they do: AllocateBlock, the Alloc...Handle function, the Set...Target one.
    public unsafe class ViewModelsTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so HostCalls.log and other host files from one
        /// test never show up in another.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fiviewmodels-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put QBHOST_INI back; if the variable was unset this is null, and
        /// restoring null removes it again.
        /// </summary>
        readonly string savedIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public ViewModelsTests()
        {
            // The folder must exist before the INI is written into it and before the host reads
            // LogFolder from it.
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "qbhost.ini"), "[Host]\nLogFolder=" + dir + "\n");
            // Points the host at this INI, so its logs land in dir, including the HostCalls.log
            // that the second test reads.
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "qbhost.ini"));
        }

        public void Dispose()
        {
            // Restored before the folder is deleted, so nothing later resolves the INI into a
            // folder that is gone.
            Environment.SetEnvironmentVariable("QBHOST_INI", savedIni);
            // Recursive, because the host's logs are left inside the folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A native object whose slot points at a wrapper holding a GCHandle of target: the host's gcroot for the
        /// list a collection wraps, which no Module1 function allocates.
        /// </summary>
        static long* Rooted(object target)
        {
            // Two pointer-sized blocks: wrapper's slot takes the GCHandle of target as an integer,
            // and self's slot takes wrapper's address, giving the self to wrapper to handle to
            // object chain the bridge functions follow.
            long* wrapper = (long*)Bridge.AllocateBlock(8);
            *wrapper = (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(target));
            long* self = (long*)Bridge.AllocateBlock(8);
            *self = (long)wrapper;
            return self;
        }

        [Fact]
        public void HostDataSetThroughTheWrappersReadsBackAndReachesTheViewModelLists()
        {
            // 023: a collections-center customer with one open invoice, added to the list the center shows
            var paymentWrapper = (FeaturesInterop::PaymentItemHandle*)Bridge.AllocateBlock(8);
            // Roots a new payment item handle in the block; the same block is then cast to
            // PaymentItemWrapper and linked to the native item.
            Bridge.AllocPaymentItemHandle(paymentWrapper);
            // The managed PaymentItem is attached only after the handle exists, as the host's
            // gcnew would be.
            Bridge.SetPaymentItemHandleTarget(paymentWrapper, new global::PaymentCenter.ViewModel.PaymentItem());
            // Links a new native item block to the wrapper block; every Set and Get call below
            // takes the returned item.
            var item = Bridge.SetPaymentItemWrapper((FeaturesInterop::PaymentItem*)Bridge.AllocateBlock(8), (FeaturesInterop::PaymentItemWrapper*)paymentWrapper);
            // fixed pins each string literal, so the char pointers stay valid for the setter calls
            // inside this block only.
            fixed (char* name = "Acme Supply", group = "Overdue", id = "17", type = "Invoice", created = "11/01/2026", due = "12/01/2026", aging = "12", balance = "1,250.00", number = "1001")
            {
                Bridge.SetPaymentItemName(item, name);
                Bridge.SetPaymentItemGroupTitle(item, group);
                // 42 is the customer record number that the e-mail arguments are later expected to
                // carry.
                Bridge.SetPaymentItemCustRecNum(item, 42);
                Bridge.AddPaymentItemInvoice(item, id, type, created, due, aging, balance, number);
                // The invoice is found by the id it was added with, 17.
                Assert.True(Bridge.ContainsInvoiceByRecNum(item, id));
            }
            Assert.Equal("Acme Supply", new string(Bridge.GetPaymentItemName(item)));
            Assert.Equal(42L, Bridge.GetPaymentItemCustRecNum(item));
            // The arguments combine the record number 42 set above with the invoice id 17 added
            // above.
            Assert.Equal("type=O&42=17;&", new string(Bridge.GetPaymentItemEmailArgs(item)));
            var shown = new List<global::PaymentCenter.ViewModel.PaymentItem>();
            var listWrapper = Bridge.InitPaymentItemCollectionWrapper((FeaturesInterop::PaymentItemCollectionWrapper*)Bridge.AllocateBlock(8));
            // Makes shown the target of the collection wrapper, so the count and shown[0] below
            // both see the one added item.
            Bridge.SetPaymentItemsTarget((FeaturesInterop::PaymentItemsHandle*)listWrapper, shown);
            var collection = Bridge.BindPaymentItemCollection((FeaturesInterop::PaymentItemCollection*)Bridge.AllocateBlock(8), listWrapper);
            Bridge.AddPaymentItemToCollection(collection, item);
            Assert.Equal(1, Bridge.GetPaymentItemCount(collection));
            Assert.Equal("Acme Supply", shown[0].Name);

            // 001: an invoice of the transaction pane
            var invoiceHandle = Bridge.AllocateInvoiceHandle((FeaturesInterop::InvoiceDataHandle*)Bridge.AllocateBlock(8));
            // As with the payment item, the managed invoice data is rooted only after the handle
            // block exists.
            Bridge.SetManagedInvoiceData(invoiceHandle, new global::TransactionLeftPane.Model.QBInvoiceData());
            var invoice = Bridge.WriteInvoiceDataHandle((FeaturesInterop::QBInvoiceData*)Bridge.AllocateBlock(8), (FeaturesInterop::QBInvoiceDataWrapper*)invoiceHandle);
            fixed (char* invoiceId = "1001", customer = "Acme Supply")
            {
                Bridge.SetInvoiceId(invoice, invoiceId);
                Bridge.SetCustomerName(invoice, customer);
            }
            Assert.Equal("1001", new string(Bridge.GetInvoiceId(invoice)));
            Assert.Equal("Acme Supply", new string(Bridge.GetCustomerName(invoice)));

            // 014: a money bar income transaction, added to the repository's list the money bar shows
            var incomeHandle = Bridge.AllocIncomeTransactionHandle((FeaturesInterop::IncomeTransactionHandle*)Bridge.AllocateBlock(8));
            Bridge.SetIncomeTransactionEntity(incomeHandle, new global::QBMoneyBar.Model.QBAllIncomeTransactionEntity());
            var income = Bridge.SetIncomeTransactionWrapper((FeaturesInterop::QBAllIncomeTransaction*)Bridge.AllocateBlock(8), (FeaturesInterop::QBAllIncomeTransactionWrapper*)incomeHandle);
            Bridge.SetTransactionId(income, 501);
            fixed (char* incomeType = "Invoice", total = "1,250.00")
            {
                Bridge.SetTransactionType(income, incomeType);
                Bridge.SetTotalAsString(income, total);
            }
            // 5 is written here, but GetNoPost is expected to read back 1.
            Bridge.SetNoPost(income, 5);
            Assert.Equal(501, Bridge.GetTransactionId(income));
            Assert.Equal("Invoice", new string(Bridge.GetTransactionType(income)));
            Assert.Equal((ushort)1, Bridge.GetNoPost(income));
            // The repository's list is a shared singleton with no Module1 allocator, so Rooted
            // wraps it; other code may already hold entries, hence the count taken first.
            var moneyBar = (FeaturesInterop::QBAllIncomeTransactionCollection*)Rooted(global::QBMoneyBar.Model.QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList);
            int before = Bridge.GetIncomeCollectionCount(moneyBar);
            Bridge.AddIncomeTransactionToCollection(moneyBar, income);
            Assert.Equal(before + 1, Bridge.GetIncomeCollectionCount(moneyBar));
            Assert.True(Bridge.ContainsIncomeTransaction(moneyBar, income));
            // Undoes the add: an appended entry sits at index before, the count taken before the
            // add.
            global::QBMoneyBar.Model.QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.RemoveAt(before);

            // Native blocks go back to Module1's release functions only after all assertions have
            // run.
            Bridge.DisposePaymentItemCollection(collection);
            Bridge.DisposePaymentItem(item);
            Bridge.FreeInvoiceDataWrapper(invoice);
            Bridge.ReleaseIncomeTransaction(income);
            Bridge.ReleaseIncomeCollection(moneyBar);
        }

        [Fact]
        public void MoneyBarClosedByTheHostIsForwardedToTheHostsFeaturesBridge()
        {
            // the host's money bar event wrapper, rooting the event class as its constructor does
            var eventHandle = Bridge.AllocMoneyBarViewModelEventHandle((FeaturesInterop::MoneyBarViewModelEventHandle*)Bridge.AllocateBlock(8));
            // The event target is set on the handle before the handle is stored in the events
            // block.
            Bridge.SetMoneyBarViewModelEventTarget(eventHandle, new FeaturesInterop::QBMoneyBarViewModelEvent());
            var events = (FeaturesInterop::QBMoneyBarModelEventWrapper*)Bridge.AllocateBlock(8);
            *(long*)events = (long)eventHandle;
            try
            {
                Bridge.ReleaseMoneyBarEntityFactory(null);
                Assert.Contains("FeaturesBridge MoneyBarClosed", File.ReadAllText(Path.Combine(dir, "HostCalls.log")));
            }
            finally
            {
                Bridge.ReleaseMoneyBarEventWrapper(events);
                // Resets the factory's static estimate data to null, so no value from this run
                // carries into another test.
                global::QBMoneyBar.DataAccess.QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData = null;
            }
        }
    }
}
