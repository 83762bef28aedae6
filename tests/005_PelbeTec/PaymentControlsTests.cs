/*
 * Exercises BillPaymentTable and CCPaymentTransaction inside a hosting form. The tests cover
 * paying ticked bills against an amount, a keystroke on an empty bill grid, and the card payment's
 * fields, account list and clipboard-related events. Data is handed in as BindingSources over
 * DataTables, and the column layout comes from XML through SimpleTransactionTests.Layout. The
 * assertions read the grid cells and labels the controls fill.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelbeTec;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class PaymentControlsTests
    {
        [Fact]
        public void BillPaymentTickedBillsPayTheirAmountDue()
        {
            BillPaymentTable bills = new BillPaymentTable();
            using (Form form = HostData.Host(bills))
            {
                DataTable open = new DataTable("OpenBills");
                foreach (string col in new[] { "RecNum", "Date", "Name", "Number", "AmountDue" })
                {
                    open.Columns.Add(col);
                }
                open.Rows.Add("7", "01/05/2024", "Office Depot", "A-1", "100.00");
                open.Rows.Add("9", "02/05/2024", "Office Depot", "A-2", "25.50");
                bills.LoadData(new BindingSource(open.DefaultView, null));
                // Each element names a grid column and its text gives the header, with order and
                // visible attributes; AmountPaid has no column in the source table.
                bills.SetUpOpenBillsTableColumnsByDictionary(SimpleTransactionTests.Layout(
                    "<L><Bills><Date order='1'>Date</Date><Number order='2'>Ref</Number><Name order='3'>Vendor</Name>" +
                    "<AmountDue order='4'>Due</AmountDue><RecNum order='5' visible='false'>RecNum</RecNum><AmountPaid order='6'>Pay</AmountPaid></Bills></L>",
                    "/L/Bills"));
                bills.Amount = "130.00";

                // A current cell is set before the SelectBill cells are ticked; SelectBill is in
                // neither the layout nor the data, so the control supplies that column.
                bills.m_DataGridView.CurrentCell = bills.GetRow(0).Cells["Name"];
                foreach (DataGridViewRow row in bills.m_DataGridView.Rows)
                {
                    row.Cells["SelectBill"].Value = "true";
                }
                // Worked numbers: both bills are ticked, so each row's AmountPaid is its
                // AmountDue, the total is 100.00 + 25.50 = 125.50, and the difference from 130.00
                // is 4.50. The total does not exceed the amount, so the too-much label stays
                // hidden.
                bills.Save();

                Assert.Equal(2, bills.GetNumRows());
                Assert.Equal("100.00", bills.GetRow(0).Cells["AmountPaid"].Value);
                Assert.Equal("125.50", bills.TotalPayment);
                Assert.Equal("4.50", bills.DifferenceAmountLabel.Text);
                Assert.False(bills.TooMuchAmountLabel.Visible);
            }
        }

        [Fact]
        public void BillPaymentArrowKeyBeforeAnyBillIsLoadedIsHandled()
        {
            BillPaymentTable bills = new BillPaymentTable();
            using (Form form = HostData.Host(bills))
            {
                int nMoves = 0;
                bills.BillPaymentGridArrowKeyDown += (bForward, nRow, nCol) => nMoves++;
                bills.m_DataGridView.Focus();
                KeyEventArgs left = new KeyEventArgs(Keys.Left);
                // OnKeyDown is protected on Control, so reflection invokes it on the grid to send
                // Left while no rows are loaded; the call must not throw, and no move event may be
                // raised.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(bills.m_DataGridView, new object[] { left });
                Assert.Equal(0, nMoves);
            }
        }

        [Fact]
        public void CCPaymentFieldsAccountsAndClipboardNotifications()
        {
            CCPaymentTransaction cc = new CCPaymentTransaction();
            using (Form form = HostData.Host(cc))
            {
                cc.SetAccountDataBindingAndDisplay(new BindingSource(HostData.Accounts().DefaultView, null), "LongName");
                string[] accounts = cc.m_ComboBoxQBAccount.Items.Cast<DataRowView>().Select(r => r["LongName"].ToString()).ToArray();
                // The list shows an empty entry first, then the accounts in this order.
                Assert.Equal(new[] { "", "1000 · Checking", "1100 · Savings", "2100 · Visa" }, accounts);

                cc.Date = "12/31/2024";
                cc.Number = "77";
                cc.Memo = "card payment";
                cc.DownloadName = "VISA PMT";
                // The Date getter returns dashes although slashes were set, so the control
                // reformats the date.
                Assert.Equal("12-31-2024", cc.Date);
                Assert.Equal("77", cc.Number);

                string events = "";
                cc.PastableComponentEnter += () => events += "enter ";
                cc.TextSelected += () => events += "selected ";
                cc.TextUnSelected += () => events += "unselected ";
                cc.PastableComponentLeave += () => events += "leave ";
                cc.m_TextBoxMemo.Focus();
                HostData.Pump();
                cc.m_TextBoxMemo.SelectionStart = 0;
                cc.m_TextBoxMemo.SelectionLength = 4;
                cc.m_TextBoxMemo.SelectionLength = 0;
                cc.m_TextBoxNumber.Focus();
                HostData.Pump();
                // Expected sequence: entering Memo, selecting four characters, clearing the
                // selection (reported as unselected twice), then leaving Memo and entering Number.
                // StartsWith allows later events to follow.
                Assert.StartsWith("enter selected unselected unselected leave enter", events);
            }
        }
    }
}
