/*
 * Drives a hosted ManualMatch grid through the register data it is given, checking row order, the
 * filter events it raises and which transaction stays selected. The test supplies a BindingSource
 * over a DataTable and wires the host-side handlers that change that source's filter, so the rows
 * in the grid show what the control does with the view it is handed. The thread culture is set to
 * en-US for the test and restored in finally, because the dates are text read under the current
 * culture.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelbeTec;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class ManualMatchTests
    {
        /// <summary>
        /// Reads the ID cell of every displayed row in display order, so the assertions compare the
        /// order the grid actually shows.
        /// </summary>
        private static string[] Ids(ManualMatch match)
        {
            return match.m_DataGridView.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ID"].Value.ToString()).ToArray();
        }

        [Fact]
        public void FiltersSortNewestFirstAndTheSelectedRegisterTransactionStays()
        {
            ManualMatch match = new ManualMatch();
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (Form form = HostData.Host(match))
                {
                    DataTable reg = new DataTable("Register");
                    foreach (string col in new[] { "ID", "Date", "Number", "Payee", "Payment", "Deposit" })
                    {
                        reg.Columns.Add(col);
                    }
                    reg.Rows.Add("1", "12/01/2024", "101", "Office Depot", "9.00", "");
                    reg.Rows.Add("2", "01/15/2025", "102", "Chase Bank", "", "250.00");
                    reg.Rows.Add("3", "11/20/2024", "103", "Charlie Brown", "80.00", "");
                    BindingSource bs = new BindingSource(reg.DefaultView, null);

                    // the host's part: the last 30 days, or everything
                    match.ThirtyDayCheckBoxChanged += () => bs.Filter = "ID IN ('1','2')";
                    match.ShowAllCheckBoxChanged += () => bs.Filter = null;
                    int nSelections = 0;
                    match.GridSelectionChanged += () => nSelections++;

                    match.LoadData(bs);
                    Assert.Equal(new[] { "2", "1", "3" }, Ids(match));   // by date, not by text

                    // Set30dayRadio is expected to raise ThirtyDayCheckBoxChanged, whose handler
                    // narrows the source to IDs 1 and 2; the remaining rows stay newest first.
                    match.Set30dayRadio();
                    Assert.Equal(new[] { "2", "1" }, Ids(match));
                    match.m_RadioButtonAll.Checked = true;
                    Assert.Equal(new[] { "2", "1", "3" }, Ids(match));

                    // After the date sort, row index 2 holds ID 3, so selecting it must raise
                    // GridSelectionChanged and make both getters report that row.
                    match.m_DataGridView.Rows[2].Selected = true;
                    Assert.True(nSelections > 0);
                    Assert.Equal("3", match.GetSelectedQBRegTxnID());
                    Assert.Equal("80.00", match.GetSelectedQBRegTxnAmount());

                    // sorting by amount keeps the chosen transaction selected
                    match.m_DataGridView.Sort(match.m_DataGridView.Columns["Payment"], System.ComponentModel.ListSortDirection.Descending);
                    // The expected order 3, 1, 2 is numeric: 80.00 above 9.00, the empty payment
                    // last. A text comparison would put "9.00" first.
                    Assert.Equal(new[] { "3", "1", "2" }, Ids(match));
                    Assert.Equal("3", match.GetSelectedQBRegTxnID());
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
