/*
 * Tests SimpleTransaction's header fields and its expense split grid. The grid columns come from
 * an XML layout, the payee and account lists from HostData tables, and the split amounts add into
 * a running total. Layout is shared with other test classes: it turns a layout string into an
 * iterator positioned on the wanted element.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using PelbeTec;
using PelbeTec.Resources;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class SimpleTransactionTests
    {
        /// <summary>
        /// The split grid's layout as the bank-feed screen hands it in: one element per column,
        /// its text the header.
        /// </summary>
        internal static XPathNodeIterator Layout(string strXml, string strPath)
        {
            // Select returns an iterator positioned before its first node; MoveNext puts it on the
            // first match, so callers can read Current directly.
            XPathNodeIterator nodes = new XPathDocument(new StringReader(strXml)).CreateNavigator().Select(strPath);
            nodes.MoveNext();
            return nodes;
        }

        [Fact]
        public void FieldsAndSplitsFromHostDataSumAndRaiseChanges()
        {
            SimpleTransaction txn = new SimpleTransaction();
            using (Form form = HostData.Host(txn))
            {
                int nPayee = 0, nNumber = 0, nDate = 0, nMemo = 0;
                txn.PayeeNameChanged += () => nPayee++;
                txn.NumberChanged += () => nNumber++;
                txn.DateChanged += () => nDate++;
                txn.MemoChanged += () => nMemo++;

                // The element names become column names and their text the headers;
                // visible='false' hides the memo column.
                txn.InitializeGridExpenses(Layout(
                    "<Layout><Split><AccountGridComboBox order='0'>Account</AccountGridComboBox>" +
                    "<AmountGridTextBox order='1'>Amount</AmountGridTextBox><MemoGridTextBox order='2' visible='false'>Memo</MemoGridTextBox></Split></Layout>",
                    "/Layout/Split"), Resource.StrAllQBNames);
                Assert.Equal("Amount", txn.m_DataGridViewExpenses.Columns[Resource.StrAmountGridTextBox].HeaderText);
                Assert.False(txn.m_DataGridViewExpenses.Columns["MemoGridTextBox"].Visible);

                txn.SetPayeeDataBindingAndDisplay(new BindingSource(HostData.Names().DefaultView, null), Resource.StrColumnLongName);
                txn.SetSplitTableAccountDataBindingAndDisplay(new BindingSource(HostData.Accounts().DefaultView, null), Resource.StrColumnLongName);
                txn.SetPayeeName("Office Depot");
                txn.strNumber = "1042";
                txn.strMemo = "toner";
                txn.strDate = "03/15/2024";
                Assert.Equal("Office Depot", txn.GetPayeeName());
                Assert.Equal("03-15-2024", txn.strDate);
                // Each setter raises its own change event exactly once, and the date set with
                // slashes reads back with dashes.
                Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { nPayee, nNumber, nDate, nMemo });

                // two account associations make two split lines
                DataTable assoc = new DataTable();
                assoc.Columns.Add("Order");
                assoc.Columns.Add("Account");
                assoc.Rows.Add("0", "6000 · Office Supplies");
                assoc.Rows.Add("1", "1000 · Checking");
                // Each association row becomes one split line, and row 1 gets the second
                // association's account.
                txn.SetAccountDataViewAndDisplay(assoc.DefaultView, "Account", "");
                DataGridViewQBEntry grid = txn.m_DataGridViewExpenses;
                Assert.Equal("1000 · Checking", grid.Rows[1].Cells[Resource.StrAccountGridComboBox].Value);

                grid.Rows[0].Cells[Resource.StrAmountGridTextBox].Value = "12.50";
                grid.Rows[1].Cells[Resource.StrAmountGridTextBox].Value = "7.5";
                // 12.50 + 7.5 = 20.00; the cells hold text, so GetRunningTotal parses them into a
                // decimal.
                Assert.Equal(20.00M, txn.GetRunningTotal());
            }
        }
    }
}
